/*
 * Describes a second controller model in the same form as FlydigiApex1: enum identity, numeric
 * type code, icon and image keys, and a button map built by the Buttons getter. The map has the
 * same shape as the first model's with FA2 icon keys. It adds two more back buttons, M5 and M6, on
 * the generic BUTTON_16 and BUTTON_17 slots, and merges a fourth shared group, AdditionalStick,
 * next to the left stick, right stick and gyro. As with the other model, each read of Buttons
 * rebuilds every group and the final dictionary, and callers get a dictionary they can change
 * without touching any shared state.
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
	/// Every member is an override with a constant or freshly built value, so this class needs no
	/// constructor logic or fields.
	/// </summary>
	internal class FlydigiApex2 : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiApex2;

		/// <summary>
		/// Numeric code for this model, one above FlydigiApex1's 80; the two classes differ in this
		/// value and in ControllerType.
		/// </summary>
		public override uint ServiceControllerType => 81;

		public override string Icon => "MiniGamepadFlydigiApex2";

		public override string IconBT => "";

		public override string Image => "GamepadFlydigiApex2";

		/// <summary>
		/// Labels come either from literal text or from DTLocalization by numeric id, and the
		/// trigger-zone entries take two resource keys instead of one icon. All of these calls are
		/// made again each time the getter runs.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			get
			{
				var authenticGyro = new Groups.Gyro().Buttons;
				var leftStick = new Groups.LeftStick().Buttons;
				var rightStick = new Groups.RightStick().Buttons;
				// Only this model pulls in AdditionalStick, so its key set is the first model's
				// plus these stick buttons and BUTTON_16 and BUTTON_17.
				var additionalStick = new Groups.AdditionalStick().Buttons;
				// Add is called per entry, so a duplicated key in this table throws as soon as the
				// getter runs. Using BUTTON_16 and BUTTON_17 for M5 and M6 works only while no
				// shared group also claims those keys.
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
								"IcoFA2BtnSelect"
							)
						},
						{
							GamepadButton.BUTTON_8,
							new SupportedGamepadButton
							(
								JalraLia.NET.Common.Localization.DTLocalization.GetString(11681),
								"IcoFA2BtnStart"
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
								"IcoFA2BtnC"
							)
						},
						{
							GamepadButton.BUTTON_15,
							new SupportedGamepadButton
							(
								"Z",
								"IcoFA2BtnZ"
							)
						},
						{
							GamepadButton.BTN_RIGHT_LOWER_PADDLE,
							new SupportedGamepadButton
							(
								"M1",
								"IcoFA2BtnM1"
							)
						},
						{
							GamepadButton.BTN_LEFT_LOWER_PADDLE,
							new SupportedGamepadButton
							(
								"M2",
								"IcoFA2BtnM2"
							)
						},
						{
							GamepadButton.BTN_RIGHT_UPPER_PADDLE,
							new SupportedGamepadButton
							(
								"M3",
								"IcoFA2BtnM3"
							)
						},
						{
							GamepadButton.BTN_LEFT_UPPER_PADDLE,
							new SupportedGamepadButton
							(
								"M4",
								"IcoFA2BtnM4"
							)
						},
						{
							GamepadButton.BUTTON_16,
							new SupportedGamepadButton
							(
								"M5",
								"IcoFA2BtnM5"
							)
						},
						{
							GamepadButton.BUTTON_17,
							new SupportedGamepadButton
							(
								"M6",
								"IcoFA2BtnM6"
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
					.Union(additionalStick)
					.Union(authenticGyro);
				// Union removes only pairs whose key and value both compare equal. With four
				// groups merged, any key shared between groups, or between a group and the table,
				// with differing values reaches ToDictionary twice and throws ArgumentException.
				// When it does not, the result holds exactly one entry per button.
				return buttons.ToDictionary(k => k.Key, v => v.Value);
			}
		}
	}
}
