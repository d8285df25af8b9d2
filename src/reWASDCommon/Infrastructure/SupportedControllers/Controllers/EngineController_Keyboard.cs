/*
 * Declares three engine controllers: a keyboard built on MaxKeyboard, and a mouse and a touchpad
 * mouse built on MaxMouse. Each one fixes its ControllerType, a numeric ServiceControllerType and
 * icon names. The touchpad variant also narrows the inherited key set to two entries.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers
{
    class EngineController_Keyboard : MaxKeyboard
    {
        public override ControllerType ControllerType => ControllerType.EngineController_Keyboard;
        public override uint ServiceControllerType => 268435453u;
        public override string Icon => "MiniEngineControllerMobileKeyboard";
        public override string IconBT => "";
    }

    class EngineController_Mouse : MaxMouse
    {
        public override ControllerType ControllerType => ControllerType.EngineController_Mouse;
        public override uint ServiceControllerType => 268435454u;
        public override string Icon => "MiniEngineControllerMobileMouse";
        public override string IconBT => "";
    }

    class EngineController_MouseTouchpad : MaxMouse
    {
        public override ControllerType ControllerType => ControllerType.EngineController_MouseTouchpad;
        /// <summary>
        /// This is the same ServiceControllerType value as EngineController_Mouse, so only
        /// ControllerType tells the two apart.
        /// </summary>
        public override uint ServiceControllerType => 268435454u;
        /// <summary>
        /// Overrides the inherited key list with just the first two MouseStandardKeys entries
        /// (indices 248 and 249, same icons). A new list is built on each read.
        /// </summary>
        public override List<SupportedKey> Keys => new List<SupportedKey>()
        {
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[248], "IcoKeyScanCodeLMB"),
            new SupportedKey(KeyScanCodeV2.SCAN_CODE_TABLE[249], "IcoKeyScanCodeRMB")
        };

        public override string Icon => "MiniEngineControllerMouseTouchpad";
        public override string IconBT => "";
    }
}
