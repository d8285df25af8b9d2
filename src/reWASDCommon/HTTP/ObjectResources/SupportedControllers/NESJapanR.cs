/*
 * Describes the NESNsoJapanR controller to the supported-controllers resources. It gives a mini
 * icon, a Bluetooth icon built by appending the suffix Bluetooth to that name, and a hidden Back
 * button. Its button table has eight entries: B, A, L and R on BUTTON_1, BUTTON_2, BUTTON_5 and
 * BUTTON_6, plus the four d-pad directions. No stick groups or triggers are merged in.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
	/// <summary>
	/// The face and shoulder labels are fixed strings; only the d-pad labels come from
	/// DTLocalization. Buttons rebuilds its dictionary on every read, and the trailing ToDictionary
	/// copies the initializer's dictionary into a second one with the same entries. IconBT reads
	/// Icon, so it yields MiniGamepadNESJapaneseversionIIBluetooth.
	/// </summary>
	internal class NESJapanR : SupportedGamepad
	{
		/// <summary>
		/// NESJapanR controller type
		/// </summary>
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoJapanR;

		/// <summary>
		/// Icon string
		/// </summary>
		public override string Icon => "MiniGamepadNESJapaneseversionII";

		/// <summary>
		/// Icon (Bluetooth Mode)
		/// </summary>
		public override string IconBT => $"{Icon}Bluetooth";

		/// <summary>
		/// Back button visibility
		/// </summary>
		/// <returns>if true button is visible</returns>
		public override bool IsBackVisible => false;

		/// <summary>
		/// <see cref="SupportedGamepadButton"/> class
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
			new Dictionary<GamepadButton, SupportedGamepadButton>
			{
				{
					GamepadButton.BUTTON_1,
					new SupportedGamepadButton(
						"B",
						"IcoNSBtnB")
				},
				{
					GamepadButton.BUTTON_2,
					new SupportedGamepadButton(
						"A",
						"IcoNSBtnA")
				},
				{
					GamepadButton.BUTTON_5,
					new SupportedGamepadButton(
						"L",
						"IcoSNESBtnLB")
				},
				{
					GamepadButton.BUTTON_6,
					new SupportedGamepadButton(
						"R",
						"IcoSNESBtnRB")
				},
				{
					GamepadButton.BTN_DPAD_UP,
					new SupportedGamepadButton(
						DTLocalization.GetString(11047),
						"IcoXBDPADUp")
				},
				{
					GamepadButton.BTN_DPAD_DOWN,
					new SupportedGamepadButton(
						DTLocalization.GetString(11048),
						"IcoXBDPADDown")
				},
				{
					GamepadButton.BTN_DPAD_LEFT,
					new SupportedGamepadButton(
						DTLocalization.GetString(11049),
						"IcoXBDPADLeft")
				},
				{
					GamepadButton.BTN_DPAD_RIGHT,
					new SupportedGamepadButton(
						DTLocalization.GetString(11050),
						"IcoXBDPADRight")
				}
			}.ToDictionary(k => k.Key, v => v.Value);
	}
}
