/*
 * Which keyboard scan codes the driver can unmap. Moved as they were from MacroCompiler.PeripheralKernelRemap.cs,
 * which is not built yet, because the profile writer (ConfigJSON_3_0.WritePeripheralHardware)
 * needs them as well as that piece.
 */
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        private static bool IsKeyboardScanCodeValid(int scanCode)
        {
            return scanCode < 238 && scanCode != 0 && scanCode != 96 && scanCode != 97 && scanCode != 113 && scanCode != 114 && scanCode != 122 && scanCode != 124 && scanCode != 127 && scanCode != 128 && scanCode != 224 && scanCode != 225;
        }

        public static bool IsKeyboardUnmapValid(int scanCode)
        {
            return IsKeyboardScanCodeValid(scanCode) && scanCode != 28 && scanCode != 157 && scanCode != 170 && scanCode != 182 && scanCode != 184 && scanCode != 207 && scanCode != 211;
        }
    }
}
