/// <summary>
/// A class with no fields, methods or base class beyond object.
/// </summary>
public class Data {
}
