/*
 * A platform-neutral colour: alpha, red, green and blue bytes, made from RGB (opaque) or ARGB.
 */
namespace JalraLia.NET.Base.ColorStuff;

public readonly struct Color
{
    public byte A { get; }

    public byte R { get; }

    public byte G { get; }

    public byte B { get; }

    private Color(byte a, byte r, byte g, byte b)
    {
        A = a;
        R = r;
        G = g;
        B = b;
    }

    public static Color FromRgb(byte r, byte g, byte b) => new Color(255, r, g, b);

    public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);
}
