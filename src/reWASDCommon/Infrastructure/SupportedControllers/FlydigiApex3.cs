/*
 * Describes one gamepad model for the shared controller tables: its enum value, a fixed
 * service-side type number, icon and image resource names, and a button map. The button map pairs
 * each GamepadButton with a display label and an icon resource name. Some labels are fixed
 * strings, and others are fetched from DTLocalization by numeric id. The face, shoulder, menu,
 * paddle, d-pad and trigger entries are merged with the button sets of the LeftStick, RightStick
 * and Gyro groups into one dictionary, and that dictionary is rebuilt on every read of the
 * property.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Internal, so only code in the same assembly can create or reference it, and it supplies
	/// values only through overrides of SupportedGamepad members.
	/// </summary>
	internal class FlydigiApex3 : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiApex3;

		/// <summary>
		/// A fixed value, distinct from the 82 and 83 returned by the FlydigiVader2 and
		/// FlydigiVader2Pro classes in this namespace.
		/// </summary>
		public override uint ServiceControllerType => 84u;

		public override string Icon => "MiniGamepadFlydigiApex3";

		public override string IconBT => "";

		public override string Image => "GamepadFlydigiApex3";

		/// <summary>
		/// Expression-bodied, so every get builds a fresh dictionary, creates new LeftStick,
		/// RightStick and Gyro instances, and repeats each DTLocalization lookup. Union compares
		/// whole key-value pairs, so it does not drop a second pair that reuses a key with a
		/// different value. If any group returned a key already listed here, ToDictionary would
		/// throw ArgumentException. The LOW, MED and HIGH trigger entries use a three-argument
		/// constructor whose last resource name differs between the left and right trigger.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("A", "IcoXbBtnA")
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("B", "IcoXbBtnB")
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("X", "IcoXbBtnX")
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("Y", "IcoXbBtnY")
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton("L1", "IcoDSBtnL1")
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("R1", "IcoDSBtnR1")
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFA3BtnSelect")
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFA3BtnStart")
			},
			{
				GamepadButton.BUTTON_9,
				new SupportedGamepadButton("L3", "IcoDSBtnL3")
			},
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton("R3", "IcoDSBtnR3")
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome")
			},
			{
				GamepadButton.BTN_RIGHT_LOWER_PADDLE,
				new SupportedGamepadButton("M1", "IcoFA2BtnM1")
			},
			{
				GamepadButton.BTN_LEFT_LOWER_PADDLE,
				new SupportedGamepadButton("M2", "IcoFA2BtnM2")
			},
			{
				GamepadButton.BTN_RIGHT_UPPER_PADDLE,
				new SupportedGamepadButton("M3", "IcoFA2BtnM3")
			},
			{
				GamepadButton.BTN_LEFT_UPPER_PADDLE,
				new SupportedGamepadButton("M4", "IcoFA2BtnM4")
			},
			{
				GamepadButton.BTN_DPAD_UP,
				new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")
			},
			{
				GamepadButton.BTN_DPAD_DOWN,
				new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")
			},
			{
				GamepadButton.BTN_DPAD_LEFT,
				new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")
			},
			{
				GamepadButton.BTN_DPAD_RIGHT,
				new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER,
				new SupportedGamepadButton("L2", "IcoDSBtnL2")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_LOW,
				new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_MED,
				new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_HIGH,
				new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton("R2", "IcoDSBtnR2")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_LOW,
				new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_MED,
				new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
				new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")
			}
		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons)
			.ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
	}
}
