/*
 * Compiles touchpad gestures into flat byte macros: one-finger swipes, two-finger swipes and zoom
 * for a virtual gamepad, plus settings sequences that feed a physical touchpad into a virtual one.
 * Every method is static and builds its output locally in a List<byte[]>, adding arrays in output
 * order and flattening them at the end, so the order of the Add calls is the byte order of the
 * result. The three gesture compilers share one skeleton: a release block, a press block, a
 * duration block and a step block, then optional per-mask release checks, then a tail whose last
 * 16-bit field is patched from byte counts measured while building. The two press builders close
 * with a three-byte trailer that is patched the same way, and their release builders are fixed
 * layouts with no size fields. Every computed 16-bit value is written low byte first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// Compile Macro with masks
    /// </summary>
    public static partial class MacroCompiler
    {
        #region Compile functions

        /// <summary>
        /// Macro compiler for virtual gamepad
        /// </summary>
        /// <param name="breakOnMaskRelease">Break if Gamepad Control Masks are released.</param>
        /// <param name="maskItemConditions">Mask conditions</param>
        /// <param name="controllerTypeList">Controller type list</param>
        /// <param name="controllerBitmaskList">Controller index list</param>
        /// <param name="gamepadButton">Gamepad button: [BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN/UP/LEFT/RIGHT]</param>
        /// <param name="swipeDurationInMs">Swipe duration in ms: [9-1101]</param>
        /// <param name="addReturn">Add return</param>
        /// <returns>Virtual gamepad macro</returns>
        private static byte[] CompileVirtualGamepadTouchpadSwipeOneFinger(bool breakOnMaskRelease,
            ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList, GamepadButton gamepadButton, ulong swipeDurationInMs = 250UL,
            bool addReturn = false)
        {
            // Fragments go in output order; the byte counts used for the patched size fields are
            // taken from this list, so inserting or reordering an Add changes those counts.
            var resultArr = new List<byte[]>();

            // Each Start or End pair is written as a low byte followed by a high byte, so each
            // pair is one 16-bit value: the Up start 0xF2, 0x02 is 0x02F2 (754) and the Up end
            // 0xBC, 0x00 is 0x00BC (188).
            var reg1StartX = (byte)0;
            var reg1StartY = (byte)0;
            var reg1EndX = (byte)0;
            var reg1EndY = (byte)0;
            // True only for Up and Left; it selects 0x9A and 0xAA for tap1 and tap11, while Down
            // and Right get 0x98 and 0xAC.
            var tap1DirectionX = false;
            // Per-step change, written low byte first into the step block; each direction sets it
            // to the span between its start and end pairs divided by swipeDuration.
            var deltaVal = (ushort)0;
            // This is a quarter of the milliseconds, truncated: 250 ms gives 62, and the 9-1101 ms
            // range gives 2-275. A value under 4 ms gives 1, not 0, for the deltaVal divisions
            // below.
            var swipeDuration = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            // Right is the fallback, so a button that is not one of the four one-finger swipe
            // buttons compiles as a swipe to the right.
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
            switch (direction)
            {
                case Direction.Up:
                    reg1StartX = 0xF2;
                    reg1StartY = 0x02;
                    reg1EndX = 0xBC;
                    reg1EndY = 0x00;
                    // 566 is the distance between the two pairs, 754 - 188; at 250 ms this gives
                    // 566 / 62 = 9, so 9 × 62 = 558 nearly covers the span; at 9 ms it is 283 and
                    // at 1101 ms it is 2.
                    deltaVal = (ushort)(566 / swipeDuration);
                    tap1DirectionX = true;
                    break;
                case Direction.Down:
                    reg1StartX = 0xBC;
                    reg1StartY = 0x00;
                    reg1EndX = 0xF2;
                    reg1EndY = 0x02;
                    deltaVal = (ushort)(566 / swipeDuration);
                    break;
                case Direction.Left:
                    reg1StartX = 0x00;
                    reg1StartY = 0x06;
                    reg1EndX = 0x80;
                    reg1EndY = 0x01;
                    // 1152 is the distance between 0x0600 (1536) and 0x0180 (384); at 250 ms this
                    // gives 1152 / 62 = 18, and at 1101 ms it is 1152 / 275 = 4.
                    deltaVal = (ushort)(1152 / swipeDuration);
                    tap1DirectionX = true;
                    break;
                case Direction.Right:
                    reg1StartX = 0x80;
                    reg1StartY = 0x01;
                    reg1EndX = 0x00;
                    reg1EndY = 0x06;
                    deltaVal = (ushort)(1152 / swipeDuration);
                    break;
            }

            // tap1 goes into the step block and tap11 into the tail block; the two flip together
            // on tap1DirectionX.
            var tap1 = tap1DirectionX ? (byte)0x9A : (byte)0x98;
            var tap11 = tap1DirectionX ? (byte)0xAA : (byte)0xAC;
            // Up and Down use 0x9E, Left and Right use 0x9D; the tail block pairs this byte with
            // the end pair.
            var axisRegister = direction == Direction.Up || direction == Direction.Down ? (byte)0x9E : (byte)0x9D;
            // Built once and reused for every mask block and for the closing release; the same
            // array instance is added several times and is never modified afterwards, so each copy
            // in the output is identical.
            var paramOffset_V1_Release = CompileVirtualGamepadTouchpadTwoFingersRelease();

            byte[] paramOffset_V1_Press;
            // Vertical swipes put the start pair in the second four-byte group, after 0x96, 0x9E;
            // horizontal swipes put it in the first group, after 0x96, 0x9D, and the other group
            // gets a fixed pair instead. Both variants are 16 bytes.
            if (direction == Direction.Up || direction == Direction.Down)
            {
                paramOffset_V1_Press = new byte[]
                {
                    0x96, 0x9D, 0xc0, 0x03, 0x89, 0x00, 0x80, 0x9D, 0x96, 0x9E, reg1StartX, reg1StartY, 0x8A,
                    0x00, 0x80, 0x9E
                };
            }
            else
            {
                paramOffset_V1_Press = new byte[]
                {
                    0x96, 0x9D, reg1StartX, reg1StartY, 0x89, 0x00, 0x80, 0x9D, 0x96, 0x9E, 0xD7,
                    0x01, 0x8A, 0x00, 0x80, 0x9E
                };
            }

            // A second, separate release block leads the output, so release bytes appear both
            // before the press block and at the very end.
            resultArr.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            resultArr.Add(paramOffset_V1_Press);
            // swipeDuration is written low byte first: 250 ms gives 62, written as 0x3E, 0x00, and
            // 1101 ms gives 275, written as 0x13, 0x01.
            resultArr.Add(new byte[] { 0x96, 0xA1, (byte)(swipeDuration % 256), (byte)(swipeDuration / 256) });

            //Macro Size before press and release
            var beforePressReleaseSize = resultArr.SelectMany(x => x).ToArray().Length;

            // beforePressReleaseSize, measured just above, is the offset where this step block
            // starts: R + 16 + 4, where R is the length of the release block; the patched tail
            // field is computed relative to this offset.
            byte[] paramOffset_V1_Return;
            if (direction == Direction.Up || direction == Direction.Down)
            {
                // The vertical layout puts tap1 and the delta in the second group, beside 0x9E;
                // the horizontal layout puts them first, beside 0x9D. Both variants are 12 bytes.
                paramOffset_V1_Return = new byte[]
                    { 0x89, 0x00, 0x80, 0x9D, tap1, 0x9E, (byte)(deltaVal % 256), (byte)(deltaVal / 256), 0x8A, 0x00, 0x80, 0x9E };
            }
            else
            {
                paramOffset_V1_Return = new byte[]
                    { tap1, 0x9D, (byte)(deltaVal % 256), (byte)(deltaVal / 256), 0x89, 0x00, 0x80, 0x9D, 0x8A, 0x00, 0x80, 0x9E };
            }

            // This block is added after beforePressReleaseSize was taken, so that count ends
            // exactly where the block begins.
            resultArr.Add(paramOffset_V1_Return);


            //Add V1 + V2 release
            if (breakOnMaskRelease)
            {
                // Mask blocks are emitted only when breakOnMaskRelease is set, the list is
                // non-empty and XBUtils.IsMaskItemConditionsValid accepts the three lists;
                // otherwise the macro goes straight to the tail.
                if (maskItemConditions.Count > 0)
                {
                    if (XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList,
                        controllerBitmaskList))
                    {
                        // The index is shared with controllerBitmaskList and controllerTypeList,
                        // which are read as lists parallel to maskItemConditions; it is advanced
                        // on both the skip path and the emit path so that the three stay aligned.
                        var maskItemIndex = 0;
                        foreach (var maskItem in maskItemConditions)
                        {
                            // -1 marks an item that matched neither the gamepad branch nor the
                            // keyboard-or-mouse branch.
                            var maskValue = -1;
                            var controllerBitmask = controllerBitmaskList[maskItemIndex];

                            if (maskItem.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItem.GamepadButton,
                                controllerTypeList[maskItemIndex], maskItem.IsTiltMode))
                            {
                                // A global button writes its global index with a controller
                                // bitmask of 0, in place of the per-controller bitmask from the
                                // list.
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    // The button index is cast to byte, so the mask value's high
                                    // byte is always 0 on this path.
                                    maskValue =
                                        (byte)(GetGamepadButtonIndex(maskItem.GamepadButton,
                                            controllerTypeList[maskItemIndex], maskItem.IsTiltMode));
                                }
                            }
                            else if (maskItem.ControllerFamily.IsKeyboardOrMouse() &&
                                     KeyScanCodeV2.IsPeripheralValid(maskItem.KeyScanCode))
                            {
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    // The index minus one is an int and is then cast to byte, so
                                    // an index of 0 becomes 255 rather than -1 and is not skipped.
                                    maskValue = (byte)((maskItem.KeyScanCode.IsMouse
                                        ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItem.KeyScanCode)
                                        : (ushort)KeyScanCodeV2.GetIndex(maskItem.KeyScanCode)) - 1);
                                }
                            }
                            // A skipped item adds no bytes, so it has no effect on the size field
                            // patched later.
                            if (maskValue == -1)
                            {
                                maskItemIndex += 1;
                                continue;
                            }

                            // This 7-byte header holds 30, then the controller bitmask, then the
                            // mask value, then R + 1, each value low byte first; R + 1 counts the
                            // release block plus the single 0x00 that follows it.
                            var cMaskForRelease = new byte[]
                            {
                                30, (byte)(controllerBitmask % 256),
                                (byte)(controllerBitmask / 256),
                                (byte)(maskValue % 256), (byte)(maskValue / 256),
                                (byte)((paramOffset_V1_Release.Length + 1) % 256),
                                (byte)((paramOffset_V1_Release.Length + 1) / 256)
                            };
                            maskItemIndex += 1;
                            resultArr.Add(cMaskForRelease);
                            resultArr.Add(paramOffset_V1_Release);
                            // This terminator is the +1 in the header's count; each emitted mask
                            // therefore adds 7 + R + 1 bytes.
                            resultArr.Add(new byte[] { 0x00 });
                        }
                    }
                }
            }

            // In this 9-byte block, the 0x03, 0x00 pair equals the three bytes after it (0x06 and
            // the two patched bytes).
            var paramOffsetV0 = new byte[] { tap11, axisRegister, reg1EndX, reg1EndY, 0x03, 0x00, 0x06, 0x00, 0x00 };
            // A fixed three-byte block that sits between the block with the forward count and the
            // block with the patched count.
            var paramOffsetV1 = new byte[] { 0x14, 0x04, 0x00 };
            // The 0x07, 0x00 pair equals the seven bytes after it; the last two bytes receive the
            // computed count below.
            var paramOffsetV2 = new byte[] { 0xAC, 0xA1, 0x01, 0x00, 0x07, 0x00, 0x9A, 0xA1, 0x01, 0x00, 0x06, 0x00, 0x00 };

            // paramOffsetV1.Length + paramOffsetV2.Length is 3 + 13 = 16, written as 0x10, 0x00:
            // the number of bytes that follow this block up to the closing release.
            paramOffsetV0[paramOffsetV0.Length - 2] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) % 256);
            paramOffsetV0[paramOffsetV0.Length - 1] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) / 256);
            resultArr.Add(paramOffsetV0);
            resultArr.Add(paramOffsetV1);

            //Macro Size before release
            var rangeLayersSize = XBUtils.GetListRangeElementsTotalSize(ref resultArr, 0, resultArr.Count);
            // If the helper's value is taken as the total length of every array added so far, this
            // is the start of the step block minus the end of paramOffsetV2, a negative number.
            // With no mask blocks it is (R + 20) - (R + 44 + 13) = -37, whatever R is; each
            // emitted mask lowers it by R + 8 more.
            var last2BytesSize = (beforePressReleaseSize - (rangeLayersSize + paramOffsetV2.Length));


            // The low 16 bits of the negative int are taken in two's complement, so -37 is written
            // as 0xDB, 0xFF.
            var size_lsb = (byte)(last2BytesSize & 0xff);
            var size_msb = (byte)((last2BytesSize >> 8) & 0xff);
            paramOffsetV2[paramOffsetV2.Length - 2] = size_lsb;
            paramOffsetV2[paramOffsetV2.Length - 1] = size_msb;

            resultArr.Add(paramOffsetV2);
            // The closing release reuses the shared release array.
            resultArr.Add(paramOffset_V1_Release);

            // With addReturn set, one extra 0x00 byte ends the macro; it is not counted in any
            // size field, because every count was computed before this point.
            if (addReturn)
            {
                resultArr.Add(new byte[] { 0x00 });
            }

            // The arrays are joined in insertion order into a single byte array.
            return resultArr.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Macro compiler for virtual gamepad
        /// </summary>
        /// <param name="breakOnMaskRelease">Break if Gamepad Control Masks are released.</param>
        /// <param name="maskItemConditions">Mask conditions</param>
        /// <param name="controllerTypeList">Controller type list</param>
        /// <param name="controllerBitmaskList">Controller index list</param>
        /// <param name="gamepadButton">Gamepad button: [BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN/UP/LEFT/RIGHT]</param>
        /// <param name="swipeDurationInMs">Swipe duration in ms: [9-1101]</param>
        /// <param name="addReturn">Add return</param>
        /// <returns>Virtual gamepad macro</returns>
        private static byte[] CompileVirtualGamepadTouchpadSwipeTwoFingers(bool breakOnMaskRelease,
            ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList, GamepadButton gamepadButton, ulong swipeDurationInMs = 250UL,
            bool addReturn = false)
        {
            var resultArr = new List<byte[]>();

            var reg1StartX = (byte)0;
            var reg1StartY = (byte)0;
            var reg1EndX = (byte)0;
            var reg1EndY = (byte)0;
            var tap1DirectionX = false;
            var deltaVal = (ushort)0;
            // Same quarter-millisecond count as in the one-finger swipe; at 250 ms (62) the delta
            // is 566 / 62 = 9 for Up and Down, or 1152 / 62 = 18 for Left and Right.
            var swipeDuration = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            // Right is the fallback, so a button that is not one of the four two-finger swipe
            // buttons compiles as a swipe to the right.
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
            // The start pairs, end pairs and spans are the same as in the one-finger swipe; only
            // the press and step blocks differ.
            switch (direction)
            {
                case Direction.Up:
                    reg1StartX = 0xF2;
                    reg1StartY = 0x02;
                    reg1EndX = 0xBC;
                    reg1EndY = 0x00;
                    deltaVal = (ushort)(566 / swipeDuration);
                    tap1DirectionX = true;
                    break;
                case Direction.Down:
                    reg1StartX = 0xBC;
                    reg1StartY = 0x00;
                    reg1EndX = 0xF2;
                    reg1EndY = 0x02;
                    deltaVal = (ushort)(566 / swipeDuration);
                    break;
                case Direction.Left:
                    reg1StartX = 0x00;
                    reg1StartY = 0x06;
                    reg1EndX = 0x80;
                    reg1EndY = 0x01;
                    deltaVal = (ushort)(1152 / swipeDuration);
                    tap1DirectionX = true;
                    break;
                case Direction.Right:
                    reg1StartX = 0x80;
                    reg1StartY = 0x01;
                    reg1EndX = 0x00;
                    reg1EndY = 0x06;
                    deltaVal = (ushort)(1152 / swipeDuration);
                    break;
            }

            // tap1 goes into the first group of the step block and tap11 into the tail block; Up
            // and Left select 0x9A and 0xAA.
            var tap1 = tap1DirectionX ? (byte)0x9A : (byte)0x98;
            var tap11 = tap1DirectionX ? (byte)0xAA : (byte)0xAC;
            var axisRegister = direction == Direction.Up || direction == Direction.Down ? (byte)0x9E : (byte)0x9D;
            // Built once and shared by every mask block and by the closing release; it is never
            // modified after this point.
            var paramOffset_V1_Release = CompileVirtualGamepadTouchpadTwoFingersRelease();

            byte[] paramOffset_V1_Press;
            // Both press variants are 28 bytes. The vertical variant puts the start pair after
            // 0x96, 0x9E, while the horizontal variant puts it after 0x96, 0x9D; every other byte
            // is fixed.
            if (direction == Direction.Up || direction == Direction.Down)
            {
                paramOffset_V1_Press = new byte[]
                {
                    0x96, 0x9E, reg1StartX, reg1StartY, 0x96, 0x9D, 0x80, 0x02, 0x89, 0x00, 0x80, 0x9D, 0x8A,
                    0x00, 0x80, 0x9E, 0x96, 0x9F, 0x0, 0x05, 0x8B, 0x00, 0x80, 0x9F, 0x8C, 0x00, 0x80, 0x9E
                };
            }
            else
            {
                paramOffset_V1_Press = new byte[]
                {
                    0x96, 0x9D, reg1StartX, reg1StartY, 0x89, 0x00, 0x80, 0x9D, 0x96, 0x9E, 0x3A,
                    0x01, 0x8A, 0x00, 0x80, 0x9E, 0x8B, 0x00, 0x80, 0x9D, 0x96, 0xA0, 0x74, 0x02, 0x8C, 0x00, 0x80,
                    0xA0
                };
            }

            // A separate release block leads the output, ahead of the press block.
            resultArr.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            resultArr.Add(paramOffset_V1_Press);
            // Duration low byte first; for example, 400 ms gives 100, written as 0x64, 0x00.
            resultArr.Add(new byte[] { 0x96, 0xA1, (byte)(swipeDuration % 256), (byte)(swipeDuration / 256) });

            //Macro Size before press and release
            var beforePressReleaseSize = resultArr.SelectMany(x => x).ToArray().Length;

            // beforePressReleaseSize here is R + 28 + 4 = R + 32, the offset where this 20-byte
            // block begins. Only the first four-byte group differs between the two directions
            // (0x9E or 0x9D after tap1).
            byte[] paramOffset_V1_Return;
            if (direction == Direction.Up || direction == Direction.Down)
            {
                paramOffset_V1_Return = new byte[]
                {
                    tap1, 0x9E, (byte)(deltaVal % 256), (byte)(deltaVal / 256),
                    0x89, 0x00, 0x80, 0x9D, 0x8A, 0x00, 0x80, 0x9E,
                    0x8B, 0x00, 0x80, 0x9F, 0x8C, 0x00, 0x80, 0x9E
                };
            }
            else
            {
                paramOffset_V1_Return = new byte[]
                {
                    tap1, 0x9D, (byte)(deltaVal % 256), (byte)(deltaVal / 256),
                    0x89, 0x00, 0x80, 0x9D, 0x8A, 0x00, 0x80, 0x9E,
                    0x8B, 0x00, 0x80, 0x9D, 0x8C, 0x00, 0x80, 0xA0
                };
            }

            resultArr.Add(paramOffset_V1_Return);


            //Add  V1 + V2 release
            if (breakOnMaskRelease)
            {
                // Mask blocks need breakOnMaskRelease, a non-empty list and the validity helper's
                // approval; any failed check emits none.
                if (maskItemConditions.Count > 0)
                {
                    if (XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList,
                        controllerBitmaskList))
                    {
                        var maskItemIndex = 0;
                        // Each accepted item adds its 7-byte header, the shared release block and
                        // a 0x00, in that order.
                        foreach (var maskItem in maskItemConditions)
                        {
                            var maskValue = -1;
                            var controllerBitmask = controllerBitmaskList[maskItemIndex];

                            if (maskItem.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItem.GamepadButton,
                                controllerTypeList[maskItemIndex], maskItem.IsTiltMode))
                            {
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    maskValue =
                                        (byte)(GetGamepadButtonIndex(maskItem.GamepadButton,
                                            controllerTypeList[maskItemIndex], maskItem.IsTiltMode));
                                }
                            }
                            else if (maskItem.ControllerFamily.IsKeyboardOrMouse() &&
                                     KeyScanCodeV2.IsPeripheralValid(maskItem.KeyScanCode))
                            {
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    // The index minus one is cast to byte, so an index of 0 gives
                                    // 255, not the -1 that would skip the item.
                                    maskValue = (byte)((maskItem.KeyScanCode.IsMouse
                                        ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItem.KeyScanCode)
                                        : (ushort)KeyScanCodeV2.GetIndex(maskItem.KeyScanCode)) - 1);
                                }
                            }

                            // A skipped item still advances the shared index, so later items read
                            // the matching entries of the bitmask and type lists.
                            if (maskValue == -1)
                            {
                                maskItemIndex += 1;
                                continue;
                            }

                            // The final pair is R + 1, the length of the release block together
                            // with the 0x00 terminator added after it.
                            var cMaskForRelease = new byte[]
                            {
                                30, (byte)(controllerBitmask % 256),
                                (byte)(controllerBitmask / 256),
                                (byte)(maskValue % 256), (byte)(maskValue / 256),
                                (byte)((paramOffset_V1_Release.Length + 1) % 256),
                                (byte)((paramOffset_V1_Release.Length + 1) / 256)
                            };
                            maskItemIndex += 1;
                            resultArr.Add(cMaskForRelease);
                            resultArr.Add(paramOffset_V1_Release);
                            resultArr.Add(new byte[] { 0x00 });
                        }
                    }
                }
            }


            // Same 9-byte tail block as the one-finger swipe: tap11, axisRegister and the end
            // pair, then a count of 3 and a count that is patched next.
            var paramOffsetV0 = new byte[]
                { tap11, axisRegister, reg1EndX, reg1EndY, 0x03, 0x00, 0x06, 0x00, 0x00 };
            var paramOffsetV1 = new byte[] { 0x14, 0x04, 0x00 };
            var paramOffsetV2 = new byte[] { 0xAC, 0xA1, 0x01, 0x00, 0x07, 0x00, 0x9A, 0xA1, 0x01, 0x00, 0x06, 0x00, 0x00 };

            // This count is 3 + 13 = 16, the bytes of paramOffsetV1 and paramOffsetV2 that follow.
            paramOffsetV0[paramOffsetV0.Length - 2] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) % 256);
            paramOffsetV0[paramOffsetV0.Length - 1] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) / 256);
            resultArr.Add(paramOffsetV0);
            resultArr.Add(paramOffsetV1);

            //Macro Size before release
            var rangeLayersSize = XBUtils.GetListRangeElementsTotalSize(ref resultArr, 0, resultArr.Count);
            // With no mask blocks this is (R + 32) - (R + 64 + 13) = -45, written as 0xD3, 0xFF;
            // each emitted mask makes it R + 8 lower.
            var last2BytesSize = (beforePressReleaseSize - (rangeLayersSize + paramOffsetV2.Length));


            var size_lsb = (byte)(last2BytesSize & 0xff);
            var size_msb = (byte)((last2BytesSize >> 8) & 0xff);
            paramOffsetV2[paramOffsetV2.Length - 2] = size_lsb;
            paramOffsetV2[paramOffsetV2.Length - 1] = size_msb;

            resultArr.Add(paramOffsetV2);
            // The closing release follows the patched block and is not counted in the patched
            // value.
            resultArr.Add(paramOffset_V1_Release);

            if (addReturn)
            {
                resultArr.Add(new byte[] { 0x00 });
            }

            return resultArr.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Macro compiler for virtual gamepad
        /// </summary>
        /// <param name="breakOnMaskRelease">Break if Gamepad Control Masks are released.</param>
        /// <param name="maskItemConditions">Mask conditions</param>
        /// <param name="controllerTypeList">Controller type list</param>
        /// <param name="controllerBitmaskList">Controller index list</param>
        /// <param name="gamepadButton">Gamepad button: touchpad zoom in or BTN_TOUCHPAD_ZOOM_OUT</param>
        /// <param name="swipeDurationInMs">Swipe duration in ms: [9-1101]</param>
        /// <param name="addReturn">Add return</param>
        /// <returns>Virtual gamepad macro</returns>
        private static byte[] CompileVirtualGamepadTouchpadZoom(bool breakOnMaskRelease,
            ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList, GamepadButton gamepadButton, ulong swipeDurationInMs = 250UL,
            bool addReturn = false)
        {
            var resultArr = new List<byte[]>();

            // This is a quarter of the milliseconds, truncated. A value under 4 ms gives 1, not 0,
            // for the deltaVal division.
            var swipeDuration = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            // Any button other than BTN_TOUCHPAD_ZOOM_OUT is compiled as zoom in.
            var isZoomOut = gamepadButton == GamepadButton.BTN_TOUCHPAD_ZOOM_OUT;
            // This test is the same as isZoomOut, so tapAddr and tapAddr2 always take opposite
            // values: 0x98 and 0x9A for zoom out, 0x9A and 0x98 otherwise.
            var tapAddr = gamepadButton == GamepadButton.BTN_TOUCHPAD_ZOOM_OUT ? (byte)0x98 : (byte)0x9A;
            var tapAddr2 = isZoomOut ? (byte)0x9A : (byte)0x98;
            // Each Start or End pair is placed low byte first, so the pair is one 16-bit value.
            // Zoom out runs reg2 from 0x00C0 (192) to 0x0300 (768) and starts reg3 at 0x06C0
            // (1728); zoom in runs reg2 from 768 to 192 and starts reg3 at 0x0480 (1152).
            byte reg2StartY, reg2StartX, reg2EndY, reg2EndX, reg3StartY, reg3StartX;
            if (isZoomOut)
            {
                reg2StartY = 0xC0;
                reg2StartX = 0x00;
                reg2EndY = 0x00;
                reg2EndX = 0x03;
                reg3StartY = 0xC0;
                reg3StartX = 0x06;
            }
            else
            {
                reg2StartY = 0x00;
                reg2StartX = 0x03;
                reg2EndY = 0xC0;
                reg2EndX = 0x00;
                reg3StartY = 0x80;
                reg3StartX = 0x04;
            }
            // 576 is the reg2 span, 768 - 192, and also the gap between the two reg3 starts; at
            // 250 ms this gives 576 / 62 = 9, and at 1101 ms 576 / 275 = 2.
            var deltaVal = (ushort)(576 / swipeDuration);
            // This byte opens the tail block: 0xAC for zoom out and 0xAA for zoom in.
            var tapAddr3 = isZoomOut ? (byte)0xAC : (byte)0xAA;
            // Built once and shared by every mask block and by the closing release.
            var paramOffset_V1_Release = CompileVirtualGamepadTouchpadTwoFingersRelease();

            // 28 bytes: the reg2 start pair follows 0x96, 0x9D and the reg3 start pair follows
            // 0x96, 0x9F; every other byte is fixed.
            var paramOffset_V1_Press = new byte[]
            {
                0x96, 0x9E, 0xD7, 0x01, 0x96, 0x9D, reg2StartY, reg2StartX, 0x89, 0x00, 0x80, 0x9D, 0x8A,
                0x00, 0x80, 0x9E, 0x96, 0x9F, reg3StartY, reg3StartX, 0x8B, 0x00, 0x80, 0x9F, 0x8C, 0x00, 0x80, 0x9E
            };

            resultArr.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            resultArr.Add(paramOffset_V1_Press);
            resultArr.Add(new byte[] { 0x96, 0xA1, (byte)(swipeDuration % 256), (byte)(swipeDuration / 256) });

            //Macro Size before press and release
            var beforePressReleaseSize = resultArr.SelectMany(x => x).ToArray().Length;
            // 24 bytes in two 12-byte halves, one opened by tapAddr with 0x9D and one by tapAddr2
            // with 0x9F; both halves carry the same deltaVal, low byte first. It begins at
            // beforePressReleaseSize, which is R + 32.
            var paramOffset_V1_Return = new byte[]
            {
                tapAddr, 0x9D, (byte)(deltaVal % 256), (byte)(deltaVal / 256), 0x89, 0x00, 0x80, 0x9D, 0x8A, 0x00,
                0x80, 0x9E,
                tapAddr2, 0x9F, (byte)(deltaVal % 256), (byte)(deltaVal / 256), 0x8B, 0x00, 0x80, 0x9F, 0x8C, 0x00,
                0x80, 0x9E
            };

            resultArr.Add(paramOffset_V1_Return);


            //Add V1 + V2 release
            if (breakOnMaskRelease)
            {
                // Mask release checks are added only when breakOnMaskRelease is set, the list is
                // non-empty and the validity helper accepts the lists.
                if (maskItemConditions.Count > 0)
                {
                    if (XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList,
                        controllerBitmaskList))
                    {
                        var maskItemIndex = 0;
                        foreach (var maskItem in maskItemConditions)
                        {
                            var maskValue = -1;
                            // The bitmask is read at the same index as the mask item, and a global
                            // button replaces it with 0 below.
                            var controllerBitmask = controllerBitmaskList[maskItemIndex];

                            if (maskItem.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItem.GamepadButton,
                                controllerTypeList[maskItemIndex], maskItem.IsTiltMode))
                            {
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    maskValue =
                                        (byte)(GetGamepadButtonIndex(maskItem.GamepadButton,
                                            controllerTypeList[maskItemIndex], maskItem.IsTiltMode));
                                }
                            }
                            else if (maskItem.ControllerFamily.IsKeyboardOrMouse() &&
                                     KeyScanCodeV2.IsPeripheralValid(maskItem.KeyScanCode))
                            {
                                if (maskItem.VirtualGlobalButton.IsGlobal)
                                {
                                    maskValue = (int)maskItem.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                    controllerBitmask = 0;
                                }
                                else
                                {
                                    // An index of 0 gives 255 after the byte cast, so such an item
                                    // still emits a block.
                                    maskValue = (byte)((maskItem.KeyScanCode.IsMouse
                                        ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItem.KeyScanCode)
                                        : (ushort)KeyScanCodeV2.GetIndex(maskItem.KeyScanCode)) - 1);
                                }
                            }

                            // Skipped items add no bytes, but the index still advances to keep the
                            // parallel lists aligned.
                            if (maskValue == -1)
                            {
                                maskItemIndex += 1;
                                continue;
                            }

                            // The header is 30, then the controller bitmask, the mask value and R
                            // + 1, each low byte first.
                            var cMaskForRelease = new byte[]
                            {
                                30, (byte)(controllerBitmask % 256),
                                (byte)(controllerBitmask / 256),
                                (byte)(maskValue % 256), (byte)(maskValue / 256),
                                (byte)((paramOffset_V1_Release.Length + 1) % 256),
                                (byte)((paramOffset_V1_Release.Length + 1) / 256)
                            };
                            maskItemIndex += 1;
                            resultArr.Add(cMaskForRelease);
                            resultArr.Add(paramOffset_V1_Release);
                            resultArr.Add(new byte[] { 0x00 });
                        }
                    }
                }
            }


            // Unlike the swipes, the second byte is always 0x9D, followed by the reg2 end pair;
            // 0x3, 0x0 equals the three bytes after it.
            var paramOffsetV0 = new byte[]
                { tapAddr3, 0x9D, reg2EndY, reg2EndX, 0x3, 0x0, 0x6, 0x0, 0x0 };
            var paramOffsetV1 = new byte[] { 0x14, 0x4, 0x0 };
            var paramOffsetV2 = new byte[]
            {
                0xAC, 0xA1, 0x1, 0x0, 0x7, 0x0, 0x9A, 0xA1, 0x1, 0x0, 0x6, 0x0, 0x0
            };

            // 3 + 13 = 16, written as 0x10, 0x00.
            paramOffsetV0[paramOffsetV0.Length - 2] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) % 256);
            paramOffsetV0[paramOffsetV0.Length - 1] = (byte)((paramOffsetV1.Length + paramOffsetV2.Length) / 256);
            resultArr.Add(paramOffsetV0);
            resultArr.Add(paramOffsetV1);

            //Macro Size before release
            var rangeLayersSize = XBUtils.GetListRangeElementsTotalSize(ref resultArr, 0, resultArr.Count);
            // With no mask blocks this is (R + 32) - (R + 68 + 13) = -49, written as 0xCF, 0xFF.
            var last2BytesSize = (beforePressReleaseSize - (rangeLayersSize + paramOffsetV2.Length));


            var size_lsb = (byte)(last2BytesSize & 0xff);
            var size_msb = (byte)((last2BytesSize >> 8) & 0xff);
            paramOffsetV2[paramOffsetV2.Length - 2] = size_lsb;
            paramOffsetV2[paramOffsetV2.Length - 1] = size_msb;

            resultArr.Add(paramOffsetV2);
            // The closing release comes after the patched block and is not part of its count.
            resultArr.Add(paramOffset_V1_Release);

            if (addReturn)
            {
                resultArr.Add(new byte[] { 0x00 });
            }

            return resultArr.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Macro compiler for Sony physical Touchpad to virtual xEmu Touchpad Settings Press
        /// </summary>
        /// <param name="layerTotal">Amount of layers</param>
        /// <param name="controllerIndexBitmask">Controller index bitmask [0-65535]</param>
        /// <param name="unmappedTouchpadList">
        /// None Mapped Touchpad to padStates: [0=Touch0,1=Touch1,2=Button0,3=Button1]
        /// </param>
        /// <param name="performance">Mapping Profile Performance</param>
        /// <returns>Switch Touch settings macro</returns>
        private static byte[] SonyPhysicalTouchpadToVirtualOneFingerPress(int layerTotal, ushort controllerIndexBitmask,
            List<int> unmappedTouchpadList, Performance performance)
        {
            // The order here is the opening 8-byte block, the optional unmapped block, the
            // settings block, the timer block, and then the patched trailer.
            var resultArr = new List<byte[]>();

            //Update Macro Size
            resultArr.Add(new byte[] { 0x96, 0xA2, 0x0, 0x0, 0x96, 0xA4, 0x0, 0x0 });
            // This is 8, the length of the opening block; the trailer's count is measured back to
            // this point.
            var beforeMacrosSize = resultArr.SelectMany(x => x).ToArray().Length;
            // A 70-byte settings block with controllerIndexBitmask low byte first at bytes 1 and
            // 2. Each 0x04, 0x00 pair in it equals the four-byte group that follows it.
            var paramOffsetV1 = new byte[]
            {
                0x34, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA3, 0xA5, 0xAA,
                0xAA, 0xA3, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA3, 0x01, 0x00, 0xAC, 0xA3, 0x80, 0x07, 0x04, 0x00, 0x96, 0xA3, 0x7F, 0x07,
                0xAA, 0xA5, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA5, 0x01, 0x00, 0xAC, 0xA5, 0xAE, 0x03, 0x04, 0x00, 0x96, 0xA5, 0xAD, 0x03,
                0xBD, 0xA3, 0xA2,
                0x07, 0x00, 0xB6, 0xA2, 0xA3, 0x89, 0x00, 0x80, 0xA3, 0xBD, 0xA5, 0xA4, 0x07, 0x00, 0xB6, 0xA4, 0xA5,
                0x8A, 0x00, 0x80, 0xA5
            };

            // An empty list emits nothing here, so the settings block follows the opening block
            // directly.
            if (unmappedTouchpadList.Count > 0)
            {
                resultArr.Add(new byte[] { 0x96, 0x21, 0x0, 0x0 });
                // Only values from 0 to layerTotal - 1 that appear in the list produce a block;
                // other values are ignored, and a duplicate value still yields one block.
                for (var i = 0; i < layerTotal; i++)
                {
                    if (unmappedTouchpadList.Contains(i))
                    {
                        // 12 bytes with i cast to byte at position 2, so values of i above 255
                        // wrap around; the 0x04, 0x00 pair equals the last four bytes.
                        var paramOffsetV2 = new byte[]
                            { 0xD0, 0x01, (byte)i, 0x03, 0x00, 0x06, 0x04, 0x00, 0x98, 0x21, 0x01, 0x00 };
                        resultArr.Add(paramOffsetV2);
                    }
                }

                // The last two bytes are patched with the length of paramOffsetV211, which is
                // always 23, written as 0x17, 0x00.
                var paramOffsetV22 = new byte[] { 0xAE, 0x21, 0x00, 0x00, 0x00, 0x00 };
                // A 23-byte block ending in 0x06 and the length of paramOffsetV1, 70, written as
                // 0x46, 0x00; that count covers the settings block added next, not the timer
                // block.
                var paramOffsetV211 = new byte[]
                {
                    0x96, 0xA3, 0, 0, 0x8B, 0x0, 0x80, 0xA3, 0x8C, 0x0, 0x80, 0xA3, 0x89, 0x0, 0x80, 0xA3, 0x8A, 0x0,
                    0x80, 0xA3, 0x6,
                    (byte)(paramOffsetV1.Length % 256), (byte)(paramOffsetV1.Length / 256)
                };
                paramOffsetV22[paramOffsetV22.Length - 2] = (byte)(paramOffsetV211.Length % 256);
                paramOffsetV22[paramOffsetV22.Length - 1] = (byte)(paramOffsetV211.Length / 256);
                resultArr.Add(paramOffsetV22);
                resultArr.Add(paramOffsetV211);
            }

            // The settings block is added whether or not an unmapped block was emitted.
            resultArr.Add(paramOffsetV1);
            // The middle byte comes from GetVirtualTimerPeriod for the given performance.
            var paramOffsetV3 = new byte[] { 0x14, GetVirtualTimerPeriod(performance), 0x00 };
            resultArr.Add(paramOffsetV3);

            // If the helper's value is the total length of the arrays so far, this is 8 minus
            // (total + 3), which points back to the end of the opening block. With no unmapped
            // block: 8 - (81 + 3) = -76, written as 0xB4, 0xFF. With the list {0} and layerTotal
            // 1, the unmapped block adds 4 + 12 + 6 + 23 = 45 bytes and the value is -121, written
            // as 0x87, 0xFF.
            var rangeLayersSize = XBUtils.GetListRangeElementsTotalSize(ref resultArr, 0, resultArr.Count);
            var last2BytesSize = (beforeMacrosSize - (rangeLayersSize + 3));

            var size_lsb = (byte)(last2BytesSize & 0xff);
            var size_msb = (byte)((last2BytesSize >> 8) & 0xff);

            // The +3 in the formula above is the length of this trailer.
            var paramOffsetV4 = new byte[] { 0x06, size_lsb, size_msb };
            resultArr.Add(paramOffsetV4);

            return resultArr.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Macro compiler for Sony Touchpad to virtual xEmu Touchpad Settings Release
        /// </summary>
        /// <param name="controllerIndexBitmask">Controller index bitmask [0-65535]</param>
        /// <returns>Switch Touch settings macro</returns>
        private static byte[] SonyPhysicalTouchpadToVirtualOneFingerRelease(ushort controllerIndexBitmask)
        {
            // A fixed 16-byte sequence with controllerIndexBitmask low byte first at bytes 2 and
            // 3; it has no size fields, so its length never changes.
            return new byte[]
            {
                0x02, 0x34, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA3, 0xA5, 0xAA,
                0x89, 0x00, 0x80,
                0xA3, 0x8A, 0x00, 0x80, 0xA5, 0x01
            };
        }

        /// <summary>
        /// Macro compiler for Sony physical Touchpad to virtual xEmu Touchpad Settings Press
        /// </summary>
        /// <param name="layerTotal">Amount of layers</param>
        /// <param name="controllerIndexBitmask">Controller index bitmask [0-65535]</param>
        /// <param name="unmappedTouchpadList">
        /// None Mapped Touchpad to padStates: [0=Touch0,1=Touch1,2=Button0,3=Button1]
        /// </param>
        /// <param name="performance">Mapping Profile Performance</param>
        /// <returns>Switch Touch settings macro</returns>
        private static byte[] SonyPhysicalTouchpadToVirtualTwoFingersPress(int layerTotal, ushort controllerIndexBitmask,
            List<int> unmappedTouchpadList, Performance performance)
        {
            // The order is the same as the one-finger press, with a second 70-byte settings block
            // after the first.
            var resultArr = new List<byte[]>();

            //Update Macro Size
            resultArr.Add(new byte[]
                { 0x96, 0xA2, 0x0, 0x0, 0x96, 0xA4, 0x0, 0x0, 0x96, 0xA6, 0x0, 0x0, 0x96, 0xA8, 0x0, 0x0 });
            // This is 16, the length of the opening block, which sets four values here instead of
            // two.
            var beforeMacrosSize = resultArr.SelectMany(x => x).ToArray().Length;

            // Identical to the one-finger settings block, 70 bytes, with controllerIndexBitmask at
            // bytes 1 and 2.
            var paramOffsetV1 = new byte[]
            {
                0x34, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA3, 0xA5, 0xAA,
                0xAA, 0xA3, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA3, 0x01, 0x00, 0xAC, 0xA3, 0x80, 0x07, 0x04, 0x00, 0x96, 0xA3, 0x7F, 0x07,
                0xAA, 0xA5, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA5, 0x01, 0x00, 0xAC, 0xA5, 0xAE, 0x03, 0x04, 0x00, 0x96, 0xA5, 0xAD, 0x03,
                0xBD, 0xA3, 0xA2,
                0x07, 0x00, 0xB6, 0xA2, 0xA3, 0x89, 0x00, 0x80, 0xA3, 0xBD, 0xA5, 0xA4, 0x07, 0x00, 0xB6, 0xA4, 0xA5,
                0x8A, 0x00, 0x80, 0xA5
            };

            // Same 70-byte layout as paramOffsetV1 but opened by 0x35, using 0xA7, 0xA9, 0xA6 and
            // 0xA8 in place of 0xA3, 0xA5, 0xA2 and 0xA4, and 0x8B and 0x8C in place of 0x89 and
            // 0x8A.
            var paramOffsetV2 = new byte[]
            {
                0x35, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA7, 0xA9, 0xAB,
                0xAA, 0xA7, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA7, 0x01, 0x00, 0xAC, 0xA7, 0x80, 0x07, 0x04, 0x00, 0x96, 0xA7, 0x7F, 0x07,
                0xAA, 0xA9, 0x01,
                0x00, 0x04, 0x00, 0x96, 0xA9, 0x01, 0x00, 0xAC, 0xA9, 0xAE, 0x03, 0x04, 0x00, 0x96, 0xA9, 0xAD, 0x03,
                0xBD, 0xA7, 0xA6,
                0x07, 0x00, 0xB6, 0xA6, 0xA7, 0x8B, 0x00, 0x80, 0xA7, 0xBD, 0xA9, 0xA8, 0x07, 0x00, 0xB6, 0xA8, 0xA9,
                0x8C, 0x00, 0x80, 0xA9
            };

            // With an empty list the two settings blocks follow the opening block directly.
            if (unmappedTouchpadList.Count > 0)
            {
                resultArr.Add(new byte[] { 0x96, 0x21, 0x0, 0x0 });
                // Only values from 0 to layerTotal - 1 found in the list emit a block, at most one
                // per value.
                for (var i = 0; i < layerTotal; i++)
                {
                    if (unmappedTouchpadList.Contains(i))
                    {
                        var paramOffsetV3 = new byte[]
                            { 0xD0, 0x01, (byte)i, 0x03, 0x00, 0x06, 0x04, 0x00, 0x98, 0x21, 0x01, 0x00 };
                        resultArr.Add(paramOffsetV3);
                    }
                }

                var paramOffsetV22 = new byte[] { 0xAE, 0x21, 0x00, 0x00, 0x00, 0x00 };
                // Also 23 bytes; its trailing count is 70 + 70 = 140, written as 0x8C, 0x00, which
                // covers both settings blocks that follow.
                var paramOffsetV211 = new byte[]
                {
                    0x96, 0xA3, 0, 0, 0x8B, 0x0, 0x80, 0xA3, 0x8C, 0x0, 0x80, 0xA3, 0x89, 0x0, 0x80, 0xA3, 0x8A, 0x0,
                    0x80, 0xA3, 0x6,
                    (byte)((paramOffsetV1.Length + paramOffsetV2.Length) % 256),
                    (byte)((paramOffsetV1.Length + paramOffsetV2.Length) / 256)
                };
                paramOffsetV22[paramOffsetV22.Length - 2] = (byte)(paramOffsetV211.Length % 256);
                paramOffsetV22[paramOffsetV22.Length - 1] = (byte)(paramOffsetV211.Length / 256);
                resultArr.Add(paramOffsetV22);
                resultArr.Add(paramOffsetV211);
            }

            //ADD Touch0 And Touch1 Settings
            resultArr.Add(paramOffsetV1);
            // The second settings block must follow the first directly, because the count in
            // paramOffsetV211 spans both blocks.
            resultArr.Add(paramOffsetV2);
            var paramOffsetV4 = new byte[] { 0x14, GetVirtualTimerPeriod(performance), 0x00 };
            resultArr.Add(paramOffsetV4);

            var rangeLayersSize = XBUtils.GetListRangeElementsTotalSize(ref resultArr, 0, resultArr.Count);
            // With no unmapped block: 16 - (159 + 3) = -146, written as 0x6E, 0xFF; an unmapped
            // block with one entry adds 45 bytes and lowers it to -191.
            var last2BytesSize = (beforeMacrosSize - (rangeLayersSize + 3));

            var size_lsb = (byte)(last2BytesSize & 0xff);
            var size_msb = (byte)((last2BytesSize >> 8) & 0xff);

            var paramOffsetV5 = new byte[] { 0x06, size_lsb, size_msb };
            resultArr.Add(paramOffsetV5);

            return resultArr.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Macro compiler for Sony Touchpad to virtual xEmu Touchpad Settings Release
        /// </summary>
        /// <param name="controllerIndexBitmask">Controller index bitmask [0-65535]</param>
        /// <returns>Switch Touch settings macro</returns>
        private static byte[] SonyPhysicalTouchpadToVirtualTwoFingersRelease(ushort controllerIndexBitmask)
        {
            // A fixed 49-byte sequence with controllerIndexBitmask written low byte first three
            // times, after each 0x34 and after the 0x35. The 0x0E, 0x00 pair equals the fourteen
            // bytes that follow it, and nothing is patched.
            return new byte[]
            {
                0x02, 0x34, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), 0xA3, 0xA5, 0xAC,
                0xBD, 0xAA, 0xAC,
                0x0E, 0x00, 0x96, 0xA3, 0x00, 0x00, 0x89, 0x00, 0x80, 0xA3, 0x34, (byte)(controllerIndexBitmask % 256),
                (byte)(controllerIndexBitmask / 256), 0xA3, 0xA5, 0xAA, 0x35, (byte)(controllerIndexBitmask % 256),
                (byte)(controllerIndexBitmask / 256), 0xA7, 0xA9, 0xAB, 0x89, 0x00, 0x80, 0xA3, 0x8A, 0x00, 0x80, 0xA5,
                0x8B, 0x00, 0x80, 0xA7, 0x8C, 0x00, 0x80, 0xA9, 0x01
            };
        }

        #endregion
    }
}
