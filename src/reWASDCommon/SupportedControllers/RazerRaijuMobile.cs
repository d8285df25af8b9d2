/*
 * Supplies the catalog entry for a mobile gamepad: its device type, a wired and a Bluetooth icon
 * key, and a button table. The table starts from a literal keyed by GamepadButton. Each entry
 * pairs a label with icon keys, and the label is either fixed text or a localized string looked up
 * by number. The trigger-zone entries take a third string that ends in LT or RT, and that string
 * is what tells the left and right zones apart, since their second icon key is the same. The
 * LeftStick and RightStick group tables are appended with Union, and the result is copied into a
 * new dictionary. Every member is computed on read, so no state is kept between reads and the
 * order of reading does not matter.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers
{
	/// <summary>
	/// Describes a mobile gamepad with face buttons, bumpers, a d-pad, two analog triggers split
	/// into zones, and both sticks. It also has a Bluetooth icon.
	/// </summary>
	class RazerRaijuMobile : SupportedGamepad
	{
		/// <summary>
		/// A fixed value for this class. A subclass can reuse this whole layout under another
		/// device type by overriding only this property, as SonyDualshock3Adapter does.
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.RazerRaijuMobile;
		/// <summary>
		/// The icon key used when no Bluetooth-specific icon applies.
		/// </summary>
		public override string Icon => "MiniGamepadRazerRaijuMobile";
		/// <summary>
		/// This is non-null here, unlike SNES and ThrustmasterDA4, which return null. Code reading
		/// IconBT across devices must therefore allow for both cases.
		/// </summary>
		public override string IconBT => "MiniGamepadRazerRaijuMobileBluetooth";

		/// <summary>
		/// Rebuilt on every read. The triggers and zones are listed here, so LeftStick and
		/// RightStick must not return any of these keys, or ToDictionary throws.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
			=> new Dictionary<GamepadButton, SupportedGamepadButton>
		{
				{GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")},
				{GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")},
				{GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
				{GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},

				{GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1")},
				{GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1")},
				{GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoRRMBtnSelect")},
				{GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoRRMBtnStart")},
				{GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")},
				{GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")},

				{GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
				{GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
				{GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
				{GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")},

				{GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2")},
				{GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")},
				{GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")},
				{GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")},

				{GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2")},
				{GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")},
				{GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")},
				{GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")},
		}
				.Union(new LeftStick().Buttons)
				.Union(new RightStick().Buttons)
				.ToDictionary(k => k.Key, v => v.Value);
	}
}
