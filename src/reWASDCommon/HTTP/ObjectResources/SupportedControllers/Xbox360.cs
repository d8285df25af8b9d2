/*
 * Describes one gamepad model by overriding SupportedGamepad members: the controller type value,
 * two icon names and a button table. The table maps each GamepadButton to a SupportedGamepadButton
 * holding a display label and an icon name. Face button labels are hard-coded, and the rest come
 * from DTLocalization. Stick entries are not listed here but merged in from the LeftStick and
 * RightStick groups, so a change to those groups changes this table too. Nothing is stored, and
 * every member computes its value on each read.
 */
using JalraLia.NET.Common;
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Holds no fields of its own; all it adds to SupportedGamepad is the set of overrides below.
    /// </summary>
    internal class Xbox360 : SupportedGamepad
    {
        /// <summary>
        /// The value the shared base reports for this model; XboxElite2 shows how overriding only
        /// this member reuses a whole button table.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Xbox360;
        /// <summary>
        /// A hard-coded icon name, returned as is with no localization lookup.
        /// </summary>
        public override string              Icon           => "MiniGamepadXB360";
        /// <summary>
        /// Null here, whereas XboxElite returns a second icon name, so reading IconBT for this
        /// model yields no name.
        /// </summary>
        public override string              IconBT         => null;


        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary, calls DTLocalization.GetString
        /// again for every localized label and creates fresh LeftStick and RightStick objects;
        /// repeated reads cost that much each time and return distinct instances. The collection
        /// initializer throws ArgumentException on a repeated key, and ToDictionary throws if a
        /// stick group supplies a key already listed here whose pair Union does not treat as equal.
        /// Trigger zone entries take a third string: the second is shared by left and right at the
        /// same level, and the third carries the LT or RT suffix.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
	        {
		        GamepadButton.BUTTON_1,
		        new SupportedGamepadButton(
			        "A",
			        "IcoXbBtnA")
	        },
	        {
		        GamepadButton.BUTTON_2,
		        new SupportedGamepadButton(
			        "B",
			        "IcoXbBtnB")
	        },
	        {
		        GamepadButton.BUTTON_3,
		        new SupportedGamepadButton(
			        "X",
			        "IcoXbBtnX")
	        },
	        {
		        GamepadButton.BUTTON_4,
		        new SupportedGamepadButton(
			        "Y",
			        "IcoXbBtnY")
	        },
	        {
		        GamepadButton.BUTTON_5,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11816),
			        "IcoXbBtnLB")
	        },
	        {
		        GamepadButton.BUTTON_6,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11818),
			        "IcoXbBtnRB")
	        },
	        {
		        GamepadButton.BUTTON_7,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11675),
			        "IcoXb360BtnBack")
	        },
	        {
		        GamepadButton.BUTTON_8,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11681),
			        "IcoXb360BtnStart")
	        },
	        {
		        GamepadButton.BUTTON_9,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11683),
			        "IcoXBLThumb")
	        },
	        {
		        GamepadButton.BUTTON_10,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11683),
			        "IcoXBRThumb")
	        },
	        {
		        GamepadButton.BUTTON_11,
		        new SupportedGamepadButton(
			        "Xbox",
			        "IcoXbButton")
	        },
	        {
		        GamepadButton.BTN_DPAD_UP,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11047),
			        "IcoXBDPADUp")
	        },
	        {
		        GamepadButton.BTN_DPAD_DOWN,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11048),
			        "IcoXBDPADDown")
	        },
	        {
		        GamepadButton.BTN_DPAD_LEFT,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11049),
			        "IcoXBDPADLeft")
	        },
	        {
		        GamepadButton.BTN_DPAD_RIGHT,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11050),
			        "IcoXBDPADRight")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11817),
			        "IcoXbBtnLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_LOW,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11697),
			        "UriZoneLow",
			        "UriZoneLowLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_MED,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11704),
			        "UriZoneMed",
			        "UriZoneMedLT")
	        },
	        {
		        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11711),
			        "UriZoneHigh",
			        "UriZoneHighLT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11819),
			        "IcoXbBtnRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_LOW,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11699),
			        "UriZoneLow",
			        "UriZoneLowRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_MED,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11706),
			        "UriZoneMed",
			        "UriZoneMedRT")
	        },
	        {
		        GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
		        new SupportedGamepadButton(
			        DTLocalization.GetString(11713),
			        "UriZoneHigh",
			        "UriZoneHighRT")
	        }
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
