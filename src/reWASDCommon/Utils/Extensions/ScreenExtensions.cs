// ReSharper disable UnusedParameter.Global

namespace reWASDCommon.Utils.Extensions;

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static System.String;

public static class ScreenExtensions
{
    /// <summary>
    /// Makes MonitorFromPoint return the nearest monitor instead of a null handle when the point
    /// lies off every screen.
    /// </summary>
    private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

    [DllImport("User32.dll", ExactSpelling = true, PreserveSig = true, ThrowOnUnmappableChar = false)]
    private static extern IntPtr MonitorFromPoint([In] Point pt, [In] uint dwFlags);

    /// <summary>
    /// dpiType selects which DPI figure is reported; both axes come back through dpiX and dpiY.
    /// </summary>
    [DllImport("Shcore.dll", ExactSpelling = true, PreserveSig = true, ThrowOnUnmappableChar = false)]
    private static extern IntPtr GetDpiForMonitor([In] IntPtr hmonitor, [In] DpiType dpiType, out uint dpiX, out uint dpiY);

    public static void GetDpi(this Screen screen, DpiType dpiType, out uint dpiX, out uint dpiY)
    {
        // One pixel inside the top-left corner, so the point lies on this screen rather than on an
        // edge shared with a neighbour; a screen at Left 1920, Top 0 gives (1921, 1).
        var ptTopLeft = new Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);

        var pmon = MonitorFromPoint(ptTopLeft, MONITOR_DEFAULTTONEAREST);

        _ = GetDpiForMonitor(pmon, dpiType, out dpiX, out dpiY);
    }
}
