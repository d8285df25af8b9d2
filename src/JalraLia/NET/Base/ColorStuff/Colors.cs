/*
 * The named colours the light code uses, opaque, with the usual web values.
 */
namespace JalraLia.NET.Base.ColorStuff;

public static class Colors
{
    public static Color Black => Color.FromRgb(0, 0, 0);

    public static Color Blue => Color.FromRgb(0, 0, 255);

    public static Color Red => Color.FromRgb(255, 0, 0);

    public static Color White => Color.FromRgb(255, 255, 255);
}
