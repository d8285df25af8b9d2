/*
 * Describes a touchpad device for the remapping tool by overriding SupportedGamepad's identity,
 * artwork and button map. Buttons lists gesture inputs (taps, zooms, one- and two-finger swipes),
 * the physical trackpad's directions, click and tap, and four virtual touchpad directions. It then
 * appends Gyro's motion entries and copies them all into a new dictionary. Unlike the control pad,
 * this class hides the back view and does not override IsBackSideButton, so back-side checks use
 * the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
	/// <summary>
	/// Holds no fields; each override returns a constant or a freshly built object.
	/// </summary>
	internal class EngineController_Touchpad : SupportedGamepad
	{
		/// <summary>
		/// A raw cast from an integer, one lower than the control pad's. It is what tells the two
		/// classes apart, since ServiceControllerType is the same for both.
		/// </summary>
		public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType
		{
			get
			{
				return (reWASDProtocol.Infrastructure.Enums.ControllerType)501;
			}
		}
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
				return "MiniEngineControllerTouchpad";
			}
		}
		/// <summary>
		/// Returns null, so no IconBT artwork is supplied.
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
				return "EngineControllerTouchpad";
			}
		}

		/// <summary>
		/// Always false here, so the device reports no back side to show.
		/// </summary>
		public override bool IsBackVisible
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Rebuilt on every read with new button objects and a new Gyro, so changes to the returned
		/// dictionary are lost on the next read.
		/// </summary>
		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			get
			{
				// Only the four trackpad direction entries pass a RealButton, each wrapping the
				// same GamepadButton it is keyed under; the others pass null. The virtual touchpad
				// entries also pass a null label, so anything that shows labels must cope with
				// null. The fourth constructor argument is true for the gesture and virtual
				// entries and false for the trackpad ones.
				IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>> arg = (new Dictionary<GamepadButton, SupportedGamepadButton>
				{
					{
						GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
						new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
						new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
						new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
						new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_TRACKPAD_1_UP,
						new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoECTBtnTouchLeftTop", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_UP), true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_DOWN,
						new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoECTBtnTouchRightBottom", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_DOWN), true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_LEFT,
						new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoECTBtnTouchLeftBottom", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_LEFT), true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_RIGHT,
						new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoECTBtnTouchRightTop", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_RIGHT), true))
					},
					{
						GamepadButton.BTN_TRACKPAD_1_CLICK,
						new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoECTBtnTouchClick", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_TRACKPAD_1_TAP,
						new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoECTBtnTouchTap", null, false, null)
						{

						}
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
						new SupportedGamepadButton(null, "DS4TouchPadUp", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
						new SupportedGamepadButton(null, "DS4TouchPadDown", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
						new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true, null)
						{

						}
					},
					{
						GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
						new SupportedGamepadButton(null, "DS4TouchPadRight", null, true, null)
						{

						}
					}
				}).Union(new Gyro().Buttons);
				// Union keeps a Gyro pair whose key repeats one above unless the whole pair
				// compares equal. ToDictionary then throws ArgumentException on that repeated key,
				// so the two key sets must not overlap.
				return arg.ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
			}
		}
	}
}
