/*
 * Describes one controller model to the rest of the program: its enum identity, a numeric service
 * code, icon and image resource names, and a map from each GamepadButton to its display entry. The
 * Buttons getter builds that map in two stages. First comes a literal dictionary of face,
 * shoulder, system, d-pad, trigger-zone, touchpad-gesture and trackpad entries. Then the entries
 * supplied by the LeftStick, RightStick and Gyro groups are merged in. Nothing is cached, so every
 * read rebuilds all entries and group objects. IsThisController matches a raw controller type
 * against the same code 23 that ServiceControllerType returns.
 */
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using SupportedGamepad = reWASDCommon.Infrastructure.SupportedControllers.Base.SupportedGamepad;

namespace reWASDCommon.Infrastructure.SupportedControllers {
	/// <summary>
	/// Inherits the shared gamepad description and overrides only identity, resource names and the
	/// button map; it holds no fields, so instances carry no state.
	/// </summary>
	internal class SonyDualshock4USB : SupportedGamepad {
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock4USB;
		/// <summary>
		/// Numeric code for this model; IsThisController tests against the same literal 23, so
		/// changing one without the other makes them disagree.
		/// </summary>
		public override uint ServiceControllerType => 23u;

		/// <summary>
		/// Resource key strings returned as plain names; no lookup or existence check happens here.
		/// </summary>
		public override string Icon => "MiniGamepadDS4";
		public override string IconBT => "MiniGamepadDS4Bluetooth";
		public override string Image => "GamepadDS4";

		/// <summary>
		/// Decides by controller_type alone: productid and vendorid are never read, so (23,
		/// anything, anything) gives true and (21, anything, anything) gives false.
		/// </summary>
		public bool IsThisController(int controller_type, uint productid, uint vendorid) =>
			controller_type == 23;
		#region Implementation of ISupportedGamepad

		/// <summary>
		/// Built fresh on each get, so callers receive their own dictionary and may modify it
		/// without affecting later reads.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			// DTLocalization.GetString runs on every read, so localized labels reflect whatever
			// the lookup returns at the time of access, while "L1", "R1", "L2", "R2", "L3", "R3"
			// and "PS" are fixed literals.
			get
			{
				// The collection initializer calls Add for each pair, so a repeated key here would
				// throw ArgumentException when the map is built. Trigger zone entries pass a third
				// string that differs only by an LT or RT suffix, so left and right zones share
				// base icons. Touchpad gestures are marked isVirtualButton, and each trackpad
				// direction carries a RealButton wrapping its own key with true. The four virtual
				// touchpad entries have a null label and true as the fourth argument.
				var buttons = new Dictionary<GamepadButton, SupportedGamepadButton>
				{
					{
						GamepadButton.BUTTON_1,
						new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross")
					},
					{
						GamepadButton.BUTTON_2,
						new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle")
					},
					{
						GamepadButton.BUTTON_3,
						new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare")
					},
					{
						GamepadButton.BUTTON_4,
						new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle")
					},
					{
						GamepadButton.BUTTON_5,
						new SupportedGamepadButton("L1", "IcoDSBtnL1")
					},
					{
						GamepadButton.BUTTON_6,
						new SupportedGamepadButton("R1", "IcoDSBtnR1")
					},
					{
						GamepadButton.BUTTON_7,
						new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare")
					},
					{
						GamepadButton.BUTTON_8,
						new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions")
					},
					{ GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
					{ GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
					{ GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton") },
					{
						GamepadButton.BTN_DPAD_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")
					},
					{
						GamepadButton.BTN_DPAD_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")
					},
					{
						GamepadButton.BTN_DPAD_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")
					},
					{
						GamepadButton.BTN_DPAD_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")
					},
					{ GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
					{
						GamepadButton.BTN_LEFT_TRIGGER_LOW,
						new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER_MED,
						new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER_HIGH,
						new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")
					},
					{ GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
					{
						GamepadButton.BTN_RIGHT_TRIGGER_LOW,
						new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER_MED,
						new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
						new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")
					},
					{
						GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
						new SupportedGamepadButton(
							DTLocalization.GetString(11252),
							"IcoTapCenter",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
						new SupportedGamepadButton(
							DTLocalization.GetString(11253),
							"IcoTapDouble",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
						new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
						new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight",
							isVirtualButton: true)
					},
					{
						GamepadButton.BTN_TRACKPAD_1_UP,
						new SupportedGamepadButton(
							DTLocalization.GetString(11690),
							"IcoDSTouchLeftTop",
							null,
							false,
							new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_DOWN,
						new SupportedGamepadButton(
							DTLocalization.GetString(11696),
							"IcoDSTouchRightBottom",
							null,
							false,
							new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_LEFT,
						new SupportedGamepadButton(
							DTLocalization.GetString(11694),
							"IcoDSTouchLeftBottom",
							null,
							false,
							new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11692),
							"IcoDSTouchRightTop",
							null,
							false,
							new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_CLICK,
						new SupportedGamepadButton(
							DTLocalization.GetString(11683),
							"IcoDSTouchClick",
							null,
							false)
					},
					{
						GamepadButton.BTN_TRACKPAD_1_TAP,
						new SupportedGamepadButton(
							DTLocalization.GetString(12375),
							"IcoTapCenter",
							null,
							false)
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
						new SupportedGamepadButton(null, "DS4TouchPadUp", null, true)
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
						new SupportedGamepadButton(null, "DS4TouchPadDown", null, true)
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
						new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true)
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
						new SupportedGamepadButton(null, "DS4TouchPadRight", null, true)
					}
				};
				// Union removes only pairs that compare equal as whole key-value pairs, so a key
				// that appears in two sources with unequal values survives twice and ToDictionary
				// then throws ArgumentException. The group key sets must therefore stay disjoint
				// from this map and from each other, unless the values compare equal.
				return buttons
						.Union(new LeftStick().Buttons)
						.Union(new RightStick().Buttons)
						.Union(new Gyro().Buttons)
						.ToDictionary(k => k.Key, v => v.Value);
			}
		}

		#endregion
	}
}
