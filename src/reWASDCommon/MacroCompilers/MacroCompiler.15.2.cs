/*
 * Builds byte-encoded macro command sequences that move the virtual gamepad's sticks and triggers
 * by relative amounts, and later reset that relative state. Each builder makes small
 * opcode-and-operand byte arrays, joins them in a fixed order with SelectMany, and returns one
 * flat array; null marks a validation failure. All builders share numbered variable slots: each
 * axis has a global relative slot (13 to 18) and a run of five consecutive local slots (105 to
 * 134), chosen by the getter tables at the end. Several blocks carry length fields, some
 * hand-counted and some computed, that must equal the byte count of what follows them, so adding
 * or removing bytes means recounting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using BelsaZo;
using static JalraLia.NET.Common.Utils.Tracer;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        private static byte[] CompileGetAxisValue(REWASD_MACRO_COMMAND command, int triggerIndex, ushort controllerIndexBitmask, byte resultVar, bool isAxisY = false)
        {
            // A trigger command with index 0 cannot be encoded, so the method traces and returns
            // null instead of a command.
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("VirtualDirectionPress: invalid TriggerIndex!");
                return null;
            }

            // Callers pass one-based trigger indexes, and the emitted byte is zero-based, so index
            // 2 becomes 1. Only the m_get_trigger branch emits it, so the wrapped value 255 that
            // index 0 produces for stick commands never appears.
            byte trigger = (byte)(triggerIndex - 1);

            byte[] cmd;
            // Stick reads carry two value slots, X then Y. The requested one gets resultVar and
            // the other gets slot 33, so stick reads are always five bytes. The bitmask is split
            // little-endian: the 32768 callers pass gives 32768 % 256 = 0 and 32768 / 256 = 128.
            if ((command == REWASD_MACRO_COMMAND.m_get_left_stick) || (command == REWASD_MACRO_COMMAND.m_get_right_stick))
            {
                if (!isAxisY)
                {
                    // X read: resultVar is the fourth byte.
                    cmd = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar, 33 };
                }
                else
                {
                    // Y read: the two slots swap, so resultVar is the fifth byte.
                    cmd = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 33, resultVar };
                }
                
            }
            else if (command == REWASD_MACRO_COMMAND.m_get_trigger)
            {
                // Trigger reads end with the zero-based trigger byte instead of a second slot.
                cmd = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar, trigger };
            }
            else
            {
                // Any other command gets the four-byte form with no trailing operand.
                cmd = new byte[] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), resultVar };
            }

            return cmd;
        }

        /// <summary>
        /// Only the up and down directions of either stick count as Y. Left, right and both
        /// triggers return false, which CompileGetAxisValue turns into the X slot layout.
        /// </summary>
        private static bool IsAxisY(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            if ((virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickUp) ||
                (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickDown) ||
                (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickUp) ||
                (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickDown))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the per-stick update block from three fixed fragments. The slot choices match the
        /// getter tables below: the left stick uses slots 7 and 8, 13 and 14, and 19 and 20. These
        /// are the numbers the absolute, relative and gyro getters give for left X and Y, and the
        /// right stick uses the next numbers. Slots 33 and 34 serve as working slots inside each
        /// fragment.
        /// </summary>
        private static byte[] VirtualGamepadStickUpdate(Stick stick)
        {
            List<byte[]> data = new List<byte[]>();

            byte x, y, x_deadzone_axis, y_deadzone_axis, x_deadzone_var, y_deadzone_var, direction_x, direction_y, result_var;

            switch (stick)
            {
                case Stick.Left:
                    x = 130;
                    y = 131;
                    x_deadzone_axis = 7;
                    y_deadzone_axis = 8;
                    x_deadzone_var = 13;
                    y_deadzone_var = 14;
                    direction_x = 19;
                    direction_y = 20;
                    result_var = 91;
                    break;
                case Stick.Right:
                    x = 132;
                    y = 133;
                    x_deadzone_axis = 9;
                    y_deadzone_axis = 10;
                    x_deadzone_var = 15;
                    y_deadzone_var = 16;
                    direction_x = 21;
                    direction_y = 22;
                    result_var = 102;
                    break;
                default:
                    // A stick value other than Left or Right yields null instead of a block.
                    return null;
            }

            // Each axis fragment ends with the group {x, 0, 128, 33}, the command byte, 0, 128,
            // slot shape that macroCommandSrcStickX and ResetVirtualDirectionRelativeInternal also
            // emit. The values 130 to 133 are also the destination command bytes that the reset
            // passes for the four stick axes.
            var calculateXDeadzoneVarCommand = new byte[] { 200, x_deadzone_axis, 33, 9, 200, x_deadzone_var, 34, 9, 183, 33, 34, 200, direction_x, 34, 9, 183, 33, 34, x, 0, 128, 33 };
            var calculateYDeadzoneVarCommand = new byte[] { 200, y_deadzone_axis, 33, 9, 200, y_deadzone_var, 34, 9, 183, 33, 34, 200, direction_y, 34, 9, 183, 33, 34, y, 0, 128, 33 };
            // The final fragment is the same for both sticks except its last slot, 91 or 102.
            var calculateDirectionCommand = new byte[] { 20, 0x01, 0, 8, result_var };
            

            data.Add(calculateXDeadzoneVarCommand);
            data.Add(calculateYDeadzoneVarCommand);
            data.Add(calculateDirectionCommand);

            // The result is the X fragment, then the Y fragment, then the final fragment,
            // flattened into one array.
            return data.SelectMany(item => item).ToArray();
        }

        /// <summary>
        /// Public entry for the left stick. It never returns null, because Stick.Left is a handled
        /// case.
        /// </summary>
        public static byte[] VirtualGamepadLeftStickUpdate()
        {
            return VirtualGamepadStickUpdate(Stick.Left);
        }

        /// <summary>
        /// Public entry for the right stick. Stick.Right is handled, so it never returns null.
        /// </summary>
        public static byte[] VirtualGamepadRightStickUpdate()
        {
            return VirtualGamepadStickUpdate(Stick.Right);
        }

        /// <summary>
        /// Emits the commands that move one virtual axis by stickDirectionValue relative to its
        /// current position. It validates the input, looks up the axis's slots, builds read and
        /// write-back fragments for this axis and, for stick axes, for its paired second axis. It
        /// then joins them in a fixed order that ends with the local and global error resets. It
        /// returns null when validation fails or the amount is zero.
        /// </summary>
        public static byte[] CompileVirtualGamepadStickRelativeDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, int stickDirectionValue, bool skipCutStickDirectionValue=false, bool skipValidation=false, bool isMouseZone = false)
        {
            // A button that IsVirtualStickDirection rejects gives null unless skipValidation is
            // set.
            if ((!skipValidation) && (!IsVirtualStickDirection(virtualGlobalAnalogButton))) return null;

            // A zero amount produces no command at all, so callers get null rather than an empty
            // array.
            if (stickDirectionValue == 0) return null;

            // Clamps to the signed 16-bit range: 40000 becomes 32767 and -40000 becomes -32768.
            // With skipCutStickDirectionValue set the full int passes through, and int.MinValue
            // would then make Math.Abs throw OverflowException.
            if (!skipCutStickDirectionValue)
            {
                if (stickDirectionValue > 32767) stickDirectionValue = 32767;
                else if (stickDirectionValue < -32768) stickDirectionValue = -32768;
            }

            // The sign is split off here and only the magnitude is encoded. The sign later decides
            // whether bytes 6 and 7 of the first fragment keep their 192 pair.
            bool sign = (stickDirectionValue >= 0);
            stickDirectionValue = Math.Abs(stickDirectionValue);
            // Magnitude as four little-endian bytes. For example, -300 gives sign false and {44,
            // 1, 0, 0}, and the clamped -32768 gives {0, 128, 0, 0}.
            var bytes = new[] { (byte)(stickDirectionValue & 0xFF), (byte)((stickDirectionValue >> 8) & 0xFF), (byte)((stickDirectionValue >> 16) & 0xFF), (byte)((stickDirectionValue >> 24) & 0xFF) };


            // The stickAxisTriggerIndex found here is reused for the second-axis reads below.
            REWASD_MACRO_COMMAND stickAxisMacroCommand = StickGetAxisCommand(virtualGlobalAnalogButton, out int stickAxisTriggerIndex);
            byte absoluteVar = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButton, out int recordTriggerIndex);
            byte restoreStickPositionVar = GetVirtualStickVar(virtualGlobalAnalogButton);
            byte var_global = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButton);
            byte var_local = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButton);
            // The shown getters give left stick X temp 109, restore 106, overflow 107 and lack
            // 108, all inside that axis's run of five local slots.
            byte var_restore = GetVarVirtualStickRelativeAxisRestore(virtualGlobalAnalogButton);
            byte var_overflow = GetVarVirtualStickRelativeAxisOverflow(virtualGlobalAnalogButton);
            byte var_lack = GetVarVirtualStickRelativeAxisLack(virtualGlobalAnalogButton);
            byte var_temp = GetVarVirtualStickRelativeAxisTemp(virtualGlobalAnalogButton);


            {
                // The paired axis supplies its own command, so its reads land in that axis's
                // overflow, lack and temp slots.
                VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonSecondAxis = StickGetSecondAxisButton(virtualGlobalAnalogButton);

                REWASD_MACRO_COMMAND stickSecondAxisMacroCommand = StickGetAxisCommand(virtualGlobalAnalogButtonSecondAxis, out recordTriggerIndex);
                byte var_overflowSecondAxis = GetVarVirtualStickRelativeAxisOverflow(virtualGlobalAnalogButtonSecondAxis);
                byte var_lackSecondAxis = GetVarVirtualStickRelativeAxisLack(virtualGlobalAnalogButtonSecondAxis);
                byte var_tempSecondAxis = GetVarVirtualStickRelativeAxisTemp(virtualGlobalAnalogButtonSecondAxis);

                // Triggers leave the second-axis fragments out of the final sequence. Those
                // fragments are still built, so a null second-axis read would make the flattening
                // below throw even for a trigger.
                bool isTriggerAxis = (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftTrigger) || (virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightTrigger);

                // Loads the magnitude into var_temp with 151 and the four value bytes, then
                // applies the 192 pair to var_temp. It then runs a 200 step over var_global and
                // var_local, and 183 steps with var_temp into var_local and var_restore. The sign
                // patch below depends on this exact layout.
                var calculateXStickRelativeVarCommand = new byte[] { 151, var_temp, bytes[0], bytes[1], bytes[2], bytes[3], 192, var_temp, 200, var_global, var_local, 9, 183, var_local, var_temp, 183, var_restore, var_temp };
                // Reads the axis's current position into restoreStickPositionVar through the 32768
                // bitmask. The two 183 steps after it pair that slot with var_temp and
                // var_overflow.
                var calculateXStickAbsVarCommand = CompileGetAxisValue(stickAxisMacroCommand, stickAxisTriggerIndex, 32768, restoreStickPositionVar, IsAxisY(virtualGlobalAnalogButton));
                var calculateXStickAbsVarCommandCorrection = new byte[] { 183, restoreStickPositionVar, var_temp };
                var calculateXStickAbsVarCommandSave = new byte[] { 183, restoreStickPositionVar, var_overflow };


                var miringStickXAbsCalculation = new List<byte[]>();
                miringStickXAbsCalculation.Add(calculateXStickRelativeVarCommand);
                miringStickXAbsCalculation.Add(calculateXStickAbsVarCommand);
                miringStickXAbsCalculation.Add(calculateXStickAbsVarCommandCorrection);
                miringStickXAbsCalculation.Add(calculateXStickAbsVarCommandSave);

                // If CompileGetAxisValue returned null, flattening throws here rather than
                // returning null.
                byte[] mirroringStickXYAbsCalculationBytes = miringStickXAbsCalculation.SelectMany(x => x).ToArray();


                // Second-axis block: a 182 step between var_lack and the position slot, then a
                // read of the paired axis into its lack slot. It uses the first axis's trigger
                // index.
                var calculateYStickRelativeVarCommand = new byte[] { 182, var_lack, restoreStickPositionVar};
                var calculateYStickAbsVarCommand = CompileGetAxisValue(stickSecondAxisMacroCommand, stickAxisTriggerIndex, 32768, var_lackSecondAxis, IsAxisY(virtualGlobalAnalogButtonSecondAxis));


                var miringStickYAbsCalculation = new List<byte[]>();
                miringStickYAbsCalculation.Add(calculateYStickRelativeVarCommand);
                miringStickYAbsCalculation.Add(calculateYStickAbsVarCommand);

                byte[] mirroringStickYAbsCalculationBytes = miringStickYAbsCalculation.SelectMany(x => x).ToArray();


                // Writes restoreStickPositionVar back through the axis's absolute command with the
                // same 0, 128 bytes the 32768 bitmask produces. If IsTriggerCommand accepts that
                // command byte, the zero-based trigger index is appended, as in
                // CompileGetAxisValue.
                var macroCommandSrcStickX = new byte[] { absoluteVar, 0, 128, restoreStickPositionVar };
                if (IsTriggerCommand(absoluteVar))
                {
                    macroCommandSrcStickX = new byte[] { absoluteVar, 0, 128, restoreStickPositionVar, (byte)(stickAxisTriggerIndex - 1) };
                }

                var calculateMacroCommandSrcStickX = new byte[] { 201, var_global, var_local, 20, 2, 0 };


                var restoreXStickCommand = new List<byte[]>();
                restoreXStickCommand.Add(macroCommandSrcStickX);
                restoreXStickCommand.Add(calculateMacroCommandSrcStickX);

                byte[] calculateMacroCommandXSrcStick = restoreXStickCommand.SelectMany(x => x).ToArray();

                // For each axis in turn, this reads the axis into its temp slot. It then runs a
                // 184 step from temp into the lack slot and a 183 step from lack into the overflow
                // slot.
                var restoreYStickGlobal = new List<byte[]>();
                restoreYStickGlobal.Add(CompileGetAxisValue(stickAxisMacroCommand, stickAxisTriggerIndex, 32768, var_temp, IsAxisY(virtualGlobalAnalogButton)));
                restoreYStickGlobal.Add(new byte[] { 184, var_lack, var_temp, 183, var_overflow, var_lack });
                restoreYStickGlobal.Add(CompileGetAxisValue(stickSecondAxisMacroCommand, stickAxisTriggerIndex, 32768, var_tempSecondAxis, IsAxisY(virtualGlobalAnalogButtonSecondAxis)));
                restoreYStickGlobal.Add(new byte[] { 184, var_lackSecondAxis, var_tempSecondAxis, 183, var_overflowSecondAxis, var_lackSecondAxis });

                byte[] calculateMacroCommandYSrcStick = restoreYStickGlobal.SelectMany(x => x).ToArray();

                var cmds = new List<byte[]>();

                // For non-negative amounts the 192 pair at offsets 6 and 7 becomes 0xFF, 0xFF, so
                // only negative input keeps it. The offsets assume
                // calculateXStickRelativeVarCommand stays first in this array with its 151, slot,
                // four value bytes layout.
                if (sign)
                {
                    mirroringStickXYAbsCalculationBytes[6] = 0xFF;
                    mirroringStickXYAbsCalculationBytes[7] = 0xFF;
                }

                // Final order: relative load and position read, an optional filter, overflow
                // calculation, local error reset of the position slot, filter, second-axis read,
                // write-back, second-axis restore, then resets of var_restore and var_overflow,
                // and lastly the global error reset for all six axes.
                cmds.Add(mirroringStickXYAbsCalculationBytes);
                // Mouse-zone movement filters the position before the overflow step as well as
                // after it.
                if (isMouseZone)
                {
                    cmds.Add(FilterStickPosition(restoreStickPositionVar));
                }
                cmds.Add(CalculateStickOverflow(restoreStickPositionVar, var_overflow, var_temp));
                cmds.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(restoreStickPositionVar));
                cmds.Add(FilterStickPosition(restoreStickPositionVar));
                if (!isTriggerAxis) cmds.Add(mirroringStickYAbsCalculationBytes);
                cmds.Add(calculateMacroCommandXSrcStick);
                if (!isTriggerAxis) cmds.Add(calculateMacroCommandYSrcStick);
                cmds.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(var_restore));
                cmds.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(var_overflow));
                cmds.Add(ResetGlobalVirtualDirectionRelativeError());

                return cmds.SelectMany(x => x).ToArray();
            }
        }

        /// <summary>
        /// Two-byte 194 step on a single slot, emitted before and after the overflow calculation.
        /// </summary>
        private static byte[] FilterStickPosition(byte stickVar)
        {
            return new byte[] { 194, stickVar };
        }

        /// <summary>
        /// Fixed 37-byte block whose count bytes are hand-counted. Each 195 step's 2, 0 equals the
        /// two-byte 192 step after it. The 170 step's 9, 0 equals the six-byte 151 step plus the
        /// three-byte 6 step, and 6, 13, 0 equals the thirteen bytes that end the block. Operands
        /// 0, 128 and 255, 127 are 32768 and 32767 in little-endian order.
        /// </summary>
        private static byte[] CalculateStickOverflow(byte stickVar, byte varOverflow, byte varTemp)
        {
            var overflowCalculation = new byte[] {
                182, varTemp, stickVar,
                195, stickVar, 2, 0,
                192, varTemp,
                170, varTemp, 0, 128, 9, 0,
                151, varOverflow, 0, 0, 0, 0,
                6, 13, 0,
                154, varTemp, 255, 127,
                195, stickVar, 2, 0,
                192, varTemp,
                182, varOverflow, varTemp
            };

            // Wrapping the one array in a list and flattening it returns a new array with the same
            // contents.
            byte[] mirroringStickXAbsCalculationBytes = new List<byte[]>() { overflowCalculation }.SelectMany(x => x).ToArray();

            return mirroringStickXAbsCalculationBytes;
        }

        /// <summary>
        /// Builds a guarded reset for one slot from four pieces whose length fields are filled in
        /// after the pieces exist. The deadzone goes out little-endian in two places: 255 gives
        /// 255, 0 and 300 gives 44, 1.
        /// </summary>
        private static byte[] ResetLocalVirtualGamepadStickRelativeErrorInternal(byte varLocal, ushort deadzone = 255)
        {
            var calculateStickRelativeCommands = new List<byte[]>();

            byte lowbyte = (byte)(deadzone & 0xFF);
            byte highbyte = (byte)((deadzone >> 8) & 0xFF);

            var eq_condition = new byte[] { 175, varLocal, 0, 0x00, 0x00, 0x00, 0x00, 0x00 };
            var set_zero = new byte[] { 195, varLocal, 0, 0x00 };
            // The fixed 9, 0 after the deadzone equals the six-byte 151 step plus the three-byte
            // 6, 2, 0 step. The 2 in that step equals the two-byte 190 step after it.
            var bus_error_condition = new byte[] { 191, varLocal, 170, varLocal, lowbyte, highbyte, 9, 0, 151, varLocal, 0, 0x00, 0x00, 0x00, 6, 2, 0, 190, varLocal, 6, 0, 0 };
            // Its 6, 0 equals the length of the six-byte 151 step that ends it.
            var bus_error_sub_set = new byte[] { 170, varLocal, lowbyte, highbyte, 6, 0, 151, varLocal, 0, 0x00, 0x00, 0x00 };

            // Each second-to-last byte gets the length of everything after it in the chain:
            // eq_condition 4 + 22 + 12 = 38, set_zero 22 and bus_error_condition 12. Only the low
            // byte is written, so the three trailing pieces must stay under 256 bytes combined.
            eq_condition[eq_condition.Length - 2] = (byte)(set_zero.Length + bus_error_condition.Length + bus_error_sub_set.Length);
            set_zero[set_zero.Length - 2] = (byte)(bus_error_condition.Length);
            bus_error_condition[bus_error_condition.Length - 2] = (byte)(bus_error_sub_set.Length);

            calculateStickRelativeCommands.Add(eq_condition);
            calculateStickRelativeCommands.Add(set_zero);
            calculateStickRelativeCommands.Add(bus_error_condition);
            calculateStickRelativeCommands.Add(bus_error_sub_set);

            return calculateStickRelativeCommands.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// One 29-byte block per axis. After the 200 step over varGlobal and varTemp comes a 175
        /// step on varTemp whose length field 0x11 equals the 17 bytes from the 191 step to the
        /// end. The hard-coded 17 must change if that tail does. Its inner 9, 0 equals the six-byte
        /// 151 step plus the three-byte 201 step.
        /// </summary>
        private static byte[] ResetGlobalVirtualAxisRelativeErrorInternal(byte varGlobal, byte varTemp, ushort deadzone = 255)
        {
            var calculateStickRelativeCommands = new List<byte[]>();

            byte lowbyte = (byte)(deadzone & 0xFF);
            byte highbyte = (byte)((deadzone >> 8) & 0xFF);

            var eq_condition = new byte[] { 200, varGlobal, varTemp, 9, 175, varTemp, 0, 0, 0, 0, 0x11, 0, 191, varTemp, 170, varTemp, lowbyte, highbyte, 9, 0, 151, varTemp, 0, 0x00, 0x00, 0x00, 201, varGlobal, varTemp };

            calculateStickRelativeCommands.Add(eq_condition);

            return calculateStickRelativeCommands.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Applies that block to all six global relative slots, 13 to 18, each paired with the temp
        /// slot of the same axis. The two trigger rows use the default 255 rather than the caller's
        /// deadzone.
        /// </summary>
        private static byte[] ResetGlobalVirtualDirectionRelativeError(ushort virtualStickRelativeDeadzone = 255)
        {
            var mirroringStickXyzdAbsCalculationBytes = new List<byte[]>() {
                ResetGlobalVirtualAxisRelativeErrorInternal(13, 109, virtualStickRelativeDeadzone),
                ResetGlobalVirtualAxisRelativeErrorInternal(14, 114, virtualStickRelativeDeadzone),
                ResetGlobalVirtualAxisRelativeErrorInternal(15, 119, virtualStickRelativeDeadzone),
                ResetGlobalVirtualAxisRelativeErrorInternal(16, 124, virtualStickRelativeDeadzone),
                ResetGlobalVirtualAxisRelativeErrorInternal(17, 129),
                ResetGlobalVirtualAxisRelativeErrorInternal(18, 134)
            };

            return mirroringStickXyzdAbsCalculationBytes.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Emits one axis reset guarded on restoreVar. A 175 header holds a length field for
        /// everything after it, followed by a source-axis read into tempVar with overflow and
        /// restore steps, a local reset of tempVar, a write of tempVar through dstAxisCommand, and
        /// a closing run. That run does 200, 184 and 201 steps over globalVar, localVar and
        /// restoreVar, then 151 steps with zero value bytes on restoreVar and overflowVar.
        /// </summary>
        private static byte[] ResetVirtualDirectionRelativeInternal(byte globalVar, byte localVar,
                                                                byte restoreVar, byte overflowVar, byte tempVar,
                                                                REWASD_MACRO_COMMAND srcAxisCommand, int srcTriggerIndex, 
                                                                byte dstAxisCommand, int dstTriggerIndex,
                                                                 ushort deadzone = 255, bool isAxisY = false)
        {
            // Either side may be a trigger, and a trigger command with index 0 on either side
            // traces and returns null. The stick rows pass index 0, which only matters if
            // IsTriggerCommand accepts their command.
            if (((IsTriggerCommand(srcAxisCommand)) && (srcTriggerIndex == 0)) ||
                ((IsTriggerCommand(dstAxisCommand)) && (dstTriggerIndex == 0)))
            {
                TraceWrite("ResetVirtualDirectionRelativeInternal: invalid TriggerIndex!");
                return null;
            }

            // Zero-based trigger byte for the destination, emitted only when dstAxisCommand is a
            // trigger command.
            byte dstTrigger = (byte)(dstTriggerIndex - 1);

            byte[] overflowCalculate = CompileGetAxisValue(srcAxisCommand, srcTriggerIndex, 32768, tempVar, isAxisY);

            var overflowCalculation = new byte[] {
                183, tempVar, overflowVar,
                 0xB8, tempVar, restoreVar
            };

            // The source read into tempVar is followed by 183 with overflowVar and 184 (0xB8) with
            // restoreVar.
            overflowCalculate = overflowCalculate.Concat(overflowCalculation).ToArray();

            byte[] calculateStickRelativeErrorInternal = ResetLocalVirtualGamepadStickRelativeErrorInternal(tempVar, deadzone);

            var miringStickXyzdAbs = new List<byte[]>();

            if (IsTriggerCommand(dstAxisCommand))
            {
                miringStickXyzdAbs.Add(new byte[] { dstAxisCommand, 0, 128, tempVar, dstTrigger });
            }
            else
            {
                miringStickXyzdAbs.Add(new byte[] { dstAxisCommand, 0, 128, tempVar });
            }

            var restoreJoystickcommand = new byte[] { 200, globalVar, localVar, 9, 184, localVar, restoreVar, 201, globalVar, localVar, 151, restoreVar, 0, 0, 0, 0, 151, overflowVar, 0, 0x00, 0x00, 0x00 };

            miringStickXyzdAbs.Add(restoreJoystickcommand);

            byte[] calculateStickOverflow = miringStickXyzdAbs.SelectMany(x => x).ToArray();

            
            // Length field for the guard header, equal to the byte count after it. For a stick
            // axis that is 5 + 6 = 11 read bytes, 8 + 38 = 46 reset bytes, and a 4-byte write plus
            // the 22-byte closing run, so 11 + 46 + 26 = 83, emitted as 83, 0.
            int conditionalJump = overflowCalculate.Length + calculateStickRelativeErrorInternal.Length + calculateStickOverflow.Length;

            var result = new byte[] { 175, restoreVar, 0, 0x00, 0x00, 0x00, 0x00, 0x00 };

            byte lowbyte = (byte)(conditionalJump & 0xFF);
            byte highbyte = (byte)((conditionalJump >> 8) & 0xFF);

            result[6] = lowbyte;
            result[7] = highbyte;


            var calculateStickOverflowCommand = new List<byte[]>() { result, overflowCalculate, calculateStickRelativeErrorInternal, calculateStickOverflow };

            // The header comes first, then the three parts in the same order the count summed
            // them.
            return calculateStickOverflowCommand.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Public reset of all six axes followed by the global error reset. Each row pairs an
        /// axis's global slot with its local, restore, overflow and temp slots; for left X these
        /// are 13, 105, 106, 107 and 109, and the lack slot is not passed. Each row reads through a
        /// get command and writes through command bytes 130 to 133 for sticks or 128 for triggers,
        /// with isAxisY set on the Y rows. virtualStickRelativeDeadzone reaches only the final
        /// global reset, since the rows use 255. A null row, for example from a trigger index of 0,
        /// makes the flattening throw.
        /// </summary>
        public static byte[] ResetVirtualGamepadStickRelativeDirection(ushort virtualStickRelativeDeadzone = 255)
        {
            var mirroringStickXYZDAbsCalculationBytes = new List<byte[]>() {
                ResetVirtualDirectionRelativeInternal(13, 105, 106, 107, 109, REWASD_MACRO_COMMAND.m_get_left_stick, 0, 130, 0, 255),
                ResetVirtualDirectionRelativeInternal(14, 110, 111, 112, 114, REWASD_MACRO_COMMAND.m_get_left_stick, 0, 131, 0, 255, true),
                ResetVirtualDirectionRelativeInternal(15, 115, 116, 117, 119, REWASD_MACRO_COMMAND.m_get_right_stick, 0, 132, 0, 255),
                ResetVirtualDirectionRelativeInternal(16, 120, 121, 122, 124, REWASD_MACRO_COMMAND.m_get_right_stick, 0, 133, 0, 255, true),
                ResetVirtualDirectionRelativeInternal(17, 125, 126, 127, 129, REWASD_MACRO_COMMAND.m_get_trigger, GetLeftTriggerIndex(), 128, GetLeftTriggerIndex()),
                ResetVirtualDirectionRelativeInternal(18, 130, 131, 132, 134, REWASD_MACRO_COMMAND.m_get_trigger, GetRightTriggerIndex(), 128, GetRightTriggerIndex()),
                ResetGlobalVirtualDirectionRelativeError(virtualStickRelativeDeadzone)
            };

            return mirroringStickXYZDAbsCalculationBytes.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The global absolute slots are 7 to 12. A trigger index of 1 picks 11 and every other
        /// nonzero index gives 12. 0 is both the failure result and the value for commands outside
        /// the table.
        /// </summary>
        private static byte GetVarGlobalVirtualStickAbsoluteAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex)
        {
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("GetVarGlobalVirtualStickAbsoluteAxisByCommand: invalid TriggerIndex!");
                return 0;
            }

            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return 7;
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return 8;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return 9;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return 10;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return (byte)(triggerIndex == 1 ? 11 : 12);
            }

            return 0;
        }

        /// <summary>
        /// Local absolute slots 141 to 146. The table lists X commands first, but the numbering
        /// runs left X, left Y, right X, right Y.
        /// </summary>
        private static byte GetVarLocalVirtualStickAbsoluteAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex)
        {
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("GetVarLocalVirtualStickAbsoluteAxisByCommand: invalid TriggerIndex!");
                return 0;
            }

            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return 141;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return 143;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return 142;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return 144;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return (byte)(triggerIndex == 1 ? 145 : 146);
            }

            return 0;
        }

        /// <summary>
        /// Temp slot of each axis, the last of its five consecutive local slots: left X 105 to 109,
        /// left Y 110 to 114, right X 115 to 119, right Y 120 to 124, and triggers 125 to 129 and
        /// 130 to 134. Both directions of an axis share the slot, and an unlisted button returns 0.
        /// </summary>
        public static byte GetVarVirtualStickRelativeAxisTemp(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 109;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 119;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 114;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 124;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 129;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 134;
            }

            return 0;
        }

        /// <summary>
        /// Restore slot, the second of the five local slots. These are the restoreVar values the
        /// reset rows pass.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisRestore(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 106;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 116;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 111;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 121;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 126;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 131;
            }

            return 0;
        }

        /// <summary>
        /// Overflow slot, the third of the five local slots. These are the overflowVar values the
        /// reset rows pass.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisOverflow(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 107;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 117;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 112;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 122;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 127;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 132;
            }

            return 0;
        }

        /// <summary>
        /// Lack slot, the fourth of the five local slots. The reset rows skip it, but the relative
        /// move reads the paired axis into it.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisLack(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 108;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 118;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 113;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 123;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 128;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 133;
            }

            return 0;
        }

        /// <summary>
        /// Global relative slots 13 to 18, the same numbers
        /// ResetGlobalVirtualDirectionRelativeError and VirtualGamepadStickUpdate use.
        /// </summary>
        public static byte GetVarGlobalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex)
        {
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("GetVarGlobalVirtualStickRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }

            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return 13;
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return 14;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return 15;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return 16;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return (byte)(triggerIndex == 1 ? 17 : 18);
            }

            return 0;
        }

        /// <summary>
        /// Slots 19 to 24 in the same axis order. 19 to 22 match the final slots of each fragment
        /// in VirtualGamepadStickUpdate.
        /// </summary>
        private static byte GetVarGlobalVirtualStickGyroRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex)
        {
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("GetVarGlobalVirtualStickGyroRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }

            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return 19;
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return 20;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return 21;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return 22;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return (byte)(triggerIndex == 1 ? 23 : 24);
            }

            return 0;
        }

        /// <summary>
        /// First of the five local slots per axis: 105, 110, 115, 120, 125 and 130. Triggers step
        /// by five like the sticks, so index 1 gives 125 and any other nonzero index gives 130.
        /// </summary>
        public static byte GetVarLocalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex)
        {
            if ((IsTriggerCommand(command)) && (triggerIndex == 0))
            {
                TraceWrite("GetVarGlobalVirtualStickGyroRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }

            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return 105;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return 115;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return 110;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return 120;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return (byte)(triggerIndex == 1 ? 125 : 130);
            }

            return 0;
        }
    }
}
