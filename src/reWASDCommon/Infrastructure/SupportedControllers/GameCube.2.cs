/*
 * Supplies the fixed description of one gamepad model: two type codes, resource keys for its small
 * icon and large image, and a table that maps each supported GamepadButton to a display label and
 * icon keys. Every member overrides SupportedGamepad, so the base class and its callers decide
 * when these values are read. Face letters and the L and R triggers carry literal labels, while
 * directions, zones and the remaining button labels are looked up through DTLocalization by
 * numeric id. The subclass in the next file reuses this whole table and changes only the two type
 * codes.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Holds no fields or state, so two instances are interchangeable. Each stick appears as four
/// directions, four diagonals, three zones and twelve zone-direction entries. Each trigger appears
/// as a plain L or R press plus low, medium, high and full-pull entries. Face labels follow the
/// keys rather than any letter order, so BUTTON_1 shows B and BUTTON_2 shows A.
/// </summary>
internal class GameCube : SupportedGamepad
{
	/// <summary>
	/// Enum identity for this model. The subclass overrides only this property and
	/// ServiceControllerType, so these two values are all that tells the two classes apart.
	/// </summary>
	public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GameCube;

	/// <summary>
	/// Raw numeric code written as a literal, not derived from ControllerType. The subclass returns
	/// 42u where this returns 41u. Nothing here links the two properties, so the only thing that
	/// keeps each pair consistent is the literals chosen in each override.
	/// </summary>
	public override uint ServiceControllerType => 41u;

	/// <summary>
	/// Resource key for the small picture of this model, returned as a plain string rather than a
	/// path.
	/// </summary>
	public override string Icon => "MiniGamepadGameCube";

	/// <summary>
	/// Returns null rather than a key, so anything that reads IconBT for this model receives no
	/// image name and must cope with the null.
	/// </summary>
	public override string IconBT => null;

	/// <summary>
	/// Resource key for the large picture. The subclass inherits this and Icon unchanged, so both
	/// variants show the same pictures.
	/// </summary>
	public override string Image => "GamepadGameCube";

	/// <summary>
	/// Expression-bodied, so every read builds a new dictionary and calls DTLocalization.GetString
	/// again for each localized entry. A caller can alter the returned copy without affecting later
	/// reads. The initializer calls Add, so a GamepadButton listed twice would throw
	/// ArgumentException on every read. BUTTON_5 and BUTTON_7 have no entry, so indexing by them
	/// throws KeyNotFoundException. Entries that share a label id are told apart only by their icon
	/// keys: 11047 covers D-pad up and both stick ups, and 11944 covers right-stick low and all
	/// eight low-zone directions. Zone entries share a generic second key and name the stick or
	/// trigger in the third, which is null elsewhere.
	/// </summary>
	public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
	{
		{
			GamepadButton.BUTTON_1,
			new SupportedGamepadButton("B", "IcoXbBtnB", null)
		},
		{
			GamepadButton.BUTTON_2,
			new SupportedGamepadButton("A", "IcoXbBtnA", null)
		},
		{
			GamepadButton.BUTTON_3,
			new SupportedGamepadButton("Y", "IcoGCBtnY", null)
		},
		{
			GamepadButton.BUTTON_4,
			new SupportedGamepadButton("X", "IcoGCBtnX", null)
		},
		{
			GamepadButton.BUTTON_6,
			new SupportedGamepadButton("Z", "IcoGCBtnZ", null)
		},
		{
			GamepadButton.BUTTON_8,
			new SupportedGamepadButton(DTLocalization.GetString(11943), "IcoGCBtnStart", null)
		},
		{
			GamepadButton.BTN_DPAD_UP,
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null)
		},
		{
			GamepadButton.BTN_DPAD_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null)
		},
		{
			GamepadButton.BTN_DPAD_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null)
		},
		{
			GamepadButton.BTN_DPAD_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null)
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
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBLStickUp", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBLStickDown", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBLStickLeft", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBLStickRight", null)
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
			new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN,
			new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight", null)
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER,
			new SupportedGamepadButton("L", "IcoGCBtnLT", null)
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
			new SupportedGamepadButton("R", "IcoGCBtnRT", null)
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
			new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL", null)
		},
		{
			GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT,
			new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR", null)
		},
		{
			GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT,
			new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR", null)
		},
		{
			GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL,
			new SupportedGamepadButton(DTLocalization.GetString(11957), "UriTriggerFullL", null)
		},
		{
			GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL,
			new SupportedGamepadButton(DTLocalization.GetString(11958), "UriTriggerFullR", null)
		}
	};
}
