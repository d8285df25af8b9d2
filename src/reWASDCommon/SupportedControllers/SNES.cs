/*
 * Describes one supported gamepad model with eight buttons plus four directions reported as
 * left-thumbstick inputs. It also turns off the back view through IsBackVisible.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;

namespace reWASDCommon.SupportedControllers
{
	class SNES : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SNES;
		public override string Icon => "MiniGamepadSNES";
		public override string IconBT => null;

		/// <summary>
		/// Get-only and initialized to false, so the value stays fixed for each instance.
		/// </summary>
		public override bool IsBackVisible { get; } = false;

		/// <summary>
		/// The four left-thumbstick directions reuse the D-pad labels and icons, so they are
		/// presented as a D-pad. BUTTON_7 and BUTTON_8 share one icon and differ only by their
		/// localized labels. ToDictionary here only copies the literal, because a repeated key
		/// would already throw inside the collection initializer.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
			=> new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
				{GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
				{GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY")},
				{GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX")},

				{GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoSNESBtnLB")},
				{GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoSNESBtnRB")},
				{GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart")},
				{GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart")},

				{GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
				{GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
			}.ToDictionary(k => k.Key, v => v.Value);
	}
}
