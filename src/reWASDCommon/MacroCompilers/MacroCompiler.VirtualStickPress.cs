/*
 * Builds the byte programs that drive a virtual stick from a physical stick, touchpad finger or
 * additional stick. Each method collects byte arrays in a list and fills in the length fields once
 * the blocks they describe are final. It then appends a closing 3-byte record that points back to
 * the first byte after the one-time setup, so the per-pass part repeats. VirtualStickPress handles
 * stick, finger and trigger commands. VirtualStickSpringModePress handles only finger commands and
 * adds smoothing and a difference step against the previous finger reading. Both methods return
 * null for a command they do not support.
 */
using BelsaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers {
    public static partial class MacroCompiler {
        /// <summary>
        /// Returns the whole program as one array, or null when the command is not a stick, finger
        /// or trigger command. The program has three parts in order: one-time setup, then the
        /// per-pass body (read input, shape each axis, mix and write to the destination axes,
        /// delay), then a backward offset record. The deflectionPoints list is passed by ref only
        /// to hand it on to InitDeflection.
        /// </summary>
        private static byte[] VirtualStickPress(ConfigDataAnalyzer configDataAnalyzer, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, REWASD_MACRO_COMMAND command, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, byte varVirtualStickDeflection, byte modeIndex = 0, ushort scaleFactorX = 0, ushort scaleFactorY = 0, bool specialMode = false, short rotation = 0, bool additionalStick = false, bool additionalStickNativeMode = false, bool trackballFrictionPresent = false) {
            List<byte[]> list = new List<byte[]>();
            // Rotation is used only when it is nonzero and within -90..90 degrees. A value of -30
            // enables it, while 0 or 120 skips every rotation record.
            bool applyRotation = rotation != 0 && rotation >= -90 && rotation <= 90;
            // The point count is stored in one byte, so a list of 256 points is written as 0.
            byte count = (byte)deflectionPoints.Count;
            // These are the default variable slot numbers, 81 to 90, and every later block refers
            // to them through these locals.
            byte varVirtualResult = 81;
            byte varVirtualRadius = 82;
            byte varVirtualDeflection = 90;
            byte varVirtualX = 83;
            byte varVirtualXPrevValue = 86;
            byte varVirtualXPrevTravelDistance = 85;
            byte varVirtualY = 84;
            byte varVirtualYPrevValue = 88;
            byte varVirtualYPrevTravelDistance = 87;
            byte varVirtualTemp = 89;
            // A deflection variable of 6 switches every slot to the 92–101 range. That range does
            // not overlap the default 81–90.
            if (varVirtualStickDeflection == (byte)6) {
                varVirtualResult = 92;
                varVirtualRadius = 93;
                varVirtualDeflection = 101;
                varVirtualX = 94;
                varVirtualXPrevValue = 97;
                varVirtualXPrevTravelDistance = 96;
                varVirtualY = 95;
                varVirtualYPrevValue = 99;
                varVirtualYPrevTravelDistance = 98;
                varVirtualTemp = 100;
            }
            byte invertXOpcode = 192;
            byte invertXOperand = varVirtualStickDeflection;
            byte invertYOpcode = 192;
            byte invertYOperand = varVirtualStickDeflection;
            // Without inversion both operands become 255. With inversion they are 192 and the
            // deflection variable. invertXOpcode/invertXOperand feed the X block and invertYOpcode/invertYOperand the Y block.
            if (!invertX) {
                invertXOpcode = 255;
                invertXOperand = 255;
            }
            if (!invertY) {
                invertYOpcode = 255;
                invertYOperand = 255;
            }

            // Stick deflection logic X
            byte varGlobalVirtualStickAbsoluteAxisX = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalVirtualStickAbsoluteAxisX = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Stick deflection logic Y
            byte varGlobalVirtualStickAbsoluteAxisY = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);
            byte varLocalVirtualStickAbsoluteAxisY = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            // Steam gyro logic X
            byte varGlobalVirtualStickGyroRelativeAxisX = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Steam gyro logic Y
            byte varGlobalVirtualStickGyroRelativeAxisY = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            // This is set only when all four locked-axis lookups return a nonzero slot. Only then
            // is the skip block before the per-pass body emitted.
            bool sharedVarLocal = false;
            byte varGlobalLockedVirtualRelativeAxisX = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte varGlobalLockedVirtualRelativeAxisY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte varLocalLockedVirtualRelativeAxisX = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualRelativeAxisX);
            byte varLocalLockedVirtualRelativeAxisY = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualRelativeAxisY);
            if (varGlobalLockedVirtualRelativeAxisX != 0 && varLocalLockedVirtualRelativeAxisX != 0 && varGlobalLockedVirtualRelativeAxisY != 0 && varLocalLockedVirtualRelativeAxisY != 0) {
                sharedVarLocal = true;
            }
            // A first point with NewValue 0 and TravelDistance above 4000 replaces the default.
            // For example, TravelDistance 6000 is written later as the bytes 112, 23.
            ushort gyroBoundary = 4000;
            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0 && deflectionPoints[0].TravelDistance > 4000)
                gyroBoundary = deflectionPoints[0].TravelDistance;
            byte[] initFirstPart;
            // These two 4-byte records zero the slots that hold each axis's previous value. They
            // sit before the loop target, so they run once and are not reset on each pass.
            initFirstPart = new byte[8] {
                150, varVirtualXPrevValue, 0, 0,
                150, varVirtualYPrevValue, 0, 0
            };
            // When present, the single byte 5 comes first, ahead of all setup.
            if (trackballFrictionPresent) {
                list.Add(new byte[1] {
                    5
                });
            }
            list.Add(initFirstPart);
            list.Add(InitDeflection(ref deflectionPoints));
            // This is the byte length of the setup emitted so far, meaning the optional byte 5,
            // initFirstPart and the deflection table. It becomes the target of the closing
            // backward offset, so everything added after this point repeats.
            int specialCommandPosition = list.SelectMany(x => x).ToArray().Length;
            // With specialMode, this 11-byte block carrying modeIndex and the timer period sits
            // inside the repeated part. The later mode block is then skipped.
            if (specialMode)
                list.Add(new byte[11] {
                    208, 1, modeIndex, 6, 0,
                    20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0,
                    6, 245, 255
                });
            // This collects the per-pass input read for the chosen command. Its flattened length
            // feeds skipLength.
            List<byte[]> inputInfoCommands = new List<byte[]>();
            switch (command) {
                case REWASD_MACRO_COMMAND.m_get_right_stick:
                case REWASD_MACRO_COMMAND.m_get_left_stick:
                    // The 16-bit controller bitmask is split low byte first. For example, 0x0102
                    // becomes 2, 1.
                    byte[] fix_stick_deflection_left = new byte[5] {
                          (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varVirtualX, varVirtualY
                        };

                    inputInfoCommands.Add(fix_stick_deflection_left);
                    // The extra record that applies the additional stick's axis is added only for
                    // the right stick in native mode.
                    if (command == REWASD_MACRO_COMMAND.m_get_right_stick && additionalStickNativeMode) {
                        inputInfoCommands.Add(ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, varVirtualX, varVirtualY));
                    }
                    if (applyRotation) {
                        // The absolute rotation goes into slot 33 as two bytes, low first. For
                        // example, -30 becomes 30, 0.
                        inputInfoCommands.Add(new byte[8] {
                            150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        // A negative angle adds the 2-byte record on slot 33 before the rotation
                        // is applied to the X/Y slots.
                        if (rotation < (short)0)
                            inputInfoCommands.Add(new byte[2] { 190, 33 });
                        inputInfoCommands.Add(new byte[4] { 227, varVirtualX, varVirtualY, 33 });
                    }
                    // This 11-byte tail ends all three input cases. It derives the deflection and
                    // radius from X/Y and uses count to look up the deflection table.
                    inputInfoCommands.Add(new byte[11] {
                          222, varVirtualX, varVirtualY, varVirtualDeflection,
                          182, varVirtualRadius, varVirtualDeflection,
                          224, varVirtualRadius, count,
                          50
                      });
                    break;
                case REWASD_MACRO_COMMAND.m_get_right_finger:
                case REWASD_MACRO_COMMAND.m_get_left_finger:
                    // On Steam Deck the trackpad goes through the conversion helper, using 2/3 for
                    // the left finger and 5/6 for the right. Other controllers read the finger
                    // directly into the two axis slots plus varVirtualTemp.
                    inputInfoCommands.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, varVirtualX, varVirtualY, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6)
                                                                    : new byte[6] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), varVirtualX, varVirtualY, varVirtualTemp });
                    // After the read, this block uses the temporary slot and applies the per-axis
                    // scale factors, each split into two bytes. For example, scaleFactorX 300
                    // becomes 44, 1.
                    inputInfoCommands.Add(new byte[] {
                                         150, varVirtualTemp, 0, 0,
                                         174, varVirtualX, 0, 0, 3, 0, 6, 4, 0,
                                         152, varVirtualTemp, 1, 0,
                                         174, varVirtualY, 0, 0, 3, 0, 6, 4, 0,
                                         152, varVirtualTemp, 1, 0,
                                         174, varVirtualTemp, 2, 0, 3, 0, 6, 1, 0, 0,

                                         164, varVirtualX, 255, 127,
                                         164, varVirtualY, 255, 127,
                                         190, varVirtualY,

                                         156, varVirtualX, (byte)(scaleFactorX % 256), (byte)(scaleFactorX / 256),
                                         158, varVirtualX, 100, 0,

                                         156, varVirtualY, (byte)(scaleFactorY % 256), (byte)(scaleFactorY / 256),
                                         158, varVirtualY, 100, 0
                                     });
                    if (applyRotation) {
                        inputInfoCommands.Add(new byte[8] {
                            150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        if (rotation < (short)0)
                            inputInfoCommands.Add(new byte[2] { 190, 33 });
                        inputInfoCommands.Add(new byte[4] { 227, varVirtualX, varVirtualY, 33 });
                    }
                    inputInfoCommands.Add(new byte[11] {
                          222, varVirtualX, varVirtualY, varVirtualDeflection,
                          182, varVirtualRadius, varVirtualDeflection,
                          224, varVirtualRadius, count,
                          50
                      });
                    break;
                case REWASD_MACRO_COMMAND.m_get_trigger:
                    // For the trigger command, an input read is added only for an additional stick
                    // outside native mode. Otherwise inputInfoCommands stays empty and the program
                    // is still built without any read.
                    if (additionalStick && !additionalStickNativeMode) {
                        inputInfoCommands.Add(GetSpecialStickAxis(controllerIndexBitmask, varVirtualX, varVirtualY, 0, 1));
                        if (applyRotation) {
                            inputInfoCommands.Add(new byte[8] {
                                150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                                156, 33, 108, 1
                            });
                            if (rotation < (short)0)
                                inputInfoCommands.Add(new byte[2] { 190, 33 });
                            inputInfoCommands.Add(new byte[4] { 227, varVirtualX, varVirtualY, 33 });
                        }
                        inputInfoCommands.Add(new byte[11] {
                              222, varVirtualX, varVirtualY, varVirtualDeflection,
                              182, varVirtualRadius, varVirtualDeflection,
                              224, varVirtualRadius, count,
                              50
                          });
                    }
                    break;
                default:
                    // An unsupported command returns null before anything else is built. The setup
                    // already added to the list is dropped.
                    return (byte[])null;
            }
            // The flattened input bytes are needed both for skipLength and as the first block of
            // the body.
            byte[] inputInfoBytes = inputInfoCommands.SelectMany(x => x).ToArray();
            // The X block works on varVirtualX with invertXOpcode/invertXOperand. The Y block below
            // repeats it on varVirtualY with invertYOpcode/invertYOperand, so any change to one must be made to the other.
            List<byte[]> mainXCommand = new List<byte[]>()
            {
                new byte[14] {
                    182, varVirtualStickDeflection, varVirtualX, invertXOpcode, invertXOperand,
                    182, varVirtualResult, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, varVirtualResult
                },
                new byte[28] {
                    174, varVirtualDeflection, 0, 0, 9, 0,
                    185, varVirtualResult, varVirtualRadius,
                    186, varVirtualResult, varVirtualDeflection,
                    6, 4, 0,
                    150, varVirtualResult, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, varVirtualResult,
                    182, varVirtualX, varVirtualResult
                }
            };
            // Each axis block is 14 + 28 = 42 bytes. The fixed size matters because the same
            // length goes into skipLength.
            byte[] mainXCommandBytes = mainXCommand.SelectMany(x => x).ToArray();
            mainXCommand = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, varVirtualY, invertYOpcode, invertYOperand,
                    182, varVirtualResult, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, varVirtualResult
                },
                new byte[28] {
                    174, varVirtualDeflection, 0, 0, 9, 0,
                    185, varVirtualResult, varVirtualRadius,
                    186, varVirtualResult, varVirtualDeflection,
                    6, 4, 0,
                    150, varVirtualResult, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, varVirtualResult,
                    182, varVirtualY, varVirtualResult
                }
            };
            // The list variable is reused for Y, so the X bytes must be flattened before it is
            // replaced, which happens above.
            byte[] mainYCommandBytes = mainXCommand.SelectMany(x => x).ToArray();
            // This 6-byte header carries gyroBoundary low byte first. Its last two bytes are
            // placeholders for the length of baseRotationSecond, filled in after that block
            // exists.
            byte[] baseRotationFirst = {
                170, varVirtualDeflection,
                (byte)(gyroBoundary % 256),
                (byte)(gyroBoundary / 256),
                0, 0
            };
            // This block is 52 bytes. Its last two bytes are placeholders for the length of
            // baseMixer.
            byte[] baseRotationSecond = {
                182, varVirtualTemp, varVirtualX,
                184, varVirtualTemp, varVirtualXPrevValue,
                191, varVirtualTemp,
                182, varVirtualXPrevTravelDistance, varVirtualTemp,
                182, varVirtualTemp, varVirtualY,
                184, varVirtualTemp, varVirtualYPrevValue,
                191, varVirtualTemp,
                182, varVirtualYPrevTravelDistance, varVirtualTemp,
                150, varVirtualTemp, 0, 0,
                170, varVirtualXPrevTravelDistance, 232, 3, 4, 0,
                152, varVirtualTemp, 1, 0,
                170, varVirtualYPrevTravelDistance, 232, 3, 4, 0,
                152, varVirtualTemp, 1, 0,
                174, varVirtualTemp, 2, 0, 0, 0
            };
            // This block copies X and Y into slots 103/104 and the previous-value slots. It merges
            // the absolute, locked-relative and gyro-relative sources per axis, then writes each
            // axis to its destination with that destination's output gamepad bitmask. Without the
            // patched length it is 60 bytes.
            byte[] baseMixer = {
                182, 103, varVirtualX,
                182, 104, varVirtualY,
                182, varVirtualXPrevValue, varVirtualX,
                182, varLocalVirtualStickAbsoluteAxisX, varVirtualX,
                201, varGlobalVirtualStickAbsoluteAxisX, varLocalVirtualStickAbsoluteAxisX,
                200, varGlobalX, varLocalX, 8,
                183, varVirtualX, varLocalX,
                200, varGlobalVirtualStickGyroRelativeAxisX, 32, 8,
                183, varVirtualX, 32,
                dstStickX, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256u), varVirtualX,
                182, varVirtualYPrevValue, varVirtualY,
                182, varLocalVirtualStickAbsoluteAxisY, varVirtualY,
                201, varGlobalVirtualStickAbsoluteAxisY, varLocalVirtualStickAbsoluteAxisY,
                200, varGlobalY, varLocalY, 8,
                183, varVirtualY, varLocalY,
                200, varGlobalVirtualStickGyroRelativeAxisY, 32, 8,
                183, varVirtualY, 32,
                dstStickY, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256u), varVirtualY
            };
            // Lengths are written low byte first. Here the header gets 52, 0 and
            // baseRotationSecond ends with 60, 0, so baseRotation totals 6 + 52 + 60 = 118 bytes.
            baseRotationFirst[baseRotationFirst.Length - 2] = (byte)(baseRotationSecond.Length % 256);
            baseRotationFirst[baseRotationFirst.Length - 1] = (byte)(baseRotationSecond.Length / 256);
            baseRotationSecond[baseRotationSecond.Length - 2] = (byte)(baseMixer.Length % 256);
            baseRotationSecond[baseRotationSecond.Length - 1] = (byte)(baseMixer.Length / 256);
            byte[] baseRotation = new List<byte[]> { baseRotationFirst,
                                                     baseRotationSecond,
                                                     baseMixer
                                                   }.SelectMany(x => x).ToArray();
            if (sharedVarLocal) {
                // skipLength must equal the total size of the four blocks added right after this
                // block. For a left stick without rotation it is 16 + 42 + 42 + 118 = 218, written
                // as 218, 0.
                int skipLength = inputInfoBytes.Length + mainXCommandBytes.Length + mainYCommandBytes.Length + baseRotation.Length;
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualRelativeAxisX, varLocalLockedVirtualRelativeAxisX, 8));
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualRelativeAxisY, varLocalLockedVirtualRelativeAxisY, 8));
                // This 9-byte record ends with skipLength, so its offset spans exactly the blocks
                // that follow.
                list.Add(new byte[9] {
                    183, varLocalLockedVirtualRelativeAxisX, varLocalLockedVirtualRelativeAxisY,
                    170, varLocalLockedVirtualRelativeAxisX, 1, 0,
                    (byte)(skipLength % 256), (byte)(skipLength / 256)
                });
            }
            // The order here must match the sum in skipLength. Reordering or inserting a block
            // between these four would shift the skip target.
            list.Add(inputInfoBytes);
            list.Add(mainXCommandBytes);
            list.Add(mainYCommandBytes);
            list.Add(baseRotation);
            // The per-pass delay uses the timer period chosen for the configured performance
            // setting, followed by a zero byte.
            byte[] delayCommand = new byte[3] { 20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0 };
            list.Add(delayCommand);
            // The trailing mode block is emitted only without specialMode and for mode indexes 1
            // to 19.
            if (!specialMode && modeIndex >= (byte)1 && modeIndex <= (byte)19) {
                var addPart = new byte[5] {
                    208, 1,
                    modeIndex,
                    0,
                    0
                };
                // This 61-byte block sends each destination axis from the merged sources through
                // the deflection variable. It includes the gyro-relative records, which the spring
                // variant leaves out.
                var specialModeCommand = new byte[] {
                    5,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisX, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisX, varLocalVirtualStickAbsoluteAxisX,
                    200, varGlobalX, varLocalX, 8,
                    183, varVirtualStickDeflection, varLocalX,
                    200, varGlobalVirtualStickGyroRelativeAxisX, 32, 8,
                    183, varVirtualStickDeflection, 32,
                    dstStickX,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256u),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256u),
                    varVirtualStickDeflection,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisY, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisY, varLocalVirtualStickAbsoluteAxisY,
                    200, varGlobalY, varLocalY, 8,
                    183, varVirtualStickDeflection, varLocalY,
                    200, varGlobalVirtualStickGyroRelativeAxisY, 32, 8,
                    183, varVirtualStickDeflection, 32,
                    dstStickY,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256u),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256u),
                    varVirtualStickDeflection,
                    20, 1, 0,
                    0
                };
                // The 5-byte header's last two bytes carry the following block's length, here 61,
                // 0.
                addPart[addPart.Length - 2] = (byte)((specialModeCommand.Length) % 256);
                addPart[addPart.Length - 1] = (byte)((specialModeCommand.Length) / 256);
                list.Add(addPart);
                list.Add(specialModeCommand);
            }
            // This is the total byte size of everything emitted so far. The closing 3-byte
            // record's offset is measured from the end of that record.
            int emittedLength = XBUtils.GetListRangeElementsTotalSize(ref list, 0, list.Count);
            // For example, a target of 20 and 300 emitted bytes give 20 - 303 = -283.
            int jumpBackOffset = specialCommandPosition - (emittedLength + 3);
            // The negative offset is stored as 16-bit two's complement, low byte first. For -283
            // that is 229, 254.
            byte low = (byte)(jumpBackOffset & 0xFF);
            byte high = (byte)(jumpBackOffset >> 8 & 0xFF);
            byte[] item = new byte[3]
            {
                0x6,
                low,
                high
            };
            list.Add(item);
            // The result is the concatenation of every part in the order added. All internal
            // offsets assume this exact layout.
            return list.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// This is the finger-only variant. It reads the finger once before the loop and then, on
        /// each pass, reads it again and works the new reading against the earlier one through two
        /// smoothing records. Rotation is applied in the mixer stage rather than on input. The
        /// layout rules match VirtualStickPress: any other command returns null, lengths are
        /// patched after their blocks are final, and a closing backward offset targets the end of
        /// the setup.
        /// </summary>
        private static byte[] VirtualStickSpringModePress(
            ConfigDataAnalyzer configDataAnalyzer,
            ControllerTypeEnum controllerType,
            ushort controllerIndexBitmask,
            REWASD_MACRO_COMMAND command,
            byte dstStickX,
            byte dstStickY,
            byte varGlobalX,
            byte varLocalX,
            byte varGlobalY,
            byte varLocalY,
            ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            bool invertX,
            bool invertY,
            byte varVirtualStickDeflection,
            byte modeIndex = 0,
            ushort scaleFactorX = 0,
            ushort scaleFactorY = 0,
            short rotation = 0, bool trackballFrictionPresent = false) {
            List<byte[]> list = new List<byte[]>();
            // As in VirtualStickPress, rotation applies only for nonzero angles in -90..90.
            bool applyRotation = rotation != (short)0 && (int)rotation >= -90 && (int)rotation <= 90;
            // This value goes into the two 232 setup records with indices 0 and 1. The per-pass
            // 233 records refer to the same indices 0 and 1.
            byte smoothingPoints = 32;
            byte deflectionPointCount = (byte)deflectionPoints.Count;
            byte varVirtualResult = 81;
            byte varVirtualRadius = 82;
            byte varVirtualDeflection = 90;
            byte varVirtualX = 83;
            byte varVirtualXPrevValue = 86;
            byte varVirtualXPrevTravelDistance = 85;
            byte varVirtualY = 84;
            byte varVirtualYPrevValue = 88;
            byte varVirtualYPrevTravelDistance = 87;
            byte varVirtualTemp = 89;
            // As in VirtualStickPress, a deflection variable of 6 moves every slot from 81–90 to
            // 92–101.
            if (varVirtualStickDeflection == (byte)6) {
                varVirtualResult = 92;
                varVirtualRadius = 93;
                varVirtualDeflection = 101;
                varVirtualX = 94;
                varVirtualXPrevValue = 97;
                varVirtualXPrevTravelDistance = 96;
                varVirtualY = 95;
                varVirtualYPrevValue = 99;
                varVirtualYPrevTravelDistance = 98;
                varVirtualTemp = 100;
            }
            byte invertXOpcode = 192;
            byte invertXOperand = varVirtualStickDeflection;
            byte invertYOpcode = 192;
            byte invertYOperand = varVirtualStickDeflection;
            if (!invertX) {
                invertXOpcode = (byte)byte.MaxValue;
                invertXOperand = (byte)byte.MaxValue;
            }
            if (!invertY) {
                invertYOpcode = (byte)byte.MaxValue;
                invertYOperand = (byte)byte.MaxValue;
            }

            // Stick deflection logic X
            byte varGlobalVirtualStickAbsoluteAxisX = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalVirtualStickAbsoluteAxisX = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Stick deflection logic Y
            byte varGlobalVirtualStickAbsoluteAxisY = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);
            byte varLocalVirtualStickAbsoluteAxisY = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            bool sharedVarLocal = false;
            byte varGlobalLockedVirtualRelativeAxisX = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte varGlobalLockedVirtualRelativeAxisY = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte varLocalLockedVirtualRelativeAxisX = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualRelativeAxisX);
            byte varLocalLockedVirtualRelativeAxisY = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualRelativeAxisY);
            // The skip block is emitted only when all four locked-axis lookups are nonzero.
            if (varGlobalLockedVirtualRelativeAxisX != 0 && varLocalLockedVirtualRelativeAxisX != 0 && varGlobalLockedVirtualRelativeAxisY != 0 && varLocalLockedVirtualRelativeAxisY != 0) {
                sharedVarLocal = true;
            }

            // The gyro boundary defaults to 4000 and is replaced by the first point's
            // TravelDistance when that point has NewValue 0 and a distance above 4000.
            ushort gyroBoundary = 4000;
            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0 && deflectionPoints[0].TravelDistance > 4000)
                gyroBoundary = deflectionPoints[0].TravelDistance;
            // This is 16 bytes: the two smoothing setup records, then the zeroing of the
            // previous-value slots for X and Y.
            byte[] initFirstPart = new byte[16] {
                232, 0, smoothingPoints, 0,
                232, 1, smoothingPoints, 0,
                150, varVirtualXPrevValue, 0, 0,
                150, varVirtualYPrevValue, 0, 0
            };
            // The finger is read once into slots 168/169 before the loop target. The per-pass body
            // compares against those slots.
            if (command == REWASD_MACRO_COMMAND.m_get_right_finger || command == REWASD_MACRO_COMMAND.m_get_left_finger) {
                list.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, (byte)168,
                        (byte)169, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6)
                    : new byte[6] { (byte)command, (byte)((int)controllerIndexBitmask % 256), (byte)((int)controllerIndexBitmask / 256), 168, 169, 89 });
                list.Add(new byte[2] {
                    190, 169
                });
            }
            // When present, the single byte 5 comes after the initial finger read and before the
            // rest of the setup.
            if (trackballFrictionPresent) {
                list.Add(new byte[1] {
                    5
                });
            }
            list.Add(initFirstPart);
            list.Add(InitDeflection(ref deflectionPoints));
            // This is the setup length including the optional pre-read and byte 5, and it is the
            // loop target used by the closing offset.
            int initPartLength = list.SelectMany(x => x).ToArray().Length;
            List<byte[]> gameCommand = new List<byte[]>();
            // Only finger commands build a body. Any other command returns null in the else
            // branch.
            if (command == REWASD_MACRO_COMMAND.m_get_right_finger || command == REWASD_MACRO_COMMAND.m_get_left_finger) {
                gameCommand.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask,
                                                                (byte)165,
                                                                (byte)166,
                                                                (command == REWASD_MACRO_COMMAND.m_get_left_finger)
                                                                    ? (byte)2
                                                                    : (byte)5,
                                                                (command == REWASD_MACRO_COMMAND.m_get_left_finger)
                                                                    ? (byte)3
                                                                    : (byte)6)
                    : new byte[6] {
                        (byte)command,
                        (byte)(controllerIndexBitmask % 256),
                        (byte)(controllerIndexBitmask / 256),
                        165,
                        166,
                        varVirtualTemp
                    });
                // This is the per-pass body. It reads into slots 165/166, combines them with slots
                // 168/169 through 171/172 and the two smoothing records, puts the results into
                // X/Y, scales each axis, and ends with the same deflection lookup tail as
                // VirtualStickPress.
                gameCommand.Add(new byte[] {
                    150, 89, 0, 0,
                    190, 166,
                    183, 89, 165,
                    183, 89, 166,
                    174, 89, 0, 0, 3, 0, 6, 1, 0, 0,
                    182, 171, 165,
                    184, 171, 168,
                    182, 168, 165,
                    233, 0, 171, 171,
                    182, varVirtualX, 171,
                    182, 172, 166,
                    184, 172, 169,
                    182, 169, 166,
                    233, 1, 172, 172,
                    182, varVirtualY, 172,
                    156, varVirtualX, (byte)(scaleFactorX % 256), (byte)(scaleFactorX / 256),
                    156, varVirtualY, (byte)(scaleFactorY % 256), (byte)(scaleFactorY / 256),
                    222, varVirtualX, varVirtualY, varVirtualDeflection,
                    182, varVirtualRadius, varVirtualDeflection,
                    224, varVirtualRadius, deflectionPointCount,
                    50
                });
            }
            else {
                return (byte[])null;
            }
            byte[] gameCommandBytes = gameCommand.SelectMany(x => x).ToArray();
            // The axis shaping is the same 42-byte pair as in VirtualStickPress, built for X and
            // then rebuilt for Y.
            List<byte[]> mainAxisCommand = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, varVirtualX, invertXOpcode, invertXOperand,
                    182, varVirtualResult, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, varVirtualResult
                },
                new byte[28] {
                    174, varVirtualDeflection, 0, 0, 9, 0,
                    185, varVirtualResult, varVirtualRadius,
                    186, varVirtualResult, varVirtualDeflection,
                    6, 4, 0,
                    150, varVirtualResult, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, varVirtualResult,
                    182, varVirtualX, varVirtualResult
                }
            };
            byte[] mainXCommandBytes = mainAxisCommand.SelectMany(x => x).ToArray();
            mainAxisCommand = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, varVirtualY, invertYOpcode, invertYOperand,
                    182, varVirtualResult, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, varVirtualResult
                },
                new byte[28] {
                    174, varVirtualDeflection, 0, 0, 9, 0,
                    185, varVirtualResult, varVirtualRadius,
                    186, varVirtualResult, varVirtualDeflection,
                    6, 4, 0,
                    150, varVirtualResult, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, varVirtualResult,
                    182, varVirtualY, varVirtualResult
                }
            };
            byte[] mainYCommandBytes = mainAxisCommand.SelectMany(x => x).ToArray();
            // This header has the same layout as in VirtualStickPress: gyroBoundary low byte
            // first, then a length placeholder for baseRotationSecond.
            byte[] baseRotationFirst = new byte[6] {
                170, varVirtualDeflection, (byte)((uint)gyroBoundary % 256U), (byte)((uint)gyroBoundary / 256U), 0, 0
            };
            byte[] baseRotationSecond = new byte[] {
                182, varVirtualTemp, varVirtualX,
                184, varVirtualTemp, varVirtualXPrevValue,
                191, varVirtualTemp,
                182, varVirtualXPrevTravelDistance, varVirtualTemp,
                182, varVirtualTemp, varVirtualY,
                184, varVirtualTemp, varVirtualYPrevValue,
                191, varVirtualTemp,
                182, varVirtualYPrevTravelDistance, varVirtualTemp,
                150, varVirtualTemp, 0, 0,
                170, varVirtualXPrevTravelDistance, 232, 3, 4, 0,
                152, varVirtualTemp, 1, 0,
                170, varVirtualYPrevTravelDistance, 232, 3, 4, 0,
                152, varVirtualTemp, 1, 0,
                174, varVirtualTemp, 2, 0, 0, 0
            };
            // This mixer has no gyro-relative records. Without rotation its total is 38 + 8 = 46
            // bytes.
            List<byte[]> baseMixerParts = new List<byte[]>() {
                new byte[] {
                    182, 103, varVirtualX,
                    182, 104, varVirtualY,
                    182, varVirtualXPrevValue, varVirtualX,
                    182, varLocalVirtualStickAbsoluteAxisX, varVirtualX,
                    201, varGlobalVirtualStickAbsoluteAxisX, varLocalVirtualStickAbsoluteAxisX,
                    200, varGlobalX, varLocalX, 8,
                    183, varVirtualX, varLocalX,
                    182, varVirtualYPrevValue, varVirtualY,
                    182, varLocalVirtualStickAbsoluteAxisY, varVirtualY,
                    201, varGlobalVirtualStickAbsoluteAxisY, varLocalVirtualStickAbsoluteAxisY,
                    200, varGlobalY, varLocalY, 8,
                    183, varVirtualY, varLocalY
                }
            };
            // Rotation here uses slot 32 and acts on the merged X/Y just before output. For
            // example, -30 writes 30, 0 and adds the 2-byte negation record.
            if (applyRotation) {
                baseMixerParts.Add(new byte[8] {
                    150, 32, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                    156, 32, 108, 1
                });
                if (rotation < (short)0)
                    baseMixerParts.Add(new byte[2] { 190, 32 });
                baseMixerParts.Add(new byte[4] { 227, varVirtualX, varVirtualY, 32 });
                // With trackball friction, the same rotation is also applied to the copies in
                // slots 103/104.
                if (trackballFrictionPresent)
                    baseMixerParts.Add(new byte[4] { 227, 103, 104, 32 });
            }
            // The destination writes come last, so they send the rotated values.
            baseMixerParts.Add(new byte[8] {
                dstStickX, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256U), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256U), varVirtualX,
                dstStickY, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256U), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256U), varVirtualY
            });
            byte[] baseMixer = baseMixerParts.SelectMany(x => x).ToArray();
            // baseMixer is flattened after the rotation parts are added, so the length written into
            // baseRotationSecond includes them. As in the non-spring variant, each length slot is patched
            // only after its block is final.
            baseRotationFirst[baseRotationFirst.Length - 2] = (byte)(baseRotationSecond.Length % 256);
            baseRotationFirst[baseRotationFirst.Length - 1] = (byte)(baseRotationSecond.Length / 256);
            baseRotationSecond[baseRotationSecond.Length - 2] = (byte)(baseMixer.Length % 256);
            baseRotationSecond[baseRotationSecond.Length - 1] = (byte)(baseMixer.Length / 256);

            byte[] baseRotation = new List<byte[]>() {
                baseRotationFirst,
                baseRotationSecond,
                baseMixer
            }.SelectMany(x => x).ToArray();
            if (sharedVarLocal) {
                // skipLength covers the four blocks added right after the skip record, in the same
                // order as its sum.
                int skipLength = gameCommandBytes.Length + mainXCommandBytes.Length + mainYCommandBytes.Length + baseRotation.Length;
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualRelativeAxisX, varLocalLockedVirtualRelativeAxisX, 8));
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualRelativeAxisY, varLocalLockedVirtualRelativeAxisY, 8));
                list.Add(new byte[9] {
                    183, varLocalLockedVirtualRelativeAxisX, varLocalLockedVirtualRelativeAxisY,
                    170, varLocalLockedVirtualRelativeAxisX, 1, 0,
                    (byte)(skipLength % 256), (byte)(skipLength / 256)
                });
            }
            list.Add(gameCommandBytes);
            list.Add(mainXCommandBytes);
            list.Add(mainYCommandBytes);
            list.Add(baseRotation);
            byte[] delayCommand = new byte[3] {
                20,
                GetVirtualTimerPeriod(configDataAnalyzer.Performance),
                0
            };
            list.Add(delayCommand);
            // Unlike VirtualStickPress there is no specialMode check, so any mode index from 1 to
            // 19 adds this block. It is 47 bytes, and its header gets 47, 0.
            if (modeIndex >= (byte)1 && modeIndex <= (byte)19) {
                var addPart = new byte[5] {
                    208, 1,
                    modeIndex,
                    0,
                    0
                };
                byte[] specialModeCommand = new byte[] {
                    5,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisX, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisX, varLocalVirtualStickAbsoluteAxisX,
                    200, varGlobalX, varLocalX, 8,
                    183, varVirtualStickDeflection, varLocalX,
                    dstStickX,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256U),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256U),
                    varVirtualStickDeflection,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisY, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisY, varLocalVirtualStickAbsoluteAxisY,
                    200, varGlobalY, varLocalY, 8,
                    183, varVirtualStickDeflection, varLocalY,
                    dstStickY,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256U),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256U),
                    varVirtualStickDeflection,
                    20, 1, 0,
                    0
                };

                addPart[addPart.Length - 2] = (byte)((specialModeCommand.Length) % 256);
                addPart[addPart.Length - 1] = (byte)((specialModeCommand.Length) / 256);
                list.Add(addPart);
                list.Add(specialModeCommand);
            }
            int emittedLength = XBUtils.GetListRangeElementsTotalSize(ref list, 0, list.Count);
            // The offset points back to initPartLength, so the initial finger read, smoothing
            // setup and deflection table are not repeated.
            int jumpBackOffset = initPartLength - (emittedLength + 3);
            byte low = (byte)(jumpBackOffset & 0xFF);
            byte high = (byte)(jumpBackOffset >> 8 & 0xFF);
            byte[] item = new byte[3]
            {
                0x6,
                low,
                high
            };
            list.Add(item);
            // All parts are concatenated in the order added, which is the layout every patched
            // length and offset assumes.
            return list.SelectMany(x => x).ToArray();
        }
    }
}
