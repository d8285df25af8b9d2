/*
 * Answers questions about a single KeyScanCodeV2: which virtual key it maps to, whether a shift
 * modifier can apply to it, and whether it is a mouse button or a mouse wheel code.
 */
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class KeyScanCodeExtensions
    {
        public static uint ConvertToVirtualKey(this KeyScanCodeV2 ksc)
        {
            // Passes the code's numeric index as a scan code, together with the
            // scan-code-to-virtual-key mapping type.
            return DSUtils.MapVirtualKey((uint)KeyScanCodeV2.GetIndex(ksc), DSUtils.MapType.MAPVK_VSC_TO_VK);
        }

        public static bool IsShiftModifierable(this KeyScanCodeV2 ksc)
        {
            // Analog mouse codes and mouse flick directions are the only codes this excludes.
            return !ksc.IsCategoryMouseAnalog && !ksc.IsMouseFlickDirection;
        }

        public static bool IsMouseDigitalButtons(this KeyScanCodeV2 ksc)
        {
            return ksc == KeyScanCodeV2.MouseButtonLeft || ksc == KeyScanCodeV2.MouseButtonRight ||
                   ksc == KeyScanCodeV2.MouseButtonMiddle || ksc == KeyScanCodeV2.MouseButtonX1 ||
                   ksc == KeyScanCodeV2.MouseButtonX2;
        }

        public static bool IsMouseWheel(this KeyScanCodeV2 ksc)
        {
            return ksc == KeyScanCodeV2.MouseWheelDown || ksc == KeyScanCodeV2.MouseWheelUp ||
                   ksc == KeyScanCodeV2.MouseWheelLeft || ksc == KeyScanCodeV2.MouseWheelRight;
        }
    }
}
