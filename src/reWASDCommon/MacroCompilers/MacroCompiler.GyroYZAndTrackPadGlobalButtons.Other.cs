/*
 * Emits the gyro X zone manager routine for one controller as a byte program that is always placed
 * in the profile's macro list. The routine is assembled as a list of byte chunks in a fixed order:
 * threshold init, delta calculation, the plus and minus zone blocks, a fixed end block, and a
 * closing jump block. The caller's counters and lists are passed by reference and are advanced by
 * the zone compilers and by AddCustomMacrosToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Policy;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using BelsaZo;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using reWASDCommon.Infrastructure.Presets;
using reWASDCommon.Misc;
using XBEliteWPF.Infrastructure.Firmware;
using XBEliteWPF.Utils.Xb360Emulation;
using Gamepad = reWASDCommon.Infrastructure.KeyBindingsModel.Gamepad;
using Mouse = reWASDCommon.Infrastructure.KeyBindingsModel.Mouse;
using TwoStageTrigger = reWASDCommon.Infrastructure.KeyBindingsModel.TwoStageTrigger;
using reWASDCommon.Enums;
using static reWASDCommon.MacroCompilers.MacroMixConstants;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using reWASDCommon.AppsSettings;
using reWASDCommon.Infrastructure.Messages;
using static reWASDCommon.MacroCompilers.RegPart0;
using static reWASDCommon.MacroCompilers.RegPart1;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Builds the always-present manager routine for the gyro X axis: it loads the three zone
        /// thresholds, computes the X delta, emits the plus and minus zone logic and closes with a
        /// backward jump. Returns false for non-gamepad controllers, when a zone direction fails to
        /// compile, or when the profile has no room left for the routine.
        /// </summary>
        private static bool CompileGamepadGyroXZonesVirtualGlobalButtonManager
            (ref uint currentVirtualGlobalButtonIndex, BaseDirectionalAnalogGroup analogGroup,
                ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType,
                ushort controllerIndexBitmask, ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter,
                int modeIndex, ref uint totalMacroSizeError,
                ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            // Chunks are kept separate until the end so that individual chunk sizes can be
            // measured before they are joined in insertion order.
            List<byte[]> bytes = new List<byte[]>();

            // Non-gamepad controllers are rejected before any bytes are built or any counters
            // change.
            if (!controllerType.IsGamepad())
                return false;

            //Init manager
            byte[] InitXVars = { 0xE8, 0x00, 0x0A, 0x00, 0x96, 0xA2, (byte) (analogGroup.XLow % 256), (byte) (analogGroup.XLow / 256), 0x96, 0xA3, (byte) (analogGroup.XMed % 256), (byte) (analogGroup.XMed / 256), 0x96, 0xA4, (byte) (analogGroup.XHigh % 256), (byte) (analogGroup.XHigh / 256), 0x2D, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA8 };
            // Each 16-bit threshold and the controller bitmask are written low byte first; for
            // example, an XLow of 300 becomes 44 followed by 1.
            bytes.Add(InitXVars);

            // This is measured while only the init chunk is in the list, so it holds the init
            // block's length alone.
            int initSize = bytes.SelectMany(x => x).ToArray().Length;

            //Deltas
            byte[] DeltasInit = { 0x2D, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA5, 0xB6, 0xAB, 0xA5, 0xB8, 0xAB, 0xA8, 0xB6, 0xA8, 0xA5, 0xE9, 0x00, 0xAB, 0xAB, 0x9E, 0xAB, 0x00, 0x80, 0xB5, 0xAB, 0xFF, 0xFF, 0xFF, 0xFF, 0x03, 0x00, 0x06, 0x04, 0x00, 0x96, 0xAB, 0x00, 0x00, 0x9C, 0xAB, 0x64, 0x00 };
            bytes.Add(DeltasInit);

            //Zones
            bytes.Add(CompileGamepadGyroXAxis(ref currentVirtualGlobalButtonIndex, 0xAB, VirtualGlobalAnalogButtonEnum.GyroXPlus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));
            // Both zone blocks are compiled before the null check, so the button index may already
            // have advanced even when the routine is then discarded.
            bytes.Add(CompileGamepadGyroXAxis(ref currentVirtualGlobalButtonIndex, 0xAB, VirtualGlobalAnalogButtonEnum.GyroXMinus, ref virtualGlobalButtons, controllerType, controllerIndexBitmask, modeIndex));
            // A null zone result makes the whole routine fail, and nothing is added to the
            // profile.
            if (bytes.Any(x => x == null))
                return false;

            //VSetOp end
            byte[] VSetOpEnd = { 0x14, 0x04, 0x00 };
            bytes.Add(VSetOpEnd);


            // This sums every chunk built so far, meaning all bytes except the three-byte block
            // added below.
            int totalMacroSizeWithoutSize = XBUtils.GetListRangeElementsTotalSize(ref bytes, 0, bytes.Count);

            // The result is negative and its magnitude spans everything after the init block,
            // including the new three-byte block. For example, with initSize 20 and 100 bytes
            // summed, the result is 20 - 103 = -83.
            int totalMacroSize = initSize - (totalMacroSizeWithoutSize + 3);

            byte sizeFirstByte = (byte) (totalMacroSize & 0x0000ff);
            // Only the low 16 bits are kept, low byte first, so -83 is encoded as 0xAD, 0xFF.
            byte sizeSecondByte = (byte) ((totalMacroSize & 0x00ff00) >> 8);

            byte[] VSetOpStart = { 0x06, sizeFirstByte, sizeSecondByte };
            bytes.Add(VSetOpStart);

            byte[] byteResult = bytes.SelectMany(x => x).ToArray();
            if (byteResult.Length > 0)
            {
                // A single zero byte is passed as the press-time data.
                byte[] dummyPressTimeBytes = {0x00};

                //manager should be everytime in the macro
                //otherwise there're problems with analog stick and/or gyro buttons
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref byteResult,
                    ref dummyPressTimeBytes, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0,
                    0, 0, 0, 0xB2, 0, 0, 0, true, "skip"))
                {
                    Tracer.TraceWrite(
                        "CompileGamepadGyroXZonesVirtualGlobalButtonManager: TotalMacroSizeError!");
                    // This failure is traced, and the caller receives false.
                    return false;
                }
            }

            return true;
        }
    }
}
