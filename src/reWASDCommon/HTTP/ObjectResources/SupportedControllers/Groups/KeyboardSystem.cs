/*
 * Lists three system keyboard keys, web, mail and wake, each as a SupportedKey built from its
 * KeyScanCodeV2 table entry and a second string.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    internal class KeyboardSystem : BaseKeyGroup
    {
        /// <summary>
        /// Rebuilt on each read, and each enum value is cast to int to index SCAN_CODE_TABLE. The
        /// first two keys share "IcoKeyboard".
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>
        {
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_WWW], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_MAIL], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[(int) KeyScanCodeV2.KeyScanCode.KEY_WAKE], "IcoKeyScanCodeWake")
        };
    }
}
