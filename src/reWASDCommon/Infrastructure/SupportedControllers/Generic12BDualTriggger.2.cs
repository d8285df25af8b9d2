/*
 * Describes one controller model to the rest of the program by overriding SupportedGamepad members
 * with fixed values: an enum identity, a numeric code, image resource names and a button table.
 * Every member but Buttons returns a constant. Buttons assembles its table on each read, from
 * explicit face, shoulder, menu, thumb, d-pad, upper paddle and trigger entries plus the entries
 * of a new LeftStick and RightStick.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Declared with no access modifier, so the class is internal to its assembly.
	/// </summary>
	class Generic12BDualTriggger : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic12BDualTrigger;

		/// <summary>
		/// Fixed numeric code, 0x46 (70 decimal), returned next to the ControllerType enum value
		/// rather than derived from it.
		/// </summary>
		public override uint ServiceControllerType => (uint)0x46;

		public override string Icon => "MiniGamepadThrustmasterDualTrigger";

		/// <summary>
		/// Always null, unlike the other image members, which name a resource.
		/// </summary>
		public override string IconBT => null;

		public override string Image => "GamepadThrustmasterDualTrigger";

		/// <summary>
		/// A new dictionary, new stick objects and fresh DTLocalization lookups are made on every
		/// read, so a caller that edits the result does not change later reads. The paddle labels
		/// "L2" and "R2" are literal strings, not localized. Each trigger zone entry passes two
		/// resource names, a zone name shared by both sides and a side-specific one. Union removes
		/// pairs it finds equal, but if any key is still left twice, ToDictionary throws, so stick
		/// keys must not repeat keys listed here.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
			  {
				  [GamepadButton.BUTTON_1] = new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGTDTBtnCross"),
				  [GamepadButton.BUTTON_2] = new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGTDTBtnCircle"),
				  [GamepadButton.BUTTON_3] = new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGTDTBtnSquare"),
				  [GamepadButton.BUTTON_4] = new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGTDTBtnTriangle"),
				  [GamepadButton.BUTTON_5] = new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoGTDTBtnLB"),
				  [GamepadButton.BUTTON_6] = new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoGTDTBtnRB"),
				  [GamepadButton.BUTTON_7] = new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack"),
				  [GamepadButton.BUTTON_8] = new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart"),
				  [GamepadButton.BUTTON_9] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb"),
				  [GamepadButton.BUTTON_10] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb"),

				  [GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp"),
				  [GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown"),
				  [GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft"),
				  [GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight"),

				  [GamepadButton.BTN_LEFT_UPPER_PADDLE] = new SupportedGamepadButton("L2", "IcoGTDTBtnLeftPaddleTop"),
				  [GamepadButton.BTN_RIGHT_UPPER_PADDLE] = new SupportedGamepadButton("R2", "IcoGTDTBtnRightPaddleTop"),

				  [GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoGTDTBtnLT"),
				  [GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT"),
				  [GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT"),
				  [GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT"),
				  [GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoGTDTBtnRT"),
				  [GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT"),
				  [GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT"),
				  [GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT"),

			  }.Union(
				  new LeftStick().Buttons).Union(
					  new RightStick().Buttons

					  ).ToDictionary(k => k.Key, v => v.Value);


	}
}
