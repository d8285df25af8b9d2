/*
 * Describes the Xbox-layout Hori Fighting Commander Octa as a standalone SupportedGamepad with
 * fixed type values, icon and image names, a button table and a back-side check. The table joins
 * explicit face, bumper, system, d-pad and trigger entries with the left stick group only, so
 * unlike the PlayStation PC variant it has no gyro entries. IsBackSideButton works on the enum
 * value alone and does not read the button table.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class HoriFightingCommanderOctaXbox : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HoriFightingCommanderOctaXboxSvg;

        /// <summary>
        /// Fixed service-side type number, returned as given.
        /// </summary>
        public override uint ServiceControllerType => 5u;

        public override string Icon => "MiniGamepadHoriFightingCommanderOctaXbox";

        /// <summary>
        /// Returns null, so no Bluetooth icon name is given alongside Icon.
        /// </summary>
        public override string IconBT => null;

        public override string Image => "GamepadHoriFightingCommanderOctaXbox";

        /// <summary>
        /// A new dictionary is built on every read, and the localized labels are fetched again each
        /// time. Only the left stick group is merged in. A key from that group that repeats one
        /// above with a different value makes ToDictionary throw ArgumentException. Bumper, trigger
        /// and system labels are localized, while A, B, X, Y and Xbox are fixed strings. BUTTON_12
        /// has no entry.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>(new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoHFCOXBBtnLB", null) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoHFCOXBBtnRB", null) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView", null) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu", null) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoHFCOXBBtnRSB", null) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton", null) },
            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare", null) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoHFCOXBBtnLT", null) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoHFCOXBBtnRT", null) },

        }.Union(new LeftStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value));

        /// <summary>
        /// Returns true only for BUTTON_10 and BTN_LEFT_TRIGGER; for example, BTN_RIGHT_TRIGGER or
        /// BUTTON_9 gives false. The check compares enum values directly and never consults
        /// Buttons, so the answer for these two does not change if the table changes.
        /// </summary>
        public override bool IsBackSideButton(GamepadButton button)
            => button == GamepadButton.BUTTON_10 || button == GamepadButton.BTN_LEFT_TRIGGER;
    }
}
