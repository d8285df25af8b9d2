/*
 * Gives fixed data for one gamepad type: its ControllerTypeEnum value, one icon key, a null
 * IconBT, IsBackVisible set to false, and a button table. The table lists four face buttons, two
 * shoulder buttons and two menu buttons, plus four directions. No triggers or stick groups are
 * merged in.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
	class SNES : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SNES;

		public override string Icon => @"MiniGamepadSNES";

		/// <summary>
		/// Returns null instead of an icon key, so this type has no IconBT image.
		/// </summary>
		public override string IconBT => null;

		public override bool IsBackVisible => false;

		/// <summary>
		/// The four direction entries use the D-pad labels and D-pad icons, but their keys are
		/// BTN_LEFT_THUMBSTICK values, so this pad's directions are reported as left-stick
		/// directions. Each read builds the literal and copies it into a new dictionary with
		/// ToDictionary.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
			new Dictionary<GamepadButton, SupportedGamepadButton>
			{
			   { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
			   { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
			   { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
			   { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
			   { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoSNESBtnLB") },
			   { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoSNESBtnRB") },
			   { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart") },
			   { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },

			   { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
			   { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
			   { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
			   { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") }
			}.ToDictionary(k => k.Key, v => v.Value);
	}
}
