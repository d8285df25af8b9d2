using BelsaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers {
    public static partial class MacroCompiler {
        /// <summary>
        /// Builds the per-stick macro in a fixed order: optional friction byte, two slot resets,
        /// the deflection table, an optional specialMode block, the input read for the command, the
        /// X-axis and Y-axis deflection blocks, the boundary/rotation/mixer block, a delay, an
        /// optional mode block and a closing 3-byte command. Returns null for any command other
        /// than the two sticks, the two fingers and m_get_trigger.
        /// </summary>
        private static byte[] VirtualStickPress(ConfigDataAnalyzer configDataAnalyzer, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, REWASD_MACRO_COMMAND command, byte dstStickX, byte dstStickY, byte varGlobalX, byte varLocalX, byte varGlobalY, byte varLocalY, ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints, bool invertX, bool invertY, byte varVirtualStickDeflection, byte modeIndex = 0, ushort scaleFactorX = 0, ushort scaleFactorY = 0, bool specialMode = false, short rotation = 0, bool additionalStick = false, bool additionalStickNativeMode = false, bool trackballFrictionPresent = false) {
            List<byte[]> list = new List<byte[]>();
            // Rotation is emitted only for nonzero values from -90 to 90; other values add no
            // rotation bytes at all. Because the magnitude is at most 90, the high byte written
            // for it is always 0.
            bool flag = rotation != 0 && rotation >= -90 && rotation <= 90;
            // The point count is written as a single byte, so deflectionPoints must hold at most
            // 255 entries, or the count stored here wraps.
            byte count = (byte)deflectionPoints.Count;
            byte lbl127IfDeflectionOrLbl128IfShiftoid = 81;
            byte lbl128 = 82;
            byte lbl130 = 90;
            byte lbl125ToNextDeflectionPoint = 83;
            byte lbl132 = 86;
            byte lbl131 = 85;
            byte lbl129 = 84;
            byte lbl135 = 88;
            byte lbl133 = 87;
            byte lbl134 = 89;
            // Deflection variable 6 gets a second set of slots, 92–101 instead of 81–90. The two
            // sets must stay disjoint and keep the same order, since every block below uses these
            // variables.
            if (varVirtualStickDeflection == (byte)6) {
                lbl127IfDeflectionOrLbl128IfShiftoid = 92;
                lbl128 = 93;
                lbl130 = 101;
                lbl125ToNextDeflectionPoint = 94;
                lbl132 = 97;
                lbl131 = 96;
                lbl129 = 95;
                lbl135 = 99;
                lbl133 = 98;
                lbl134 = 100;
            }
            byte b1 = 192;
            byte b2 = varVirtualStickDeflection;
            byte b3 = 192;
            byte b4 = varVirtualStickDeflection;
            // Without inversion both operands become 255. With inversion they are 192 and the
            // deflection variable. b1/b2 feed the X block and b3/b4 the Y block.
            if (!invertX) {
                b1 = 255;
                b2 = 255;
            }
            if (!invertY) {
                b3 = 255;
                b4 = 255;
            }

            // Stick deflection logic X
            byte varGlobalVirtualStickAbsoluteAxisByCommand1 = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalVirtualStickAbsoluteAxisByCommand1 = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Stick deflection logic Y
            byte varGlobalVirtualStickAbsoluteAxisByCommand2 = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);
            byte varLocalVirtualStickAbsoluteAxisByCommand2 = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            // Steam gyro logic X
            byte varGlobalVirtualStickGyroRelativeAxisByCommand1 = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Steam gyro logic Y
            byte varGlobalVirtualStickGyroRelativeAxisByCommand2 = GetVarGlobalVirtualStickGyroRelativeAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            bool sharedVarLocal = false;
            byte varGlobalLockedVirtualAbsoluteAxis1 = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte varGlobalLockedVirtualAbsoluteAxis2 = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte varLocalLockedVirtualRelativeAxis1 = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualAbsoluteAxis1);
            byte varLocalLockedVirtualRelativeAxis2 = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualAbsoluteAxis2);
            // Shared-variable handling is on only when all four lookups return nonzero. A zero
            // from any one of them leaves sharedVarLocal false, and the 9-byte command is not
            // emitted.
            if (varGlobalLockedVirtualAbsoluteAxis1 != 0 && varLocalLockedVirtualRelativeAxis1 != 0 && varGlobalLockedVirtualAbsoluteAxis2 != 0 && varLocalLockedVirtualRelativeAxis2 != 0) {
                sharedVarLocal = true;
            }
            // The boundary defaults to 4000 and can only be raised, never lowered. It is raised
            // only when the first deflection point has NewValue 0 and a larger TravelDistance.
            // Example: a first point of {6000, 0} gives 6000, written as 112, 23.
            ushort gyroBoundary = 4000;
            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0 && deflectionPoints[0].TravelDistance > 4000)
                gyroBoundary = deflectionPoints[0].TravelDistance;
            byte[] initFirstPart;
            initFirstPart = new byte[8] {
                150, lbl132, 0, 0,
                150, lbl135, 0, 0
            };
            // The friction byte goes in before the slot resets, so it also precedes
            // specialCommandPosition.
            if (trackballFrictionPresent) {
                list.Add(new byte[1] {
                    5
                });
            }
            list.Add(initFirstPart);
            list.Add(InitDeflection(ref deflectionPoints));
            // Taken after the friction byte, the slot resets and the deflection table, so these
            // all lie before the closing offset's target. The target is the specialMode block when
            // it is present, otherwise the input-reading code. Anything added to list before this
            // line stays outside that range.
            int specialCommandPosition = list.SelectMany(x => x).ToArray().Length;
            if (specialMode)
                list.Add(new byte[11] {
                    208, 1, modeIndex, 6, 0,
                    20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0,
                    6, 245, 255
                });
            List<byte[]> inputInfoCommands = new List<byte[]>();
            switch (command) {
                case REWASD_MACRO_COMMAND.m_get_right_stick:
                case REWASD_MACRO_COMMAND.m_get_left_stick:
                    byte[] fix_stick_deflection_left = new byte[5] {
                          (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), lbl125ToNextDeflectionPoint, lbl129
                        };

                    inputInfoCommands.Add(fix_stick_deflection_left);
                    // The additional-stick axis is applied only on the right stick and only in
                    // native mode. The left stick never gets it.
                    if (command == REWASD_MACRO_COMMAND.m_get_right_stick && additionalStickNativeMode) {
                        inputInfoCommands.Add(ApplyAdditionalStickAxisToAnotherStick(controllerIndexBitmask, lbl125ToNextDeflectionPoint, lbl129));
                    }
                    if (flag) {
                        // Only the magnitude goes into the operand. A negative angle adds the
                        // extra 2-byte command on slot 33, so -30 emits 30, 0 followed by 190, 33.
                        inputInfoCommands.Add(new byte[8] {
                            150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        if (rotation < (short)0)
                            inputInfoCommands.Add(new byte[2] { 190, 33 });
                        inputInfoCommands.Add(new byte[4] { 227, lbl125ToNextDeflectionPoint, lbl129, 33 });
                    }
                    inputInfoCommands.Add(new byte[11] {
                          222, lbl125ToNextDeflectionPoint, lbl129, lbl130,
                          182, lbl128, lbl130,
                          224, lbl128, count,
                          50
                      });
                    break;
                case REWASD_MACRO_COMMAND.m_get_right_finger:
                case REWASD_MACRO_COMMAND.m_get_left_finger:
                    // On Steam Deck the trackpad goes through the conversion helper, using 2/3 for
                    // the left finger and 5/6 for the right. Other controllers read the finger
                    // directly into the two axis slots plus lbl134.
                    inputInfoCommands.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, lbl125ToNextDeflectionPoint, lbl129, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6)
                                                                    : new byte[6] { (byte)command, (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256), lbl125ToNextDeflectionPoint, lbl129, lbl134 });
                    inputInfoCommands.Add(new byte[] {
                                         150, lbl134, 0, 0,
                                         174, lbl125ToNextDeflectionPoint, 0, 0, 3, 0, 6, 4, 0,
                                         152, lbl134, 1, 0,
                                         174, lbl129, 0, 0, 3, 0, 6, 4, 0,
                                         152, lbl134, 1, 0,
                                         174, lbl134, 2, 0, 3, 0, 6, 1, 0, 0,

                                         164, lbl125ToNextDeflectionPoint, 255, 127,
                                         164, lbl129, 255, 127,
                                         190, lbl129,

                                         156, lbl125ToNextDeflectionPoint, (byte)(scaleFactorX % 256), (byte)(scaleFactorX / 256),
                                         158, lbl125ToNextDeflectionPoint, 100, 0,

                                         156, lbl129, (byte)(scaleFactorY % 256), (byte)(scaleFactorY / 256),
                                         158, lbl129, 100, 0
                                     });
                    if (flag) {
                        inputInfoCommands.Add(new byte[8] {
                            150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        if (rotation < (short)0)
                            inputInfoCommands.Add(new byte[2] { 190, 33 });
                        inputInfoCommands.Add(new byte[4] { 227, lbl125ToNextDeflectionPoint, lbl129, 33 });
                    }
                    inputInfoCommands.Add(new byte[11] {
                          222, lbl125ToNextDeflectionPoint, lbl129, lbl130,
                          182, lbl128, lbl130,
                          224, lbl128, count,
                          50
                      });
                    break;
                case REWASD_MACRO_COMMAND.m_get_trigger:
                    // m_get_trigger reads input only for a non-native additional stick. Otherwise
                    // inputInfoCommands stays empty, yet the remaining blocks are still compiled
                    // and emitted.
                    if (additionalStick && !additionalStickNativeMode) {
                        inputInfoCommands.Add(GetSpecialStickAxis(controllerIndexBitmask, lbl125ToNextDeflectionPoint, lbl129, 0, 1));
                        if (flag) {
                            inputInfoCommands.Add(new byte[8] {
                                150, 33, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                                156, 33, 108, 1
                            });
                            if (rotation < (short)0)
                                inputInfoCommands.Add(new byte[2] { 190, 33 });
                            inputInfoCommands.Add(new byte[4] { 227, lbl125ToNextDeflectionPoint, lbl129, 33 });
                        }
                        inputInfoCommands.Add(new byte[11] {
                              222, lbl125ToNextDeflectionPoint, lbl129, lbl130,
                              182, lbl128, lbl130,
                              224, lbl128, count,
                              50
                          });
                    }
                    break;
                default:
                    // Unsupported commands end compilation here, before anything is appended, so
                    // callers must handle a null result.
                    return (byte[])null;
            }
            // Flattened here because its length is needed for skipLength before it is appended.
            byte[] inputInfoBytes = inputInfoCommands.SelectMany(x => x).ToArray();
            // The X block works on lbl125ToNextDeflectionPoint with b1/b2. The Y block below
            // repeats it on lbl129 with b3/b4, so any change to one must be made to the other.
            List<byte[]> mainXCommand = new List<byte[]>()
            {
                new byte[14] {
                    182, varVirtualStickDeflection, lbl125ToNextDeflectionPoint, b1, b2,
                    182, lbl127IfDeflectionOrLbl128IfShiftoid, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, lbl127IfDeflectionOrLbl128IfShiftoid
                },
                new byte[28] {
                    174, lbl130, 0, 0, 9, 0,
                    185, lbl127IfDeflectionOrLbl128IfShiftoid, lbl128,
                    186, lbl127IfDeflectionOrLbl128IfShiftoid, lbl130,
                    6, 4, 0,
                    150, lbl127IfDeflectionOrLbl128IfShiftoid, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, lbl127IfDeflectionOrLbl128IfShiftoid,
                    182, lbl125ToNextDeflectionPoint, lbl127IfDeflectionOrLbl128IfShiftoid
                }
            };
            byte[] mainXCommandBytes1 = mainXCommand.SelectMany(x => x).ToArray();
            mainXCommand = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, lbl129, b3, b4,
                    182, lbl127IfDeflectionOrLbl128IfShiftoid, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, lbl127IfDeflectionOrLbl128IfShiftoid
                },
                new byte[28] {
                    174, lbl130, 0, 0, 9, 0,
                    185, lbl127IfDeflectionOrLbl128IfShiftoid, lbl128,
                    186, lbl127IfDeflectionOrLbl128IfShiftoid, lbl130,
                    6, 4, 0,
                    150, lbl127IfDeflectionOrLbl128IfShiftoid, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, lbl127IfDeflectionOrLbl128IfShiftoid,
                    182, lbl129, lbl127IfDeflectionOrLbl128IfShiftoid
                }
            };
            byte[] mainXCommandBytes2 = mainXCommand.SelectMany(x => x).ToArray();
            byte[] baseRotationFirst = {
                170, lbl130,
                (byte)(gyroBoundary % 256),
                (byte)(gyroBoundary / 256),
                0, 0
            };
            byte[] baseRotationSecond = {
                182, lbl134, lbl125ToNextDeflectionPoint,
                184, lbl134, lbl132,
                191, lbl134,
                182, lbl131, lbl134,
                182, lbl134, lbl129,
                184, lbl134, lbl135,
                191, lbl134,
                182, lbl133, lbl134,
                150, lbl134, 0, 0,
                170, lbl131, 232, 3, 4, 0,
                152, lbl134, 1, 0,
                170, lbl133, 232, 3, 4, 0,
                152, lbl134, 1, 0,
                174, lbl134, 2, 0, 0, 0
            };
            // Slots 103 and 104 are fixed and do not switch with the alternate slot set.
            byte[] baseMixer = {
                182, 103, lbl125ToNextDeflectionPoint,
                182, 104, lbl129,
                182, lbl132, lbl125ToNextDeflectionPoint,
                182, varLocalVirtualStickAbsoluteAxisByCommand1, lbl125ToNextDeflectionPoint,
                201, varGlobalVirtualStickAbsoluteAxisByCommand1, varLocalVirtualStickAbsoluteAxisByCommand1,
                200, varGlobalX, varLocalX, 8,
                183, lbl125ToNextDeflectionPoint, varLocalX,
                200, varGlobalVirtualStickGyroRelativeAxisByCommand1, 32, 8,
                183, lbl125ToNextDeflectionPoint, 32,
                dstStickX, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256u), lbl125ToNextDeflectionPoint,
                182, lbl135, lbl129,
                182, varLocalVirtualStickAbsoluteAxisByCommand2, lbl129,
                201, varGlobalVirtualStickAbsoluteAxisByCommand2, varLocalVirtualStickAbsoluteAxisByCommand2,
                200, varGlobalY, varLocalY, 8,
                183, lbl129, varLocalY,
                200, varGlobalVirtualStickGyroRelativeAxisByCommand2, 32, 8,
                183, lbl129, 32,
                dstStickY, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256u), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256u), lbl129
            };
            // Each length slot is patched only after the block it counts is complete.
            // baseRotationFirst ends with the size of baseRotationSecond, and baseRotationSecond
            // ends with the size of baseMixer. Both arrays must keep their last two bytes as these
            // placeholders.
            baseRotationFirst[baseRotationFirst.Length - 2] = (byte)(baseRotationSecond.Length % 256);
            baseRotationFirst[baseRotationFirst.Length - 1] = (byte)(baseRotationSecond.Length / 256);
            baseRotationSecond[baseRotationSecond.Length - 2] = (byte)(baseMixer.Length % 256);
            baseRotationSecond[baseRotationSecond.Length - 1] = (byte)(baseMixer.Length / 256);
            byte[] baseRotation = new List<byte[]> { baseRotationFirst,
                                                     baseRotationSecond,
                                                     baseMixer
                                                   }.SelectMany(x => x).ToArray();
            if (sharedVarLocal) {
                // This value must equal the byte size of exactly the four blocks appended right
                // after this 9-byte command. Every one of them must be final before the sum is
                // taken, and they must be added in the order summed.
                int skipLength = inputInfoBytes.Length + mainXCommandBytes1.Length + mainXCommandBytes2.Length + baseRotation.Length;
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualAbsoluteAxis1, varLocalLockedVirtualRelativeAxis1, 8));
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualAbsoluteAxis2, varLocalLockedVirtualRelativeAxis2, 8));
                list.Add(new byte[9] {
                    183, varLocalLockedVirtualRelativeAxis1, varLocalLockedVirtualRelativeAxis2,
                    170, varLocalLockedVirtualRelativeAxis1, 1, 0,
                    (byte)(skipLength % 256), (byte)(skipLength / 256)
                });
            }
            list.Add(inputInfoBytes);
            list.Add(mainXCommandBytes1);
            list.Add(mainXCommandBytes2);
            list.Add(baseRotation);
            // Uses the same period source as the specialMode block,
            // configDataAnalyzer.Performance.
            byte[] delayCommand = new byte[3] { 20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0 };
            list.Add(delayCommand);
            // The mode block is emitted only when specialMode is off and modeIndex is from 1 to
            // 19. In specialMode, modeIndex is used only inside the block added after init.
            if (!specialMode && modeIndex >= (byte)1 && modeIndex <= (byte)19) {
                var addPart = new byte[5] {
                    208, 1,
                    modeIndex,
                    0,
                    0
                };
                var specialModeCommand = new byte[] {
                    5,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisByCommand1, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand1, varLocalVirtualStickAbsoluteAxisByCommand1,
                    200, varGlobalX, varLocalX, 8,
                    183, varVirtualStickDeflection, varLocalX,
                    200, varGlobalVirtualStickGyroRelativeAxisByCommand1, 32, 8,
                    183, varVirtualStickDeflection, 32,
                    dstStickX,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256u),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256u),
                    varVirtualStickDeflection,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisByCommand2, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand2, varLocalVirtualStickAbsoluteAxisByCommand2,
                    200, varGlobalY, varLocalY, 8,
                    183, varVirtualStickDeflection, varLocalY,
                    200, varGlobalVirtualStickGyroRelativeAxisByCommand2, 32, 8,
                    183, varVirtualStickDeflection, 32,
                    dstStickY,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256u),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256u),
                    varVirtualStickDeflection,
                    20, 1, 0,
                    0
                };
                // The last two bytes of addPart hold the length of specialModeCommand, low byte
                // first, so that array must not change after this point.
                addPart[addPart.Length - 2] = (byte)((specialModeCommand.Length) % 256);
                addPart[addPart.Length - 1] = (byte)((specialModeCommand.Length) / 256);
                list.Add(addPart);
                list.Add(specialModeCommand);
            }
            int num = XBUtils.GetListRangeElementsTotalSize(ref list, 0, list.Count);
            // The closing command holds an offset from its own end back to specialCommandPosition,
            // so it is always negative; the +3 counts the three bytes of that command itself.
            // Example: position 40 and 200 bytes emitted so far give 40 - 203 = -163.
            int num2 = specialCommandPosition - (num + 3);
            // The offset is written as 16-bit two's complement, low byte first, so -163 becomes
            // 0x5D, 0xFF. The body after the start position must therefore stay under 32768 bytes.
            byte low = (byte)(num2 & 0xFF);
            byte high = (byte)(num2 >> 8 & 0xFF);
            byte[] item = new byte[3]
            {
                0x6,
                low,
                high
            };
            list.Add(item);
            return list.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Spring variant of the stick macro. It accepts only the two finger commands and returns
        /// null for everything else. The slot sets, inversion operands, boundary and
        /// shared-variable handling match VirtualStickPress. Rotation here is built inside the
        /// mixer block and uses slot 32.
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
            // Same rotation window as VirtualStickPress: nonzero and from -90 to 90, otherwise no
            // rotation bytes are emitted.
            bool flag1 = rotation != (short)0 && (int)rotation >= -90 && (int)rotation <= 90;
            byte num1 = 32;
            byte num2 = (byte)deflectionPoints.Count;
            byte idx1 = 81;
            byte idx2 = 82;
            byte idx3 = 90;
            byte idx4 = 83;
            byte idx5 = 86;
            byte lbl131 = 85;
            byte lbl129 = 84;
            byte lbl135 = 88;
            byte lbl133 = 87;
            byte lbl134 = 89;
            if (varVirtualStickDeflection == (byte)6) {
                idx1 = 92;
                idx2 = 93;
                idx3 = 101;
                idx4 = 94;
                idx5 = 97;
                lbl131 = 96;
                lbl129 = 95;
                lbl135 = 99;
                lbl133 = 98;
                lbl134 = 100;
            }
            byte b1 = 192;
            byte b2 = varVirtualStickDeflection;
            byte b3 = 192;
            byte b4 = varVirtualStickDeflection;
            if (!invertX) {
                b1 = (byte)byte.MaxValue;
                b2 = (byte)byte.MaxValue;
            }
            if (!invertY) {
                b3 = (byte)byte.MaxValue;
                b4 = (byte)byte.MaxValue;
            }

            // Stick deflection logic X
            byte varGlobalVirtualStickAbsoluteAxisByCommand1 = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            byte varLocalVirtualStickAbsoluteAxisByCommand1 = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickX);
            // Stick deflection logic Y
            byte varGlobalVirtualStickAbsoluteAxisByCommand2 = GetVarGlobalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);
            byte varLocalVirtualStickAbsoluteAxisByCommand2 = GetVarLocalVirtualStickAbsoluteAxisByCommand((REWASD_MACRO_COMMAND)dstStickY);

            bool sharedVarLocal = false;
            byte varGlobalLockedVirtualAbsoluteAxis1 = GetVarGlobalLockedVirtualRelativeAxis(varGlobalX);
            byte varGlobalLockedVirtualAbsoluteAxis2 = GetVarGlobalLockedVirtualRelativeAxis(varGlobalY);
            byte varLocalLockedVirtualRelativeAxis1 = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualAbsoluteAxis1);
            byte varLocalLockedVirtualRelativeAxis2 = GetVarLocalLockedVirtualRelativeAxis(varGlobalLockedVirtualAbsoluteAxis2);
            if (varGlobalLockedVirtualAbsoluteAxis1 != 0 && varLocalLockedVirtualRelativeAxis1 != 0 && varGlobalLockedVirtualAbsoluteAxis2 != 0 && varLocalLockedVirtualRelativeAxis2 != 0) {
                sharedVarLocal = true;
            }

            ushort gyroBoundary = 4000;
            if (deflectionPoints.Count > 0 && deflectionPoints[0].NewValue == 0 && deflectionPoints[0].TravelDistance > 4000)
                gyroBoundary = deflectionPoints[0].TravelDistance;
            byte[] bytes8_1 = new byte[16] {
                232, 0, num1, 0,
                232, 1, num1, 0,
                150, idx5, 0, 0,
                150, lbl135, 0, 0
            };
            // The trackpad is read into 168/169 once, ahead of initPartLength, so this read lies
            // before the closing offset's target. The per-pass read further down uses 165/166
            // instead.
            if (command == REWASD_MACRO_COMMAND.m_get_right_finger || command == REWASD_MACRO_COMMAND.m_get_left_finger) {
                list.Add(controllerType.IsSteamDeck() ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask, (byte)168,
                        (byte)169, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5, command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6)
                    : new byte[6] { (byte)command, (byte)((int)controllerIndexBitmask % 256), (byte)((int)controllerIndexBitmask / 256), 168, 169, 89 });
                list.Add(new byte[2] {
                    190, 169
                });
            }
            if (trackballFrictionPresent) {
                list.Add(new byte[1] {
                    5
                });
            }
            list.Add(bytes8_1);
            list.Add(InitDeflection(ref deflectionPoints));
            // Measured after the pre-read, the friction byte, the slot resets and the deflection
            // table, so the closing offset points at the first byte of gameCommand, or at the
            // shared-variable block when that is present.
            int initPartLength = list.SelectMany(x => x).ToArray().Length;
            List<byte[]> gameCommand = new List<byte[]>();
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
                        lbl134
                    });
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
                    182, idx4, 171,
                    182, 172, 166,
                    184, 172, 169,
                    182, 169, 166,
                    233, 1, 172, 172,
                    182, lbl129, 172,
                    156, idx4, (byte)(scaleFactorX % 256), (byte)(scaleFactorX / 256),
                    156, lbl129, (byte)(scaleFactorY % 256), (byte)(scaleFactorY / 256),
                    222, idx4, lbl129, idx3,
                    182, idx2, idx3,
                    224, idx2, num2,
                    50
                });
            }
            else {
                // Stick and trigger commands have no spring form and give null here. Bytes already
                // added to list are discarded.
                return (byte[])null;
            }
            byte[] gameCommandBytes = gameCommand.SelectMany(x => x).ToArray();
            List<byte[]> list1 = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, idx4, b1, b2,
                    182, idx1, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, idx1
                },
                new byte[28] {
                    174, idx3, 0, 0, 9, 0,
                    185, idx1, idx2,
                    186, idx1, idx3,
                    6, 4, 0,
                    150, idx1, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, idx1,
                    182, idx4, idx1
                }
            };
            byte[] bytes8_2 = list1.SelectMany(x => x).ToArray();
            list1 = new List<byte[]>() {
                new byte[14] {
                    182, varVirtualStickDeflection, lbl129, b3, b4,
                    182, idx1, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, idx1
                },
                new byte[28] {
                    174, idx3, 0, 0, 9, 0,
                    185, idx1, idx2,
                    186, idx1, idx3,
                    6, 4, 0,
                    150, idx1, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, idx1,
                    182, lbl129, idx1
                }
            };
            byte[] array2 = list1.SelectMany(x => x).ToArray();
            byte[] bytes8_3 = new byte[6] {
                170, idx3, (byte)((uint)gyroBoundary % 256U), (byte)((uint)gyroBoundary / 256U), 0, 0
            };
            byte[] bytes8_4 = new byte[] {
                182, lbl134, idx4,
                184, lbl134, idx5,
                191, lbl134,
                182, lbl131, lbl134,
                182, lbl134, lbl129,
                184, lbl134, lbl135,
                191, lbl134,
                182, lbl133, lbl134,
                150, lbl134, 0, 0,
                170, lbl131, 232, 3, 4, 0,
                152, lbl134, 1, 0,
                170, lbl133, 232, 3, 4, 0,
                152, lbl134, 1, 0,
                174, lbl134, 2, 0, 0, 0
            };
            List<byte[]> list2 = new List<byte[]>() {
                new byte[] {
                    182, 103, idx4,
                    182, 104, lbl129,
                    182, idx5, idx4,
                    182, varLocalVirtualStickAbsoluteAxisByCommand1, idx4,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand1, varLocalVirtualStickAbsoluteAxisByCommand1,
                    200, varGlobalX, varLocalX, 8,
                    183, idx4, varLocalX,
                    182, lbl135, lbl129,
                    182, varLocalVirtualStickAbsoluteAxisByCommand2, lbl129,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand2, varLocalVirtualStickAbsoluteAxisByCommand2,
                    200, varGlobalY, varLocalY, 8,
                    183, lbl129, varLocalY
                }
            };
            if (flag1) {
                list2.Add(new byte[8] {
                    150, 32, (byte)((int)Math.Abs(rotation) % 256), (byte)((int)Math.Abs(rotation) / 256),
                    156, 32, 108, 1
                });
                if (rotation < (short)0)
                    list2.Add(new byte[2] { 190, 32 });
                list2.Add(new byte[4] { 227, idx4, lbl129, 32 });
                // With friction present, the same rotation is also applied to slots 103/104. This
                // happens only when a rotation is emitted.
                if (trackballFrictionPresent)
                    list2.Add(new byte[4] { 227, 103, 104, 32 });
            }
            list2.Add(new byte[8] {
                dstStickX, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256U), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256U), idx4,
                dstStickY, (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256U), (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256U), lbl129
            });
            byte[] bytes8_5 = list2.SelectMany(x => x).ToArray();
            // bytes8_5 is flattened after the rotation parts are added, so the length written into
            // bytes8_4 includes them. As in the non-spring variant, each length slot is patched
            // only after its block is final.
            bytes8_3[bytes8_3.Length - 2] = (byte)(bytes8_4.Length % 256);
            bytes8_3[bytes8_3.Length - 1] = (byte)(bytes8_4.Length / 256);
            bytes8_4[bytes8_4.Length - 2] = (byte)(bytes8_5.Length % 256);
            bytes8_4[bytes8_4.Length - 1] = (byte)(bytes8_5.Length / 256);

            byte[] bytes8_6 = new List<byte[]>() {
                bytes8_3,
                bytes8_4,
                bytes8_5
            }.SelectMany(x => x).ToArray();
            if (sharedVarLocal) {
                // This must equal the byte size of exactly the four blocks appended right after
                // the 9-byte command, in the same order.
                int skipLength = gameCommandBytes.Length + bytes8_2.Length + array2.Length + bytes8_6.Length;
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualAbsoluteAxis1, varLocalLockedVirtualRelativeAxis1, 8));
                list.Add(SetVarGlobalToLocal(varGlobalLockedVirtualAbsoluteAxis2, varLocalLockedVirtualRelativeAxis2, 8));
                list.Add(new byte[9] {
                    183, varLocalLockedVirtualRelativeAxis1, varLocalLockedVirtualRelativeAxis2,
                    170, varLocalLockedVirtualRelativeAxis1, 1, 0,
                    (byte)(skipLength % 256), (byte)(skipLength / 256)
                });
            }
            list.Add(gameCommandBytes);
            list.Add(bytes8_2);
            list.Add(array2);
            list.Add(bytes8_6);
            byte[] delayCommand = new byte[3] {
                20,
                GetVirtualTimerPeriod(configDataAnalyzer.Performance),
                0
            };
            list.Add(delayCommand);
            // There is no specialMode parameter here, so modeIndex from 1 to 19 alone decides
            // whether the mode block is added.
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
                    182, varLocalVirtualStickAbsoluteAxisByCommand1, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand1, varLocalVirtualStickAbsoluteAxisByCommand1,
                    200, varGlobalX, varLocalX, 8,
                    183, varVirtualStickDeflection, varLocalX,
                    dstStickX,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256U),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256U),
                    varVirtualStickDeflection,
                    150, varVirtualStickDeflection, 0, 0,
                    182, varLocalVirtualStickAbsoluteAxisByCommand2, varVirtualStickDeflection,
                    201, varGlobalVirtualStickAbsoluteAxisByCommand2, varLocalVirtualStickAbsoluteAxisByCommand2,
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
            int num3 = XBUtils.GetListRangeElementsTotalSize(ref list, 0, list.Count);
            // Same negative offset as in VirtualStickPress, measured from the end of the closing
            // 3-byte command back to initPartLength and stored low byte first.
            int num4 = initPartLength - (num3 + 3);
            byte low = (byte)(num4 & 0xFF);
            byte high = (byte)(num4 >> 8 & 0xFF);
            byte[] item = new byte[3]
            {
                0x6,
                low,
                high
            };
            list.Add(item);
            return list.SelectMany(x => x).ToArray();
        }
    }
}
