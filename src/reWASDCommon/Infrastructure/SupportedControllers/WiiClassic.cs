/*
 * Maps the classic pad to the tool's controller-type id and to an SDL controller-type id given as
 * an unsigned number, names its icon and picture resources, and supplies its button table. Every
 * getter is expression-bodied, so nothing is cached. Each read of Buttons builds a new fixed
 * table, fetches the localized labels again and merges in the left and right stick groups. The
 * class holds no state, so the order in which its members are read does not matter.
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
	/// Has no access modifier, so it is internal, and it only overrides base members without adding
	/// any of its own.
	/// </summary>
	class WiiClassic : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.WiiClassicGamepad;
		/// <summary>
		/// The cast keeps the enum's numeric value unchanged, so this id matches SDL's own
		/// numbering for the classic controller type.
		/// </summary>
		public override uint ServiceControllerType =>
			(uint)SDL_GameControllerType.SDL_CONTROLLER_TYPE_WIICLASSICCONTROLLER;
		public override string Icon => "MiniGamepadWiiClassic";
		public override string IconBT => null;
		/// <summary>
		/// Set to false only in this class; the nunchuk and remote types do not override it and
		/// keep the base value.
		/// </summary>
		public override bool IsBackVisible => false;
		public override string Image => "GamepadWiiClassic";
		/// <summary>
		/// Union keeps only the first of any key-value pairs that are equal as a whole, and
		/// ToDictionary then rebuilds the map. A key present in two sources with unequal pairs
		/// makes ToDictionary throw ArgumentException, for example a stick entry reusing a key from
		/// the table above. Trigger pressure zones use the three-argument constructor: the first
		/// icon name is shared by both triggers, and the second carries an LT or RT suffix to tell
		/// them apart.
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
							"IcoWCBtnZL")},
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
							"IcoWCBtnZR")},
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
