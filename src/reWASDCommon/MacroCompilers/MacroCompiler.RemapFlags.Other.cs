/*
 * Helpers for the profile compiler: stick deflection curves are rebuilt with an optional dead
 * zone, button and flag values are turned into trace text, feature flags are merged, gamepad
 * buttons a controller type lacks are filtered out, trigger commands and indexes are looked up,
 * and the hidden and exclusive controller masks are set. Most methods are pure lookups on their
 * arguments. FillHiddenControllersMask alone writes to shared state, the profile passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{
		/// <summary>
		/// Only HorizontalPoint is read. With a dead zone it returns five points: first a point of
		/// value 0 at deadZone, then the four points with their travel compressed into
		/// deadZone..32768. Otherwise it returns the four points as they are.
		/// </summary>
		public static List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareDeflectionPointsForCompiler(ref BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionPoints, bool applyDeadzone, ushort deadZone)
		{
			List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> list = new List<BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT>();
			// The dead zone is inserted only when the first point's output is non-zero.
			if (applyDeadzone && deadZone > 0 && deflectionPoints.HorizontalPoint[0].NewValue != 0)
			{
				list.Add(new BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
				{
					NewValue = 0,
					TravelDistance = deadZone
				});
				// Travel t maps to deadZone + t*(32768-deadZone)/32768 in int arithmetic,
				// truncated. For example, deadZone 3277 and t 16384 give 3277 + 14745 = 18022, t 0
				// gives 3277, and t 32768 stays 32768.
				for (int i = 0; i < 4; i++)
				{
					list.Add(new BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
					{
						NewValue = deflectionPoints.HorizontalPoint[i].NewValue,
						TravelDistance = (ushort)(deadZone + deflectionPoints.HorizontalPoint[i].TravelDistance * (32768 - deadZone) / 32768)
					});
				}
			}
			else
			{
				for (int j = 0; j < 4; j++)
				{
					list.Add(new BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
					{
						NewValue = deflectionPoints.HorizontalPoint[j].NewValue,
						TravelDistance = deflectionPoints.HorizontalPoint[j].TravelDistance
					});
				}
			}
			return list;
		}

		/// <summary>
		/// Builds a short button name for trace lines. The "button " prefix is dropped. On
		/// Sony-touchpad and Engine touchpad controllers, buttons 13 to 16 get touchpad quadrant
		/// names instead.
		/// </summary>
		private static string GetGamepadButtonDescriptionForTrace(BelsaZo.JALRALIA_GAMEPAD_BUTTON button, ControllerTypeEnum controllerType)
		{
			string text = XBUtils.GetGamepadButtonDescription(button, controllerType);
			if (text.StartsWith("button "))
			{
				text = text.Remove(0, "button ".Length);
			}
			// Button 13 is left upper, 14 right upper, 15 left lower and 16 right lower, so the
			// checks are not in numeric order.
			if ((controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton13)
			{
				text = "Left upper touchpad";
			}
			if ((controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton15)
			{
				text = "Left lower touchpad";
			}
			if ((controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton14)
			{
				text = "Right upper touchpad";
			}
			if ((controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton16)
			{
				text = "Right lower touchpad";
			}
			return text;
		}

		/// <summary>
		/// Returns an empty string for VIRTUAL_GLOBAL_ANALOG_NONE; any other value gives the enum's
		/// description text.
		/// </summary>
		private static string GetGamepadButtonDescriptionForTrace(VirtualGlobalAnalogButtonEnum analogButton)
		{
			if (analogButton == VirtualGlobalAnalogButtonEnum.VIRTUAL_GLOBAL_ANALOG_NONE)
			{
				return "";
			}
			return (analogButton as Enum).TryGetDescription();
		}

		/// <summary>
		/// Each set bit appends one space-prefixed name, so 0x18 gives " Xbox360 XboxOne" and 0
		/// gives "". The names follow the order of the checks, not the order of the bits; Keyboard
		/// (2) and Mouse (1) come last.
		/// </summary>
		private static string GetDeviceStatFlags(ulong deviceStatFlags)
		{
			string text = "";
			if (Convert.ToBoolean(deviceStatFlags & 0x10))
			{
				text += " Xbox360";
			}
			if (Convert.ToBoolean(deviceStatFlags & 8uL))
			{
				text += " XboxOne";
			}
			if (Convert.ToBoolean(deviceStatFlags & 4u))
			{
				text += " XboxElite";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x20))
			{
				text += " DS4";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x8000))
			{
				text += " DualSense";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x40))
			{
				text += " DS3";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x80))
			{
				text += " Nav";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x200))
			{
				text += " SwitchPro";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x100))
			{
				text += " JoyCon";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x400))
			{
				text += " Stadia";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x800))
			{
				text += " Logitech";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x1000))
			{
				text += " Steam";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x2000))
			{
				text += " GameCube";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x4000))
			{
				text += " Azeron";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x10000))
			{
				text += " NvidiaShield";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x20000))
			{
				text += " Android";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x40000))
			{
				text += " Snes";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x80000))
			{
				text += " Generic";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x100000))
			{
				text += " DualAnalog";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x200000))
			{
				text += " Wii";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x400000))
			{
				text += " Flydigi";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x800000))
			{
				text += " NSO";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x1000000))
			{
				text += " Engine";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x2000000))
			{
				text += " RazerWolverine2";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x4000000))
			{
				text += " GameSir";
			}
			if (Convert.ToBoolean(deviceStatFlags & 0x8000000))
			{
				text += " Hori";
			}
			if (Convert.ToBoolean(deviceStatFlags & 2uL))
			{
				text += " Keyboard";
			}
			if (Convert.ToBoolean(deviceStatFlags & 1uL))
			{
				text += " Mouse";
			}
			return text;
		}

		public static void PrintDeviceStatFlagsStatistics(ulong deviceStatFlags)
		{
		}

		/// <summary>
		/// Works the same way for feature flags. Because 0x40 is tested before 0x20, " Slots" comes
		/// before " Basic" in the text.
		/// </summary>
		private static string GetFeatureFlags(uint featureFlags)
		{
			string text = "";
			if (Convert.ToBoolean(featureFlags & 1))
			{
				text += " VirtualGamepadOnly";
			}
			if (Convert.ToBoolean(featureFlags & 2u))
			{
				text += " VirtualBTGamepadOnly";
			}
			if (Convert.ToBoolean(featureFlags & 4u))
			{
				text += " AdvancedMapping";
			}
			if (Convert.ToBoolean(featureFlags & 8u))
			{
				text += " Combo";
			}
			if (Convert.ToBoolean(featureFlags & 0x10))
			{
				text += " RapidFire";
			}
			if (Convert.ToBoolean(featureFlags & 0x40))
			{
				text += " Slots";
			}
			if (Convert.ToBoolean(featureFlags & 0x20))
			{
				text += " Basic";
			}
			if (Convert.ToBoolean(featureFlags & 0x80))
			{
				text += " MobileController";
			}
			return text;
		}

		private static void PrintStatistics(BelsaZo.REWASD_BUTTON_MACRO buttonMacro, uint macroCounter, int modeIndex, string sourceResult)
		{
		}

		/// <summary>
		/// A value of exactly 32 (Basic) or 1 (VirtualGamepadOnly) is replaced by the new flag, and
		/// any other value is ORed with it. For example, 32 then 8 gives 8, but 8 then 16 gives 24,
		/// and 33 then 8 gives 41.
		/// </summary>
		private static void SetFeatureFlags(ref uint featureFlags, uint newFlag)
		{
			if (featureFlags == 32 || featureFlags == 1)
			{
				featureFlags = newFlag;
			}
			else
			{
				featureFlags |= newFlag;
			}
		}

		private static bool IsAnyTrackPadAllowed(ControllerTypeEnum controllerType)
		{
			if (!IsTrackPad1Allowed(controllerType))
			{
				return IsTrackPad2Allowed(controllerType);
			}
			return true;
		}

		/// <summary>
		/// Touchpad 1 exists on any Steam controller, on Sony-touchpad pads, on the Hori mini
		/// DualShock 4, on the 2015 Shield and on Engine controllers with a touchpad.
		/// </summary>
		private static bool IsTrackPad1Allowed(ControllerTypeEnum controllerType)
		{
			if (!controllerType.IsAnySteam() && !controllerType.IsGamepadWithSonyTouchpad() && !controllerType.IsHoriMiniDualshock4() && !controllerType.IsNVidiaShield2015())
			{
				return controllerType.IsEngineControllerWithTouchpad();
			}
			return true;
		}

		/// <summary>
		/// Touchpad 2 exists only on Steam controllers.
		/// </summary>
		private static bool IsTrackPad2Allowed(ControllerTypeEnum controllerType)
		{
			return controllerType.IsAnySteam();
		}

		/// <summary>
		/// Returns true when the button should not be analyzed for this controller. The checks run
		/// in order and the first match returns. Tilt directions, mouse stick and mouse scroll are
		/// always skipped.
		/// </summary>
		private static bool SkipAnalyzeGamepadButton(GamepadButton gamepadButton, byte controllerIndex, ControllerTypeEnum controllerType, bool controllerAnalogTriggersPresent, bool controllerGyroPresent, bool isTiltMode, bool joyconPair, bool isClone)
		{
			if (gamepadButton.IsTiltDirection())
			{
				return true;
			}
			if (gamepadButton.IsMouseStick() || gamepadButton.IsMouseScroll())
			{
				return true;
			}
			if (!controllerGyroPresent && gamepadButton.IsAnyGyroTiltDirection())
			{
				return true;
			}
			if (isTiltMode && (gamepadButton.IsGyroLean() || gamepadButton.IsGyroLeanZone()))
			{
				return true;
			}
			// In a Joy-Con pair built as a clone, gyro tilt is analyzed only on controller index
			// 0.
			if (gamepadButton.IsAnyGyroTiltDirection() && joyconPair && isClone && controllerIndex > 0)
			{
				return true;
			}
			if (controllerType.IsNintendoSwitchJoyConL() && !gamepadButton.IsJoyConLeftContainsButton())
			{
				return true;
			}
			if (controllerType.IsNintendoSwitchJoyConR() && !gamepadButton.IsJoyConRightContainsButton())
			{
				return true;
			}
			if (controllerType.IsSteam() && gamepadButton.IsRightStick())
			{
				return true;
			}
			// Physical pressure zones are kept only on the Steam Deck.
			if (gamepadButton.IsAnyPhysicalTrackPadPressureZone() && !controllerType.IsSteamDeck())
			{
				return true;
			}
			if ((controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad()) && gamepadButton.IsPhysicalTrack1DiagonalDirection())
			{
				return true;
			}
			if (!IsTrackPad1Allowed(controllerType) && gamepadButton.IsPhysicalTrackPad1())
			{
				return true;
			}
			if (!IsTrackPad2Allowed(controllerType) && gamepadButton.IsPhysicalTrackPad2())
			{
				return true;
			}
			if (controllerType.IsIpega() && gamepadButton == GamepadButton.BUTTON_11)
			{
				return true;
			}
			// Full-pull trigger presses are kept only on Steam and GameCube controllers. Trigger
			// zones need analog triggers.
			if (gamepadButton.IsAnyTriggerFullPullPress() && !controllerType.IsAnySteam() && !controllerType.IsGameCube())
			{
				return true;
			}
			if (!controllerAnalogTriggersPresent && gamepadButton.IsAnyTriggerZone())
			{
				return true;
			}
			if (gamepadButton.IsDS3AnalogZone() && !controllerType.IsSonyDS3())
			{
				return true;
			}
			if (controllerType.IsSNES() && gamepadButton.IsAnyStickZone())
			{
				return true;
			}
			// An additional stick is kept only on the Flydigi Apex 2.
			if (gamepadButton.IsAdditionalStick() && !controllerType.IsFlydigiApex2())
			{
				return true;
			}
			if (controllerType.IsFlydigi() && gamepadButton.IsGyroTilt() && isTiltMode)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The unsigned subtraction matches exactly 92 and 93, because values below 92 wrap to
		/// large numbers. m_get_trigger and m_virtual_trigger_abs also count as trigger commands.
		/// </summary>
		public static bool IsTriggerCommand(BelsaZo.REWASD_MACRO_COMMAND command)
		{
			if ((uint)(command - 92) <= 1u || command == BelsaZo.REWASD_MACRO_COMMAND.m_get_trigger || command == BelsaZo.REWASD_MACRO_COMMAND.m_virtual_trigger_abs)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raw macro bytes are cast to the command enum and checked the same way.
		/// </summary>
		public static bool IsTriggerCommand(byte command)
		{
			return IsTriggerCommand((BelsaZo.REWASD_MACRO_COMMAND)command);
		}

		/// <summary>
		/// Left trigger is 1, right trigger 2, BUTTON_1 to BUTTON_6 are 3 to 8, then D-pad up,
		/// down, left and right are 9 to 12. Any other button gives 0.
		/// </summary>
		public static int GetTriggerIndex(GamepadButton gamepadButton)
		{
			if (gamepadButton.IsLeftTrigger())
			{
				return 1;
			}
			if (gamepadButton.IsRightTrigger())
			{
				return 2;
			}
			if (gamepadButton == GamepadButton.BUTTON_1)
			{
				return 3;
			}
			if (gamepadButton == GamepadButton.BUTTON_2)
			{
				return 4;
			}
			if (gamepadButton == GamepadButton.BUTTON_3)
			{
				return 5;
			}
			if (gamepadButton == GamepadButton.BUTTON_4)
			{
				return 6;
			}
			if (gamepadButton == GamepadButton.BUTTON_5)
			{
				return 7;
			}
			if (gamepadButton == GamepadButton.BUTTON_6)
			{
				return 8;
			}
			if (gamepadButton == GamepadButton.BTN_DPAD_DOWN)
			{
				return 10;
			}
			if (gamepadButton == GamepadButton.BTN_DPAD_UP)
			{
				return 9;
			}
			if (gamepadButton == GamepadButton.BTN_DPAD_LEFT)
			{
				return 11;
			}
			if (gamepadButton == GamepadButton.BTN_DPAD_RIGHT)
			{
				return 12;
			}
			return 0;
		}

		public static int GetLeftTriggerIndex()
		{
			return GetTriggerIndex(GamepadButton.BTN_LEFT_TRIGGER);
		}

		public static int GetRightTriggerIndex()
		{
			return GetTriggerIndex(GamepadButton.BTN_RIGHT_TRIGGER);
		}

		/// <summary>
		/// High performance gives 2 and any other setting gives 4. GetGyroTiltVirtualTimerPeriod
		/// returns the same values.
		/// </summary>
		public static byte GetVirtualTimerPeriod(Performance performance)
		{
			if (performance == Performance.High)
			{
				return 2;
			}
			return 4;
		}

		public static byte GetGyroTiltVirtualTimerPeriod(Performance performance)
		{
			if (performance == Performance.High)
			{
				return 2;
			}
			return 4;
		}

		/// <summary>
		/// Non-gamepads and Engine controllers leave both masks untouched. The controller's bit is
		/// 1 &lt;&lt; controllerIndex, so index 3 uses 0x0008.
		/// </summary>
		public static void FillHiddenControllersMask(ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile, ulong id, byte controllerIndex, ControllerTypeEnum controllerType, bool exclusiveHideXboxOrEliteGamepad, List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList = null, ulong authControllerId = 0uL)
		{
			if (!controllerType.IsGamepad() || controllerType.IsAnyEngineController())
			{
				return;
			}
			bool flag = false;
			// Exclusive mode needs all of these: a device list; either the exclusive flag or
			// authControllerId equal to id (with the default 0, an id of 0 also matches); an Xbox
			// One or Elite type on Windows 10 or later; and a list entry marked as that same type.
			if (simpleDeviceInfoList != null && (exclusiveHideXboxOrEliteGamepad || authControllerId == id) && (controllerType.IsXboxEliteOrOne() && UtilsNative.IsWindows10OrHigher()) && simpleDeviceInfoList.Exists((Tuple<ulong, SimpleDeviceInfo> pair) => pair != null && (controllerType == ControllerTypeEnum.WindowsXboxOneGamepad && pair.Item2.IsXboxOne == 1 || controllerType == ControllerTypeEnum.WindowsXboxOneElite && pair.Item2.IsXboxElite == 1)))
			{
				flag = true;
			}
			// Exclusive mode sets the exclusive bit and clears the hidden bit. Otherwise only the
			// hidden bit is set, and an exclusive bit already present is left as it is.
			if (flag)
			{
				controllerProfile.ExclusiveControllersMask |= (ushort)(1 << controllerIndex);
				if (Convert.ToBoolean(controllerProfile.HiddenControllersMask & (1 << controllerIndex)))
				{
					controllerProfile.HiddenControllersMask &= (ushort)(~(1 << controllerIndex));
				}
			}
			else
			{
				controllerProfile.HiddenControllersMask |= (ushort)(1 << controllerIndex);
			}
		}
	}
}
