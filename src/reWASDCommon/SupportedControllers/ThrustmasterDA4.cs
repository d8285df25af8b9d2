/*
 * Supplies the catalog entry for a gamepad with no Bluetooth icon: its device type, one icon key,
 * and a button table. The table is built as on the other devices, from a literal merged with the
 * LeftStick and RightStick tables through Union and then copied into a new dictionary. Each
 * trigger has one entry with no low, medium or high zones, so it offers fewer bindable keys than
 * RazerRaijuMobile. The face-button keys do not follow label order: BUTTON_2 is labelled "3" and
 * BUTTON_3 is labelled "2". An edit must keep each label with its matching icon key, for example
 * "3" with IcoTDA4Btn3.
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
	/// Describes a gamepad with four numbered face buttons, bumpers, triggers, a d-pad and both
	/// sticks.
	/// </summary>
	class ThrustmasterDA4 : SupportedGamepad
	{
		/// <summary>
		/// This is the value that marks this device type, and no class shown here overrides it.
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.ThrustmasterDA4;
		/// <summary>
		/// This is the only icon key for this device, because IconBT returns null.
		/// </summary>
		public override string Icon => "MiniGamepadThrustmasterDualAnalog4";
		/// <summary>
		/// Null means this device has no Bluetooth icon key, so callers must handle a null value.
		/// </summary>
		public override string IconBT => null;

		/// <summary>
		/// Rebuilt on every read. As with the other devices, the sticks are merged last, and a key
		/// clash with this literal makes ToDictionary throw.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
			=> new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{GamepadButton.BUTTON_1, new SupportedGamepadButton("1", "IcoTDA4Btn1")},
				{GamepadButton.BUTTON_2, new SupportedGamepadButton("3", "IcoTDA4Btn3")},
				{GamepadButton.BUTTON_3, new SupportedGamepadButton("2", "IcoTDA4Btn2")},
				{GamepadButton.BUTTON_4, new SupportedGamepadButton("4", "IcoTDA4Btn4")},

				{GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoTDA4LB")},
				{GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoTDA4RB")},
				{GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack")},
				{GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart")},
				{GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")},
				{GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")},

				{GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
				{GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
				{GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
				{GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")},

				{GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoTDA4LT")},
				{GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoTDA4RT")}
			}
				.Union(new LeftStick().Buttons)
				.Union(new RightStick().Buttons)
				.ToDictionary(k => k.Key, v => v.Value);
	}
}
