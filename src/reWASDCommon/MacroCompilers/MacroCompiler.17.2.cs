/*
 * Builds byte-code macro programs that drive a virtual gamepad's touchpad. One part emits a timed
 * two-finger zoom swipe; the others map Sony touchpad input or Steam trackpad fingers onto virtual
 * fingers for press and release. Each program is assembled from byte-array chunks in a List, then
 * flattened with SelectMany. Many chunks carry two-byte offset fields, written low byte first.
 * These offsets are patched once the lengths of the chunks they skip are known, or computed
 * backwards from running totals. Chunk order is therefore part of the contract: moving, resizing
 * or inserting a chunk changes every offset measured across it.
 */
using BelsaZo;
using reWASDCommon.DataObjects;
using reWASDCommon.DataObjects.Enums;
using reWASDCommon.Enums;
using reWASDCommon.Info.XB;
using reWASDCommon.Info.XB.Helpers;
using reWASDCommon.Utils.XBUtilModel;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.Managers;
using XBEliteWPF.Infrastructure.Managers.Action;
using XBEliteWPF.Infrastructure.reWASDMapping.Button;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.Trigger;
using XBEliteWPF.LogicalLayer;
using XBEliteWPF.MapTypes;
using XBEliteWPF.MapTypes.Trigger;
using XBEliteWPF.ServiceReference;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.ViewModelLayer;
using XBEliteWPF.Wizards.MappingWizard.Utils;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Emits one two-finger zoom macro. A release prologue and an initial finger placement come
        /// first. One tick of finger movement follows. Then come optional per-condition checks,
        /// each of which emits the release sequence followed by a 0x00 byte. The delay and invoke
        /// commands come next, then a command with a backward offset that reaches the per-tick
        /// block again, and finally a closing release. maskItemConditions, controllerTypeList and
        /// controllerBitmaskList are passed by ref but only read here.
        /// </summary>
        public static byte[] CompileVirtualGamepadTouchpadZoom(bool breakOnMaskRelease,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList,
            GamepadButton gamepadButton,
            ulong swipeDurationInMs = 250,
            bool addReturn = false)
        {
            // The order of the chunks in this list is the byte order of the result. The offsets
            // below are derived from the summed lengths of chunks already added.
            var bigEndianByteArrayList = new List<byte[]>();

            // The swipe is cut into ticks of a quarter of the duration. For the default 250 ms
            // this gives 62. Durations below 4 ms give 1, not 0, for the division on the
            // fingerStepWord line. Values above 262143 ms no longer fit the ushort and wrap.
            ushort updateDelayWord = (ushort)Math.Max(swipeDurationInMs / 4, 1UL);
            // Only BTN_TOUCHPAD_ZOOM_OUT selects the pinch layout. Every other button value,
            // including any zoom-in button, takes the spread branch.
            bool isFingersPinch = gamepadButton == GamepadButton.BTN_TOUCHPAD_ZOOM_OUT;

            ////////////////////////// FINGERS REGION START //////////////////////////
            byte firstFingerStepCommand = isFingersPinch ? (byte)152 : (byte)154;
            // The two step opcodes are swapped between pinch and spread, so in each mode the two
            // fingers move in opposite directions.
            byte secondFingerStepCommand = isFingersPinch ? (byte)154 : (byte)152;

            byte firstFingerSourceX;
            byte firstFingerSourceY;
            byte firstFingerDeltaX;
            byte firstFingerDeltaY;

            byte secondFingerSourceX;
            byte secondFingerSourceY;

            // The pinch and spread branches swap the start bytes and the delta bytes of the first
            // finger. The second finger gets its own start bytes in each branch.
            if (isFingersPinch)
            {
                firstFingerSourceX = 0xC0;
                firstFingerSourceY = 0x00;
                firstFingerDeltaX = 0x00;
                firstFingerDeltaY = 0x03;

                secondFingerSourceX = 0xC0;
                secondFingerSourceY = 0x06;
            }
            else
            {
                firstFingerSourceX = 0x00;
                firstFingerSourceY = 0x03;
                firstFingerDeltaX = 0xC0;
                firstFingerDeltaY = 0x00;

                secondFingerSourceX = 0x80;
                secondFingerSourceY = 0x04;
            };

            // The per-tick step is 576 divided by the tick count, using integer division. With 250
            // ms there are 62 ticks, so each step is 9, and 62 × 9 = 558 stays at or just under
            // 576. A 1 ms duration gives 1 tick and a step of 576.
            ushort fingerStepWord = (ushort)(576 / updateDelayWord);
            // The first byte of updateDelayByteArray differs between pinch and spread. The chosen
            // value is used as given.
            byte firstFingerId = (byte)(isFingersPinch ? (byte)0xAC : (byte)0xAA);
            // One release sequence is built once and reused for every condition branch and for the
            // final release. Its length feeds the condition offsets, so those offsets and the
            // bytes stay consistent.
            byte[] fingersReleaseByteArray = CompileVirtualGamepadTouchpadTwoFingersRelease();

            // swipe two fingers
            var fingersSwipeByteArray = new byte[] {
                150, 158, 215, 1,                                       // reg_set dword
                150, 157, firstFingerSourceX, firstFingerSourceY,       // reg_set dword
                137, 0x00, 0x80, 157,                                   // reg_add_set dword
                138, 0x00, 0x80, 158,                                   // reg_add_set dword
                150, 159, secondFingerSourceX, secondFingerSourceY,     // reg_set dword
                139, 0x00, 0x80, 159,                                   // reg_add_set dword
                140, 0x00, 0x80, 158                                    // reg_add_set dword
            };

            // The prologue starts from a released state before the fingers are placed, using a
            // separately built copy of the release sequence.
            bigEndianByteArrayList.Add(CompileVirtualGamepadTouchpadTwoFingersRelease());
            bigEndianByteArrayList.Add(fingersSwipeByteArray);
            // The tick count is stored low byte first. For 250 ms the bytes are 62, 0.
            bigEndianByteArrayList.Add(new byte[] {
                150, 0xA1, (byte)(updateDelayWord % 0x100), (byte)(updateDelayWord / 0x100)   // reg_set dword 0xYYYY 0x0000
            });
            // This total marks where the per-tick block begins. The backward offset computed at
            // the end of the method is measured against this position, so nothing may be inserted
            // before this point without recomputing it.
            int fingersSwipeCommandSizeBeforePredicates = bigEndianByteArrayList.SelectMany(x => x).ToArray().Length;

            // Each tick advances the coordinate registers by fingerStepWord, written low byte
            // first, and then copies them to the finger inputs with the same reg_add_set commands
            // as the initial placement.
            var finger2SwipeByteArray = new byte[] {
                firstFingerStepCommand, 157, (byte)(fingerStepWord % 0x100), (byte)(fingerStepWord / 0x100),
                137, 0x00, 0x80, 157,                                   // reg_add_set dword
                138, 0x00, 0x80, 158,                                   // reg_add_set dword
                secondFingerStepCommand, 159, (byte)(fingerStepWord % 0x100), (byte)(fingerStepWord / 0x100),
                139, 0x00, 0x80, 159,                                   // reg_add_set dword
                140, 0x00, 0x80, 158                                    // reg_add_set dword
            };

            bigEndianByteArrayList.Add(finger2SwipeByteArray);
            ////////////////////////// FINGERS REGION END //////////////////////////

            // predicates add
            bool isConditionsValid = maskItemConditions.Count > 0 &&
                XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList);

            // Checks are emitted only when both the flag and the validation hold. An empty
            // condition list never reaches the validator and produces no checks.
            if (breakOnMaskRelease && isConditionsValid)
            {
                // controllerIndex walks controllerTypeList and controllerBitmaskList in step with
                // maskItemConditions. Both lists must therefore hold at least as many entries as
                // there are conditions, and the index is advanced on the skip path as well so they
                // stay aligned.
                int controllerIndex = 0;
                foreach (MaskItemConditionCompiler maskItemConditionTmp in maskItemConditions)
                {
                    // -1 means the condition matched neither a valid gamepad button nor a valid
                    // keyboard or mouse key, and it is skipped without emitting bytes.
                    int macroBitmask = -1;
                    int controllerBitmask = controllerBitmaskList[controllerIndex];
                    if (maskItemConditionTmp.ControllerFamily.IsGamepad() &&
                        IsGamepadButtonValid(maskItemConditionTmp.GamepadButton,
                            controllerTypeList[controllerIndex], maskItemConditionTmp.IsTiltMode))
                    {
                        // For a global virtual button, the controller bitmask is zeroed and the
                        // global button index is used as the target instead of a per-controller
                        // button.
                        if (maskItemConditionTmp.VirtualGlobalButton.IsGlobal)
                        {
                            macroBitmask = (int)maskItemConditionTmp.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // The byte cast keeps the index within 0–255, so the high byte written
                            // into the condition is always 0 on this path.
                            macroBitmask = (byte)GetGamepadButtonIndex(maskItemConditionTmp.GamepadButton,
                                controllerTypeList[controllerIndex], maskItemConditionTmp.IsTiltMode);
                        }
                    }
                    else if (maskItemConditionTmp.ControllerFamily.IsKeyboardOrMouse() && KeyScanCodeV2.IsPeripheralValid(maskItemConditionTmp.KeyScanCode))
                    {
                        if (maskItemConditionTmp.VirtualGlobalButton.IsGlobal)
                        {
                            macroBitmask = (int)maskItemConditionTmp.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0;
                        }
                        else
                        {
                            // Mouse keys use their service button number and keyboard keys use
                            // their scan-code index. In both cases 1 is subtracted before the byte
                            // cast.
                            macroBitmask = (byte)((maskItemConditionTmp.KeyScanCode.IsMouse
                                ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemConditionTmp.KeyScanCode)
                                : (ushort)KeyScanCodeV2.GetIndex(maskItemConditionTmp.KeyScanCode)) - 1);
                        }
                    }

                    if (macroBitmask == -1)
                    {
                        controllerIndex++;
                        continue;
                    }

                    // Each condition is a 7-byte record: the opcode, then the controller bitmask,
                    // target index and offset, each low byte first. The offset is the release
                    // length plus 1, which is exactly the release chunk and the single 0x00 byte
                    // added right after this record. For example, a 20-byte release gives an
                    // offset of 21, stored as 21, 0.
                    var conditionByteArray = new byte[] {
                            30,                                               // cmp_btn
                            (byte)(controllerBitmask % 0x100),                // controller bitmask first byte
                            (byte)(controllerBitmask / 0x100),                // controller bitmask second byte
                            (byte)(macroBitmask % 0x100),                     // target index first byte
                            (byte)(macroBitmask / 0x100),                     // target index second byte
                            (byte)((fingersReleaseByteArray.Length + 1) % 0x100), // offset first byte
                            (byte)((fingersReleaseByteArray.Length + 1) / 0x100)  // offset second byte
                    };

                    // The condition, the release sequence and the 0x00 byte are added together and
                    // in this order, because the record's offset counts exactly those following
                    // bytes.
                    controllerIndex++;
                    bigEndianByteArrayList.Add(conditionByteArray);
                    bigEndianByteArrayList.Add(fingersReleaseByteArray);
                    bigEndianByteArrayList.Add(new byte[] { 0x00 });
                };
            }

            // predicates end
            var updateDelayByteArray = new byte[] {
                firstFingerId,
                157,
                firstFingerDeltaX,
                firstFingerDeltaY,
                3, 0,
                6, 0x00, 0x00
            };

            var nextEmbeddedCommandByteArray = new byte[] {
                20, 0x04, 0x00   // macro_invoke
            };

            // check if second finger should be released
            var disableEmbeddedCoomandByteArray = new byte[] {
                172, 161, 1, 0, 7, 0, 154, 161, 1, 0, 6, 0, 0
            };

            // The trailing offset of this chunk is patched to skip the invoke command and the
            // disable command, 3 + 13 = 16 bytes, stored as 16, 0.
            updateDelayByteArray[updateDelayByteArray.Length - 2] = (byte)((nextEmbeddedCommandByteArray.Length +
                                               disableEmbeddedCoomandByteArray.Length) % 0x100);
            updateDelayByteArray[updateDelayByteArray.Length - 1] = (byte)((nextEmbeddedCommandByteArray.Length +
                                               disableEmbeddedCoomandByteArray.Length) / 0x100);

            bigEndianByteArrayList.Add(updateDelayByteArray);
            bigEndianByteArrayList.Add(nextEmbeddedCommandByteArray);
            // The total is taken before the disable command is added, so its 13 bytes are added
            // explicitly on the next line.
            int finalSize = XBUtils.GetListRangeElementsTotalSize(ref bigEndianByteArrayList, 0, bigEndianByteArrayList.Count);
            // This gives the distance from the end of the disable command back to the start of the
            // per-tick block. The value is negative whenever the list has grown past that point,
            // which it always has here.
            int finalOffset = fingersSwipeCommandSizeBeforePredicates - (finalSize + disableEmbeddedCoomandByteArray.Length);

            // A negative offset is stored as its low 16 bits in two's complement, low byte first.
            // For example, -100 becomes 0x9C, 0xFF.
            var byte0 = (byte)(finalOffset & 0xFF);
            var byte1 = (byte)((finalOffset >> 8) & 0xFF);

            // The disable command names register 161 (0xA1), the register loaded with
            // updateDelayWord. Only its last two bytes, after the 6, are overwritten with the
            // backward offset.
            disableEmbeddedCoomandByteArray[disableEmbeddedCoomandByteArray.Length - 2] = byte0;
            disableEmbeddedCoomandByteArray[disableEmbeddedCoomandByteArray.Length - 1] = byte1;

            // The closing release follows the disable command, so the fingers end up released
            // after the last tick.
            bigEndianByteArrayList.Add(disableEmbeddedCoomandByteArray);
            bigEndianByteArrayList.Add(fingersReleaseByteArray);

            // addReturn appends a single 0x00 terminator after the release. Without it, the bytes
            // end with the release sequence.
            if (addReturn)
            {
                bigEndianByteArrayList.Add(new byte[] { 0x00 });
            }

            // All chunks are flattened in insertion order into the final program.
            return bigEndianByteArrayList.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SonyPhysicalTouchpadToVirtualOneFingerPress(ushort controllerIndexBitmask, List<int> unmappedTouchpadList)
        {
            // The first chunk zeroes the registers at 0xA2 and 0xA4 and is 8 bytes long. Its size
            // is the position that the backward offset at the end of the method returns to.
            List<byte[]> macroByteArray = new List<byte[]>
            {
                new byte[]           // local vars
                {
                    150, 0xA2,0x00, 0x00,                       // reg_set dword 0x0000 0x0000 - finger0_x
                    150, 0xA4,0x00, 0x00,                       // reg_set dword 0x0000 0x0000 - finger0_y
                }
            };

            // calc macro size before conditions
            int totalSize = macroByteArray.SelectMany(x => x).ToArray().Length;

            // This block is 70 bytes. Its range steps mirror the commented limits on the
            // REG_FINGER0 registers. Its length is also written into the unmapped-touchpad branch,
            // so changing its contents shifts that offset too.
            var controllerPressCommand = new byte[]
            {
                52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 163, 165,           // goto
                170, 170,
                163, 1, 0, 4, 0,
                150, 163, 1, 0,     // reg_set dword  REG_FINGER0_X 0x0001 0x0000
                172, 163, 128, 7, 4, 0,
                150, 163, 127, 7,   // reg_set dword  REG_FINGER0_X 0x0780 0x0000
                170, 165, 1, 0, 4, 0,
                150, 165, 1, 0,     // reg_set dword  REG_FINGER0_Y 0x0001 0x0000
                172, 165, 174, 3, 4, 0,
                150, 165, 173, 3,   // reg_set dword  REG_FINGER0_Y 0x03AD 0x0000
                189, 163, 162, 7, 0, 182, 162, 163,
                137, 0x00, 128, 163,    // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000
                189, 165, 164, 7, 0, 182, 164, 165,
                138, 0x00, 128, 165     // reg_add_set dword INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
            };

            // process unmapped touchpads
            if (unmappedTouchpadList.Count > 0)
            {
                // This branch is emitted only when there are unmapped entries. It clears register
                // 0x22 before the per-touchpad checks.
                macroByteArray.Add(new byte[]
                {
                        150, 0x22, 0x00, 0x00     // reg_set dword 0x0000 0x0000
                });

                // Only the values 0 to 4 are checked. Other values in unmappedTouchpadList are
                // ignored, and duplicates have no effect because Contains is used.
                for (int i = 0; i <= 4; i++)
                {
                    if (unmappedTouchpadList.Contains(i))
                    {
                        // One 12-byte check is emitted for each unmapped touchpad index. The index
                        // itself is the third byte.
                        var tmpBigEndianByteArray = new byte[]
                        {
                            208, 0x01, (byte)(i), 0x03, 0x00, 0x06, 0x04, 0x00, 0x98, 0x22, 0x01, 0x00
                        };
                        macroByteArray.Add(tmpBigEndianByteArray);
                    }
                }

                // The last two bytes of this chunk are patched below to the 23-byte length of
                // jumpTargetByteArray, stored as 23, 0, so that block can be stepped over.
                var jumpByteArray = new byte[]
                {
                    174, 0x22, 0x00, 0x00, 0x00, 0x00
                };

                // The block resets REG_FINGER0_X and copies it to all four input registers. It
                // ends with a 6 and the 70-byte length of controllerPressCommand, which steps over
                // the press block that is added next.
                var jumpTargetByteArray = new byte[]
                {
                    150, 0xA3, 0x00, 0x00,   // reg_set dword     REG_FINGER0_X 0x0000 0x0000
                    139, 0x00, 128, 163,     // reg_add_set dword
                    140, 0x00, 128, 163,     // reg_add_set dword
                    137, 0x00, 128, 163,     // reg_add_set dword
                    138, 0x00, 128, 163,     // reg_add_set dword
                    0x06, (byte)((controllerPressCommand.Length) % 0x100), (byte)((controllerPressCommand.Length) / 0x100)
                };

                jumpByteArray[jumpByteArray.Length - 2] = (byte)((jumpTargetByteArray.Length) % 0x100);
                jumpByteArray[jumpByteArray.Length - 1] = (byte)((jumpTargetByteArray.Length) / 0x100);

                macroByteArray.Add(jumpByteArray);
                macroByteArray.Add(jumpTargetByteArray);
            }

            // The press block follows the optional unmapped-touchpad section, then the invoke,
            // then the backward offset.
            macroByteArray.Add(controllerPressCommand);
            var nextEmbeddedCommandByteArray = new byte[]
            {
                20, 0x04, 0x00     // macro_invoke
            };
            macroByteArray.Add(nextEmbeddedCommandByteArray);
            int finalSize = XBUtils.GetListRangeElementsTotalSize(ref macroByteArray, 0, macroByteArray.Count);
            // The +3 is the offsetByteArray added below, so the offset is measured from its end.
            // With no unmapped touchpads this is 8 − (81 + 3) = −76, stored as 0xB4, 0xFF.
            int finalOffset = totalSize - (finalSize + 3);

            var byte0 = (byte)(finalOffset & 0xFF);
            var byte1 = (byte)((finalOffset >> 8) & 0xFF);
            // A 6 followed by the two offset bytes, the same offset field shape used by the other
            // chunks in this file.
            var offsetByteArray = new byte[] { 6, byte0, byte1 };

            macroByteArray.Add(offsetByteArray);

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SonyPhysicalTouchpadToVirtualOneFingerRelease(ushort controllerIndexBitmask)
        {
            // This is a fixed 20-byte program. Only the controller bitmask varies, written low
            // byte first. Register 163 and 165 values are copied to the first finger's inputs
            // between the two atomic-update bytes.
            return new byte[]
            {
                0x02, 52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 163, 165,                  // goto
                170, 137, 0x00, 128, 163,                                           // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000
                138, 0x00, 128, 165,                                                // reg_add_set dword INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
                0x01                                                                // atomic update
            };
        }

        // virtual gamepad only
        private static byte[] SonyPhysicalTouchpadToVirtualTwoFingersPress(ushort controllerIndexBitmask)
        {
            // This prologue zeroes four registers and is 16 bytes long. The backward offset at the
            // end of the method points back to just after it.
            var macroByteArray = new List<byte[]>
            {
                new byte[]           // local vars
                {
                    150, 0xA2,0x00, 0x00,                       // reg_set dword 0x0000 0x0000 - finger0_x
                    150, 0xA4,0x00, 0x00,                       // reg_set dword 0x0000 0x0000 - finger0_y
                    150, 0xA6,0x00, 0x00,                       // reg_set dword 0x0000 0x0000 - finger1_x
                    150, 0xA8,0x00, 0x00                        // reg_set dword 0x0000 0x0000 - finger1_y
                }
            };

            // calc macro size before conditions
            int totalSize = macroByteArray.SelectMany(x => x).ToArray().Length;

            // This block has the same 70-byte layout as the single-finger press block, applied to
            // the first finger's registers 163 and 165.
            macroByteArray.Add(new byte[]
            {
                52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 163, 165,  // goto
                170, 170,
                163, 1, 0, 4, 0,
                150, 163, 1, 0,     // reg_set dword  REG_FINGER0_X 0x0001 0x0000
                172, 163, 128, 7, 4, 0,
                150, 163, 127, 7,   // reg_set dword  REG_FINGER0_X 0x0780 0x0000
                170, 165, 1, 0, 4, 0,
                150, 165, 1, 0,     // reg_set dword  REG_FINGER0_Y 0x0001 0x0000
                172, 165, 174, 3, 4, 0,
                150, 165, 173, 3,   // reg_set dword  REG_FINGER0_Y 0x03AD 0x0000
                189, 163, 162, 7, 0, 182, 162, 163,
                137, 0x00, 128, 163,    // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000
                189, 165, 164, 7, 0, 182, 164, 165,
                138, 0x00, 128, 165     // reg_add_set dword INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
            });

            // This block differs from the previous one in its leading opcode and in using
            // registers 167 and 169. It writes the second finger's inputs, 139 and 140.
            macroByteArray.Add(new byte[]
            {
                53, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 167, 169,      // goto
                171, 170,
                167, 1, 0, 4, 0,
                150, 167, 1, 0,     // reg_set dword  REG_FINGER1_X 0x0001 0x0000
                172, 167, 128, 7, 4, 0,
                150, 167, 127, 7,   // reg_set dword  REG_FINGER1_X 0x0780 0x0000
                170, 169, 1, 0, 4, 0,
                150, 169, 1, 0,     // reg_set dword  REG_FINGER1_Y 0x0001 0x0000
                172, 169, 174, 3, 4, 0,
                150, 169, 173, 3,   // reg_set dword  REG_FINGER1_Y 0x03AD 0x0000
                189, 167, 166, 7, 0, 182, 166, 167,
                139, 0x00, 128, 167,    // reg_add_set dword INPUT_FINGER1_X REG_FINGER1_X  0x0000
                189, 169, 168, 7, 0, 182, 168, 169,
                140, 0x00, 128, 169     // reg_add_set dword INPUT_FINGER1_Y REG_FINGER1_Y  0x0000
            });

            var nextEmbeddedCommandByteArray = new byte[]
            {
                0x14, 0x04, 0x00     // macro_invoke
            };
            macroByteArray.Add(nextEmbeddedCommandByteArray);
            int finalSize = XBUtils.GetListRangeElementsTotalSize(ref macroByteArray, 0, macroByteArray.Count);
            // The body is 16 + 70 + 70 + 3 = 159 bytes, so the offset is 16 − (159 + 3) = −146,
            // stored as 0x6E, 0xFF.
            int finalOffset = totalSize - (finalSize + 3);

            var byte0 = (byte)(finalOffset & 0xFF);
            var byte1 = (byte)((finalOffset >> 8) & 0xFF);
            var offsetByteArray = new byte[] { 6, byte0, byte1 };

            macroByteArray.Add(offsetByteArray);

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SonyPhysicalTouchpadToVirtualTwoFingersRelease(ushort controllerIndexBitmask)
        {
            // This fixed program first writes REG_FINGER0_X conditionally. Two goto commands then
            // select the state from which all four finger inputs are rewritten. Atomic update is
            // turned off at the start and on at the end. The bitmask appears three times, low byte
            // first.
            return new byte[]
            {
                0x02, 52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 163, 165,    // goto
                172, 189, 170, 172, 14, 0,
                150, 163, 0x00, 0x00,                                               // reg_set dword REG_FINGER0_X 0x0000 0x0000
                137, 0x00, 128, 163,                                                // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000
                52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 163, 165,  // goto
                170, 53, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 167, 169, 171,  // goto
                137, 0x00, 128, 163,                                                // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000
                138, 0x00, 128, 165,                                                // reg_add_set dword INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
                139, 0x00, 128, 167,                                                // reg_add_set dword INPUT_FINGER1_X REG_FINGER1_X  0x0000
                140, 0x00, 128, 169,                                                // reg_add_set dword INPUT_FINGER1_Y REG_FINGER1_Y  0x0000
                0x01                                                                // atomic update
            };
        }

        /// <summary>
        /// Builds a 140-byte chunk. The read command is 6 bytes: the command, the bitmask, the two
        /// coordinate registers and the finger id. A 22-byte preprocessor follows, then a 112-byte
        /// distance and clamping block. Callers pass different register pairs and finger ids to
        /// reuse it for either finger.
        /// </summary>
        private static byte[] ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, byte varX, byte varY, byte varFingerId)
        {
            var macroByteArray = new List<byte[]>();

            // half of the touchpad diagonal
            ushort div = (ushort)(Math.Sqrt(Math.Pow(1920, 2) + Math.Pow(942, 2)) / 2);
            // The REWASD_MACRO_COMMAND value is written as a single byte, so only its low 8 bits
            // reach the program.
            var macroCommand = new byte[] {
                (byte)command, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100),  // controller index bitmask
                varX, varY, varFingerId
            };

            // Registers varX and varY are packed into register 33 and tested. The last two bytes
            // are patched below with the length of the distance block, so that the block can be
            // skipped.
            var preprocessor = new byte[] {
                150, 33, 0x00, 0x00,        // reg_set dword 0x0000 0x0000
                183, 33, varX,              // reg_set byte varX
                183, 33, varY,              // reg_set byte varY
                174, 33, 0x00, 0x00,
                0x03, 0x00, 0x06, 0x03, 0x00, 0x06, 0x00, 0x00
            };

            // div is half of sqrt(1920² + 942²), about 1069.3, truncated to 1069. It is stored as
            // 45, 4. The clamp lines at the end repeat the commented limits used by the Sony press
            // blocks.
            var byteArray_distanceCalc = new byte[] {
                164, varX, 0xFF, 0x7F,
                164, varY, 0xFF, 0x7F,
                221, varX, varY, 33,
                182, 34, 33,
                156, 33, (byte)((div) % 0x100), (byte)((div) / 0x100),
                158, 33, 0xFF, 0x7F,
                174, 34, 0x00, 0x00,
                9, 0x00,
                185, varX, 33,
                186, varX, 34, 0x06, 0x04, 0x00,
                150, varX, 0x00, 0x00,
                174, 34, 0x00, 0x00,
                9, 0x00,
                185, varY, 33,
                186, varY, 34, 0x06, 0x04, 0x00,
                150, varY, 0x00, 0x00,

                152, varX, 0xC0, 0x03,
                152, varY, 0xD7, 0x01,

                0xAA, varX, 0x01, 0x00, 0x04, 0x00, 0x96, varX, 0x01, 0x00, 0xAC, varX, 0x80, 0x07, 0x04, 0x00, 0x96, varX, 0x7F, 0x07,
                0xAA, varY, 0x01, 0x00, 0x04, 0x00, 0x96, varY, 0x01, 0x00, 0xAC, varY, 0xAE, 0x03, 0x04, 0x00, 0x96, varY, 0xAD, 0x03,

                0x14, 0x01, 0x00
            };
            // byteArray_distanceCalc is 112 bytes, so the preprocessor ends with 6, 112, 0.
            preprocessor[preprocessor.Length - 2] = (byte)(byteArray_distanceCalc.Length % 0x100);
            preprocessor[preprocessor.Length - 1] = (byte)(byteArray_distanceCalc.Length / 0x100);

            // The order is command, then preprocessor, then distance block. The preprocessor's
            // offset is only correct if the distance block immediately follows it.
            macroByteArray.Add(macroCommand);
            macroByteArray.Add(preprocessor);
            macroByteArray.Add(byteArray_distanceCalc);

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SteamTrackPadToVirtualOneFingerPress(REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask)
        {
            // This initialization part zeroes the first finger's registers, reads the finger once
            // and seeds the two smoothing buffers. None of it lies in the range reached by the
            // backward offset, so it is not repeated.
            var macroByteArray = new List<byte[]>
            {
                new byte[]
                {
                    150, 0xA2,0x00, 0x00,        // reg_set dword 0x0000 0x0000 - finger0_x
                    150, 0xA4,0x00, 0x00         // reg_set dword 0x0000 0x0000 - finger0_y
                },
                ConvertSteamTrackPadFingerToVirtualDS4Finger(command, controllerIndexBitmask, 163, 165, 0xAA),

                InitSmoothingBufferWithValue((byte)(0), 32, 163),
                new byte[] { 20, 1, 0 },
                InitSmoothingBufferWithValue((byte)(1), 32, 165),
                new byte[] { 20, 1, 0 }
            };

            // Only the right-finger command adds the pressure-sensitive command for the lowest set
            // controller bit.
            if (command == REWASD_MACRO_COMMAND.m_get_right_finger)
            {
                macroByteArray.Add(new byte[] { 206, 33, GetFirstNonZeroBit(controllerIndexBitmask) });  // btn_pressure_sensitive
            }

            // The size is measured before the second finger read, so the backward offset lands on
            // that read, not on the initialization part.
            int compiledCommandSize = macroByteArray.SelectMany(x => x).ToArray().Length; // size only
            // The finger is read again here, inside the repeated range, so each pass refreshes the
            // coordinates before smoothing.
            macroByteArray.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(command, controllerIndexBitmask, 163, 165, 0xAA));
            // This chunk runs registers 163 and 165 through smoothing slots 0 and 1, then copies
            // the results to the first finger's inputs with the same range and reg_add_set
            // sequence as the Sony press blocks.
            var updateDelayByteArray = new byte[] {
                233, 0x00, 163, 163, 233, 0x01, 165, 165,
                189, 163, 162, 7, 0x00, 182, 162, 163, 137, 0x00, 128, 163,
                189, 165, 164, 7, 0x00, 182, 164, 165, 138, 0x00, 128, 165
            };

            macroByteArray.Add(updateDelayByteArray);

            var nextEmbeddedCommandByteArray = new byte[] {
                20, 0x04, 0x00   // macro_invoke
            };

            macroByteArray.Add(nextEmbeddedCommandByteArray);
            int compiledCommandFinalSize = XBUtils.GetListRangeElementsTotalSize(ref macroByteArray, 0, macroByteArray.Count);
            // The +3 accounts for the offset chunk itself. The result is negative and points back
            // to the second finger read.
            int finalOffset = compiledCommandSize - (compiledCommandFinalSize + 3);

            var byte0 = (byte)(finalOffset & 0xFF);
            var byte1 = (byte)((finalOffset >> 8) & 0xFF);
            var offsetByteArray = new byte[] { 6, byte0, byte1 };

            macroByteArray.Add(offsetByteArray);

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SteamTrackPadToVirtualOneFingerRelease(REWASD_MACRO_COMMAND command, ushort controllerIndexBitmask, int modeIndex)
        {
            // Atomic update is off for the whole release body and turned back on by the last
            // chunk. The finger is read once more before its inputs are rewritten.
            var macroByteArray = new List<byte[]>
            {
                new byte[] { 2 }, // atomic update false
                ConvertSteamTrackPadFingerToVirtualDS4Finger(command, controllerIndexBitmask, 163, 165, 0xAA)  // update fingers
            };

            var byteArray_milliftsReset = new byte[] {
                137, 0x00, 128, 163, 138, 0x00, 128, 165     // reg_add_set dword INPUT_FINGER0_X REG_FINGER0_X  0x0000 | reg_add_set dword INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
            };

            // The name ends in Reset, but this chunk writes the current 163 and 165 values to the
            // first finger's inputs.
            macroByteArray.Add(byteArray_milliftsReset);

            // For the right finger, registers 163 and 165 are packed into register 34 and tested
            // before the pressure-sensitive and deinit_pressure_locks commands for the lowest set
            // controller bit.
            if (command == REWASD_MACRO_COMMAND.m_get_right_finger)
            {
                macroByteArray.Add(new byte[]
                {
                        150, 34, 0x00, 0x00,    // reg_set dword 0x0000 0x0000
                        183, 34, 163,           // reg_set byte 163
                        183, 34, 165,           // reg_set byte 165

                        174, 34, 0x00, 0x00,
                        0x06, 0x00,
                        206, 33, GetFirstNonZeroBit(controllerIndexBitmask),  // btn_pressure_sensitive
                        6, 3, 0,
                        207, 33, GetFirstNonZeroBit(controllerIndexBitmask)  // deinit_pressure_locks
                });
            }

            // With modeIndex 0 this adds only the single byte 255. Otherwise it adds the 37-byte
            // released-fingers check.
            macroByteArray.Add(PhysicalTrackPadsCheckReleasedFingers(controllerIndexBitmask, modeIndex));
            macroByteArray.Add(new byte[] { 1 }); // atomic update true

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        // virtual gamepad only
        private static byte[] SteamTrackPadToVirtualTwoFingersPress(ushort controllerIndexBitmask)
        {
            // The initialization part zeroes four registers, reads the left finger into 163/165
            // and the right finger into 167/169, and seeds four smoothing buffers in slots 0 to 3.
            var macroByteArray = new List<byte[]>
            {
                new byte[]
                {
                    150, 0xA2,0x00, 0x00,        // reg_set dword 0x0000 0x0000 - finger0_x
                    150, 0xA4,0x00, 0x00,        // reg_set dword 0x0000 0x0000 - finger0_y
                    150, 0xA6,0x00, 0x00,        // reg_set dword 0x0000 0x0000 - finger1_x
                    150, 0xA8,0x00, 0x00         // reg_set dword 0x0000 0x0000 - finger1_y
                },
                ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask, 163, 165, 0xAA),
                ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask, 167, 169, 0xAB),

                InitSmoothingBufferWithValue((byte)(0), 32, 163),
                new byte[] { 20, 1, 0 },
                InitSmoothingBufferWithValue((byte)(1), 32, 165),
                new byte[] { 20, 1, 0 },
                InitSmoothingBufferWithValue((byte)(2), 32, 167),
                new byte[] { 20, 1, 0 },
                InitSmoothingBufferWithValue((byte)(3), 32, 169),
                new byte[] { 20, 1, 0 }
            };

            // The backward offset is measured from this size, so only the re-reads and the
            // smoothing and update chunks below repeat.
            int staticCommandSize = macroByteArray.SelectMany(x => x).ToArray().Length;  // size only
            // Both fingers are read again on every pass, left before right, with the same
            // registers and ids as in the initialization part.
            macroByteArray.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask, 163, 165, 0xAA));
            macroByteArray.Add(ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask, 167, 169, 0xAB));

            // first finger
            var byteArray_milliftsReset = new byte[] {
                233, 0x00, 163, 163, 233, 0x01, 165, 165
            };

            // The trailing two bytes are patched with the 27-byte length of the update block, so
            // that block can be stepped over.
            var byteArray_milliftsWait = new byte[] {
                208, 33, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00
            };

            // This block writes the first finger's smoothed registers to INPUT_FINGER0. Its
            // trailing 6, 0, 0 is patched with the 24-byte length of the swapped block.
            var byteArray_milliftsUpdate = new byte[] {
                189, 163, 162, 7, 0x00, 182, 162, 163, 137, 0x00, 128, 163,
                189, 165, 164, 7, 0x00, 182, 164, 165, 138, 0x00, 128, 165,
                0x06, 0x00, 0x00
            };

            // The same 24 bytes as the update block without its trailing offset, but targeting the
            // INPUT_FINGER1 registers 139 and 140. Because the update block can step over it, the
            // two form alternatives.
            var byteArray_milliftsSwappedUpdate = new byte[] {
                189, 163, 162, 7, 0x00, 182, 162, 163, 139, 0x00, 128, 163,
                189, 165, 164, 7, 0x00, 182, 164, 165, 140, 0x00, 128, 165
            };

            // Both patches must happen before the chunks are added. The arrays are added by
            // reference, so patching afterwards would also work, but the byte values depend only
            // on these lengths.
            byteArray_milliftsWait[byteArray_milliftsWait.Length - 2] = (byte)(byteArray_milliftsUpdate.Length % 0x100);
            byteArray_milliftsWait[byteArray_milliftsWait.Length - 1] = (byte)(byteArray_milliftsUpdate.Length / 0x100);
            byteArray_milliftsUpdate[byteArray_milliftsUpdate.Length - 2] = (byte)(byteArray_milliftsSwappedUpdate.Length % 0x100);
            byteArray_milliftsUpdate[byteArray_milliftsUpdate.Length - 1] = (byte)(byteArray_milliftsSwappedUpdate.Length / 0x100);

            // The wait, update and swapped chunks must stay adjacent in this order, because each
            // offset skips exactly the next chunk.
            macroByteArray.Add(byteArray_milliftsReset);
            macroByteArray.Add(byteArray_milliftsWait);
            macroByteArray.Add(byteArray_milliftsUpdate);
            macroByteArray.Add(byteArray_milliftsSwappedUpdate);

            // second finger
            byte[] byteArray_milliftsReset_2 = new byte[] {
                233, 0x02, 167, 167, 233, 0x03, 169, 169
            };

            // This mirrors the first-finger group for registers 167/169 and smoothing slots 2 and
            // 3. Here the normal update writes INPUT_FINGER1 and the swapped one writes
            // INPUT_FINGER0.
            byte[] byteArray_milliftsWait_2 = new byte[] {
                208, 33, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00
            };

            byte[] byteArray_milliftsUpdate_2 = new byte[] {
                189, 167, 166, 7, 0x00, 182, 166, 167, 139, 0x00, 128, 167,
                189, 169, 168, 7, 0x00, 182, 168, 169, 140, 0x00, 128, 169,
                0x06, 0x00, 0x00
            };

            byte[] byteArray_milliftsSwappedUpdate_2 = new byte[] {
                189, 167, 166, 7, 0x00, 182, 166, 167, 137, 0x00, 128, 167,
                189, 169, 168, 7, 0x00, 182, 168, 169, 138, 0x00, 128, 169
            };

            // The second-finger group is patched with the same 27 and 24 byte lengths as the
            // first.
            byteArray_milliftsWait_2[byteArray_milliftsWait_2.Length - 2] = (byte)(byteArray_milliftsUpdate_2.Length % 0x100);
            byteArray_milliftsWait_2[byteArray_milliftsWait_2.Length - 1] = (byte)(byteArray_milliftsUpdate_2.Length / 0x100);
            byteArray_milliftsUpdate_2[byteArray_milliftsUpdate_2.Length - 2] = (byte)(byteArray_milliftsSwappedUpdate_2.Length % 0x100);
            byteArray_milliftsUpdate_2[byteArray_milliftsUpdate_2.Length - 1] = (byte)(byteArray_milliftsSwappedUpdate_2.Length / 0x100);

            macroByteArray.Add(byteArray_milliftsReset_2);
            macroByteArray.Add(byteArray_milliftsWait_2);
            macroByteArray.Add(byteArray_milliftsUpdate_2);
            macroByteArray.Add(byteArray_milliftsSwappedUpdate_2);

            var nextEmbeddedCommandByteArray = new byte[] {
                20, 0x04, 0x00     // macro_invoke
            };

            macroByteArray.Add(nextEmbeddedCommandByteArray);
            int finalSize = XBUtils.GetListRangeElementsTotalSize(ref macroByteArray, 0, macroByteArray.Count);
            // Measured from the end of the 3-byte offset chunk back to the two finger re-reads.
            int finalOffset = staticCommandSize - (finalSize + 3);

            var byte0 = (byte)(finalOffset & 0xFF);
            var byte1 = (byte)((finalOffset >> 8) & 0xFF);
            var offsetByteArray = new byte[] { 6, byte0, byte1 };

            macroByteArray.Add(offsetByteArray);

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Emits a two-finger release in which the left finger is read with id 0xAC and the right
        /// with 0xAB. Two alternative branches follow, each handling a different finger register
        /// pair. Each branch ends by writing all four inputs, then the shared reset, the
        /// released-fingers check and atomic update on.
        /// </summary>
        private static byte[] SteamTrackPadToVirtualTwoFingersRelease(ushort controllerIndexBitmask, int modeIndex)
        {
            var macroByteArray = new List<byte[]>
            {
                new byte[] { 2 }, // atomic update false
                ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_left_finger, controllerIndexBitmask, 163, 165, 0xAC),  // update fingers
                ConvertSteamTrackPadFingerToVirtualDS4Finger(REWASD_MACRO_COMMAND.m_get_right_finger, controllerIndexBitmask, 167, 169, 0xAB)
            };

            // This chunk is 25 bytes. It is emitted three times: inside each branch and once after
            // both.
            var byteArray_milliftsResetBase = new byte[]
            {
                150, 34, 0x00, 0x00,    // reg_set dword 0x0000 0x0000
                183, 34, 167,           // reg_set byte 167
                183, 34, 169,           // reg_set byte 169

                174, 34, 0x00, 0x00,
                0x06, 0x00,
                206, 33, GetFirstNonZeroBit(controllerIndexBitmask),  // btn_pressure_sensitive
                6, 3, 0,
                207, 33, GetFirstNonZeroBit(controllerIndexBitmask)  // deinit_pressure_locks
            };

            // The last two bytes are patched with the length of the second-register branch, so
            // that branch can be stepped over.
            var byteArray_milliftsReset_0 = new byte[]
            {
                209, 33, GetFirstNonZeroBit(controllerIndexBitmask), 0x00, 0x00    // wait_force dword 0
            };

            // The 20 is the five 4-byte reg_add_set commands after this offset field. The rest is
            // the reset chunk, the check chunk and the 1-byte atomic update. The jump lands on the
            // final four-input block of each branch: 20 + 25 + 1 + 1 = 47 with modeIndex 0,
            // otherwise 20 + 25 + 37 + 1 = 83.
            int releasedJumpOffset = 20 + byteArray_milliftsResetBase.Length + PhysicalTrackPadsCheckReleasedFingers(controllerIndexBitmask, modeIndex).Length + 1;

            // second register
            var commandByteArray = new List<byte[]>();
            // Registers 167 and 169 are packed into register 34 and tested, and the offset skips
            // to the swapped input block.
            commandByteArray.Add(new byte[]
            {
                150, 34, 0x00, 0x00,    // reg_set dword 0x0000 0x0000
                183, 34, 167,           // reg_set byte 167
                183, 34, 169,           // reg_set byte 169

                174, 34, 0x00, 0x00,

                0x03, 0x00, 0x06,
                (byte)(releasedJumpOffset % 0x100), (byte)(releasedJumpOffset / 0x100),
                137, 0x00, 128, 167,     // reg_add_set dword
                137, 0x00, 128, 163,     // reg_add_set dword
                138, 0x00, 128, 165,     // reg_add_set dword
                139, 0x00, 128, 167,     // reg_add_set dword
                140, 0x00, 128, 167      // reg_add_set dword
            });
            commandByteArray.Add(byteArray_milliftsResetBase);
            commandByteArray.Add(PhysicalTrackPadsCheckReleasedFingers(controllerIndexBitmask, modeIndex));
            commandByteArray.Add(new byte[] { 1 });
            // This block writes the second finger's registers to INPUT_FINGER0 and the first
            // finger's registers to INPUT_FINGER1.
            commandByteArray.Add(new byte[]
            {
                137, 0x00, 128, 167,     // reg_add_set dword INPUT_FINGER0_X REG_FINGER1_X  0x0000
                138, 0x00, 128, 169,     // reg_add_set dword INPUT_FINGER0_Y REG_FINGER1_Y  0x0000
                139, 0x00, 128, 163,     // reg_add_set dword INPUT_FINGER1_X REG_FINGER0_X  0x0000
                140, 0x00, 128, 165      // reg_add_set dword INPUT_FINGER1_Y REG_FINGER0_Y  0x0000
            });
            // The last two bytes, after the 6, are patched once compilerCommand_2 is built, so
            // this branch skips the other one.
            commandByteArray.Add(new byte[] { 0x06, 0x00, 0x00 });

            byte[] compilerCommand_1 = commandByteArray.SelectMany(x => x).ToArray();
            // A new list is started, so compilerCommand_2 contains only its own chunks.
            commandByteArray = new List<byte[]>();

            // first register
            commandByteArray.Add(new byte[]
            {
                150, 34, 0x00, 0x00,    // reg_set dword 0x0000 0x0000
                183, 34, 163,           // reg_set byte 163
                183, 34, 165,           // reg_set byte 165

                174, 34, 0x00, 0x00,

                0x03, 0x00, 0x06,
                (byte)(releasedJumpOffset % 0x100), (byte)(releasedJumpOffset / 0x100),
                137, 0x00, 128, 163,     // reg_add_set dword
                137, 0x00, 128, 167,     // reg_add_set dword
                138, 0x00, 128, 169,     // reg_add_set dword
                139, 0x00, 128, 163,     // reg_add_set dword
                140, 0x00, 128, 163      // reg_add_set dword
            });

            // This branch repeats the first branch's layout for registers 163 and 165, with the
            // same releasedJumpOffset. It therefore relies on its first chunk having the same 20
            // bytes after the offset field.
            commandByteArray.Add(byteArray_milliftsResetBase);
            commandByteArray.Add(PhysicalTrackPadsCheckReleasedFingers(controllerIndexBitmask, modeIndex));
            commandByteArray.Add(new byte[] { 1 });

            // The straight mapping: each finger's registers go to its own inputs.
            commandByteArray.Add(new byte[]
            {
                137, 0x00, 128, 163,     // INPUT_FINGER0_X REG_FINGER0_X  0x0000
                138, 0x00, 128, 165,     // INPUT_FINGER0_Y REG_FINGER0_Y  0x0000
                139, 0x00, 128, 167,     // INPUT_FINGER1_X REG_FINGER1_X  0x0000
                140, 0x00, 128, 169      // INPUT_FINGER1_Y REG_FINGER1_Y  0x0000
            });

            byte[] compilerCommand_2 = commandByteArray.SelectMany(x => x).ToArray();

            // The patches are applied to the flattened arrays, so the lengths are final here.
            byteArray_milliftsReset_0[byteArray_milliftsReset_0.Length - 2] = (byte)(compilerCommand_1.Length % 0x100);
            byteArray_milliftsReset_0[byteArray_milliftsReset_0.Length - 1] = (byte)(compilerCommand_1.Length / 0x100);
            compilerCommand_1[compilerCommand_1.Length - 2] = (byte)(compilerCommand_2.Length % 0x100);
            compilerCommand_1[compilerCommand_1.Length - 1] = (byte)(compilerCommand_2.Length / 0x100);

            // The order wait, branch one, branch two is required, because each offset skips
            // exactly the chunk that follows.
            macroByteArray.Add(byteArray_milliftsReset_0);
            macroByteArray.Add(compilerCommand_1);
            macroByteArray.Add(compilerCommand_2);
            macroByteArray.Add(byteArray_milliftsResetBase);

            macroByteArray.Add(PhysicalTrackPadsCheckReleasedFingers(controllerIndexBitmask, modeIndex));

            // Atomic update is turned back on after the shared reset and check, matching the 2 at
            // the start.
            macroByteArray.Add(new byte[] { 1 });

            return macroByteArray.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// With modeIndex 0 this returns the single byte 255. Any other value returns a fixed
        /// 37-byte check. Callers include this length in their offsets, so the returned size must
        /// stay in step with it.
        /// </summary>
        private static byte[] PhysicalTrackPadsCheckReleasedFingers(ushort controllerIndexBitmask, int modeIndex)
        {
            if (modeIndex == 0)
            {
                return new byte[] { 255 };
            }

            // Registers 85, 87, 96 and 98 are packed into register 34, which is tested before the
            // pressure-sensitive command for the lowest set controller bit.
            return new byte[] {
                52, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 85, 87,     // goto CONTROLLER[0] 85 87
                33,                                                 // else
                53, (byte)(controllerIndexBitmask % 0x100), (byte)(controllerIndexBitmask / 0x100), 96, 98,     // goto CONTROLLER[0] 96 98
                33,                                                 // else
                150, 34, 0x00, 0x00,                                // reg_set dword 0x0000 0x0000
                183, 34, 85, 183, 34, 87, 183, 34, 96, 183, 34, 98, // reg_set byte
                174, 34, 0x00, 0x00, 0x03, 0x00, 206, 34, GetFirstNonZeroBit(controllerIndexBitmask)
            };
        }

        // virtual gamepad only
        private static byte[] CompileVirtualGlobalAnalogButtonReset(ref List<VirtualGlobalAnalogButton> resetVirtualGlobalButtonList)
        {
            // Returns null when any button is invalid, and an empty array for an empty list.
            // Otherwise, for each button in list order, it emits 5 bytes: 0x5B, 0, 0 and the index
            // low byte first. For example, index 300 gives 0x2C, 0x01.
            return resetVirtualGlobalButtonList.Any(x => !x.IsValid()) ? null : resetVirtualGlobalButtonList
                .Select(virtualGlobalButton => new byte[] {
                0x5B, 0x00, 0x00,
                (byte)((virtualGlobalButton.VirtualGlobalButtonIndex % 0x100)), (byte)((virtualGlobalButton.VirtualGlobalButtonIndex / 0x100)),
                })
                .ToList().SelectMany(x => x).ToArray();
        }
    }
}
