/*
 * Describes a six-button retro pad with fixed type codes, icon and picture names, and a hidden
 * back view. Its button map gives every label and icon directly and joins in no stick or trigger
 * groups.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	internal class SegaGenesis : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.SegaGenesis;

		public override uint ServiceControllerType => 57u;

		public override string Icon => "MiniGamepadSegaGenesis";

		/// <summary>
		/// Derived from Icon, so it reads MiniGamepadSegaGenesisBluetooth and follows any change
		/// made to Icon.
		/// </summary>
		public override string IconBT => Icon + "Bluetooth";

		/// <summary>
		/// Overrides the SupportedGamepad value with false, which Sensor also does.
		/// </summary>
		public override bool IsBackVisible => false;

		public override string Image => "GamepadSegaGenesis";

		/// <summary>
		/// A, B, X and Y sit on BUTTON_1 to BUTTON_4, but C is keyed to BUTTON_6 and Z to BUTTON_5,
		/// so the letters do not follow enum order. The Mode button takes the BTN_RIGHT_TRIGGER
		/// slot, and there are no BUTTON_7, left trigger or stick entries. The collection
		/// initializer calls Add, which throws on a repeated key, and ToDictionary then copies the
		/// result. As with the other controllers, the map is rebuilt and its labels relocalized on
		/// every read.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("A", "IcoNSBtnA")
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("B", "IcoNSBtnB")
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("C", "IcoFA2BtnC")
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("X", "IcoNSBtnX")
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("Y", "IcoNSBtnY")
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton("Z", "IcoFA2BtnZ")
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11681), "IcoSNESBtnStart")
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11684), "IcoNSBtnHome")
			},
			{
				GamepadButton.BUTTON_12,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11687), "IcoNSBtnCapture")
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(12437), "IcoGSGBtnMode")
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
			}
		}.ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
	}
}
