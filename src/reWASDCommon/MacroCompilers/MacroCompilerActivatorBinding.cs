/*
 * Builds byte sequences for one activator binding and stores them in the shared
 * _activatorCompiled... fields. The two public methods compile either a stick or gyro tilt
 * direction mapped to a virtual gamepad direction, or a keyboard key with analog repeat enabled,
 * into press and release arrays. The private helpers each emit one operation as a leading byte
 * followed by operands, written low byte first. Both public methods clear all four compiled fields
 * before assigning the press and release arrays, so a true result replaces whatever this binding
 * held before.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using JalraLia.NET.Common;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using reWASDCommon.Infrastructure.Enums;
using Manatee.Json;
using XBEliteWPF.Utils;
using BelsaZo;
using System.Numerics;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class MacroCompilerActivatorBinding
        {
            #region Макросы
            // Макрос "Нажать(геймпад-направление)"
            // Также возвращает значение, которое указывает на то, что макрос был скомпилирован
            public bool CompileStickDirectionToVirtualDirection(ConfigDataAnalyzer configDataAnalyzer, ushort controllerIndexBitmask, bool isTiltMode, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool additionalStickNativeMode, byte modeIndex = 0)
            {
                // Returns false without touching any compiled field when the activator is not a
                // stick or gyro tilt direction, already has a macro sequence, or its mapped key is
                // not a virtual gamepad direction.
                if (!_activator.GamepadButton.IsAnyStickOrGyroTiltDirection() || _activator.MacroSequence.Count != 0 || !KeyScanCodeV2.IsMappedVirtualGamepadDirection(_activator.MappedKeyBytes))
                {
                    return false;
                }

                List<byte[]> prewOps = new List<byte[]>();
                List<byte[]> prewOps2 = new List<byte[]>();

                // All four cached outputs are cleared, so bytes from an earlier compile, such as a
                // one-key mapping or a reset-hold-jump-to-layer mapping, cannot remain next to the
                // new press and release macros.
                if (IsActivatorCompiledPressMacroBytesNotNull)
                {
                    _activatorCompiledPressMacroBytes = null;
                }

                if (IsActivatorCompiledReleaseMacroBytesNotNull)
                {
                    _activatorCompiledReleaseMacroBytes = null;
                }

                if (IsActivatorCompiledOneKeyMappingBytesNotNull)
                {
                    _activatorCompiledOneKeyMappingBytes = null;
                }

                if (IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                {
                    _activatorCompiledResetHoldJumpToLayerMappingBytes = null;
                }

                // The press compile receives the controller bitmask, the deflection point list and
                // the mode index, while the release compile receives neither. Only the press side
                // can add entries to deflectionPoints.
                var netByteData = CompileDirectionToVirtualDirectionPressBytes(configDataAnalyzer, controllerIndexBitmask, isTiltMode, (ushort)_activator.MappedKeyBytes, _activator.GamepadButton, ref deflectionPoints, additionalStickNativeMode, modeIndex);
                var netByteData2 = CompileDirectionToVirtualDirectionReleaseBytes(configDataAnalyzer, isTiltMode, (ushort)_activator.MappedKeyBytes, _activator.GamepadButton);

                // Only the press result is checked for null. If it is null, both lists stay empty,
                // both fields become empty arrays and the method still returns true.
                if (netByteData != null)
                {
                    prewOps.Add(netByteData);
                    prewOps2.Add(netByteData2);
                }

                // Flattening concatenates the list entries in order. With at most one entry each,
                // the fields are either empty or equal to the single compiled array.
                _activatorCompiledPressMacroBytes = prewOps.SelectMany(bytes => bytes).ToArray();
                _activatorCompiledReleaseMacroBytes = prewOps2.SelectMany(bytes => bytes).ToArray();
                return true;
            }

            // Макрос "Нажать (клавиатура)(Аналогово-виртуальная)"
            public bool CompileKeyboardAnalog(ushort controllerIndexBitmask, bool isTiltMode, KeyboardData keyboardData, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, byte modeIndex)
            {
                // Requires keyboard virtual repeat to be enabled, no macro sequence and a mapped
                // key that is a keyboard key. Otherwise the method returns false and leaves
                // existing compiled bytes untouched.
                if (keyboardData.VirtualKeyboardRepeatRate == Infrastructure.Enums.KeyboardRepeatType.Disabled || _activator.MacroSequence.Count != 0 || !KeyScanCodeV2.IsMappedKeyByteKeyboard(_activator.MappedKeyBytes))
                {
                    return false;
                }

                List<byte[]> prewOps = new List<byte[]>();
                List<byte[]> prewOps2 = new List<byte[]>();
                // The release side of this macro is always the fixed single byte 4, whatever key
                // is mapped.
                byte[] netByteData2 = new byte[1] { 4 };

                if (IsActivatorCompiledPressMacroBytesNotNull)
                {
                    _activatorCompiledPressMacroBytes = null;
                }

                if (IsActivatorCompiledReleaseMacroBytesNotNull)
                {
                    _activatorCompiledReleaseMacroBytes = null;
                }

                if (IsActivatorCompiledOneKeyMappingBytesNotNull)
                {
                    _activatorCompiledOneKeyMappingBytes = null;
                }

                if (IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                {
                    _activatorCompiledResetHoldJumpToLayerMappingBytes = null;
                }

                // Casting MappedKeyBytes to byte keeps only its low 8 bits as the key operand.
                var netByteData = MacroCompilerVirtualKeyboard.CompileVirtualKeyboardAnalogBytes(controllerIndexBitmask, isTiltMode, keyboardData, (byte)_activator.MappedKeyBytes, _activator.GamepadButton, ref deflectionPoints, modeIndex);

                // A null analog result leaves both fields as empty arrays, yet the method still
                // returns true.
                if (netByteData != null)
                {
                    prewOps.Add(netByteData);
                    prewOps2.Add(netByteData2);
                }

                _activatorCompiledPressMacroBytes = prewOps.SelectMany(bytes => bytes).ToArray();
                _activatorCompiledReleaseMacroBytes = prewOps2.SelectMany(bytes => bytes).ToArray();
                return true;
            }
            #endregion

            #region Данные и проверки
            /// <summary>
            /// Enumerable.Min on an empty dictionary throws InvalidOperationException, so callers
            /// must pass at least one entry.
            /// </summary>
            private uint GetMinKeyTiming(ref Dictionary<KeyScanCodeV2, uint> keyDict) => keyDict.Min(b => b.Value);

            private uint GetMinNonZeroKeyTiming(ref Dictionary<KeyScanCodeV2, uint> keyDict)
            {
                // FirstOrDefault on a sequence of KeyValuePair returns a default pair with a null
                // Key when nothing matches. A null key therefore means every timing is zero.
                var any = keyDict.Where(b => b.Value != 0).FirstOrDefault().Key;

                // Zero is returned instead of calling Min, which would throw on the empty filtered
                // set. For example, {A:0, B:30, C:10} gives 10, and all zeros give 0.
                if (any == null)
                {
                    return 0;
                }

                return keyDict.Where(b => b.Value != 0).Min(b => b.Value);
            }

            // Вернет true если значение не может быть сконвертировано в 2 байта
            private bool IsLongValue(uint value) => value > 65535;
            #endregion

            #region Pause
            /// <summary>
            /// Null or zero duration gives 0. Otherwise integer division by 10 truncates, so 125
            /// gives 12 and 5 gives 0.
            /// </summary>
            private uint GetPauseDuration(MacroPause macroPause)
            {
                if (macroPause == null)
                {
                    return 0;
                }

                if (macroPause.Duration == 0)
                {
                    return 0;
                }

                return macroPause.Duration / 10;
            }

            /// <summary>
            /// Follows the same rule as GetPauseDuration: 0 for null or zero duration, else
            /// Duration / 10 rounded down.
            /// </summary>
            private uint GetRumbleDuration(MacroRumble macroRumble)
            {
                if (macroRumble == null)
                {
                    return 0;
                }

                if (macroRumble.Duration == 0)
                {
                    return 0;
                }

                return macroRumble.Duration / 10;
            }

            /// <summary>
            /// Returns null instead of an empty array for a missing or zero pause, so callers must
            /// skip null entries before concatenating.
            /// </summary>
            private byte[] CompilePause(MacroPause macroPause)
            {
                if (macroPause == null)
                {
                    return null;
                }

                if (macroPause.Duration == 0)
                {
                    return null;
                }

                // Unlike GetPauseDuration, the raw Duration is encoded without dividing by 10. For
                // example, 1000 (0x3E8) gives 21, 232, 3, 0, 0.
                uint x = macroPause.Duration;
                byte leftPause = (byte)(x & 255);
                byte rightPause = (byte)((x >> 8) & 255);
                byte third8bits = (byte)((x >> 16) & 255);
                byte left8bits = (byte)((x >> 24) & 255);
                return new byte[5] { 21, leftPause, rightPause, third8bits, left8bits };
            }
            #endregion

            #region Циклы ('Repeat')
            // В котором mapping 'Repeat'
            private byte[] CompileSetLoopCounter(byte loopVar, uint loopCount)
            {
                // A count of zero is rejected, and IsLongValue rejects counts above 65535 because
                // the operand below has only two bytes.
                if (loopCount == 0)
                {
                    return null;
                }

                if (IsLongValue(loopCount))
                {
                    return null;
                }

                // Low byte comes first. For example, 300 (0x12C) gives 150, loopVar, 44, 1.
                byte leftLoopCount = (byte)(loopCount & 255);
                byte rightLoopCount = (byte)((loopCount >> 8) & 255);
                return new byte[4] { 150, loopVar, leftLoopCount, rightLoopCount };
            }

            // В котором mapping 'While Holding'
            private byte[] CompileRepeatLoopCounter(uint repeatPauseInMs, int offset)
            {
                // With no pause, the block is 4 bytes, and 4 is subtracted from offset. With a
                // pause, the block is 9 bytes, and 9 is subtracted. The amount subtracted always
                // equals the length of the returned array.
                if (repeatPauseInMs == 0)
                {
                    // Masking a negative int keeps its two's-complement low bytes. For example,
                    // offset -10 minus 4 gives -14, encoded as 242, 255.
                    byte leftLComp = (byte)((offset - 4) & 255);
                    byte rightLComp = (byte)(((offset - 4) >> 8) & 255);
                    return new byte[4] { 9, 17, leftLComp, rightLComp };
                }

                // The pause is emitted in the same 5-byte form as CompilePauseDuration, followed
                // by the same 4-byte tail as the zero-pause branch.
                uint x = repeatPauseInMs;
                byte first8 = (byte)(x & 255);
                byte second8 = (byte)((x >> 8) & 255);
                byte third8 = (byte)((x >> 16) & 255);
                byte fourth8 = (byte)((x >> 24) & 255);
                // For example, offset 20 gives 11, so the tail is 9, 17, 11, 0.
                byte leftLComp2 = (byte)((offset - 9) & 255);
                byte rightLComp2 = (byte)(((offset - 9) >> 8) & 255);
                return new byte[9] { 21, first8, second8, third8, fourth8, 9, 17, leftLComp2, rightLComp2 };
            }

            private byte[] CompileRepeatSetLoopCounter(uint repeatCount)
            {
                // Counts of 0 and 1 give null, so a single pass adds no counter bytes.
                if (repeatCount < 2)
                {
                    return null;
                }

                // The count is written as four bytes, low first, after the fixed second byte 17,
                // which is also the second byte of the tail in CompileRepeatLoopCounter. For
                // example, 5 gives 151, 17, 5, 0, 0, 0.
                uint x = repeatCount;
                byte first8 = (byte)(x & 255);
                byte second8 = (byte)((x >> 8) & 255);
                byte third8 = (byte)((x >> 16) & 255);
                byte fourth8 = (byte)((x >> 24) & 255);
                return new byte[6] { 151, 17, first8, second8, third8, fourth8 };
            }

            /// <summary>
            /// Produces the same layout as CompilePause but takes a raw millisecond value instead
            /// of a MacroPause, and returns null for zero.
            /// </summary>
            private byte[] CompilePauseDuration(uint durationInMs)
            {
                if (durationInMs == 0)
                {
                    return null;
                }

                uint x = durationInMs;
                byte first8 = (byte)(x & 255);
                byte second8 = (byte)((x >> 8) & 255);
                byte third8 = (byte)((x >> 16) & 255);
                byte fourth8 = (byte)((x >> 24) & 255);
                return new byte[5] { 21, first8, second8, third8, fourth8 };
            }

            /// <summary>
            /// The offset is written as given, without the length adjustment
            /// CompileRepeatLoopCounter applies. The fourth byte is always 0, and only the low 16
            /// bits of offset are kept.
            /// </summary>
            private byte[] CompileJmpGreatOrEqualToNextMacros(byte breakVar, byte compareValue, int offset)
            {
                byte leftLComp = (byte)(offset & 255);
                byte rightLComp = (byte)((offset >> 8) & 255);
                return new byte[6] { 170, breakVar, compareValue, 0, leftLComp, rightLComp };
            }
            #endregion

            #region Виброотдача
            // Компилирует байты виброотдачи из массива с id контроллеров, в которых включена поддержка виброотдачи
            private byte[] CompileRumble(List<int> controllerBitmaskList, byte rumbleLeftMotorSpeed, byte rumbleRightMotorSpeed, bool controllerTriggerRumbleMotorPresent, byte rumbleLeftTriggerSpeed, byte rumbleRightTriggerSpeed)
            {
                // Collects the motor group and the optional trigger group, then concatenates them,
                // so the result is 10 or 20 bytes.
                List<byte[]> prewOps = new List<byte[]>();

                // Все контролллеры
                byte controllerBitmaskFirstByte = 255;
                // The default pair 255, 127 is kept unless the list holds exactly one non-zero
                // entry. An empty list, a list of two or more entries, or a single zero all use
                // the default.
                byte controllerBitmaskSecondByte = 127;

                if (controllerBitmaskList.Count == 1)
                {
                    if (controllerBitmaskList[0] != 0)
                    {
                        // The single bitmask is split into low and high bytes. For example, 300
                        // gives 44, 1, and 5 gives 5, 0.
                        controllerBitmaskFirstByte = (byte)(controllerBitmaskList[0] % 256);
                        controllerBitmaskSecondByte = (byte)(controllerBitmaskList[0] / 256);
                    }
                }

                // Two 5-byte groups with leading bytes 80 and 81, one per motor. Each holds the
                // bitmask bytes, a constant 1 and that motor's speed.
                byte[] rumbleMotors = new byte[10]
                {
                80,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                rumbleLeftMotorSpeed,
                81,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                rumbleRightMotorSpeed
                };

                prewOps.Add(rumbleMotors);

                // The trigger groups use leading bytes 82 and 83 in the same 5-byte layout and are
                // appended only when the controller reports trigger motors.
                if (controllerTriggerRumbleMotorPresent)
                {
                    byte[] rumbleTriggers = new byte[10]
                    {
                82,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                rumbleLeftTriggerSpeed,
                83,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                rumbleRightTriggerSpeed
                    };

                    prewOps.Add(rumbleTriggers);
                }

                return prewOps.SelectMany(x => x).ToArray();
            }

            // Компилирует байты виброотдачи
            private byte[] CompileRumble(MacroRumble macroRumble)
            {
                // Null or zero-duration rumble gives null. Duration is only checked here and never
                // written into the bytes.
                if (macroRumble == null)
                {
                    return null;
                }

                if (macroRumble.Duration == 0)
                {
                    return null;
                }

                // Always uses the default bitmask pair 255, 127 and emits only the two main motor
                // groups, never the trigger groups.
                return new byte[10]
                {
                80,
                255,
                127,
                1,
                macroRumble.MotorLeft,
                81,
                255,
                127,
                1,
                macroRumble.MotorRight
                };
            }

            // Компилирует байты для остановки всей виброотдачи
            private byte[] CompileRumbleStop()
            {
                // The bitmask is fixed at the default pair 255, 127, with no per-controller
                // choice.
                List<byte[]> prewOps = new List<byte[]>();

                // Все контролллеры
                byte controllerBitmaskFirstByte = 255;
                byte controllerBitmaskSecondByte = 127;

                // All four groups, 80 through 83, are written with speed 0, including the trigger
                // groups, whether or not a controller has trigger motors. The result is always 20
                // bytes.
                byte[] rumbleMotors = new byte[20]
                {
                80,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                0,
                81,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                0,
                82,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                0,
                83,
                controllerBitmaskFirstByte,
                controllerBitmaskSecondByte,
                1,
                0
                };

                prewOps.Add(rumbleMotors);

                return prewOps.SelectMany(x => x).ToArray();
            }
            #endregion

            #region Нажатия клавиш
            // Компилирует нажать кнопку
            private byte[] CompileKeyDown(MacroKeyBinding macroKey)
            {
                // Null input or a scan code rejected by KeyScanCodeV2.IsValid gives null instead
                // of an empty array.
                if (macroKey == null)
                {
                    return null;
                }

                if (!KeyScanCodeV2.IsValid(macroKey.KeyScanCode))
                {
                    return null;
                }

                // Digital mouse buttons use leading byte 64 with the mouse service button index.
                // All other keys use 60 with the general key index. Either index is cast to byte,
                // keeping its low 8 bits.
                return new byte[2]
                {
                macroKey.KeyScanCode.IsMouseDigital ? (byte)64 : (byte)60,
                macroKey.KeyScanCode.IsMouseDigital ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(macroKey.KeyScanCode) : (byte)KeyScanCodeV2.GetIndex(macroKey.KeyScanCode)
                };
            }

            // Компилирует отпустить кнопку
            private byte[] CompileKeyUp(MacroKeyBinding macroKey)
            {
                // Uses the same null and validity checks as CompileKeyDown, so a key that compiles
                // for down also compiles for up.
                if (macroKey == null)
                {
                    return null;
                }

                if (!KeyScanCodeV2.IsValid(macroKey.KeyScanCode))
                {
                    return null;
                }

                // Each leading byte is one above its key-down counterpart: 65 for mouse buttons
                // and 61 for other keys. The second byte is the same index that CompileKeyDown
                // writes.
                return new byte[2]
                {
                macroKey.KeyScanCode.IsMouseDigital ? (byte)65 : (byte)61,
                macroKey.KeyScanCode.IsMouseDigital ? (byte)KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(macroKey.KeyScanCode) : (byte)KeyScanCodeV2.GetIndex(macroKey.KeyScanCode)
                };
            }
            #endregion
        }
    }
}
