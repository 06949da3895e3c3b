/*
 * Blends two colors by converting both to HSBColor, lerping those by t and converting the result
 * back.
 */
using UnityEngine;

public class Colorx
{

    public static Color Slerp(Color a, Color b, float t)
    {
        return HSBColor.Lerp(HSBColor.FromColor(a), HSBColor.FromColor(b), t).ToColor();
    }
}
