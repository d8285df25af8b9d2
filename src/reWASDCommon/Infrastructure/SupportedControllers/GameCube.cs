/*
 * Describes one gamepad model by overriding SupportedGamepad members with fixed values: a
 * ControllerType enum value, a numeric service code, icon and picture resource names, and a map
 * from GamepadButton to SupportedGamepadButton. No state is held, because every member is a getter
 * that returns a constant or a newly built object, so calls can come in any order. The button map
 * covers the face buttons, the d-pad, each stick's four directions, four diagonals and three zones
 * (whole stick and per direction), and each trigger's press, three zones and full pull. The d-pad
 * and both sticks use the same direction label IDs, 11047 to 11050, so only the icon name tells
 * those entries apart. GameCubeMayFlash derives from this class and inherits the whole map and all
 * the image names.
 */
using System.Collections.Generic;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers;

// ReSharper disable once InconsistentNaming
internal class GameCube : SupportedGamepad
{
	/// <summary>
	/// The enum value other code sees for this model. GameCubeMayFlash overrides it with its own
	/// value and changes nothing else, so the two types differ in identity while showing the same
	/// buttons and pictures.
	/// </summary>
	public override ControllerType ControllerType => ControllerType.GAMECUBE_CONTROLLER;

	/// <summary>
	/// Numeric code returned next to the enum value. The subclass returns 42, one above this value,
	/// so the two models keep separate codes. If either number is changed, the two must still not
	/// collide.
	/// </summary>
	public override uint ServiceControllerType => 41;

	/// <summary>
	/// Resource names are plain strings, so the compiler does not check them against the real
	/// resources. A misspelt name only shows up when it is resolved.
	/// </summary>
	public override string Icon => "MiniGamepadGameCube";

	/// <summary>
	/// IconBT is null here, not an empty string, and GameCubeMayFlash inherits that null. Any
	/// caller must handle it before using it as a name.
	/// </summary>
	public override string IconBT => null;

	/// <summary>
	/// Name of the full controller picture, separate from the smaller Icon name. The subclass
	/// inherits it unchanged.
	/// </summary>
	public override string Image => "GamepadGameCube";

	/// <summary>
	/// Expression-bodied, so every read builds a new dictionary and calls DTLocalization.GetString
	/// again for each localized label. Edits made to a returned dictionary are lost on the next
	/// read. Initializer entries go through Add, so a repeated key would throw ArgumentException on
	/// the first read, not at compile time. Unlisted keys such as BUTTON_5 and BUTTON_7 make the
	/// indexer throw KeyNotFoundException, while TryGetValue returns false for them. Three-argument
	/// entries pair a shared zone name with a specific one: for example, BTN_LEFT_THUMBSTICK_LOW_UP
	/// passes "UriZoneLow" and "UriZoneLowUpLS".
	/// </summary>
	public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
	{
		{
			GamepadButton.BUTTON_1,
			new SupportedGamepadButton("B", "IcoXbBtnB")
		},
		{
			GamepadButton.BUTTON_2,
			new SupportedGamepadButton("A", "IcoXbBtnA")
		},
		{
			GamepadButton.BUTTON_3,
			new SupportedGamepadButton("Y", "IcoGCBtnY")
		},
		{
			GamepadButton.BUTTON_4,
			new SupportedGamepadButton("X", "IcoGCBtnX")
		},
		{
			GamepadButton.BUTTON_6,
			new SupportedGamepadButton("Z", "IcoGCBtnZ")
		},
		{
			GamepadButton.BUTTON_8,
			new SupportedGamepadButton(DTLocalization.GetString(11943), "IcoGCBtnStart")
		},
		{
			GamepadButton.BTN_DPAD_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
		},
		{
			GamepadButton.BTN_DPAD_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
		},
		{
			GamepadButton.BTN_DPAD_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
		},
		{
			GamepadButton.BTN_DPAD_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LOW,
			new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_MED,
			new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_HIGH,
			new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBLStickUp")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBLStickDown")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBLStickLeft")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBLStickRight")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LOW,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowAllRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_MED,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedAllRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighAllRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight")
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER,
			new SupportedGamepadButton("L", "IcoGCBtnLT")
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER_LOW,
			new SupportedGamepadButton(DTLocalization.GetString(11947), "UriZoneLow", "UriZoneLowLT")
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER_MED,
			new SupportedGamepadButton(DTLocalization.GetString(11948), "UriZoneMed", "UriZoneMedLT")
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER_HIGH,
			new SupportedGamepadButton(DTLocalization.GetString(11949), "UriZoneHigh", "UriZoneHighLT")
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER,
			new SupportedGamepadButton("R", "IcoGCBtnRT")
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER_LOW,
			new SupportedGamepadButton(DTLocalization.GetString(11950), "UriZoneLow", "UriZoneLowRT")
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER_MED,
			new SupportedGamepadButton(DTLocalization.GetString(11951), "UriZoneMed", "UriZoneMedRT")
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
			new SupportedGamepadButton(DTLocalization.GetString(11949), "UriZoneHigh", "UriZoneHighRT")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowUpLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowDownLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowLeftLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowRightLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedUpLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedDownLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedLeftLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedRightLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighUpLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighDownLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighLeftLS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighRightLS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowUpRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowDownRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowLeftRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowRightRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedUpRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedDownRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedLeftRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedRightRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighUpRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighDownRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighLeftRS")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighRightRS")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL")
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR")
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR")
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL,
			new SupportedGamepadButton(DTLocalization.GetString(11957), "UriTriggerFullL")
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL,
			new SupportedGamepadButton(DTLocalization.GetString(11958), "UriTriggerFullR")
		}
	};
}
