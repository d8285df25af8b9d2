/*
 * Describes one gamepad model for the shared controller catalogue. It gives the model's type tag,
 * its two small icon keys and a table from each GamepadButton to the label and icon keys used to
 * show it. The table joins this class's own entries with the stick entries of the LeftStick and
 * RightStick groups. It covers face, shoulder, menu and thumb buttons, the D-pad, triggers with
 * three press zones each, touchpad gestures, trackpad click and tap, and virtual touchpad
 * directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.SupportedControllers
{
	/// <summary>
	/// Inherits its behaviour from SupportedGamepad and overrides only the identity, icon and
	/// button-table members, so everything else comes from the base class.
	/// </summary>
	internal class NVidiaShield : SupportedGamepad
	{
		/// <summary>
		/// Fixed tag that matches this profile to controllers reported as NVidiaShield.
		/// </summary>
		public override ControllerTypeEnum ControllerType { get { return ControllerTypeEnum.NVidiaShield; } }
		/// <summary>
		/// Resource key for the small icon of this model; IconBT below gives the key that differs
		/// only by its Bluetooth suffix.
		/// </summary>
		public override string Icon { get { return "MiniGamepadNvidiaShield2015"; } }
		public override string IconBT { get { return "MiniGamepadNvidiaShield2015Bluetooth"; } }

		/// <summary>
		/// Expression-bodied, so each read builds a new dictionary, new button objects and new
		/// stick groups, and calls DTLocalization.GetString again; callers that read it often may
		/// want to keep one result. Union compares whole key/value pairs, so it drops only pairs
		/// that are equal in both key and value. A GamepadButton that shows up in two sources with
		/// pairs that are not equal survives Union twice, and ToDictionary then throws
		/// ArgumentException on the repeated key. Each trigger zone entry passes a third icon key
		/// with an LT or RT suffix, while the general zone icon is shared by both sides. The
		/// touchpad gesture and virtual touchpad entries pass true as a fourth argument. Plain
		/// "Button 77" to "Button 90" labels and null labels are used there instead of localized
		/// text.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{ GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null) },
			{ GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null) },
			{ GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null) },
			{ GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null) },
			{ GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS15BtnLB", null) },
			{ GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS15BtnRB", null) },
			{ GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS15BtnBack", null) },
			{ GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS15BtnStart", null) },
			{ GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null) },
			{ GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null) },
			{ GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button", null) },
			{ GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS15BtnCapture", null) },
			{ GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNS15BtnMinus", null) },
			{ GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNS15BtnPlus", null) },
			{ GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null) },
			{ GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null) },
			{ GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null) },
			{ GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null) },

			{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817),"IcoNS15BtnLT", null) },
			{ GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
			{ GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
			{ GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },

			{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819),"IcoNS15BtnRT", null) },
			{ GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
			{ GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
			{ GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },

			{ GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", "IcoTapLeft", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", "IcoTapRight", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", "IcoTapCenter", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", "IcoTapDouble", null, true) },

			{ GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", "IcoZoomIn", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", "IcoZoomOut", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton("Button 83", "IcoSwipeUp", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton("Button 84", "IcoSwipeDown", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton("Button 85", "IcoSwipeLeft", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton("Button 86", "IcoSwipeRight", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", null, true) },
			{ GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", null, true) },

			{ GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683),"IcoNS15BtnClick", null) },
			{ GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375),"IcoNS15BtnTap", null) },
			{ GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null,"DS4TouchPadUp",null, true)},
			{ GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true) },
			{ GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true) },
			{ GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true) },

		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
	}
}
