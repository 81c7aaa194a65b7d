// Stand-in for the third-party HSBColor helper: hue, saturation and brightness (each 0 to 1) to RGB.
using System;
using UnityEngine;

public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b) { this.h = h; this.s = s; this.b = b; a = 1; }

    public static Color ToColor(HSBColor hsb)
    {
        float sector = (hsb.h % 1 + 1) % 1 * 6;
        float f = sector - (float)Math.Floor(sector);
        float v = hsb.b, p = v * (1 - hsb.s), q = v * (1 - hsb.s * f), t = v * (1 - hsb.s * (1 - f));
        switch ((int)sector)
        {
            case 0: return new Color(v, t, p, hsb.a);
            case 1: return new Color(q, v, p, hsb.a);
            case 2: return new Color(p, v, t, hsb.a);
            case 3: return new Color(p, q, v, hsb.a);
            case 4: return new Color(t, p, v, hsb.a);
            default: return new Color(v, p, q, hsb.a);
        }
    }
}
