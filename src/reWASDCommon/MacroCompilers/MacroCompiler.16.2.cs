/*
 * Builds byte sequences for a virtual gamepad's macro program. Small lookup methods map stick,
 * trigger and flick values to variable numbers, and the compiler methods assemble command arrays
 * from those numbers. The gyro/tilt method gathers the variables for one stick or trigger
 * direction and joins fixed-order blocks, adding reset blocks when asked. The touchpad press and
 * swipe methods place the two-finger release sequence first and then write finger coordinates. The
 * swipe methods also add a counted loop whose jump distances are measured from the list of parts
 * built so far, before the last pieces are patched. Every method flattens its parts in list order,
 * so list order is command order.
 */
using BelsaZo;
using reWASDCommon.Enums;
using Direction = reWASDCommon.Infrastructure.Enums.Direction;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Maps the global relative-axis numbers 13 to 18, which
        /// GetVarGlobalVirtualStickRelativeAxis produces, onto 25 to 30 by adding 12. Any other
        /// input gives 0. Example: LeftStickUp gives 14, and 14 gives 26 here.
        /// </summary>
        public static byte GetVarGlobalLockedVirtualRelativeAxis(byte globalRelativeAxis)
        {
            switch (globalRelativeAxis)
            {
                case 13: return 25;
                case 14: return 26;
                case 15: return 27;
                case 16: return 28;
                case 17: return 29;
                case 18: return 30;
            }

            return 0;
        }

        /// <summary>
        /// Maps 25 to 30 onto 135 to 140 by adding 110, so it chains after
        /// GetVarGlobalLockedVirtualRelativeAxis: 14 gives 26, and 26 gives 136. Any other value,
        /// including the 0 the first step returns for bad input, gives 0.
        /// </summary>
        public static byte GetVarLocalLockedVirtualRelativeAxis(byte globalRelativeAxis)
        {
            switch (globalRelativeAxis)
            {
                case 25: return 135;
                case 27: return 137;
                case 26: return 136;
                case 28: return 138;
                case 29: return 139;
                case 30: return 140;
            }

            return 0;
        }

        /// <summary>
        /// Opposite directions on one axis share a variable, so LeftStickUp and LeftStickDown both
        /// give 110. Values step by 5, from 105 for the left stick's left/right pair to 130 for the
        /// right trigger. Any other value, including whole-stick values, gives 0.
        /// </summary>
        private static byte GetVarLocalVirtualStickRelativeAxis(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 110;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 120;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 105;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 115;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    return 125;
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    return 130;
            }

            return 0;
        }

        /// <summary>
        /// Uses the same pairing on the global side, with the left/right pair numbered before the
        /// up/down pair on each stick: 13 and 14 for the left stick, 15 and 16 for the right, and
        /// 17 and 18 for the triggers. Anything else gives 0.
        /// </summary>
        public static byte GetVarGlobalVirtualStickRelativeAxis(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp: return 14;
                case VirtualGlobalAnalogButtonEnum.LeftStickDown: return 14;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft: return 13;
                case VirtualGlobalAnalogButtonEnum.LeftStickRight: return 13;
                case VirtualGlobalAnalogButtonEnum.RightStickUp: return 16;
                case VirtualGlobalAnalogButtonEnum.RightStickDown: return 16;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft: return 15;
                case VirtualGlobalAnalogButtonEnum.RightStickRight: return 15;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger: return 17;
                case VirtualGlobalAnalogButtonEnum.RightTrigger: return 18;
            }

            return 0;
        }

        /// <summary>
        /// Only whole-stick and touchpad values map here, to 35 to 39. Direction values such as
        /// LeftStickUp fall through to 0.
        /// </summary>
        private static byte GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStick: return 35;
                case VirtualGlobalAnalogButtonEnum.RightStick: return 36;
                case VirtualGlobalAnalogButtonEnum.AdditionalStick: return 37;
                case VirtualGlobalAnalogButtonEnum.TrackPad1: return 38;
                case VirtualGlobalAnalogButtonEnum.TrackPad2: return 39;
            }

            return 0;
        }

        /// <summary>
        /// Builds the command bytes for one relative change, carrying varValue, along a virtual
        /// stick or trigger direction. It then adds an overflow check, a position filter and, for
        /// sticks only, blocks for the second axis. With reset set, extra blocks write 255 into the
        /// local stick, restore and overflow variables and into the global direction error. It
        /// returns null only when validation is on and the input is not a stick or trigger
        /// direction.
        /// </summary>
        public static byte[] GyroTiltCompileVirtualGamepadStickRelativeDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType, byte varValue, bool reset, bool skipValidation = false)
        {
            // With skipValidation set, the direction check is skipped and an unsupported value
            // reaches the lookups below; the two lookups defined in this file give 0 for it.
            if (!skipValidation)
            {
                if (!IsVirtualStickOrTriggerDirection(virtualGlobalAnalogButtonType))
                    return null;
            }

            // The direction from the primary axis is the one passed to every axis read below,
            // including the second axis's reads; the second axis's own out value is discarded.
            REWASD_MACRO_COMMAND primaryAxis = StickGetAxisCommand(virtualGlobalAnalogButtonType, out var direction);
            byte absoluteDirection = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButtonType, out _);
            byte stickVar = GetVirtualStickVar(virtualGlobalAnalogButtonType);
            byte relativeDirection = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);
            byte relativeDirectionLocal = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);
            byte restoreDirection = GetVarVirtualStickRelativeAxisRestore(virtualGlobalAnalogButtonType);
            byte overflow = GetVarVirtualStickRelativeAxisOverflow(virtualGlobalAnalogButtonType);
            byte lack = GetVarVirtualStickRelativeAxisLack(virtualGlobalAnalogButtonType);
            byte primaryShift = GetVarVirtualStickRelativeAxisTemp(virtualGlobalAnalogButtonType);
            // The second axis is paired with the primary so that both axes of the stick get
            // overflow, lack and temp variables. Triggers compute these too, but the blocks using
            // them are left out for triggers.
            VirtualGlobalAnalogButtonEnum secondAxisType = StickGetSecondAxisButton(virtualGlobalAnalogButtonType);
            REWASD_MACRO_COMMAND secondAxis = StickGetAxisCommand(secondAxisType, out _);
            byte secondOverflow = GetVarVirtualStickRelativeAxisOverflow(secondAxisType);
            byte secondLack = GetVarVirtualStickRelativeAxisLack(secondAxisType);
            byte secondShift = GetVarVirtualStickRelativeAxisTemp(secondAxisType);

            // A trigger has a single axis, so isTrigger drops fixAbsoluteShiftB and
            // alignAbsoluteShift from the result in both branches.
            bool isTrigger = virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.LeftTrigger || virtualGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.RightTrigger;
            // Order matters here. The 182 command naming primaryShift and varValue comes before
            // the 183 commands that pair primaryShift with the local and restore variables. The
            // axis read appended next targets stickVar before stickVar is paired with primaryShift
            // and overflow.
            var fixAbsoluteShiftA =
                new byte[]
                {
                    182, primaryShift, varValue,
                    200, relativeDirection, relativeDirectionLocal,
                    9,
                    183, relativeDirectionLocal, primaryShift,//local
                    183, restoreDirection, primaryShift,//restore
                };
            // CompileGetAxisValue is given stickVar as its target, so stickVar is named by this
            // read before the two commands appended right after it.
            fixAbsoluteShiftA = fixAbsoluteShiftA.Concat(CompileGetAxisValue(primaryAxis, direction, 32768, stickVar, IsAxisY(virtualGlobalAnalogButtonType))).ToArray();
            fixAbsoluteShiftA = fixAbsoluteShiftA.Concat(
                new byte[]
                {
                    183, stickVar, primaryShift,
                    183, stickVar, overflow, //overflow
                }).ToArray();

            // This second-axis block is added only for sticks. It pairs lack with stickVar, then
            // reads the second axis with secondLack as the target, still using the primary axis's
            // direction.
            var fixAbsoluteShiftB = new byte[]
                {
                    182, lack, stickVar
                };
            fixAbsoluteShiftB = fixAbsoluteShiftB.Concat(CompileGetAxisValue(secondAxis, direction,
                32768, secondLack, IsAxisY(secondAxisType))).ToArray();

            List<byte[]> absoluteShift = new List<byte[]>();

            // When IsTriggerCommand accepts the absolute command byte, the command carries a fifth
            // byte, direction minus one; stick commands are four bytes. Both forms carry the fixed
            // 0, 128 before stickVar.
            if (IsTriggerCommand(absoluteDirection))
                absoluteShift.Add(new byte[] { absoluteDirection, 0, 128, stickVar, (byte)(direction - 1) });
            else
                absoluteShift.Add(new byte[] { absoluteDirection, 0, 128, stickVar });

            // This block follows the absolute command in every case. It uses the same
            // relativeDirection and relativeDirectionLocal pair as the first block, but under
            // command byte 201 instead of 200.
            absoluteShift.Add(
                new byte[]
                {
                    201, relativeDirection, relativeDirectionLocal,
                    20, 1, 0,
                });
            var absoluteFix = absoluteShift.SelectMany(x => x).ToArray();

            // Repeats one pattern for each axis: an axis read into the temp variable, a 184
            // command with lack and temp, then a 183 pairing overflow and lack. The primary axis
            // uses primaryShift, lack and overflow; the second axis uses secondShift, secondLack
            // and secondOverflow.
            var alignAbsoluteShift = CompileGetAxisValue(primaryAxis, direction, 32768, primaryShift,
                    IsAxisY(virtualGlobalAnalogButtonType)).Concat(new byte[]
                {
                    184, lack, primaryShift,
                    183, overflow, lack,//overflow
                })
                .Concat(CompileGetAxisValue(secondAxis, direction,
                    32768, secondShift, IsAxisY(secondAxisType))).Concat(new byte[]
                {
                    184, secondLack, secondShift,
                    183, secondOverflow, secondLack, //overflow
                }).ToArray();

            List<byte[]> result = new List<byte[]>();

            // Both branches share the same core order. The reset branch adds a reset of stickVar
            // right after the overflow check and three more resets at the end, each with 255.
            if (!reset)
            {
                result = new List<byte[]>
                {
                    fixAbsoluteShiftA,
                    // Check results
                    CalculateStickOverflow(stickVar, overflow, primaryShift),
                    FilterStickPosition(stickVar),
                };

                if (!isTrigger) result.Add(fixAbsoluteShiftB);
                result.Add(absoluteFix);
                if (!isTrigger) result.Add(alignAbsoluteShift);
            }
            else
            {
                result = new List<byte[]>
                {
                    fixAbsoluteShiftA,
                    // Check results
                    CalculateStickOverflow(stickVar, overflow, primaryShift),
                    ResetLocalVirtualGamepadStickRelativeErrorInternal(stickVar, 255),
                    FilterStickPosition(stickVar),
                };

                if (!isTrigger) result.Add(fixAbsoluteShiftB);
                result.Add(absoluteFix);
                if (!isTrigger) result.Add(alignAbsoluteShift);

                // These resets come after every block that names restoreDirection or overflow.
                // Moving them earlier would change what those blocks see.
                result.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(restoreDirection, 255));
                result.Add(ResetLocalVirtualGamepadStickRelativeErrorInternal(overflow, 255));
                result.Add(ResetGlobalVirtualDirectionRelativeError(255));
            }

            return result.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Emits a one-finger tap at one of three fixed points. It appends the full two-finger
        /// release, then writes variable 157 with the chosen pair and variable 158 with the fixed
        /// pair 0xD7, 0x1. Any other button returns null without building anything.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadOneFingerPress(GamepadButton gamepadButton)
        {
            List<byte[]> data = new List<byte[]>();
            byte xDirection;
            byte xValue;
            // The pair follows the same low-byte-then-high-byte layout that the swipe methods use
            // after 150, 161 for noFingerCounter. Left, center and right differ only in this pair.
            switch (gamepadButton)
            {
                case GamepadButton.BTN_TOUCHPAD_TAP_LEFT:
                    xDirection = 224;
                    xValue = 1;
                    break;
                case GamepadButton.BTN_TOUCHPAD_TAP_RIGHT:
                    xDirection = 160;
                    xValue = 5;
                    break;
                case GamepadButton.BTN_TOUCHPAD_TAP_CENTER:
                    xDirection = 192;
                    xValue = 3;
                    break;
                default:
                    return null;
            }

            // Two groups of eight bytes, one per variable. Each group is 150, the variable and two
            // value bytes, then a four-byte command (137 or 138, then 0, 128) naming the same
            // variable.
            var byte_array_press = new byte[]
            {
                150,
                157,
                xDirection,
                xValue,
                137,
                0,
                128,
                157,
                150,
                158,
                0xD7,
                0x1,
                138,
                0,
                128,
                158,
            };
            // The release bytes come before the press, so the press is the last state the sequence
            // writes.
            data.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            data.Add(byte_array_press);
            return data.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Writes four variables, 157 to 160, each followed by its own command from 137 to 140.
        /// Variables 158 and 160 get the same 0xD7, 0x1 pair used by the one-finger tap, while 157
        /// and 159 get their own pairs.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadTwoFingersPress()
        {
            List<byte[]> data = new List<byte[]>();
            var byte_array_press = new byte[]
            {
                150,
                157,
                128,
                0x2,
                137,
                0,
                128,
                157,
                150,
                158,
                0xD7,
                0x1,
                138,
                0,
                128,
                158,
                150,
                159,
                0,
                0x5,
                139,
                0,
                128,
                159,
                150,
                160,
                0xD7,
                0x1,
                140,
                0,
                128,
                160,
            };
            data.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            data.Add(byte_array_press);
            return data.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Two identical 52-byte blocks make 104 bytes. The swipe methods read its Length at run
        /// time for their size fields and jump distances, so editing it keeps those numbers
        /// consistent.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadTwoFingersRelease()
        {
            return new byte[]
            {
                52, 0, 128, 157, 158,
                172, 150, 33, 0, 0,
                191, 157,
                170, 157, 1, 0, 4, 0,
                152, 33, 1, 0,
                191, 158,
                170, 158, 1, 0, 4, 0,
                152, 33, 1, 0,
                174, 33, 2, 0, 12, 0,
                150, 33, 0, 0,
                137, 0, 128, 33,
                138, 0, 128, 33,

                52, 0, 128, 157, 158,
                172, 150, 33, 0, 0,
                191, 157,
                170, 157, 1, 0, 4, 0,
                152, 33, 1, 0,
                191, 158,
                170, 158, 1, 0, 4, 0,
                152, 33, 1, 0,
                174, 33, 2, 0, 12, 0,
                150, 33, 0, 0,
                137, 0, 128, 33,
                138, 0, 128, 33,
            };
        }

        /// <summary>
        /// Builds a timed one-finger swipe in this order: release, press at the start point, a step
        /// counter in variable 161, and a loop body that steps the moving coordinate by moveValue.
        /// Next come optional mask checks, each followed by a release and a 0 byte. Last come an
        /// end-position test, a counter test that jumps back to the loop body, and a final release.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadSwipeOneFinger(bool breakOnMaskRelease, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, GamepadButton gamepadButton, ulong swipeDurationInMs = 250, bool addReturn = false)
        {
            List<byte[]> data = new List<byte[]>();
            byte xDirection = 0;
            byte xValue = 0;
            byte yDirection = 0;
            byte yValue = 0;
            bool isReverse = false;
            ushort moveValue = 0;
            byte fingerTrackingXVar;
            byte fingerTrackingYVar;
            // Each loop pass is treated as 4 ms, so 250 ms gives 62 steps. A duration under 4 ms
            // still gives one step, not zero, for the divisions for moveValue below.
            ushort noFingerCounter = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            // Right is the default, so any gamepadButton other than the four one-finger swipe
            // values compiles as a right swipe.
            var direction = Direction.Right;
            switch (gamepadButton)
            {
                case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP:
                    direction = Direction.Up;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN:
                    direction = Direction.Down;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT:
                    direction = Direction.Left;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT:
                    direction = Direction.Right;
                    break;
            }

            // Up and Down divide 566 over the steps; Left and Right divide 1152. With the default
            // 250 ms (62 steps), integer division gives moveValue 9 and 18. Up and Left swap the
            // start and end pairs of Down and Right, and set isReverse.
            switch (direction)
            {
                case Direction.Up:
                    xDirection = 242;
                    xValue = 0x2;
                    yDirection = 188;
                    yValue = 0;
                    moveValue = (ushort)(566 / noFingerCounter);
                    isReverse = true;
                    break;
                case Direction.Down:
                    xDirection = 188;
                    xValue = 0x0;
                    yDirection = 242;
                    yValue = 0x2;
                    moveValue = (ushort)(566 / noFingerCounter);
                    break;
                case Direction.Left:
                    xDirection = 0;
                    xValue = 0x6;
                    yDirection = 128;
                    yValue = 0x1;
                    moveValue = (ushort)(1152 / noFingerCounter);
                    isReverse = true;
                    break;
                case Direction.Right:
                    xDirection = 128;
                    xValue = 0x1;
                    yDirection = 0;
                    yValue = 0x6;
                    moveValue = (ushort)(1152 / noFingerCounter);
                    break;
            }

            // isReverse picks the alternate compare byte for the end-position test (154 instead of
            // 152) and for the start-side test (170 instead of 172).
            byte endPosition = isReverse
                ? (byte)154
                : (byte)152;
            byte startPosition = isReverse
                ? (byte)170
                : (byte)172;

            // byte_array_release is built once and reused for every mask check and for the final
            // release. Its Length also sizes each check_op skip field.
            var byte_array_release = CompileVirtualGamepadTouchpadTwoFingersRelease();
            byte[] byte_array_press;
            // In both branches fingerTrackingXVar receives xDirection and xValue, the coordinate
            // that moves, so op_check_array and check_end_position always act on it. For vertical
            // swipes that variable is 158, and 157 holds the fixed 192, 0x3 pair; horizontal
            // swipes reverse the two.
            if (direction == Direction.Up || direction == Direction.Down)
            {
                fingerTrackingXVar = 158;
                fingerTrackingYVar = 157;
                byte_array_press = new byte[]
                {
                    150,
                    fingerTrackingYVar,
                    192,
                    0x3,
                    137,
                    0,
                    128,
                    fingerTrackingYVar,
                    150,
                    fingerTrackingXVar,
                    xDirection,
                    xValue,
                    138,
                    0,
                    128,
                    fingerTrackingXVar,
                };
            }
            else
            {
                fingerTrackingXVar = 157;
                fingerTrackingYVar = 158;
                byte_array_press = new byte[]
                {
                    150,
                    fingerTrackingXVar,
                    xDirection,
                    xValue,
                    137,
                    0,
                    128,
                    fingerTrackingXVar,
                    150,
                    fingerTrackingYVar,
                    0xD7,
                    0x1,
                    138,
                    0,
                    128,
                    fingerTrackingYVar,
                };
            }
            data.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            data.Add(byte_array_press);
            // Loads the step count into variable 161 as low byte, then high byte. 62 steps become
            // 62, 0; 1000 ms (250 steps) becomes 250, 0.
            data.Add(new byte[]
            {
                150,
                161,
                (byte)(noFingerCounter % 256),
                (byte)(noFingerCounter / 256),
            });

            // opBytesCounter is the byte offset where op_check_array starts. pauseValue below
            // points back to this offset.
            var opBytesCounter = data.SelectMany(x => x).ToArray().Length;
            byte[] op_check_array;
            // Vertical swipes re-emit the fixed 157 value with 137 before stepping 158 and
            // re-emitting it with 138. Horizontal swipes step first and then re-emit both
            // variables.
            if (direction == Direction.Up || direction == Direction.Down)
            {
                op_check_array = new byte[]
                {
                    137,
                    0,
                    128,
                    fingerTrackingYVar,
                    endPosition,
                    fingerTrackingXVar,
                    (byte)(moveValue % 256),
                    (byte)(moveValue / 256),
                    138,
                    0,
                    128,
                    fingerTrackingXVar
                };
            }
            else
            {
                op_check_array = new byte[]
                {
                    endPosition,
                    fingerTrackingXVar,
                    (byte)(moveValue % 256),
                    (byte)(moveValue / 256),
                    137,
                    0,
                    128,
                    fingerTrackingXVar,
                    138,
                    0,
                    128,
                    fingerTrackingYVar,
                };
            }
            data.Add(op_check_array);

            // Mask checks are added only when requested, when the list is non-empty, and when it
            // passes IsMaskItemConditionsValid together with the two parallel lists.
            var breakOnMaskReleaseAllowed = maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList);
            if (breakOnMaskRelease && breakOnMaskReleaseAllowed)
            {
                // counter indexes controllerTypeList and controllerBitmaskList alongside the
                // current item. It advances on both the skip path and the normal path so the lists
                // stay in step.
                int counter = 0;
                foreach (MaskItemConditionCompiler item in maskItemConditions)
                {
                    int varId = -1;
                    int controllerBitmask = controllerBitmaskList[counter];
                    // Global virtual buttons use their global index with bitmask 0 in place of the
                    // controller's bitmask. Other gamepad buttons use GetGamepadButtonIndex cast
                    // to a byte.
                    if (item.ControllerFamily.IsGamepad() && IsGamepadButtonValid(item.GamepadButton, controllerTypeList[counter], item.IsTiltMode))
                    {
                        if (item.VirtualGlobalButton.IsGlobal)
                        {
                            varId = (int)item.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            varId = (byte)GetGamepadButtonIndex(item.GamepadButton, controllerTypeList[counter], item.IsTiltMode, false);
                        }
                    }
                    else if (item.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(item.KeyScanCode))
                    {
                        if (item.VirtualGlobalButton.IsGlobal)
                        {
                            varId = (int)item.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // Keyboard and mouse items use the mouse service button or the key
                            // index, minus one and truncated to a byte. Items that are neither a
                            // valid gamepad button nor a valid peripheral leave varId at -1 and
                            // are skipped.
                            varId = (byte)((item.KeyScanCode.IsMouse
                                    ? (ushort)KeyScanCodeV2.GetMouseServiceButton(item.KeyScanCode)
                                    : (ushort)KeyScanCodeV2.GetIndex(item.KeyScanCode)) -
                                1);
                        }
                    }

                    if (varId == -1)
                    {
                        counter++;
                        continue;
                    }

                    // Each check is seven bytes: 30, then the bitmask, varId and a size, each as
                    // low and high byte. The size is the release length plus one for the 0 byte
                    // appended after it, so 104 + 1 = 105, spanning exactly that block.
                    var check_op = new byte[]
                    {
                        30,
                        (byte)(controllerBitmask % 256),
                        (byte)(controllerBitmask / 256),
                        (byte)(varId % 256),
                        (byte)(varId / 256),
                        (byte)((byte_array_release.Length + 1) % 256),//Size of byte array
                        (byte)((byte_array_release.Length + 1) / 256),//Size of byte array
                    };
                    counter++;
                    data.Add(check_op);
                    data.Add(byte_array_release);
                    data.Add(new byte[] { 0 });
                }
            }

            // The last two bytes are placeholders. They are patched just below to the combined
            // length of jump_to_counter_check and check_noFingerCounter: 3 + 13 = 16, stored as
            // 16, 0, which is the distance from the end of this array to the final release.
            var check_end_position = new byte[]
            {
                startPosition,
                fingerTrackingXVar,
                yDirection,
                yValue,
                3,
                0,
                6,
                0,
                0,
            };
            var jump_to_counter_check = new byte[] { 20, 4, 0 };
            var check_noFingerCounter = new byte[]
            {
                172, 161, 1, 0, 7, 0,
                154, 161, 1, 0, 6, 0, 0,
            };
            check_end_position[check_end_position.Length - 2] = (byte)((jump_to_counter_check.Length + check_noFingerCounter.Length) % 256);
            check_end_position[check_end_position.Length - 1] = (byte)((jump_to_counter_check.Length + check_noFingerCounter.Length) / 256);
            data.Add(check_end_position);
            data.Add(jump_to_counter_check);

            // pauseValue is the signed distance from the end of check_noFingerCounter back to the
            // start of op_check_array. Without mask checks, opBytesCounter is 104 + 16 + 4 = 124
            // and totalSize is 124 + 12 + 9 + 3 = 148. So pauseValue is 124 − (148 + 13) = −37,
            // stored as 219, 255. Each mask check adds 112 bytes to that distance.
            int totalSize = XBUtils.GetListRangeElementsTotalSize(ref data, 0, data.Count);
            int pauseValue = opBytesCounter - (totalSize + check_noFingerCounter.Length);
            byte pauseFirstByte = (byte)(pauseValue & 0xFF);
            byte pauseSecondByte = (byte)((pauseValue >> 8) & 0xFF);
            check_noFingerCounter[check_noFingerCounter.Length - 2] = pauseFirstByte;
            check_noFingerCounter[check_noFingerCounter.Length - 1] = pauseSecondByte;
            data.Add(check_noFingerCounter);
            // This release follows the counter test and is where check_end_position's forward
            // distance lands.
            data.Add(byte_array_release);
            // Add Return if necessary
            if (addReturn)
            {
                data.Add(new byte[] { 0 });
            }
            return data.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds a two-finger swipe with the same layout, loop and offset patching as the
        /// one-finger method. The press and loop body write three tracking variables.
        /// fingerTrackingXVar holds the moving coordinate and is re-emitted once with each of the
        /// other two variables, so both fingers share it.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadSwipeTwoFingers(bool breakOnMaskRelease, ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, GamepadButton gamepadButton, ulong swipeDurationInMs = 250, bool addReturn = false)
        {
            List<byte[]> data = new List<byte[]>();
            byte xDirection = 0;
            byte xValue = 0;
            byte yDirection = 0;
            byte yValue = 0;
            bool isReverse = false;
            ushort moveValue = 0;
            byte fingerTrackingXVar;
            byte fingerTrackingYVar;
            byte fingerTrackingZVar;
            // Uses the same step rule as the one-finger swipe. For example, 1000 ms gives 250
            // steps, so moveValue is 566 / 250 = 2 vertically and 1152 / 250 = 4 horizontally.
            ushort noFingerCounter = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            var direction = Direction.Right;
            switch (gamepadButton)
            {
                case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP:
                    direction = Direction.Up;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN:
                    direction = Direction.Down;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT:
                    direction = Direction.Left;
                    break;
                case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT:
                    direction = Direction.Right;
                    break;
            }

            switch (direction)
            {
                case Direction.Up:
                    xDirection = 242;
                    xValue = 0x2;
                    yDirection = 188;
                    yValue = 0;
                    moveValue = (ushort)(566 / noFingerCounter);
                    isReverse = true;
                    break;
                case Direction.Down:
                    xDirection = 188;
                    xValue = 0x0;
                    yDirection = 242;
                    yValue = 0x2;
                    moveValue = (ushort)(566 / noFingerCounter);
                    break;
                case Direction.Left:
                    xDirection = 0;
                    xValue = 0x6;
                    yDirection = 128;
                    yValue = 0x1;
                    moveValue = (ushort)(1152 / noFingerCounter);
                    isReverse = true;
                    break;
                case Direction.Right:
                    xDirection = 128;
                    xValue = 0x1;
                    yDirection = 0;
                    yValue = 0x6;
                    moveValue = (ushort)(1152 / noFingerCounter);
                    break;
            }

            byte endPosition = isReverse
                ? (byte)154
                : (byte)152;
            byte startPosition = isReverse
                ? (byte)170
                : (byte)172;

            byte[] byte_array_release = CompileVirtualGamepadTouchpadTwoFingersRelease();
            byte[] byte_array_press;
            // Vertical swipes use 158 as the moving variable, with 157 and 159 fixed. Horizontal
            // swipes use 157 as the moving variable, with 158 and 160 fixed.
            if (direction == Direction.Up || direction == Direction.Down)
            {
                fingerTrackingXVar = 158;
                fingerTrackingYVar = 157;
                fingerTrackingZVar = 159;
                byte_array_press = new byte[] {
                150,
                fingerTrackingXVar,
                xDirection,
                xValue,
                150,
                fingerTrackingYVar,
                0x80,
                0x2,
                137,
                0,
                128,
                fingerTrackingYVar,
                138,
                0,
                128,
                fingerTrackingXVar,
                150,
                fingerTrackingZVar,
                0,
                0x5,
                139,
                0,
                128,
                fingerTrackingZVar,
                140,
                0,
                128,
                fingerTrackingXVar,
            };
            }
            else
            {
                fingerTrackingXVar = 157;
                fingerTrackingYVar = 158;
                fingerTrackingZVar = 160;
                byte_array_press = new byte[] {
                150,
                fingerTrackingXVar,
                xDirection,
                xValue,
                137,
                0,
                128,
                fingerTrackingXVar,
                150,
                fingerTrackingYVar,
                0x3A,
                0x1,
                138,
                0,
                128,
                fingerTrackingYVar,
                139,
                0,
                128,
                fingerTrackingXVar,
                150,
                fingerTrackingZVar,
                0x74,
                0x2,
                140,
                0,
                128,
                fingerTrackingZVar,
            };
            }
            data.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            data.Add(byte_array_press);
            data.Add(new byte[]
            {
                150,
                161,
                (byte)(noFingerCounter % 256),
                (byte)(noFingerCounter / 256),
            });

            // Here opBytesCounter is release 104 + press 28 + counter 4 = 136, the start of
            // op_check_array.
            var opBytesCounter = data.SelectMany(x => x).ToArray().Length;
            byte[] op_check_array;
            if (direction == Direction.Up || direction == Direction.Down)
            {
                op_check_array = new byte[]
                {
                    endPosition,
                    fingerTrackingXVar,
                    (byte)(moveValue % 256),
                    (byte)(moveValue / 256),
                    137,
                    0,
                    128,
                    fingerTrackingYVar,
                    138,
                    0,
                    128,
                    fingerTrackingXVar,
                    139,
                    0,
                    128,
                    fingerTrackingZVar,
                    140,
                    0,
                    128,
                    fingerTrackingXVar
                };
            }
            else
            {
                op_check_array = new byte[]
                {
                    endPosition,
                    fingerTrackingXVar,
                    (byte)(moveValue % 256),
                    (byte)(moveValue / 256),
                    137,
                    0,
                    128,
                    fingerTrackingXVar,
                    138,
                    0,
                    128,
                    fingerTrackingYVar,
                    139,
                    0,
                    128,
                    fingerTrackingXVar,
                    140,
                    0,
                    128,
                    fingerTrackingZVar,
                };
            }
            data.Add(op_check_array);

            var breakOnMaskReleaseAllowed = maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList);
            if (breakOnMaskRelease && breakOnMaskReleaseAllowed)
            {
                // Uses the same parallel-index rule as the one-finger method: counter advances on
                // both paths to keep the item, controller type and bitmask lists aligned.
                int counter = 0;
                foreach (MaskItemConditionCompiler item in maskItemConditions)
                {
                    int varId = -1;
                    int controllerBitmask = controllerBitmaskList[counter];
                    if (item.ControllerFamily.IsGamepad() && IsGamepadButtonValid(item.GamepadButton, controllerTypeList[counter], item.IsTiltMode))
                    {
                        if (item.VirtualGlobalButton.IsGlobal)
                        {
                            varId = (int)item.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            varId = (byte)GetGamepadButtonIndex(item.GamepadButton, controllerTypeList[counter], item.IsTiltMode, false);
                        }
                    }
                    else if (item.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(item.KeyScanCode))
                    {
                        if (item.VirtualGlobalButton.IsGlobal)
                        {
                            varId = (int)item.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            varId = (byte)((item.KeyScanCode.IsMouse
                                    ? (ushort)KeyScanCodeV2.GetMouseServiceButton(item.KeyScanCode)
                                    : (ushort)KeyScanCodeV2.GetIndex(item.KeyScanCode)) -
                                1);
                        }
                    }

                    if (varId == -1)
                    {
                        counter++;
                        continue;
                    }

                    // The size again covers the release plus the trailing 0 byte, so a 104-byte
                    // release gives 105.
                    var check_op = new byte[]
                    {
                        30,
                        (byte)(controllerBitmask % 256),
                        (byte)(controllerBitmask / 256),
                        (byte)(varId % 256),
                        (byte)(varId / 256),
                        (byte)((byte_array_release.Length + 1) % 256),//Size of byte array
                        (byte)((byte_array_release.Length + 1) / 256),//Size of byte array
                    };
                    counter++;
                    data.Add(check_op);
                    data.Add(byte_array_release);
                    data.Add(new byte[] { 0 });
                }
            }

            var check_end_position = new byte[]
            {
                startPosition,
                fingerTrackingXVar,
                yDirection,
                yValue,
                3,
                0,
                6,
                0,
                0,
            };
            var jump_to_counter_check = new byte[] { 20, 4, 0 };
            var check_noFingerCounter = new byte[]
            {
                172, 161, 1, 0, 7, 0,
                154, 161, 1, 0, 6, 0, 0,
            };
            // Patched to 3 + 13 = 16, the distance from this array's end to the final release.
            check_end_position[check_end_position.Length - 2] = (byte)((jump_to_counter_check.Length + check_noFingerCounter.Length) % 256);
            check_end_position[check_end_position.Length - 1] = (byte)((jump_to_counter_check.Length + check_noFingerCounter.Length) / 256);
            data.Add(check_end_position);
            data.Add(jump_to_counter_check);

            // Without mask checks, totalSize is 136 + 20 + 9 + 3 = 168, so pauseValue is 136 −
            // (168 + 13) = −45, stored as 211, 255. It reaches back to the start of
            // op_check_array.
            int totalSize = XBUtils.GetListRangeElementsTotalSize(ref data, 0, data.Count);
            int pauseValue = opBytesCounter - (totalSize + check_noFingerCounter.Length);
            byte pauseFirstByte = (byte)(pauseValue & 0xFF);
            byte pauseSecondByte = (byte)((pauseValue >> 8) & 0xFF);
            check_noFingerCounter[check_noFingerCounter.Length - 2] = pauseFirstByte;
            check_noFingerCounter[check_noFingerCounter.Length - 1] = pauseSecondByte;
            data.Add(check_noFingerCounter);
            data.Add(byte_array_release);
            // Add Return if necessary
            if (addReturn)
            {
                data.Add(new byte[] { 0 });
            }
            return data.SelectMany(x => x).ToArray();
        }
    }
}
