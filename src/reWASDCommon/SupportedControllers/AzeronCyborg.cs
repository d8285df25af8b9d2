/*
 * Describes one supported gamepad model by overriding the base class's controller type, icon names
 * and button table. The table pairs twenty-seven numbered buttons and four D-pad directions with
 * display labels and icon names, then adds the buttons of a LeftStick group. Buttons is
 * expression-bodied, so every read builds a fresh dictionary and a fresh LeftStick, and changes a
 * caller makes to the result never reach later reads.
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
	/// Overrides only the controller type, the icon names and the button table; every other member
	/// comes from SupportedGamepad unchanged.
	/// </summary>
	class AzeronCyborg : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.AzeronCyborg;
		public override string Icon => "MiniGamepadAzeronCyborg";
		/// <summary>
		/// No alternative icon name is supplied for IconBT; it returns null.
		/// </summary>
		public override string IconBT => null;

		/// <summary>
		/// Numbered buttons use literal labels, while the D-pad labels are fetched from
		/// DTLocalization by numeric id on every read. Union compares whole key-value pairs, so a
		/// GamepadButton key found both here and in LeftStick's table is kept twice unless the two
		/// values compare equal, and ToDictionary then throws ArgumentException. LeftStick must
		/// therefore add only keys not listed here.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
			=> new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoABtnButton1")},
				{GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoABtnButton2")},
				{GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoABtnButton3")},
				{GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoABtnButton4")},
				{GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoABtnButton5")},
				{GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoABtnButton6")},
				{GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoABtnButton7")},
				{GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoABtnButton8")},
				{GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb")},
				{GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoABtnButton10")},
				{GamepadButton.BUTTON_11, new SupportedGamepadButton("Button 11", "IcoABtnButton11")},
				{GamepadButton.BUTTON_12, new SupportedGamepadButton("Button 12", "IcoABtnButton12")},
				{GamepadButton.BUTTON_13, new SupportedGamepadButton("Button 13", "IcoABtnButton13")},
				{GamepadButton.BUTTON_14, new SupportedGamepadButton("Button 14", "IcoABtnButton14")},
				{GamepadButton.BUTTON_15, new SupportedGamepadButton("Button 15", "IcoABtnButton15")},
				{GamepadButton.BUTTON_16, new SupportedGamepadButton("Button 16", "IcoABtnButton16")},
				{GamepadButton.BUTTON_17, new SupportedGamepadButton("Button 17", "IcoABtnButton17")},
				{GamepadButton.BUTTON_18, new SupportedGamepadButton("Button 18", "IcoABtnButton18")},
				{GamepadButton.BUTTON_19, new SupportedGamepadButton("Button 19", "IcoABtnButton19")},
				{GamepadButton.BUTTON_20, new SupportedGamepadButton("Button 20", "IcoABtnButton20")},
				{GamepadButton.BUTTON_21, new SupportedGamepadButton("Button 21", "IcoABtnButton21")},
				{GamepadButton.BUTTON_22, new SupportedGamepadButton("Button 22", "IcoABtnButton22")},
				{GamepadButton.BUTTON_23, new SupportedGamepadButton("Button 23", "IcoABtnButton23")},
				{GamepadButton.BUTTON_24, new SupportedGamepadButton("Button 24", "IcoABtnButton24")},
				{GamepadButton.BUTTON_25, new SupportedGamepadButton("Button 25", "IcoABtnButton25")},
				{GamepadButton.BUTTON_26, new SupportedGamepadButton("Button 26", "IcoABtnButton26")},
				{GamepadButton.BUTTON_27, new SupportedGamepadButton("Button 27", "IcoABtnButton27")},
				{GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
				{GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
				{GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
				{GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
			}
				.Union(new LeftStick().Buttons)
				.ToDictionary(k => k.Key, v => v.Value);
	}
}
