/*
 * Describes the Generic12B gamepad to the supported-controllers resources: its controller type, a
 * mini icon name, no Bluetooth icon, and a table that maps each GamepadButton to a display label
 * and icon name. The table holds ten numbered buttons, the four d-pad directions, both triggers
 * and the low, medium and high zone of each trigger. It is then merged with the buttons of the
 * left and right stick groups. Labels come from DTLocalization by numeric key, so they follow the
 * language in effect when the table is read.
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
	/// Buttons is an expression-bodied property, so every read builds a fresh dictionary, calls
	/// DTLocalization.GetString again for each label and creates new LeftStick and RightStick group
	/// objects. Through the alias, LeftStick is the Infrastructure group, while RightStick comes
	/// from the imported HTTP groups namespace. Union compares whole key-value pairs, not keys, and
	/// ToDictionary throws ArgumentException on a repeated key, so neither stick group may
	/// contribute a GamepadButton already listed here. A key repeated inside the initializer itself
	/// also throws when the property is read. The trigger zone entries share their second string
	/// but pass a third one that differs between the LT and RT variants.
	/// </summary>
	internal class Generic12B : SupportedGamepad
	{
		/// <summary>
		/// Generic 12B controller type
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic12B;

		/// <summary>
		/// Icon string
		/// </summary>
		public override string Icon => "MiniGamepadControllerTypeGeneric12b";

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
