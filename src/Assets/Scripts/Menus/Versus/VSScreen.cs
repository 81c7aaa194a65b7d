/// <summary>
/// Empty singleton component with only a parameterless constructor.
/// </summary>
public class VSScreen : Singleton<VSScreen>
{
    public VSScreen() { }
}
