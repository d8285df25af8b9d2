/*
 * Describes one budget gamepad by overriding SupportedGamepad members: its ControllerType, a
 * numeric service type, wired and Bluetooth icon names, an image name and a button table. The
 * table pairs each GamepadButton with a label and an icon name, taking some of the labels from
 * DTLocalization, and then adds the entries of the LeftStick and RightStick groups.
 */
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Base.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;


namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class Ipega9023 : SupportedGamepad
    {
        //"Ipega 9023"
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType { get { return reWASDProtocol.Infrastructure.Enums.ControllerType.Ipega9023; } }
        public override uint ServiceControllerType => 120;

        public override string Icon { get { return "MiniGamepadiPegaPG-9023"; } }
        /// <summary>
        /// The Bluetooth icon name is the wired icon name with the suffix Bluetooth added, written
        /// out in full here.
        /// </summary>
        public override string IconBT { get { return "MiniGamepadiPegaPG-9023Bluetooth"; } }

        public override string Image { get => "GamepadiPegaPG-9023"; }

        /// <summary>
        /// Every read builds a new dictionary with new button objects and new DTLocalization
        /// lookups. A caller that edits the result therefore never changes later reads, and the
        /// labels are whatever GetString returns at that moment.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get {
                // Union appends the stick entries after these and drops only pairs equal to one
                // already present. ToDictionary then throws if a key still occurs twice, so
                // neither stick group may reuse a GamepadButton listed here. Face, shoulder,
                // stick-click and trigger labels are fixed text; the rest are localized.
                return new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")},
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")},
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},
                    { GamepadButton.BUTTON_5,   new SupportedGamepadButton("L1", "IcoIP9023BtnLB")},
                    { GamepadButton.BUTTON_6,   new SupportedGamepadButton("R1", "IcoIP9023BtnRB")},
                    { GamepadButton.BUTTON_7,   new SupportedGamepadButton(DTLocalization.GetString(     11676) , "IcoXbBtnView") },
                    { GamepadButton.BUTTON_8,   new SupportedGamepadButton(DTLocalization.GetString(     11681) , "IcoXbBtnMenu") },
                    { GamepadButton.BUTTON_9,   new SupportedGamepadButton("L3", "IcoXBLThumb")},
                    { GamepadButton.BUTTON_10,  new SupportedGamepadButton("R3", "IcoXBRThumb")},

                    { GamepadButton.BTN_DPAD_UP,     new SupportedGamepadButton(     DTLocalization.GetString(     11047 )  , "IcoXBDPADUp")},
                    { GamepadButton.BTN_DPAD_DOWN,   new SupportedGamepadButton(     DTLocalization.GetString(     11048 )   , "IcoXBDPADDown")},
                    { GamepadButton.BTN_DPAD_LEFT,   new SupportedGamepadButton(     DTLocalization.GetString(     11049 )  , "IcoXBDPADLeft")},
                    { GamepadButton.BTN_DPAD_RIGHT,  new SupportedGamepadButton(     DTLocalization.GetString(     11050 ) , "IcoXBDPADRight")},

                    { GamepadButton.BTN_LEFT_TRIGGER,   new SupportedGamepadButton("L2", "IcoIP9023BtnL2") },
                    { GamepadButton.BTN_RIGHT_TRIGGER,  new SupportedGamepadButton("R2", "IcoIP9023BtnR2") },
                }
                    .Union  (new LeftStick().Buttons)
                    .Union  (new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
