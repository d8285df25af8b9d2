/*
 * Supplies another controller description in the same shape: a type tag, icon names, and a
 * GamepadButton map to labels and icons. The map lists the face, shoulder, system and trigger
 * buttons and the D-pad, then adds only the left stick group. No right stick or gyro keys appear.
 */
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// The keys skip BUTTON_7, BUTTON_9, BUTTON_10 and BUTTON_13. A caller looking those up in this
    /// map finds nothing.
    /// </summary>
    internal class SwitchOnlineN64 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SwitchOnlineN64;
        public override string Icon => "MiniGamepadSwitchOnlineN64";
        /// <summary>
        /// Derived from Icon, so it reads "MiniGamepadSwitchOnlineN64Bluetooth". A subclass that
        /// overrides Icon changes this value too.
        /// </summary>
        public override string IconBT => $"{Icon}Bluetooth";
        /// <summary>
        /// Rebuilt, and its labels fetched again, on every read. BUTTON_1 to BUTTON_4 reuse the
        /// string ids of BTN_DPAD_DOWN, BTN_DPAD_RIGHT, BTN_DPAD_LEFT and BTN_DPAD_UP, so each of
        /// those face buttons carries the same label as one D-pad direction. ToDictionary throws if
        /// the left stick group repeats any key listed here.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                // buttons
                { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoGSON64BtnDown") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoGSON64BtnRight") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoGSON64BtnLeft") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoGSON64BtnUp") },

                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoGSON64BtnL") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoGSON64BtnR") },

                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoGSON64BtnStart") },

                { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture") },

                { GamepadButton.BUTTON_14, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_15, new SupportedGamepadButton("A", "IcoNSBtnA") },

                // csBtnLeftTrigger
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("Z", "IcoGSON64BtnZ") },
                // csBtnRightTrigger
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoGSON64BtnZR") },

                // dpad
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            }.Union(new LeftStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
