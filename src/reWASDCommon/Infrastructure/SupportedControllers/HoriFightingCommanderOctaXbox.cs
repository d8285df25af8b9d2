/*
 * Describes the Xbox variant of the fighting pad as a direct SupportedGamepad subclass. It
 * supplies an Xbox-labelled button map merged with the left-stick group, image and icon resource
 * names, a service type code, and a rule that flags two inputs as back-side buttons. Unlike the
 * PlayStation PC variant, it merges in no gyro group.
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
	internal class HoriFightingCommanderOctaXbox : SupportedGamepad
	{
		public override ControllerType ControllerType => ControllerType.HoriFightingCommanderOctaXbox;

		/// <summary>
		/// The dictionary is rebuilt on every read. The A, B, X, Y and Xbox labels are fixed
		/// strings, while the others come from DTLocalization and follow the active localization.
		/// Only LeftStick is unioned in, so lookups for right-stick or gyro keys find no entry for
		/// this model. A LeftStick key that duplicated one listed here with a different value would
		/// make ToDictionary throw.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
		{
			{
				GamepadButton.BUTTON_1,
				new SupportedGamepadButton("A", "IcoXbBtnA", null)
			},
			{
				GamepadButton.BUTTON_2,
				new SupportedGamepadButton("B", "IcoXbBtnB", null)
			},
			{
				GamepadButton.BUTTON_3,
				new SupportedGamepadButton("X", "IcoXbBtnX", null)
			},
			{
				GamepadButton.BUTTON_4,
				new SupportedGamepadButton("Y", "IcoXbBtnY", null)
			},
			{
				GamepadButton.BUTTON_5,
				new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoHFCOXBBtnLB", null)
			},
			{
				GamepadButton.BUTTON_6,
				new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoHFCOXBBtnRB", null)
			},
			{
				GamepadButton.BUTTON_7,
				new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView", null)
			},
			{
				GamepadButton.BUTTON_8,
				new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu", null)
			},
			{
			GamepadButton.BUTTON_9, 
			new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null) },
			{
				GamepadButton.BUTTON_10,
				new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoHFCOXBBtnRSB", null)
			},
			{
				GamepadButton.BUTTON_11,
				new SupportedGamepadButton("Xbox", "IcoXbButton", null)
			},
			{
				GamepadButton.BUTTON_13,
				new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare", null)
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
				new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoHFCOXBBtnLT", null)
			},
			{
				GamepadButton.BTN_RIGHT_TRIGGER,
				new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoHFCOXBBtnRT", null)
			}
		}.Union(new LeftStick().Buttons).ToDictionary(k => k.Key, v => v.Value);

		public override uint ServiceControllerType => 5u;

		public override string Icon => "MiniGamepadHoriFightingCommanderOctaXbox";

		/// <summary>
		/// This returns null, so this model names no IconBT resource, and callers reading it must
		/// handle null.
		/// </summary>
		public override string IconBT => null;

		public override string Image => "GamepadHoriFightingCommanderOctaXbox";
        /// <summary>
        /// This returns true for exactly two inputs, BUTTON_10 and BTN_LEFT_TRIGGER, and false for
        /// every other value. For example, BUTTON_9 or BTN_RIGHT_TRIGGER yields false. Keep these
        /// two keys consistent with the entries in Buttons.
        /// </summary>
        public override bool IsBackSideButton(GamepadButton button)
        {
			return 
				button == GamepadButton.BUTTON_10 || 
				button == GamepadButton.BTN_LEFT_TRIGGER;
        }
    }
}
