/*
 * Two SupportedGamepad subclasses override the base members with fixed values and a per-controller
 * button table. Each Buttons getter builds a fresh dictionary on every read. It fills labels from
 * DTLocalization string ids and icons from fixed resource names, then appends the entries of new
 * LeftStick and RightStick instances. Both tables use the same keys and most of the same values.
 * They differ only in the shoulder and trigger icons, so a change to one layout usually needs the
 * same change in the other.
 */
namespace reWASDCommon.Infrastructure.SupportedControllers;

using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using Base;
using Buttons;
using Groups;

/// <summary>
/// Wii U Pro layout: it reuses the Xbox face, Back, Start, thumb and Xbox-button labels and icons,
/// and uses its own icons for L, R, ZL and ZR.
/// </summary>
internal class WiiUPro: SupportedGamepad
{
	/// <summary>
	/// Enum identity of this pad; it is separate from the numeric code below.
	/// </summary>
	public override ControllerType ControllerType => ControllerType.WiiUPro;

	/// <summary>
	/// Fixed numeric code returned exactly as written, 46 here against 1 on Xbox360. Nothing in the
	/// code derives it from ControllerType, so the two values must be kept in step by hand.
	/// </summary>
	public override uint ServiceControllerType => 46;

	/// <summary>
	/// Resource name of the small icon; Image below names the larger picture.
	/// </summary>
	public override string Icon => "MiniGamepadWiiPro";

	public override string Image => "GamepadWiiRemote";

	/// <summary>
	/// Null on both pads, so any reader of IconBT must handle a missing value.
	/// </summary>
	public override string IconBT => null;

	/// <summary>
	/// Because the getter is expression-bodied, every read builds new SupportedGamepadButton
	/// objects and calls DTLocalization.GetString again, so callers get different instances on each
	/// read. The trigger zone entries (LOW, MED, HIGH) share one zone icon per level and pass a
	/// side-specific name as the third argument: for example, UriZoneLow comes with UriZoneLowLT on
	/// the left trigger and UriZoneLowRT on the right. Union then appends the stick entries. If a
	/// stick key repeated a key listed here, ToDictionary would throw ArgumentException, unless
	/// Union had already dropped that pair as equal.
	/// </summary>
	public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		=> new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{ GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null) },
			{ GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null) },
			{ GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null) },
			{ GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null) },
			{ GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoWPBtnL", null, false, null) },
			{ GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoWPBtnR", null, false, null) },
			{ GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack", null, false, null) },
			{ GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart", null, false, null) },
			{ GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null, false, null) },
			{ GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null, false, null) },
			{ GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton", null, false, null) },
			{ GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null) },
			{ GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null) },
			{ GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null) },
			{ GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoWPBtnZL", null, false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT", false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT", false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoWPBtnZR", null, false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT", false, null) }
		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
}

/// <summary>
/// Xbox 360 layout with exactly the same keys as WiiUPro, using the LB, RB, LT and RT icons for the
/// shoulder and trigger entries.
/// </summary>
internal class Xbox360: SupportedGamepad
{
	public override ControllerType ControllerType => ControllerType.Xbox360;

	/// <summary>
	/// Fixed numeric code for this pad, returned unchanged and independent of the enum value above.
	/// </summary>
	public override uint ServiceControllerType => 1;

	public override string Icon => "MiniGamepadXB360";

	/// <summary>
	/// Picture resource name; it differs from the Icon name just above.
	/// </summary>
	public override string Image => "GamepadXB360";

	public override string IconBT => null;

	/// <summary>
	/// Built the same way as WiiUPro.Buttons: the dictionary is rebuilt on each read, the stick
	/// entries are appended by Union, and the stick keys must not repeat keys listed here. For
	/// example, BUTTON_5 takes its label from id 11816 in both tables, and only its icon changes:
	/// IcoXbBtnLB here against IcoWPBtnL on WiiUPro.
	/// </summary>
	public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		=> new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{ GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null) },
			{ GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null) },
			{ GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null) },
			{ GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null) },
			{ GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB", null, false, null) },
			{ GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB", null, false, null) },
			{ GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack", null, false, null) },
			{ GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart", null, false, null) },
			{ GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null, false, null) },
			{ GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null, false, null) },
			{ GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton", null, false, null) },
			{ GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null) },
			{ GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null) },
			{ GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null) },
			{ GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT", null, false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT", false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT", false, null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT", null, false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT", false, null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT", false, null) }
		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
}
