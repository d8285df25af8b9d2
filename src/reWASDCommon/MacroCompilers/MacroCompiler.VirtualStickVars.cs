/*
 * Generates macro-interpreter byte code for virtual stick and trigger axes, mostly by mapping a
 * stick, direction or command to the numbered interpreter variables that hold its absolute,
 * relative, locked, temp, restore, overflow and lack values. Every lookup returns 0 for input it
 * does not cover, and the command-keyed ones also return 0, after a trace line, when a trigger
 * command arrives with triggerIndex 0. The compile methods build byte fragments from these lookups
 * and from helpers such as CompileGetAxisValue, then flatten them in list order, so list order is
 * execution order. A touchpad press emits the release sequence first and then its finger
 * coordinates.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Emits one reset block per relative variable set, in fixed order: the left and right
        /// stick ...RelativeUp and ...RelativeDown globals, the two trigger globals, and last the
        /// global error reset with virtualStickRelativeDeadzone (default Byte.MaxValue, 255). The
        /// ...RelativeUp entries use the restore, overflow and temp variables that the lookups
        /// below give for Left/Right, and the ...RelativeDown entries the ones given for Up/Down,
        /// with the inverted temp and true as the final flag. This list and those lookups must
        /// change together.
        /// </summary>
        public static byte[] ResetVirtualGamepadStickRelativeDirection(ushort virtualStickRelativeDeadzone = Byte.MaxValue)
        {
            // Each element is a byte array; SelectMany joins them in list order. The trigger
            // entries pass their trigger index twice, from GetLeftTriggerIndex or
            // GetRightTriggerIndex, where the stick entries pass 0 or 000.
            return new List<byte[]>()
            {
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualLeftStickRelativeUp, s_varLocalVirtualLeftStickRelativeUp, s_varVirtualLeftStickRelativeRestore, s_varVirtualLeftStickRelativeOverflow, s_varVirtualLeftStickRelativeTemp, REWASD_MACRO_COMMAND.m_get_left_stick, 0, 130, 000, Byte.MaxValue, false),
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualLeftStickRelativeDown, s_varLocalVirtualLeftStickRelativeDown, s_varVirtualLeftStickRelativeUpRestore, s_varVirtualLeftStickRelativeUpOverflow, s_varVirtualLeftStickRelativeInvertedTemp, REWASD_MACRO_COMMAND.m_get_left_stick, 000, 131, 000, Byte.MaxValue, true),
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualRightStickRelativeUp, s_varLocalVirtualRightStickRelativeUp, s_varVirtualRightStickRelativeRestore, s_varVirtualRightStickRelativeOverflow, s_varVirtualRightStickRelativeTemp, REWASD_MACRO_COMMAND.m_get_right_stick, 000, 132, 000, Byte.MaxValue, false),
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualRightStickRelativeDown, s_varLocalVirtualRightStickRelativeDown, s_varVirtualRightStickRelativeUpRestore, s_varVirtualRightStickRelativeUpOverflow, s_varVirtualRightStickRelativeInvertedTemp, REWASD_MACRO_COMMAND.m_get_right_stick, 000, 133, 000, Byte.MaxValue, true),
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualLeftTriggerRelative, s_varLocalVirtualLeftTriggerRelativeUp, s_varVirtualLeftTriggerRelativeRestore, s_varVirtualLeftTriggerRelativeOverflow, s_varVirtualLeftTriggerRelativeTemp, REWASD_MACRO_COMMAND.m_get_trigger, GetLeftTriggerIndex(), 128, GetLeftTriggerIndex(), Byte.MaxValue, false),
                ResetVirtualDirectionRelativeInternal(s_varGlobalVirtualRightTriggerRelative, s_varLocalVirtualRightTriggerRelativeUp, s_varVirtualRightTriggerRelativeRestore, s_varVirtualRightTriggerRelativeOverflow, s_varVirtualRightTriggerRelativeTemp, REWASD_MACRO_COMMAND.m_get_trigger, GetRightTriggerIndex(), 128, GetRightTriggerIndex(), Byte.MaxValue, false),
                ResetGlobalVirtualDirectionRelativeError(virtualStickRelativeDeadzone)
            }.SelectMany(x => x).ToArray();
        }


        /// <summary>
        /// Maps an absolute axis command to the global absolute variable of that axis. For
        /// m_virtual_trigger_abs, triggerIndex 1 selects Trigger1 and any other nonzero index
        /// Trigger2. Unlisted commands also give 0, so a 0 result can mean either a bad trigger
        /// index or an unsupported command.
        /// </summary>
        private static byte GetVarGlobalVirtualStickAbsoluteAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex = 0)
        {
            // triggerIndex only matters when IsTriggerCommand accepts the command; for stick
            // commands it is ignored.
            if (IsTriggerCommand(command) && triggerIndex == 0)
            {
                Tracer.TraceWrite($"GetVarGlobalVirtualStickAbsoluteAxisByCommand: invalid TriggerIndex!");
                return 0;
            }
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return s_varGlobalVirtualLeftStickAbsoluteX;
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return s_varGlobalVirtualLeftStickAbsoluteY;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return s_varGlobalVirtualRightStickAbsoluteX;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return s_varGlobalVirtualRightStickAbsoluteY;
                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return triggerIndex == 1 ? s_varGlobalVirtualTrigger1Absolute : s_varGlobalVirtualTrigger2Absolute;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// Same mapping as the global version, but to the local absolute variables. The case order
        /// differs (X cases first) without changing any result.
        /// </summary>
        private static byte GetVarLocalVirtualStickAbsoluteAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex = 0)
        {
            if (IsTriggerCommand(command) && triggerIndex == 0)
            {
                Tracer.TraceWrite($"GetVarLocalVirtualStickAbsoluteAxisByCommand: invalid TriggerIndex!");
                return 0;
            }
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return s_varLocalVirtualLeftStickAbsoluteX;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return s_varLocalVirtualRightStickAbsoluteX;
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return s_varLocalVirtualLeftStickAbsoluteY;
                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return s_varLocalVirtualRightStickAbsoluteY;
                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return triggerIndex == 1 ? s_varLocalVirtualTrigger1Absolute : s_varLocalVirtualTrigger2Absolute;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// Both directions of one axis share a temp variable. Left/Right use the plain temp,
        /// Up/Down the inverted temp, and each trigger has its own.
        /// ResetVirtualGamepadStickRelativeDirection uses the same pairings.
        /// </summary>
        public static byte GetVarVirtualStickRelativeAxisTemp(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varVirtualLeftStickRelativeTemp;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varVirtualRightStickRelativeTemp;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varVirtualLeftStickRelativeInvertedTemp;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varVirtualRightStickRelativeInvertedTemp;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varVirtualLeftTriggerRelativeTemp;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varVirtualRightTriggerRelativeTemp;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Same grouping as the temp lookup. Up/Down share the ...UpRestore variable, which
        /// ResetVirtualGamepadStickRelativeDirection passes with its ...RelativeDown entries.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisRestore(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varVirtualLeftStickRelativeRestore;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varVirtualRightStickRelativeRestore;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varVirtualLeftStickRelativeUpRestore;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varVirtualRightStickRelativeUpRestore;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varVirtualLeftTriggerRelativeRestore;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varVirtualRightTriggerRelativeRestore;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Overflow carries the part of a step that results4 in
        /// GyroTiltCompileVirtualGamepadStickRelativeDirection measured, so results1 of the next
        /// step can add it back. Opposite directions of one axis share it.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisOverflow(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varVirtualLeftStickRelativeOverflow;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varVirtualRightStickRelativeOverflow;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varVirtualLeftStickRelativeUpOverflow;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varVirtualRightStickRelativeUpOverflow;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varVirtualLeftTriggerRelativeOverflow;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varVirtualRightTriggerRelativeOverflow;

                default:
                    return 0;
            }
        }
        /// <summary>
        /// Lack variables do not appear in ResetVirtualGamepadStickRelativeDirection.
        /// GyroTiltCompileVirtualGamepadStickRelativeDirection loads them in results2 before
        /// results4 reads them, and only for sticks.
        /// </summary>
        private static byte GetVarVirtualStickRelativeAxisLack(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varVirtualLeftStickRelativeLack;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varVirtualRightStickRelativeLack;

                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varVirtualLeftStickRelativeUpLack;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varVirtualRightStickRelativeUpLack;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varVirtualLeftTriggerRelativeLack;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varVirtualRightTriggerRelativeLack;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Keyed by the *_abs commands but returns the global relative variables. triggerIndex 1
        /// gives Trigger1Relative and any other nonzero index Trigger2Relative, which agrees with
        /// GetVarGlobalVirtualStickRelativeAxis mapping LeftTrigger to Trigger1Relative.
        /// </summary>
        public static byte GetVarGlobalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex = 0)
        {
            if (IsTriggerCommand(command) && triggerIndex == 0)
            {
                Tracer.TraceWrite($"GetVarGlobalVirtualStickRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return s_varGlobalVirtualLeftStickRelativeX;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return s_varGlobalVirtualLeftStickRelativeY;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return s_varGlobalVirtualRightStickRelativeX;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return s_varGlobalVirtualRightStickRelativeY;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:

                    return triggerIndex == 1 ? s_varGlobalVirtualTrigger1Relative : s_varGlobalVirtualTrigger2Relative;

                default:
                    return 0;
            }
        }
        /// <summary>
        /// Same keys and trigger rule as the relative lookup above, returning the gyro relative
        /// variables instead.
        /// </summary>
        private static byte GetVarGlobalVirtualStickGyroRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex = 0)
        {
            if (IsTriggerCommand(command) && triggerIndex == 0)
            {
                Tracer.TraceWrite($"GetVarGlobalVirtualStickGyroRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return s_varGlobalVirtualLeftStickGyroRelativeX;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return s_varGlobalVirtualLeftStickGyroRelativeY;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return s_varGlobalVirtualRightStickGyroRelativeX;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return s_varGlobalVirtualRightStickGyroRelativeY;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:

                    return triggerIndex == 1 ? s_varGlobalVirtualTrigger1GyroRelative : s_varGlobalVirtualTrigger2GyroRelative;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// X commands map to the local ...RelativeUp variables and Y commands to ...RelativeDown,
        /// the same split GetVarLocalVirtualStickRelativeAxis makes for Left/Right and Up/Down. For
        /// triggers, index 1 gives the left trigger's variable and any other nonzero index the
        /// right's.
        /// </summary>
        public static byte GetVarLocalVirtualStickRelativeAxisByCommand(REWASD_MACRO_COMMAND command, int triggerIndex = 0)
        {
            if (IsTriggerCommand(command) && triggerIndex == 0)
            {
                Tracer.TraceWrite($"GetVarGlobalVirtualStickGyroRelativeAxisByCommand: invalid TriggerIndex!");
                return 0;
            }
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_virtual_left_stick_x_abs:
                    return s_varLocalVirtualLeftStickRelativeUp;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_x_abs:
                    return s_varLocalVirtualRightStickRelativeUp;

                case REWASD_MACRO_COMMAND.m_virtual_left_stick_y_abs:
                    return s_varLocalVirtualLeftStickRelativeDown;

                case REWASD_MACRO_COMMAND.m_virtual_right_stick_y_abs:
                    return s_varLocalVirtualRightStickRelativeDown;

                case REWASD_MACRO_COMMAND.m_virtual_trigger_abs:
                    return triggerIndex == 1 ? s_varLocalVirtualLeftTriggerRelativeUp : s_varLocalVirtualRightTriggerRelativeUp;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Accepts only the six relative globals in the case labels, the same ids listed in
        /// ResetVirtualGamepadStickRelativeDirection; anything else gives 0. Because they are
        /// switch case labels, these ids must be distinct compile-time constants, or the switch
        /// would not compile.
        /// </summary>
        public static byte GetVarGlobalLockedVirtualRelativeAxis(byte globalRelativeAxis)
        {
            switch (globalRelativeAxis)
            {
                case s_varGlobalVirtualLeftStickRelativeUp:
                    return s_varGlobalVirtualLeftStickLockedUp;

                case s_varGlobalVirtualLeftStickRelativeDown:
                    return s_varGlobalVirtualLeftStickLockedDown;

                case s_varGlobalVirtualRightStickRelativeUp:
                    return s_varGlobalVirtualRightStickLockedUp;

                case s_varGlobalVirtualRightStickRelativeDown:
                    return s_varGlobalVirtualRightStickLockedDown;

                case s_varGlobalVirtualLeftTriggerRelative:
                    return s_varGlobalVirtualLeftTriggerLocked;

                case s_varGlobalVirtualRightTriggerRelative:
                    return s_varGlobalVirtualRightTriggerLocked;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// The parameter receives a global locked id, such as a result of
        /// GetVarGlobalLockedVirtualRelativeAxis. Chaining the two methods maps a global relative
        /// id to its local locked id. Passing a global relative id directly matches no case and
        /// gives 0.
        /// </summary>
        public static byte GetVarLocalLockedVirtualRelativeAxis(byte globalRelativeAxis)
        {
            switch (globalRelativeAxis)
            {
                case s_varGlobalVirtualLeftStickLockedUp:
                    return s_varLocalVirtualLeftStickLockedUp;

                case s_varGlobalVirtualLeftStickLockedDown:
                    return s_varLocalVirtualLeftStickLockedDown;

                case s_varGlobalVirtualRightStickLockedUp:
                    return s_varLocalVirtualRightStickLockedUp;

                case s_varGlobalVirtualRightStickLockedDown:
                    return s_varLocalVirtualRightStickLockedDown;

                case s_varGlobalVirtualLeftTriggerLocked:
                    return s_varLocalVirtualLeftTriggerLocked;

                case s_varGlobalVirtualRightTriggerLocked:
                    return s_varLocalVirtualRightTriggerLocked;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Up/Down map to the local ...RelativeDown variables and Left/Right to ...RelativeUp,
        /// mirroring the command-keyed lookup. Each trigger maps to its own ...RelativeUp variable.
        /// </summary>
        private static byte GetVarLocalVirtualStickRelativeAxis(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varLocalVirtualLeftStickRelativeDown;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varLocalVirtualRightStickRelativeDown;

                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varLocalVirtualLeftStickRelativeUp;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varLocalVirtualRightStickRelativeUp;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varLocalVirtualLeftTriggerRelativeUp;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varLocalVirtualRightTriggerRelativeUp;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Both directions of an axis resolve to that axis's X or Y global. LeftTrigger gives
        /// Trigger1Relative and RightTrigger Trigger2Relative, matching the command-keyed lookup
        /// with trigger index 1 and 2.
        /// </summary>
        public static byte GetVarGlobalVirtualStickRelativeAxis(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return s_varGlobalVirtualLeftStickRelativeY;

                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return s_varGlobalVirtualLeftStickRelativeX;

                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return s_varGlobalVirtualRightStickRelativeY;

                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return s_varGlobalVirtualRightStickRelativeX;

                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return s_varGlobalVirtualTrigger1Relative;

                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return s_varGlobalVirtualTrigger2Relative;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Only whole-stick and trackpad values have a flick variable. Direction values such as
        /// LeftStickUp, and the triggers, give 0.
        /// </summary>
        private static byte GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStick:
                    return s_varGlobalFlickStick0;

                case VirtualGlobalAnalogButtonEnum.RightStick:
                    return s_varGlobalFlickStick1;

                case VirtualGlobalAnalogButtonEnum.AdditionalStick:
                    return s_varGlobalFlickStick2;

                case VirtualGlobalAnalogButtonEnum.TrackPad1:
                    return s_varGlobalFlickStick3;

                case VirtualGlobalAnalogButtonEnum.TrackPad2:
                    return s_varGlobalFlickStick4;

                default:
                    return 0;
            }
        }


        /// <summary>
        /// Compiles one gyro-tilt step. varValue is added to the current axis reading plus the
        /// carried overflow, and the result is written back through the absolute command. For
        /// sticks, the gap between the written value and a fresh read is then added to the overflow
        /// variables, for this axis and for the second axis, ready for the next step. With reset,
        /// ResetLocalVirtualGamepadStickRelativeErrorInternal runs on the axis, restore and
        /// overflow variables, followed by the global error reset.
        /// </summary>
        private static byte[] GyroTiltCompileVirtualGamepadStickRelativeDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType, byte varValue, bool reset, bool skipValidation = false)
        {
            // Returns null when validation is on and the button is not a stick or trigger
            // direction, so callers that flatten fragments must handle null. skipValidation
            // bypasses IsVirtualStickOrTriggerDirection entirely.
            if (!skipValidation && !IsVirtualStickOrTriggerDirection(virtualGlobalAnalogButtonType))
            {
                return null;
            }
            // triggerIndex from this call is reused for every axis read, including the second
            // axis, and for the trailing byte of the trigger write in results3.
            var command = StickGetAxisCommand(virtualGlobalAnalogButtonType, out var triggerIndex);
            // The out index is discarded, so the index from StickGetAxisCommand is the only one
            // used.
            var virtualGlobalAnalogButtonCommand = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButtonType, out _);
            var varAxis = GetVirtualStickVar(virtualGlobalAnalogButtonType);
            var globalRelativeVarAxis = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);
            var localRelativeVarAxis = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);

            // These resolve per axis rather than per direction, so LeftStickLeft and
            // LeftStickRight read and write the same restore, overflow, lack and temp variables.
            var axisRestore = GetVarVirtualStickRelativeAxisRestore(virtualGlobalAnalogButtonType);
            var byteOverflow = GetVarVirtualStickRelativeAxisOverflow(virtualGlobalAnalogButtonType);
            var byteLack = GetVarVirtualStickRelativeAxisLack(virtualGlobalAnalogButtonType);
            var axisTemp = GetVarVirtualStickRelativeAxisTemp(virtualGlobalAnalogButtonType);

            // The second-axis variables feed only results2 and results4, which are left out for
            // triggers. No restore variable is taken for the second axis.
            var secondAxisButton = StickGetSecondAxisButton(virtualGlobalAnalogButtonType);
            var secondAxisCommand = StickGetAxisCommand(secondAxisButton, out _);
            var secondAxisOverflow = GetVarVirtualStickRelativeAxisOverflow(secondAxisButton);
            var secondAxisLack = GetVarVirtualStickRelativeAxisLack(secondAxisButton);
            var secondAxisTemp = GetVarVirtualStickRelativeAxisTemp(secondAxisButton);

            // Only the two trigger values count. Every other direction that passes validation gets
            // the second-axis bookkeeping.
            bool isTrigger = virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftTrigger || virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightTrigger;

            // Per the inline comments, varValue goes into temp, and a compare of the global
            // against the local relative value gates the adds to the local relative and restore
            // variables. The axis is then read into varAxis, and temp and the carried overflow are
            // added to it. Example: an axis reading of 1000, varValue 10 and overflow 3 leave
            // varAxis at 1013.
            var results1 = new List<byte[]>()
            {
                new byte[]
                {
                    // MOV $virtualStickAxisTemp, $varValue
                    (byte)REWASD_MACRO_COMMAND.s_mov_u32, axisTemp, varValue,
                    // IF_U32_LESS_OR_EQ $globalRelativeVarAxis, $localRelativeVarAxis, skip 8
                    (byte)REWASD_MACRO_COMMAND.s_if_u32_less_or_eq, globalRelativeVarAxis, localRelativeVarAxis, 0x08,
                    // ADD_U32 $localRelativeVarAxis, $virtualStickAxisTemp
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, localRelativeVarAxis, axisTemp,
                    // ADD_U32 $virtualStickAxisRestore, $virtualStickAxisTemp
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, axisRestore, axisTemp,
                },
                CompileGetAxisValue(command, triggerIndex, 32768, varAxis, IsAxisY(virtualGlobalAnalogButtonType)),
                new byte[]
                {
                    // ADD_U32 $virtualStickAxis, $virtualStickAxisTemp
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, varAxis, axisTemp,
                    // ADD_U32 $virtualStickAxis, $byteOverflow
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, varAxis, byteOverflow,
                },
            }.SelectMany(x => x).ToArray();

            // Added to the output after CalculateStickOverflow and FilterStickPosition, so
            // byteLack snapshots varAxis as those helpers leave it, that is, the value about to be
            // written. The second axis is read here, before the write, so results4 can measure how
            // far it moved.
            var results2 = new List<byte[]>()
            {
                // MOV $byteLack, $virtualStickAxis
                new byte[] { (byte)REWASD_MACRO_COMMAND.s_mov_u32, byteLack, varAxis },
                CompileGetAxisValue(secondAxisCommand, triggerIndex, 32768, secondAxisLack, IsAxisY(secondAxisButton)),
            }.SelectMany(x => x).ToArray();

            // Writes varAxis through the absolute command with the same 0x00, 0x80 operand bytes
            // used elsewhere in this file.
            var results3Parts = new List<byte[]>();
            if (IsTriggerCommand((REWASD_MACRO_COMMAND)virtualGlobalAnalogButtonCommand))
            {
                // Trigger absolute commands take one more byte, triggerIndex - 1, so index 1 is
                // emitted as 0 and index 2 as 1.
                results3Parts.Add(new byte[] { (byte)virtualGlobalAnalogButtonCommand, 0x00, 0x80, varAxis, (byte)(triggerIndex - 1) });
            }
            else
            {
                results3Parts.Add(new byte[] { (byte)virtualGlobalAnalogButtonCommand, 0x00, 0x80, varAxis });
            }
            // Ends results3 with a greater-or-equal compare on the same global and local relative
            // variables as results1, followed by a three-byte operand tail. For sticks it comes
            // just before results4. For triggers it comes before the reset tail or the end of the
            // stream.
            results3Parts.Add(new byte[] { (byte)REWASD_MACRO_COMMAND.s_if_u32_greater_or_eq, globalRelativeVarAxis, localRelativeVarAxis, 0x14, 0x01, 0x00 });
            var results3 = results3Parts.SelectMany(x => x).ToArray();

            // Reads the axis back into temp, then byteLack = snapshot - readback, which is added
            // to byteOverflow. Example: a snapshot of 500 and a readback of 480 add 20 to
            // overflow. The second axis goes the same way: 100 read before the write and 90 after
            // add 10 to its overflow.
            var results4 = new List<byte[]>()
            {
                CompileGetAxisValue(command, triggerIndex, 32768, axisTemp, IsAxisY(virtualGlobalAnalogButtonType)),
                new byte[]
                {
                    // SUB_U32 $byteLack, $virtualStickAxisTemp
                    (byte)REWASD_MACRO_COMMAND.s_sub_u32, byteLack, axisTemp,
                    // ADD_U32 $byteOverflow, $byteLack
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, byteOverflow, byteLack,
                },
                CompileGetAxisValue(secondAxisCommand, triggerIndex, 32768, secondAxisTemp, IsAxisY(secondAxisButton)),
                new byte[]
                {
                    // SUB_U32 $secondAxisLack, $secondAxisTemp
                    (byte)REWASD_MACRO_COMMAND.s_sub_u32, secondAxisLack, secondAxisTemp,
                    // ADD_U32 $secondAxisOverflow, $secondAxisLack
                    (byte)REWASD_MACRO_COMMAND.s_add_u32, secondAxisOverflow, secondAxisLack,
                },
            }.SelectMany(x => x).ToArray();

            // With reset, the varAxis reset sits between CalculateStickOverflow and
            // FilterStickPosition. It therefore acts before the filter and before the results2
            // snapshot. Without reset, the list holds the same three parts minus that reset.
            var results = reset ?
                new List<byte[]>()
                {
                    results1, CalculateStickOverflow(varAxis, byteOverflow, axisTemp), ResetLocalVirtualGamepadStickRelativeErrorInternal(varAxis, Byte.MaxValue), FilterStickPosition(varAxis)
                } :
                new List<byte[]>()
                {
                    results1, CalculateStickOverflow(varAxis, byteOverflow, axisTemp), FilterStickPosition(varAxis)
                };

            // Final order for a stick: results1, overflow calculation, optional varAxis reset,
            // filter, results2, results3, results4, optional reset tail. A trigger drops results2
            // and results4.
            if (!isTrigger)
            {
                results.Add(results2);
            }
            results.Add(results3);
            if (!isTrigger)
            {
                results.Add(results4);
            }

            // The reset tail comes after results4, so it acts on restore and overflow after this
            // step has updated them. The global error reset here always uses 255, not a
            // caller-given deadzone.
            if (reset)
            {
                results.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(axisRestore, Byte.MaxValue));
                results.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(byteOverflow, Byte.MaxValue));
                results.Add(ResetGlobalVirtualDirectionRelativeError(Byte.MaxValue));
            }

            // Joins the fragments in list order into one instruction stream.
            return results.SelectMany(x => x).ToArray();
        }


        /// <summary>
        /// Presses one touchpad finger for the three tap buttons. Any other button returns null
        /// before any bytes are built, so in that case no release is emitted either.
        /// </summary>
        private static byte[] CompileVirtualGamepadTouchpadOneFingerPress(GamepadButton gamepadButton)
        {
            var results = new List<byte[]>();

            byte touchpadXValue;
            byte touchpadVelocity;
            // Each tap picks the two bytes that become the immediate of the finger-one X s_mov, in
            // the order touchpadXValue, touchpadVelocity. The Y bytes 0xD7, 0x01 are the same for
            // all three taps.
            switch (gamepadButton)
            {
                case GamepadButton.BTN_TOUCHPAD_TAP_LEFT:
                    touchpadXValue = 0xE0;
                    touchpadVelocity = 0x01;
                    break;
                case GamepadButton.BTN_TOUCHPAD_TAP_RIGHT:
                    touchpadXValue = 0xA0;
                    touchpadVelocity = 0x05;
                    break;
                case GamepadButton.BTN_TOUCHPAD_TAP_CENTER:
                    touchpadXValue = 0xC0;
                    touchpadVelocity = 0x03;
                    break;
                default:
                    return null;
            }

            // Each coordinate is an s_mov into a finger variable, followed by
            // m_set_input_touchpad_x or _y reading that variable, so the set must name the same
            // variable the s_mov just wrote.
            var compiledFingersPart = new byte[] {
                // MOV Var_0 X coord
                (byte)REWASD_MACRO_COMMAND.s_mov,  s_varToucpadFinger01XCoord, touchpadXValue, touchpadVelocity, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_x, 0x00, 0x80, s_varToucpadFinger01XCoord,
                (byte)REWASD_MACRO_COMMAND.s_mov, s_varTouchpadFinger01YCoord, 0xD7, 0x01, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_y, 0x00, 0x80, s_varTouchpadFinger01YCoord,
            };
            // Release old fingers first
            results.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            // Added after the release, so the new coordinates are the last touchpad writes in the
            // returned stream.
            results.Add(compiledFingersPart);
            return results.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Same layout as the one-finger press, plus a second finger written through the x2/y2
        /// commands into its own variables. Both fingers share the Y bytes 0xD7, 0x01 and differ
        /// only in their X bytes. The input is fixed, so this method never returns null.
        /// </summary>
        private static byte[] CompileVirtualGamepadTouchpadTwoFingersPress()
        {
            var results = new List<byte[]>();

            var compiledFingersPart = new byte[] {
                // MOV Var_0 X coord
                (byte)REWASD_MACRO_COMMAND.s_mov, s_varToucpadFinger01XCoord, 0x80, 0x02, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_x, 0x00, 0x80, s_varToucpadFinger01XCoord,
                // MOV Var_0 Y coord
                (byte)REWASD_MACRO_COMMAND.s_mov, s_varTouchpadFinger01YCoord, 0xD7, 0x01, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_y, 0x00, 0x80, s_varTouchpadFinger01YCoord,
                // MOV Var_1 X coord
                (byte)REWASD_MACRO_COMMAND.s_mov, s_varToucpadFinger02XCoord, 0x00, 0x05, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_x2, 0x00, 0x80, s_varToucpadFinger02XCoord,
                // MOV Var_1 Y coord
                (byte)REWASD_MACRO_COMMAND.s_mov, s_varTouchpadFinger02YCoord, 0xD7, 0x01, (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_y2, 0x00, 0x80, s_varTouchpadFinger02YCoord
            };
            // Release old fingers first
            results.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());

            // The release goes in first, so these finger writes follow it in the output.
            results.Add(compiledFingersPart);
            return results.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Emits one check-and-clear block twice in a row. Each block reads the touchpad into the
        /// finger-one X and Y variables and sets the counter to 0. For each coordinate, it adds 1
        /// under an s_if_js_button_released plus an s_if_int_less against 1. The counter is then
        /// compared with 2 to gate a block that zeroes the counter and writes it to touchpad X and
        /// Y. Both blocks use the finger-one variables and the single-finger set commands.
        /// </summary>
        private static byte[] CompileVirtualGamepadTouchpadTwoFingersRelease()
        {
            // Counter variable slot for both blocks. It is also the zero source for the final
            // sets, because it is moved to 0 just before them.
            const byte varTouchpadResult = 32;
            // The skip operands match the byte lengths they cover. 0x04, 0x00 spans the 4-byte
            // s_add_int after each s_if_int_less, and 0x0C, 0x00 spans the 12 bytes of the s_mov
            // and the two sets. Resizing any of those instructions would leave the count out of
            // step with it.
            return new byte[]
                {
                    (byte)REWASD_MACRO_COMMAND.m_get_input_touchpad, 0x00, 0x80, s_varToucpadFinger01XCoord, s_varTouchpadFinger01YCoord,
                    (byte)REWASD_MACRO_COMMAND.s_nop,
                    (byte)REWASD_MACRO_COMMAND.s_mov, varTouchpadResult, 0x00, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_js_button_released, s_varToucpadFinger01XCoord,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_less, s_varToucpadFinger01XCoord, 0x01, 0x00, 0x04, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_add_int, varTouchpadResult, 0x01, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_js_button_released, s_varTouchpadFinger01YCoord,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_less, s_varTouchpadFinger01YCoord, 0x01, 0x00, 0x04, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_add_int, varTouchpadResult, 0x01, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_not_eq, varTouchpadResult, 0x02, 0x00, 0x0C, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_mov, varTouchpadResult, 0x00, 0x00,
                    (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_x, 0x00, 0x80, varTouchpadResult,
                    (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_y, 0x00, 0x80, varTouchpadResult,

                    (byte)REWASD_MACRO_COMMAND.m_get_input_touchpad, 0x00, 0x80, s_varToucpadFinger01XCoord, s_varTouchpadFinger01YCoord,
                    (byte)REWASD_MACRO_COMMAND.s_nop,
                    (byte)REWASD_MACRO_COMMAND.s_mov, varTouchpadResult, 0x00, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_js_button_released, s_varToucpadFinger01XCoord,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_less, s_varToucpadFinger01XCoord, 0x01, 0x00, 0x04, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_add_int, varTouchpadResult, 0x01, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_js_button_released, s_varTouchpadFinger01YCoord,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_less, s_varTouchpadFinger01YCoord, 0x01, 0x00, 0x04, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_add_int, varTouchpadResult, 0x01, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_if_int_not_eq, varTouchpadResult, 0x02, 0x00, 0x0C, 0x00,
                    (byte)REWASD_MACRO_COMMAND.s_mov, varTouchpadResult, 0x00, 0x00,
                    (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_x, 0x00, 0x80, varTouchpadResult,
                    (byte)REWASD_MACRO_COMMAND.m_set_input_touchpad_y, 0x00, 0x80, varTouchpadResult,
                };
        }
    }
}
