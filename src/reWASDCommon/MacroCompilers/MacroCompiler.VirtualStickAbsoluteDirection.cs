/*
 * Builds byte-coded macro programs that drive a virtual gamepad's stick axes and triggers. Small
 * lookup switches map a direction value to the command byte, sign and trigger index that the
 * compilers embed. CompileVirtualGamepadStickAbsoluteDirection emits one write of a fixed value to
 * an axis. The two template methods wrap such writes in programs that hold a check block per valid
 * mask condition and end with a backward jump whose offset comes from the total size of everything
 * before it. ResetVirtualStickAxis and CompileResetVirtualStick build blocks for all four stick
 * axes. Each method collects a List<byte[]> that SelectMany flattens in insertion order, so block
 * order is emitted order, and multi-byte operands are written low byte first.
 */
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// Returns true for the up and right directions of either stick and false for everything
        /// else, including down, left, both triggers and any other enum value. The template
        /// method's isRight test selects the same four values.
        /// </summary>
        public static bool IsVirtualStickCommandPositive(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return true;
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Maps a stick direction to one representative of the other axis on the same stick. A
        /// vertical direction yields that stick's Right and a horizontal one yields its Up, so
        /// LeftStickDown gives LeftStickRight. Triggers and any other value give Invalid.
        /// </summary>
        private static VirtualGlobalAnalogButtonEnum StickGetSecondAxisButton(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton)
        {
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
                    {
                        return VirtualGlobalAnalogButtonEnum.Invalid;
                    }
            }
        }

        /// <summary>
        /// Picks the stick or trigger read command for a direction. triggerIndex stays 0 for sticks
        /// and becomes 1 for the left trigger or 2 for the right. Unmatched values return m_ret
        /// with triggerIndex 0.
        /// </summary>
        private static REWASD_MACRO_COMMAND StickGetAxisCommand(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, out int triggerIndex)
        {
            triggerIndex = 0;
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return REWASD_MACRO_COMMAND.m_get_left_stick;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return REWASD_MACRO_COMMAND.m_get_right_stick;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    {
                        triggerIndex = 1;
                        return REWASD_MACRO_COMMAND.m_get_trigger;
                    }
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    {
                        triggerIndex = 2;
                        return REWASD_MACRO_COMMAND.m_get_trigger;
                    }
                default:
                    {
                        return REWASD_MACRO_COMMAND.m_ret;
                    }
            }
        }

        /// <summary>
        /// Gives the axis command byte that the compilers below emit and also pass to
        /// GetOutputVirtualGamepadBitmask. Both directions of one axis share a byte, so LeftStickUp
        /// and LeftStickDown both give 131. Both triggers give 128 and differ only in triggerIndex,
        /// 1 or 2. Any other value gives 0 with triggerIndex 0. ResetVirtualStickAxis uses the same
        /// four stick values, 0x82 to 0x85.
        /// </summary>
        private static byte GetVirtualStickAbsoluteCommand(VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton, out int triggerIndex)
        {
            triggerIndex = 0;
            switch (virtualGlobalAnalogButton)
            {
                case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    return 131;
                case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    return 130;
                case VirtualGlobalAnalogButtonEnum.RightStickUp:
                case VirtualGlobalAnalogButtonEnum.RightStickDown:
                    return 133;
                case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                case VirtualGlobalAnalogButtonEnum.RightStickRight:
                    return 132;
                case VirtualGlobalAnalogButtonEnum.LeftTrigger:
                    {
                        triggerIndex = 1;
                        return 128;
                    }
                case VirtualGlobalAnalogButtonEnum.RightTrigger:
                    {
                        triggerIndex = 2;
                        return 128;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Concatenates four fixed 21-byte blocks, one per stick axis, then a 3-byte block and,
        /// when resetRelative is true, the relative-direction reset for 0xFF. Each axis block
        /// repeats its own variable byte (0x2C to 0x2F) in several places and ends with the output
        /// bitmask of its axis command, low byte first. The result length is therefore 87 bytes
        /// plus the relative-reset block when that is included.
        /// </summary>
        public static byte[] ResetVirtualStickAxis(ConfigDataAnalyzer configDataAnalyzer, bool resetRelative = true)
        {
            List<byte[]> bytesList = new();

            // The bitmask is looked up twice, with % 256 for the low byte and / 256 for the high
            // byte.
            byte[] zeroStickLeftX = new byte[]
            {
                    0xAE, 0x2C, 0x00, 0x00, 0x0F, 0x00, 0x96, 0x2C, // W 44 0 0 15 0 R 44 0 0
                    0x00, 0x00, 0xC8, 0x12, 0x6E, 0x08, 0xB7, 0x2C, // 0 0 200 18 n 8 w 44 n
                    0x6E, 0x83, (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x83) % 256), (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x83) / 256), 0x2C
            };
            bytesList.Add(zeroStickLeftX);

            byte[] zeroStickLeftY = new byte[]
            {
                    0xAE, 0x2D, 0x00, 0x00, 0x0F, 0x00, 0x96, 0x2D, // W - 0 0 15 0 R - 0 0
                    0x00, 0x00, 0xC8, 0x11, 0x69, 0x08, 0xB7, 0x2D, // 0 0 200 17 i 8 w - i
                    0x69, 0x82, (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x82) % 256), (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x82) / 256), 0x2D
            };

            bytesList.Add(zeroStickLeftY);

            byte[] zeroStickRightX = new byte[]
            {
                    0xAE, 0x2E, 0x00, 0x00, 0x0F, 0x00, 0x96, 0x2E, // W . 0 0 15 0 R . 0 0
                    0x00, 0x00, 0xC8, 0x14, 0x78, 0x08, 0xB7, 0x2E, // 0 0 200 20 x 8 w . x
                    0x78, 0x85, (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x85) % 256), (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x85) / 256), 0x2E
            };

            bytesList.Add(zeroStickRightX);

            byte[] zeroStickRightY = new byte[]
            {
                    0xAE, 0x2F, 0x00, 0x00, 0x0F, 0x00, 0x96, 0x2F,
                    0x00, 0x00, 0xC8, 0x13, 0x73, 0x08, 0xB7, 0x2F,
                    0x73, 0x84, (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x84) % 256), (byte) (configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (0x84) / 256), 0x2F
            };

            bytesList.Add(zeroStickRightY);

            // The same 0x14 opcode that the templates emit with a timer period is used here with a
            // fixed operand of 1.
            byte[] absoluteDirections = new byte[]
            {
                    0x14, 0x01,
                    0x00
            };

            bytesList.Add(absoluteDirections);

            if (resetRelative)
            {
                // Reset relative direction
                bytesList.Add(ResetVirtualGamepadStickRelativeDirection(0xFF));
            }

            // Flattening in insertion order keeps the axis blocks in the order X-left, Y-left,
            // X-right, Y-right, followed by the trailing blocks.
            byte[] t = bytesList.SelectMany(x => x).ToArray();

            return t;
        }

        /// <summary>
        /// Returns a new 4-byte array on each call, so callers may concatenate or change it without
        /// affecting other calls.
        /// </summary>
        public static byte[] ResetVirtualStickToggle()
        {
            byte[] bytes = new byte[]
            {
                0x96, 0x30,         // ReadVar "g_virtualStickToggle"
                0x00, 0x00
            };

            return bytes;
        }

        /// <summary>
        /// Emits a 6-byte header followed by a body made of the toggle block (4 bytes), the full
        /// axis reset including the relative reset (resetRelative keeps its default), and a 5-byte
        /// block. Header bytes 4 and 5 hold the body length, so no bytes may be added to the body
        /// after that length is computed.
        /// </summary>
        public static byte[] CompileResetVirtualStick(ConfigDataAnalyzer configDataAnalyzer, byte variable)
        {
            List<byte[]> bytesList = new();

            // Макрокоманда для очистки виртуального стика с проверкой
            byte[] virtualStickCheck = new byte[]
            {
                    0xAE, variable, 0x00, 0x00, 
                    0x00, 0x00, // Размер выражения — вычислим ниже
            };

            // g_virtualStickToggle - флаг, который определяет нужна ли очистка
            // 0 - очистка не нужна, 1 - очистка нужна

            // REG( g_virtualStickToggle )
            byte[] va = ResetVirtualStickToggle();

            // RESET(L, R)
            byte[] vb = ResetVirtualStickAxis(configDataAnalyzer);

            // REG( g_virtualStickToggle ) = 0
            byte[] vc = new byte[]
            {
                0x96, variable,         // ReadVar - Load virtualGamepadStickToggle в стек
                0x00, 0x00,
                0x00
            };

            // Calculate and fill index in virtualStickCheck
            int listSize = va.Length + vb.Length + vc.Length;

            // Splits the body length into low and high bytes. A length of 300 gives 0x2C and 0x01.
            // Lengths above 65535 would lose their upper bits.
            byte arrayByteCntA = (byte)(listSize & 0x00FF);
            byte arrayByteCntB = (byte)((listSize >> 8) & 0x00FF);

            virtualStickCheck[4] = arrayByteCntA;
            virtualStickCheck[5] = arrayByteCntB;

            // The header goes into the list before the body blocks, so the length field comes
            // before the bytes it counts.
            bytesList.Add(virtualStickCheck);

            // goto g_virtualStickToggle == 0 ? (RESET(L, R) GOTO END): (REG( g_virtualStickToggle ) = 0 GOTO ARGUMENT)
            bytesList.Add(va);
            bytesList.Add(vb);
            bytesList.Add(vc);

            byte[] t = bytesList.SelectMany(x => x).ToArray();

            return t;
        }

        /// <summary>
        /// Returns null when validation is on and IsVirtualStickDirection rejects the type. With
        /// skipValidation set, any value is compiled, Invalid included, which the templates use to
        /// measure block length. The output is a 15-byte write block, then a 5-byte trigger tail or
        /// 4-byte stick tail, then a 4-byte flag write.
        /// </summary>
        public static byte[] CompileVirtualGamepadStickAbsoluteDirection(ConfigDataAnalyzer configDataAnalyzer,
            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType, int stickDirectionValue, bool skipValidation = false)
        {
            if (!skipValidation && !IsVirtualStickDirection(virtualGlobalAnalogButtonType))
            {
                return null;
            }

            // Validate stick input
            if (stickDirectionValue > short.MaxValue)
            {
                // Clamps into the 16-bit signed range: 40000 becomes 32767 and -40000 becomes
                // -32768.
                stickDirectionValue = short.MaxValue;
            }
            else if (stickDirectionValue < short.MinValue)
            {
                stickDirectionValue = short.MinValue;
            }

            // Zero counts as positive here. The flag byte written later is 1 only for a non-zero
            // value.
            bool positiveValue = stickDirectionValue >= 0;

            byte newStickDirectionValue = 0;

            if (stickDirectionValue != 0)
            {
                newStickDirectionValue = 1;
            }

            // The value is still an int, so -32768 becomes 32768 without overflow. The sign
            // travels separately through positiveValue.
            stickDirectionValue = Math.Abs(stickDirectionValue);

            byte stickValVarIndex = GetVirtualStickVar(virtualGlobalAnalogButtonType);
            byte axisVarIndex = GetVirtualStickAxisVar(virtualGlobalAnalogButtonType);
            byte absAxisIndex = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButtonType, out int triggerIndex);

            byte varIndexGlobal = GetVarGlobalVirtualStickRelativeAxis(
                virtualGlobalAnalogButtonType);
            byte varIndexLocal = GetVarLocalVirtualStickRelativeAxis(
                virtualGlobalAnalogButtonType);

            // Writes the magnitude as four little-endian bytes. 1000 gives E8 03 00 00, and 32768
            // gives 00 80 00 00.
            byte byte1VirtualStickValue = (byte)(stickDirectionValue & 0xFF);
            byte byte2VirtualStickValue = (byte)((stickDirectionValue >> 8) & 0xFF);
            byte byte3VirtualStickValue = (byte)((stickDirectionValue >> 16) & 0xFF);
            byte byte4VirtualStickValue = (byte)((stickDirectionValue >> 24) & 0xFF);

            // Offsets 6 and 7 of this first block hold 0xC0 and stickValVarIndex. The positive
            // branch at the end overwrites exactly those two bytes.
            List<byte[]> remappingBytesList = new()
            {
                new byte[]
                {
                    // W NS S _ cG_ 00 0 0 R NS 200 cG_ IW L8 cG_ NS

                    0x97, stickValVarIndex,
                    byte1VirtualStickValue, byte2VirtualStickValue,
                    byte3VirtualStickValue, byte4VirtualStickValue,
                    0xC0, stickValVarIndex,
                    0xC8, varIndexGlobal, varIndexLocal, 0x08,
                    0xB7, stickValVarIndex, varIndexLocal,
                }
            };

            // Trigger tails carry one extra byte, triggerIndex - 1, which is 0 for the left
            // trigger and 1 for the right. This makes the whole result one byte longer than for a
            // stick.
            if (IsTriggerCommand(absAxisIndex))
            {
                remappingBytesList.Add(new byte[]
                {
                    // O 19 mph n 18 CS

                    absAxisIndex,

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) % 256),

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) / 256),

                    stickValVarIndex,
                    (byte)(triggerIndex - 1),
                });
            }
            else
            {
                remappingBytesList.Add(new byte[]
                {
                    // 83 x mph n CS
                    // 84 y mph n CS

                    absAxisIndex,

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) % 256),

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) / 256),

                    stickValVarIndex
                });
            }

            // Writes newStickDirectionValue into the axis variable: 1 for any non-zero value, 0
            // for zero.
            remappingBytesList.Add(new byte[]
            {
                // j x a _

                0x96, axisVarIndex,
                newStickDirectionValue,
                0x00
            });

            byte[] remappingBytes = remappingBytesList.SelectMany(x => x).ToArray();

            // For zero or positive values, the 0xC0 and stickValVarIndex pair at offsets 6 and 7
            // is replaced by 0xFF 0xFF. Negative values keep the pair. So +1000 and -1000 compile
            // to the same bytes except at those two offsets.
            if (positiveValue)
            {
                remappingBytes[6] = 0xFF;
                remappingBytes[7] = 0xFF;
            }

            return remappingBytes;
        }

        /// <summary>
        /// Builds a looping program for a held virtual-stick direction. It writes speed and
        /// acceleration variables once, then emits the loop body: deflection update, clamping
        /// against the max-deflection table, the axis write, per-mask-condition checks and a timer
        /// wait. A backward jump returns to loopStartOffset, so the speed setup runs only once.
        /// </summary>
        public static byte[] VirtualGamepadStickAnalogDirectionTemplateWithMask(ConfigDataAnalyzer configDataAnalyzer,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList,
            MaxDeflectionData maxDeflectionData, 
            VirtualStickSettings virtualStickSettings, 
            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButton,
            bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            List<byte[]> bytesList = new();

            // Defaults used when virtualStickSettings is null or the button is not a stick
            // direction, for example a trigger.
            uint deflectionSpeed = 7000;
            uint initDeflectionSpeed = 8;
            uint accelearation = 1;

            // Horizontal directions take the X settings and vertical ones take the Y-suffixed
            // settings. Note that deflectionSpeed receives InitialDeflection and
            // initDeflectionSpeed receives InitialSpeed.
            if (virtualStickSettings != null)
            {
                switch (virtualGlobalAnalogButton)
                {
                    case VirtualGlobalAnalogButtonEnum.LeftStickLeft:
                    case VirtualGlobalAnalogButtonEnum.LeftStickRight:
                    case VirtualGlobalAnalogButtonEnum.RightStickLeft:
                    case VirtualGlobalAnalogButtonEnum.RightStickRight:
                        deflectionSpeed = virtualStickSettings.InitialDeflection;
                        initDeflectionSpeed = virtualStickSettings.InitialSpeed;
                        accelearation = virtualStickSettings.Acceleration;
                        break;
                    case VirtualGlobalAnalogButtonEnum.LeftStickUp:
                    case VirtualGlobalAnalogButtonEnum.LeftStickDown:
                    case VirtualGlobalAnalogButtonEnum.RightStickUp:
                    case VirtualGlobalAnalogButtonEnum.RightStickDown:
                        deflectionSpeed = virtualStickSettings.InitialDeflectionY;
                        initDeflectionSpeed = virtualStickSettings.InitialSpeedY;
                        accelearation = virtualStickSettings.AccelerationY;
                        break;
                }
            }

            // True for up and right on either stick. Every other value, triggers and Invalid
            // included, counts as not right and gets the extra 2-byte block further down.
            bool isRight = virtualGlobalAnalogButton is VirtualGlobalAnalogButtonEnum.LeftStickUp or
                VirtualGlobalAnalogButtonEnum.LeftStickRight or VirtualGlobalAnalogButtonEnum.RightStickUp 
                or VirtualGlobalAnalogButtonEnum.RightStickRight;

            bool isLeftStick = virtualGlobalAnalogButton is VirtualGlobalAnalogButtonEnum.LeftStickUp or 
                VirtualGlobalAnalogButtonEnum.LeftStickDown or VirtualGlobalAnalogButtonEnum.LeftStickLeft 
                or VirtualGlobalAnalogButtonEnum.LeftStickRight;

            byte stickValVarIndex = GetVirtualStickVar(virtualGlobalAnalogButton);
            byte axisVarIndex = GetVirtualStickAxisVar(virtualGlobalAnalogButton);
            byte absAxisIndex = GetVirtualStickAbsoluteCommand(virtualGlobalAnalogButton, out int triggerIndex);

            byte varIndexGlobal = GetVarGlobalVirtualStickRelativeAxis(
                virtualGlobalAnalogButton);
            byte varIndexLocal = GetVarLocalVirtualStickRelativeAxis(
                virtualGlobalAnalogButton);

            // initDeflectionSpeed and acceleration are cast to one byte each, so values above 255
            // wrap (300 becomes 44). The block is 10 bytes long.
            byte[] updateSlowIndicesBytes = new byte[]
            {
                // j virtualStickAccelerationSpeed InitDeflectionSpeed
                // j virtualStickAccelDeflectionSpeed DeflectionSpeed

                0x96, /* ReadVar */ 158, /* VirtualStickAccelerationSpeed Var ID */ (byte)initDeflectionSpeed, 0x00,

                0x96, /* ReadVar */ 159, /* VirtualStickAccelDeflectionSpeed Var ID */
                (byte)accelearation, 0x00,

                // dup
                0x17, 160
            };

            bytesList.Add(updateSlowIndicesBytes);

            // Equals 10, the length of the setup block. The final jump targets this offset, so the
            // loop restarts with the dupFlg block.
            int loopStartOffset = updateSlowIndicesBytes.Length;

            byte[] dupFlg = new byte[]
            {
                // Cycle collapsing
                //  j JouckAccelDefSpeed shrink jouckAccelerationSpeed jlst i

                0x17 /* dup */, 157 /* Index */,
                   
                0xB8 /* shrink */, 157 /* Index */, 0xA0, /* jlst */
            };

            bytesList.Add(dupFlg);

            // deflectionSpeed is stored low byte first: the default 7000 (0x1B58) becomes 0x58,
            // 0x1B. Values above 65535 lose their upper bits.
            byte[] deflectionSpeedBytes = new byte[]
            {
                0xB6, stickValVarIndex, 157,
                0xAE, 159, 0x00, 0x00, 0x03, 0x00,
                0xB9, stickValVarIndex, 159,
                0xB9, stickValVarIndex, 158,
                0x9C, stickValVarIndex, 0x20, 0x00,
                0x98, stickValVarIndex,
                        (byte)(deflectionSpeed % 256), (byte)(deflectionSpeed / 256)
            };

            bytesList.Add(deflectionSpeedBytes);

            // Defletion adapt based on x and y

            List<byte[]> deflectionList = new();

            ushort dynamicDeflection;

            // The loop bound comes from the left-stick list even for a right stick.
            // VirtualRightStickMaxDeflection must therefore have at least as many entries as the
            // left list, or indexing it throws.
            for (short index = 0; index < maxDeflectionData.VirtualLeftStickMaxDeflection.Count; ++index)
            {
                dynamicDeflection = isLeftStick ? 
                    maxDeflectionData.VirtualLeftStickMaxDeflection[index] :
                    maxDeflectionData.VirtualRightStickMaxDeflection[index];

                // Each entry is 18 bytes and carries the loop index as a byte, so only the first
                // 256 indices are distinct. The compared operand is dynamicDeflection + 1 and the
                // stored one is dynamicDeflection: 30000 gives 0x31 0x75 for the comparison and
                // 0x30 0x75 for the store.
                deflectionList.Add(new byte[]
                {
                    // 20 0 i BD
                    // W Crr > A
                        // 33 ctG_ ds > ctG_ ds ws AD
                        // j ctG_ ds
                    // jmp 0 i

                    0xD1, 0x01, (byte)index, 0x0D, 0x00,
                    0xAA, 
                            stickValVarIndex, // Index
                            (byte)((dynamicDeflection + 1) % 256), (byte)((dynamicDeflection + 1) / 256),
                    0x03, 0x00, 0x06, 0x04, 0x00,
                    0x96, stickValVarIndex,
                            (byte)(dynamicDeflection % 256), (byte)(dynamicDeflection / 256),
                });
            }

            bytesList.Add(deflectionList.SelectMany(x => x).ToArray());

            // dup relative speed
            if (!isRight)
            {
                // This is the same 0xC0 and stickValVarIndex pair that
                // CompileVirtualGamepadStickAbsoluteDirection keeps only for negative values.
                byte[] dupNeg = new byte[]
                {
                    0xC0,
                    stickValVarIndex,
                };

                bytesList.Add(dupNeg);
            }

            // Same 7-byte prefix as the second half of the first block in
            // CompileVirtualGamepadStickAbsoluteDirection, but without the leading value write.
            List<byte[]> remappingBytesList = new()
            {
                new byte[]
                {
                    // 20 g_virtualStickGamepadVar 0 g_virtualStickAbsoluteVar 8 RG_ g_virtualStickTemporaryVar
                    0xC8, varIndexGlobal, varIndexLocal, 0x08,
                    0xB7, stickValVarIndex, varIndexLocal,
                }
            };

            if (IsTriggerCommand(absAxisIndex))
            {
                remappingBytesList.Add(new byte[]
                {
                    // O 19 mph n 18 CS

                    absAxisIndex,

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) % 256),

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) / 256),

                    stickValVarIndex,
                    (byte)(triggerIndex - 1),
                });
            }
            else
            {
                remappingBytesList.Add(new byte[]
                {
                    // 67 x mph n
                    // 68 y mph n 

                    absAxisIndex,

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) % 256),

                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask
                    (absAxisIndex) / 256),

                    stickValVarIndex
                });
            }

            // Unlike the absolute compiler, the axis flag is always written as 1 here.
            remappingBytesList.Add(new byte[]
            {
                // j x a _

                0x96, axisVarIndex,
                    0x01,
                    0x00
            });

            bytesList.Add(remappingBytesList.SelectMany(x => x).ToArray());

            // Check if there are any conditions for the mask
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(
                    maskItemConditions, 
                    controllerTypeList, 
                    controllerBitmaskList))
            {
                // Indexes controllerBitmaskList and controllerTypeList in step with
                // maskItemConditions. It is incremented on both the skip path and the emit path,
                // so list positions stay aligned.
                short counter = 0;

                // Iterate through the mask item conditions manually
                foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                {
                    int compiledIndex = -1;
                    // Defaults to the condition's controller bitmask. Global virtual buttons
                    // override it with 0 below.
                    int compiledDeviceIndex = controllerBitmaskList[counter];

                    // Determine the compiled index and device index based on the mask item condition type
                    if (maskItemCondition.ControllerFamily.IsGamepad() &&
                        IsGamepadButtonValid(maskItemCondition.GamepadButton,
                                controllerTypeList[counter], maskItemCondition.IsTiltMode))
                    {
                        // For a global virtual button, the button's global index is used and the
                        // device index is forced to 0.
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            compiledIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            compiledDeviceIndex = 0;
                        }
                        else
                        {
                            // The byte cast keeps the button index in 0 to 255, so only a
                            // condition that matches neither branch leaves compiledIndex at -1.
                            compiledIndex = (byte)GetGamepadButtonIndex(
                                maskItemCondition.GamepadButton, controllerTypeList[counter], 
                                maskItemCondition.IsTiltMode);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() &&
                        KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            compiledIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            compiledDeviceIndex = 0;
                        }
                        else
                        {
                            // Mouse conditions use the mouse service button and keys use the
                            // scan-code index. Both are reduced by one before the byte cast.
                            compiledIndex = (byte)((maskItemCondition.KeyScanCode.IsMouse ?
                                (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) :
                                    (ushort)KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                        }
                    }

                    // Check conditions for mask item
                    if (compiledIndex == -1)
                    {
                        // IN CASE WHEN OUTPUT TARGET IS INVALID: CONTINUE
                        counter++;
                        // Skipped conditions emit nothing at all, not even the shift check or the
                        // trailing 0x00.
                        continue;
                    }

                    // The 8-byte shift check is emitted only when breakOnShiftChange is set and
                    // modeIndex is 1 to 19. 0 or 20 and above emit nothing.
                    if (breakOnShiftChange && modeIndex >= 1 && modeIndex <= 19)
                    {
                        byte[] scriptWhenIsShift = new byte[]
                        {
                            0xD0, 0x01, modeIndex, 0x03, 0x00, 0x06, 0x07, 0x00,
                        };

                        bytesList.Add(scriptWhenIsShift);
                    }

                    // The skip distance is the length of a probe compile with Invalid plus 3 plus
                    // 1. The 3 and 1 match in size the three bytes after the offset in
                    // gamepadCheck and the single 0x00 appended after the reset block.
                    int jumpToNextAxis = CompileVirtualGamepadStickAbsoluteDirection(
                        configDataAnalyzer, VirtualGlobalAnalogButtonEnum.Invalid, 0, true).Length + 3 + 1;

                    byte jumpToNextAxisA = (byte)(jumpToNextAxis & 0x00FF);
                    byte jumpToNextAxisB = (byte)((jumpToNextAxis >> 8) & 0x00FF);

                    // A 10-byte check: opcode, device index low and high, button index low and
                    // high, skip offset low and high, then three fixed bytes.
                    byte[] gamepadCheck = new byte[]
                    {
                        // j 0 b  0 rea-q
                        0x1E, (byte)(compiledDeviceIndex % 256), (byte)(compiledDeviceIndex / 256),
                        (byte)(compiledIndex % 256), (byte)(compiledIndex / 256),
                        jumpToNextAxisA, jumpToNextAxisB,
                        0x14, 0x14, 0x00,
                    };

                    counter++;

                    bytesList.Add(gamepadCheck);

                    // Clear Offsets
                    byte[] reset = CompileVirtualGamepadStickAbsoluteDirection(
                        configDataAnalyzer, virtualGlobalAnalogButton, 0, false);

                    // When validation rejects the direction, no reset block is added but the
                    // trailing 0x00 still is, so the block is shorter than the skip distance
                    // assumed above.
                    if (reset != null)
                    {
                        bytesList.Add(reset);
                    }

                    // A single 0x00 closes each condition block and is counted by the + 1 in
                    // jumpToNextAxis.
                    bytesList.Add(new byte[1] { 0x00 });
                }
            }

            // Timer-period block using the configured performance setting, placed after all mask
            // blocks and before the jump.
            byte[] resLSD = new byte[]
            {
                // 20 g_virtualStick_SV a 0
                0x14, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0
            };

            bytesList.Add(resLSD);

            // Totals every block added so far, setup block included. The jump itself is not in the
            // list yet, which is why 3 is added below.
            int sizeOfBytesList = XBUtils.GetListRangeElementsTotalSize(ref bytesList, 0, bytesList.Count);

            // Measures back from the end of the 3-byte jump to loopStartOffset. If 100 bytes
            // precede the jump, jumpAddr = 10 - 103 = -93, emitted as 0xA3, 0xFF in two's
            // complement.
            int jumpAddr = (loopStartOffset - (sizeOfBytesList + 3));

            byte jumpLAddr = (byte)(jumpAddr & 0x00FF);
            byte jumpHAddr = (byte)((jumpAddr >> 8) & 0x00FF);


            // Must stay last. Any block added after it would change neither the computed offset
            // nor what the jump targets, and would never run.
            byte[] jumpBack = new byte[]
            {
                0x06, jumpLAddr, jumpHAddr
            };

            bytesList.Add(jumpBack);

            byte[] t = bytesList.SelectMany(x => x).ToArray();

            return t;
        }




        /// <summary>
        /// Builds a looping program that writes one fixed stick value. The absolute write comes
        /// first, then a timer-period block, the per-mask-condition checks, a second timer-period
        /// block and a jump back to offset 0. Returns null when the direction is rejected by
        /// validation.
        /// </summary>
        public static byte[] VirtualGamepadStickDirectionTemplateWithMask(ConfigDataAnalyzer configDataAnalyzer,
            ref List<MaskItemConditionCompiler> maskItemConditions,
            ref List<ControllerTypeEnum> controllerTypeList,
            ref List<int> controllerBitmaskList,
            VirtualGlobalAnalogButtonEnum virtualGlobalAnalogButtonType,int stickValue,
            bool breakOnShiftChange = false, byte modeIndex = 0)
        {
            // The same array is added twice, before and after the mask blocks, so both copies
            // carry the same timer period.
            byte[] resRSD = new byte[]
            {
                // 14 ar 0 a
                0x14, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0
            };

            List<byte[]> bytesList = new();

            // Validate stick input
            if (stickValue > short.MaxValue)
            {
                stickValue = short.MaxValue;
            }
            else if (stickValue < short.MinValue)
            {
                stickValue = short.MinValue;
            }

            // The clamp above already brings the value into range. The compiler clamps again and
            // splits off the sign.
            byte[] t1 = CompileVirtualGamepadStickAbsoluteDirection(
                configDataAnalyzer, virtualGlobalAnalogButtonType, stickValue);

            // Null here means IsVirtualStickDirection rejected the type. No partial program is
            // returned.
            if (t1 == null)
            {
                return null;
            }

            // The write and its timer block sit at offset 0, so every jump back repeats the write.
            bytesList.Add(t1);
            bytesList.Add(resRSD);

            // Check if there are any conditions for the mask
            if (maskItemConditions.Count > 0 && XBUtils.IsMaskItemConditionsValid(
                    maskItemConditions,
                    controllerTypeList,
                    controllerBitmaskList))
            {
                short counter = 0;

                // Iterate through the mask item conditions manually
                foreach (MaskItemConditionCompiler maskItemCondition in maskItemConditions)
                {
                    int compiledIndex = -1;
                    int compiledDeviceIndex = controllerBitmaskList[counter];

                    // Determine the compiled index and device index based on the mask item condition type
                    if (maskItemCondition.ControllerFamily.IsGamepad() &&
                        IsGamepadButtonValid(maskItemCondition.GamepadButton,
                                controllerTypeList[counter], maskItemCondition.IsTiltMode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            compiledIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            compiledDeviceIndex = 0;
                        }
                        else
                        {
                            compiledIndex = (byte)GetGamepadButtonIndex(
                                maskItemCondition.GamepadButton, controllerTypeList[counter],
                                maskItemCondition.IsTiltMode);
                        }
                    }
                    else if (maskItemCondition.ControllerFamily.IsKeyboardOrMouse() &&
                        KeyScanCodeV2.IsPeripheralValid(maskItemCondition.KeyScanCode))
                    {
                        if (maskItemCondition.VirtualGlobalButton.IsGlobal)
                        {
                            compiledIndex = (int)maskItemCondition.VirtualGlobalButton.GetVirtualGlobalButtonIndex();
                            compiledDeviceIndex = 0;
                        }
                        else
                        {
                            compiledIndex = (byte)((maskItemCondition.KeyScanCode.IsMouse ?
                                (ushort)KeyScanCodeV2.GetMouseServiceButton(maskItemCondition.KeyScanCode) :
                                    (ushort)KeyScanCodeV2.GetIndex(maskItemCondition.KeyScanCode)) - 1);
                        }
                    }

                    // Check conditions for mask item
                    if (compiledIndex == -1)
                    {
                        // IN CASE WHEN OUTPUT TARGET IS INVALID: CONTINUE
                        counter++;
                        continue;
                    }

                    if (breakOnShiftChange && modeIndex >= 1 && modeIndex <= 19)
                    {
                        byte[] scriptWhenIsShift = new byte[]
                        {
                            0xD0, 0x01, modeIndex, 0x03, 0x00, 0x06, 0x07, 0x00,
                        };

                        bytesList.Add(scriptWhenIsShift);
                    }

                    // Same skip-distance rule as in the absolute template: probe length plus the
                    // three check bytes plus the closing 0x00.
                    int jumpToNextAxis = CompileVirtualGamepadStickAbsoluteDirection(
                        configDataAnalyzer, VirtualGlobalAnalogButtonEnum.Invalid, 0, true).Length + 3 + 1;

                    byte jumpToNextAxisA = (byte)(jumpToNextAxis & 0x00FF);
                    byte jumpToNextAxisB = (byte)((jumpToNextAxis >> 8) & 0x00FF);

                    byte[] gamepadCheck = new byte[]
                    {
                        // j 0 b  0 rea-q
                        0x1E, (byte)(compiledDeviceIndex % 256), (byte)(compiledDeviceIndex / 256),
                        (byte)(compiledIndex % 256), (byte)(compiledIndex / 256),
                        jumpToNextAxisA, jumpToNextAxisB,
                        0x14, 0x14, 0x00,
                    };

                    counter++;

                    bytesList.Add(gamepadCheck);

                    // Clear Offsets
                    byte[] reset = CompileVirtualGamepadStickAbsoluteDirection(
                        configDataAnalyzer, virtualGlobalAnalogButtonType, 0, false);

                    if (reset != null)
                    {
                        bytesList.Add(reset);
                    }

                    bytesList.Add(new byte[1] { 0x00 });
                }
            }

            // Second timer-period block, emitted even when no mask condition produced output.
            bytesList.Add(resRSD);

            int sizeOfBytesList = XBUtils.GetListRangeElementsTotalSize(ref bytesList, 0, bytesList.Count);

            // The jump goes back to offset 0. With 60 bytes before it, jumpAddr = -63, emitted as
            // 0xC1, 0xFF.
            int jumpAddr = (0 - (sizeOfBytesList + 3));

            byte jumpLAddr = (byte)(jumpAddr & 0x00FF);
            byte jumpHAddr = (byte)((jumpAddr >> 8) & 0x00FF);


            byte[] jumpBack = new byte[]
            {
                0x06, jumpLAddr, jumpHAddr
            };

            bytesList.Add(jumpBack);

            byte[] t = bytesList.SelectMany(x => x).ToArray();

            return t;
        }

    }
}
