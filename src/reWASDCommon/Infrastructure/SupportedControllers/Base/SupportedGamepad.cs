/*
 * Base for gamepad descriptions: a subclass supplies its button map, and IsBackSideButton decides
 * for each button whether it belongs on the back of the device. It decides from ControllerType
 * together with the overridable IsBackVisible. The constructor gives every gamepad the Gamepad UI
 * category.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using XBEliteWPF.Utils.Extensions;
using Enums = reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Base
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class SupportedGamepad : SupportedControllerInfo, ISupportedGamepad
	{
		#region Abstract and interface members
		[JsonProperty(nameof(Buttons))]
		public abstract Dictionary<Enums.GamepadButton, SupportedGamepadButton> Buttons { get; }

		/// <summary>
		/// When ControllerType is a gamepad type and this returns false, IsBackSideButton answers
		/// false for all of that device's buttons.
		/// </summary>
		public virtual bool IsBackVisible { get => true; }

		public virtual string Image => string.Empty;

		public virtual bool IsBackSideButton(Enums.GamepadButton button)
		{
			// Cases are tried top to bottom and the first match wins, so order matters: the
			// no-back check runs before all others. The trigger case returns true on any
			// controller type for every trigger button except BTN_RIGHT_TRIGGER, and returns true
			// for BTN_RIGHT_TRIGGER unless the type is GeneriX12B2v2, which goes on to the later
			// cases.
			switch (ControllerType)
			{
				// if gamepad hasn't back outlet - none of buttons is the back side button
				// (this type controllers have no side buttons at all and layout switching is not applicable for them)
				case ControllerType type when type.IsGamepad() && !IsBackVisible:
					// This returns before the G7, Azeron, trigger and paddle checks, so such a
					// gamepad never reports a back button, whatever the button is.
					return false;

				// G7's BackGamepad supports paddles that shouldn't be visible inside Control editor on the back part
				case ControllerType type when type.IsGameSirG7() && (button == Enums.GamepadButton.BUTTON_14):
					return true;

				// Azeron has mouse outlet that shouldn't be visible inside Control editor on the back part
				case ControllerType type when type.IsAzeronCyro() && button.IsMouseDirection():
					return true;

				// Steam and Elite supports analog back-side triggers with the same name
				// Flydigi Apex5 and Vader2 is another controllers that support analog back-side triggers with the same name
				// GeneriX12B2v2 is another controllers that support analog back-side triggers with the same name
				// For these controllers we can't fill button set by analog triggers (BTN_LEFT/RIGHT_TRIGER) name because we do this on button pressing
				// So we need just skip filling instead and leave empty slots for back-side triggers until them pressed
				// BTN_LEFT_TRIGGER is our master button for left-side layout
				case ControllerType type when (button.IsAnyTrigger() && button != Enums.GamepadButton.BTN_RIGHT_TRIGGER)
												|| ((button == Enums.GamepadButton.BTN_RIGHT_TRIGGER) && (type != ControllerType.GeneriX12B2v2)):
					return true;

				// the analog sticks of each Azeron controller can be disabled in firmware
				case var _ when (button.IsAnyStick() || button.IsAnyStickClick()) && ControllerType.IsAnyAzeron():

				// the D-pad of Azeron alpha can be disabled in firmware
				case var _ when button.IsDPAD() && ControllerType.IsAnyAzeron():

				// PS3 supports 2 bumpers with the same name
				case var _ when (button.IsAnyBumper() && ControllerType.IsPS3Navigation()):

				// for the GeneriX12B2v2 Controller reassigning only L3 and R3 is available, others are useless
				case var _ when (button == Enums.GamepadButton.BUTTON_11
									 || button == Enums.GamepadButton.BUTTON_12)
								 && ControllerType == ControllerType.GeneriX12B2v2:

				// Dual Sense Edge has back paddles
				case var _ when (button == Enums.GamepadButton.BUTTON_16
									 || button == Enums.GamepadButton.BUTTON_17)
								 && ControllerType.IsSonyDualSenseEdge():
					return true;

				// Reached only when no case matched: paddles count as back buttons on the listed
				// families, and BUTTON_16 or BUTTON_17 count only on Flydigi; for example, a
				// paddle on a Steam type returns true here.
				default:
					// Steam, Xbox One, PowerAMOGA, Flydigi, Generic 12B dual trigger & G7 use paddles as back buttons, it's not defined by our firmware
					if ((button.IsAnyPaddle() && (ControllerType.IsAnySteam() || ControllerType.IsAnyXboxElite()
														   || ControllerType.IsFlydigi() || ControllerType.IsGameSirG7() || ControllerType.IsGeneric12BDualTrigger() || ControllerType.IsPowerAMOGAXP5AP()))
													  || (
															(button == Enums.GamepadButton.BUTTON_16 || button == Enums.GamepadButton.BUTTON_17)
											&& ControllerType.IsFlydigi()))
					{
						return true;
					}
					break;
			}
			// Any button not claimed by a case or by the default test is treated as a front
			// button.
			return false;
		}
		#endregion

		protected SupportedGamepad() : base(SupportedControllerType.Gamepad)
		{ }
	}
}
