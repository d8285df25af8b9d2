/*
 * Describes the remote variant with a button table laid out like the classic pad's: face buttons,
 * shoulders, back and start, thumb clicks, a d-pad and both triggers. Each trigger is followed by
 * low, medium and high zone entries. The table differs from the classic pad's in a few icon names,
 * such as those for the B button and the triggers, and this type does not override IsBackVisible.
 * Each read of Buttons builds a new dictionary, calls DTLocalization again for every label and
 * appends the left and right stick groups.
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
	/// <summary>
	/// A stateless internal class; every member below is an override of the base gamepad.
	/// </summary>
	class WiiRemote : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.WiiRemoteGamepad;
		/// <summary>
		/// Cast to uint from the SDL enum, so the id equals SDL's numeric value for the remote
		/// controller type.
		/// </summary>
		public override uint ServiceControllerType =>
			(uint)SDL_GameControllerType.SDL_CONTROLLER_TYPE_WIIREMOTECONTROLLER;
		public override string Icon => "MiniGamepadWiiRemote";
		/// <summary>
		/// Returns null instead of a resource name, as the other two types do.
		/// </summary>
		public override string IconBT => null;
		public override string Image => "GamepadWiiNunchuk";
		/// <summary>
		/// Union yields the pairs from the fixed table first, then from LeftStick, then from
		/// RightStick, and it drops only pairs that are equal as a whole. If a stick group returned
		/// a key already used above with a different value, ToDictionary would throw
		/// ArgumentException, so keys must stay unique across all three sources. Zone entries pass
		/// a second, trigger-specific icon name with an LT or RT suffix after the shared zone icon.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
				new Dictionary<GamepadButton, SupportedGamepadButton>()
				{
					{GamepadButton.BUTTON_1,
						new SupportedGamepadButton("A", "IcoXbBtnA") },
					{GamepadButton.BUTTON_2,
						new SupportedGamepadButton("B", "IcoWRBtn2") },
					{GamepadButton.BUTTON_3,
						new SupportedGamepadButton("X", "IcoXbBtnX") },
					{GamepadButton.BUTTON_4,
						new SupportedGamepadButton("Y", "IcoXbBtnY") },
					{GamepadButton.BUTTON_5,
						new SupportedGamepadButton(
							DTLocalization.GetString(11816),
							"IcoXbBtnLB") },
					{GamepadButton.BUTTON_6,
						new SupportedGamepadButton(
							DTLocalization.GetString(11818),
							"IcoXbBtnRB") },
					{GamepadButton.BUTTON_7,
						new SupportedGamepadButton(
							DTLocalization.GetString(11675),
							"IcoXb360BtnBack") },
					{GamepadButton.BUTTON_8,
						new SupportedGamepadButton(
							DTLocalization.GetString(11681),
							"IcoXb360BtnStart") },
					{GamepadButton.BUTTON_9,
						new SupportedGamepadButton(
							DTLocalization.GetString(11683),
							"IcoXBLThumb") },
					{GamepadButton.BUTTON_10,
						new SupportedGamepadButton(
							DTLocalization.GetString(11683),
							"IcoXBRThumb") },
					{GamepadButton.BUTTON_11,
						new SupportedGamepadButton(
							"Xbox",
							"IcoXbButton") },
					{GamepadButton.BTN_DPAD_UP,
						new SupportedGamepadButton(
							DTLocalization.GetString(11047),
							"IcoXBDPADUp") },
					{GamepadButton.BTN_DPAD_DOWN,
						new SupportedGamepadButton(
							DTLocalization.GetString(11048),
							"IcoXBDPADDown") },
					{GamepadButton.BTN_DPAD_LEFT,
						new SupportedGamepadButton(
							DTLocalization.GetString(11049),
							"IcoXBDPADLeft") },
					{GamepadButton.BTN_DPAD_RIGHT,
						new SupportedGamepadButton(
							DTLocalization.GetString(11050),
							"IcoXBDPADRight") },
					{GamepadButton.BTN_LEFT_TRIGGER,
						new SupportedGamepadButton(
							DTLocalization.GetString(11817),
							"IcoXbBtnLT")},
					{GamepadButton.BTN_LEFT_TRIGGER_LOW,
						new SupportedGamepadButton(
						DTLocalization.GetString(11697),
						"UriZoneLow",
						"UriZoneLowLT")},
					{GamepadButton.BTN_LEFT_TRIGGER_MED,
						new SupportedGamepadButton(
							DTLocalization.GetString(11704),
							"UriZoneMed",
							"UriZoneMedLT")},

					{GamepadButton.BTN_LEFT_TRIGGER_HIGH,
						new SupportedGamepadButton(
							DTLocalization.GetString(11711),
							"UriZoneHigh",
							"UriZoneHighLT")},
					{GamepadButton.BTN_RIGHT_TRIGGER,
						new SupportedGamepadButton(
							DTLocalization.GetString(11819),
							"IcoXbBtnRT")},
					{GamepadButton.BTN_RIGHT_TRIGGER_LOW,
						new SupportedGamepadButton(
						DTLocalization.GetString(11699),
						"UriZoneLow",
						"UriZoneLowRT")},
					{GamepadButton.BTN_RIGHT_TRIGGER_MED,
						new SupportedGamepadButton(
							DTLocalization.GetString(11706),
							"UriZoneMed",
							"UriZoneMedRT")},

					{GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
						new SupportedGamepadButton(
							DTLocalization.GetString(11713),
							"UriZoneHigh",
							"UriZoneHighRT")}
				}
					.Union(new LeftStick().Buttons)
					.Union(new RightStick().Buttons)
					.ToDictionary(k => k.Key, v => v.Value);
	}
}
