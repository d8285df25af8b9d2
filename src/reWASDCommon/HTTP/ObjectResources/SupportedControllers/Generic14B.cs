/*
 * Describes the Generic14B gamepad to the supported-controllers resources: its controller type, a
 * mini icon name, no Bluetooth icon, and a table mapping each GamepadButton to a display label and
 * icon name. The table matches the Generic12B one and adds BUTTON_11 and BUTTON_12. That gives
 * twelve numbered buttons alongside the d-pad, both triggers with their three zones, and the
 * buttons merged in from the left and right stick groups.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
	/// <summary>
	/// Because Buttons is expression-bodied, each read allocates a new dictionary, repeats every
	/// DTLocalization lookup and constructs new LeftStick and RightStick groups. The alias makes
	/// LeftStick the Infrastructure group, while RightStick comes from the imported HTTP groups
	/// namespace. Union removes only pairs that compare equal as whole KeyValuePairs, and
	/// ToDictionary then throws ArgumentException if a key appears twice, so the stick groups must
	/// not supply any GamepadButton already in this table. A key repeated within the initializer
	/// throws as well. BUTTON_12 takes its label as a fixed string rather than from DTLocalization,
	/// so it stays the same in every language. Zone entries carry a third string that tells the LT
	/// and RT variants apart.
	/// </summary>
	internal class Generic14B : SupportedGamepad
	{
		/// <summary>
		/// Generic 14B controller type
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic14B;

		/// <summary>
		/// Icon string
		/// </summary>
		public override string Icon => "MiniGamepadControllerTypeGeneric14b";

		/// <summary>
		/// Icon (Bluetooth Mode)
		/// </summary>
		public override string IconBT => null;

		/// <summary>
		/// <see cref="SupportedGamepadButton"/> class
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
			new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{
					GamepadButton.BUTTON_1,
					new SupportedGamepadButton(
						DTLocalization.GetString(11671),
						"IcoGCTGBtnDoubleCross")
				},
				{
					GamepadButton.BUTTON_2,
					new SupportedGamepadButton(
						DTLocalization.GetString(11672),
						"IcoGCTGBtnDoubleCircle")
				},
				{
					GamepadButton.BUTTON_3,
					new SupportedGamepadButton(
						DTLocalization.GetString(11673),
						"IcoGCTGBtnDoubleSquare")
				},
				{
					GamepadButton.BUTTON_4,
					new SupportedGamepadButton(
						DTLocalization.GetString(11674),
						"IcoGCTGBtnDoubleTriangle")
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
                        DTLocalization.GetString(11684),
                        "IcoGCTGBtn1")
                },
                {
                    GamepadButton.BUTTON_12,
                    new SupportedGamepadButton(
                        "Button 12",
                        "IcoGCTGBtn1")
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
				},
			}
			.Union(new LeftStick().Buttons)
			.Union(new RightStick().Buttons)
			.ToDictionary(k => k.Key, v => v.Value);
	}
}
