/*
 * Builds flat byte programs for a mouse-driven flick stick and a mouse "spring" stick, plus the
 * matching release program. Each press method first emits a setup prefix and records its size. It
 * then appends segments built inside-out, so every block's length is known before the header that
 * embeds it. It ends with a timer-period record and a three-byte record whose 16-bit offset is
 * computed back to the end of that prefix. Slot numbers and lengths are written as little-endian
 * byte pairs via % 256 and / 256. The press methods return null for unsupported input instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

// ReSharper disable BuiltInTypeReferenceStyle
// ReSharper disable ReplaceSubstringWithRangeIndexer
// ReSharper disable UseRangeOperator
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Assembles the flick-stick press program: setup prefix and deflection curve, a
        /// command-specific segment, two directional blocks, the nested threshold/flick/rotation
        /// logic, then the closing records. Nested blocks are built innermost first: scale, wheel,
        /// flick, initial check, rotation, below-threshold, above-threshold, threshold check. This
        /// order lets each header carry the byte length of the block that follows it. Returns null
        /// for any command other than the trigger, left/right stick or left/right finger reads.
        /// </summary>
        private static byte[] MouseFlickStickPress(ControllerTypeEnum controllerType,
            BaseDirectionalAnalogGroup analogGroup,
            ushort controllerIndexBitmask,
            REWASD_MACRO_COMMAND command,
            bool invertX,
            byte varVirtualStickDeflection,
            Performance performance,
            short rotation = 0,
            bool additionalStick = false,
            bool additionalStickNativeMode = false)
        {
            // Segments are appended in output order and flattened only at the end. The closing
            // offset is measured against this list's total size.
            var resultsList = new List<byte[]>();

            // The curve starts blank and gets trackpad or stick defaults. The flick threshold then
            // filters its points.
            var deflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            if (analogGroup.IsAnyTrackPadGroup)
            {
                XBUtils.SetPhysicalTrackPadCurveDeflectionDefault(ref deflection);
            }
            else
            {
                XBUtils.SetStickCurveDeflectionDefault(ref deflection);
            }

            // The point count is truncated to a byte, so a count above 255 would wrap.
            var deflectionPoints = PrepareDeflectionPointsForCompiler(ref deflection, false, analogGroup.FlickStickThreshold);
            var deflectionPointsCount = (byte)deflectionPoints.Count;

            // Rotation is emitted only for a nonzero value within -90..90. For example, -45
            // enables it, while 120 or 0 emit no rotation bytes at all.
            var hasRotation = rotation != 0 && rotation >= -90 && rotation <= 90;

            // Scratch slot numbers for this program. All later segments refer to these local
            // values, so changing one here changes it everywhere it is emitted.
            byte rightAxisXVar4 = 81;
            byte rightAxisYVar5 = 82;
            byte counterVar6 = 90;
            byte varRightAxisRotation7 = 83;
            byte varTemporaryNegXValue10 = 86;
            byte varTemporaryNegYValue11 = 84;
            byte temporaryOriginalAbsXValue13 = 88;
            byte temporaryOriginalAbsYValue14 = 89;
            // With a deflection slot of 6, every scratch slot moves up by 11 (81→92, 82→93, 83→94,
            // 84→95, 86→97, 88→99, 89→100, 90→101), which keeps the two slot sets apart.
            if (varVirtualStickDeflection == 6)
            {
                rightAxisXVar4 = 92;
                rightAxisYVar5 = 93;
                counterVar6 = 101;
                varRightAxisRotation7 = 94;
                varTemporaryNegXValue10 = 97;
                varTemporaryNegYValue11 = 95;
                temporaryOriginalAbsXValue13 = 99;
                temporaryOriginalAbsYValue14 = 100;
            }

            // Stays 0 when the group is none of the five kinds checked below. The value is later
            // cast to a byte in every header that uses it.
            var flickStickDeltaOutputScalingFactorValueIndex = 0;
            if (analogGroup.IsLeftStickGroup)
            {
                flickStickDeltaOutputScalingFactorValueIndex = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.LeftStick);
            }
            else if (analogGroup.IsRightStickGroup)
            {
                flickStickDeltaOutputScalingFactorValueIndex = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.RightStick);
            }
            else if (analogGroup.IsAdditionalStickGroup)
            {
                flickStickDeltaOutputScalingFactorValueIndex = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.AdditionalStick);
            }
            else if (analogGroup.IsTrackPad1Group)
            {
                flickStickDeltaOutputScalingFactorValueIndex = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.TrackPad1);
            }
            else if (analogGroup.IsTrackPad2Group)
            {
                flickStickDeltaOutputScalingFactorValueIndex = GetVarGlobalFlickStick(VirtualGlobalAnalogButtonEnum.TrackPad2);
            }

            // Only the first directional block uses these two bytes. Without inversion both are
            // 255; with inversion X is 192 and Y is the deflection slot number itself.
            byte vJoyCoordX = 192;
            byte vJoyCoordY = varVirtualStickDeflection;
            if (!invertX)
            {
                vJoyCoordX = 255;
                vJoyCoordY = 255;
            }

            // Decides whether wheelBlock gets its extra delay-and-smoothing segment. This holds
            // for Steam trackpads, Sony-touchpad gamepads and Switch controllers.
            var selectAnalogWheelInDriver = (controllerType.IsAnySteam() && analogGroup.IsAnyTrackPadGroup)
                                            || controllerType.IsGamepadWithSonyTouchpad()
                                            || controllerType.IsNintendoSwitch();
            //Some devices' drivers are slow and require a larger wheel delay
            int wheelDelay = 10;
            // Only Steam trackpads get 40. The delay is later written as two bytes, so 40 becomes
            // 40, 0.
            if (controllerType.IsAnySteam() && analogGroup.IsAnyTrackPadGroup)
            {
                wheelDelay = 40;
            }

            // Default smoothing is 24 for trackpads and 10 for sticks. The two overrides below use
            // the group's own MouseFlickSmoothing only when it lies in 1..32.
            var flickStickSmoothFactor = analogGroup.IsAnyTrackPadGroup
                ? (byte)24
                : (byte)10;
            // Sony-touchpad gamepads and Switch controllers fall back to 10 when the configured
            // smoothing is outside 1..32, even on a trackpad.
            if (controllerType.IsGamepadWithSonyTouchpad() || controllerType.IsNintendoSwitch())
            {
                flickStickSmoothFactor = analogGroup.MouseFlickSmoothing is > 0 and <= 32
                    ? (byte)analogGroup.MouseFlickSmoothing
                    : (byte)10;
            }

            // Steam trackpads fall back to 24. This check runs after the Sony/Switch one, so it
            // wins when both conditions hold.
            if (controllerType.IsAnySteam() && analogGroup.IsAnyTrackPadGroup)
            {
                flickStickSmoothFactor = analogGroup.MouseFlickSmoothing is > 0 and <= 32
                    ? (byte)analogGroup.MouseFlickSmoothing
                    : (byte)24;
            }

            // The final clamp keeps the emitted byte at most 32 whichever branch set it.
            if (flickStickSmoothFactor > 32)
            {
                flickStickSmoothFactor = 32; //limitation: max smooth factor is 32
            }

            // The setup prefix embeds the smoothing factor, FlickStickDuration and
            // FlickStickThreshold as low/high byte pairs, the scaling slot index and the first set
            // bit of the controller bitmask. A duration of 300 becomes 44, 1. Values above 65535
            // lose their upper bits because / 256 is truncated by the byte cast.
            var trackPadCurveMacroStart = new byte[]
            {
                232, 0, flickStickSmoothFactor, 0,
                150, 111, 0, 0,
                150, varTemporaryNegXValue10, 0, 0,
                150, temporaryOriginalAbsXValue13, 0, 0,
                150, 80, 0, 0,
                150, 109,
                (byte)(analogGroup.FlickStickDuration % 256),
                (byte)(analogGroup.FlickStickDuration / 256),
                150, 114,
                (byte)(analogGroup.FlickStickThreshold % 256),
                (byte)(analogGroup.FlickStickThreshold / 256),
                237, 109, 114,
                209, (byte)flickStickDeltaOutputScalingFactorValueIndex,
                GetFirstNonZeroBit(controllerIndexBitmask),
                14, 0,
                150, 32, 0, 0,
                150, 33, 255, 127,
                238, 32, 33, 32, 33, 79
            };
            // The deflection curve table follows the prefix directly. Both are counted in
            // totalSize below.
            resultsList.Add(trackPadCurveMacroStart);
            resultsList.Add(InitDeflection(ref deflectionPoints));

            // totalSize is the size of everything before the command segment, and it is the point
            // the closing offset refers to. Adding a segment before this line moves that point;
            // adding one after it places it inside the covered span.
            var totalSize = resultsList.SelectMany(x => x).ToArray().Length;
            var mapperTypeDependedMacro = new List<byte[]>();

            // Each supported branch emits bytes that carry varRightAxisRotation7 and
            // varTemporaryNegYValue11 as operands. Every later block reuses those two slots.
            switch (command)
            {
                case REWASD_MACRO_COMMAND.m_get_trigger:
                    // For the trigger, nothing is emitted unless this is an additional stick
                    // outside native mode. In that case the command segment is empty, but the rest
                    // of the program is still built.
                    if (additionalStick && !additionalStickNativeMode)
                    {
                        mapperTypeDependedMacro.Add(
                            GetSpecialStickAxis(controllerIndexBitmask, varRightAxisRotation7, varTemporaryNegYValue11,
                            0, 1));
                        // The rotation triple appears identically in three branches, so a change
                        // must be repeated in each. Its magnitude is written as |rotation|, so -30
                        // yields 30, 0.
                        if (hasRotation)
                        {
                            mapperTypeDependedMacro.Add(new byte[]
                            {
                                150, 33,
                                (byte)(Math.Abs(rotation) % 256),
                                (byte)(Math.Abs(rotation) / 256),
                                156, 33, 108, 1
                            });
                            // Only a negative rotation adds this extra two-byte segment after the
                            // magnitude. This is how the sign survives the Math.Abs encoding
                            // above.
                            if (rotation < 0)
                            {
                                mapperTypeDependedMacro.Add(new byte[] { 190, 33 });
                            }
                            mapperTypeDependedMacro.Add(new byte[]
                            {
                                227, varRightAxisRotation7, varTemporaryNegYValue11, 33
                            });
                        }
                        // Common tail of each branch. It combines the two axis slots into
                        // counterVar6, copies it into rightAxisYVar5 and passes
                        // deflectionPointsCount, matching the curve emitted in the prefix.
                        mapperTypeDependedMacro.Add(new byte[]
                        {
                            222, varRightAxisRotation7, varTemporaryNegYValue11, counterVar6,
                            182, rightAxisYVar5, counterVar6,
                            224, rightAxisYVar5, deflectionPointsCount, 50
                        });
                    }
                    break;
                case REWASD_MACRO_COMMAND.m_get_left_stick:
                case REWASD_MACRO_COMMAND.m_get_right_stick:
                    // The command's own enum value is the first byte, followed by the controller
                    // bitmask as two bytes. For example, a bitmask of 0x0102 becomes 2, 1.
                    mapperTypeDependedMacro.Add(new byte[]
                    {
                        (byte)command,
                        (byte)(controllerIndexBitmask % 256),
                        (byte)(controllerIndexBitmask / 256),
                        varRightAxisRotation7, varTemporaryNegYValue11
                    });
                    // Only the right-stick read in additional-stick native mode gets the extra
                    // segment. That segment feeds the additional stick's axes into the same two
                    // slots.
                    if (command == REWASD_MACRO_COMMAND.m_get_right_stick && additionalStickNativeMode)
                    {
                        mapperTypeDependedMacro.Add(
                            ApplyAdditionalStickAxisToAnotherStick(
                                controllerIndexBitmask, varRightAxisRotation7, varTemporaryNegYValue11
                                )
                        );
                    }
                    if (hasRotation)
                    {
                        mapperTypeDependedMacro.Add(new byte[]
                        {
                            150, 33,
                            (byte)(Math.Abs(rotation) % 256),
                            (byte)(Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        if (rotation < 0)
                        {
                            mapperTypeDependedMacro.Add(new byte[] { 190, 33 });
                        }
                        mapperTypeDependedMacro.Add(new byte[]
                        {
                            227, varRightAxisRotation7, varTemporaryNegYValue11, 33
                        });
                    }
                    mapperTypeDependedMacro.Add(new byte[]
                    {
                        222, varRightAxisRotation7, varTemporaryNegYValue11, counterVar6,
                        182, rightAxisYVar5, counterVar6,
                        224, rightAxisYVar5, deflectionPointsCount, 50
                    });
                    break;
                case REWASD_MACRO_COMMAND.m_get_left_finger:
                case REWASD_MACRO_COMMAND.m_get_right_finger:
                    // Steam Deck fingers go through the conversion helper, with operands 2/3 for
                    // the left finger and 5/6 for the right. Other controllers emit the command
                    // byte, the bitmask and three slots, including temporaryOriginalAbsYValue14.
                    mapperTypeDependedMacro.Add(controllerType.IsSteamDeck()
                        ? ConvertSteamDeckTrackpadToSteamTrackpad(controllerIndexBitmask,
                            varRightAxisRotation7, varTemporaryNegYValue11,
                            command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)2 : (byte)5,
                            command == REWASD_MACRO_COMMAND.m_get_left_finger ? (byte)3 : (byte)6)
                        : new byte[]
                        {
                            (byte)command,
                            (byte)(controllerIndexBitmask % 256),
                            (byte)(controllerIndexBitmask / 256),
                            varRightAxisRotation7, varTemporaryNegYValue11,
                            temporaryOriginalAbsYValue14
                        });
                    // Post-processing for finger input uses temporaryOriginalAbsYValue14 as a
                    // scratch slot alongside the two axis slots. It runs before the shared
                    // rotation and tail segments.
                    mapperTypeDependedMacro.Add(new byte[]
                    {
                        150, temporaryOriginalAbsYValue14, 0, 0,
                        174, varRightAxisRotation7, 0, 0, 3, 0,
                        6, 4, 0,
                        152, temporaryOriginalAbsYValue14, 1, 0,
                        174, varTemporaryNegYValue11, 0, 0, 3, 0,
                        6, 4, 0,
                        152, temporaryOriginalAbsYValue14, 1, 0,
                        174, temporaryOriginalAbsYValue14, 2, 0, 10, 0,
                        164, varRightAxisRotation7, 255, 127,
                        164, varTemporaryNegYValue11, 255, 127,
                        190, varTemporaryNegYValue11
                    });
                    if (hasRotation)
                    {
                        mapperTypeDependedMacro.Add(new byte[]
                        {
                            150, 33,
                            (byte)(Math.Abs(rotation) % 256),
                            (byte)(Math.Abs(rotation) / 256),
                            156, 33, 108, 1
                        });
                        if (rotation < 0)
                        {
                            mapperTypeDependedMacro.Add(new byte[] { 190, 33 });
                        }
                        mapperTypeDependedMacro.Add(new byte[]
                        {
                            227, varRightAxisRotation7, varTemporaryNegYValue11, 33
                        });
                    }
                    mapperTypeDependedMacro.Add(new byte[]
                    {
                        222, varRightAxisRotation7, varTemporaryNegYValue11, counterVar6,
                        182, rightAxisYVar5, counterVar6,
                        224, rightAxisYVar5, deflectionPointsCount, 50
                    });
                    break;
                // Unsupported commands stop here, before any further block is built. Callers get
                // null rather than a partial program.
                default:
                    return null;
            }

            var mapperTypeDependedBlock = mapperTypeDependedMacro.SelectMany(x => x).ToArray();

            // The first directional block works on varRightAxisRotation7 using the vJoyCoord pair.
            // The second block below is byte-for-byte the same except it works on
            // varTemporaryNegYValue11 with a fixed 255, 255, so invertX affects only the first.
            var blockParts = new List<byte[]>
            {
                new byte[]
                {
                    182, varVirtualStickDeflection, varRightAxisRotation7, vJoyCoordX, vJoyCoordY,
                    182, rightAxisXVar4, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, rightAxisXVar4
                },
                new byte[]
                {
                    174, counterVar6, 0, 0, 9, 0,
                    185, rightAxisXVar4, rightAxisYVar5,
                    186, rightAxisXVar4, counterVar6,
                    6, 4, 0,
                    150, rightAxisXVar4, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, rightAxisXVar4,
                    182, varRightAxisRotation7, rightAxisXVar4
                }
            };
            var rotationDirectionalBlock = blockParts.SelectMany(x => x).ToArray();

            blockParts = new List<byte[]>
            {
                new byte[]
                {
                    182, varVirtualStickDeflection, varTemporaryNegYValue11, 255, 255,
                    182, rightAxisXVar4, varVirtualStickDeflection,
                    195, varVirtualStickDeflection, 2, 0,
                    191, rightAxisXVar4
                },
                new byte[]
                {
                    174, counterVar6, 0, 0, 9, 0,
                    185, rightAxisXVar4, rightAxisYVar5,
                    186, rightAxisXVar4, counterVar6,
                    6, 4, 0,
                    150, rightAxisXVar4, 0, 0,
                    195, varVirtualStickDeflection, 2, 0,
                    192, rightAxisXVar4,
                    182, varTemporaryNegYValue11, rightAxisXVar4
                }
            };
            var secondAxisDirectionalBlock = blockParts.SelectMany(x => x).ToArray();

            // Order in the output: command-specific segment, then the two directional blocks,
            // ahead of the threshold logic.
            resultsList.Add(mapperTypeDependedBlock);
            resultsList.Add(rotationDirectionalBlock);
            resultsList.Add(secondAxisDirectionalBlock);

            // The wheel block opens with the scaling slot index and the first set bit of the
            // bitmask, and closes with the two-byte 66, 79 pair. The optional segment sits between
            // them.
            var wheelParts = new List<byte[]>
            {
                new byte[]
                {
                    206, (byte)flickStickDeltaOutputScalingFactorValueIndex,
                    GetFirstNonZeroBit(controllerIndexBitmask)
                }
            };
            if (selectAnalogWheelInDriver)
            {
                // wheelDelay and flickStickSmoothFactor are embedded here. This segment only
                // exists for the controller and group kinds chosen in selectAnalogWheelInDriver.
                wheelParts.Add(new byte[]
                {
                    182, 34, 79,
                    191, 34,
                    170, 34, (byte)(wheelDelay % 256), (byte)(wheelDelay / 256), 7, 0,
                    233, 0, 79, 79,
                    6, 4, 0,
                    232, 0, flickStickSmoothFactor, 0
                });
            }
            wheelParts.Add(new byte[] { 66, 79 });
            var wheelBlock = wheelParts.SelectMany(x => x).ToArray();

            // scaleBlock is appended to both flickParts and rotationParts, so its bytes appear
            // twice in the output. Both headers embed its length.
            var scaleBlock = new byte[]
            {
                182, 32, 80,
                182, 33, 80,
                158, 33, 232, 3,
                183, 79, 33,
                156, 33, 232, 3,
                184, 32, 33,
                182, 80, 32
            };

            // The flick header embeds FlickStickSensitivity as two bytes and ends with
            // scaleBlock's length. The next header carries wheelBlock's length, so every length
            // field is taken from the array actually placed after it.
            var flickParts = new List<byte[]>
            {
                new byte[]
                {
                    238, varRightAxisRotation7, varTemporaryNegYValue11,
                    varTemporaryNegXValue10, temporaryOriginalAbsXValue13, 79,
                    156, 79,
                    (byte)(analogGroup.FlickStickSensitivity % 256),
                    (byte)(analogGroup.FlickStickSensitivity / 256),
                    182, 32, 79,
                    158, 79, 232, 3,
                    182, 33, 79,
                    156, 33, 232, 3,
                    184, 32, 33,
                    183, 80, 32,
                    182, 32, 80,
                    191, 32,
                    172, 32, 232, 3,
                    (byte)(scaleBlock.Length % 256), (byte)(scaleBlock.Length / 256)
                },
                scaleBlock,
                new byte[] { 174, 79, 0, 0, (byte)(wheelBlock.Length % 256), (byte)(wheelBlock.Length / 256) },
                wheelBlock
            };
            var flickBlock = flickParts.SelectMany(x => x).ToArray();

            // The last two bytes are placeholders, overwritten below with flickBlock's length.
            // flickBlock must therefore be complete before this patch.
            var initialFlickCheck = new byte[]
            {
                150, 33, 0, 0,
                174, varTemporaryNegXValue10, 0, 0, 3, 0,
                6, 4, 0,
                152, 33, 1, 0,
                174, temporaryOriginalAbsXValue13, 0, 0, 3, 0,
                6, 4, 0,
                152, 33, 1, 0,
                174, 33, 2, 0, 3, 0,
                6, 9, 0,
                182, varTemporaryNegXValue10, varRightAxisRotation7,
                182, temporaryOriginalAbsXValue13, varTemporaryNegYValue11,
                6, 0, 0
            };
            // Index-from-end patch: a 120-byte flickBlock writes 120, 0 into the final two bytes.
            initialFlickCheck[^2] = (byte)(flickBlock.Length % 256);
            initialFlickCheck[^1] = (byte)(flickBlock.Length / 256);

            // Carries the length of initialFlickCheck, which it directly precedes in
            // aboveThresholdParts.
            var initialFlickStart = new byte[]
            {
                209, (byte)flickStickDeltaOutputScalingFactorValueIndex,
                GetFirstNonZeroBit(controllerIndexBitmask),
                (byte)(initialFlickCheck.Length % 256), (byte)(initialFlickCheck.Length / 256)
            };
            // Repeats the same six bytes that initialFlickCheck emits just before its trailing
            // three-byte record. It is placed after flickBlock.
            var saveStartDirection = new byte[]
            {
                182, varTemporaryNegXValue10, varRightAxisRotation7,
                182, temporaryOriginalAbsXValue13, varTemporaryNegYValue11
            };
            // Reuses the prefix's sequences for slot 111, the two temporary X slots, slot 80, the
            // smoothing factor and the 237, 109, 114 triple. Edits to the prefix should keep this
            // copy aligned.
            var resetFlickState = new byte[]
            {
                207, (byte)flickStickDeltaOutputScalingFactorValueIndex,
                GetFirstNonZeroBit(controllerIndexBitmask),
                150, 111, 0, 0,
                150, varTemporaryNegXValue10, 0, 0,
                150, temporaryOriginalAbsXValue13, 0, 0,
                150, 80, 0, 0,
                232, 0, flickStickSmoothFactor, 0,
                237, 109, 114
            };

            // Like the flick header, this embeds sensitivity and the scale and wheel lengths. It
            // first compares the saved temporary X pair. Its trailing three-byte record carries
            // resetFlickState's length, and resetFlickState follows rotationBlock directly in
            // releaseParts.
            var rotationParts = new List<byte[]>
            {
                new byte[]
                {
                    238, varTemporaryNegXValue10, temporaryOriginalAbsXValue13,
                    varTemporaryNegXValue10, temporaryOriginalAbsXValue13, 79,
                    174, 79, 0, 0, 3, 0,
                    6, 12, 0,
                    150, 111, 0, 0,
                    150, varTemporaryNegXValue10, 0, 0,
                    150, temporaryOriginalAbsXValue13, 0, 0,
                    156, 79,
                    (byte)(analogGroup.FlickStickSensitivity % 256),
                    (byte)(analogGroup.FlickStickSensitivity / 256),
                    182, 32, 79,
                    158, 79, 232, 3,
                    182, 33, 79,
                    156, 33, 232, 3,
                    184, 32, 33,
                    183, 80, 32,
                    182, 32, 80,
                    191, 32,
                    172, 32, 232, 3,
                    (byte)(scaleBlock.Length % 256), (byte)(scaleBlock.Length / 256)
                },
                scaleBlock,
                new byte[] { 174, 79, 0, 0, (byte)(wheelBlock.Length % 256), (byte)(wheelBlock.Length / 256) },
                wheelBlock,
                new byte[] { 6, (byte)(resetFlickState.Length % 256), (byte)(resetFlickState.Length / 256) }
            };
            var rotationBlock = rotationParts.SelectMany(x => x).ToArray();

            // The header ends with rotationBlock's length, followed by rotationBlock itself and
            // then resetFlickState. This whole array becomes belowThresholdBlock.
            var releaseParts = new List<byte[]>
            {
                new byte[]
                {
                    150, 33, 0, 0,
                    174, varTemporaryNegXValue10, 0, 0, 3, 0,
                    6, 4, 0,
                    152, 33, 1, 0,
                    174, temporaryOriginalAbsXValue13, 0, 0, 3, 0,
                    6, 4, 0,
                    152, 33, 1, 0,
                    174, 33, 2, 0, 7, 0,
                    150, 111, 1, 0,
                    6, 4, 0,
                    150, 111, 0, 0,
                    174, 111, 0, 0,
                    (byte)(rotationBlock.Length % 256), (byte)(rotationBlock.Length / 256)
                },
                rotationBlock,
                resetFlickState
            };
            var belowThresholdBlock = releaseParts.SelectMany(x => x).ToArray();

            // The final record carries belowThresholdBlock's length. Because belowThresholdBlock
            // comes right after aboveThresholdBlock in flickStickMacro, it must be built first.
            var aboveThresholdParts = new List<byte[]>
            {
                new byte[] { 174, 111, 0, 0, (byte)(resetFlickState.Length % 256), (byte)(resetFlickState.Length / 256) },
                resetFlickState,
                initialFlickStart,
                initialFlickCheck,
                flickBlock,
                saveStartDirection,
                new byte[] { 6, (byte)(belowThresholdBlock.Length % 256), (byte)(belowThresholdBlock.Length / 256) }
            };
            var aboveThresholdBlock = aboveThresholdParts.SelectMany(x => x).ToArray();

            // Embeds FlickStickThreshold as two bytes and, through the patch below, the length of
            // aboveThresholdBlock.
            var thresholdCheck = new byte[]
            {
                172, counterVar6,
                (byte)(analogGroup.FlickStickThreshold % 256),
                (byte)(analogGroup.FlickStickThreshold / 256),
                0, 0
            };
            thresholdCheck[^2] = (byte)(aboveThresholdBlock.Length % 256);
            thresholdCheck[^1] = (byte)(aboveThresholdBlock.Length / 256);

            // Final layout of the threshold logic: check header, above-threshold block, then
            // below-threshold block.
            var flickStickMacro = new List<byte[]> { thresholdCheck, aboveThresholdBlock, belowThresholdBlock }
                .SelectMany(x => x).ToArray();
            // Same period record as the spring press program, taken from the performance setting.
            resultsList.Add(flickStickMacro);

            //Common Post-macro
            resultsList.Add(new byte[]
            {
                20, GetVirtualTimerPeriod(performance), 0
            });

            //set jump command final length
            var realNetSize = XBUtils.GetListRangeElementsTotalSize(ref resultsList, 0, resultsList.Count);
            // The offset is negative: it spans from the end of this three-byte record back to the
            // end of the prefix. With a prefix of 100 bytes and 500 bytes collected so far, it is
            // 100 - 503 = -403.
            var jumpLength = totalSize - (realNetSize + 3);
            // The two bytes keep the low 16 bits in two's complement, so -403 is written as 109,
            // 254 (0xFE6D).
            var len1 = (byte)(jumpLength & byte.MaxValue);
            var len2 = (byte)((jumpLength >> 8) & byte.MaxValue);
            var jumpEndOfMacroCommand = new byte[] { 6, len1, len2 };

            resultsList.Add(jumpEndOfMacroCommand);

            // Concatenates every segment into the single array returned to the caller.
            return resultsList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Assembles the spring-mode press program. It emits the deflection curve and a setup
        /// prefix, then per-axis input reading, scaling and noise filtering. Deflection scaling and
        /// max-deflection clamping follow, then conditional output to the destination stick axes.
        /// An optional profile-mode post block and the closing offset record come last. Returns
        /// null when smoothing is out of range.
        /// </summary>
        private static byte[] MouseStickSpringModePress(
            ConfigDataAnalyzer configDataAnalyzer,
            BaseDirectionalAnalogGroup directionalGroup,
            ref VirtualStickSettings virtualStickSettings,
            byte dstStickX,
            byte dstStickY,
            byte varGlobalX,
            byte varLocalX,
            byte varGlobalY,
            byte varLocalY,
            ref List<JALRALIA_GAMEPAD_STICK_DEFLECTION_POINT> deflectionPoints,
            bool invertX,
            bool invertY,
            ushort mouseControllerBitmask,
            byte modeIndex = 0)
        {
            // Truncated to a byte, like the flick program's point count.
            var deflectionPointsCount = (byte)deflectionPoints.Count;
            var resultsList = new List<byte[]>();

            // Each axis uses the smaller of its initial deflection and MaxDeflection; equal values
            // give MaxDeflection, which is the same number. For example, initial 40 with max 30
            // gives 30.
            uint effectiveDefX;
            uint effectiveDefY;
            if (virtualStickSettings.MaxDeflection > virtualStickSettings.InitialDeflection)
            {
                effectiveDefX = virtualStickSettings.InitialDeflection;
            }
            else
            {
                effectiveDefX = virtualStickSettings.MaxDeflection;
            }

            if (virtualStickSettings.MaxDeflection > virtualStickSettings.InitialDeflectionY)
            {
                effectiveDefY = virtualStickSettings.InitialDeflectionY;
            }
            else
            {
                effectiveDefY = virtualStickSettings.MaxDeflection;
            }

            // Input slot numbers, moved to a second pair when the group is bound to the virtual
            // right stick.
            byte varXCoord = 82;
            byte varYCoord = 90;
            if (directionalGroup.IsBoundToVirtualRightStick)
            {
                varXCoord = 93;
                varYCoord = 101;
            }
            // The cast happens before the range test, so a Smoothing value wider than a byte is
            // checked after truncation. No bytes are built when this returns null.
            if ((byte)directionalGroup.Smoothing is 0 or > 32)
            {
                return null;
            }
            // Smoothing is written twice, with operands 0 and 1, and the mouse controller bitmask
            // twice as byte pairs. This is followed by six slots set alongside zero operand pairs.
            var preInputXYSmoothWheelAndMaxMinDeltaValues = new byte[]
            {
                232, 0, (byte)directionalGroup.Smoothing, 0,
                232, 1, (byte)directionalGroup.Smoothing, 0,
                32,
                (byte)(mouseControllerBitmask % 256),
                (byte)(mouseControllerBitmask / 256),
                158,
                33,
                (byte)(mouseControllerBitmask % 256),
                (byte)(mouseControllerBitmask / 256),
                161,
                150, 159, 0, 0,
                150, 165, 0, 0,
                150, 162, 0, 0,
                150, 168, 0, 0,
                150, 172, 0, 0,
                150, 173, 0, 0
            };
            // Unlike the flick program, the curve comes before the setup bytes here. Both precede
            // totalSize, so both lie outside the span the closing offset covers.
            resultsList.Add(InitDeflection(ref deflectionPoints));

            resultsList.Add(preInputXYSmoothWheelAndMaxMinDeltaValues);

            var totalSize = resultsList.SelectMany(x => x).ToArray().Length;

            // X-axis handling embeds ScaleFactorX and NoiseFilter + 1 as byte pairs. A NoiseFilter
            // of 4 becomes 5, 0, and its working slots are 157–159 and 172.
            var hardcodedX = new byte[]
            {
                32,
                (byte)(mouseControllerBitmask % 256),
                (byte)(mouseControllerBitmask / 256),
                157,
                182, 159, 157,
                184, 159, 158,
                182, 158, 157,
                194, 159,
                156, 159,
                (byte)(directionalGroup.ScaleFactorX % 256),
                (byte)(directionalGroup.ScaleFactorX / 256),
                174, 159, 0, 0, 7, 0,
                150, 172, 0, 0,
                6, 10, 0,
                170, 172,
                (byte)((directionalGroup.NoiseFilter + 1) % 256),
                (byte)((directionalGroup.NoiseFilter + 1) / 256),
                4, 0,
                152, 172, 1, 0
            };
            resultsList.Add(hardcodedX);

            // The Y-axis counterpart uses ScaleFactorY and slots 160–162 and 173. It has two more
            // three-byte steps than the X block, writing slots 161 and 175.
            var hardcodedY = new byte[]
            {
                33,
                (byte)(mouseControllerBitmask % 256),
                (byte)(mouseControllerBitmask / 256),
                160,
                182, 162, 160,
                184, 161, 162,
                182, 162, 161,
                182, 161, 160,
                182, 175, 162,
                194, 162,
                156, 162,
                (byte)(directionalGroup.ScaleFactorY % 256),
                (byte)(directionalGroup.ScaleFactorY / 256),
                174, 162, 0, 0, 7, 0,
                150, 173, 0, 0,
                6, 10, 0,
                170, 173,
                (byte)((directionalGroup.NoiseFilter + 1) % 256),
                (byte)((directionalGroup.NoiseFilter + 1) / 256),
                4, 0,
                152, 173, 1, 0
            };
            resultsList.Add(hardcodedY);

            // The last two bytes are placeholders, patched below with deflectionCalculation's
            // length once that array exists.
            var deflectionCheck = new byte[]
            {
                222, 159, 162, varYCoord,
                193, varYCoord,
                182, varXCoord, varYCoord,
                224, varXCoord, deflectionPointsCount, 50,
                170, varXCoord, 1, 0, 11, 0,
                150, 159, 0, 0,
                150, 162, 0, 0,
                6, 0, 0
            };
            // Embeds the effective X and Y deflections computed above. An effective value of 300
            // becomes 44, 1.
            var deflectionCalculation = new byte[]
            {
                185, 159, varXCoord,
                186, 159, varYCoord,
                182, 163, varXCoord,
                152, 163, (byte)(effectiveDefX % 256), (byte)(effectiveDefX / 256),
                185, 163, 159,
                186, 163, varXCoord,
                156, 163, 1, 0,
                182, 159, 163,
                185, 162, varXCoord,
                186, 162, varYCoord,
                182, 166, varXCoord,
                152, 166, (byte)(effectiveDefY % 256), (byte)(effectiveDefY / 256),
                185, 166, 162,
                186, 166, varXCoord,
                156, 166, 1, 0,
                182, 162, 166
            };
            deflectionCheck[^2] = (byte)(deflectionCalculation.Length % 256);
            deflectionCheck[^1] = (byte)(deflectionCalculation.Length / 256);
            resultsList.Add(deflectionCheck);
            resultsList.Add(deflectionCalculation);

            // The smoothing segments are optional. A null or empty result from SmoothingDelta adds
            // nothing, and the move-back segment still follows.
            var leftXSmoothing = SmoothingDelta(false, directionalGroup.Smoothing, directionalGroup.NoiseFilter);
            if (leftXSmoothing is not null && leftXSmoothing.Length != 0)
            {
                resultsList.Add(leftXSmoothing);
            }

            var moveBackXCalc = new byte[]
            {
                182, 164, 163,
                195, 163, 2, 0,
                191, 164
            };
            resultsList.Add(moveBackXCalc);

            var rightYSmoothing = SmoothingDelta(true, directionalGroup.Smoothing, directionalGroup.NoiseFilter);
            if (rightYSmoothing is not null && rightYSmoothing.Length != 0)
            {
                resultsList.Add(rightYSmoothing);
            }

            var moveBackYCalc = new byte[]
            {
                182, 167, 166,
                195, 166, 2, 0,
                191, 167
            };
            resultsList.Add(moveBackYCalc);

            // The comparison value is MaxDeflection + 1, so a maximum of 100 emits 101, 0. Its
            // final two bytes are patched with the clamp block's length.
            var maxDeflectionCheck = new byte[]
            {
                222, 164, 167, varYCoord,
                170, varYCoord,
                (byte)((virtualStickSettings.MaxDeflection + 1) % 256),
                (byte)((virtualStickSettings.MaxDeflection + 1) / 256),
                3, 0,
                6, 0, 0
            };
            // The clamp block embeds MaxDeflection itself rather than the +1 value used in the
            // check above.
            var maxDeflectionClamp = new byte[]
            {
                182, 169, varYCoord,
                154, 169,
                (byte)(virtualStickSettings.MaxDeflection % 256),
                (byte)(virtualStickSettings.MaxDeflection / 256),
                182, 174, 164,
                185, 174, 169,
                186, 174, varYCoord,
                184, 164, 174,
                182, 175, 167,
                185, 175, 169,
                186, 175, varYCoord,
                184, 167, 175
            };
            maxDeflectionCheck[^2] = (byte)(maxDeflectionClamp.Length % 256);
            maxDeflectionCheck[^1] = (byte)(maxDeflectionClamp.Length / 256);
            resultsList.Add(maxDeflectionCheck);
            resultsList.Add(maxDeflectionClamp);

            // The final two placeholder bytes receive outputX's length before both arrays are
            // appended.
            var outputXCheck = new byte[] { 174, 165, 0, 0, 3, 0, 6, 6, 0, 174, 164, 0, 0, 0, 0 };
            var outputXParts = new List<byte[]>
            {
                new byte[]
                {
                    182, 165, 164,
                    195, 163, 2, 0,
                    192, 164,
                    200, varGlobalX, varLocalX, 8,
                    182, 34, 164,
                    183, 164, varLocalX
                }
            };
            // Inversion inserts one extra two-byte segment before the write to the destination
            // axis. It therefore changes outputX's length, which is why the length is patched
            // after assembly.
            if (invertX)
            {
                outputXParts.Add(new byte[] { 192, 34 });
            }
            // The destination's output bitmask is computed twice here, once for the low byte and
            // once for the high byte.
            outputXParts.Add(new byte[]
            {
                183, 34, varLocalX, dstStickX,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),
                34
            });
            var outputX = outputXParts.SelectMany(x => x).ToArray();

            // Same layout as the X output check, for the Y axis with slots 168 and 167.
            var outputYCheck = new byte[] { 174, 168, 0, 0, 3, 0, 6, 6, 0, 174, 167, 0, 0, 0, 0 };
            var outputYParts = new List<byte[]>
            {
                new byte[]
                {
                    182, 168, 167,
                    195, 166, 2, 0,
                    192, 167,
                    200, varGlobalY, varLocalY, 8,
                    182, 34, 167,
                    183, 167, varLocalY
                }
            };
            if (invertY)
            {
                outputYParts.Add(new byte[] { 192, 34 });
            }
            outputYParts.Add(new byte[]
            {
                183, 34, varLocalY, dstStickY,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),
                34
            });
            var outputY = outputYParts.SelectMany(x => x).ToArray();

            // Both checks are patched only after their output arrays are final, so inversion is
            // reflected in the embedded lengths.
            outputXCheck[^2] = (byte)(outputX.Length % 256);
            outputXCheck[^1] = (byte)(outputX.Length / 256);
            resultsList.Add(outputXCheck);
            resultsList.Add(outputX);
            outputYCheck[^2] = (byte)(outputY.Length % 256);
            outputYCheck[^1] = (byte)(outputY.Length / 256);
            resultsList.Add(outputYCheck);
            resultsList.Add(outputY);

            resultsList.Add(new byte[]
            {
                20, GetVirtualTimerPeriod(configDataAnalyzer.Performance), 0
            });

            // A mode-specific post block is added only for mode indices 1 through 19.
            // CompileProfileModeCheck's array must end with two bytes that are overwritten with
            // the post block's length.
            if (modeIndex is >= 1 and <= 19)
            {
                var profileModeCheck = CompileProfileModeCheck(modeIndex);

                var postMacroCommand = new byte[]
                {
                    5,
                    150, 5, 0, 0,
                    200, varGlobalX, varLocalX, 8,
                    183, 5, varLocalX, dstStickX,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),
                    5,
                    150, 5, 0, 0,
                    200, varGlobalY, varLocalY, 8,
                    183, 5, varLocalY, dstStickY,
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                    (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),
                    5,
                    20, 1, 0, 0
                };
                profileModeCheck[^2] = (byte)(postMacroCommand.Length % 256);
                profileModeCheck[^1] = (byte)(postMacroCommand.Length / 256);
                resultsList.Add(profileModeCheck);
                resultsList.Add(postMacroCommand);
            }

            // The same backward-offset computation as the flick program, measured against
            // totalSize taken after the curve and setup bytes.
            var myCurSize = XBUtils.GetListRangeElementsTotalSize(ref resultsList, 0, resultsList.Count);
            var jumpLength = totalSize - (myCurSize + 3);
            var len1 = (byte)(jumpLength & byte.MaxValue);
            var len2 = (byte)((jumpLength >> 8) & byte.MaxValue);
            var jumpEndOfMacroCommand = new byte[] { 6, len1, len2 };
            resultsList.Add(jumpEndOfMacroCommand);

            return resultsList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds the spring-mode release program: a 2 byte, one fixed sequence for each
        /// destination axis, then a closing 1 byte. varVirtual serves as the working slot for both
        /// axes, and each axis embeds its own destination's output bitmask.
        /// </summary>
        private static byte[] MouseStickSpringModeRelease(
            ConfigDataAnalyzer configDataAnalyzer,
            byte dstStickX,
            byte dstStickY,
            byte varGlobalX,
            byte varLocalX,
            byte varGlobalY,
            byte varLocalY,
            byte varVirtual)
        {
            var resultsList = new List<byte[]>();
            var macroCommand = new byte[]
            {
                2,
                150, varVirtual, 0, 0,
                200, varGlobalX, varLocalX, 8,
                183, varVirtual, varLocalX, dstStickX,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickX) / 256),
                varVirtual,
                150, varVirtual, 0, 0,
                200, varGlobalY, varLocalY, 8,
                183, varVirtual, varLocalY, dstStickY,
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) % 256),
                (byte)(configDataAnalyzer.GetOutputVirtualGamepadBitmask(dstStickY) / 256),
                varVirtual,
            };
            resultsList.Add(macroCommand);

            resultsList.Add(new byte[] { 1 });

            return resultsList.SelectMany(x => x).ToArray();
        }
    }
}
