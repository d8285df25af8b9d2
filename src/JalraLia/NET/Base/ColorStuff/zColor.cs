/*
 * A bindable colour: A, R, G and B can each be changed and raise PropertyChanged, which the light
 * settings forward as a settings change. It is made from the platform-neutral Color, from the WPF
 * colour the older settings still use, or from four bytes; the parameterless constructor is for
 * the XML and JSON readers, which then fill the four components. Two zColors are equal when all
 * four components are, and ToString gives #AARRGGBB, the form the WPF colour parser reads back.
 */
using JalraLia.NET.Base.ViewModel.BindableBase;

namespace JalraLia.NET.Base.ColorStuff;

public class zColor : ZBindableBase
{
    private byte _a;
    private byte _r;
    private byte _g;
    private byte _b;

    public byte A
    {
        get => _a;
        set => SetProperty(ref _a, value);
    }

    public byte R
    {
        get => _r;
        set => SetProperty(ref _r, value);
    }

    public byte G
    {
        get => _g;
        set => SetProperty(ref _g, value);
    }

    public byte B
    {
        get => _b;
        set => SetProperty(ref _b, value);
    }

    public zColor()
    {
    }

    public zColor(byte a, byte r, byte g, byte b)
    {
        _a = a;
        _r = r;
        _g = g;
        _b = b;
    }

    public zColor(Color color) : this(color.A, color.R, color.G, color.B)
    {
    }

    public zColor(System.Windows.Media.Color color) : this(color.A, color.R, color.G, color.B)
    {
    }

    public override bool Equals(object obj) =>
        obj is zColor other && _a == other._a && _r == other._r && _g == other._g && _b == other._b;

    public override int GetHashCode() => HashCode.Combine(_a, _r, _g, _b);

    public override string ToString() => $"#{_a:X2}{_r:X2}{_g:X2}{_b:X2}";
}
