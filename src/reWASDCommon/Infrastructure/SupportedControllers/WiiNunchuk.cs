/*
 * Describes the nunchuk attachment with a much smaller fixed table than the other variants: four
 * face buttons, one extra button and the left trigger, with no pressure-zone or d-pad entries.
 * Both stick groups are appended to that table. As in the sibling types, each read of Buttons
 * builds a new dictionary and fetches the labels again.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	class WiiNunchuk : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.WiiNunchuckGamepad;
		public override uint ServiceControllerType =>
			(uint)SDL_GameControllerType.SDL_CONTROLLER_TYPE_WIINUNCHUCKCONTROLLER;
		public override string Icon => "MiniGamepadWiiNunchuk";
		public override string IconBT => null;
		public override string Image => "GamepadWiiPro";
		/// <summary>
		/// The two named entries use the same string ids as the other variants' BUTTON_5 and left
		/// trigger, but point to their own icons. A stick-group key that repeats one of these with
		/// a different value would make ToDictionary throw.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
				new Dictionary<GamepadButton, SupportedGamepadButton>()
				{
					{GamepadButton.BUTTON_1,
						new SupportedGamepadButton("A", "IcoXbBtnA") },
					{GamepadButton.BUTTON_2,
						new SupportedGamepadButton("B", "IcoXbBtnB") },
					{GamepadButton.BUTTON_3,
						new SupportedGamepadButton("X", "IcoXbBtnX") },
					{GamepadButton.BUTTON_4,
						new SupportedGamepadButton("Y", "IcoXbBtnY") },
					{GamepadButton.BUTTON_5,
						new SupportedGamepadButton(
							DTLocalization.GetString(11816),
							"IcoWNBtnC") },
					{GamepadButton.BTN_LEFT_TRIGGER,
						new SupportedGamepadButton(
							DTLocalization.GetString(11817),
							"IcoWNBtnZ")}
				}
					.Union(new LeftStick().Buttons)
					.Union(new RightStick().Buttons)
					.ToDictionary(k => k.Key, v => v.Value);
	}
}
