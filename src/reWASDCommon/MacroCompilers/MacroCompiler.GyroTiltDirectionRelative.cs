/*
 * Emits byte sequences that drive one axis or trigger of a virtual gamepad in relative mode from
 * gyro and tilt directions. The press routines combine fixed byte tables, values from each call
 * and helper output into one block. The release routines build the matching block that resets the
 * direction and re-runs the deflector for the axis. Each routine collects its parts in a
 * List<byte[]>, patches 16-bit length fields (low byte first) once the parts they cover have known
 * sizes, then flattens the list with SelectMany. Optional locked-axis variables, looked up from
 * the caller's variable pair, are set around the press block and cleared on release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Infrastructure.Enums;
using BelsaZo;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Builds the release for both axes of a stick at once; dstStickX and dstStickY are the two
        /// axis commands, each with its own global/local variable pair. The output is, in order:
        /// 0x02, optional locked-variable clears, a direction reset, the two axis deflector runs,
        /// then 0x01.
        /// </summary>
        private static byte[] TiltVirtualStickRelativeRelease(ConfigDataAnalyzer configDataAnalyzer, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY)
        {
            // Trigger index 0 is passed for both axes because this routine handles only stick axes
            // and never the trigger command.
            byte gamepadVarWritePositionGlobalX = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            byte gamepadVarWritePositionLocalX = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX, 0);
            byte gamepadVarWritePositionGlobalY = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);
            byte gamepadVarWritePositionLocalY = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY, 0);

            bool lockedAxisBothExtracted = false;

            byte lockedVarGlobalX = MacroCompiler.GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte lockedVarGlobalY = MacroCompiler.GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte lockedVarLocalX = MacroCompiler.GetVarLocalLockedVirtualRelativeAxis(lockedVarGlobalX);
            byte lockedVarLocalY = MacroCompiler.GetVarLocalLockedVirtualRelativeAxis(lockedVarGlobalY);

            // Locked variables are cleared only when all four lookups are nonzero. If either axis
            // lacks a locked pair, neither axis is cleared.
            if (lockedVarGlobalX != 0 && lockedVarLocalX != 0 && lockedVarGlobalY != 0 && lockedVarLocalY != 0)
            {
                lockedAxisBothExtracted = true;
            }

            // Each axis uses the same 22-byte layout: the write-position pair, the caller's pair,
            // then the axis command and its output bitmask, low byte then high byte (0x0103 gives
            // 3, 1). Bitmask bits above 16 are lost in the byte casts. The shared trailer 20, 1, 0
            // follows both axes.
            byte[] virtualGamepadStickRelativeDeflectorRelease = new byte[] {
                150, 7, 0, 0, 200, gamepadVarWritePositionGlobalX, gamepadVarWritePositionLocalX, 8,
                183, 7, gamepadVarWritePositionLocalX, 200, varGlobalX, varLocalX, 8,
                183, 7, varLocalX,
                dstStickX, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256u), 7,

                150, 7, 0, 0, 200, gamepadVarWritePositionGlobalY, gamepadVarWritePositionLocalY, 8,
                183, 7, gamepadVarWritePositionLocalY, 200, varGlobalY, varLocalY, 8,
                183, 7, varLocalY,
                dstStickY, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256u), 7,

                20, 1, 0
            };

            var ret = new List<byte[]>();

            // The opening 0x02 and the closing 0x01 bracket every part added between them, so the
            // locked clears must stay inside that bracket.
            ret.Add(new byte[] { 2 });

            if (lockedAxisBothExtracted)
            {
                ret.Add(SetVarGlobalFalse(lockedVarGlobalX, lockedVarLocalX));
                ret.Add(SetVarGlobalFalse(lockedVarGlobalY, lockedVarLocalY));
            }

            ret.Add(ResetVirtualGamepadStickRelativeDirection(0xFF));
            ret.Add(virtualGamepadStickRelativeDeflectorRelease);
            ret.Add(new byte[] { 1 });

            // Parts are joined in the order they were added, so the list order above is the output
            // order.
            return ret.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the press sequence for a gyro direction mapped to one relative axis or trigger.
        /// It returns null for a trigger command with index 0 and for an unsupported dstAxis.
        /// deflectionPoints supplies the point count and an optional delay, and is handed to
        /// InitDeflection by ref. scaleFactor is written as 16 bits (the default 100 gives 100, 0),
        /// and modeIndex 1 to 19 adds a release block gated by mode.
        /// </summary>
        private static byte[] GyroVirtualDirectionRelativePress(ConfigDataAnalyzer configDataAnalyzer, GamepadButton gamepadButton, ushort controllerIndexBitmask, byte dstAxis, int dstTriggerIndex, byte varGlobal, byte varLocal, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool dstDirectionNegavite, byte modeIndex = 0, ushort scaleFactor = 100)
        {
            // if TriggerIndex == 0x00 then the dstAxis is "LeftTriggerAnalog" or "RightTriggerAnalog" - can not be compiled
            if (IsTriggerCommand(dstAxis) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("GyroVirtualDirectionRelativePress: invalid TriggerIndex!", false);
                return null;
            }

            // The trigger index is stored zero-based: index 1 becomes 0 and index 2 becomes 1. For
            // non-trigger axes with index 0 this wraps to 255, but the byte is emitted only for
            // trigger commands.
            byte gamepadVarTriggerIndex = (byte)(dstTriggerIndex - 1);

            List<byte[]> ret = new List<byte[]>();

            // The count is read before InitDeflection receives the list by ref, and it is cut to
            // one byte, so 300 points would be written as 44.
            byte deflectionPointsCount = (byte)(deflectionPoints.Count);

            bool isNegativeForGamepad = false;
            byte rotationFlag = 0xC4;

            // Left, lean-left and down count as negative. They switch rotationFlag from 0xC4 to
            // 0xC3 in the block header and keep the zero-case pair below.
            if (gamepadButton == GamepadButton.BTN_GYRO_TILT_LEFT || gamepadButton == GamepadButton.BTN_GYRO_TILT_LEAN_LEFT || gamepadButton == GamepadButton.BTN_GYRO_TILT_DOWN)
            {
                isNegativeForGamepad = true;
                rotationFlag = 0xC3;
            }

            var gamepadVarWritePositionGlobal = MacroCompiler.GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstAxis, dstTriggerIndex);
            var gamepadVarWritePositionLocal = MacroCompiler.GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstAxis, dstTriggerIndex);

            bool lockedAxisBothExtracted = false;

            byte lockedVarGlobal = MacroCompiler.GetVarGlobalLockedVirtualRelativeAxis(varGlobal);
            byte lockedVarLocal = MacroCompiler.GetVarLocalLockedVirtualRelativeAxis(lockedVarGlobal);

            if (lockedVarGlobal != 0 && lockedVarLocal != 0)
            {
                lockedAxisBothExtracted = true;
            }

            byte flagEqual0 = 0xC0;
            byte valueZeroLowByte = 0x07;

            byte flagNotEqual0 = 0xC0;
            byte valueNotZeroLowByte = 0x51;

            // A positive source direction turns the zero-case pair from 0xC0, 0x07 into 0xFF,
            // 0xFF.
            if (!isNegativeForGamepad)
            {
                flagEqual0 = 0xFF;
                valueZeroLowByte = 0xFF;
            }

            // In the same way, a positive destination direction turns the nonzero-case pair from
            // 0xC0, 0x51 into 0xFF, 0xFF.
            if (!dstDirectionNegavite)
            {
                flagNotEqual0 = 0xFF;
                valueNotZeroLowByte = 0xFF;
            }

            ushort gyroDelay = 4000;
            // The delay stays at 4000 unless the first deflection point has NewValue 0 and a
            // TravelDistance above 4000. For example, 6000 is written as 0x70, 0x17 in
            // assignRangeXTmp1, while 3000 keeps 4000 (0xA0, 0x0F).
            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0 && deflectionPoints[0].TravelDistance > 4000)
            {
                gyroDelay = deflectionPoints[0].TravelDistance;
            }

            byte[] deflectionInit = new byte[] { 0xB6, 0x5A, 0xAB, 0xBF, 0x5A };

            // Two parts: the GyroDirectionSource output built with 0xA5, then a fixed table whose
            // last two bytes carry scaleFactor low then high, so 300 becomes 44, 1.
            List<byte[]> gyroScaleAssign = new List<byte[]>
            {
                GyroDirectionSource(controllerIndexBitmask, gamepadButton, 0xA5),
                new byte[] {
                    0xB6, 0xAB, 0xA5,
                    0xB8, 0xAB, 0xA8,
                    0xB6, 0xA8, 0xA5,
                    0xE9, 0x00, 0xAB,
                    0xAB, 0x9E, 0xAB, 0x00, 0x80,
                    0xB5, 0xAB, 0xFF, 0xFF, 0xFF, 0xFF,
                    0x03, 0x00, 0x06, 0x04, 0x00,
                    0x96, 0xAB, 0x00, 0x00,
                    0x9C, 0xAB, (byte)(scaleFactor % 256), (byte)(scaleFactor / 256)
                }
            };

            byte[] checkVar127AsGyroAvailible = new byte[]
            {
                0xE8, 0x00, 0x0A, 0x00, 0x96, 0x56, 0x00, 0x00, 0x96, 0x55, 0x00, 0x00
            };

            // Built once and added up to twice, here and inside assignX for Y/Z directions, so
            // both places share one array instance.
            byte[] gyroDirectionSourceCompare = GyroDirectionSource(controllerIndexBitmask, gamepadButton, 0xA8);

            ret.Add(InitDeflection(ref deflectionPoints));
            ret.Add(checkVar127AsGyroAvailible);

            ret.Add(SetVarGlobalBitToLocal(35, 158, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
            ret.Add(new byte[] { 0xB6, 0x9D, 0x9E });
            ret.Add(gyroDirectionSourceCompare);
            ret.Add(SetVarGlobalBitToLocal(36, 160, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));

            // This is the byte count of everything added so far. The trailer appended last is
            // derived from this count and the total size, so nothing may be appended after that
            // trailer.
            int calcAssignLen = ret.SelectMany(x => x).ToArray().Length;

            // The locked variable is set true here and cleared after the direction block, and
            // again in the mode path.
            if (lockedAxisBothExtracted)
                ret.Add(SetVarGlobalTrue(lockedVarGlobal, lockedVarLocal));

            ret.Add(SetVarGlobalBitToLocal(36, 159, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));

            // Y/Z directions add a 5-byte table whose last two bytes receive assignX's length,
            // followed by assignX itself.
            if (GamepadButtonExtensions.IsGyroYZDirection(gamepadButton))
            {
                ret.Add(SetVarGlobalBitToLocal(35, 157, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
                byte[] ifRangeLastGyroUpdateX =
                {
                    0xBD, 0x9D, 0x9E, 0x00, 0x00
                };

                byte[] assignX = new List<byte[]>
                {
                    new byte[] { 0xB6, 0x9E, 0x9D, 0xE8, 0x00, 0x0A, 0x00 },
                    gyroDirectionSourceCompare
                }.SelectMany(x => x).ToArray();

                // assignX is 7 fixed bytes plus gyroDirectionSourceCompare, so its length depends
                // on the GyroDirectionSource output.
                ifRangeLastGyroUpdateX[ifRangeLastGyroUpdateX.Length - 2] = (byte)(assignX.Length % 256);
                ifRangeLastGyroUpdateX[ifRangeLastGyroUpdateX.Length - 1] = (byte)(assignX.Length / 256);

                ret.Add(ifRangeLastGyroUpdateX);
                ret.Add(assignX);
            }
            ret.Add(gyroScaleAssign.SelectMany(x => x).ToArray());

            VirtualGlobalAnalogButtonEnum gamepadVirtualGlobalAnalogEnumX;

            // Picks the analog enum for the destination. A stick X command maps to that stick's
            // right direction and a Y command to its up direction. The trigger command maps to the
            // left trigger for index 1 and to the right trigger for any other index. Any other
            // command returns null and drops the parts built so far.
            switch ((REWASD_MACRO_COMMAND)dstAxis)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:

                    if (dstTriggerIndex - 1 == 0)
                    {
                        gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_TRIGGER_ANALOG, false);
                    }
                    else
                    {
                        gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_TRIGGER_ANALOG, false);
                    }

                    break;

                default:
                    return null;
            }

            var tiltVirtualGamepadStickDirection = GyroTiltCompileVirtualGamepadStickRelativeDirection(gamepadVirtualGlobalAnalogEnumX, 0x51, true, false);

            // The last two bytes hold the length of tiltVirtualGamepadStickDirection, which is
            // appended directly after this 20-byte table.
            byte[] calcAssignXTemp1 =
            {
                0xB6, 0x56, 0x51,
                0xB8, 0x51, 0x55,
                0xB6, 0x55, 0x56,
                0xB6, 0x59, 0x51,
                0xBF, 0x59,
                0xAC, 0x59, 0x64, 0x00, (byte)(tiltVirtualGamepadStickDirection.Length % 256), (byte)(tiltVirtualGamepadStickDirection.Length / 256)
            };

            // Bytes 2 and 3 carry gyroDelay; the last two are patched below with
            // gyroCircular360Configure1's length, which is 14.
            byte[] assignRangeXTmp1 =
            {
                0xAA, 0x5A, (byte)(gyroDelay % 256), (byte)(gyroDelay / 256), 0x00, 0x00
            };

            byte[] gyroCircular360Configure1 =
            {
                0xB6, 0x59, 0x53,
                0xB8, 0x59, 0x56,
                0xBF, 0x59,
                0xAC, 0x59, 0xE8, 0x03, 0x00, 0x00
            };

            assignRangeXTmp1[assignRangeXTmp1.Length - 2] = (byte)(gyroCircular360Configure1.Length % 256);
            assignRangeXTmp1[assignRangeXTmp1.Length - 1] = (byte)(gyroCircular360Configure1.Length / 256);

            // The last two bytes receive calcAssignXTemp1's 20 bytes plus the length of the
            // direction output; a 30-byte output gives 50, 0. These tables sit in exactly this
            // order inside gyroDirectionBlock, so reordering them breaks the lengths.
            gyroCircular360Configure1[gyroCircular360Configure1.Length - 2] = (byte)((calcAssignXTemp1.Length + tiltVirtualGamepadStickDirection.Length) % 256);
            gyroCircular360Configure1[gyroCircular360Configure1.Length - 1] = (byte)((calcAssignXTemp1.Length + tiltVirtualGamepadStickDirection.Length) / 256);

            // In the third part, the 9 after 0xAE, 0x5A, 0x00, 0x00 equals the nine bytes that
            // follow it, and the 4 after 0x06 equals the four bytes after that. Editing those runs
            // means updating both counts.
            byte[] gyroDirectionBlock = new List<byte[]>
            {
                new byte[] { 0xB6, 0x07, 0xAB, flagEqual0, valueZeroLowByte, 0xB6, 0x51, 0x07, 0xC3, 0x07, 0x02, 0x00, 0xBF, 0x51 },
                deflectionInit,
                new byte[] {
                    0xB6, 0x52, 0x5A, 0xE0, 0x52, deflectionPointsCount, 0x32,
                    0xAE, 0x5A, 0x00, 0x00, 0x09, 0x00,
                    0xB9, 0x51, 0x52, 0xBA, 0x51, 0x5A,
                    0x06, 0x04, 0x00,
                    0x96, 0x51, 0x00, 0x00,
                    0xC3, 0x07, 0x02, 0x00, 0xC0, 0x51, flagNotEqual0, valueNotZeroLowByte,
                    0xB6, 0x53, 0x51
                },
                assignRangeXTmp1,
                gyroCircular360Configure1,
                calcAssignXTemp1,
                tiltVirtualGamepadStickDirection
            }.SelectMany(x => x).ToArray();

            // This header's length counts only gyroDirectionBlock, while the part added before it
            // counts header plus block, which is the block length plus 4. Any length of 65536 or
            // more would lose its high part in these casts.
            byte[] gyroDirectionBlockHeader = new byte[] { rotationFlag, 0xAB, (byte)(gyroDirectionBlock.Length % 256), (byte)(gyroDirectionBlock.Length / 256) };

            ret.Add(new byte[] { 0xAE, 0x9F, 0x00, 0x00, 0x03, 0x00, 0x06, (byte)((gyroDirectionBlockHeader.Length + gyroDirectionBlock.Length) % 256), (byte)((gyroDirectionBlockHeader.Length + gyroDirectionBlock.Length) / 256) });
            ret.Add(gyroDirectionBlockHeader);
            ret.Add(gyroDirectionBlock);

            if (lockedAxisBothExtracted)
                ret.Add(SetVarGlobalFalse(lockedVarGlobal, lockedVarLocal));

            // The timer period byte comes from the analyzer's Performance setting through
            // GetGyroTiltVirtualTimerPeriod.
            byte[] timerPeriod = new byte[] { 0x14, GetGyroTiltVirtualTimerPeriod(configDataAnalyzer.Performance), 0x00 };
            ret.Add(timerPeriod);

            // Deflector run for the single axis, with the same layout as in
            // TiltVirtualStickRelativeRelease. Trigger commands get one extra byte after the 7:
            // the zero-based trigger index.
            List<byte[]> virtualGamepadStickRelativeDeflectorParts = new List<byte[]>
            {
                new byte[] {
                    150, 7, 0, 0, 200, gamepadVarWritePositionGlobal, gamepadVarWritePositionLocal, 8,
                    183, 7, gamepadVarWritePositionLocal, 200, varGlobal, varLocal, 8,
                    183, 7, varLocal
                }
            };

            if (IsTriggerCommand(dstAxis))
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7, gamepadVarTriggerIndex });
            }
            else
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7 });
            }

            virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { 20, 1, 0 });

            byte[] virtualGamepadStickRelativeDeflector = virtualGamepadStickRelativeDeflectorParts.SelectMany(x => x).ToArray();

            // This array and virtualGamepadStickRelativeDeflector can each be added twice, in the
            // mode block and in the release block. Changing either after adding it would change
            // every place it appears.
            var resetVirtualGamepadStickRelativeDirection = ResetVirtualGamepadStickRelativeDirection(0xFF);

            // Mode indices outside 1 to 19, including the default 0, skip the mode-gated block
            // entirely.
            if (modeIndex >= 1 && modeIndex <= 19)
            {
                byte[] checkIfMDPropertyValueEquals = CompileProfileModeCheck(modeIndex);

                List<byte[]> modeBlockParts = new List<byte[]> { new byte[] { 0x05 } };

                if (lockedAxisBothExtracted)
                    modeBlockParts.Add(SetVarGlobalFalse(lockedVarGlobal, lockedVarLocal));

                modeBlockParts.Add(resetVirtualGamepadStickRelativeDirection);
                modeBlockParts.Add(virtualGamepadStickRelativeDeflector);
                modeBlockParts.Add(new byte[] { 0x00 });

                byte[] modeBlock = modeBlockParts.SelectMany(x => x).ToArray();

                // The last two bytes of the mode check are overwritten with modeBlock's length.
                // That length covers the 0x05 opener, the optional locked clear, the reset, the
                // deflector and the 0x00 closer.
                checkIfMDPropertyValueEquals[checkIfMDPropertyValueEquals.Length - 2] = (byte)(modeBlock.Length % 256);
                checkIfMDPropertyValueEquals[checkIfMDPropertyValueEquals.Length - 1] = (byte)(modeBlock.Length / 256);

                ret.Add(checkIfMDPropertyValueEquals);
                ret.Add(modeBlock);
            }

            // The 0x0C in the first row equals the twelve bytes that follow it, up to the final
            // three. Those final three end in the release-block length, patched below.
            byte[] ifTriggerChanged = new byte[]
            {
                0xBD, 0x9F, 0xA0, 0x0C, 0x00,
                0xB6, 0xA0, 0x9F,
                0xAE, 0x9F, 0x00, 0x00, 0x03, 0x00,
                0x06, 0x03, 0x00,
                0x06, 0x00, 0x00
            };

            // The last part of the release block; it is counted in releaseBlockLength.
            byte[] resetJumpTimes = new byte[]
            {
                0xE8, 0x00, 0x0A, 0x00, 0x96, 0xA8, 0x00, 0x00, 0x96, 0x56, 0x00, 0x00, 0x96, 0x55, 0x00, 0x00
            };

            // The length must equal the three parts appended directly after ifTriggerChanged, in
            // that order.
            int releaseBlockLength = resetVirtualGamepadStickRelativeDirection.Length + virtualGamepadStickRelativeDeflector.Length + resetJumpTimes.Length;
            ifTriggerChanged[ifTriggerChanged.Length - 2] = (byte)(releaseBlockLength % 256);
            ifTriggerChanged[ifTriggerChanged.Length - 1] = (byte)(releaseBlockLength / 256);

            ret.Add(ifTriggerChanged);
            ret.Add(resetVirtualGamepadStickRelativeDirection);
            ret.Add(virtualGamepadStickRelativeDeflector);
            ret.Add(resetJumpTimes);

            // If ifEnd is the summed byte size of ret's parts, then ifEnd + 3 is the full output
            // size including the trailer. The value is then minus the distance from the
            // calcAssignLen offset to the end. For example, calcAssignLen 40 and ifEnd 300 give
            // -263, which the masks emit as 0xF9, 0xFE.
            var ifEnd = XBUtils.GetListRangeElementsTotalSize(ref ret, 0, ret.Count);
            int ifBlockElementsLength = calcAssignLen - (ifEnd + 3);

            var ifBlockElementsLengthLsb = (byte)(ifBlockElementsLength & 0xFF);
            var ifBlockElementsLengthMsb = (byte)((ifBlockElementsLength >> 8) & 0xFF);

            var removeVirtualStickRelativeDeflectorBit = new byte[] {
                0x06, ifBlockElementsLengthLsb, ifBlockElementsLengthMsb
            };

            ret.Add(removeVirtualStickRelativeDeflectorBit);

            return ret.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the release for a single gyro axis: 0x02, an optional locked clear, the direction
        /// reset, the deflector run, then 0x01. It returns null only for a trigger command with
        /// index 0; it does not itself test dstAxis against the commands the press routine accepts.
        /// </summary>
        private static byte[] GyroVirtualDirectionRelativeRelease(ConfigDataAnalyzer configDataAnalyzer, byte dstAxis, int dstTriggerIndex, byte varGlobal, byte varLocal)
        {
            // if TriggerIndex == 0x00 then the dstAxis is "LeftTriggerAnalog" or "RightTriggerAnalog" - can not be compiled
            if (IsTriggerCommand(dstAxis) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("GyroVirtualDirectionRelativeRelease: invalid TriggerIndex!", false);
                return null;
            }

            byte gamepadVarTriggerIndex = (byte)(dstTriggerIndex - 1);

            var gamepadVarWritePositionGlobal = MacroCompiler.GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstAxis, dstTriggerIndex);
            var gamepadVarWritePositionLocal = MacroCompiler.GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstAxis, dstTriggerIndex);

            bool lockedAxisBothExtracted = false;

            byte lockedVarGlobal = MacroCompiler.GetVarGlobalLockedVirtualRelativeAxis(varGlobal);
            byte lockedVarLocal = MacroCompiler.GetVarLocalLockedVirtualRelativeAxis(lockedVarGlobal);
            if (lockedVarGlobal != 0 && lockedVarLocal != 0)
            {
                lockedAxisBothExtracted = true;
            }

            // Same layout as the deflector in GyroVirtualDirectionRelativePress, including the
            // extra trigger-index byte for trigger commands.
            List<byte[]> virtualGamepadStickRelativeDeflectorParts = new List<byte[]>
            {
                new byte[] {
                    150, 7, 0, 0, 200, gamepadVarWritePositionGlobal, gamepadVarWritePositionLocal, 8,
                    183, 7, gamepadVarWritePositionLocal, 200, varGlobal, varLocal, 8,
                    183, 7, varLocal
                }
            };

            if (IsTriggerCommand(dstAxis))
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7, gamepadVarTriggerIndex });
            }
            else
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7 });
            }

            virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { 20, 1, 0 });

            byte[] virtualGamepadStickRelativeDeflector = virtualGamepadStickRelativeDeflectorParts.SelectMany(x => x).ToArray();

            List<byte[]> ret = new List<byte[]>();

            ret.Add(new byte[] { 0x02 });

            if (lockedAxisBothExtracted)
                ret.Add(SetVarGlobalFalse(lockedVarGlobal, lockedVarLocal));

            ret.Add(ResetVirtualGamepadStickRelativeDirection(0xFF));
            ret.Add(virtualGamepadStickRelativeDeflector);
            ret.Add(new byte[] { 0x01 });

            return ret.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the press sequence for tilt directions on one relative axis or trigger. It
        /// returns null for a trigger command with index 0, for lean buttons, and for an
        /// unsupported dstAxis. It follows the gyro press layout but has no delay, scale or Y/Z
        /// step, writes its inner lengths directly into checkVar82AsGyroAvailible, and its
        /// deflector omits the write-position pair.
        /// </summary>
        private static byte[] TiltVirtualDirectionRelativePress(ConfigDataAnalyzer configDataAnalyzer, GamepadButton gamepadButton, ushort controllerIndexBitmask, byte dstAxis, int dstTriggerIndex, byte varGlobal, byte varLocal, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool dstDirectionNegavite, byte modeIndex)
        {
            // if TriggerIndex == 0x00 then the dstAxis is "LeftTriggerAnalog" or "RightTriggerAnalog" - can not be compiled
            if (IsTriggerCommand(dstAxis) && dstTriggerIndex == 0)
            {
                Tracer.TraceWrite("TiltVirtualDirectionRelativePress: invalid TriggerIndex!", false);
                return null;
            }

            byte gamepadVarTriggerIndex = (byte)(dstTriggerIndex - 1);

            List<byte[]> ret = new List<byte[]>();

            byte deflectionPointsCount = (byte)(deflectionPoints.Count);

            bool isNegativeForGamepad = false;

            // The lean check comes after the trigger check, so a lean button on a trigger with
            // index 0 logs the trigger message.
            if (GamepadButtonExtensions.IsGyroLean(gamepadButton))
            {
                return null;
            }

            byte[] deflectionInit = new byte[] { 0xB6, 0x5A, 0xA5, 0xBF, 0x5A };

            byte[] controllerDeflectionBitmaskSourceStickX = null;

            // Left and right use a 5-byte source part. Every other button uses a 7-byte form, with
            // its last two bytes in the other order and 0xC0, 0xA5 appended. Both forms carry
            // controllerIndexBitmask low byte then high byte.
            if (gamepadButton == GamepadButton.BTN_GYRO_TILT_LEFT || gamepadButton == GamepadButton.BTN_GYRO_TILT_RIGHT)
            {
                controllerDeflectionBitmaskSourceStickX = new byte[] { 0x2C, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA5, 0x20 };
            }
            else
            {
                controllerDeflectionBitmaskSourceStickX = new byte[] { 0x2C, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0x20, 0xA5, 0xC0, 0xA5 };
            }

            // Lean-left is not listed here, but lean buttons have already returned null above.
            if (gamepadButton == GamepadButton.BTN_GYRO_TILT_LEFT || gamepadButton == GamepadButton.BTN_GYRO_TILT_DOWN)
            {
                isNegativeForGamepad = true;
            }

            byte flagEqual0 = 0xC0;
            byte valueZeroLowByte = 0x07;

            byte flagNotEqual0 = 0xC0;
            byte valueNotZeroLowByte = 0x51;

            if (!isNegativeForGamepad)
            {
                flagEqual0 = 0xFF;
                valueZeroLowByte = 0xFF;
            }

            if (!dstDirectionNegavite)
            {
                flagNotEqual0 = 0xFF;
                valueNotZeroLowByte = 0xFF;
            }

            bool lockedAxisBothExtracted = false;

            byte lockedVarGlobal = MacroCompiler.GetVarGlobalLockedVirtualRelativeAxis(varGlobal);
            byte lockedVarLocal = MacroCompiler.GetVarLocalLockedVirtualRelativeAxis(lockedVarGlobal);

            if (lockedVarGlobal != 0 && lockedVarLocal != 0)
            {
                lockedAxisBothExtracted = true;
            }

            // Added directly after the InitDeflection output, before calcAssignLen is taken.
            byte[] virtualGamepadStickRelativeDeflectorRelease = new byte[] {
                0x96, 0x56, 0x00, 0x00,
                0x96, 0x55, 0x00, 0x00
            };

            // calcAssignLen covers these three parts, so the trailer refers back to the point just
            // after the bit assignment on 160.
            ret.Add(InitDeflection(ref deflectionPoints));
            ret.Add(virtualGamepadStickRelativeDeflectorRelease);

            ret.Add(SetVarGlobalBitToLocal(36, 160, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
            var calcAssignLen = ret.SelectMany(x => x).ToArray().Length;

            if (lockedAxisBothExtracted)
                ret.Add(SetVarGlobalTrue(lockedVarGlobal, lockedVarLocal));

            ret.Add(SetVarGlobalBitToLocal(36, 159, MacroCompiler.GetFirstNonZeroBit(controllerIndexBitmask)));
            ret.Add(controllerDeflectionBitmaskSourceStickX);

            VirtualGlobalAnalogButtonEnum gamepadVirtualGlobalAnalogEnumX;

            switch ((REWASD_MACRO_COMMAND)dstAxis)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false);
                    break;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:

                    if (dstTriggerIndex - 1 == 0)
                    {
                        gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_TRIGGER_ANALOG, false);
                    }
                    else
                    {
                        gamepadVirtualGlobalAnalogEnumX = MacroCompiler.GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_TRIGGER_ANALOG, false);
                    }

                    break;

                default:
                    return null;
            }

            // The third argument is false here, while the gyro routine passes true.
            var tiltVirtualGamepadStickDirection = GyroTiltCompileVirtualGamepadStickRelativeDirection(gamepadVirtualGlobalAnalogEnumX, 0x51, false, false);

            // 14 bytes; it lacks the six-byte tail with the 0xAC run that the gyro version
            // carries.
            byte[] calcAssignXTemp1 =
            {
                0xB6, 0x56, 0x51,
                0xB8, 0x51, 0x55,
                0xB6, 0x55, 0x56,
                0xB6, 0x59, 0x51,
                0xBF, 0x59
            };

            // Both counts follow from this table's own layout. After the first length field come
            // 20 more bytes, so 20 + 14 = 34 spans them plus calcAssignXTemp1. After the second
            // field come 8 more bytes, giving 22. Changing either run or calcAssignXTemp1 means
            // updating these constants.
            byte[] checkVar82AsGyroAvailible = new byte[]
            {
                0xB6, 0x52, 0x5A, 0xE0, 0x52, deflectionPointsCount, 0x32,
                0xAE, 0x52, 0x00, 0x00, (byte)((20 + calcAssignXTemp1.Length) % 256), (byte)((20 + calcAssignXTemp1.Length) / 256),
                0xB9, 0x51, 0x52, 0xBA, 0x51, 0x5A,
                0xAE, 0x51, 0x00, 0x00, (byte)((8 + calcAssignXTemp1.Length) % 256), (byte)((8 + calcAssignXTemp1.Length) / 256),
                0xC3, 0x07, 0x02, 0x00, 0xC0, 0x51, flagNotEqual0, valueNotZeroLowByte
            };

            byte[] tiltDirectionBlock = new List<byte[]>
            {
                new byte[] { 0xB6, 0x07, 0xA5, flagEqual0, valueZeroLowByte, 0xB6, 0x51, 0x07, 0xC3, 0x07, 0x02, 0x00, 0xBF, 0x51 },
                deflectionInit,
                checkVar82AsGyroAvailible,
                calcAssignXTemp1,
                tiltVirtualGamepadStickDirection
            }.SelectMany(x => x).ToArray();

            // The length counts only tiltDirectionBlock, because this routine has no separate
            // block header.
            ret.Add(new byte[] { 0xAE, 0x9F, 0x00, 0x00, 0x03, 0x00, 0x06, (byte)(tiltDirectionBlock.Length % 256), (byte)(tiltDirectionBlock.Length / 256) });
            ret.Add(tiltDirectionBlock);

            if (lockedAxisBothExtracted)
                ret.Add(SetVarGlobalFalse(lockedVarGlobal, lockedVarLocal));

            byte[] timerPeriod = new byte[] { 0x14, MacroCompiler.GetGyroTiltVirtualTimerPeriod(configDataAnalyzer.Performance), 0x00 };
            ret.Add(timerPeriod);

            // An 11-byte prefix that uses only the caller's variable pair, followed by the axis
            // bytes and, for triggers, the zero-based trigger index.
            List<byte[]> virtualGamepadStickRelativeDeflectorParts = new List<byte[]>
            {
                new byte[] { 150, 7, 0, 0, 200, varGlobal, varLocal, 8, 183, 7, varLocal }
            };

            if (IsTriggerCommand(dstAxis))
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7, gamepadVarTriggerIndex });
            }
            else
            {
                virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { dstAxis, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstAxis) / 256u), 7 });
            }

            virtualGamepadStickRelativeDeflectorParts.Add(new byte[] { 20, 1, 0 });

            byte[] virtualGamepadStickRelativeDeflector = virtualGamepadStickRelativeDeflectorParts.SelectMany(x => x).ToArray();

            var resetVirtualGamepadStickRelativeDirection = ResetVirtualGamepadStickRelativeDirection(0xFF);

            if (modeIndex >= 1 && modeIndex <= 19)
            {
                byte[] checkIfMDPropertyValueEquals = CompileProfileModeCheck(modeIndex);

                List<byte[]> modeBlockParts = new List<byte[]> { new byte[] { 0x05 } };

                if (lockedAxisBothExtracted)
                    modeBlockParts.Add(SetVarGlobalFalse(lockedVarGlobal, lockedVarLocal));

                modeBlockParts.Add(resetVirtualGamepadStickRelativeDirection);
                modeBlockParts.Add(virtualGamepadStickRelativeDeflector);
                modeBlockParts.Add(new byte[] { 0x00 });

                byte[] modeBlock = modeBlockParts.SelectMany(x => x).ToArray();

                checkIfMDPropertyValueEquals[checkIfMDPropertyValueEquals.Length - 2] = (byte)(modeBlock.Length % 256);
                checkIfMDPropertyValueEquals[checkIfMDPropertyValueEquals.Length - 1] = (byte)(modeBlock.Length / 256);

                ret.Add(checkIfMDPropertyValueEquals);
                ret.Add(modeBlock);
            }

            // The 0x06 after 0xA0 equals the six bytes that follow it, up to the final three.
            // Those three end in the release-block length, patched below.
            byte[] assignRangeXTmp2 =
            {
                0xBD, 0x9F, 0xA0, 0x06, 0x00,
                0xB6, 0xA0, 0x9F,
                0x06, 0x03, 0x00,
                0x06, 0x00, 0x00
            };

            // The same eight bytes as virtualGamepadStickRelativeDeflectorRelease, appended as the
            // last part of the release block.
            byte[] assignSewTmpRangeXTmp1 =
            {
                0x96, 0x56, 0x00, 0x00,
                0x96, 0x55, 0x00, 0x00
            };

            // Covers the reset, the deflector and assignSewTmpRangeXTmp1, appended in that order
            // directly after assignRangeXTmp2.
            int releaseBlockLength = resetVirtualGamepadStickRelativeDirection.Length + virtualGamepadStickRelativeDeflector.Length + assignSewTmpRangeXTmp1.Length;
            assignRangeXTmp2[assignRangeXTmp2.Length - 2] = (byte)(releaseBlockLength % 256);
            assignRangeXTmp2[assignRangeXTmp2.Length - 1] = (byte)(releaseBlockLength / 256);

            ret.Add(assignRangeXTmp2);
            ret.Add(resetVirtualGamepadStickRelativeDirection);
            ret.Add(virtualGamepadStickRelativeDeflector);
            ret.Add(assignSewTmpRangeXTmp1);

            // The same trailer as in the gyro routine. With its own 3 bytes included, the value is
            // minus the distance from calcAssignLen to the end of the output, masked into two
            // bytes.
            var ifEnd = XBUtils.GetListRangeElementsTotalSize(ref ret, 0, ret.Count);
            int ifBlockElementsLength = calcAssignLen - (ifEnd + 3);

            var ifBlockElementsLengthLsb = (byte)(ifBlockElementsLength & 0xFF);
            var ifBlockElementsLengthMsb = (byte)((ifBlockElementsLength >> 8) & 0xFF);

            var removeVirtualStickRelativeDeflectorBit = new byte[] {
                0x06, ifBlockElementsLengthLsb, ifBlockElementsLengthMsb
            };

            ret.Add(removeVirtualStickRelativeDeflectorBit);

            return ret.SelectMany(x => x).ToArray();
        }
    }
}
