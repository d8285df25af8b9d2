/*
 * Gives the program a fixed description of one controller model by overriding SupportedGamepad
 * members: an enum identity, a numeric code, image resource names and a button table. Buttons
 * lists eleven numbered buttons, the d-pad and both triggers with low, medium and high zone
 * entries. It then merges in the entries of a new LeftStick and RightStick and copies the result
 * into a fresh dictionary.
 */
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Declared with no access modifier, so only code in the same assembly can use the class.
	/// </summary>
	class Generic13B : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic13B;

		/// <summary>
		/// Fixed numeric code 0x3d (61 decimal), kept separate from the ControllerType enum value.
		/// </summary>
		public override uint ServiceControllerType => (uint)0x3d;

		public override string Icon => "MiniGamepadControllerTypeGeneric13b";

		/// <summary>
		/// Always null, where Icon and Image return resource names.
		/// </summary>
		public override string IconBT => null;

		public override string Image => "GamepadControllerTypeGeneric13b";

		/// <summary>
		/// Rebuilt on every read, so each caller gets its own dictionary and separate stick
		/// objects, and every label is looked up again. BUTTON_11 uses the literal label "Xbox"
		/// instead of a DTLocalization string. The trigger zone entries pair a shared zone resource
		/// with a left or right variant. Pairs that Union treats as equal appear once, but a key
		/// still present twice makes ToDictionary throw, so keys from the stick groups must differ
		/// from these.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
			  {
				[GamepadButton.BUTTON_1] = new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGCTGBtnDoubleCross"),
				[GamepadButton.BUTTON_2] = new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGCTGBtnDoubleCircle"),
				[GamepadButton.BUTTON_3] = new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGCTGBtnDoubleSquare"),
				[GamepadButton.BUTTON_4] = new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGCTGBtnDoubleTriangle"),
				[GamepadButton.BUTTON_5] = new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB"),
				[GamepadButton.BUTTON_6] = new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB"),
				[GamepadButton.BUTTON_7] = new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack"),
				[GamepadButton.BUTTON_8] = new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart"),
				[GamepadButton.BUTTON_9] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb"),
				[GamepadButton.BUTTON_10] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb"),
				[GamepadButton.BUTTON_11] = new SupportedGamepadButton("Xbox", "IcoGCTGBtn1"),

				[GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp"),
				[GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown"),
				[GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft"),
				[GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight"),


				[GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT"),
				[GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT"),
				[GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT"),
				[GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT"),
				[GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT"),
				[GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT"),
				[GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT"),
				[GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT"),

			  }.Union(
				  new LeftStick().Buttons).Union(
					  new RightStick().Buttons

					  ).ToDictionary(k => k.Key, v => v.Value);
	}
}
