/*
 * Builds byte sequences for a virtual gamepad's sticks and triggers, which other parts of the
 * macro compiler splice into larger programs. Small lookups map a direction enum to an axis, a
 * get-command, or an absolute command byte plus a trigger index. The compile methods lay out
 * fixed-shape segments in a List<byte[]> and flatten it with SelectMany.
 * CompileVirtualGamepadStickAbsoluteDirection emits one write of a value to a stick or trigger.
 * The two mask templates wrap such writes in a repeating body that ends with a backward cycle
 * offset, computed from the total size of everything before it. They also call the absolute method
 * to reset the axis to zero when a mask condition fires, and to size the jump over that reset, so
 * every 16-bit field is written low byte first and any change in a segment's length shifts the
 * offsets that later segments depend on.
 */
#pragma warning disable SA1513
#pragma warning disable SA1500
#pragma warning disable SA1512
#pragma warning disable SA1515
#pragma warning disable SA1514
#pragma warning disable SA1520
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// returns second axis key for ui case LeftStickUp (LeftStickDown) = LeftStickLeft (LeftStickRight)
        /// </summary>
        /// <returns></returns>
        private static VirtualGlobalAnalogButtonEnum StickGetSecondAxisButton(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            // Maps a stick direction to a member of the same stick's other axis: vertical
            // directions give Right and horizontal ones give Up, the two members the analog
            // template treats as positive; triggers and any other value give Invalid.
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return VirtualGlobalAnalogButtonEnum.LeftStickRight;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return VirtualGlobalAnalogButtonEnum.LeftStickUp;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return VirtualGlobalAnalogButtonEnum.RightStickRight;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return VirtualGlobalAnalogButtonEnum.RightStickUp;
                default:
                    return VirtualGlobalAnalogButtonEnum.Invalid;
            }
        }

        /// <summary>
        /// get command for ui case
        /// </summary>
        /// <param name="virtualGlobalAnalogButton"></param>
        /// <param name="triggerIndex"></param>
        /// <returns></returns>
        private static BelsaZo.REWASD_MACRO_COMMAND StickGetAxisCommand(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, out int triggerIndex)
        {
            // Assigned before the switch so the out parameter is zero on every path except the two
            // trigger cases.
            triggerIndex = 0;

            // All four directions of a stick share one get-command, so the axis is not encoded
            // here; triggers share m_get_trigger and differ only by triggerIndex 1 (left) or 2
            // (right), and unknown buttons fall back to m_ret.
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return BelsaZo.REWASD_MACRO_COMMAND.m_get_left_stick;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return BelsaZo.REWASD_MACRO_COMMAND.m_get_right_stick;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    triggerIndex = 1;
                    return BelsaZo.REWASD_MACRO_COMMAND.m_get_trigger;
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    triggerIndex = 2;
                    return BelsaZo.REWASD_MACRO_COMMAND.m_get_trigger;
                default:
                    return BelsaZo.REWASD_MACRO_COMMAND.m_ret;
            }
        }

        /// <summary>
        /// Returns absolute command for virtual stick
        /// </summary>
        /// <param name="virtualGlobalAnalogButton"></param>
        /// <param name="triggerIndex"></param>
        /// <returns></returns>
        private static byte GetVirtualStickAbsoluteCommand(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, out int triggerIndex)
        {
            // Zero on every stick path; only the triggers set 1 or 2, which the compile methods
            // emit as triggerIndex - 1.
            triggerIndex = 0;

            // Up and Down of a stick share one byte and Left and Right share another, so the
            // direction's sign is not carried by this byte; both triggers share 0x80 and are told
            // apart by triggerIndex; anything else returns 0.
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 0x83;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 0x82;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 0x85;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 0x84;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    triggerIndex = 1;
                    return 0x80;
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    triggerIndex = 2;
                    return 0x80;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Builds the fixed axis-reset sequence and, unless resetRelative is false, appends the
        /// relative-direction reset that ResetVirtualGamepadStickRelativeDirection produces for
        /// 255; the two parts keep this order in the result.
        /// </summary>
        public static byte[] ResetVirtualStickAxis(bool resetRelative = true)
        {
            List<byte[]> resultArrayList = new List<byte[]>();

            // Constant bytes emitted as they stand; their count feeds the length header that
            // CompileResetVirtualStick computes, so any edit here also changes that header.
            byte[] listCommandResetVirtualAxis = new byte[]
                                                     {
                                                         174, 44, 0, 0, 15, 0,
                                                         150, 44, 0, 0, 200, 14, 110, 9, 183, 44,
                                                         110, 131, 0, 128, 44,
                                                         174, 45, 0, 0, 15, 0,
                                                         150, 45, 0, 0, 200, 13, 105, 9, 183, 45,
                                                         105, 130, 0, 128, 45,
                                                         174, 46, 0, 0, 15, 0,
                                                         150, 46, 0, 0, 200, 16, 120, 9, 183, 46,
                                                         120, 133, 0, 128, 46,
                                                         174, 47, 0, 0, 15, 0,
                                                         150, 47, 0, 0, 200, 15, 115, 9, 183, 47,
                                                         115, 132, 0, 128, 47,
                                                         20, 1, 0,
                                                     };
            resultArrayList.Add(listCommandResetVirtualAxis);

            // RESET RELATIVE STICKS
            if (resetRelative)
            {
                resultArrayList.Add(ResetVirtualGamepadStickRelativeDirection(255));
            }

            // Concatenates the parts in insertion order into one flat array.
            return resultArrayList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Reset stick toggle variable for joystick only
        /// </summary>
        /// <returns></returns>
        public static byte[] ResetVirtualStickToggle()
        {
            // Constant four-byte block; CompileResetVirtualStick places it first after its header
            // and counts its length.
            return new byte[] { 150, 48, 0, 0 };
        }

        /// <summary>
        /// Reset both axis and toggle
        /// </summary>
        /// <returns></returns>
        public static byte[] CompileResetVirtualStick(byte variable)
        {
            // Layout is a six-byte header, the toggle reset, the axis reset with its relative
            // part, and a five-byte write to variable; header bytes 4 and 5 hold the length of the
            // three parts that follow.
            List<byte[]> resultArrayList = new List<byte[]>();

            // total count
            byte[] listCommandHeader = new byte[] { 174, variable, 0, 0, 0, 0 };

            byte[] listCommandResetStickToggle = ResetVirtualStickToggle();
            byte[] listCommandResetStickAxis = ResetVirtualStickAxis();
            // Trailing five bytes name the same caller-supplied variable as the header.
            byte[] listCommandResetStickActive = new byte[]
                                                     {
                                                         150, variable, 0, 0, 0
                                                     };

            // Only the three trailing parts are counted, not the header itself;
            // ResetVirtualStickAxis runs with its default, so the relative reset is part of this
            // total.
            decimal totalResultLength =
                listCommandResetStickToggle.Length + listCommandResetStickAxis.Length + listCommandResetStickActive.Length;

            // Little-endian split: a total of 300 gives 300 % 256 = 44 and (300 - 44) / 256 = 1.
            // The casts are from decimal, which throws OverflowException when a part exceeds 255,
            // that is for totals of 65536 or more.
            byte firstByte = (byte)(totalResultLength != 0 ? totalResultLength % 0x100 : 0);
            byte secondByte = (byte)(totalResultLength != 0 ? (totalResultLength - firstByte) / 0x100 : 0);
            listCommandHeader[4] = firstByte;
            listCommandHeader[5] = secondByte;

            // Header first, then the parts in the same order in which they were measured.
            resultArrayList.Add(listCommandHeader);
            resultArrayList.Add(listCommandResetStickToggle);
            resultArrayList.Add(listCommandResetStickAxis);
            resultArrayList.Add(listCommandResetStickActive);

            return resultArrayList.SelectMany(x => x).ToArray();
        }


        /// <summary>
        /// Map axis = value direction. compile stick 'resting' direction for the virtual gamepad
        /// </summary>
        /// <returns></returns>
        public static byte[] CompileVirtualGamepadStickAbsoluteDirection(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType, int stickDirectionValue, bool skipValidation = false)
        {
            // With validation on, a button that IsVirtualStickDirection rejects yields null, and
            // callers test for that; skipValidation lets the mask templates compile an Invalid
            // probe just to measure its length.
            if (!skipValidation && !IsVirtualStickDirection(virtualGlobalAnalogButtonType))
            {
                return null;
            }

            // Clamped to the signed 16-bit range, so 40000 becomes 32767 and -40000 becomes
            // -32768.
            if (stickDirectionValue > 32767)
            {
                stickDirectionValue = 32767;
            }
            else if (stickDirectionValue < -32768)
            {
                stickDirectionValue = -32768;
            }

            // Taken before Math.Abs drops the sign; zero counts as non-negative here.
            bool modifyStickDirection = stickDirectionValue >= 0;

            byte stickDirectionValueSign = 0x00;

            // The flag written to the axis variable at the end is 1 for any nonzero value,
            // whatever its sign, and 0 only for zero.
            if (stickDirectionValue != 0x00)
            {
                stickDirectionValueSign = 0x01;
            }

            // From here the value is a magnitude from 0 to 32768, so the third and fourth bytes
            // below always come out 0.
            stickDirectionValue = Math.Abs(stickDirectionValue);
            // The first variable holds the value and is named in every segment; the second
            // receives only the final sign flag.
            byte usingVirtualStickVariable = GetVirtualStickVar(virtualGlobalAnalogButtonType);
            byte usingVirtualStickAxisVariable = GetVirtualStickAxisVar(virtualGlobalAnalogButtonType);

            // CMD
            byte stickCommand = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButtonType, out int triggerIndex);

            // RELATIVE STICKS
            byte varGlobalVirtualAxis = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);
            byte varLocalVirtualStickAxis = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButtonType);

            // Little-endian split of the magnitude: -20000 gives 20000 = 0x4E20, so the first byte
            // is 0x20 and the second 0x4E.
            byte stickDirectionValueFirstByte =
                (byte)(stickDirectionValue != 0 ? stickDirectionValue % 0x100 : 0);
            byte stickDirectionValueSecondByte =
                (byte)(stickDirectionValue != 0 ? (stickDirectionValue - stickDirectionValueFirstByte) / 0x100 : 0);
            byte
                stickDirectionValueThirdByte = (byte)((stickDirectionValue >> 16) & 0xff);
            byte
                stickDirectionValueFourthByte = (byte)((stickDirectionValue >> 24) & 0xff);

            List<byte[]> resultArrayList;
            // First segment is 17 bytes; indices 6 and 7 hold the 192 byte and the stick variable
            // that follow the four value bytes, which is the pair the patch below overwrites.
            List<byte[]> resultList = new List<byte[]>
                                      {
                                          new byte[]
                                          {
                                              151,
                                              usingVirtualStickVariable,
                                              stickDirectionValueFirstByte,
                                              stickDirectionValueSecondByte,
                                              stickDirectionValueThirdByte,
                                              stickDirectionValueFourthByte,
                                              192,
                                              usingVirtualStickVariable,
                                              200,
                                              varGlobalVirtualAxis,
                                              varLocalVirtualStickAxis,
                                              9,
                                              183,
                                              usingVirtualStickVariable,
                                              varLocalVirtualStickAxis
                                          }
                                      };

            resultArrayList = resultList;

            // IsTriggerCommand decides whether a fifth byte is added: triggerIndex - 1, giving 0
            // for LeftTrigger and 1 for RightTrigger; other commands get the four-byte form.
            if (IsTriggerCommand(stickCommand))
            {
                resultArrayList.Add(new byte[]
                {
                    stickCommand,
                    0x00,
                    128,
                    usingVirtualStickVariable,
                    (byte)(triggerIndex - 1)
                });
            }
            else
            {
                resultArrayList.Add(new byte[]
                {
                    stickCommand,
                    0x00,
                    128,
                    usingVirtualStickVariable
                });
            }



            // Final four bytes write the sign flag computed above to the variable from
            // GetVirtualStickAxisVar.
            resultArrayList.Add(new byte[]
                                {
                                    150,
                                    usingVirtualStickAxisVariable,
                                    stickDirectionValueSign,
                                    0x00
                                });

            // Flattened before patching so the indices below address the first segment whichever
            // command form was chosen.
            byte[] rr = resultArrayList.SelectMany(x => x).ToArray();

            // For zero or positive values the 192/variable pair becomes 0xff 0xff, so only
            // negative values keep the 0xc0 byte that the analog template labels as reversing a
            // value; the array length is the same either way.
            if (modifyStickDirection)
            {
                rr[6] = 0xff;
                rr[7] = 0xff;
            }

            return rr;
        }


        /// <summary>
        /// Builds a looping program for one stick direction driven by deflection settings. It holds
        /// a prelude that sets speed and acceleration, then per-mode limit checks, a reverse for
        /// non-positive directions, the axis write, optional mask-condition resets, a NOP and a
        /// backward cycle offset to just after the prelude.
        /// </summary>
        public static byte[] VirtualGamepadStickAnalogDirectionTemplateWithMask(ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, MaxDeflectionData maxDeflectionData, VirtualStickSettings virtualStickSettings, VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            List<byte[]> resultArrayList = new List<byte[]>();

            // DEFLECTION
            uint deflection = 7000;
            // Defaults hold when virtualStickSettings is null or the button is not one of the
            // eight stick directions, as with triggers: deflection 7000, speed 8, acceleration 1.
            uint initialSpeed = 8;
            uint acceleration = 1;
            if (virtualStickSettings != null)
            {
                // Horizontal directions read the X settings and vertical ones the Y settings.
                switch (virtualGlobalAnalogButton)
                {
                    case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                    case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                    case VirtualGlobalAnalogButtonEnum.RightStickRight:
                        deflection = virtualStickSettings.InitialDeflection;
                        initialSpeed = virtualStickSettings.InitialSpeed;
                        acceleration = virtualStickSettings.Acceleration;
                        break;
                    case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                    case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    case VirtualGlobalAnalogButtonEnum.RightStickUp:
                    case VirtualGlobalAnalogButtonEnum.RightStickDown:
                        deflection = virtualStickSettings.InitialDeflectionY;
                        initialSpeed = virtualStickSettings.InitialSpeedY;
                        acceleration = virtualStickSettings.AccelerationY;
                        break;
                }
            }

            // Only Up and Right are positive; Down, Left, triggers and any other value get the
            // reverse byte added later.
            bool positiveDirection = virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickUp || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickRight || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickUp || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.RightStickRight;

            // Any button that is not a left-stick direction, triggers included, reads the right
            // stick's maximum deflections below.
            bool leftStick = virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickUp || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickDown || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickLeft || virtualGlobalAnalogButton == VirtualGlobalAnalogButtonEnum.LeftStickRight;

            // One limit per mode, main and shifts 1 to 4, matching the five blocks of
            // listCommandHeader2.
            ushort mainMaxDeflection = leftStick ? maxDeflectionData.VirtualLeftStickMaxDeflectionMain : maxDeflectionData.VirtualRightStickMaxDeflectionMain;
            ushort shift1MaxDeflection = leftStick ? maxDeflectionData.VirtualLeftStickMaxDeflectionShift1 : maxDeflectionData.VirtualRightStickMaxDeflectionShift1;
            ushort shift2MaxDeflection = leftStick ? maxDeflectionData.VirtualLeftStickMaxDeflectionShift2 : maxDeflectionData.VirtualRightStickMaxDeflectionShift2;
            ushort shift3MaxDeflection = leftStick ? maxDeflectionData.VirtualLeftStickMaxDeflectionShift3 : maxDeflectionData.VirtualRightStickMaxDeflectionShift3;
            ushort shift4MaxDeflection = leftStick ? maxDeflectionData.VirtualLeftStickMaxDeflectionShift4 : maxDeflectionData.VirtualRightStickMaxDeflectionShift4;

            // VAR USED BY VIRTUAL STICK METHOD
            byte usingVirtualStickVariable = GetVirtualStickVar(virtualGlobalAnalogButton);
            byte usingVirtualStickAxisVariable = GetVirtualStickAxisVar(virtualGlobalAnalogButton);

            // CMD
            byte stickCommand = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButton, out int triggerIndex);


            // RELATIVE STICKS
            byte varGlobalVirtualAxis = GetVarGlobalVirtualStickRelativeAxis(virtualGlobalAnalogButton);
            byte varLocalVirtualStickAxis = GetVarLocalVirtualStickRelativeAxis(virtualGlobalAnalogButton);

            // PRECALC LENGTH
            byte[] listDeflectionInitialSpeed = new byte[]
                                                    {
                                                        0x96, 0x9e, (byte)initialSpeed, 0x00,
                                                        0x96, 0x9f, (byte)acceleration, 0x00,
                                                        0x17, 0xa0,
                                                    };

            // The byte casts keep only the low 8 bits of initialSpeed and acceleration, so 300 is
            // emitted as 44; these ten bytes run once, before the loop target.
            resultArrayList.Add(listDeflectionInitialSpeed);

            // Records the prelude length, 10; the cycle offset at the end points back to this
            // position, so each repeat starts at sub_vp_var and skips the prelude.
            int txt = listDeflectionInitialSpeed.Length;

            byte[] sub_vp_var =
                                           {
                                               0x17, 0x9d, 0xb8, 0x9d, 0xa0
                                           }; // sub_vp_var component = abs(vp_dir)

            resultArrayList.Add(sub_vp_var);

            // SUM 1&2
            byte[] listCommandHeader1 = new byte[]
                                            {
                                                182,
                                                usingVirtualStickVariable,
                                                0x9d,
                                                0xae,
                                                0x9f,
                                                0x00,
                                                0x00,
                                                0x03,
                                                0x00,
                                                185,
                                                usingVirtualStickVariable,
                                                0x9f,
                                                185,
                                                usingVirtualStickVariable,
                                                0x9e,
                                                0x9c,
                                                usingVirtualStickVariable,
                                                0x20,
                                                0x00,
                                                0x98,
                                                usingVirtualStickVariable,
                                                (byte)(deflection % 0x100),
                                                (byte)(deflection / 0x100)
                                            };

            // The last two bytes of listCommandHeader1 hold deflection low byte first: the default
            // 7000 = 0x1B58 gives 0x58 then 0x1B, and values above 65535 lose their upper bits.
            resultArrayList.Add(listCommandHeader1);

            // Each limit is emitted twice, as value + 1 and as value: for 32767 the pairs are
            // 0x00,0x80 and 0xFF,0x7F. For the ushort maximum 65535, the value + 1 of 65536 comes
            // out as 0,0 through the byte casts in the default unchecked context.
            int mm1 = mainMaxDeflection + 1;
            int mm2 = mainMaxDeflection;
            byte m1FirstByte = (byte)(mm1 != 0 ? mm1 % 0x100 : 0);
            byte m1SecondByte = (byte)(mm1 != 0 ? (mm1 - m1FirstByte) / 0x100 : 0);
            byte m2FirstByte = (byte)(mm2 != 0 ? mm2 % 0x100 : 0);
            byte m2SecondByte = (byte)(mm2 != 0 ? (mm2 - m2FirstByte) / 0x100 : 0);

            int ss1 = shift1MaxDeflection + 1;
            int ss2 = shift1MaxDeflection;
            byte s1FirstByte = (byte)(ss1 != 0 ? ss1 % 0x100 : 0);
            byte s1SecondByte = (byte)(ss1 != 0 ? (ss1 - s1FirstByte) / 0x100 : 0);
            byte s2FirstByte = (byte)(ss2 != 0 ? ss2 % 0x100 : 0);
            byte s2SecondByte = (byte)(ss2 != 0 ? (ss2 - s2FirstByte) / 0x100 : 0);

            int mmm1 = shift2MaxDeflection + 1;
            int mmm2 = shift2MaxDeflection;
            byte m11FirstByte = (byte)(mmm1 != 0 ? mmm1 % 0x100 : 0);
            byte m11SecondByte = (byte)(mmm1 != 0 ? (mmm1 - m11FirstByte) / 0x100 : 0);
            byte m22FirstByte = (byte)(mmm2 != 0 ? mmm2 % 0x100 : 0);
            byte m22SecondByte = (byte)(mmm2 != 0 ? (mmm2 - m22FirstByte) / 0x100 : 0);

            int mms1 = shift3MaxDeflection + 1;
            int mms2 = shift3MaxDeflection;
            byte ms1FirstByte = (byte)(mms1 != 0 ? mms1 % 0x100 : 0);
            byte ms1SecondByte = (byte)(mms1 != 0 ? (mms1 - ms1FirstByte) / 0x100 : 0);
            byte ms2FirstByte = (byte)(mms2 != 0 ? mms2 % 0x100 : 0);
            byte ms2SecondByte = (byte)(mms2 != 0 ? (mms2 - ms2FirstByte) / 0x100 : 0);

            int mmms1 = shift4MaxDeflection + 1;
            int mmms2 = shift4MaxDeflection;
            byte mm11FirstByte = (byte)(mmms1 != 0 ? mmms1 % 0x100 : 0);
            byte mm11SecondByte = (byte)(mmms1 != 0 ? (mmms1 - mm11FirstByte) / 0x100 : 0);
            byte mm22FirstByte = (byte)(mmms2 != 0 ? mmms2 % 0x100 : 0);
            byte mm22SecondByte = (byte)(mmms2 != 0 ? (mmms2 - mm22FirstByte) / 0x100 : 0);

             // Five 33-byte blocks, one per mode. Each opens with four five-byte 208 entries
             // naming the mode numbers 0 to 4 other than its own, and their 28, 23, 18 and 13
             // equal the bytes left in the block after each entry. Then comes 170 with limit + 1,
             // whose 3 equals the length of the following 0x06,0x04,0x00 triple, and a 150 write
             // of the limit, whose length is the 4 in that triple.
             byte[] listCommandHeader2 = new byte[]
                                  {
                                      208, 1, 0x01, 28, 0x00,
                                      208, 1, 0x02, 23, 0x00,
                                      208, 1, 0x03, 18, 0x00,
                                      208, 1, 0x04, 13, 0x00,
                                      170,
                                      usingVirtualStickVariable,
                                      m1FirstByte,
                                      m1SecondByte,
                                      0x03,
                                      0x00,
                                      0x06,
                                      0x04,
                                      0x00,
                                      150,
                                      usingVirtualStickVariable,
                                      m2FirstByte,
                                      m2SecondByte,  // value = mainMaxDeflection
                                      208, 1, 0x00, 28, 0x00,
                                      208, 1, 0x02, 23, 0x00,
                                      208, 1, 0x03, 18, 0x00,
                                      208, 1, 0x04, 13, 0x00,
                                      170,
                                      usingVirtualStickVariable,
                                      s1FirstByte,
                                      s1SecondByte,
                                      0x03,
                                      0x00,
                                      0x06,
                                      0x04,
                                      0x00,
                                      150,
                                      usingVirtualStickVariable,
                                      s2FirstByte,
                                      s2SecondByte,  // value = shift1MaxDeflection
                                      208, 1, 0x00, 28, 0x00,
                                      208, 1, 0x01, 23, 0x00,
                                      208, 1, 0x03, 18, 0x00,
                                      208, 1, 0x04, 13, 0x00,
                                      170,
                                      usingVirtualStickVariable,
                                      m11FirstByte,
                                      m11SecondByte,
                                      0x03,
                                      0x00,
                                      0x06,
                                      0x04,
                                      0x00,
                                      150,
                                      usingVirtualStickVariable,
                                      m22FirstByte,
                                      m22SecondByte,  // value = shift2MaxDeflection
                                      208, 1, 0x00, 28, 0x00,
                                      208, 1, 0x01, 23, 0x00,
                                      208, 1, 0x02, 18, 0x00,
                                      208, 1, 0x04, 13, 0x00,
                                      170,
                                      usingVirtualStickVariable,
                                      ms1FirstByte,
                                      ms1SecondByte,
                                      0x03,
                                      0x00,
                                      0x06,
                                      0x04,
                                      0x00,
                                      150,
                                      usingVirtualStickVariable,
                                      ms2FirstByte,
                                      ms2SecondByte,  // value = shift3MaxDeflection
                                      208, 1, 0x00, 28, 0x00,
                                      208, 1, 0x01, 23, 0x00,
                                      208, 1, 0x02, 18, 0x00,
                                      208, 1, 0x03, 13, 0x00,
                                      170,
                                      usingVirtualStickVariable,
                                      mm11FirstByte,
                                      mm11SecondByte,
                                      0x03,
                                      0x00,
                                      0x06,
                                      0x04,
                                      0x00,
                                      150,
                                      usingVirtualStickVariable,
                                      mm22FirstByte,
                                      mm22SecondByte // value = shift4MaxDeflection
                                  };

            resultArrayList.Add(listCommandHeader2);

            // Adds 0xc0 with the stick variable for every non-positive direction, ahead of the
            // axis write below.
            if (!positiveDirection)
            {
                byte[] reverseCommand = new byte[]
                {
                    0xc0, // reverse value
                    usingVirtualStickVariable,
                };
                resultArrayList.Add(reverseCommand);
            }

            // Same axis-write tail as in CompileVirtualGamepadStickAbsoluteDirection, except the
            // final flag is always 1 and there is no leading 151 value write or byte patch.
            List<byte[]> commandResultList = new List<byte[]>
                                             {
                                                 new byte[]
                                                 {
                                                     200,
                                                     varGlobalVirtualAxis,
                                                     varLocalVirtualStickAxis,
                                                     9,
                                                     183,
                                                     usingVirtualStickVariable,
                                                     varLocalVirtualStickAxis
                                                 }
                                             };
            // Trigger commands again get triggerIndex - 1 as a fifth byte.
            if (IsTriggerCommand(stickCommand))
            {
                commandResultList.Add(new byte[]
                {
                    stickCommand,
                    0x00,
                    128,
                    usingVirtualStickVariable,
                    (byte)(triggerIndex - 1)
                });
            }
            else
            {
                commandResultList.Add(new byte[]
                {
                    stickCommand,
                    0x00,
                    128,
                    usingVirtualStickVariable
                });
            }

            commandResultList.Add(new byte[]
                                  {
                                      150,
                                      usingVirtualStickAxisVariable,
                                      1,
                                      0x00
                                  });

            // Flattened into one entry before it is added; the order inside is unchanged.
            byte[] listResult = commandResultList.SelectMany(x => x).ToArray();
            resultArrayList.Add(listResult);

            // MASK ACTION
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                // jj indexes controllerBitmaskList and controllerTypeList in step with
                // maskItemConditions and advances on both the skip path and the emit path, so
                // entry jj of each list belongs to condition jj.
                int jj = 0;
                foreach (MaskItemConditionCompiler maskItemConditionCompiler in maskItemConditions)
                {
                    int triggerType = -1;

                    // Local copy, so clearing it for global buttons leaves the list untouched.
                    int controllerBitmask = controllerBitmaskList[jj];

                    // gamepad
                    if (maskItemConditionCompiler.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemConditionCompiler.GamepadButton, controllerTypeList[jj], maskItemConditionCompiler.IsTiltMode))
                    {
                        // Virtual gamepad button active - need to handle globals separately
                        if (maskItemConditionCompiler.VirtualGlobalButton.IsGlobal)
                        {
                            // A global button's index becomes the trigger and the bitmask is
                            // zeroed, so the emitted check carries no controller bitmask.
                            triggerType = (int)maskItemConditionCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0x00; // clear bitmask
                        }
                        else
                        {
                            // The byte cast keeps only the low 8 bits of the gamepad button index.
                            triggerType = (byte)GetGamepadButtonIndex(maskItemConditionCompiler.GamepadButton, controllerTypeList[jj], maskItemConditionCompiler.IsTiltMode, false);
                        }
                    }
                    // keys
                    else if (maskItemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
                    {
                        if (KeyScanCodeV2.IsPeripheralValid(maskItemConditionCompiler.KeyScanCode))
                        {
                            // Mouse global check
                            if (maskItemConditionCompiler.VirtualGlobalButton.IsGlobal)
                            {
                                triggerType = (int)maskItemConditionCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                controllerBitmask = 0x00; // clear bitmask
                            }
                            else
                            {
                                // Mouse buttons use their service index and other keys their
                                // scan-code index, each minus 1; an index of 0 gives -1, which the
                                // byte cast turns into 255 rather than the -1 skip value.
                                triggerType = (byte)((maskItemConditionCompiler.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemConditionCompiler.KeyScanCode) : (ushort)KeyScanCodeV2.GetIndex(maskItemConditionCompiler.KeyScanCode)) - 1);
                            }
                        }
                    }


                    // Still -1 when the family is neither gamepad nor keyboard/mouse, or its
                    // button or key fails validation; such a condition emits nothing.
                    if (triggerType == -1)
                    {
                        jj++;
                        continue;
                    }

                    // Only shift modes 1 to 4 get the mode check; 0 or values above 4 emit none
                    // even when breakOnShiftChange is set.
                    if (breakOnShiftChange && modeIndex >= 1 && modeIndex <= 4)
                    {
                        byte[] jmpIfCommand = {
                                                  208, 1,
                                                  modeIndex,
                                                  0x03,
                                                  0x00,
                                                  0x06,
                                                  0x07,
                                                  0x00
                                              };

                        // Placed ahead of the ten-byte check, so it comes first in each
                        // condition's block.
                        resultArrayList.Add(jmpIfCommand);
                    }

                    // The jump span is the size of an absolute-direction block compiled for
                    // Invalid with validation skipped, plus 3 and 1; it comes from this probe, not
                    // from the block actually appended below.
                    int jmpLength = CompileVirtualGamepadStickAbsoluteDirection(
                                                                                VirtualGlobalAnalogButtonEnum.
                                                                                    Invalid, 0, true).Length + 3 + 1;
                    // Split low byte first, like every other 16-bit field here.
                    byte jmpLengthFirstByte = (byte)(jmpLength % 0x100);
                    byte jmpLengthSecondByte = (byte)((jmpLength - jmpLengthFirstByte) / 0x100);

                    // Ten bytes: 30, then the controller bitmask, the trigger index and the jump
                    // span, each as two bytes low first, then 0x14, 0x14, 0x00; bitmask and
                    // trigger keep only their low 16 bits.
                    byte[] jmpAndResetCommand = { 30, (byte)(controllerBitmask % 0x100),
                                                      (byte)(controllerBitmask / 0x100),
                                                      (byte)(triggerType % 0x100),
                                                      (byte)(triggerType / 0x100), jmpLengthFirstByte,
                                                      jmpLengthSecondByte, 0x14,
                                                      0x14, 0x00 };
                    jj++;
                    resultArrayList.Add(jmpAndResetCommand);

                    // Value 0 compiles the reset: sign flag 0 and, being non-negative, bytes 6 and
                    // 7 patched to 0xff.
                    byte[] stetActionCommand = CompileVirtualGamepadStickAbsoluteDirection(virtualGlobalAnalogButton, 0);

                    // invalid stick
                    if (stetActionCommand != null)
                    {
                        resultArrayList.Add(stetActionCommand);
                    }

                    // A single zero byte closes each condition's block.
                    resultArrayList.Add(new byte[] { 0 });
                }
            }


            // Placed right before the cycle command, so the body always ends with this NOP whether
            // or not any mask condition applied.
            byte[] nullCommandResultList = { 0x14, 0x04, 0x00 };
            resultArrayList.Add(nullCommandResultList);

            // Sum of every segment added so far, prelude included.
            int totalResultLength = XBUtils.GetListRangeElementsTotalSize(ref resultArrayList, 0, resultArrayList.Count);
            // Measured from the end of the three-byte cycle command back to offset txt: with a
            // total of 200 the offset is 10 - 203 = -193.
            int cycleOffset = txt - (totalResultLength + 3);

            // Negative offsets encode as 16-bit two's complement in the default unchecked context:
            // -193 % 256 is -193, cast to 63, and (-193 - 63) / 256 = -1 casts to 255, giving
            // 0xFF3F.
            byte cycleOffsetFirstByte = (byte)(cycleOffset % 0x100);
            byte cycleOffsetSecondByte = (byte)((cycleOffset - cycleOffsetFirstByte) / 0x100);

            byte[] listCommandCycleOffset = { 6, cycleOffsetFirstByte, cycleOffsetSecondByte };
            resultArrayList.Add(listCommandCycleOffset);

            // Concatenated in order, so the cycle command is the last three bytes.
            return resultArrayList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds a looping program that writes a fixed stickValue to one direction, then a NOP,
        /// then one reset block per usable mask condition, another NOP and a cycle offset back to
        /// the first byte; returns null when the direction is rejected.
        /// </summary>
        public static byte[] VirtualGamepadStickDirectionTemplateWithMask(ref List<MaskItemConditionCompiler> maskItemConditions, ref List<ControllerTypeEnum> controllerTypeList, ref List<int> controllerBitmaskList, VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType, int stickValue, bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            byte[] nullCommandResultList = { 0x14, 0x04, 0x00 }; // COMPILED_INS_NOP{0x14}, 4

            List<byte[]> resultArrayList = new List<byte[]>();

            // Same clamp as in CompileVirtualGamepadStickAbsoluteDirection, so out-of-range values
            // act as 32767 or -32768.
            if (stickValue > 32767)
            {
                stickValue = 32767;
            }
            else if (stickValue < -32768)
            {
                stickValue = -32768;
            }

            // Compiled with validation, so a button that IsVirtualStickDirection rejects makes
            // this null.
            byte[] stetActionCommand = CompileVirtualGamepadStickAbsoluteDirection(virtualGlobalAnalogButtonType, stickValue);

            // invalid stick
            if (stetActionCommand == null)
            {
                // Nothing is emitted for a rejected button; callers receive null rather than an
                // empty array.
                return null;
            }

            // The write and the NOP come first, ahead of any mask checks.
            resultArrayList.Add(stetActionCommand);
            resultArrayList.Add(nullCommandResultList);

            // MASK ACTION
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(maskItemConditions, controllerTypeList, controllerBitmaskList))
            {
                // Same per-condition logic as the analog template: jj walks the parallel lists,
                // and each condition with a trigger index gets an optional mode check, the
                // ten-byte check, the reset block and a zero byte.
                int jj = 0;
                foreach (MaskItemConditionCompiler maskItemConditionCompiler in maskItemConditions)
                {
                    int triggerType = -1;

                    int controllerBitmask = controllerBitmaskList[jj];

                    // gamepad
                    if (maskItemConditionCompiler.ControllerFamily.IsGamepad() && IsGamepadButtonValid(maskItemConditionCompiler.GamepadButton, controllerTypeList[jj], maskItemConditionCompiler.IsTiltMode))
                    {
                        // Virtual gamepad button active - need to handle globals separately
                        if (maskItemConditionCompiler.VirtualGlobalButton.IsGlobal)
                        {
                            triggerType = (int)maskItemConditionCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            controllerBitmask = 0x00; // clear bitmask
                        }
                        else
                        {
                            triggerType = (byte)GetGamepadButtonIndex(maskItemConditionCompiler.GamepadButton, controllerTypeList[jj], maskItemConditionCompiler.IsTiltMode, false);
                        }
                    }
                    // keys
                    else if (maskItemConditionCompiler.ControllerFamily.IsKeyboardOrMouse())
                    {
                        if (KeyScanCodeV2.IsPeripheralValid(maskItemConditionCompiler.KeyScanCode))
                        {
                            // Mouse global check
                            if (maskItemConditionCompiler.VirtualGlobalButton.IsGlobal)
                            {
                                triggerType = (int)maskItemConditionCompiler.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                                controllerBitmask = 0x00; // clear bitmask
                            }
                            else
                            {
                                triggerType = (byte)((maskItemConditionCompiler.KeyScanCode.IsMouse ? (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemConditionCompiler.KeyScanCode) : (ushort)KeyScanCodeV2.GetIndex(maskItemConditionCompiler.KeyScanCode)) - 1);
                            }
                        }
                    }


                    if (triggerType == -1)
                    {
                        jj++;
                        continue;
                    }

                    if (breakOnShiftChange && modeIndex >= 1 && modeIndex <= 4)
                    {
                        byte[] jmpIfCommand = {
                                                  208, 1,
                                                  modeIndex,
                                                  0x03,
                                                  0x00,
                                                  0x06,
                                                  0x07,
                                                  0x00
                                              };

                        resultArrayList.Add(jmpIfCommand);
                    }

                    // As in the analog template, the span comes from the Invalid probe plus 3 and
                    // 1, not from the reset compiled below.
                    int jmpLength = CompileVirtualGamepadStickAbsoluteDirection(
                                                                                VirtualGlobalAnalogButtonEnum.
                                                                                    Invalid, 0, true).Length + 3 + 1;
                    byte jmpLengthFirstByte = (byte)(jmpLength % 0x100);
                    byte jmpLengthSecondByte = (byte)((jmpLength - jmpLengthFirstByte) / 0x100);

                    byte[] jmpAndResetCommand = { 30, (byte)(controllerBitmask % 0x100),
                                                      (byte)(controllerBitmask / 0x100),
                                                      (byte)(triggerType % 0x100),
                                                      (byte)(triggerType / 0x100), jmpLengthFirstByte,
                                                      jmpLengthSecondByte, 0x14,
                                                      0x14, 0x00 };
                    jj++;
                    resultArrayList.Add(jmpAndResetCommand);

                    // The same direction already passed validation at the top, so this reset
                    // compiles with sign flag 0 and bytes 6 and 7 patched to 0xff.
                    byte[] stetActionCommandReset = CompileVirtualGamepadStickAbsoluteDirection(virtualGlobalAnalogButtonType, 0);

                    // invalid stick
                    if (stetActionCommandReset != null)
                    {
                        resultArrayList.Add(stetActionCommandReset);
                    }

                    resultArrayList.Add(new byte[] { 0 });
                }
            }


            // Second NOP, so the body ends with a NOP before the cycle command whether or not any
            // mask condition applied.
            resultArrayList.Add(nullCommandResultList);

            int totalResultLength = XBUtils.GetListRangeElementsTotalSize(ref resultArrayList, 0, resultArrayList.Count);
            // Offset targets byte 0, so the whole program, value write included, repeats: with a
            // total of 60 the offset is -63, stored as 193 then 255.
            int cycleOffset = 0 - (totalResultLength + 3);

            byte cycleOffsetFirstByte = (byte)(cycleOffset % 0x100);
            byte cycleOffsetSecondByte = (byte)((cycleOffset - cycleOffsetFirstByte) / 0x100);

            byte[] listCommandCycleOffset = { 6, cycleOffsetFirstByte, cycleOffsetSecondByte }; // cycle_ins_offset{0x06}
            resultArrayList.Add(listCommandCycleOffset);

            return resultArrayList.SelectMany(x => x).ToArray();
        }


    }
}
