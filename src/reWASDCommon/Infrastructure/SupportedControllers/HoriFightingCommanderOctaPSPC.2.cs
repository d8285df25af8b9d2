/*
 * Describes the PC build of the Hori Fighting Commander Octa in PlayStation layout. It derives
 * from the DualSense variant and replaces only the controller type, service type, image and button
 * table, so Icon and IconBT come from the base class. The button table joins explicit face,
 * shoulder, system, d-pad and trigger entries with the left stick and gyro groups into one
 * dictionary keyed by GamepadButton.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class HoriFightingCommanderOctaPSPC : HoriFightingCommanderOctaPSDualSense
    {
        /// <summary>
        /// Returns the PC-specific enum value in place of the one the DualSense base class
        /// supplies.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HoriFightingCommanderOctaSonySvgPC;

        /// <summary>
        /// Fixed service-side type number, returned as given; it replaces the base class's value.
        /// </summary>
        public override uint ServiceControllerType => 1u; 

        public override string Image => "GamepadHoriFightingCommanderOctaPSPC";

        /// <summary>
        /// Each read of this expression-bodied property builds a fresh dictionary and calls
        /// DTLocalization.GetString again, so callers get a separate copy they can change without
        /// affecting later reads. Union drops only pairs that compare equal. If the stick or gyro
        /// groups repeat a key from above with a different value, ToDictionary throws
        /// ArgumentException. L1, R1, L3, R3, L2, R2 and PS are fixed labels, not localized, and
        /// BUTTON_12 has no entry.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>(new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoHFCOPSBtnL1", null) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoHFCOPSBtnR1", null) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate", null) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions", null) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoHFCOPSBtnL3", null) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoHFCOPSBtnR3", null) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton", null) },
            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic", null) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoHFCOPSBtnL2", null) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoHFCOPSBtnR2", null) },
        
        }.Union(new LeftStick().Buttons)
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value));
    }
}
