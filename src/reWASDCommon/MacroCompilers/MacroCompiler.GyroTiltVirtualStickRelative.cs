/*
 * Builds byte programs for relative virtual-stick output and for one relative virtual axis, using
 * the isTiltMode flag to choose between a gyro builder and a tilt builder. A press builder joins
 * fixed byte blocks and patches fields into them. These fields are the controller bitmask, the
 * stick update offset, axis variable indices, inversion bytes, scale factors, and two-byte lengths
 * (low byte first) giving how many following bytes a block covers. Each press builder measures a
 * leading setup prefix. It then ends with a three-byte block whose signed offset, counted from the
 * program's end, points back to the end of that prefix. Release builders emit a short sequence
 * that clears the lock flags when they are in use, resets the stick direction and rewrites both
 * stick axes. The deflection point list is encoded by InitDeflection, and its count is written
 * into each axis section.
 */
using reWASDCommon.Infrastructure.Enums;

using System;
using System.Collections.Generic;
using System.Linq;

using static JalraLia.NET.Common.Utils.Tracer;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.XBUtilModel;
using BelsaZo;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Dispatches a relative stick press to the tilt or gyro builder. The gyro path takes its
        /// scale factors from directionalGroup, cast to ushort, and its performance setting from
        /// the analyzer. The tilt path reads the analyzer itself and ignores directionalGroup. A
        /// null from the tilt builder, returned for unsupported stick commands, is passed straight
        /// through.
        /// </summary>
        private static byte[] GyroTiltVirtualStickRelativePress(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode, ushort controllerIndexBitmask, BaseDirectionalAnalogGroup directionalGroup, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, ref System.Collections.Generic.List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, byte modeIndex = 0)
        {
            if (isTiltMode)
            {
                return TiltVirtualStickRelativePress(configDataAnalyzer, controllerIndexBitmask, dstStickX, dstStickY, varGlobalX, varLocalX, varGlobalY, varLocalY, ref deflectionPoints, invertX, invertY, modeIndex);
            }
            else
            {
                return GyroVirtualStickRelativePress(controllerIndexBitmask, dstStickX, dstStickY, varGlobalX, varGlobalY, ref deflectionPoints, invertX, invertY, (ushort)directionalGroup.ScaleFactorX, (ushort)directionalGroup.ScaleFactorY, configDataAnalyzer.Performance, modeIndex);
            }
        }

        /// <summary>
        /// The gyro release needs only the stick commands and global variables. The tilt release
        /// also receives the analyzer and the local variable indices.
        /// </summary>
        private static byte[] GyroTiltVirtualStickRelativeRelease(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY)
        {
            if (isTiltMode)
            {
                return TiltVirtualStickRelativeRelease(configDataAnalyzer, dstStickX, dstStickY, varGlobalX, varLocalX, varGlobalY, varLocalY);
            }
            else
            {
                return GyroVirtualStickRelativeRelease(dstStickX, dstStickY, varGlobalX, varGlobalY);
            }
        }

        private static byte[] GyroTiltVirtualDirectionPress(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode, GamepadButton gamepadButton, ushort controllerIndexBitmask, byte dstStickAxis, bool dstDirectionNegavite, int dstTriggerIndex, byte varGlobalAxis, byte varLocalAxis, ref System.Collections.Generic.List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, byte modeIndex)
        {
            // A trigger target with dstTriggerIndex 0 is traced and rejected with null before
            // either builder runs.
            if (IsTriggerCommand(dstStickAxis) && dstTriggerIndex == 0) { TraceWrite("GyroTiltVirtualDirectionPress: invalid TriggerIndex!", false); return null; }
            if (isTiltMode)
            {
                return TiltVirtualDirectionRelativePress(configDataAnalyzer, gamepadButton, controllerIndexBitmask, dstStickAxis, dstTriggerIndex, varGlobalAxis, varLocalAxis, ref deflectionPoints, dstDirectionNegavite, modeIndex);
            }
            else
            {
                // The gyro builder gets an extra constant argument of 100 that the tilt builder
                // does not take.
                return GyroVirtualDirectionRelativePress(configDataAnalyzer, gamepadButton, controllerIndexBitmask, dstStickAxis, dstTriggerIndex, varGlobalAxis, varLocalAxis, ref deflectionPoints, dstDirectionNegavite, modeIndex, 100);
            }
        }

        private static byte[] GyroTiltVirtualDirectionRelease(ConfigDataAnalyzer configDataAnalyzer, bool isTiltMode, byte dstStickAxis, int dstTriggerIndex, byte varGlobalAxis, byte varLocalAxis)
        {
            // This is the same trigger-index check as in the press, so a press rejected for this
            // reason has its release rejected too.
            if (IsTriggerCommand(dstStickAxis) && dstTriggerIndex == 0) { TraceWrite("GyroTiltVirtualDirectionRelease: invalid TriggerIndex!", false); return null; }
            if (isTiltMode)
            {
                return TiltVirtualDirectionRelativeRelease(configDataAnalyzer, dstStickAxis, dstTriggerIndex, varGlobalAxis, varLocalAxis);
            }
            else
            {
                return GyroVirtualDirectionRelativeRelease(configDataAnalyzer, dstStickAxis, dstTriggerIndex, varGlobalAxis, varLocalAxis);
            }
        }
        /// <summary>
        /// Universal macro to move stick!
        /// </summary>
        /// <param name="scaleFactorX">Horizontal influence sensitivity factor</param>
        /// <param name="scaleFactorY">Vertical influence sensitivity factor</param>
        private static byte[] GyroVirtualStickRelativePress(ushort controllerIndexBitmask, byte dstStickX, byte dstStickY, byte varGlobalX, byte varGlobalY, ref System.Collections.Generic.List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, ushort scaleFactorX, ushort scaleFactorY, Performance performance, byte modeIndex = 0)
        {
            // Blocks are collected in order and flattened at the end. Several blocks store the
            // two-byte length of the blocks added right after them, so the order of the Add calls
            // must match the lengths written.
            System.Collections.Generic.List<byte[]> result = new System.Collections.Generic.List<byte[]>();
            // The point count is stored in one byte and written into both axis sections. It
            // describes the same list that InitDeflection encodes at the start.
            byte kfp = (byte)deflectionPoints.Count;

            // A dstStickX of 130 selects the left-stick update offset; any other value gets the
            // right-stick offset.
            long stickUpdateOffset = dstStickX == 130 ? VirtualGamepadLeftStickUpdateOffset : VirtualGamepadRightStickUpdateOffset;

            // Each axis keeps 255/255 unless that axis is inverted, in which case it gets 192/7.
            // The pair goes at positions 3 and 4 of that axis's first section segment.
            byte invertedDeadzoneX = 255;
            byte invertedLimitX = 255;
            byte invertedDeadzoneY = 255;
            byte invertedLimitY = 255;

            if (invertX)
            {
                invertedDeadzoneX = 192; // inverted
                invertedLimitX = 7; // inverted
            }

            if (invertY)
            {
                invertedDeadzoneY = 192; // inverted
                invertedLimitY = 7; // inverted
            }

            // These axis variables are patched into stickMove at indices 1/8 and 11/18.
            byte varLocalAxisX = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalAxisY = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            bool isLocked = false;

            // Locking is used only when all four looked-up values are nonzero. A zero on either
            // axis disables locking for both axes.
            byte lockedGlobalAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte lockedGlobalAxisY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte lockedLocalAxis = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxis);
            byte lockedLocalAxisY = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxisY);

            if (lockedGlobalAxis != 0 && lockedLocalAxis != 0
                && lockedGlobalAxisY != 0 && lockedLocalAxisY != 0)
            {
                isLocked = true;
            }

            // The cutoff starts at 4000. It is replaced by the first point's TravelDistance only
            // when that point has NewValue 0 and a distance above 4000. For example, 6000 is later
            // written as bytes 112, 23.
            ushort quickDeflectionCuttoff = 4000;

            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0
                && deflectionPoints[0].TravelDistance > 4000)
            {
                quickDeflectionCuttoff = deflectionPoints[0].TravelDistance;
            }

            // The controller bitmask is split into a low byte and a high byte; for example, 0x0102
            // gives 2 then 1. Every block below that embeds the bitmask uses the same split.
            byte[] emitGyroServiceEvent = new byte[] {
                232, 0, 10, 0,
                232, 1, 10, 0,
                45, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 169,
                150, 86, 0, 0,
                150, 85, 0, 0,
                150, 88, 0, 0,
                150, 87, 0, 0,
            };

            // This array is added here and added again inside the quick block below, so both
            // places carry identical bitmask bytes.
            byte[] gyroRelativeLocalSetup = new byte[] {
                174, 157, 0, 0, 7, 0,
                47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 168,
                6, 4, 0,
                46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 168,
            };

            result.Add(InitDeflection(ref deflectionPoints));
            result.Add(emitGyroServiceEvent);
            // This helper receives the index of the first nonzero bit of the bitmask, so only one
            // controller bit is used even when several are set.
            result.Add(SetVarGlobalBitToLocal(35, 158, GetFirstNonZeroBit(controllerIndexBitmask)));
            result.Add(new byte[] { 182, 157, 158 });
            result.Add(gyroRelativeLocalSetup);
            result.Add(SetVarGlobalBitToLocal(36, 160, GetFirstNonZeroBit(controllerIndexBitmask)));

            // This is the byte size of the six setup blocks above. The closing three-byte block's
            // offset lands at this position, so adding anything before this line moves that
            // target.
            int quickDeflectionSize = result.SelectMany(x => x).ToArray().Length;

            // The lock flags are set after the measured prefix and cleared again after the axis
            // sections.
            if (isLocked)
            {
                result.Add(SetVarGlobalTrue(lockedGlobalAxis, lockedLocalAxis));
                result.Add(SetVarGlobalTrue(lockedGlobalAxisY, lockedLocalAxisY));
            }

            result.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit(controllerIndexBitmask)));
            result.Add(SetVarGlobalBitToLocal(35, 157, GetFirstNonZeroBit(controllerIndexBitmask)));

            // The last two bytes receive the length of mergedQuickApplyFilter, which is appended
            // right after this block.
            byte[] quickFilterJump = new byte[] { 189, 157, 158, 0, 0 };

            List<byte[]> quick = new List<byte[]>();
            quick.Add(new byte[] { 182, 158, 157, 232, 0, 10, 0 });
            quick.Add(gyroRelativeLocalSetup);

            byte[] mergedQuickApplyFilter = quick.SelectMany(x => x).ToArray();
            quickFilterJump[quickFilterJump.Length - 2] = (byte)(mergedQuickApplyFilter.Length % 256);
            quickFilterJump[quickFilterJump.Length - 1] = (byte)(mergedQuickApplyFilter.Length / 256);
            result.Add(quickFilterJump);
            result.Add(mergedQuickApplyFilter);

            // This block is added after both scale blocks.
            byte[] scaleMerge = new byte[] { 222, 171, 172, 90 };

            // scaleFactorX fills the last two bytes; for example, 300 becomes 44, 1. The opening
            // bytes follow the same pattern as gyroRelativeLocalSetup but use variable 165.
            byte[] xRelativeScale = new byte[] {
                174, 157, 0, 0, 7, 0,
                47, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165,
                6, 4, 0,
                46, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165,
                182, 171, 165,
                184, 171, 168,
                182, 168, 165,
                233, 0, 171,
                171, 158, 171, 0, 128,
                181, 171, 255, 255, 255, 255, 3, 0,
                6, 4, 0,
                150, 171, 0, 0,
                156, 171, (byte)(scaleFactorX % 256), (byte)(scaleFactorX / 256)
            };

            // The Y block has no setup prefix of its own. It ends with scaleFactorY in the same
            // low/high form.
            byte[] yRelativeScale = new byte[] {
                45, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 166,
                182, 172, 166,
                184, 172, 169,
                182, 169, 166,
                233, 1, 172,
                172, 158, 172, 0, 128,
                181, 172, 255, 255, 255, 255, 3, 0,
                6, 4, 0,
                150, 172, 0, 0,
                156, 172, (byte)(scaleFactorY % 256), (byte)(scaleFactorY / 256)
            };

            result.Add(xRelativeScale);
            result.Add(yRelativeScale);
            result.Add(scaleMerge);

            // Joy out X relative compute body
            List<byte[]> posXSectionBodySegments = new List<byte[]>();
            // The inversion pair occupies indices 3 and 4. The Y segment has the same layout with
            // 172 and 92 in place of 171 and 81.
            posXSectionBodySegments.Add(new byte[] { 182, 7, 171, invertedDeadzoneX, invertedLimitX, 182, 81, 7, 195, 7, 2, 0, 191, 81 });
            // kfp sits at index 5. This segment is identical to the Y one except for the variables
            // 81 and 83.
            posXSectionBodySegments.Add(new byte[] { 182, 82, 90, 224, 82, kfp, 50, 174, 90, 0, 0, 9, 0, 185, 81, 82, 186, 81, 90, 6, 4, 0, 150, 81, 0, 0, 195, 7, 2, 0, 192, 81, 182, 83, 81 });

            // Joy out Y relative compute body
            List<byte[]> posYSectionBodySegments = new List<byte[]>();
            posYSectionBodySegments.Add(new byte[] { 182, 7, 172, invertedDeadzoneY, invertedLimitY, 182, 92, 7, 195, 7, 2, 0, 191, 92 });
            posYSectionBodySegments.Add(new byte[] { 182, 82, 90, 224, 82, kfp, 50, 174, 90, 0, 0, 9, 0, 185, 92, 82, 186, 92, 90, 6, 4, 0, 150, 92, 0, 0, 195, 7, 2, 0, 192, 92, 182, 84, 92 });

            byte[] posXSectionBody = posXSectionBodySegments.SelectMany(x => x).ToArray();
            byte[] posYSectionBody = posYSectionBodySegments.SelectMany(x => x).ToArray();

            // The cutoff goes at indices 2 and 3. The last two bytes are patched below with
            // deflectionCompute's length.
            byte[] quickDeflectionRecalculate = new byte[] { 170, 90, (byte)(quickDeflectionCuttoff % 256), (byte)(quickDeflectionCuttoff / 256), 0, 0 };

            // The last two bytes are patched below with stickMoveBody's length.
            byte[] deflectionCompute = new byte[] {
                182, 89, 83, 184, 89, 86, 191, 89, 182, 96, 89,
                182, 89, 84, 184, 89, 88, 191, 89, 182, 98, 89,
                150, 89, 0, 0,
                170, 96, 232, 3, 4, 0, 152, 89, 1, 0,
                170, 98, 232, 3, 4, 0, 152, 89, 1, 0,
                174, 89, 2, 0, 0, 0
            };

            byte[] xHistoryShift = new byte[] { 182, 86, 81, 184, 81, 85, 182, 85, 86 };
            byte[] yHistoryShift = new byte[] { 182, 88, 92, 184, 92, 87, 182, 87, 88 };

            // This is a template. Indices 1 and 8 take the X axis variable and indices 11 and 18
            // the Y axis variable. Index 21 is chosen by stick. Indices 22 to 25 take the update
            // offset, least significant byte first; for example, 0x00012345 gives 0x45, 0x23,
            // 0x01, 0x00.
            byte[] stickMove = new byte[] { 200, 0, 32, 8, 183, 32, 81, 201, 0, 32, 200, 0, 32, 8, 183, 32, 92, 201, 0, 32, 11, 0, 0, 0, 0, 0 };
            stickMove[1] = varLocalAxisX;
            stickMove[8] = varLocalAxisX;
            stickMove[11] = varLocalAxisY;
            stickMove[18] = varLocalAxisY;
            stickMove[21] = dstStickX == 130 ? (byte)91 : (byte)102;
            stickMove[22] = (byte)(stickUpdateOffset & 0xFF);
            stickMove[23] = (byte)((stickUpdateOffset >> 8) & 0xFF);
            stickMove[24] = (byte)((stickUpdateOffset >> 16) & 0xFF);
            stickMove[25] = (byte)((stickUpdateOffset >> 24) & 0xFF);

            byte[] stickMoveBody = new List<byte[]>() { xHistoryShift, yHistoryShift, stickMove }.SelectMany(x => x).ToArray();

            // Patching does not change array lengths, so these patches can run in either order.
            // They must, however, run before posModBase copies the arrays.
            quickDeflectionRecalculate[quickDeflectionRecalculate.Length - 2] = (byte)(deflectionCompute.Length % 256);
            quickDeflectionRecalculate[quickDeflectionRecalculate.Length - 1] = (byte)(deflectionCompute.Length / 256);
            deflectionCompute[deflectionCompute.Length - 2] = (byte)(stickMoveBody.Length % 256);
            deflectionCompute[deflectionCompute.Length - 1] = (byte)(stickMoveBody.Length / 256);

            byte[] posModBase = new List<byte[]>() { quickDeflectionRecalculate, deflectionCompute, stickMoveBody }.SelectMany(x => x).ToArray();

            // The header's last two bytes cover the X section, Y section and posModBase bodies
            // appended right after it; for example, 520 gives 8, 2.
            int sectionsLength = posXSectionBody.Length + posYSectionBody.Length + posModBase.Length;

            result.Add(new byte[] { 174, 159, 0, 0, 3, 0, 6,
                (byte)(sectionsLength % 256),
                (byte)(sectionsLength / 256),
            });

            result.Add(posXSectionBody);
            result.Add(posYSectionBody);
            result.Add(posModBase);

            if (isLocked)
            {
                // This clears the lock flags set before the sections.
                result.Add(SetVarGlobalFalse(lockedGlobalAxis, lockedLocalAxis));
                result.Add(SetVarGlobalFalse(lockedGlobalAxisY, lockedLocalAxisY));
            }

            #region Mode Handle
            // The second byte comes from the performance setting.
            byte[] timerIdle = new byte[] { 20, GetGyroTiltVirtualTimerPeriod(performance), 0 };
            result.Add(timerIdle);

            // Bytes 5 and 8 are chosen from the stick commands (23 or 25, and 24 or 26). Byte 11
            // is chosen as in stickMove, and bytes 12 to 15 hold the update offset.
            byte[] absoluteJoyCompensateMacro = new byte[] { 150, 7, 0, 0, 201, 0, 7, 201, 0, 7, 11, 0, 0, 0, 0, 0 };

            absoluteJoyCompensateMacro[5] = dstStickX == 130 ? (byte)23 : (byte)25;
            absoluteJoyCompensateMacro[8] = dstStickY == 131 ? (byte)24 : (byte)26;
            absoluteJoyCompensateMacro[11] = dstStickX == 130 ? (byte)91 : (byte)102;
            absoluteJoyCompensateMacro[12] = (byte)(stickUpdateOffset & 0xFF);
            absoluteJoyCompensateMacro[13] = (byte)((stickUpdateOffset >> 8) & 0xFF);
            absoluteJoyCompensateMacro[14] = (byte)((stickUpdateOffset >> 16) & 0xFF);
            absoluteJoyCompensateMacro[15] = (byte)((stickUpdateOffset >> 24) & 0xFF);

            // The same array instance is added both to the mode block and after jmpFJ. It is not
            // patched afterwards, so sharing it is harmless.
            byte[] joyJump = ResetVirtualGamepadStickRelativeDirection(255);

            // The mode check is emitted only for modeIndex 1 to 19. The default 0 and any value
            // above 19 leave it out.
            if (modeIndex >= 1 && modeIndex <= 19)
            {
                // The last two bytes of the returned block are patched with outsideNormal's
                // length.
                var jmpf = CompileProfileModeCheck(modeIndex);

                // The mode block opens with byte 5 and closes with byte 0. The lock flags are
                // cleared inside it, as they are after the sections.
                List<byte[]> allByteArrays = new List<byte[]>()
                {
                    new byte[] { 5 },
                };

                byte[] outsideNormal;

                if (isLocked)
                {
                    allByteArrays.Add(SetVarGlobalFalse(lockedGlobalAxis, lockedLocalAxis));
                    allByteArrays.Add(SetVarGlobalFalse(lockedGlobalAxisY, lockedLocalAxisY));
                }

                allByteArrays.Add(joyJump);
                allByteArrays.Add(absoluteJoyCompensateMacro);
                allByteArrays.Add(new byte[] { 0 });
                outsideNormal = allByteArrays.SelectMany(x => x).ToArray();
                jmpf[jmpf.Length - 2] = (byte)(outsideNormal.Length % 256);
                jmpf[jmpf.Length - 1] = (byte)(outsideNormal.Length / 256);
                result.Add(jmpf);
                result.Add(outsideNormal);
            }

            // The last two bytes receive foobar, which is the combined length of the three blocks
            // added right after this one.
            byte[] jmpFJ = new byte[] { 189, 159, 160, 12, 0, 182, 160, 159, 174, 159, 0, 0, 3, 0, 6, 3, 0, 6, 0, 0 };

            // This block repeats the two 232 groups and four 150 groups from emitGyroServiceEvent
            // and adds two 150 groups for variables 168 and 169.
            byte[] jj1 = new byte[] {
                232, 0, 10, 0,
                232, 1, 10, 0,
                150, 168, 0, 0,
                150, 169, 0, 0,
                150, 86, 0, 0,
                150, 85, 0, 0,
                150, 88, 0, 0,
                150, 87, 0, 0
            };

            int foobar = joyJump.Length + absoluteJoyCompensateMacro.Length + jj1.Length;
            jmpFJ[jmpFJ.Length - 2] = (byte)(foobar % 256);
            jmpFJ[jmpFJ.Length - 1] = (byte)(foobar / 256);

            result.Add(jmpFJ);
            result.Add(joyJump);
            result.Add(absoluteJoyCompensateMacro);
            result.Add(jj1);
            #endregion

            #region Latch idle -------------------------------------------------------------------------

            // This is the total byte size of every block added so far.
            int gyroMotionProcessSize = XBUtils.GetListRangeElementsTotalSize(ref result, 0, result.Count);

            // The offset is counted from the end of the three-byte block back to
            // quickDeflectionSize, so it is negative. For example, a prefix of 120 and a total of
            // 900 give -783, which is written as 241, 252 (the low 16 bits in two's complement).
            int idleDifferenceLen = quickDeflectionSize - (gyroMotionProcessSize + 3);

            byte idleDifferenceLenLo = (byte)((idleDifferenceLen) & 0xFF);
            byte idleDifferenceLenHi = (byte)(((idleDifferenceLen) >> 8) & 0xFF);

            byte[] XYProcessIdle = new byte[] {
             6,
             idleDifferenceLenLo,
             idleDifferenceLenHi,
            };

            result.Add(XYProcessIdle);
            #endregion
            // Flattens the blocks in the order they were added.
            return result.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the gyro release. It emits byte 2, optional lock clears, a direction reset and an
        /// axis reset, then byte 1.
        /// </summary>
        private static byte[] GyroVirtualStickRelativeRelease(byte dstStickX, byte dstStickY, byte varGlobalX, byte varGlobalY)
        {
            long stickUpdateOffset = dstStickX == 130 ? VirtualGamepadLeftStickUpdateOffset : VirtualGamepadRightStickUpdateOffset;

            byte varLocalAxisX = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalAxisY = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            // The same all-four-nonzero rule as in the press decides whether the lock flags are
            // cleared.
            bool isLocked = false;
            byte lockedGlobalAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte lockedGlobalAxisY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte lockedLocalAxis = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxis);
            byte lockedLocalAxisY = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxisY);

            if (lockedGlobalAxis != 0 && lockedLocalAxis != 0
                && lockedGlobalAxisY != 0 && lockedLocalAxisY != 0)
            {
                isLocked = true;
            }

            // Unlike absoluteJoyCompensateMacro in the press, bytes 5 and 8 here take the
            // looked-up gyro axis variables. Bytes 11 to 15 are filled the same way as in the
            // press.
            byte[] axisReset = new byte[] { 150, 7, 0, 0, 201, 0, 7, 201, 0, 7, 11, 0, 0, 0, 0, 0 };

            axisReset[5] = varLocalAxisX;
            axisReset[8] = varLocalAxisY;
            axisReset[11] = dstStickX == 130 ? (byte)91 : (byte)102;
            axisReset[12] = (byte)(stickUpdateOffset & 0xFF);
            axisReset[13] = (byte)((stickUpdateOffset >> 8) & 0xFF);
            axisReset[14] = (byte)((stickUpdateOffset >> 16) & 0xFF);
            axisReset[15] = (byte)((stickUpdateOffset >> 24) & 0xFF);

            List<byte[]> allByteArrays = new List<byte[]>()
                {
                    new byte[] { 2 },
                };

            if (isLocked)
            {
                allByteArrays.Add(SetVarGlobalFalse(lockedGlobalAxis, lockedLocalAxis));
                allByteArrays.Add(SetVarGlobalFalse(lockedGlobalAxisY, lockedLocalAxisY));
            }

            allByteArrays.Add(ResetVirtualGamepadStickRelativeDirection(255));
            allByteArrays.Add(axisReset);
            allByteArrays.Add(new byte[] { 1 });

            return allByteArrays.SelectMany(x => x).ToArray();
        }

        private static byte[] TiltVirtualStickRelativePress(ConfigDataAnalyzer configDataAnalyzer, ushort controllerIndexBitmask, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, ref System.Collections.Generic.List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, byte modeIndex = 0)
        {
            // Builds the tilt press. Its structure matches the gyro press, but it has a shorter
            // setup prefix and per-axis sections that embed their own direction blocks.
            System.Collections.Generic.List<byte[]> result = new System.Collections.Generic.List<byte[]>();

            Performance performance = configDataAnalyzer.Performance;

            // The point count is stored in one byte and written into both axis sections at index 5
            // of their third segment.
            byte kfp = (byte)deflectionPoints.Count;

            // This block is inserted into both axis sections, not after them as in the gyro path.
            byte[] scaleMerge = new byte[] { 222, 165, 166, 90 };

            // The controller bitmask occupies bytes 1 and 2, low byte first.
            byte[] copyTiltOutput = new byte[] { 44, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 165, 166, 192, 166 };

            byte invertedDeadzoneX = 255;
            byte invertedLimitX = 255;
            byte invertedDeadzoneY = 255;
            byte invertedLimitY = 255;

            if (invertX)
            {
                invertedDeadzoneX = 192; // inverted
                invertedLimitX = 7; // inverted
            }

            if (invertY)
            {
                invertedDeadzoneY = 192; // inverted
                invertedLimitY = 7; // inverted
            }

            // These absolute axis variables are used only in axisResetPayloadOutside.
            byte varGlobalAxisX = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalAxisX = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varGlobalAxisY = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);
            byte varLocalAxisY = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            bool isLocked = false;

            byte lockedGlobalAxis = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte lockedGlobalAxisY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte lockedLocalAxis = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxis);
            byte lockedLocalAxisY = GetVarLocalLockedVirtualRelativeAxis(lockedGlobalAxisY);

            if (lockedGlobalAxis != 0 && lockedLocalAxis != 0
                && lockedGlobalAxisY != 0 && lockedLocalAxisY != 0)
            {
                isLocked = true;
            }

            // These are the same sixteen bytes that resetHistoryTail adds at the end.
            byte[] resetHistory = new byte[] { 150, 86, 0, 0, 150, 85, 0, 0, 150, 88, 0, 0, 150, 87, 0, 0 };

            result.Add(InitDeflection(ref deflectionPoints));
            result.Add(resetHistory);
            // The bit helper receives the first nonzero bit of the bitmask, as in the gyro path.
            result.Add(SetVarGlobalBitToLocal(36, 160, GetFirstNonZeroBit(controllerIndexBitmask)));

            // This is the byte size of the three setup blocks. The closing offset lands here, so
            // anything added above this line moves that target.
            int tiltStartSize = result.SelectMany(x => x).ToArray().Length;

            // Locking needs all four looked-up values to be nonzero, the same rule as in the gyro
            // path.
            if (isLocked)
            {
                result.Add(SetVarGlobalTrue(lockedGlobalAxis, lockedLocalAxis));
                result.Add(SetVarGlobalTrue(lockedGlobalAxisY, lockedLocalAxisY));
            }

            result.Add(SetVarGlobalBitToLocal(36, 159, GetFirstNonZeroBit(controllerIndexBitmask)));
            result.Add(copyTiltOutput);

            VirtualGlobalAnalogButtonEnum analogButton;

            // Only the left and right absolute X commands are accepted. Any other value makes the
            // whole press return null, even though blocks have already been built.
            switch ((REWASD_MACRO_COMMAND)dstStickX)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    analogButton = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, false);
                    break;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    analogButton = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, false);
                    break;
                default:
                    return null;
            }

            // The direction block is built around variable 81. The Y axis uses 81 as well, because
            // each axis's first segment writes its value there.
            byte[] xDirection = GyroTiltCompileVirtualGamepadStickRelativeDirection(analogButton, 81, false, false);
            // Unlike the gyro version, this block also copies 81 into 89 and ends with an
            // operation on 89.
            byte[] xHistoryShift = new byte[] { 182, 86, 81, 184, 81, 85, 182, 85, 86, 182, 89, 81, 191, 89 };

            List<byte[]> posXSectionSegments = new List<byte[]>();
            posXSectionSegments.Add(new byte[] { 182, 7, 165, invertedDeadzoneX, invertedLimitX, 182, 81, 7, 195, 7, 2, 0, 191, 81 });
            posXSectionSegments.Add(scaleMerge);
            // The first patched pair is 18 plus the history length plus the direction length. Here
            // 18 is the number of bytes left in this segment after that pair. The second pair uses
            // 6, the bytes left after it. Both counts therefore reach the end of the X section;
            // for example, 14 and 20 give 52 and 40.
            posXSectionSegments.Add(new byte[] {
                182, 82, 90, 224, 82, kfp, 50, 174, 82, 0, 0,
                (byte)((18 + xHistoryShift.Length + xDirection.Length) % 256),
                (byte)((18 + xHistoryShift.Length + xDirection.Length) / 256),
                185, 81, 82, 186, 81, 90, 174, 81, 0, 0,
                (byte)((6 + xHistoryShift.Length + xDirection.Length) % 256),
                (byte)((6 + xHistoryShift.Length + xDirection.Length) / 256),
                195, 7, 2, 0, 192, 81 });
            posXSectionSegments.Add(xHistoryShift);
            posXSectionSegments.Add(xDirection);

            byte[] posXSectionBody = posXSectionSegments.SelectMany(x => x).ToArray();

            // Same rule for Y: only the left and right absolute Y commands are accepted, and
            // anything else returns null.
            switch ((REWASD_MACRO_COMMAND)dstStickY)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    analogButton = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_LEFT_THUMBSTICK_UP, false);
                    break;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    analogButton = GetVirtualGlobalAnalogEnum(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, false);
                    break;
                default:
                    return null;
            }

            byte[] yDirection = GyroTiltCompileVirtualGamepadStickRelativeDirection(analogButton, 81, false, false);
            byte[] yHistoryShift = new byte[] { 182, 88, 81, 184, 81, 87, 182, 87, 88, 182, 89, 81, 191, 89 };

            List<byte[]> posYSectionSegments = new List<byte[]>();
            posYSectionSegments.Add(new byte[] { 182, 7, 166, invertedDeadzoneY, invertedLimitY, 182, 81, 7, 195, 7, 2, 0, 191, 81 });
            posYSectionSegments.Add(scaleMerge);
            // The counts are derived exactly as for X, using the Y history and direction lengths.
            posYSectionSegments.Add(new byte[] {
                182, 82, 90, 224, 82, kfp, 50, 174, 82, 0, 0,
                (byte)((18 + yHistoryShift.Length + yDirection.Length) % 256),
                (byte)((18 + yHistoryShift.Length + yDirection.Length) / 256),
                185, 81, 82, 186, 81, 90, 174, 81, 0, 0,
                (byte)((6 + yHistoryShift.Length + yDirection.Length) % 256),
                (byte)((6 + yHistoryShift.Length + yDirection.Length) / 256),
                195, 7, 2, 0, 192, 81 });
            posYSectionSegments.Add(yHistoryShift);
            posYSectionSegments.Add(yDirection);

            byte[] posYSectionBody = posYSectionSegments.SelectMany(x => x).ToArray();

            // The header's last two bytes cover the X and Y sections appended right after it.
            result.Add(new byte[] { 174, 159, 0, 0, 3, 0, 6,
                (byte)((posXSectionBody.Length + posYSectionBody.Length) % 256),
                (byte)((posXSectionBody.Length + posYSectionBody.Length) / 256), });
            result.Add(posXSectionBody);
            result.Add(posYSectionBody);

            if (isLocked)
            {
                // This clears the lock flags set before the axis sections.
                result.Add(SetVarGlobalFalse(lockedGlobalAxis, lockedLocalAxis));
                result.Add(SetVarGlobalFalse(lockedGlobalAxisY, lockedLocalAxisY));
            }

            byte[] timerIdle = new byte[] { 20, GetGyroTiltVirtualTimerPeriod(performance), 0 };
            result.Add(timerIdle);

            #region Sticky Bypass

            // For each stick, the payload writes the command byte followed by that stick's output
            // gamepad bitmask, low byte first. The bitmask is looked up twice per stick. The
            // payload ends with 20, 1, 0.
            byte[] axisResetPayloadOutside = new byte[] {
                150, 7, 0, 0,
                200, varGlobalAxisX, varLocalAxisX, 8, 183, 7, varLocalAxisX,
                200, varGlobalX, varLocalX, 8, 183, 7, varLocalX,
                dstStickX,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),
                7,
                150, 7, 0, 0,
                200, varGlobalAxisY, varLocalAxisY, 8, 183, 7, varLocalAxisY,
                200, varGlobalY, varLocalY, 8, 183, 7, varLocalY,
                dstStickY,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),
                7,
                20, 1, 0 };

            byte[] joyJump = ResetVirtualGamepadStickRelativeDirection(255);

            // The mode block appears only for modeIndex 1 to 19. It opens with 5, closes with 0,
            // and its check's last two bytes hold its length.
            if (modeIndex >= 1 && modeIndex <= 19)
            {
                byte[] macroMode = CompileProfileModeCheck(modeIndex);

                List<byte[]> posOutsideSub = new();
                posOutsideSub.Add(new byte[] { 5 });

                if (isLocked)
                {
                    posOutsideSub.Add(SetVarGlobalFalse(lockedGlobalAxis, lockedLocalAxis));
                    posOutsideSub.Add(SetVarGlobalFalse(lockedGlobalAxisY, lockedLocalAxisY));
                }

                posOutsideSub.Add(joyJump);
                posOutsideSub.Add(axisResetPayloadOutside);
                posOutsideSub.Add(new byte[] { 0 });

                byte[] correctMinimal = posOutsideSub.SelectMany(x => x).ToArray();
                macroMode[macroMode.Length - 2] = (byte)(correctMinimal.Length % 256);
                macroMode[macroMode.Length - 1] = (byte)(correctMinimal.Length / 256);

                result.Add(macroMode);
                result.Add(correctMinimal);
            }

            // The last two bytes receive foobarObb, which is the combined length of the three
            // blocks added right after this one.
            byte[] jmpFJObb = new byte[] { 189, 159, 160, 6, 0, 182, 160, 159, 6, 3, 0, 6, 0, 0 };

            byte[] resetHistoryTail = new byte[] { 150, 86, 0, 0, 150, 85, 0, 0, 150, 88, 0, 0, 150, 87, 0, 0 };

            int foobarObb = joyJump.Length + axisResetPayloadOutside.Length + resetHistoryTail.Length;

            jmpFJObb[jmpFJObb.Length - 2] = (byte)(foobarObb % 256);
            jmpFJObb[jmpFJObb.Length - 1] = (byte)(foobarObb / 256);

            result.Add(jmpFJObb);
            result.Add(joyJump);
            result.Add(axisResetPayloadOutside);
            result.Add(resetHistoryTail);

            #endregion Sticky Bypass

            #region Latch idle -------------------------------------------------------------------------

            // This is the total byte size of every block so far, used for the closing offset.
            int gyroMotionProcessSize = XBUtils.GetListRangeElementsTotalSize(ref result, 0, result.Count);

            // Counted from the end of the three-byte block back to tiltStartSize, so the value is
            // negative and is written as its low 16 bits in two's complement.
            int idleDifferenceLen = tiltStartSize - (gyroMotionProcessSize + 3);

            byte idleDifferenceLenLo = (byte)((idleDifferenceLen) & 0xFF);
            byte idleDifferenceLenHi = (byte)(((idleDifferenceLen) >> 8) & 0xFF);

            byte[] XYProcessIdle = new byte[] {
             6,
             idleDifferenceLenLo,
             idleDifferenceLenHi,
            };

            result.Add(XYProcessIdle);

            #endregion Latch idle -------------------------------------------------------------------------

            // Flattens the blocks in the order they were added.
            return result.SelectMany(x => x).ToArray();
        }
    }
}
