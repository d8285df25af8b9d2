/*
 * Describes one controller model to the rest of the program: its enum identity, a numeric type
 * code, icon and image resource keys, and the map from each GamepadButton to the label and icon
 * shown for it. The Buttons getter joins a hand-written table of face buttons, shoulders, menu
 * keys, four paddles, D-pad and trigger zones with the button sets of the shared LeftStick,
 * RightStick and Gyro groups, then flattens them into one dictionary. Nothing is cached: each read
 * of Buttons builds new group objects and a new dictionary, so a caller doing many lookups should
 * keep the result.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Only overrides members of SupportedGamepad with fixed values, so instances hold no state of
	/// their own and any two instances report the same data.
	/// </summary>
	internal class FlydigiApex1 : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiApex1;

		/// <summary>
		/// Numeric code for this model; FlydigiApex2 returns the next value, 81, so the two models
		/// differ here as well as in ControllerType.
		/// </summary>
		public override uint ServiceControllerType => 80;

		public override string Icon => "MiniGamepadFlydigiApex1";

		public override string IconBT => "";

		public override string Image => "GamepadFlydigiApex1";

		/// <summary>
		/// Entries pair a label with one icon key, except the six trigger-zone entries, which pass
		/// a label and two resource keys. Labels are either literal text or strings fetched from
		/// DTLocalization by numeric id, and those calls run again on every read of this getter.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			get
			{
				// These group objects are created only to read their Buttons; nothing else keeps a
				// reference to them once the getter returns.
				var authenticGyro = new Groups.Gyro().Buttons;
				var leftStick = new Groups.LeftStick().Buttons;
				var rightStick = new Groups.RightStick().Buttons;
				// The collection initializer calls Add for each entry, so listing the same key
				// twice here throws when the getter runs, not at compile time. The order of
				// entries, such as BUTTON_13 before BUTTON_12, does not affect lookups.
				var buttons =
					new Dictionary<GamepadButton, SupportedGamepadButton>
					{
						{
							GamepadButton.BUTTON_1,
							new SupportedGamepadButton
							(
								"A",
								"IcoXbBtnA"
							)
						},
						{
							GamepadButton.BUTTON_2,
							new SupportedGamepadButton
							(
								"B",
								"IcoXbBtnB"
							)
						},
						{
							GamepadButton.BUTTON_3,
							new SupportedGamepadButton
							(
								"X",
								"IcoXbBtnX"
							)
						},
						{
							GamepadButton.BUTTON_4,
							new SupportedGamepadButton
							(
								"Y",
								"IcoXbBtnY"
							)
						},
						{
							GamepadButton.BUTTON_5,
							new SupportedGamepadButton
							(
								"L1",
								"IcoDSBtnL1"
							)
						},
						{
							GamepadButton.BUTTON_6,
							new SupportedGamepadButton
							(
								"R1",
								"IcoDSBtnR1"
							)
						},
						{
							GamepadButton.BUTTON_7,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11676),
								"IcoFA1BtnSelect"
							)
						},
						{
							GamepadButton.BUTTON_8,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11681),
								"IcoFA1BtnStart"
							)
						},
						{
							GamepadButton.BUTTON_9,
							new SupportedGamepadButton
							(
								"L3",
								"IcoDSBtnL3"
							)
						},
						{
							GamepadButton.BUTTON_10,
							new SupportedGamepadButton
							(
								"R3",
								"IcoDSBtnR3"
							)
						},
						{
							GamepadButton.BUTTON_11,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11684),
								"IcoFA2BtnSelectHome"
							)
						},
						{
							GamepadButton.BUTTON_13,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11675),
								"IcoFA2BtnSelectBack"
							)
						},
						{
							GamepadButton.BUTTON_12,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11869),
								"IcoFA2BtnSelectPair"
							)
						},
						{
							GamepadButton.BUTTON_14,
							new SupportedGamepadButton
							(
								"C",
								"IcoFA1BtnC"
							)
						},
						{
							GamepadButton.BUTTON_15,
							new SupportedGamepadButton
							(
								"Z",
								"IcoFA1BtnZ"
							)
						},
						{
							GamepadButton.BTN_RIGHT_LOWER_PADDLE,
							new SupportedGamepadButton
							(
								"M1",
								"IcoFA1BtnM1"
							)
						},
						{
							GamepadButton.BTN_LEFT_LOWER_PADDLE,
							new SupportedGamepadButton
							(
								"M2",
								"IcoFA1BtnM2"
							)
						},
						{
							GamepadButton.BTN_RIGHT_UPPER_PADDLE,
							new SupportedGamepadButton
							(
								"M3",
								"IcoFA1BtnM3"
							)
						},
						{
							GamepadButton.BTN_LEFT_UPPER_PADDLE,
							new SupportedGamepadButton
							(
								"M4",
								"IcoFA1BtnM4"
							)
						},
						{
							GamepadButton.BTN_DPAD_UP,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11047),
								"IcoDSDPADUp"
							)
						},
						{
							GamepadButton.BTN_DPAD_DOWN,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11048),
								"IcoDSDPADDown"
							)
						},
						{
							GamepadButton.BTN_DPAD_LEFT,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11049),
								"IcoDSDPADLeft"
							)
						},
						{
							GamepadButton.BTN_DPAD_RIGHT,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11050),
								"IcoDSDPADRight"
							)
						},
						{
							GamepadButton.BTN_LEFT_TRIGGER,
							new SupportedGamepadButton
							(
								"L2",
								"IcoDSBtnL2"
							)
						},
						{
							GamepadButton.BTN_LEFT_TRIGGER_LOW,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11698),
								"UriZoneLow",
								"UriZoneLowLT"
							)
						},
						{
							GamepadButton.BTN_LEFT_TRIGGER_MED,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11705),
								"UriZoneMed",
								"UriZoneMedLT"
							)
						},
						{
							GamepadButton.BTN_LEFT_TRIGGER_HIGH,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11712),
								"UriZoneHigh",
								"UriZoneHighLT"
							)
						},
						{
							GamepadButton.BTN_RIGHT_TRIGGER,
							new SupportedGamepadButton
							(
								"R2",
								"IcoDSBtnR2"
							)
						},
						{
							GamepadButton.BTN_RIGHT_TRIGGER_LOW,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11700),
								"UriZoneLow",
								"UriZoneLowRT"
							)
						},
						{
							GamepadButton.BTN_RIGHT_TRIGGER_MED,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11707),
								"UriZoneMed",
								"UriZoneMedRT"
							)
						},
						{
							GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
							new SupportedGamepadButton(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11714),
								"UriZoneHigh",
								"UriZoneHighRT"
							)
						}
					}
					.Union(leftStick)
					.Union(rightStick)
					.Union(authenticGyro);
				// Union compares whole key-value pairs, not just keys. A key that appears both in
				// the table and in a group with a SupportedGamepadButton that does not compare
				// equal survives the union twice, and ToDictionary then throws ArgumentException.
				// Any group added to the union must therefore bring only keys the table does not
				// already hold.
				return buttons.ToDictionary(k => k.Key, v => v.Value);
			}
		}
	}
}
