/*
 * Gives one fixed controller model its protocol type, numeric service type, icon and picture
 * resource keys, and a map from each mappable input to its label and icon. The getters return
 * constants, except Buttons, which builds a new map on every read. Buttons lists the face,
 * shoulder, menu and paddle buttons, the d-pad and the trigger zones by hand, then merges in the
 * inputs supplied by the left-stick, right-stick and gyro group objects. Nothing is cached or
 * shared between calls.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class FlydigiVader3Pro : SupportedGamepad
    {
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType
        {
            // The same value on every call; the model identity never depends on instance state.
            get { return reWASDProtocol.Infrastructure.Enums.ControllerType.FlydigiVader3Pro; }
        }

        public override uint ServiceControllerType
        {
            // The service side takes this identifier as a plain uint, so the enum member is cast
            // rather than returned.
            get { return (uint)reWASDProtocol.Infrastructure.Enums.eServiceControllerType.eFlydigiVader3Pro; }
        }

        public override string Icon
        {
            // A resource key for the small icon, looked up by name elsewhere, so it must match an
            // existing resource exactly.
            get { return "MiniGamepadFlydigiVader3Pro"; }
        }

        public override string IconBT
        {
            get { return ""; }
        }

        public override string Image
        {
            // A resource key for the full picture; the same exact-match rule applies as for Icon.
            get { return "GamepadFlydigiVader3Pro"; }
        }

        /// <summary>
        /// Each read builds a new dictionary, so a caller that changes the result does not change
        /// what the next caller gets.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
				// The collection initializer calls Add for each entry, so a repeated key here
				// throws when Buttons is read. The labels that come from DTLocalization.GetString
				// are looked up each time the map is built. The trigger zone entries pass two icon
				// keys instead of one. Union runs lazily and removes a pair only when both its key
				// and its value compare equal.
				var buttons = new Dictionary<GamepadButton, SupportedGamepadButton>
				{
					// push buttons and dpad
					{ GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
					{ GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
					{ GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
					{ GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
					{ GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
					{ GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
					{ GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676) /*Select*/, "IcoFA3BtnSelect") },
					{ GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681) /*Start*/, "IcoFA3BtnStart") },
					{ GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
					{ GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
					{ GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome") }, //Select-Home
					{ GamepadButton.BUTTON_14, new SupportedGamepadButton("C", "IcoFA2BtnC") },
					{ GamepadButton.BUTTON_15, new SupportedGamepadButton("Z", "IcoFA2BtnZ") },
					{ GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1", "IcoFA2BtnM1") },
					{ GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2", "IcoFA2BtnM2") },
					{ GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3", "IcoFA2BtnM3") },
					{ GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4", "IcoFA2BtnM4") },
					{ GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047) /*DPAD UP*/, "IcoDSDPADUp") },
					{ GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
					{ GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
					{ GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

					// triggers
					{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
					{ GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698) /*low*/, "UriZoneLow", "UriZoneLowLT") },
					{ GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
					{ GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
					{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
					{ GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
					{ GamepadButton.BTN_RIGHT_TRIGGER_MED,new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
					{ GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") }
				}
				.Union(new LeftStick().Buttons)
				.Union(new RightStick().Buttons)
				.Union(new Gyro().Buttons);

                // ToDictionary throws if the same key is left in more than one pair, so the stick
                // and gyro groups must not reuse a key from the list above.
                return buttons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
