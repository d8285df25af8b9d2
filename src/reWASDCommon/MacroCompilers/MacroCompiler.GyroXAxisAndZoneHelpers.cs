/*
 * Builds byte-coded macros for the gyro X axis and for other analog zones, and also provides two
 * predicates over a main and a shift stick group.
 * CompileGamepadGyroXZonesVirtualGlobalButtonManager drives the gyro path. It emits a variable
 * section and a header, calls CompileGamepadGyroXAxis once for GyroXPlus and once for GyroXMinus,
 * then appends an end marker and a trailing triple before registering the result with
 * AddCustomMacrosToList. Each axis call requests four virtual buttons through the shared
 * currentVirtualGlobalButtonIndex and virtualGlobalButtons, and uses CompileSingleAxisZones for
 * its three zone targets. CompileGroupZones and TriggerSkippedZoneFromDeadzone build other zone
 * blocks in the same byte format. Most blocks reserve a trailing two-byte size as zeros and patch
 * it, low byte first, once the following pieces exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using reWASDCommon.Infrastructure.Enums;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {


        /// <summary>
        /// Appends a 9-byte header and a 22-byte code block to macroList and returns true. The code
        /// block refers to the upper zone button once and to the current zone button twice. Each
        /// index is written low byte first, so index 300 becomes 44, 1.
        /// </summary>
        static bool TriggerSkippedZoneFromDeadzone(ref List<byte[]> macroList, byte zoneResult, VirtualGlobalAnalogButton upperZoneGlobalAnalogButton, VirtualGlobalAnalogButton currentZoneGlobalAnalogButton, XBBinding currentZoneBinding)
        {
            // Any null argument returns false before anything is built, so false always means
            // nothing was appended.
            if ((currentZoneBinding == null) || (macroList == null) || (upperZoneGlobalAnalogButton == null) || (currentZoneGlobalAnalogButton == null))
            {
                return false;
            }

            // A binding without this command also yields false, even when every other argument is
            // usable.
            if (!currentZoneBinding.IsSingleActivatorUserServiceCommandPresent)
            {
                return false;
            }

            // Nine bytes in all. MainCodeSize 3 equals the bytes after the two size bytes (9 − 6),
            // the same relation the other zone headers in this file keep.
            byte[] headerMacroBytes = new byte[]
            {
                0xAE,
                (byte)(zoneResult),
                (byte)(0x00),      // Threshold [0]
                (0x00),            // Threshold [1]
                        
                (0x03),            // MainCodeSize 3
                (0x00),
                        
                (0x06),            // LabelCodeSize 6
                (0x00),
                (0x00),
           };

            // 22 bytes: two 7-byte entries, a 5-byte Return naming the current zone button, and a
            // closing 3-byte triple.
            byte[] codeMacroBytes = new byte[]
            {
                3*8+7,0,0,
                (byte)(upperZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(upperZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                (byte)(15), (byte)(0x00),

                15*2, 0, 0,
                (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                (byte)(0x08), (byte)(0x00),
                0x5A, 0x00, 0x00, // Return
                (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                (byte)(20), (byte)(0x0A), (byte)(0x00)
            };

            // The header's last two bytes, the zeros after 0x06, are overwritten with the code
            // block length, here 22 and 0. The block must therefore be complete before this patch.
            headerMacroBytes[headerMacroBytes.Length - 2] = (byte)(codeMacroBytes.Length % 256);
            headerMacroBytes[headerMacroBytes.Length - 1] = (byte)(codeMacroBytes.Length / 256);
            // The header goes in before the code block. Both are appended, so they land after
            // whatever the list already holds.
            macroList.Add(headerMacroBytes);
            macroList.Add(codeMacroBytes);

            return true;
        }




        /// <summary>
        /// Builds one zone block for a two-axis group: a header, a Return, then an X check with its
        /// inside block and a Y check with its inside block, in that order. The X part labels Left
        /// and Right and uses direction values 4 and 8. The Y part swaps varValueX and varValueY,
        /// labels Down and Up, and uses 2 and 1. No button argument is null-checked, so a null one
        /// throws NullReferenceException at its first VirtualGlobalButtonIndex read.
        /// </summary>
        static byte[] CompileGroupZones(byte directionResult, byte zoneResult, byte zoneNumber,
            VirtualGlobalAnalogButton zoneGlobalAnalogButton,
            VirtualGlobalAnalogButton zoneUpGlobalAnalogButton,
            VirtualGlobalAnalogButton zoneDownGlobalAnalogButton,
            VirtualGlobalAnalogButton zoneLeftGlobalAnalogButton,
            VirtualGlobalAnalogButton zoneRightGlobalAnalogButton,
            byte varValueX, byte varValueY,
            ushort thresholdBeginX, ushort thresholdBeginY, ushort thresholdEndX = 0, ushort thresholdEndY = 0)
        {
            // 34 bytes: six fixed bytes, five 5-byte label entries (zone, Up, Down, Left, Right)
            // and a closing 0x06 triple. MainCodeSize 28 is 34 − 6. The last two bytes are patched
            // with the body length further down.
            byte[] headerMacroBytes = new byte[]
            {
                0xAE,
                (byte)(zoneResult),
                (byte)(zoneNumber),      // Threshold [0]
                (0x00),            // Threshold [1]
                        
                (0x1C),            // MainCodeSize 28
                (0x00),
                        
                (0x5B),            // LabelCodeSize 91
                (0x00),
                (0x00),  
                (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // Label (label name)
                (0x5B),             // >> ReLabelCodeSize 91
                (0x00),
                (0x00),
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (0x5B),             // >> ReLabelCodeSize 91
                (0x00),
                (0x00),
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (0x5B),             // >> ReLabelCodeSize 91
                (0x00),
                (0x00),
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (0x5B),             // >> ReLabelCodeSize 91
                (0x00),
                (0x00),
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (0x06),             // LabelCodeSize = 6
                (0x00),
                (0x00)
            };

            // Five bytes, a Return naming the zone button, placed directly after the header in the
            // output.
            byte[] finishingMacroBytes = new byte[]
            {
                0x5A, 0x00, 0x00, // Return
                (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256), // ControllerIndexBitMask
            };

            // The X check is a 9-byte prefix, an optional 6-byte end-threshold entry, a 6-byte
            // begin-threshold entry and a 13-byte relabel tail. That gives 28 bytes, or 34 when
            // thresholdEndX is set.
            List<byte[]> mainCheckMacroBytesList = new List<byte[]>
            {
                new byte[] {
                    0xB6, (byte)(0x59), varValueX,
                    0xBF, (byte)(0x59),
                    (byte)(0xDE), (byte)(0x59), varValueY,
                    (byte)(0x59)
                }
            };
            // An end threshold of zero, the default, leaves this entry out entirely, so only the
            // begin threshold is tested. Its size value 6 equals the length of the begin-threshold
            // entry that follows it.
            if (thresholdEndX > 0)
            {
                mainCheckMacroBytesList.Add(new byte[] {
                    0xAA, (byte)(0x59), (byte)(thresholdEndX % 256), (byte)(thresholdEndX / 256),
                    6, (byte)(0x00)
                });
            }
            // Always emitted. Its size value 13 equals the length of the relabel tail added next.
            // Thresholds are written low byte first, so 1000 becomes 232, 3.
            mainCheckMacroBytesList.Add(new byte[] {
                0xAA, (byte)(0x59), (byte)(thresholdBeginX % 256), (byte)(thresholdBeginX / 256),
                (byte)(13), (byte)(0x00)
            });
            // The two zeros after 0x06 at the end of this tail are later overwritten with the
            // length of mainCheckInsideMacroBytes.
            mainCheckMacroBytesList.Add(new byte[]
            {
                (byte)(0x5B), 0x00, 0x00,
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (0x5B),             // ReLabelCodeSize = 91,
                (0x00),
                (0x00),
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (0x06),             // LabelCodeSize = 6
                (0x00),
                (0x00)
            });
            // ToArray produces a new array, so the patches applied to mainCheckMacroBytes below
            // change this flattened copy and not the list's pieces.
            byte[] mainCheckMacroBytes = mainCheckMacroBytesList.SelectMany(x => x).ToArray();
            // 55 bytes. Several constants equal byte counts inside this block. The 27 matches the
            // bytes from the next entry through the 0x06, 24, 0 triple. The 24 (written 36 − 12)
            // matches the bytes from after that triple to the end. Each 0x06, 0x05 triple is
            // followed by a 5-byte Return. Changing the length of any entry breaks these matches.
            byte[] mainCheckInsideMacroBytes = new byte[]
            {
                0xC3, (byte)(varValueX), 27, 0x00,
                (byte)(0xAE), (byte)(directionResult), (byte)(4), (byte)(0x00),
                (byte)(0x08), (byte)(0x00),
                0x5B, 0x00, 0x00,
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (byte)(0x06), (byte)(0x05), 0x00,
                0x5A, 0x00, 0x00,
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),

                0x5B, 0x00, 0x00,
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),  // ReLabel (label name)
                (byte)(0x06), (byte)(36-12), 0x00,

                0x5B, 0x00, 0x00,
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (byte)(0xAE), (byte)(directionResult), (byte)8, (byte)(0x00),
                (byte)(0x08), (byte)(0x00),

                0x5B, 0x00, 0x00,
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),  // ReLabel (label name)

                (byte)(0x06), (byte)(0x05), 0x00,
                0x5A, 0x00, 0x00,
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };
            // The list variable is reused for Y. The X pieces were already flattened, so
            // reassigning it leaves them intact. This prefix is the X prefix with varValueY and
            // varValueX swapped.
            mainCheckMacroBytesList = new List<byte[]>
            {
                new byte[] {
                    0xB6, (byte)(0x59), varValueY,
                    0xBF, (byte)(0x59),
                    (byte)(0xDE), (byte)(0x59), varValueX,
                    (byte)(0x59)
                }
            };
            // Same rule as for X: the 6-byte end-threshold entry exists only when thresholdEndY is
            // above zero.
            if (thresholdEndY > 0)
            {
                mainCheckMacroBytesList.Add(new byte[] {
                    0xAA, (byte)(0x59), (byte)(thresholdEndY % 256), (byte)(thresholdEndY / 256),
                    6, (byte)(0x00)
                });
            }
            mainCheckMacroBytesList.Add(new byte[] {
                0xAA, (byte)(0x59), (byte)(thresholdBeginY % 256), (byte)(thresholdBeginY / 256),
                (byte)(13), (byte)(0x00)
            });
            // Up and Down take the places that Left and Right hold in the X tail. The trailing
            // zeros are patched with the Y inside block length.
            mainCheckMacroBytesList.Add(new byte[]
            {
                (byte)(0x5B), 0x00, 0x00,
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (0x5B),             // ReLabelCodeSize = 91,
                (0x00),
                (0x00),
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (0x06),             // LabelCodeSize = 6
                (0x00),
                (0x00)
            });
            // Mirrors the X inside block with the same 55-byte layout and the same internal
            // counts, but reads varValueY and emits direction values 2 and 1 instead of 4 and 8.
            // It uses Down where X uses Left and Up where X uses Right.
            byte[] mainCheckInsideMacroBytes2 = new byte[]
            {
                0xC3, (byte)(varValueY), 27, 0x00,
                (byte)(0xAE), (byte)(directionResult), (byte)(2), (byte)(0x00),
                (byte)(0x08), (byte)(0x00),
                0x5B, 0x00, 0x00,
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),  // ReLabel (label name)
                (byte)(0x06), (byte)(0x05), 0x00,
                0x5A, 0x00, 0x00,
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),

                0x5B, 0x00, 0x00,
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)
                (byte)(0x06), (byte)(36-12), 0x00,

                0x5B, 0x00, 0x00,
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),  // ReLabel (label name)

                (byte)(0xAE), (byte)(directionResult), (byte)(1), (byte)(0x00),
                (byte)(0x08), (byte)(0x00),

                0x5B, 0x00, 0x00,
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // ReLabel (label name)

                (byte)(0x06), (byte)(0x05), 0x00,
                0x5A, 0x00, 0x00,
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };

            byte[] mainCheckMacroBytes2 = mainCheckMacroBytesList.SelectMany(x => x).ToArray();

            // The body length counts every piece after the header. With both end thresholds zero
            // it is 5 + 28 + 55 + 28 + 55 = 171, written as 171, 0. With both set it is 183.
            int bodyMacroLength = finishingMacroBytes.Length + mainCheckMacroBytes.Length + mainCheckInsideMacroBytes.Length + mainCheckMacroBytes2.Length + mainCheckInsideMacroBytes2.Length;
            headerMacroBytes[headerMacroBytes.Length - 2] = (byte)(bodyMacroLength % 256);
            headerMacroBytes[headerMacroBytes.Length - 1] = (byte)(bodyMacroLength / 256);

            // Each check's trailing size is the length of its own inside block, 55 for both with
            // the current layouts.
            mainCheckMacroBytes[mainCheckMacroBytes.Length - 2] = (byte)(mainCheckInsideMacroBytes.Length % 256);
            mainCheckMacroBytes[mainCheckMacroBytes.Length - 1] = (byte)(mainCheckInsideMacroBytes.Length / 256);

            mainCheckMacroBytes2[mainCheckMacroBytes2.Length - 2] = (byte)(mainCheckInsideMacroBytes2.Length % 256);
            mainCheckMacroBytes2[mainCheckMacroBytes2.Length - 1] = (byte)(mainCheckInsideMacroBytes2.Length / 256);


            // Output order is header, Return, X check, X inside, Y check, Y inside. The body
            // length above assumes exactly these five pieces follow the header.
            var macroList = new List<byte[]>
            {
                headerMacroBytes, finishingMacroBytes, mainCheckMacroBytes, mainCheckInsideMacroBytes, mainCheckMacroBytes2, mainCheckInsideMacroBytes2,
            };

            return macroList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds a 19-byte block for one zone: a 14-byte header with a single label entry for the
        /// zone button, followed by the 5-byte Return. MainCodeSize 8 is 14 − 6.
        /// </summary>
        static byte[] CompileSingleAxisZones(byte zoneResult, byte zoneNumber, VirtualGlobalAnalogButton zoneGlobalAnalogButton)
        {
            byte[] headerMacroBytes = new byte[]
            {
                0xAE,
                (byte)(zoneResult),
                (byte)(zoneNumber),      // Threshold [0]
                (0x00),            // Threshold [1]

                (0x08),            // MainCodeSize 8
                (0x00),

                (0x5B),            // LabelCodeSize 91
                (0x00),
                (0x00),
                (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // Label (label name)
                (0x06),             // LabelCodeSize = 6
                (0x00),
                (0x00)
            };

            byte[] finishingMacroBytes = new byte[]
            {
                0x5A, 0x00, 0x00, // Return
                (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256), // ControllerIndexBitMask
            };

            // The header's trailing bytes receive the Return block length, 5 and 0.
            headerMacroBytes[headerMacroBytes.Length - 2] = (byte)(finishingMacroBytes.Length % 256);
            headerMacroBytes[headerMacroBytes.Length - 1] = (byte)(finishingMacroBytes.Length / 256);

            var macroList = new List<byte[]>
            {
                headerMacroBytes, finishingMacroBytes
            };
            return macroList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Returns true in two cases. For layer 0, the main group must be bound to a virtual left
        /// stick, a virtual right stick or flick stick, and any shift group is ignored. For a
        /// higher layer, there must be a shift group, neither group may use diagonal directions,
        /// and the shift group must not be unmapped. A negative modeIndex, or a higher layer with
        /// no shift group, returns false.
        /// </summary>
        static bool IsVirtualStickInheritFromMainToShift(ControllerTypeEnum controllerType, int modeIndex, BaseDirectionalGroup mainStickGroup, BaseDirectionalGroup shiftStickGroup = null)
        {
            bool isVirtualStickInheritFromMainToShift = false;
            if (modeIndex == 0)
                isVirtualStickInheritFromMainToShift = mainStickGroup.IsBoundToVirtualLeftStick || mainStickGroup.IsBoundToVirtualRightStick || mainStickGroup.IsBoundToFlickStick;
            if ((modeIndex > 0) && (shiftStickGroup != null))
            {
                // Both groups are cast to BaseDirectionalAnalogGroup, so any other
                // BaseDirectionalGroup subtype passed for a shift layer throws
                // InvalidCastException.
                bool isDiagonalDirectionsMain = ((BaseDirectionalAnalogGroup)mainStickGroup).IsDiagonalDirections;
                bool isDiagonalDirectionsShift = ((BaseDirectionalAnalogGroup)shiftStickGroup).IsDiagonalDirections;

                // For SNES controller types the diagonal settings are ignored, so only the mapping
                // checks decide.
                if (controllerType.IsSNES())
                {
                    isDiagonalDirectionsMain = false;
                    isDiagonalDirectionsShift = false;
                }

                // For a virtual left or right stick, the shift group must have no virtual mapping
                // in any direction.
                if ((mainStickGroup.IsBoundToVirtualLeftStick || mainStickGroup.IsBoundToVirtualRightStick) && 
                    !isDiagonalDirectionsMain && !isDiagonalDirectionsShift &&
                    !shiftStickGroup.IsAnyDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped)
                    isVirtualStickInheritFromMainToShift = true;

                // Flick stick looks only at the X direction, so a shift group with only a Y
                // virtual mapping still yields true.
                if (mainStickGroup.IsBoundToFlickStick && !isDiagonalDirectionsMain && !isDiagonalDirectionsShift && !shiftStickGroup.IsXDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped)
                    isVirtualStickInheritFromMainToShift = true;
            }

            return isVirtualStickInheritFromMainToShift;
        }

        /// <summary>
        /// Follows the same rules as IsVirtualStickInheritFromMainToShift, but only for flick
        /// stick. A virtual left or right stick binding never makes it true, in layer 0 or above.
        /// </summary>
        static bool IsFlickStickInheritFromMainToShift(ControllerTypeEnum controllerType, int modeIndex, BaseDirectionalGroup mainStickGroup, BaseDirectionalGroup shiftStickGroup = null)
        {
            bool isFlickStickInheritFromMainToShift = false;

            if (modeIndex == 0)
                isFlickStickInheritFromMainToShift = mainStickGroup.IsBoundToFlickStick;

            // Shift layers repeat the flick-stick test of the virtual-stick variant, including the
            // cast and the SNES override.
            if ((modeIndex > 0) && (shiftStickGroup != null))
            {
                bool isDiagonalDirectionsMain = ((BaseDirectionalAnalogGroup)mainStickGroup).IsDiagonalDirections;
                bool isDiagonalDirectionsShift = ((BaseDirectionalAnalogGroup)shiftStickGroup).IsDiagonalDirections;

                if (controllerType.IsSNES())
                {
                    isDiagonalDirectionsMain = false;
                    isDiagonalDirectionsShift = false;
                }

                if (mainStickGroup.IsBoundToFlickStick && !isDiagonalDirectionsMain && !isDiagonalDirectionsShift && !shiftStickGroup.IsXDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped)
                    isFlickStickInheritFromMainToShift = true;
            }

            return isFlickStickInheritFromMainToShift;
        }

        /// <summary>
        /// Compiles one direction of the gyro X axis into a nested block: a group header, a child
        /// header carrying the layer, a reset section for four virtual buttons, and a body that
        /// uses the raw delta, checks zones and lays out three zone targets. After tracing, it
        /// returns null for a non-gamepad controller, for a direction other than GyroXPlus or
        /// GyroXMinus, or when any of the four buttons is null or invalid.
        /// </summary>
        static byte[] CompileGamepadGyroXAxis(ref uint currentVirtualGlobalButtonIndex, byte varSrcRawDelta, VirtualGlobalAnalogButtonEnum directionGlobalAnalogButtonType,
            ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask,
            int modeIndex)
        {
            var macroList = new List<byte[]>();
            if (!controllerType.IsGamepad())
            {
                Tracer.TraceWrite($"CompileGamepadAnalogSingleAxis: invalid ControllerType");
                return null;
            }

            // Each direction maps to its own high, medium and low button types, so the plus and
            // minus calls request different types.
            VirtualGlobalAnalogButtonEnum high, med, low;
            switch (directionGlobalAnalogButtonType)
            {
                case VirtualGlobalAnalogButtonEnum.GyroXPlus:
                    high = VirtualGlobalAnalogButtonEnum.GyroHighXPlus;
                    med = VirtualGlobalAnalogButtonEnum.GyroMedXPlus;
                    low = VirtualGlobalAnalogButtonEnum.GyroLowXPlus;
                    break;
                case VirtualGlobalAnalogButtonEnum.GyroXMinus:
                    high = VirtualGlobalAnalogButtonEnum.GyroHighXMinus;
                    med = VirtualGlobalAnalogButtonEnum.GyroMedXMinus;
                    low = VirtualGlobalAnalogButtonEnum.GyroLowXMinus;
                    break;
                default:
                    Tracer.TraceWrite($"CompileGamepadAnalogSingleAxis: invalid DirectionGlobalButtonType");
                    return null;
            }

            // In the emitted assignment, the operator byte is the only byte that differs between
            // the two directions.
            byte assignmentOperator = 0xC3; // +
            if (directionGlobalAnalogButtonType == VirtualGlobalAnalogButtonEnum.GyroXMinus)
                assignmentOperator = 0xC4; // -

            // The four requests share currentVirtualGlobalButtonIndex by reference and run in a
            // fixed order: current, then high, medium and low. The mode index is cast to byte, so
            // 256 would become 0.
            VirtualGlobalAnalogButton currentGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, directionGlobalAnalogButtonType, (byte)(modeIndex), true);
            VirtualGlobalAnalogButton highGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, high, (byte)modeIndex, true);
            VirtualGlobalAnalogButton medGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, med, (byte)modeIndex, true);
            VirtualGlobalAnalogButton lowGlobalAnalogButton = virtualGlobalButtons.GetVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask, low, (byte)modeIndex, true);
            // One missing or invalid button aborts the whole direction with null.
            if ((currentGlobalAnalogButton == null) || (!currentGlobalAnalogButton.IsValid()) || (highGlobalAnalogButton == null) || (!highGlobalAnalogButton.IsValid()) || (medGlobalAnalogButton == null) || (!medGlobalAnalogButton.IsValid()) || (lowGlobalAnalogButton == null) || (!lowGlobalAnalogButton.IsValid()))
            {
                Tracer.TraceWrite($"CompileGamepadAnalogSingleAxis: GetVirtualGlobalAnalogButton failed");
                return null;
            }
            var globalAnalogGamepadStickButtons = new List<VirtualGlobalAnalogButton>()
            {
                currentGlobalAnalogButton,
                highGlobalAnalogButton,
                medGlobalAnalogButton,
                lowGlobalAnalogButton,
            };
            // Five bytes. The last two are patched with the child header length, 5 and 0.
            byte[] headerGroupMacroBytes = new byte[]
            {
                0xD0, // GroupCode
                (byte)(0x0A),
                (byte)(0x00),
                (byte)(0x00),      // ChildMacroCodeSize [0]
                (byte)(0x00),      // ChildMacroCodeSize [1]
            };

            // Five bytes. The last two are patched with the length of the reset section, including
            // its trailing 0x06 triple.
            byte[] headerChildMacroBytes = new byte[]
            {
                0xD0, // GroupChildCode
                (byte)(0x01),
                (byte)(modeIndex),     // Layer
                (byte)(0x00),      // RelativeMacroCodeSize [0]
                (byte)(0x00),      // RelativeMacroCodeSize [1]
            };

            // reset virtual buttons
            var resetMacroBytesList = new List<byte[]>();
            // The 0x06, 0, 0 triple closes the reset section. Its two zeros are later overwritten
            // with the body length, so the triple must stay last in that section.
            resetMacroBytesList.Add(CompileVirtualGlobalAnalogButtonReset(ref globalAnalogGamepadStickButtons));
            resetMacroBytesList.Add(new byte[] { 0x06, 0x00, 0x00 });
            byte[] headerMacroBytes = resetMacroBytesList.SelectMany(x => x).ToArray();

            // 19 bytes: a 6-byte test on byte 0xA1 with value 1, a 5-byte label entry for the
            // current button, a 0x06, 0x05 triple and a 5-byte Return for the same button. The
            // 0x08 in the test equals the 5 + 3 bytes that follow it before the Return.
            byte[] jmpCheckMacroBytes = new byte[]
            {
                0xAA,        // IfCode
                (byte)(0xA1),
                (byte)(0x01),
                (byte)(0x00),
                (byte)(0x08),
                (byte)(0x00),

                (byte)(0x5B),
                (byte)(0x00),
                (byte)(0x00),
                (byte)(currentGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(currentGlobalAnalogButton.VirtualGlobalButtonIndex / 256),    // Label (label name)

                (byte)(0x06),
                (0x05),
                (0x00),

                (byte)(0x5A), (byte)(0x00), (byte)(0x00), // Return
                (byte)(currentGlobalAnalogButton.VirtualGlobalButtonIndex % 256), (byte)(currentGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };

            // CompileSingleAxisZones(...) generates little group zones macro to store/remap directional analog values to virtual global buttons to allow parent macro use them leter for calculations
            byte[] jmpCheckInsideMacroBytes = CompileSingleAxisZones(161, 3, highGlobalAnalogButton);   // Create Jump target section for HighX

            // 161 is 0xA1, the same byte the test above reads and the zone check below names last.
            // Zone numbers 3, 2 and 1 go with the high, medium and low buttons, and each call
            // yields 19 bytes.
            byte[] jmpCheckInsideMacroBytes2 = CompileSingleAxisZones(161, 2, medGlobalAnalogButton);   // Create Jump target section for MedX

            byte[] jmpCheckInsideMacroBytes3 = CompileSingleAxisZones(161, 1, lowGlobalAnalogButton);   // Create Jump target section for LowX

            // 11 bytes. varSrcRawDelta appears only in the third byte, and the fourth byte is the
            // operator chosen for the direction.
            byte[] assignMacroBytes = new byte[]
            {
                0xB6, (byte)(0x5A), varSrcRawDelta,
                assignmentOperator, (byte)(0x5A), (byte)(0x04), (byte)(0x00),
                0x96, (byte)(0x5A), (byte)(0x00), (byte)(0x00)
            };
            // Seven bytes ending in 0xA2 and 0xA1. In the manager, bytes 0xA2, 0xA3 and 0xA4 are
            // paired with XLow, XMed and XHigh.
            byte[] zoneCheckMacroBytes = new byte[]
            {
                0xBF, (byte)(0x5A), 0xE1, (byte)(0x5A), (byte)(0x03), (byte)(0xA2), (byte)(0xA1)
            };
            // The body is assignment, zone check, 0xA1 test, then the high, medium and low zone
            // blocks: 11 + 7 + 19 + 3 × 19 = 94 bytes.
            byte[] bodyMacroBytes = new List<byte[]>
            {
                assignMacroBytes, zoneCheckMacroBytes, jmpCheckMacroBytes, jmpCheckInsideMacroBytes, jmpCheckInsideMacroBytes2, jmpCheckInsideMacroBytes3
            }.SelectMany(x => x).ToArray();

            // Each trailing size covers only the piece directly after it. The group header gets 5,
            // the child header gets the reset length, and the reset triple gets the body length,
            // for example 94, 0.
            headerGroupMacroBytes[headerGroupMacroBytes.Length - 2] = (byte)(headerChildMacroBytes.Length % 256);
            headerGroupMacroBytes[headerGroupMacroBytes.Length - 1] = (byte)(headerChildMacroBytes.Length / 256);

            headerChildMacroBytes[headerChildMacroBytes.Length - 2] = (byte)(headerMacroBytes.Length % 256);
            headerChildMacroBytes[headerChildMacroBytes.Length - 1] = (byte)(headerMacroBytes.Length / 256);

            headerMacroBytes[headerMacroBytes.Length - 2] = (byte)(bodyMacroBytes.Length % 256);
            headerMacroBytes[headerMacroBytes.Length - 1] = (byte)(bodyMacroBytes.Length / 256);

            // Pieces are appended in the same order in which their sizes were chained.
            macroList.Add(headerGroupMacroBytes);
            macroList.Add(headerChildMacroBytes);
            macroList.Add(headerMacroBytes);
            macroList.Add(bodyMacroBytes);
            return macroList.SelectMany(x => x).ToArray();
        }
        /// <summary>
        /// Emits the gyro X macro: a variable section holding XLow/XMed/XHigh, a header, the
        /// positive and negative direction blocks, an end marker and a trailing three-byte value.
        /// The result is then registered as a "skip" macro. Returns false for a non-gamepad
        /// controller, when either direction fails to compile, or when AddCustomMacrosToList fails.
        /// </summary>
        static bool CompileGamepadGyroXZonesVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex, BaseDirectionalAnalogGroup analogGroup, ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            var macroList = new List<byte[]>();
            if (!controllerType.IsGamepad())
                return false;

            // 20 bytes: a four-byte lead, then three 0x96 entries pairing 0xA2, 0xA3 and 0xA4 with
            // XLow, XMed and XHigh, each written low byte first, then the controller bitmask and
            // 0xA8. An XLow of 500 is written 244, 1.
            byte[] globalVariableSection = new byte[]
            {
                        0xE8, // Global variable declaration
                        (byte)(0),
                        (byte)(10),
                        (byte)(00),
                        (0x96),
                        (0xA2),
                        (byte)(analogGroup.XLow % 256), (byte)(analogGroup.XLow / 256),
                        (0x96),
                        (0xA3),
                        (byte)(analogGroup.XMed % 256), (byte)(analogGroup.XMed / 256),
                        (0x96),
                        (0xA4),
                        (byte)(analogGroup.XHigh % 256), (byte)(analogGroup.XHigh / 256),
                        (0x2D),
                        (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
                        0xA8                          // End of variable initialization
            };
            macroList.Add(globalVariableSection);
            // The list holds only the variable section at this point, so the length is 20.
            int globalVariableSectionLength = macroList.SelectMany(x => x).ToArray().Length;
            // 40 bytes that work on 0xAB as the inline comments describe. They end in a 0x9C entry
            // whose FalseCodeSize is a fixed 100 here.
            byte[] headerMacroBytes = new byte[]
            {
                (0x2D),
                (byte)(controllerIndexBitmask % 256), (byte)(controllerIndexBitmask / 256),
                (0xA5), //Variable [Reserved #1]                 
                (0xB6), (0xAB),  (0xA5), //Variable[Reserved #1] = [varSrcRawGyroX];
                (0xB8), (0xAB), (0xA8), (0xB6), (0xA8), (0xA5), //  [varSrcRawGyroX] <<=<< [varScratchGyroYawValue] = [varSrcRawGyroX];

                (0xE9),
                (0x00), (0xAB), (0xAB), (0x9E), (0xAB), (0x00), (byte)(0x80),
                (0xB5),(0xAB), (0xFF), (0xFF), (0xFF), (0xFF) , (0x03), (0x00),

                (0x06), (byte)(0x04), 0, // ControllerIndexBitMaskFlagsExtended=4

                (0x96), (0xAB), 0x00, 0x00, // [Reserved #1] = 0

                (0x9C),  (0xAB),
                0x64, 0x00  ,      // FalseCodeSize=100
            };
            macroList.Add(headerMacroBytes);

            // Both directions read 0xAB, the byte the header works on, and share the button index
            // counter, so the minus side requests its buttons after the plus side. A null from
            // either side returns false before anything is registered.
            var positiveSideResult = CompileGamepadGyroXAxis(ref currentVirtualGlobalButtonIndex, 0xAB, VirtualGlobalAnalogButtonEnum.GyroXPlus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex);
            if (positiveSideResult == null)
                return false;
            macroList.Add(positiveSideResult);

            var negativeSideResult = CompileGamepadGyroXAxis(ref currentVirtualGlobalButtonIndex, 0xAB, VirtualGlobalAnalogButtonEnum.GyroXMinus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex);
            if (negativeSideResult == null)
                return false;
            macroList.Add(negativeSideResult);


            // Three bytes placed after both direction blocks.
            byte[] finishingMacroBytes = new byte[]
            {
                0x14,  // End
                (0x04), (0x00)
            };

            macroList.Add(finishingMacroBytes);

            // Taken over the whole list, after the end marker is added and before the trailing
            // triple exists.
            int totalMacroSize = XBUtils.GetListRangeElementsTotalSize(ref macroList, 0, macroList.Count);
            // The +3 matches the three-byte triple appended next, which the total does not yet
            // include. For example, a total of 200 gives 20 − 203 = −183. The masks then store its
            // low 16 bits in two's complement, 73 and 255.
            int mainMacroSize = globalVariableSectionLength - (totalMacroSize + 3);
            byte lByte = (byte)((int)mainMacroSize & 255);
            byte hByte = (byte)((int)mainMacroSize >> 8 & 255);

            byte[] jmpToEndMacroBytes = new byte[]
            {
                (0x06), lByte, hByte
            };
            macroList.Add(jmpToEndMacroBytes);



            byte[] finalMacroBytes;
            finalMacroBytes = macroList.SelectMany(x => x).ToArray();
            if (finalMacroBytes.Length > 0)
            {
                // add Skip macro
                byte[] tc = new byte[1];
                // Registers the whole macro through AddCustomMacrosToList with the value 202 and
                // the name "skip", passing tc, a one-byte array, beside the macro bytes. A false
                // result is traced and returned as false.
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0 /*isRemap*/, ref finalMacroBytes, ref tc, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, (int)0, 0, 0, 0, 0, 0, 0, 0, 202 /*skip*/, 0, 0, 0, true, "skip"))
                {
                    Tracer.TraceWrite($"CompileGamepadGyroXZonesVirtualGlobalButtonManager: TotalMacroSizeError!");
                    return false;
                }
            }

            // Returns true only after both directions compiled and registration succeeded.
            return true;
        }

    }
}
