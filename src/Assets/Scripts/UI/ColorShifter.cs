/*
 * Cycles an Image's hue back and forth at full saturation and brightness while keeping its own
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorShifter : MonoBehaviour {

    public float Speed = 1.0F;

    private Image image;
    private Color c;

    void Start() { image = GetComponent<Image>(); }

    void Update() {
        // PingPong sends the hue 0 to 1 and back; with Speed 1 that is one second each way.
        c = HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * Speed, 1), 1, 1));
        c.a = image.color.a;
        image.color = c;
    }
}
