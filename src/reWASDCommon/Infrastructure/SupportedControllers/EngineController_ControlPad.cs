/*
 * Registers a control-pad device with the remapping tool by overriding SupportedGamepad's
 * identity, artwork and button map. The Buttons getter builds thirty numbered buttons and two
 * sliders, each slider also split into low, medium and high zones. It then appends the
 * motion-sensor entries from Gyro and copies everything into a new dictionary. IsBackSideButton
 * decides from the integer value of a GamepadButton alone, so it depends on the enum's numbering,
 * not on which entries Buttons lists. Every property is computed on each read, and no state is
 * shared between members.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Base.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Holds no fields; all behaviour comes from overriding SupportedGamepad members, each
	/// returning a constant or a freshly built object.
	/// </summary>
	internal class EngineController_ControlPad : SupportedGamepad
	{
		/// <summary>
		/// Given as a cast from a plain integer rather than a named enum member, so changing the
		/// number changes which device type this class reports; the touchpad class reports the next
		/// lower value.
		/// </summary>
		public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType
		{
			get
			{
				return (reWASDProtocol.Infrastructure.Enums.ControllerType)502;
			}
		}
		/// <summary>
		/// Same constant as the touchpad class, so this value alone does not tell the two devices
		/// apart; ControllerType does.
		/// </summary>
		public override uint ServiceControllerType
		{
			get
			{
				return 268435455u;
			}
		}
		public override string Icon
		{
			get
			{
				return "MiniEngineControllerControlPad";
			}
		}
		/// <summary>
		/// Null means no IconBT artwork is supplied for this device, so callers reading it must
		/// handle null.
		/// </summary>
		public override string IconBT
		{
			get
			{
				return null;
			}
		}
		public override string Image
		{
			get
			{
				return "EngineControllerControlPad";
			}
		}
		/// <summary>
		/// A new dictionary, with new button objects and a new Gyro, is built on every read, so
		/// edits a caller makes to the result are not kept and each read costs a full rebuild.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			get
			{
				// Labels 27 to 30 are stored under the four paddle keys rather than under further
				// BUTTON_ keys, so lookups must use the paddle names. Each slider appears once as
				// a whole (L2, R2) and again as three zone entries. Only the zone entries have a
				// zone image and a localized label.
				IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>> arg = (new Dictionary<GamepadButton, SupportedGamepadButton>
				{
					{
						GamepadButton.BUTTON_1,
						new SupportedGamepadButton("1", "IcoECCPBtnButton1", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_2,
						new SupportedGamepadButton("2", "IcoECCPBtnButton2", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_3,
						new SupportedGamepadButton("3", "IcoECCPBtnButton3", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_4,
						new SupportedGamepadButton("4", "IcoECCPBtnButton4", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_5,
						new SupportedGamepadButton("5", "IcoECCPBtnButton5", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_6,
						new SupportedGamepadButton("6", "IcoECCPBtnButton6", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_7,
						new SupportedGamepadButton("7", "IcoECCPBtnButton7", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_8,
						new SupportedGamepadButton("8", "IcoECCPBtnButton8", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_9,
						new SupportedGamepadButton("9", "IcoECCPBtnButton9", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_10,
						new SupportedGamepadButton("10", "IcoECCPBtnButton10", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_11,
						new SupportedGamepadButton("11", "IcoECCPBtnButton11", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_12,
						new SupportedGamepadButton("12", "IcoECCPBtnButton12", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_13,
						new SupportedGamepadButton("13", "IcoECCPBtnButton13", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_14,
						new SupportedGamepadButton("14", "IcoECCPBtnButton14", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_15,
						new SupportedGamepadButton("15", "IcoECCPBtnButton15", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_16,
						new SupportedGamepadButton("16", "IcoECCPBtnButton16", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_17,
						new SupportedGamepadButton("17", "IcoECCPBtnButton17", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_18,
						new SupportedGamepadButton("18", "IcoECCPBtnButton18", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_19,
						new SupportedGamepadButton("19", "IcoECCPBtnButton19", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_20,
						new SupportedGamepadButton("20", "IcoECCPBtnButton20", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_21,
						new SupportedGamepadButton("21", "IcoECCPBtnButton21", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_22,
						new SupportedGamepadButton("22", "IcoECCPBtnButton22", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_23,
						new SupportedGamepadButton("23", "IcoECCPBtnButton23", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_24,
						new SupportedGamepadButton("24", "IcoECCPBtnButton24", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_25,
						new SupportedGamepadButton("25", "IcoECCPBtnButton25", null, false, null)
						{

						}
					},
					{
						GamepadButton.BUTTON_26,
						new SupportedGamepadButton("26", "IcoECCPBtnButton26", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_UPPER_PADDLE,
						new SupportedGamepadButton("27", "IcoECCPBtnButton27", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_UPPER_PADDLE,
						new SupportedGamepadButton("28", "IcoECCPBtnButton28", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_LOWER_PADDLE,
						new SupportedGamepadButton("29", "IcoECCPBtnButton29", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_LOWER_PADDLE,
						new SupportedGamepadButton("30", "IcoECCPBtnButton30", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER,
						new SupportedGamepadButton("L2", "IcoECCPBtnSliderL", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER_LOW,
						new SupportedGamepadButton(DTLocalization.GetString(11698), "UriControlPadLLow", "UriZoneLowSliderL", false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER_MED,
						new SupportedGamepadButton(DTLocalization.GetString(11705), "UriControlPadLMed", "UriZoneMedSliderL", false, null)
						{

						}
					},
					{
						GamepadButton.BTN_LEFT_TRIGGER_HIGH,
						new SupportedGamepadButton(DTLocalization.GetString(11712), "UriControlPadLHigh", "UriZoneHighSliderL", false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER,
						new SupportedGamepadButton("R2", "IcoECCPBtnSliderR", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER_LOW,
						new SupportedGamepadButton(DTLocalization.GetString(11700), "UriControlPadRLow", "UriZoneLowSliderR", false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER_MED,
						new SupportedGamepadButton(DTLocalization.GetString(11707), "UriControlPadRMed", "UriZoneMedSliderR", false, null)
						{

						}
					},
					{
						GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
						new SupportedGamepadButton(DTLocalization.GetString(11714), "UriControlPadRHigh", "UriZoneHighSliderR", false, null)
						{

						}
					}
				}).Union(new Gyro().Buttons);
				// Union drops a Gyro pair only if the whole pair equals one already present. If a
				// Gyro key repeats a key above with a different value, both pairs pass through and
				// ToDictionary throws ArgumentException, so Gyro's keys must stay disjoint from
				// this list.
				return arg.ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
			}
		}
		/// <summary>
		/// Decides purely from the enum's numeric value, independent of the Buttons map.
		/// </summary>
		public override bool IsBackSideButton(GamepadButton button)
		{
			int value = (int)button;
			// Two inclusive ranges: a value of 20 falls in the first and returns true, 27 and 28
			// fall in the gap and return false, and 33 lies past both and returns false.
			// Renumbering GamepadButton changes which buttons count as back-side.
			return (value >= 16 && value <= 26) || (value >= 29 && value <= 32);
		}
	}
}
