/*
 * Gives each key scan code category its own equality test, plus one combined test that puts the
 * keyboard categories together with digital mouse input.
 */
using reWASDCommon.Enums;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class KeyScanCodeCategoryExtensions
    {
        public static bool IsKeyboardStandart(this KeyScanCodeCategory kscc)
        {
            return kscc == KeyScanCodeCategory.KeyboardStandart;
        }
        
        public static bool IsKeyboardSystem(this KeyScanCodeCategory kscc)
        {
            return kscc == KeyScanCodeCategory.KeyboardSystem;
        }           
        
        public static bool IsKeyboardConsumer(this KeyScanCodeCategory kscc)
        {
            return kscc == KeyScanCodeCategory.KeyboardConsumer;
        }        
        
        public static bool IsMouseAnalog(this KeyScanCodeCategory kscc)
        {
            return kscc == KeyScanCodeCategory.MouseAnalog;
        }        
        
        public static bool IsMouseDigital(this KeyScanCodeCategory kscc)
        {
            return kscc == KeyScanCodeCategory.MouseDigital;
        }

        /// <summary>
        /// True for the three keyboard categories and MouseDigital. MouseAnalog and every other
        /// category give false, so analog mouse input is not part of this group even though the
        /// name mentions the mouse.
        /// </summary>
        public static bool IsAllKeyboardTypesOrMouse(this KeyScanCodeCategory kscc)
        {
            return kscc.IsKeyboardStandart() || kscc.IsKeyboardSystem() || kscc.IsKeyboardConsumer() || kscc.IsMouseDigital();
        }
    }
}
