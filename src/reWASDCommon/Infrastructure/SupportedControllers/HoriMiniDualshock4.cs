/*
 * Describes a small wired PlayStation-style pad. Buttons maps face, shoulder, system and d-pad
 * keys to names and icon resources. It also adds low, medium and high zone entries for each analog
 * trigger and a touchpad-click entry, then merges in both stick groups. The remaining overrides
 * give the service type code and the image and icon resource names, with IconBT returning null.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Unlike the two fighting pads, this class lists per-trigger zone entries. Each trigger gets
	/// low, medium and high keys built with the four-argument SupportedGamepadButton constructor.
	/// Each entry uses a shared zone icon name for its level, a second name ending in LT or RT, and
	/// false as the last argument.
	/// </summary>
	internal class HoriMiniDualshock4 : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.HoriMiniDualshock4;

		/// <summary>
		/// A new dictionary is assembled on each access, so the localized names reflect the
		/// language active at that moment. Merging LeftStick and RightStick relies on neither group
		/// reusing a key listed here with a different value, which would make ToDictionary throw
		/// ArgumentException.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null)
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null)
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null)
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null)
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton("L1", "IcoGHWMBtnL1", null)
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("R1", "IcoGHWMBtnR1", null)
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare", null)
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions", null)
			},
			{
				GamepadButton.BUTTON_9,
				new SupportedGamepadButton("L3", "IcoDSBtnL3", null)
			},
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton("R3", "IcoDSBtnR3", null)
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton("PS", "IcoPSButton", null)
			},
			{
				GamepadButton.BTN_DPAD_UP,
				new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null)
			},
			{
				GamepadButton.BTN_DPAD_DOWN,
				new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null)
			},
			{
				GamepadButton.BTN_DPAD_LEFT,
				new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null)
			},
			{
				GamepadButton.BTN_DPAD_RIGHT,
				new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null)
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER,
				new SupportedGamepadButton("L2", "IcoGHWMBtnL2", null)
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_LOW, 
				new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false) 
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_MED,  
				new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false) 
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_HIGH, 
				new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false) 
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton("R2", "IcoGHWMBtnR2", null)
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_LOW,
				new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT", false)
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_MED,  
				new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT", false) 
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_HIGH, 
				new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT", false) 
			},
			{
				GamepadButton.BTN_TRACKPAD_1_CLICK,
				new SupportedGamepadButton("B13", "IcoDSTouchClick", null)
			}
		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);

		/// <summary>
		/// This is the type code returned for this model; the two fighting pad variants here return
		/// 1 and 5.
		/// </summary>
		public override uint ServiceControllerType => 23u;

		public override string Image => "GamepadHoriWiredMini";

		public override string Icon => "MiniGamepadHoriWiredMini";

		/// <summary>
		/// Null means this model names no IconBT resource, as with the Xbox fighting pad, so
		/// callers must handle null.
		/// </summary>
		public override string IconBT => null;
	}
}
