/*
 * Describes one keypad model to the remapping tool: a fixed device enum value, a numeric type
 * code, icon and picture names, and a table that maps each GamepadButton to its label and icon.
 * The table merges the keypad's own keys, triggers, D-pad and trackpad with the shared button sets
 * of a left stick, a gyro and a mouse. IsBackSideButton then marks which of those keys sit on the
 * back of the device.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using ControllerType = reWASDProtocol.Infrastructure.Enums.ControllerType;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Inherits from SupportedGamepad and only overrides members. All state is fixed, so every
	/// instance reports the same data.
	/// </summary>
	internal class DarkWalkerShotPad : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.DarkWalkerShotPad;

		/// <summary>
		/// A second numeric identifier for the same device, kept next to the enum value above. Both
		/// must name this keypad.
		/// </summary>
		public override uint ServiceControllerType => 400;

		public override string Icon => "MiniGamepadDarkWalkerShotPad";

		/// <summary>
		/// Returns null, so this model supplies no separate icon name here, unlike Icon.
		/// </summary>
		public override string IconBT => null;

		public override string Image => "GamepadDarkWalkerShotPad";

		/// <summary>
		/// Expression-bodied, so every read builds a new dictionary. Changes made to a returned map
		/// are therefore lost on the next read. Union removes only entries that are equal in both
		/// key and value. If two of the four sources map the same GamepadButton to different
		/// objects, ToDictionary throws. Keys must therefore stay unique across the literal
		/// entries, LeftStick, Gyro and MouseStandardGamepadButtons. Letter and modifier keys use
		/// literal labels, while the D-pad, triggers, BUTTON_9, BUTTON_10 and the trackpad use
		/// localized string IDs. Only the six trackpad entries pass the extra false and
		/// RealButton(null) arguments.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("F", "IcoDWSPBtnF", null)
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("R", "IcoDWSPBtnR", null)
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("V", "IcoDWSPBtnV", null)
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("C", "IcoDWSPBtnC", null)
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton("Q", "IcoDWSPBtnLB", null)
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("E", "IcoDWSPBtnRB", null)
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton("B", "IcoDWSPBtnB", null)
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton("G", "IcoDWSPBtnG", null)
			},
			{
				GamepadButton.BUTTON_9,
				new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null)
			},
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton(DTLocalization.GetString(11744), "UriKeyScanCodeMMB", null)
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton("Esc", "IcoDWSPBtnEsc", null)
			},
			{
				GamepadButton.BUTTON_13,
				new SupportedGamepadButton("Shift", "IcoDWSPBtnShift", null)
			},
			{
				GamepadButton.BUTTON_14,
				new SupportedGamepadButton("Space", "IcoDWSPBtnSpace", null)
			},
			{
				GamepadButton.BUTTON_15,
				new SupportedGamepadButton("Fn", "IcoDWSPBtnFn", null)
			},
			{
				GamepadButton.BUTTON_21,
				new SupportedGamepadButton("Settings", "IcoDWSPBtnSettings", null)
			},
			{
				GamepadButton.BUTTON_22,
				new SupportedGamepadButton("Tab", "IcoDWSPBtnTab", null)
			},
			{
				GamepadButton.BUTTON_23,
				new SupportedGamepadButton("M", "IcoDWSPBtnM", null)
			},
			{
				GamepadButton.BUTTON_24,
				new SupportedGamepadButton("Z", "IcoDWSPBtnZ", null)
			},
			{
				GamepadButton.BUTTON_25,
				new SupportedGamepadButton("X", "IcoDWSPBtnX", null)
			},
			{
				GamepadButton.BUTTON_26,
				new SupportedGamepadButton("Alt", "IcoDWSPBtnAlt", null)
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
				GamepadButton.BTN_LEFT_TRIGGER,
				new SupportedGamepadButton(DTLocalization.GetString(11742), "IcoDWSPBtnLT", null)
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton(DTLocalization.GetString(11743), "IcoDWSPBtnRT", null)
			},
			{
				GamepadButton.BTN_TRACKPAD_1_UP,
				new SupportedGamepadButton(DTLocalization.GetString(13098), "IcoVSDTrackPadUp", null, false, new RealButton(null))
			},
			{
				GamepadButton.BTN_TRACKPAD_1_DOWN,
				new SupportedGamepadButton(DTLocalization.GetString(13099), "IcoVSDTrackPadDown", null, false, new RealButton(null))
			},
			{
				GamepadButton.BTN_TRACKPAD_1_LEFT,
				new SupportedGamepadButton(DTLocalization.GetString(13100), "IcoVSDTrackPadLeft", null, false, new RealButton(null))
			},
			{
				GamepadButton.BTN_TRACKPAD_1_RIGHT,
				new SupportedGamepadButton(DTLocalization.GetString(13101), "IcoVSDTrackPadRight", null, false, new RealButton(null))
			},
			{
				GamepadButton.BTN_TRACKPAD_1_CLICK,
				new SupportedGamepadButton(DTLocalization.GetString(13102), "IcoSTrackPadClickS", null, false, new RealButton(null))
			},
			{
				GamepadButton.BTN_TRACKPAD_1_TAP,
				new SupportedGamepadButton(DTLocalization.GetString(13103), "IcoSTrackPadTapS", null, false, new RealButton(null))
			}
		}.Union(new LeftStick().Buttons).Union(new Gyro().Buttons).Union(new MouseStandardGamepadButtons().Buttons)
			.ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);

		/// <summary>
		/// Answers only for this model's layout: true for exactly four inputs and false for
		/// everything else, including keys not in Buttons.
		/// </summary>
		public override bool IsBackSideButton(GamepadButton button)
		{
			// Any button other than BUTTON_13, BUTTON_14 or BUTTON_15 (Shift, Space, Fn) falls
			// through to the trigger test. For example, BUTTON_22 (Tab) enters this branch.
			if (button != GamepadButton.BUTTON_13 && button != GamepadButton.BUTTON_14 && button != GamepadButton.BUTTON_15)
			{
				// Among the remaining buttons, only the left trigger counts as back-side.
				// BTN_RIGHT_TRIGGER reaches this line and returns false, even though both triggers
				// are in Buttons.
				return button == GamepadButton.BTN_LEFT_TRIGGER;
			}
			// Reached only for BUTTON_13, BUTTON_14 and BUTTON_15.
			return true;
		}
	}
}
