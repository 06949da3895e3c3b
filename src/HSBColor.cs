/*
 * Converts between RGB Colors and hue, saturation and brightness, and blends two colours in that
 * space. FromColor measures hue in six sectors of width one around the colour wheel, which ToColor
 * uses to rebuild the RGB channels. Alpha passes through both conversions and the blend unchanged.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation, brightness and alpha, each from 0 to 1.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public static HSBColor FromColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        // The spread between the largest and smallest channel; zero means a grey, which keeps hue
        // 0.
        float delta = max - min;
        float hue = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                hue = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hue = (color.b - color.r) / delta + 2f;
            }
            else
            {
                hue = (color.r - color.g) / delta + 4f;
            }
            // Dividing by 6 maps the sectors onto 0..1, and Repeat wraps negatives: magenta
            // (1,0,1) gives (0−1)/1 = −1, then −1/6 → 0.833.
            hue = Mathf.Repeat(hue / 6f, 1f);
        }
        // Black (max 0) gets saturation 0 rather than a division by zero.
        return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
    }

    public Color ToColor()
    {
        // For example, h 0.5, s 1, b 1 gives sector 3, f 0, so case 3 returns (p,q,b) = (0,1,1),
        // cyan.
        float sector = Mathf.Repeat(h, 1f) * 6f;
        int i = Mathf.FloorToInt(sector);
        float f = sector - i;
        float p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
        switch (i % 6)
        {
            case 0: return new Color(b, t, p, a);
            case 1: return new Color(q, b, p, a);
            case 2: return new Color(p, b, t, a);
            case 3: return new Color(p, q, b, a);
            case 4: return new Color(t, p, b, a);
            default: return new Color(b, p, q, a);
        }
    }

    /// <summary>
    /// Interpolates each component; the hue goes the short way round the colour wheel, and a grey
    /// end takes the hue of the other end.
    /// </summary>
    public static HSBColor Lerp(HSBColor a, HSBColor b, float t)
    {
        float h1 = a.s == 0f ? b.h : a.h, h2 = b.s == 0f ? a.h : b.h;
        // The difference is wrapped into −0.5..0.5: h1 0.9, h2 0.1 gives dh 0.2, so the blend
        // passes through 0 rather than back through 0.5.
        float dh = Mathf.Repeat(h2 - h1 + 0.5f, 1f) - 0.5f;
        return new HSBColor(Mathf.Repeat(h1 + dh * t, 1f), Mathf.Lerp(a.s, b.s, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
    }
}
