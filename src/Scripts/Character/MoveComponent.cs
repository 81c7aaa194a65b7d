using UnityEngine;

public class MoveComponent : MonoBehaviour {
    // 1 when the character faces right, -1 when it faces left
    public int Direction { get; set; } = 1;
}
