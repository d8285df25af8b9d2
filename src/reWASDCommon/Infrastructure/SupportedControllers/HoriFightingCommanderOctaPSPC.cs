/*
 * Maps the PC variant of the PlayStation-style fighting pad onto the tool's button model. It
 * reuses every member it does not override from its DualSense-variant base class. The Buttons
 * getter labels each face, shoulder, system and d-pad key with a localized or fixed name and an
 * icon resource name, then merges in the left-stick and gyro groups.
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
	/// Icon, IconBT and IsBackSideButton are not overridden here, so callers get the base class's
	/// values for them.
	/// </summary>
	internal class HoriFightingCommanderOctaPSPC : HoriFightingCommanderOctaPSDualSense
	{
		public override ControllerType ControllerType => ControllerType.HoriFightingCommanderOctaPSPC;

		/// <summary>
		/// Because this getter is expression-bodied, every read allocates new
		/// SupportedGamepadButton objects and calls DTLocalization again, so cache the result if it
		/// is read repeatedly. Union drops only pairs it sees as equal. If LeftStick or Gyro
		/// returned a key already listed here with a different value, ToDictionary would throw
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
				new SupportedGamepadButton("L1", "IcoHFCOPSBtnL1", null)
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton("R1", "IcoHFCOPSBtnR1", null)
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate", null)
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions", null)
			},
			{
				GamepadButton.BUTTON_9,
				new SupportedGamepadButton("L3", "IcoHFCOPSBtnL3", null)
			},
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton("R3", "IcoHFCOPSBtnR3", null)
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton("PS", "IcoDS5BtnButton", null)
			},
			{
				GamepadButton.BUTTON_13,
				new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic", null)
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
				new SupportedGamepadButton("L2", "IcoHFCOPSBtnL2", null)
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton("R2", "IcoHFCOPSBtnR2", null)
			}
		}.Union(new LeftStick().Buttons).Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);

		/// <summary>
		/// This is the numeric type code returned for this model; the other two models here return
		/// 5 and 23.
		/// </summary>
		public override uint ServiceControllerType => 1u;

		public override string Image => "GamepadHoriFightingCommanderOctaPSPC";
	}
}
