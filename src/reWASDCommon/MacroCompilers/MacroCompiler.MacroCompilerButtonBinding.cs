/*
 * Holds the compile state for one XBBinding: counters that start at -1, the compiled press and
 * release macro bytes, and builders for short byte sequences used inside macros. Several builders
 * begin with a six-byte 0xAE header whose last two bytes hold a little-endian length equal to the
 * number of bytes it covers after it, so each header and its body must stay in step. The
 * predicates report which activators carry a virtual mapping and whether a compiled macro is a
 * single command byte.
 */
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using System.Runtime.CompilerServices;
using JalraLia.NET.Common.Utils;
using Manatee.Json;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Hardware;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.Macro;
using XBEliteWPF.Services.Hardware.ViGEmService.ViGEmEmulator.Gamepads;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Enums;
using XBEliteWPF.Utils.Extensions;
using BelsaZo;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        #region Classes

        public class MacroCompilerButtonBinding
        {
            XBBinding                         _binding;
            int                               _macroCounter;
            int                               _macroCounterStartActivator;
            int                               _macroCounterReleaseActivator;
            int                               _zeroRumbleCounter;
            int                               _jmpToLayerCounter;
            int                               _lockMappingCounter;
            int                               _compileGamepadButtonToVirtualGamepadCounter;

            /// <summary>
            /// These are read through CompiledPressMacroBytes and CompiledReleaseMacroBytes. The
            /// IsMacro predicates read Length directly, so they need a non-null array, which the
            /// IsCompiled properties can check first.
            /// </summary>
            byte[]                            _compiledPressMacroBytes;
            byte[]                            _compiledReleaseMacroBytes;
            /// <summary>
            /// One-byte command macros. The values 0, 1 and 2 are the ones IsMacroRet,
            /// IsMacroResetAndRet and IsMacroStopPressMacro look for, and 5 has no matching
            /// predicate here.
            /// </summary>
            private byte[] CommandRet { get; } = { 0 };
            private byte[] CommandResetAndRet { get; } = { 1 };
            private byte[] CommandStopPressMacro { get; } = { 2 };
            private byte[] CommandStopReleaseMacro { get; } = { 5 };

            public int MacroCounter
            {
                get => _macroCounter;
                set => _macroCounter = value;
            }
            public int MacroCounterStartActivator
            {
                get => _macroCounterStartActivator;
                set => _macroCounterStartActivator = value;
            }
            public int MacroCounterReleaseActivator
            {
                get => _macroCounterReleaseActivator;
                set => _macroCounterReleaseActivator = value;
            }
            public int ZeroRumbleCounter
            {
                get => _zeroRumbleCounter;
                set => _zeroRumbleCounter = value;
            }
            public int JumpToLayerCounter
            {
                get => _jmpToLayerCounter;
                set => _jmpToLayerCounter = value;
            }
            public int LockMappingCounter
            {
                get => _lockMappingCounter;
                set => _lockMappingCounter = value;
            }

            public int CompileGamepadButtonToVirtualGamepadCounter
            {
                get => _compileGamepadButtonToVirtualGamepadCounter;
                set => _compileGamepadButtonToVirtualGamepadCounter = value;
            }

            internal byte[] CompiledPressMacroBytes => _compiledPressMacroBytes;
            internal byte[] CompiledReleaseMacroBytes => _compiledReleaseMacroBytes;

            /// <summary>
            /// A null array and an empty array both count as absent, because a lifted comparison
            /// with a null Length is false.
            /// </summary>
            public bool IsCompiledPressMacroBytesNotNull => CompiledPressMacroBytes?.Length > 0;
            public bool IsCompiledReleaseMacroBytesNotNull => CompiledReleaseMacroBytes?.Length > 0;

            const int CHECK_PRESS_TIME_LOW_BYTE   = 6;
            const int CHECK_PRESS_TIME_HIGH_BYTE  = 7;
            const int CHECK_RELEASE_TIME_LOW_BYTE = 6;
            const int CHECK_RELEASE_TIME_HIGH_BYTE = 7;

            const int COUNTER_CHECK_LOW_BYTE      = 4;
            const int COUNTER_CHECK_HIGH_BYTE     = 5;


            public MacroCompilerButtonBinding(XBBinding controllerButtonBinding)
            {
                _binding = controllerButtonBinding;
                // Every counter starts at -1, so 0 remains distinguishable as a real value.
                _macroCounter = -1;
                _macroCounterStartActivator = -1;
                _macroCounterReleaseActivator = -1;
                _zeroRumbleCounter = -1;
                _lockMappingCounter = -1;
                _jmpToLayerCounter = -1;
                _compileGamepadButtonToVirtualGamepadCounter = -1;
            }

            /// <summary>
            /// True only when SingleActivator has a virtual mapping and none of the other five
            /// activators do. A null activator counts as having none, because ?. yields null and
            /// null != true holds.
            /// </summary>
            private bool IsOnlySingleActivatorExist()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true &&
                    _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true &&
                    _binding.StartActivator?.IsVirtualMappingPresent != true &&
                    _binding.ReleaseActivator?.IsVirtualMappingPresent != true)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The same test limited to single, long, double and triple, so start and release
            /// activators are ignored here.
            /// </summary>
            private bool IsOnlySingleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent == true &&
                    _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// True when long is the only one of the first four activators with a virtual mapping,
            /// again treating null activators as unmapped.
            /// </summary>
            private bool IsOnlyLongActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true &&
                    _binding.LongActivator?.IsVirtualMappingPresent == true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent != true)
                {
                    return true;
                }

                return false;
            }

            private bool IsOnlyTripleActivatorExistInFirst4Activators()
            {
                if (_binding.SingleActivator?.IsVirtualMappingPresent != true &&
                    _binding.LongActivator?.IsVirtualMappingPresent != true &&
                    _binding.DoubleActivator?.IsVirtualMappingPresent != true &&
                    _binding.TripleActivator?.IsVirtualMappingPresent == true)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Compares against CommandRet's value 0 on the press array, or on the release array
            /// when releaseMacro is true. A longer array that merely starts with 0 does not count.
            /// </summary>
            internal bool IsMacroRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == 0x00)
                    {
                        return true;
                    }
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == 0)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// The same single-byte test as IsMacroRet, but for the value 1 used by
            /// CommandResetAndRet.
            /// </summary>
            internal bool IsMacroResetAndRet(bool releaseMacro = false)
            {
                if (!releaseMacro)
                {
                    if (CompiledPressMacroBytes.Length == 1 && CompiledPressMacroBytes[0] == 1)
                    {
                        return true;
                    }
                }
                else
                {
                    if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == 1)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Looks only at the release array. The value 2 is the same as CommandStopPressMacro.
            /// </summary>
            internal bool IsMacroStopPressMacro()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == 2)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The values 3 and 4 tested here and below have no command property in this class;
            /// only a one-byte release array matches.
            /// </summary>
            internal bool IsMacroStopPressMacroAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == 3)
                {
                    return true;
                }

                return false;
            }

            internal bool IsMacroStopPressMacroResetAndRet()
            {
                if (CompiledReleaseMacroBytes.Length == 1 && CompiledReleaseMacroBytes[0] == 4)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Emits opcode 0x15 followed by duration times 10 as four little-endian bytes.
            /// Example: duration 25 gives 250, encoded 0x15 0xFA 0x00 0x00 0x00. Since duration is
            /// at most 255, the value tops out at 2550 and the upper two bytes stay zero.
            /// </summary>
            private byte[] CompilePause(byte duration)
            {
                var value       = duration * 10;
                var valueByte0  = (byte) ((value      ) & 0xFF);
                var valueByte1  = (byte) ((value >>  8) & 0xFF);
                var valueByte2  = (byte) ((value >> 16) & 0xFF);
                var valueByte3  = (byte) ((value >> 24) & 0xFF);

                var compiledPauseByteArray = new byte[]
                {
                    0x15, valueByte0, valueByte1, valueByte2, valueByte3
                };
                return compiledPauseByteArray;
            }

            /// <summary>
            /// Same layout as CompileSetVar with variable 0, because 0x96 equals the 150 used
            /// there; value lands in the third byte.
            /// </summary>
            private byte[] CompileSetCounter(byte value)
            {
                var compiledSetCounterByteArray = new byte[]
                {
                    0x96, 0x00, value, 0x00
                };
                return compiledSetCounterByteArray;
            }

            private byte[] CompileSetVar(byte variable, byte value)
            {
                var compiledSetVarByteArray = new byte []
                {
                  150, variable, value, 0x00
                };
                return compiledSetVarByteArray;
            }

            /// <summary>
            /// A six-byte header on variable 27 with length 1, followed by the single byte it
            /// covers, 0x00, which is the same value as CommandRet.
            /// </summary>
            private byte[] CompileReturnIfReleaseMacroRunning()
            {
                var compiledReturnIfReleaseMacroRunningByteArray = new byte[]
                {
                    0xAE, 27, 0x00, 0x00, 0x01, 0x00, 0x00
                };
                return compiledReturnIfReleaseMacroRunningByteArray;
            }

            /// <summary>
            /// Builds an 0xAE header on variable 32 whose length field counts the whole reset body
            /// that follows, then appends that body.
            /// </summary>
            private byte[] CompileReturnIfDoubleHoldMacroRunning(
                bool isVirtualTouchpadPresent,
                bool isGamepadLeftTriggerMacroSequencePresent,
                bool isGamepadRightTriggerMacroSequencePresent,
                bool onlyJumpToLayer,
                ActivatorXBBinding activator)
            {
                var macroList = new List<byte[]>();

                var compiledReturnIfDoubleHoldMacroRunningByteArray = new byte[]
                {
                    0xAE, 32, 0x00, 0x00, 0x00, 0x00
                };
                var compiledResetVirtualStickToggle = ResetVirtualStickToggle();
                var compiledResetVirtualStickAxis   = ResetVirtualStickAxis(true);

                // Touchpad and trigger pieces stay null with length 0 unless their flag is set, so
                // they add nothing to the length or the output.
                byte[] compiledResetVirtualGamepadTouchpad              = null;
                var    compiledResetVirtualGamepadTouchpadLen           = 0;
                if (isVirtualTouchpadPresent)
                {
                    compiledResetVirtualGamepadTouchpad                 = CompileVirtualGamepadTouchpadTwoFingersRelease();
                    compiledResetVirtualGamepadTouchpadLen              = compiledResetVirtualGamepadTouchpad.Length;
                }

                byte[] compiledGameController10ButtonValueAbsByteArray3 = null;
                var    compiledGameController10ButtonValueAbsByteLen    = 0;
                if (isGamepadLeftTriggerMacroSequencePresent)
                {
                    compiledGameController10ButtonValueAbsByteArray3    = CompileVirtualGamepadTriggerButtonAbs(GamepadButton.BTN_LEFT_TRIGGER, 0);
                    compiledGameController10ButtonValueAbsByteLen       = compiledGameController10ButtonValueAbsByteArray3.Length;
                }

                byte[] compiledGameController11ButtonValueAbsByteArray3 = null;
                var    compiledGameController11ButtonValueAbsByteLen    = 0;
                if (isGamepadRightTriggerMacroSequencePresent)
                {
                    compiledGameController11ButtonValueAbsByteArray3    = CompileVirtualGamepadTriggerButtonAbs(GamepadButton.BTN_RIGHT_TRIGGER, 0);
                    compiledGameController11ButtonValueAbsByteLen       = compiledGameController11ButtonValueAbsByteArray3.Length;
                }

                byte[] compiledJumpToShiftedCurrentLayerByteArray = null;
                var    compiledJumpToShiftedCurrentLayerByteValue = 0;
                // The stored jump-to-layer bytes are included only when onlyJumpToLayer is set,
                // the activator has a jump-to-shift whose current shift is the main layer, and its
                // compiled reset bytes are non-empty.
                if (onlyJumpToLayer && activator.IsJumpToShiftPresent && activator.GetCurrentShiftType() == LayerType.MainLayer)
                {
                    if (activator.IsActivatorCompiledResetHoldJumpToLayerMappingBytesNotNull)
                    {
                        compiledJumpToShiftedCurrentLayerByteArray = activator.ActivatorCompiledResetHoldJumpToLayerMappingBytes;
                        compiledJumpToShiftedCurrentLayerByteValue = compiledJumpToShiftedCurrentLayerByteArray.Length;
                    }
                }

                // Five bytes: 0x96 with variable 32 and value 0, then a trailing 4, which is
                // counted in the length like every other body piece.
                var compiledSetVar32To0ByteArray = new byte[]
                {
                    0x96, 32, 0x00, 0x00, 4
                };

                // The sum must use the same conditions as the appends below, because the header
                // tells the macro how many bytes follow. A piece counted but not added, or added
                // but not counted, would shift everything after it.
                var ifVarLen = compiledResetVirtualStickToggle.Length +
                               compiledResetVirtualStickAxis.Length +
                               compiledResetVirtualGamepadTouchpadLen +
                               compiledGameController10ButtonValueAbsByteLen +
                               compiledGameController11ButtonValueAbsByteLen +
                               compiledJumpToShiftedCurrentLayerByteValue +
                               compiledSetVar32To0ByteArray.Length;

                // The length is split into little-endian bytes at offsets 4 and 5. Example: 300
                // becomes 0x2C then 0x01.
                var ifVarLenFirstByte  = (byte) ((ifVarLen     ) &  0xFF);
                var ifVarLenSecondByte = (byte) ((ifVarLen >> 8) & 0xFF);
                compiledReturnIfDoubleHoldMacroRunningByteArray[4] = ifVarLenFirstByte;
                compiledReturnIfDoubleHoldMacroRunningByteArray[5] = ifVarLenSecondByte;
                macroList.Add(compiledReturnIfDoubleHoldMacroRunningByteArray);

                // Body order: optional jump-to-layer bytes, stick toggle reset, stick axis reset,
                // optional touchpad release, left trigger release, right trigger release, then the
                // variable 32 set.
                if (compiledJumpToShiftedCurrentLayerByteValue > 0 && compiledJumpToShiftedCurrentLayerByteArray != null)
                {
                    macroList.Add(compiledJumpToShiftedCurrentLayerByteArray);
                }
                macroList.Add(compiledResetVirtualStickToggle);
                macroList.Add(compiledResetVirtualStickAxis);
                if (isVirtualTouchpadPresent && compiledResetVirtualGamepadTouchpadLen > 0)
                {
                    macroList.Add(compiledResetVirtualGamepadTouchpad);
                }
                if (isGamepadLeftTriggerMacroSequencePresent && compiledGameController10ButtonValueAbsByteLen > 0)
                {
                    macroList.Add(compiledGameController10ButtonValueAbsByteArray3);
                }
                if (isGamepadRightTriggerMacroSequencePresent && compiledGameController11ButtonValueAbsByteLen > 0)
                {
                    macroList.Add(compiledGameController11ButtonValueAbsByteArray3);
                }

                macroList.Add(compiledSetVar32To0ByteArray);

                var result = macroList.SelectMany(x => x).ToArray();
                return result;
            }

            /// <summary>
            /// A header on the given variable with length 5, covering a 0x96 set of that variable
            /// to 0 and a trailing 0x02, the value of CommandStopPressMacro.
            /// </summary>
            private byte[] CompileStopTurboMacroRunning(byte variable)
            {
                var compiledStopTurboMacroByteArray = new byte[]
                {
                    0xAE, variable, 0x00, 0x00, 0x05, 0x00, 0x96, variable, 0x00, 0x00, 0x02
                };

                return compiledStopTurboMacroByteArray;
            }

            /// <summary>
            /// Mirrors CompileReturnIfReleaseMacroRunning but tests variable 26; the covered byte
            /// is again 0x00.
            /// </summary>
            private byte[] CompileReturnIfPressMacroRunning()
            {
                var compiledReturnIfPressMacroRunningByteArray = new byte[]
                {
                    0xAE, 26, 0x00, 0x00, 0x01, 0x00, 0x00
                };
                return compiledReturnIfPressMacroRunningByteArray;
            }

            /// <summary>
            /// The caller's len is raised by 4, the size of the 0x96 sequence appended after the
            /// header, so the encoded distance covers both. Example: len 10 becomes 14, encoded
            /// 0x0E 0x00.
            /// </summary>
            private byte[] CompileJmpIfVarZero(byte variable, ushort len)
            {
                len += 4;
                var first  = (byte) ((len     ) &  0xFF);
                var second = (byte) ((len >> 8) & 0xFF);
                var compiledJmpIfVarZeroByteArray = new byte[]
                {
                    0xAE, variable, 0x00, 0x00, first, second, 0x96, variable, 0x00, 0x00
                };
                return compiledJmpIfVarZeroByteArray;
            }

            /// <summary>
            /// Length 8 covers two four-byte 0x96 sequences: variable 0 set to 1, the same bytes
            /// CompileSetCounter(1) produces, then the given variable set to 0.
            /// </summary>
            private byte[] CompileResetCounterAfterHoldActivator(byte variable)
            {
                var compiledResetCounterAfterHoldActivatorByteArray = new byte[]
                {
                    0xAE, variable, 0x00, 0x00, 0x08, 0x00, 0x96, 0x00, 0x01, 0x00, 0x96, variable, 0x00, 0x00
                };
                return compiledResetCounterAfterHoldActivatorByteArray;
            }

            /// <summary>
            /// A header on variable 29 with length 14, covering a four-byte 0x96 set of variable 29
            /// to 0 and the five-byte 0x50 and 0x51 sequences. When compileTrigger is set and
            /// bitmask is non-zero, ten more bytes for 0x52 and 0x53 are appended and the length
            /// becomes 24.
            /// </summary>
            private byte[] CompileRumbleStop(bool compileTrigger, ushort bitmask)
            {
                var list = new List<byte[]>();
                byte len = 14;
                if (compileTrigger && bitmask != 0)
                {
                    len += 10;
                }
            
                var compiledResetRumble = new byte[]
                {
                    0xAE, 29, 0x00, 0x00, len, 0x00,
                    0x96, 29, 0x00, 0x00,
                    0x50, 0xFF, 0x7f, 0x01, 0x00,
                    0x51, 0xFF, 0x7f, 0x01, 0x00
                };
                list.Add(compiledResetRumble);
            
                if (compileTrigger && bitmask != 0)
                {
                    // bitmask is split low byte first, then high byte, so 0x0104 gives 0x04
                    // followed by 0x01.
                    var compiledResetRumbleT = new byte[]
                    {
                        0x52, (byte)(bitmask % 256), (byte)(bitmask / 256), 0x01, 0x00,
                        0x53, (byte)(bitmask % 256), (byte)(bitmask / 256), 0x01, 0x00
                    };
                    list.Add(compiledResetRumbleT);
                }
            
                return list.SelectMany(x => x).ToArray();
            }
        }

        #endregion
    }
}
