/*
 * Builds byte-encoded macro programs for gyro tilt handling as flat byte arrays, each assembled
 * from a list of small byte records that are then concatenated in order.
 * TiltVirtualDirectionRelativeRelease emits a short release sequence for one destination axis or
 * trigger. GyroVirtualMouse and GyroVirtualMouseDirection share one layout: a prefix whose length
 * is measured, per-axis processing blocks, a profile-mode check, a repeated copy of the setup
 * records, and a closing three-byte record whose 16-bit value is derived from the prefix length
 * and the total size. Every embedded 16-bit value, whether a bitmask, a sensitivity or a block
 * length, is written low byte first using % 256 and / 256.
 */
#region

using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure.Enums;

#endregion

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {

        /// <summary>
        /// Compiles macro to tilt virtual direction trigger relative release
        /// </summary>
        private static byte[] TiltVirtualDirectionRelativeRelease(ConfigDataAnalyzer configDataAnalyzer, byte dstAxis, int dstTriggerIndex, byte varGlobal, byte varLocal)
        {
            // A trigger destination needs a one-based trigger index, because the index is later
            // written as dstTriggerIndex - 1; index 0 is rejected with a trace message and a null
            // result, so callers must handle null.
            if (IsTriggerCommand(dstAxis) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("TiltVirtualDirectionRelativeRelease: invalid TriggerIndex!", false);
                return null;
            }

            // Computed before the axis check, so for non-trigger axes this value is never written;
            // for a trigger with index 3 the byte written is 2.
            var dstTriggerIndexMinus1 = (byte)(dstTriggerIndex - 1);

            // The lock is only released when both the global variable and the local variable
            // derived from it are non-zero.
            var hasDirectionLock = false;
            var varGlobalLockedVirtualRelativeAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobal);
            var varLocalLockedVirtualRelativeAxis = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualRelativeAxis);
            if (varGlobalLockedVirtualRelativeAxis != 0 && varLocalLockedVirtualRelativeAxis != 0)
            {
                hasDirectionLock = true;
            }

            // The first record carries the caller's varGlobal and varLocal; varLocal appears
            // twice.
            var macroSequence = new List<byte[]>
            {
                new byte[]
                {
                    150,
                    7,
                    0,
                    0,
                    200,
                    varGlobal,
                    varLocal,
                    8,
                    183,
                    7,
                    varLocal
                }
             };

            // Trigger destinations get a five-byte record ending in the zero-based trigger index,
            // while other axes get the same record without that byte.
            if (IsTriggerCommand(dstAxis))
            {
                // The bitmask is fetched twice and split into low and high bytes, so a mask of
                // 0x0102 is written as 2 then 1.
                macroSequence.Add(
                    new byte[]
                    {
                        dstAxis,
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256),
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256),
                        7,
                        dstTriggerIndexMinus1
                    });
            }
            else
            {
                macroSequence.Add(
                    new byte[]
                    {
                        dstAxis,
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256),
                        (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256),
                        7
                    });
            }

            macroSequence.Add(
               new byte[]
               {
                    20,
                    1,
                    0,
               });
            // The records built so far are flattened into one block, and the list is then rebuilt
            // so that reset records can be placed ahead of this block.
            var lastCommandBytes = macroSequence.SelectMany(x => x).ToArray();

            macroSequence = new List<byte[]>
            {
                new byte[1]
                {
                    2
                }
            };

            // Clearing the locked relative-axis variables happens before the stick reset, and both
            // come before the release block built above.
            if (hasDirectionLock)
            {
                macroSequence.Add(SetVarGlobalFalse(varGlobalLockedVirtualRelativeAxis, varLocalLockedVirtualRelativeAxis));
            }
            macroSequence.Add(ResetVirtualGamepadStickRelativeDirection(0xFF));
            macroSequence.Add(lastCommandBytes);
            // The sequence is closed with a single byte 1, mirroring the single byte 2 that opens
            // it.
            macroSequence.Add(new byte[1]
                {
                    1
                });
            return macroSequence.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Compiles macro with virtual mouse
        /// </summary>
        private static byte[] GyroVirtualMouse(ushort controllerIndexBitmask, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, ushort sensitivityX, ushort sensitivityY, byte smoothing, Performance performance, byte modeIndex = 0)
        {
            var commands = new List<byte[]>();

            // Smoothing values from 1 to 32 are kept; 0 or anything above 32 becomes 10, so 40
            // gives 10, not 32.
            var smoothingValue = (smoothing > 0 && smoothing <= 32) ? smoothing : (byte)10;
            if (smoothingValue > 32)
            {
                smoothingValue = 32;
            }

            // The deflection point count is read before InitDeflection runs, and the byte cast
            // keeps only the low 8 bits, so 256 points would be written as 0.
            var smoothingFrames = (byte)deflectionPoints.Count;

            byte hBUTTON1234 = 67;
            byte hBUTTON6 = 69;

            // Inversion only swaps the lead byte of the two-byte records appended after each axis
            // block: 67 becomes 66 for X, and 69 becomes 68 for Y.
            if (invertX)
            {
                hBUTTON1234 = 66;
            }
            if (invertY)
            {
                hBUTTON6 = 68;
            }

            // This setup block is 36 bytes, embeds the smoothing value twice and the controller
            // bitmask once, and is emitted three times: in the prefix, inside the calculating
            // body, and after the length check.
            var lPre_GyroDataProcessing = new byte[]
            {
                232, 0, smoothingValue, 0,
                232, 1, smoothingValue, 0,
                45, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 169,
                150, 86, 0, 0,
                150, 85, 0, 0,
                150, 88, 0, 0,
                150, 87, 0, 0,
                150, 96, 0, 0,
                150, 98, 0, 0
            };
            // This 17-byte block carries the controller bitmask twice and, like the setup block,
            // is repeated in the prefix, in the calculating body and at the end.
            var lTmp_DirectionToGamepadLeftRight = new byte[]
            {
                 174, 157, 0, 0, 7, 0, 47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 168,
                 6, 4, 0, 46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 168
            };

            commands.Add(InitDeflection(ref deflectionPoints));
            commands.Add(lPre_GyroDataProcessing);
            // All SetVarGlobalBitToLocal calls use the lowest set bit of the controller bitmask,
            // so with several controllers in the mask only the first one's bit is used.
            commands.Add(SetVarGlobalBitToLocal(35, 158, GetFirstNonZeroBit(controllerIndexBitmask)));
            commands.Add(new byte[] { 182, 157, 158 });
            commands.Add(lTmp_DirectionToGamepadLeftRight);
            commands.Add(SetVarGlobalBitToLocal(36, 160, GetFirstNonZeroBit(controllerIndexBitmask)));

            // macroLength is the byte size of the prefix only, meaning everything appended up to
            // this point; it is the anchor for the closing record.
            var macroLength = commands.SelectMany(x => x).ToArray().Length;

            commands.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit(controllerIndexBitmask)));
            commands.Add(SetVarGlobalBitToLocal(35, 157, GetFirstNonZeroBit(controllerIndexBitmask)));

            var lGyroDataCalculating = new byte[]
            {
                189, 157, 158, 0, 0
            };
            // The body is a 3-byte record plus the setup and direction blocks: 3 + 36 + 17 = 56
            // bytes, so the header's last two bytes become 56 and 0.
            var lGyroDataCalculatingBytes = new List<byte[]>
            {
                new byte[] { 182, 158, 157 },
                lPre_GyroDataProcessing,
                lTmp_DirectionToGamepadLeftRight
            }.SelectMany(x => x).ToArray();
            // Set size of the commands lGyroDataCalculating
            lGyroDataCalculating[lGyroDataCalculating.Length - 2] = (byte)(lGyroDataCalculatingBytes.Length % 256);
            // The header is added before its body, so the length it carries describes the bytes
            // that immediately follow it.
            lGyroDataCalculating[lGyroDataCalculating.Length - 1] = (byte)(lGyroDataCalculatingBytes.Length / 256);

            commands.Add(lGyroDataCalculating);
            commands.Add(lGyroDataCalculatingBytes);

            // The X block reads through the 47/46 pair with destination 165, while the Y block
            // reads a single record into 166; each block then writes its result into 171 or 172
            // respectively.
            var lGyroTiltGetDataProcessingX = new byte[]
            {
                174, 157, 0, 0, 7, 0, 47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165,
                6, 4, 0, 46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165,
                182, 171, 165,
                184, 171, 168,
                182, 168, 165,
                233, 0, 171, 171
            };
            var lGyroTiltGetDataProcessingY = new byte[]
            {
                45, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 166,
                182, 172, 166,
                184, 172, 169,
                182, 169, 166,
                233, 1, 172, 172
            };
            // Both processing blocks are appended unconditionally and are not covered by any
            // length header.
            commands.Add(lGyroTiltGetDataProcessingX);
            commands.Add(lGyroTiltGetDataProcessingY);

            // The X dead-zone and scaling block embeds sensitivityX in its first record and the
            // smoothing frame count; it differs from the Y copy only in its variable bytes (82,
            // 171 and 96 here; 93, 172 and 98 there).
            var lGyroTiltMouseDZ = new byte[]
            {
                150, 82, (byte)(sensitivityX % 256), (byte)(sensitivityX / 256),
                182, 173, 171,
                191, 173, 156, 173, 0, 128,
                158, 173, 180, 0,
                159, 173, 0, 0, 1, 0,
                193, 173,
                182, 32, 173,
                224, 173, smoothingFrames, 50,
                174, 173, 0, 0, 3, 0, 6, 7, 0,
                150, 82, 0, 0,
                6, 10, 0,
                185, 82, 173,
                186, 82, 32,
                152, 82, 1, 0,
                185, 171, 82,
                183, 96, 171,
                182, 171, 96,
                159, 171, 0, 0, 64, 0,
                182, 32, 171,
                157, 32, 0, 0, 64, 0,
                184, 96, 32
            };

            var lGyroTiltMouseDZ1 = new byte[]
            {
                150, 93, (byte)(sensitivityY % 256), (byte)(sensitivityY / 256),
                182, 173, 172,
                191, 173, 156, 173, 0, 128,
                158, 173, 180, 0,
                159, 173, 0, 0, 1, 0,
                193, 173,
                182, 32, 173,
                224, 173, smoothingFrames, 50,
                174, 173, 0, 0, 3, 0, 6, 7, 0,
                150, 93, 0, 0,
                6, 10, 0,
                185, 93, 173,
                186, 93, 32,
                152, 93, 1, 0,
                185, 172, 93,
                183, 98, 172,
                182, 172, 98,
                159, 172, 0, 0, 64, 0,
                182, 32, 172,
                157, 32, 0, 0, 64, 0,
                184, 98, 32
            };

            // Each two-byte post record pairs the possibly inverted lead byte with the axis result
            // variable.
            var lPost_GyroVirtualMouseX = new byte[] { hBUTTON1234, 171 };
            var lPost_GyroVirtualMouseY = new byte[] { hBUTTON6, 172 };

            // The order is X block, X post, Y block, Y post; the header added next records the
            // total size of this combined run.
            var lGyroVirtualMouseBytes = new List<byte[]>
            {
                lGyroTiltMouseDZ,
                lPost_GyroVirtualMouseX,
                lGyroTiltMouseDZ1,
                lPost_GyroVirtualMouseY
            }.SelectMany(x => x).ToArray();

            // The last two bytes of this 9-byte header hold the length of lGyroVirtualMouseBytes,
            // so any change to the mouse blocks is reflected here automatically.
            commands.Add(new byte[] { 174, 159, 0, 0, 3, 0, 6,
                      (byte)(lGyroVirtualMouseBytes.Length % 256),
                      (byte)(lGyroVirtualMouseBytes.Length / 256)
            });
            commands.Add(lGyroVirtualMouseBytes);

            // The middle byte comes from the performance setting via
            // GetGyroTiltVirtualTimerPeriod, and the third byte is fixed at 0.
            var jumpToLength = new byte[]
            {
                20,
                GetGyroTiltVirtualTimerPeriod(performance),0
            };
            commands.Add(jumpToLength);

            // Because modeIndex is a byte, only values above 19 skip the mode check; the default
            // of 0 always includes it.
            if (modeIndex >= 0 && modeIndex <= 19)
            {
                var needBytes = CompileProfileModeCheck(modeIndex);

                var conditionCommand = new List<byte[]>
                {
                    new byte[]
                    {
                        5
                    },
                    new byte[] { 0 }
                };
                var conditionCommandBytes = conditionCommand.SelectMany(x => x).ToArray();
                // The mode check's last two bytes are overwritten with the length of the two-byte
                // condition that follows, so they always become 2 and 0.
                needBytes[needBytes.Length - 2] = (byte)(conditionCommandBytes.Length % 256);
                needBytes[needBytes.Length - 1] = (byte)(conditionCommandBytes.Length / 256);

                commands.Add(needBytes);
                commands.Add(conditionCommandBytes);
            }

            // The last two bytes are patched with the combined setup and direction length, 36 + 17
            // = 53, which equals the size of the two blocks appended right after this record.
            var checkIfLengthNotMatch = new byte[]
            {
                189, 159, 160, 6, 0,
                182, 160, 159,
                6, 3, 0,
                6, 0, 0
            };

            var tmpCommandsLength = lPre_GyroDataProcessing.Length +
                                    lTmp_DirectionToGamepadLeftRight.Length;

            checkIfLengthNotMatch[checkIfLengthNotMatch.Length - 2] = (byte)(tmpCommandsLength % 256);
            checkIfLengthNotMatch[checkIfLengthNotMatch.Length - 1] = (byte)(tmpCommandsLength / 256);

            commands.Add(checkIfLengthNotMatch);
            commands.Add(lPre_GyroDataProcessing);
            commands.Add(lTmp_DirectionToGamepadLeftRight);

            // commandsLength is the size XBUtils reports for every record in the list so far,
            // which excludes the closing three-byte record added below.
            var commandsLength = XBUtils.GetListRangeElementsTotalSize(ref commands, 0, commands.Count);
            // The result is negative and measures back from the end of the closing record to the
            // first byte after the prefix; with a 60-byte prefix and 200 bytes so far, 60 - 203 =
            // -143, written as 0x71 then 0xFF.
            macroLength = macroLength - (commandsLength + 3);
            var macroLengthLowByte = (byte)(macroLength & 0xFF);
            var macroLengthHighByte = (byte)((macroLength >> 8) & 0xFF);
            var endFlash = new byte[]
            {
                6, macroLengthLowByte, macroLengthHighByte
            };
            commands.Add(endFlash);
            return commands.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Single-direction variant: it uses one sensitivity and a caller-supplied command byte,
        /// and picks the direction source from gamepadButton instead of fixed X and Y reads, so it
        /// produces one processed value instead of two.
        /// </summary>
        public static byte[] GyroVirtualMouseDirection(ushort controllerIndexBitmask, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, GamepadButton gamepadButton, ushort sensitivity, byte command, Performance performance, byte modeIndex)
        {
            var commands = new List<byte[]>();

            var smoothingFrames = (byte)deflectionPoints.Count;

            // A 16-byte setup with a fixed smoothing of 10; like the mouse variant, it appears in
            // the prefix and again after the length check.
            var lPre_GyroDataProcessing = new byte[]
            {
                232, 0, 10, 0,
                150, 86, 0, 0,
                150, 85, 0, 0,
                150, 96, 0, 0
            };
            // Destination 168 is used for the prefix copy, and the same bytes are reused at the
            // end, so the 53-byte count from the mouse variant becomes 16 + 4 = 20 or 16 + 17 = 33
            // here.
            var lTmp_DirectionToGamepadLeftRight = GyroDirectionSource(controllerIndexBitmask, gamepadButton, 168);

            commands.Add(InitDeflection(ref deflectionPoints));
            commands.Add(lPre_GyroDataProcessing);
            commands.Add(SetVarGlobalBitToLocal(35, 158, GetFirstNonZeroBit(controllerIndexBitmask)));
            commands.Add(new byte[] { 182, 157, 158 });
            commands.Add(lTmp_DirectionToGamepadLeftRight);
            commands.Add(SetVarGlobalBitToLocal(36, 160, GetFirstNonZeroBit(controllerIndexBitmask)));

            var macroLength = commands.SelectMany(x => x).ToArray().Length;

            commands.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit(controllerIndexBitmask)));

            // Only Y/Z directions get the extra local copy and the length-headed calculating body;
            // other directions go straight from the prefix to the direction read.
            if (XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsGyroYZDirection(gamepadButton))
            {
                commands.Add(SetVarGlobalBitToLocal(35, 157, GetFirstNonZeroBit(controllerIndexBitmask)));

                var lGyroDataCalculating = new byte[]
                {
                    189, 157, 158, 0, 0
                };

                var lGyroDataCalculatingBytes = new List<byte[]>
                {
                    new byte[] { 182, 158, 157 },
                    lPre_GyroDataProcessing,
                    lTmp_DirectionToGamepadLeftRight
                }.SelectMany(x => x).ToArray();
                // Set size of the commands lGyroDataCalculating
                lGyroDataCalculating[lGyroDataCalculating.Length - 2] = (byte)(lGyroDataCalculatingBytes.Length % 256);
                lGyroDataCalculating[lGyroDataCalculating.Length - 1] = (byte)(lGyroDataCalculatingBytes.Length / 256);

                commands.Add(lGyroDataCalculating);
                commands.Add(lGyroDataCalculatingBytes);
            }

            // Right, up and lean-right tilts use 195 as the lead byte of one record in the
            // processing block, and every other direction uses 196.
            byte varSrc = 196;
            if (gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT ||
                gamepadButton == GamepadButton.BTN_GYRO_TILT_UP ||
                gamepadButton == GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT)
            {
                varSrc = 195;
            }

            var lGyroTiltGetDataProcessingRight = new byte[]
            {
                182, 171, 165,
                184, 171, 168,
                182, 168, 165,
                182, 172, 171,
                varSrc, 172, 4, 0,
                150, 172, 0, 0,
                233, 0, 172, 171
            };
            // A second direction read, this time into 165, feeds the processing block that
            // follows.
            commands.Add(GyroDirectionSource(controllerIndexBitmask, gamepadButton, 165));
            commands.Add(lGyroTiltGetDataProcessingRight);

            var lGyroTiltDZ = new byte[]
            {
                150, 82, (byte)(sensitivity % 256), (byte)(sensitivity / 256),
                182, 173, 171,
                191, 173, 156, 173, 0, 128,
                158, 173, 180, 0,
                159, 173, 0, 0, 1, 0,
                193, 173,
                182, 32, 173,
                224, 173, smoothingFrames, 50,
                174, 173, 0, 0, 3, 0, 6, 7, 0,
                150, 82, 0, 0,
                6, 10, 0,
                185, 82, 173,
                186, 82, 32,
                152, 82, 1, 0,
                185, 171, 82,
                183, 96, 171,
                182, 171, 96,
                159, 171, 0, 0, 64, 0,
                182, 32, 171,
                157, 32, 0, 0, 64, 0,
                184, 96, 32
            };
            // The caller's command byte is placed inside this post record, which is counted in the
            // length header below.
            var lPost_GyroVirtualGamepadPerform = new byte[]
            {
                182, 172, 171,
                191, 172, command, 172
            };
            var lGyroTiltDZForRightBytes = new List<byte[]>
            {
                lGyroTiltDZ,
                lPost_GyroVirtualGamepadPerform
            }.SelectMany(x => x).ToArray();

            // As in the mouse variant, the header's last two bytes carry the length of the
            // dead-zone block plus the post record.
            commands.Add(new byte[] { 174, 159, 0, 0, 3, 0, 6,
                    (byte)(lGyroTiltDZForRightBytes.Length % 256),
                    (byte)(lGyroTiltDZForRightBytes.Length / 256) });
            commands.Add(lGyroTiltDZForRightBytes);

            var jumpToLength = new byte[]
            {
                20,
                GetGyroTiltVirtualTimerPeriod(performance),0
            };
            commands.Add(jumpToLength);

            // Values of modeIndex above 19 skip the mode check.
            if (modeIndex >= 0 && modeIndex <= 19)
            {
                var needBytes = CompileProfileModeCheck(modeIndex);

                var conditionCommand = new List<byte[]>
                {
                    new byte[]
                    {
                        5
                    },
                    new byte[] { 0 }
                };
                var conditionCommandBytes = conditionCommand.SelectMany(x => x).ToArray();
                needBytes[needBytes.Length - 2] = (byte)(conditionCommandBytes.Length % 256);
                needBytes[needBytes.Length - 1] = (byte)(conditionCommandBytes.Length / 256);

                commands.Add(needBytes);
                commands.Add(conditionCommandBytes);
            }

            var checkIfLengthNotMatch = new byte[]
            {
                189, 159, 160, 6, 0,
                182, 160, 159,
                6, 3, 0,
                6, 0, 0
            };

            var tmpCommandsLength = lPre_GyroDataProcessing.Length +
                                    lTmp_DirectionToGamepadLeftRight.Length;

            checkIfLengthNotMatch[checkIfLengthNotMatch.Length - 2] = (byte)(tmpCommandsLength % 256);
            checkIfLengthNotMatch[checkIfLengthNotMatch.Length - 1] = (byte)(tmpCommandsLength / 256);

            commands.Add(checkIfLengthNotMatch);
            commands.Add(lPre_GyroDataProcessing);
            commands.Add(lTmp_DirectionToGamepadLeftRight);

            // Same arithmetic as the mouse variant: a negative 16-bit value relative to the end of
            // the closing record, pointing back to the byte after the prefix.
            var commandsLength = XBUtils.GetListRangeElementsTotalSize(ref commands, 0, commands.Count);
            macroLength = macroLength - (commandsLength + 3);
            var macroLengthLowByte = (byte)(macroLength & 0xFF);
            var macroLengthHighByte = (byte)((macroLength >> 8) & 0xFF);
            var endFlash = new byte[]
            {
                6, macroLengthLowByte, macroLengthHighByte
            };
            commands.Add(endFlash);
            return commands.SelectMany(x => x).ToArray();
        }

        #region Private Helpers
        /// <summary>
        /// Chooses among three encodings based on the button: non-Y/Z directions give a 4-byte
        /// single read, while Y/Z directions give a 17-byte pair of reads whose 47/46 order is
        /// swapped for lean buttons.
        /// </summary>
        private static byte[] GyroDirectionSource(ushort controllerIndexBitmask, GamepadButton gamepadButton, byte varSrc)
        {
            if (!XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsGyroYZDirection(gamepadButton))
            {
                return new byte[] {
                    45, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varSrc,
                };
            }
            else if (!XBEliteWPF.Utils.Extensions.GamepadButtonExtensions.IsGyroLean(gamepadButton))
            {
                return new byte[] {
                174, 157, 0, 0, 7, 0, 47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varSrc,
                6, 4, 0, 46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varSrc
            };
            }
            else
            {
                return new byte[] {
                174, 157, 0, 0, 7, 0, 46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varSrc,
                6, 4, 0, 47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varSrc
            };
            }
        }

        /// <summary>
        /// Only the gamepad part of the remap is tested; its flags are passed by reference to
        /// IsAnyRemapFlagPresent, and that result is returned as-is.
        /// </summary>
        private static bool IsGamepadHardwareMappingPresent(ref JALRALIA_KERNEL_REMAP newKernelRemap)
        {
            return IsAnyRemapFlagPresent(ref newKernelRemap.Gamepad.Flags);
        }
        #endregion
    }
}
