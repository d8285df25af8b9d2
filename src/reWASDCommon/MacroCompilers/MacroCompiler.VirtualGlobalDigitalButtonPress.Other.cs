/*
 * Emits byte-code fragments for the macro compiler's analog zone handling and decides whether a
 * main mode's virtual or flick stick carries over to a shift mode. Every script is built from
 * fixed byte arrays into which virtual button indices, thresholds and variable slots are written
 * as two bytes, low byte first. Sizes are then patched into the two bytes that follow a header or
 * an opcode 6, so a fragment can jump over the blocks behind it. The two predicate methods only
 * read the directional groups and the controller type, and change nothing.
 */
using reWASDCommon.Data.BackupData;
using reWASDCommon.Data.Mappings;
using reWASDCommon.Data.MouseControl;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using Utils = JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.Macro.KeyBindCompiler;
using XBEliteWPF.Infrastructure.Macro.KeyBindCompiler.Data.ModeDefinitions;
using XBEliteWPF.Infrastructure.Macro.KeyBindCompiler.KeyBindMacro;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindings_Collection;
using XBEliteWPF.Infrastructure.Macro.KeyBindCompiler.Data;
using XBEliteWPF.Infrastructure.ProfileBuilder;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Infrastructure;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Appends a reset script for a zone that was skipped because the stick came out of the
        /// deadzone, but only for bindings with a single-activator user service command. It returns
        /// true once both arrays have been added to macroList. The list is extended in place and
        /// never reassigned.
        /// </summary>
        private static bool TriggerSkippedZoneFromDeadzone(ref List<byte[]> macroList, byte zoneResult, VirtualGlobalAnalogButton upperZoneGlobalAnalogButton, VirtualGlobalAnalogButton currentZoneGlobalAnalogButton, XBBinding currentZoneBinding)
        {
            // Any null argument ends the method before anything is added, so macroList is left as
            // it was.
            if (currentZoneBinding == null || macroList == null || upperZoneGlobalAnalogButton == null || currentZoneGlobalAnalogButton == null)
            {
                return false;
            }
            // Bindings without this command get no reset script, and the caller sees false.
            if (!currentZoneBinding.IsSingleActivatorUserServiceCommandPresent)
            {
                return false;
            }

            // The header has the same form as the zone compilers' headers but puts 0 where they
            // put zoneNumber. The 3 is the byte count of the 6, 0, 0 tail, and the last two bytes
            // are placeholders filled in below.
            byte[] resetMacro = new byte[9] {
            174, zoneResult, 0, 0, 3, 0,
            6,
            0, 0
            };


            // Holds three button blocks of 7, 7 and 8 bytes, 22 in all. The first refers to the
            // upper zone's button and the other two to the current zone's button. Each index is
            // split into a low and a high byte, so index 300 becomes 44, 1.
            byte[] macroResetUpperZoneBack = new byte[]
            {
            //script opcode:
            31, 0, 0,
            //button
            (byte)(upperZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(upperZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            15, 0,
            //skip script:
            30, 0, 0,
            //button
            (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            8, 0,
            //skip script:
            90, 0, 0,
            //button
            (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(currentZoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            20, 10,
            0
            };

            // Writes the body length after the header's opcode 6. With the 22-byte body this
            // stores 22, 0.
            resetMacro[resetMacro.Length - 2] = (byte)(macroResetUpperZoneBack.Length % 256);
            resetMacro[resetMacro.Length - 1] = (byte)(macroResetUpperZoneBack.Length / 256);

            // The header must come directly before its body, because the patched length counts the
            // bytes that follow it.
            macroList.Add(resetMacro);
            macroList.Add(macroResetUpperZoneBack);

            return true;
        }

        /// <summary>
        /// Builds one zone's script for a two-axis group. The parts are a header that checks the
        /// zone and its four direction buttons, a zone reset, then an X-axis block and a Y-axis
        /// block. Each axis block has a threshold header and a skip body that writes a direction
        /// result into directionResult. An end threshold of 0 leaves out the end check for that
        /// axis. Button indices and thresholds are written low byte first.
        /// </summary>
        private static byte[] CompileGroupZones(byte directionResult, byte zoneResult, byte zoneNumber, VirtualGlobalAnalogButton zoneGlobalAnalogButton, VirtualGlobalAnalogButton zoneUpGlobalAnalogButton, VirtualGlobalAnalogButton zoneDownGlobalAnalogButton, VirtualGlobalAnalogButton zoneLeftGlobalAnalogButton, VirtualGlobalAnalogButton zoneRightGlobalAnalogButton, byte varValueX, byte varValueY, ushort thresholdBeginX, ushort thresholdBeginY, ushort thresholdEndX = 0, ushort thresholdEndY = 0)
        {
            // The 28 after the header is the byte count of the rest of this array: five 5-byte
            // button blocks plus 6, 0, 0. The last two bytes are patched further down with the
            // size of everything that follows.
            byte[] groupScript = new byte[] {
            //1. Основной скрипт
            174, zoneResult, zoneNumber, 0,
            28, 0,
            //Zone
            91,
            0, 0,
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneUp
            91,
            0, 0,
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneDown
            91,
            0, 0,
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneLeft
            91,
            0, 0,
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneRight
            91,
            0, 0,
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            0, 0
            };

            // Five bytes in total, so it adds 5 to the group's skip size.
            byte[] script2_0 = new byte[] {
            //2. Сброс зоны
            90, 0, 0,
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            };

            // The X-axis prelude is 9 bytes and reads varValueX and varValueY. The Y-axis prelude
            // uses the same bytes with the two variables swapped.
            List<byte[]> rightScriptMain = new List<byte[]>()
            {
                //3. Скрипт ось вправо
                new byte[]
                {
                //push var
                182, 89,
            varValueX,

            191, 89,

            //push a var
            221, 89,
            varValueY,

            //PushVar
            89
                }
            };
            // rightScript and rightScriptMain refer to the same list, so the Add calls below
            // extend the prelude list itself.
            List<byte[]> rightScript = rightScriptMain;

            // Only a nonzero end threshold adds this 6-byte check. Its trailing 6, 0 equals the
            // length of the begin-threshold block that follows.
            if (thresholdEndX > 0)
            {
                rightScript.Add(
                //if a <= thresholdEnd a = 0; else
                new byte[]
            {
                170, 89, (byte)(thresholdEndX % 256), (byte)(thresholdEndX / 256),
                6, 0
            });
            }
            // The 13, 0 equals the byte count of the ZoneLeft/ZoneRight block after it: two 5-byte
            // button blocks plus 6, 0, 0.
            rightScript.Add(
                //if a > thresholdBegin
                new byte[]
                {
                170, 89, (byte)(thresholdBeginX % 256), (byte)(thresholdBeginX / 256),
                13, 0
                }
            );

            // The final two zero bytes are placeholders for the length of rightScriptSkip, patched
            // after flattening.
            rightScript.Add(
                //ZoneLeft
                new byte[]
            {
                91,
                0, 0,
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
                (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                //ZoneRight
                91,
                0, 0,
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
                (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                6,
                0, 0
            });

            // Flattens to 28 bytes without an end threshold (9 + 6 + 13) and 34 bytes with one.
            // The result is a new array, and that array is the one patched and returned.
            byte[] rightScriptHeader = rightScript.SelectMany(x => x).ToArray();

            // Its lengths are fixed in the code: 8 covers a button block plus 6, 5, 0; 5 covers
            // one 90 block; 24 covers the tail after it. The whole array is 55 bytes. According to
            // the code's comments it writes 4 or 8 as the stick result, so any edit to these bytes
            // must keep those counts correct.
            byte[] rightScriptSkip = new byte[] {
            //set var value
            195, varValueX,

            27,
            0,
            //stick result 4
            174,
            directionResult,
            4, 0,
            8, 0,
            //ZoneLeft
            91,
            0, 0,
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            5, 0,
            90,
            0, 0,
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneRight
            91,
            0, 0,
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            24, 0,
            //ZoneLeft
            91,
            0, 0,
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneLeftGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //stick result 8
            174,
            directionResult,
            8, 0,
            8, 0,
            //ZoneRight
            91,
            0, 0,
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            5, 0,
            90,
            0, 0,
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneRightGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            };

            // Same layout as the X-axis section, but for the Y axis with the up and down buttons.
            List<byte[]> leftScriptMain = new List<byte[]>()
            {
                //4. Скрипт ось вверх/вниз
                new byte[]
                {
                //push var
                182, 89,
            varValueY,

            191, 89,

            //push a var
            221, 89,
            varValueX,

            //PushVar
            89
                }
            };


            // As on the X side, this name is another reference to leftScriptMain rather than a
            // copy.
            List<byte[]> leftScript = leftScriptMain;

            // Adds the end check only when thresholdEndY is nonzero, which makes the header 6
            // bytes longer.
            if (thresholdEndY > 0)
            {
                leftScript.Add(
                //if a <= thresholdEnd a = 0; else
                new byte[]
            {
                170, 89, (byte)(thresholdEndY % 256), (byte)(thresholdEndY / 256),
                6, 0
            });
            }
            // The 13 covers the 13-byte ZoneUp/ZoneDown block that follows.
            leftScript.Add(
                //if a > thresholdBegin
                new byte[]
                {
                170, 89, (byte)(thresholdBeginY % 256), (byte)(thresholdBeginY / 256),
                13, 0
                }
            );

            // The two trailing zeros are replaced below with leftScriptSkip's length.
            leftScript.Add(
                //ZoneUp
                new byte[]
            {
                91,
                0, 0,
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
                (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                //ZoneDown
                91,
                0, 0,
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
                (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
                6,
                0, 0
            });

            // Like the X header, this is 28 or 34 bytes depending on thresholdEndY.
            byte[] leftScriptHeader = leftScript.SelectMany(x => x).ToArray();

            // Mirrors rightScriptSkip at 55 bytes, with the down and up buttons. According to the
            // code's comments the stick results are 2 and 1, and the fixed lengths 8, 5 and 24 are
            // counted the same way.
            byte[] leftScriptSkip = new byte[] {
            //set var value
            195, varValueY,

            27,
            0,
            //stick result 2 - вверх
            174,
            directionResult,
            2, 0,
            8, 0,
            //ZoneDown
            91,
            0, 0,
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            5, 0,
            90,
            0, 0,
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //ZoneUp
            91,
            0, 0,
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            24, 0,

            //ZoneDown
            91,
            0, 0,
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneDownGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            //stick result 1
            174,
            directionResult,
            1, 0,
            8, 0,
            //ZoneUp
            91,
            0, 0,
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            5, 0,
            90,
            0, 0,
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneUpGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            };

            // Holds the same array instances that are patched next. Patching must happen before
            // the final SelectMany, because flattening copies the bytes.
            List<byte[]> macroList = new List<byte[]>() {
                groupScript,
                script2_0,
                rightScriptHeader,
                rightScriptSkip,
                leftScriptHeader,
                leftScriptSkip
            };

            // Everything after groupScript. With no end thresholds this is 5 + 28 + 55 + 28 + 55 =
            // 171, stored as 171, 0. With both end thresholds it is 183.
            int zoneSkipSize = script2_0.Length + rightScriptHeader.Length + rightScriptSkip.Length + leftScriptHeader.Length + leftScriptSkip.Length;
            groupScript[groupScript.Length - 2] = (byte)(zoneSkipSize % 256);
            groupScript[groupScript.Length - 1] = (byte)(zoneSkipSize / 256);

            // Each axis header gets its own skip body's length, 55 with the current bytes, written
            // as 55, 0.
            rightScriptHeader[rightScriptHeader.Length - 2] = (byte)(rightScriptSkip.Length % 256);
            rightScriptHeader[rightScriptHeader.Length - 1] = (byte)(rightScriptSkip.Length / 256);
            leftScriptHeader[leftScriptHeader.Length - 2] = (byte)(leftScriptSkip.Length % 256);
            leftScriptHeader[leftScriptHeader.Length - 1] = (byte)(leftScriptSkip.Length / 256);

            // Concatenates the parts in list order: header, reset, X header, X body, Y header, Y
            // body.
            return macroList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Single-axis form of the zone script: a 14-byte header that checks one zone button,
        /// followed by that button's 5-byte reset.
        /// </summary>
        private static byte[] CompileSingleAxisZones(byte zoneResult, byte zoneNumber, VirtualGlobalAnalogButton zoneGlobalAnalogButton)
        {
            // The 8 is the byte count of the button block plus 6, 0, 0 that follows the header.
            byte[] macroZonesOpCodes = new byte[]
            {
            //1. Основной скрипт
            174, zoneResult, zoneNumber, 0,
            8, 0,
            //Zone
            91,
            0, 0,
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256),
            6,
            0, 0
            };

            // Five bytes, so the header's trailing pair becomes 5, 0.
            byte[] resetOpCodes = new byte[]
            {
           //2. Сброс зоны
            90, 0, 0,
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex % 256),
            (byte)(zoneGlobalAnalogButton.VirtualGlobalButtonIndex / 256)
            };
            // Patched before the list is built, unlike CompileGroupZones. Either order works
            // because the list holds the same array instances.
            macroZonesOpCodes[macroZonesOpCodes.Length - 2] = (byte)(resetOpCodes.Length % 256);
            macroZonesOpCodes[macroZonesOpCodes.Length - 1] = (byte)(resetOpCodes.Length / 256);

            List<byte[]> macroList = new List<byte[]>() {
                macroZonesOpCodes,
                resetOpCodes,
            };

            return macroList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Decides whether a main-mode stick bound to a virtual left or right stick, or to a flick
        /// stick, is kept in the mode given by modeIndex. Mode 0 checks only the main group. A
        /// higher mode needs a shift group, otherwise the result is false. A negative modeIndex
        /// also yields false.
        /// </summary>
        private static bool IsVirtualStickInheritFromMainToShift(ControllerTypeEnum controllerType, int modeIndex, BaseDirectionalGroup mainStickGroup, BaseDirectionalGroup shiftStickGroup = null)
        {
            // Stays false unless one of the checks below sets it. The two shift-mode checks can
            // only set it to true, never back to false.
            bool isInheritBasicStickToShift = false;
            //main mode check
            if (modeIndex == 0)
            {
                // In mode 0 any of the three bindings is enough, and shiftStickGroup is not read.
                isInheritBasicStickToShift = mainStickGroup.IsBoundToVirtualLeftStick || mainStickGroup.IsBoundToVirtualRightStick || mainStickGroup.IsBoundToFlickStick;
            }
            //secondary mode check
            if (modeIndex > 0 && shiftStickGroup != null)
            {
                // Both groups must be BaseDirectionalAnalogGroup instances. Otherwise the as-cast
                // gives null and reading IsDiagonalDirections throws.
                bool isMainStickGroupDiagonal = (mainStickGroup as BaseDirectionalAnalogGroup).IsDiagonalDirections;
                bool isShiftStickGroupDiagonal = (shiftStickGroup as BaseDirectionalAnalogGroup).IsDiagonalDirections;
                // For SNES controllers the diagonal settings are ignored, so diagonals never block
                // inheritance there.
                if (controllerType.IsSNES())
                {
                    isMainStickGroupDiagonal = false;
                    isShiftStickGroupDiagonal = false;
                }

                // A virtual-stick binding is kept only if neither group uses diagonals and the
                // shift group has no virtual mapping in any direction and is not unmapped.
                if ((mainStickGroup.IsBoundToVirtualLeftStick || mainStickGroup.IsBoundToVirtualRightStick) &&
                    !isMainStickGroupDiagonal && !isShiftStickGroupDiagonal &&
                    !shiftStickGroup.IsAnyDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped
                    )
                {
                    isInheritBasicStickToShift = true;
                }

                // A flick stick is less strict: only an X-direction virtual mapping in the shift
                // group blocks it, together with the diagonal and unmapped checks.
                if (mainStickGroup.IsBoundToFlickStick && !isMainStickGroupDiagonal && !isShiftStickGroupDiagonal && !shiftStickGroup.IsXDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped)
                {
                    isInheritBasicStickToShift = true;
                }
            }
            // Returns false when modeIndex is positive and shiftStickGroup is null.
            return isInheritBasicStickToShift;
        }

        /// <summary>
        /// Flick-stick-only version of IsVirtualStickInheritFromMainToShift. It uses the same mode
        /// handling, and virtual left or right stick bindings do not count here.
        /// </summary>
        private static bool IsFlickStickInheritFromMainToShift(ControllerTypeEnum controllerType, int modeIndex, BaseDirectionalGroup mainStickGroup, BaseDirectionalGroup shiftStickGroup = null)
        {
            bool isInheritFlickStickToShift = false;
            //main mode check
            if (modeIndex == 0)
            {
                // In mode 0 the result is simply whether the main group is bound to the flick
                // stick.
                isInheritFlickStickToShift = mainStickGroup.IsBoundToFlickStick;
            }
            //secondary mode check
            if (modeIndex > 0 && shiftStickGroup != null)
            {
                // Requires both groups to be BaseDirectionalAnalogGroup, because a failed as-cast
                // makes this property access throw.
                bool isMainStickGroupDiagonal = (mainStickGroup as BaseDirectionalAnalogGroup).IsDiagonalDirections;
                bool isShiftStickGroupDiagonal = (shiftStickGroup as BaseDirectionalAnalogGroup).IsDiagonalDirections;
                if (controllerType.IsSNES())
                {
                    isMainStickGroupDiagonal = false;
                    isShiftStickGroupDiagonal = false;
                }

                // Apart from the main group's flick-stick binding, an X-direction virtual mapping,
                // diagonals or an unmapped shift group each stop inheritance.
                if (mainStickGroup.IsBoundToFlickStick && !isMainStickGroupDiagonal && !isShiftStickGroupDiagonal && !shiftStickGroup.IsXDirectionVirtualMappingPresent && !shiftStickGroup.IsUnmapped)
                {
                    isInheritFlickStickToShift = true;
                }
            }
            return isInheritFlickStickToShift;
        }
    }
}
