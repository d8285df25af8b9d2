/*
 * Describes a consumer-type peripheral for the supported-controllers resources. It reports its
 * controller type and icon name, and builds a key list from eighteen scan-code table entries, each
 * paired with an icon name, joined to the keys of a standard keyboard.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Overrides only the type, icon and key-list members; everything else is inherited from
    /// SupportedPeripheral.
    /// </summary>
    class Consumer : SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Consumer;
        public override string Icon => "MiniGamepadPlain";
        public override string IconBT => null;

        /// <summary>
        /// Expression-bodied, so every read builds a fresh list and a new KeyboardStandard, and
        /// callers that read it repeatedly pay that cost each time. Union keeps the entries below
        /// first, in order, then appends keyboard keys not already present, comparing with
        /// SupportedKey's default equality.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>
           {
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0x90], "IcoKeyScanCodePrevious"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0x99], "IcoKeyScanCodeNext"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xA0], "IcoKeyScanCodeMute"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xA1], "IcoKeyboard"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xA2], "IcoKeyScanCodePlay"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xA4], "IcoKeyScanCodeStop"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xAE], "IcoKeyScanCodeVolumeDown"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xB0], "IcoKeyScanCodeVolumeUp"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xB2], "IcoKeyboard"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xE5], "IcoKeyScanCodeWeb"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xE6], "IcoKeyScanCodeFavorites"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xE7], "IcoKeyScanCodeRefresh"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xE8], "IcoKeyScanCodeWebStop"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xE9], "IcoKeyScanCodeForward"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xEA], "IcoKeyScanCodeBack"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xEB], "IcoKeyboard"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xEC], "IcoKeyboard"),
                new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[0xED], "IcoKeyboard"),
            }.Union(new KeyboardStandard().Keys).ToList();
    }
}
