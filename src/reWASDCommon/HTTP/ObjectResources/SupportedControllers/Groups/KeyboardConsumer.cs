/*
 * Lists consumer-control keys, each taken by index from KeyScanCodeV2.SCAN_CODE_TABLE and paired
 * with an icon resource name, through an override of BaseKeyGroup.Keys.
 */
namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    using System.Collections.Generic;

    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

    using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

    /// <summary>
    /// Supplies only the Keys override and holds no state.
    /// </summary>
    internal class KeyboardConsumer : BaseKeyGroup
    {
        /// <summary>
        /// Returns a new 18-item list on every read, in the order of this initializer, so callers
        /// can change their copy without affecting later reads. The table lookups also run on each
        /// read rather than once at class setup. Indices 161, 178 and 235 through 237 share the
        /// generic IcoKeyboard name instead of a specific icon.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>
        {
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[144], "IcoKeyScanCodePrevious"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[153], "IcoKeyScanCodeNext"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[160], "IcoKeyScanCodeMute"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[161], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[162], "IcoKeyScanCodePlay"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[164], "IcoKeyScanCodeStop"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[174], "IcoKeyScanCodeVolumeDown"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[176], "IcoKeyScanCodeVolumeUp"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[178], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[229], "IcoKeyScanCodeWeb"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[230], "IcoKeyScanCodeFavorites"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[231], "IcoKeyScanCodeRefresh"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[232], "IcoKeyScanCodeWebStop"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[233], "IcoKeyScanCodeForward"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[234], "IcoKeyScanCodeBack"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[235], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[236], "IcoKeyboard"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[237], "IcoKeyboard")
        };
    }
}
