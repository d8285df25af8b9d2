/*
 * Describes the System peripheral: its controller enum value, a mini icon with no Bluetooth
 * variant, and a key list that puts three scan-code table entries ahead of every standard keyboard
 * key.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.SupportedControllers.Controllers
{
    class System : SupportedPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.System;

        public override string Icon => "MiniGamepadPlain";

        public override string IconBT => null;

        /// <summary>
        /// The list is rebuilt on every read. SupportedKey uses reference equality, so Union keeps
        /// all three fresh entries, in order, before the keyboard keys.
        /// </summary>
        public override List<SupportedKey> Keys =>
            new List<SupportedKey>
            {
                new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[222], "IcoKeyboard"),
                new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[223], "IcoKeyboard"),
                new SupportedKey( KeyScanCodeV2.SCAN_CODE_TABLE[227], "IcoKeyScanCodeWake"),
            }
            .Union(new KeyboardStandard().Keys)
            .ToList();
    }
}
