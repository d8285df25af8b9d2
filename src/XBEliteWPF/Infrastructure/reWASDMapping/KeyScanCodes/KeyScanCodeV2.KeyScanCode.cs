/*
 * Names for SCAN_CODE_TABLE positions that the engine's key groups look keys up by; each value is
 * the index of that key in the table built in KeyScanCodeV2.ScanCodeTable.cs.
 */
namespace XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes
{
    public partial class KeyScanCodeV2
    {
        public enum KeyScanCode
        {
            // DIK_WEBHOME, DIK_WAKE, DIK_MAIL
            KEY_WWW = 178,
            KEY_WAKE = 227,
            KEY_MAIL = 236,

            // MOUSE_BTN_1 to MOUSE_BTN_5
            KEY_LMOUSEBUTTON = 248,
            KEY_RMOUSEBUTTON = 249,
            KEY_MMOUSEBUTTON = 250,
            KEY_X1MOUSEBUTTON = 251,
            KEY_X2MOUSEBUTTON = 252
        }
    }
}
