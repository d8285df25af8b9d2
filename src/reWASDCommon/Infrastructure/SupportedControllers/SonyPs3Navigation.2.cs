/*
 * Describes a reduced controller model with its enum identity, numeric service code, resource
 * names and a button map. The map holds only cross, circle, L1, L3, PS, the d-pad, L2 and its
 * three trigger zones, plus the entries from the LeftStick group. No right stick, gyro or touchpad
 * entries are added. As with the other models, each read of Buttons rebuilds the dictionary and
 * the group object.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using SupportedGamepad = reWASDCommon.Infrastructure.SupportedControllers.Base.SupportedGamepad;

namespace reWASDCommon.Infrastructure.SupportedControllers {
	internal class SonyPs3Navigation : SupportedGamepad {
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyPs3Navigation;
		/// <summary>
		/// Numeric code for this model; this class has no IsThisController of its own to keep in
		/// step with it.
		/// </summary>
		public override uint ServiceControllerType => 21u;

		public override string Icon => "MiniGamepadNav";
		public override string IconBT => "MiniGamepadNavBluetooth";
		public override string Image => "GamepadNav";

		#region Implementation of ISupportedGamepad

		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			get
			{
				// Keys skip BUTTON_3, 4, 6, 7, 8 and 10, so code that looks up those buttons for
				// this model must handle a missing key. The initializer's Add calls throw on a
				// repeated key.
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
						GamepadButton.BUTTON_5,
						new SupportedGamepadButton("L1", "IcoDSBtnL1")
					},
					{ GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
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
					}
				};
				// Only LeftStick is merged. A LeftStick key that is also present above with an
				// unequal value would reach ToDictionary twice and throw ArgumentException.
				return buttons.Union(new LeftStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
			}
		}

		#endregion
	}
}
