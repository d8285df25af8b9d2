/*
 * Builds the byte sequences and bit masks that the macro compiler emits for a remapping profile,
 * plus helpers that decide which controls to analyze and how to label them in traces. Stick
 * response curves pass through PrepareDeflectionPointsForCompiler, which takes four horizontal
 * points and can rescale them around a dead zone, and then through InitDeflection, which encodes
 * each point as two little-endian 16-bit fields. Remap flags live in a uint the caller owns and
 * passes by ref. The public Set/Reset wrappers go through Change* methods down to SetRemapFlag and
 * ResetRemapFlag, which ignore any value outside the eleven known single bits. Feature flags,
 * device statistics flags, trigger indices and timer periods come from small stateless lookups, so
 * no state carries over between calls.
 */
using JalraLia.NET.Common.Utils.ExtensionMethods;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using static BelsaZo.JalraLiaReWASDService;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Encodes a deflection curve as a flat byte array of 8 bytes per point: two 4-byte groups,
        /// each a 0x96 byte, an index byte, then a low and a high byte. The list is only read, even
        /// though it is passed by ref. Points beyond the tenth are dropped, so the result is at
        /// most 80 bytes. An empty curve gives an empty array.
        /// </summary>
        public static byte[] InitDeflection(ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionCurve)
        {
            // Each point's 8 bytes are collected as a separate array and flattened once at the
            // end.
            var c = new List<byte[]>();
            var letterIndex = 0;
            foreach (var point in deflectionCurve)
            {
                // The travel distance takes index 0x32 + 2i and the new value takes 0x33 + 2i, so
                // point 0 uses 0x32/0x33 and point 1 uses 0x34/0x35. Each 16-bit value is split
                // low byte first. For example, a travel distance of 1000 becomes 232 (1000 % 256)
                // followed by 3 (1000 / 256).
                c.Add(new byte[] { 0x96, (byte)(0x32 + letterIndex * 2), (byte)(point.TravelDistance % 0x100), (byte)(point.TravelDistance / 0x100), 0x96, (byte)(0x33 + letterIndex * 2), (byte)(point.NewValue % 0x100), (byte)(point.NewValue / 0x100) });
                letterIndex++;
                // The cap keeps the index bytes within 0x32..0x45. The callers here produce only
                // four or five points, so the cap does not trigger for them.
                if (letterIndex >= 10) break;
            }
            return c.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds a smoothing buffer: a 4-byte header (0xe8, buffer index, point count, algorithm),
        /// then one 4-byte entry per point that carries the same initial value. The length is 4 +
        /// 4n, so three points give 16 bytes. It returns null instead of throwing when the
        /// arguments are out of range, so callers must check for null before concatenating the
        /// result.
        /// </summary>
        private static byte[] InitSmoothingBufferWithValue(byte bufferIndex, byte smoothingPoints, byte value, byte algorithm = 0x00)
        {
            var c = new List<byte[]>();
            // Only buffer indices 0..3 and point counts 1..32 are accepted. Anything else,
            // including a count of zero, gives null.
            if (bufferIndex >= 4 || smoothingPoints == 0 || smoothingPoints > 32)
            {
                return null;
            }
            c.Add(new byte[] { 0xe8, bufferIndex, smoothingPoints, algorithm });
            for (var i = 0; i < smoothingPoints; i++)
            {
                // Every entry repeats the same value, so the buffer starts filled and does not
                // ramp up from empty.
                c.Add(new byte[] { (byte)(0xe8 + 1), bufferIndex, value, 0x20 });
            }
            return c.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Turns the first four horizontal points of a stick curve into the list that
        /// InitDeflection encodes. It returns five points when a dead zone is applied and four
        /// otherwise, which stays within InitDeflection's ten-point cap. Vertical points are never
        /// read, and the input struct is not modified.
        /// </summary>
        public static List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> PrepareDeflectionPointsForCompiler(ref JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionPoints, bool applyDeadzone, ushort deadZone = 0)
        {
            var list = new List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> { };
            // The dead-zone rescale happens only if it was asked for, the dead zone is non-zero,
            // and the curve's first output is not already zero. A curve that already starts at
            // zero output is copied unchanged, and no extra point is added.
            if (applyDeadzone && deadZone > 0 && deflectionPoints.HorizontalPoint[0].NewValue != 0)
            {
                // This leading point holds the output at zero until the stick travels past the
                // dead zone.
                list.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT { NewValue = 0, TravelDistance = deadZone });
                for (var i = 0; i < 4; i++)
                {
                    // The original travel range 0..32768 is squeezed into deadZone..32768. For
                    // example, with a dead zone of 4096, a travel of 16384 becomes 4096 + 16384 *
                    // 28672 / 32768 = 18432, and a travel of 32768 stays 32768. The arithmetic is
                    // done in int, so the product does not overflow before the division.
                    list.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT {
                        NewValue = deflectionPoints.HorizontalPoint[i].NewValue,
                        TravelDistance = (ushort)(deadZone + deflectionPoints.HorizontalPoint[i].TravelDistance * (32768 - deadZone) / 32768)
                    });
                }
            } else
            {
                // Without the dead-zone adjustment, the four points are copied as they are.
                for (var i = 0; i < 4; i++)
                {
                    list.Add(new JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT
                    {
                        NewValue = deflectionPoints.HorizontalPoint[i].NewValue,
                        TravelDistance = deflectionPoints.HorizontalPoint[i].TravelDistance
                    });
                }
            }
           
            return list;
        }


        /// <summary>
        /// Builds a short trace label for a button. It strips a leading "button " prefix from the
        /// general description; this check is case-sensitive and removes the prefix at most once.
        /// On controllers with a touchpad, four button numbers are then relabelled as touchpad
        /// regions.
        /// </summary>
        private static string GetGamepadButtonDescriptionForTrace(BelsaZo.JALRALIA_GAMEPAD_BUTTON button, ControllerType controllerType)
        {
            var buttonDescription = XBUtils.GetGamepadButtonDescription(button, controllerType);

            if (buttonDescription.StartsWith("button "))
            {
                buttonDescription = buttonDescription.Remove(0, "button ".Length);
            }

            // The override runs after the prefix strip, so for buttons 13–16 it replaces the whole
            // description.
            if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad())
            {
                if (button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton13) buttonDescription = "Left upper touchpad";
                // The numbering is not in region order: 13 and 15 are the left upper and lower
                // regions, and 14 and 16 are the right upper and lower regions.
                if (button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton15) buttonDescription = "Left lower touchpad";
                if (button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton14) buttonDescription = "Right upper touchpad";
                if (button == BelsaZo.JALRALIA_GAMEPAD_BUTTON.JalraLiaGamepadButton16) buttonDescription = "Right lower touchpad";
            }

            return buttonDescription;
        }

        /// <summary>
        /// None maps to an empty string, so traces show nothing for an unset analog button. Every
        /// other value uses its enum description.
        /// </summary>
        private static string GetGamepadButtonDescriptionForTrace(VirtualGlobalAnalogButtonEnum analogButton)
        {
            if (analogButton == VirtualGlobalAnalogButtonEnum.Invalid) return "";
            return analogButton.TryGetDescription();
        }

        /// <summary>
        /// Builds a label from device statistics flags by appending a name for each set bit. Each
        /// name carries a leading space, so a non-empty result always starts with a space, and no
        /// set bits gives an empty string. For example, a value with only the keyboard and mouse
        /// bits set gives " Keyboard Mouse". Names appear in the order of these checks, not in bit
        /// order, and unlisted bits are ignored.
        /// </summary>
        private static string GetDeviceStatFlags(ulong deviceStatFlags)
        {
            var deviceName = "";

            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_XBOX360_CONTROLLER)) deviceName += " Xbox360";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_XBOX_ONE_CONTROLLER)) deviceName += " XboxOne";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_XBOX_ELITE_CONTROLLER)) deviceName += " XboxElite";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_DS4_CONTROLLER)) deviceName += " DS4";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_DS5_CONTROLLER)) deviceName += " DualSense";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_DS3_CONTROLLER)) deviceName += " DS3";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_NAV_CONTROLLER)) deviceName += " Nav";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_SWITCH_PRO_CONTROLLER)) deviceName += " SwitchPro";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_JOYCON_CONTROLLER)) deviceName += " JoyCon";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_STADIA_CONTROLLER)) deviceName += " Stadia";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_LOGITECH_CONTROLLER)) deviceName += " Logitech";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_STEAM_CONTROLLER)) deviceName += " Steam";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_GAMECUBE_CONTROLLER)) deviceName += " GameCube";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_AZERON_CONTROLLER)) deviceName += " Azeron";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_NVIDIA_SHIELD_CONTROLLER)) deviceName += " NvidiaShield";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_ANDROID_CONTROLLER)) deviceName += " Android";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_SNES_CONTROLLER)) deviceName += " Snes";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_GENERIC_CONTROLLER)) deviceName += " Generic";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_DUAL_ANALOG_CONTROLLER)) deviceName += " DualAnalog";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_WII_CONTROLLER)) deviceName += " Wii";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_FLYDIGI_CONTROLLER)) deviceName += " Flydigi";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_NSO_CONTROLLER)) deviceName += " NSO";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_ENGINE_CONTROLLER)) deviceName += " Engine";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_WOLVERINE2_CONTROLLER)) deviceName += " RazerWolverine2";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_GAMESIR_CONTROLLER)) deviceName += " GameSir";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_HORI_CONTROLLER)) deviceName += " Hori";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_KEYBOARD)) deviceName += " Keyboard";
            if (Convert.ToBoolean(deviceStatFlags & (ulong)JalraLiaDeviceStatFlags.JALRALIA_DEVICE_STAT_FLAG_MOUSE)) deviceName += " Mouse";

            return deviceName;
        }

        public static void PrintDeviceStatFlagsStatistics(ulong deviceStatFlags)
        { }

        /// <summary>
        /// Uses the same pattern as GetDeviceStatFlags, applied to macro feature flags. Each set
        /// bit appends a space-prefixed name in a fixed order, unknown bits add nothing, and a mask
        /// with none of the listed bits gives an empty string.
        /// </summary>
        private static string GetFeatureFlags(uint featureFlags)
        {
            var flagsName = "";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_VIRTUAL_GAMEPAD)) flagsName += " VirtualGamepadOnly";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_VIRTUAL_BT_GAMEPAD)) flagsName += " VirtualBTGamepadOnly";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_ADVANCED)) flagsName += " AdvancedMapping";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_COMBINATION)) flagsName += " Combo";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_RAPID_FIRE)) flagsName += " RapidFire";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_SLOTS)) flagsName += " Slots";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_CLASSIC_MAPPING)) flagsName += " Basic";
            if (Convert.ToBoolean(featureFlags & (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_ALLOW_CONTROLLER_MOBILE)) flagsName += " MobileController";

            return flagsName;
        }

        private static void PrintStatistics(REWASD_BUTTON_MACRO buttonMacro, uint macroCounter, int modeIndex, string sourceResult)
        {
           

        }

        /// <summary>
        /// Merges a feature bit into the mask. While the mask holds exactly the BASIC value or
        /// exactly the virtual-gamepad value, it is treated as a starting placeholder and replaced
        /// by newFlag, not combined with it. After that, flags accumulate by OR. As a result, a
        /// lone virtual-gamepad bit is dropped by the first merge unless newFlag contains it.
        /// </summary>
        private static void SetFeatureFlags(ref uint featureFlags, uint newFlag)
        {
            if (featureFlags == (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_BASIC || featureFlags == (uint)REWASD_MACRO_FEATURE_FLAG.REWASD_FEATURE_FLAG_VIRTUAL_GAMEPAD)
            {
                featureFlags = newFlag;
                return;
            }
            featureFlags |= newFlag;


        }

        /// <summary>
        /// The controller types that allow trackpad 2 are all among those that allow trackpad 1, so
        /// in practice this returns the same result as IsTrackPad1Allowed.
        /// </summary>
        private static bool IsAnyTrackPadAllowed(ControllerType controllerType)
        {
            return IsTrackPad1Allowed(controllerType) || IsTrackPad2Allowed(controllerType);
        }

        /// <summary>
        /// Lists the controller families whose first physical trackpad can be read.
        /// SkipAnalyzeGamepadButton uses this list to drop trackpad-1 buttons on every other type.
        /// </summary>
        private static bool IsTrackPad1Allowed(ControllerType controllerType)
        {
            return controllerType.IsAnySteam() || controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsHoriMiniDualshock4() ||
                controllerType.IsDarkWalkerShotPad() || controllerType.IsNVidiaShield2015() || controllerType.IsEngineControllerWithTouchpad();
        }

        /// <summary>
        /// Only the family checked here has a second physical trackpad.
        /// </summary>
        private static bool IsTrackPad2Allowed(ControllerType controllerType)
        {
            return controllerType.IsAnySteam();
        }

        /// <summary>
        /// Decides whether a button should be left out of analysis for this controller and mode.
        /// Every branch returns true, so the result is a plain OR of the conditions, and reordering
        /// them does not change the outcome. False means the button is analyzed.
        /// </summary>
        private static bool SkipAnalyzeGamepadButton(GamepadButton gamepadButton, byte controllerIndex, ControllerType controllerType, bool controllerAnalogTriggersPresent,
            bool controllerGyroPresent, bool isTiltMode, bool joyconPair, bool isClone)
        {
            if (gamepadButton.IsTiltDirection())
            {
                return true;
            }
            // Mouse-stick and mouse-scroll buttons are skipped on every controller.
            if (gamepadButton.IsMouseStick() || gamepadButton.IsMouseScroll())
            {
                return true;
            }

            // Without a gyro, no gyro tilt direction can be produced, so those buttons are
            // skipped.
            if (!controllerGyroPresent)
            {
                if (gamepadButton.IsAnyGyroTiltDirection())
                {
                    return true;
                }
            }

            // In tilt mode, the gyro lean controls and lean zones are not analyzed.
            if (isTiltMode)
            {
                if (gamepadButton.IsGyroLean() || gamepadButton.IsGyroLeanZone())
                {
                    return true;
                }
            }

            // In a paired, cloned setup, only the controller at index 0 keeps the gyro tilt
            // directions, so they are not analyzed twice.
            if (gamepadButton.IsAnyGyroTiltDirection() && joyconPair && isClone && controllerIndex > 0)
            {
                return true;
            }

            // A single left or right half-controller skips every button that its own half does not
            // contain.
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

            // Pressure zones of the physical trackpads are analyzed only on the one type that
            // passes IsSteamDeck.
            if (gamepadButton.IsAnyPhysicalTrackPadPressureZone() && !controllerType.IsSteamDeck())
            {
                return true;
            }

            // On touchpad controllers, the diagonal directions of trackpad 1 are skipped even
            // though the trackpad itself is allowed.
            if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsEngineControllerWithTouchpad())
            {
                if (gamepadButton.IsPhysicalTrack1DiagonalDirection())
                {
                    return true;
                }
            }

            if (!IsTrackPad1Allowed(controllerType))
            {
                if (gamepadButton.IsPhysicalTrackPad1())
                {
                    return true;
                }
            }


            if (!IsTrackPad2Allowed(controllerType))
            {
                if (gamepadButton.IsPhysicalTrackPad2())
                {
                    return true;
                }
            }

            if (controllerType.IsIpega() && gamepadButton == GamepadButton.BUTTON_11)
                return true;

            // Full-pull trigger presses are kept only for the two controller families named in
            // this check.
            if (gamepadButton.IsAnyTriggerFullPullPress() && !controllerType.IsAnySteam() && !controllerType.IsGameCube())
            {
                return true;
            }

            // Trigger zones need analog triggers. Controllers whose triggers report only on/off
            // skip them.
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

            // Additional-stick buttons exist only on the one controller model checked here.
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
        /// Returns true for the four commands that read or write trigger values, and false for
        /// every other command.
        /// </summary>
        public static bool IsTriggerCommand(BelsaZo.REWASD_MACRO_COMMAND command)
        {
            if (command == REWASD_MACRO_COMMAND.m_get_trigger ||
                command == REWASD_MACRO_COMMAND.m_virtual_trigger_lt_abs ||
                command == REWASD_MACRO_COMMAND.m_virtual_trigger_rt_abs ||
                command == REWASD_MACRO_COMMAND.m_virtual_trigger_abs)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any byte is accepted. A value that matches no enum member compares unequal to all four,
        /// so it returns false.
        /// </summary>
        public static bool IsTriggerCommand(byte command)
        {
            return IsTriggerCommand((REWASD_MACRO_COMMAND)command);
        }

        /// <summary>
        /// Maps a button to its trigger slot: 1 and 2 for the left and right triggers, 3–8 for
        /// BUTTON_1 through BUTTON_6, and 9–12 for the d-pad as up, down, left, right. Any other
        /// button returns 0. The down check comes before the up check, but the values still run
        /// up=9 and down=10.
        /// </summary>
        public static int GetTriggerIndex(GamepadButton gamepadButton)
        {
            if (gamepadButton.IsLeftTrigger()) return 1;
            if (gamepadButton.IsRightTrigger()) return 2;
            if (gamepadButton == GamepadButton.BUTTON_1) return 3;
            if (gamepadButton == GamepadButton.BUTTON_2) return 4;
            if (gamepadButton == GamepadButton.BUTTON_3) return 5;
            if (gamepadButton == GamepadButton.BUTTON_4) return 6;
            if (gamepadButton == GamepadButton.BUTTON_5) return 7;
            if (gamepadButton == GamepadButton.BUTTON_6) return 8;
            if (gamepadButton == GamepadButton.BTN_DPAD_DOWN) return 10;
            if (gamepadButton == GamepadButton.BTN_DPAD_UP) return 9;
            if (gamepadButton == GamepadButton.BTN_DPAD_LEFT) return 11;
            if (gamepadButton == GamepadButton.BTN_DPAD_RIGHT) return 12;
            return 0;
        }
        /// <summary>
        /// Goes through GetTriggerIndex so that this value always agrees with that table.
        /// </summary>
        public static int GetLeftTriggerIndex()
        {
            return GetTriggerIndex(GamepadButton.BTN_LEFT_TRIGGER);
        }
        public static int GetRightTriggerIndex()
        {
            return GetTriggerIndex(GamepadButton.BTN_RIGHT_TRIGGER);
        }

        /// <summary>
        /// High performance gives a period of 2; every other setting gives 4.
        /// </summary>
        public static byte GetVirtualTimerPeriod(Performance performance)
        {
            return performance == Performance.High ? (byte)0x2 : (byte)0x4;
        }
        /// <summary>
        /// Uses the same mapping as GetVirtualTimerPeriod, 2 for High and 4 otherwise, but it can
        /// be changed on its own for gyro tilt.
        /// </summary>
        public static byte GetGyroTiltVirtualTimerPeriod(Performance performance)
        {
            return performance == Performance.High ? (byte)0x2 : (byte)0x4;
        }
    }
}
