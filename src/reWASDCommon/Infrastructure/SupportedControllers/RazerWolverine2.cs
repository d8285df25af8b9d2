/*
 * Describes a wired gamepad for the remapping tool by overriding the SupportedGamepad members with
 * fixed values: the controller type, a numeric service type, icon and picture names, and a button
 * map. The button map joins face, shoulder, menu, thumbstick, d-pad and trigger entries with the
 * button sets of the left and right stick groups into one dictionary. Nothing is stored, because
 * every property returns a constant or builds its value anew on each read, so no call order is
 * needed.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Members not overridden here, such as IsBackVisible, keep the SupportedGamepad value, while
	/// the other two controllers in this document set IsBackVisible to false.
	/// </summary>
	internal class RazerWolverine2 : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.RazerWolverineV2;

		/// <summary>
		/// Fixed number returned alongside ControllerType, and each controller class here returns a
		/// different one: 5 here, 57 for SegaGenesis and 1610612736 for Sensor.
		/// </summary>
		public override uint ServiceControllerType => 5u;

		public override string Icon => "MiniGamepadRazerWolverineV2";

		/// <summary>
		/// Returns an empty name instead of deriving a Bluetooth variant from Icon as SegaGenesis
		/// does.
		/// </summary>
		public override string IconBT => "";

		public override string Image => "GamepadRazerWolverineV2";

		/// <summary>
		/// Built fresh on every read, so labels come from DTLocalization at the time of access and
		/// each caller gets its own dictionary. The trigger zone entries take a second icon name
		/// that pairs the shared zone icon with a left or right variant, for example UriZoneLow
		/// with UriZoneLowLT. Union drops only pairs equal in both key and value, not repeated
		/// keys, and ToDictionary throws ArgumentException on a repeated key. LeftStick and
		/// RightStick must therefore not supply any GamepadButton already listed here.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("A", "IcoXbBtnA")
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("B", "IcoXbBtnB")
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("X", "IcoXbBtnX")
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("Y", "IcoXbBtnY")
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11816), "IcoXbBtnLB")
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11818), "IcoXbBtnRB")
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11046), "IcoXbBtnView")
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11680), "IcoXbBtnMenu")
			},
			{
				GamepadButton.BUTTON_9,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb")
			},
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb")
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton("Xbox", "IcoXbButton")
			},
			{
				GamepadButton.BUTTON_13,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11677), "IcoSSBtnShare")
			},
			{
				GamepadButton.BTN_DPAD_UP,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoXBDPADUp")
			},
			{
				GamepadButton.BTN_DPAD_DOWN,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoXBDPADDown")
			},
			{
				GamepadButton.BTN_DPAD_LEFT,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoXBDPADLeft")
			},
			{
				GamepadButton.BTN_DPAD_RIGHT,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoXBDPADRight")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817), "IcoXbBtnLT")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_LOW,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_MED,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")
			},
			{
				GamepadButton.BTN_LEFT_TRIGGER_HIGH,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819), "IcoXbBtnRT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_LOW,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_MED,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")
			}
		}.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
	}
}
