/*
 * Describes one controller by overriding SupportedGamepad: a fixed controller-type tag, two icon
 * resource names and a table of the inputs it offers. The table maps each GamepadButton to a
 * SupportedGamepadButton holding a label, an icon name and, for some entries, a second icon name,
 * a boolean flag or a RealButton target. Labels are either literal strings or DTLocalization
 * lookups by numeric id. The Buttons getter builds the table from an inline initializer, appends
 * the LeftStick and Gyro group tables with Union, and copies the result into a new Dictionary.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using VirtualToReal = reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
	/// <summary>
	/// Describes the handheld controller: its icons and the full set of remappable inputs,
	/// including the left stick and gyro groups.
	/// </summary>
	class Steam : SupportedGamepad
	{
		/// <summary>
		/// Expression-bodied constant: every instance reports the same enum value, independent of
		/// any button or icon data.
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Steam;

		/// <summary>
		/// Icon and IconBT each return a fixed literal resource name, the same string on every
		/// read, so they cost no allocation.
		/// </summary>
		public override string Icon
		{
			get { return "MiniGamepadSteam"; }
		}

		/// <summary>
		/// Unlike the Unknown fallback, which returns null here, this override always yields a
		/// non-null name. Code written against this class needs no null check, but code handling
		/// any SupportedGamepad still does, because Unknown can return null.
		/// </summary>
		public override string IconBT
		{
			get { return "MiniGamepadSteamBluetooth"; }
		}

		/// <summary>
		/// A new dictionary is built on every read, so callers may change the result without
		/// affecting later reads. Localized labels are fetched again each time, so they follow the
		/// current language.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			// Each read allocates the inline table, one LeftStick and one Gyro group object, and
			// the final Dictionary, and runs one DTLocalization lookup per localized label, so a
			// caller reading it in a loop repeats all of that work. In the table, the trackpad 1
			// up, down, left and right entries pass a D-pad direction as RealButton's second
			// argument, while the trackpad 2 entries pass a right-thumbstick direction as its
			// first. Clicks and taps pass a RealButton built from one argument, and diagonals pass
			// none. Both trackpads' diagonals reuse the same label ids with different icons.
			get
			{
				// The collection initializer calls Add, so a key repeated inside it throws
				// ArgumentException immediately. Union then compares whole key/value pairs, not
				// keys alone. An identical pair is dropped, keeping the first seen in the order
				// inline, LeftStick, Gyro. A group pair with the same key but a value that does
				// not compare equal passes through, and ToDictionary then throws on the repeated
				// key. New inline keys must therefore not overlap the group tables unless their
				// values compare equal.
				return new Dictionary<GamepadButton, SupportedGamepadButton>
				{
					{GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")},
					{GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")},
					{GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
					{GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},
					{GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoSBtnLB")},
					{GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoSBtnRB")},
					{GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoSBtnBack")},
					{GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSBtnStart")},
					{GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")},
					{GamepadButton.BUTTON_11, new SupportedGamepadButton("Steam", "IcoSBtnSteam")},
					{GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11939), "IcoSRPaddle")},
					{GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11940), "IcoSLPaddle")},
					{GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoSBtnLT")},
					{GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")},
					{GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")},
					{GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")},
					{GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoSBtnRT")},
					{GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")},
					{GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")},
					{GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")},


					{GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", "IcoTapLeft", null, true)},
					{GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", "IcoTapRight", null, true)},
					{GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", "IcoTapCenter", null, true)},
					{GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", "IcoTapDouble", null, true)},
					{GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", "IcoZoomIn", null, true)},
					{GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", "IcoZoomOut", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton("Button 83", "IcoSwipeUp", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton("Button 84", "IcoSwipeDown", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton("Button 85", "IcoSwipeLeft", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton("Button 86", "IcoSwipeRight", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", null, true)},
					{GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", null, true)},

					{GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11927), "IcoSTrackPadUpL", null, false, new VirtualToReal.RealButton(null, GamepadButton.BTN_DPAD_UP, false))},
					{GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11928), "IcoSTrackPadDownL", null, false, new VirtualToReal.RealButton(null, GamepadButton.BTN_DPAD_DOWN, false))},
					{GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11929), "IcoSTrackPadLeftL", null, false, new VirtualToReal.RealButton(null, GamepadButton.BTN_DPAD_LEFT, false))},
					{GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11930), "IcoSTrackPadRightL", null, false, new VirtualToReal.RealButton(null, GamepadButton.BTN_DPAD_RIGHT, false))},
					{GamepadButton.BTN_TRACKPAD_1_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSTrackPadUp-LeftL")},
					{GamepadButton.BTN_TRACKPAD_1_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSTrackPadUp-RightL")},
					{GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSTrackPadDown-LeftL")},
					{GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSTrackPadDown-RightL")},
					{GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11931), "IcoSTrackPadClickL", null, false, new VirtualToReal.RealButton(null))},
					{GamepadButton.BTN_TRACKPAD_2_UP, new SupportedGamepadButton(DTLocalization.GetString(11933), "IcoSTrackPadUpR", null, false, new VirtualToReal.RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, null, false))},
					{GamepadButton.BTN_TRACKPAD_2_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11934), "IcoSTrackPadDownR", null, false, new VirtualToReal.RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, null, false))},
					{GamepadButton.BTN_TRACKPAD_2_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11935), "IcoSTrackPadLeftR", null, false, new VirtualToReal.RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, null, false))},
					{GamepadButton.BTN_TRACKPAD_2_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11936), "IcoSTrackPadRightR", null, false, new VirtualToReal.RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, null, false))},
					{GamepadButton.BTN_TRACKPAD_2_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSTrackPadUp-LeftR")},
					{GamepadButton.BTN_TRACKPAD_2_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSTrackPadUp-RightR")},
					{GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSTrackPadDown-LeftR")},
					{GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSTrackPadDown-RightR")},
					{GamepadButton.BTN_TRACKPAD_2_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11937), "IcoSTrackPadClickR", null, false, new VirtualToReal.RealButton(GamepadButton.BUTTON_10))},
					

					{GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(11932), "IcoSTrackPadTapL", null, false, new VirtualToReal.RealButton(null))},
					{GamepadButton.BTN_TRACKPAD_2_TAP, new SupportedGamepadButton(DTLocalization.GetString(11938), "IcoSTrackPadTapR", null, false, new VirtualToReal.RealButton(null))},

					{GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true)},
					{GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true)},
					{GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true)},
					{GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true)},

					{GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL, new SupportedGamepadButton(DTLocalization.GetString(11957), "UriTriggerFullL")},
					{GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new SupportedGamepadButton(DTLocalization.GetString(11958), "UriTriggerFullR")},

				}.Union(new reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick().Buttons)
				. Union(new Groups.Gyro().Buttons)
				.ToDictionary(k => k.Key, v => v.Value);
			}
		}
	}
}
