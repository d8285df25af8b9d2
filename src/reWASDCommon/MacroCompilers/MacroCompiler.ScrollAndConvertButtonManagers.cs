/*
 * Builds byte-coded macro programs for a controller profile, and the byte sequences that other
 * compiler parts splice into their own programs. The two private compile methods assemble a
 * program from fixed byte blocks kept in a list. Once the sizes are known they patch little-endian
 * length and back-offset fields, flatten the list and pass the result to AddCustomMacrosToList,
 * along with the macro counter, slot list, current index and size-error value held by reference.
 * The public helpers only return byte sequences for stick axes and a trackpad; they register
 * nothing. Layer lookups map an index into a fixed numeric range, static fields derive table
 * offsets downward from one top value, and ConfigDataAnalyzer exposes its settings through
 * get-only properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.MacroCompilers
{
    #region GTBCE

    public static partial class MacroCompiler
    {
        /// <summary>
        /// Generic Controller mouse scrolls associated with virtual buttons
        /// </summary>
        /// <param name="currentVirtualGlobalButtonIndex"></param>
        /// <param name="virtualGlobalButtons"></param>
        /// <param name="controllerType"></param>
        /// <param name="controllerIndexBitmask"></param>
        /// <param name="controllerProfile"></param>
        /// <param name="macroCounter"></param>
        /// <param name="modeIndex"></param>
        /// <param name="totalMacroSizeError"></param>
        /// <param name="slotMacroList"></param>
        /// <param name="currentMacroIndex"></param>
        /// <param name="scrollUpSplitter"></param>
        /// <param name="scrollDownSplitter"></param>
        /// <returns></returns>
        private static bool CompileMouseScrollsVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex,
            ref VirtualGlobalButtons virtualGlobalButtons, ControllerTypeEnum controllerType, ushort controllerIndexBitmask,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint macroCounter, int modeIndex, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList,
            ref uint currentMacroIndex,
            byte scrollUpSplitter, byte scrollDownSplitter)
        {
            // Only mouse controller types get this program. For any other type the method returns
            // false before building or registering anything.
            if (!controllerType.IsMouse())
            {
                return false;
            }

            // Blocks are appended in the order they must appear, and the program is their
            // concatenation. Every length or offset patched below depends on this order.
            var listMacroFull = new List<byte[]>();
            // The controller bitmask is split little-endian into low and high bytes, so 0x0102
            // gives 0x02 then 0x01. The same split is used for every two-byte field in this file.
            // This block is 39 bytes long.
            var macroFast = new byte[]
            {
                0x14, 0x64, 0x00,
                0xe8, 0x00, 0x20, 0x00,
                0xe8, 0x01, 0x20, 0x00,

                0x23, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA1,
                0x96, 0xA2, 0x00, 0x00,
                0x96, 0xAD, 0x00, 0x00, 0x96, 0xAB, 0x00, 0x00, 0x96, 0xAF,
                0x00, 0x00, 0x96, 0xA8, 0x00, 0x00, 0x96, 0x64, 0x00, 0x00
            };
            listMacroFull.Add(macroFast);

            // Taken while macroFast is the only block, so this value is just its 39 bytes. The
            // closing offset uses it so that it lands on the byte right after macroFast rather
            // than on the program's first byte.
            var listMacroFullFlattenedSize = listMacroFull.SelectMany(x => x).ToArray().Length;

            // Like macroFast, this block writes the controller bitmask twice, low byte first.
            var macroTest = new byte[]
            {
                0x23, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA0, 0xAE, 0x64,
                0x00, 0x00, 0x03, 0x00, 0x06, 0x04, 0x00,
                0x23, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 0xA1, 0xB6, 0x64,
                0xa0, 0xb6, 0xa2, 0xa0, 0xb8, 0xa2, 0xa1
            };
            listMacroFull.Add(macroTest);


            // The trailing 0x06, 0x00, 0x00 holds zero placeholders that are overwritten with the
            // appendix length just below.
            var macroTestInner = new byte[]
            {
                0x96, 0x020, 0x00, 0x00, 0x96, 0x21, 0x00, 0x00,
                0xae, 0xa2, 0x00, 0x00,
                0x03, 0x00, 0x06, 0x0b, 0x00,
                0xe9, 0x00, 0xa2, 0x20,
                0xe9, 0x01, 0xa2, 0x21,
                0x06, 0x00, 0x00,
            };

            //Second part of the inner macro
            var macroTestAppendix = new byte[]
            {
                0xb0, 0xa2, 0x01, 0x00,
                0x03, 0x00, 0x06, 0x12, 0x00,
                0xb6, 0x20, 0xa2, 0x9c, 0x20, 0x0a, 0x00,
                0xe9, 0x00,
                0xa2, 0x20,
                0xb7, 0xad, 0xa2,
                0xe8, 0x01, 0x20, 0x00,
                0xac, 0xa2, 0x00, 0x00,
                0x03, 0x00, 0x06, 0x14, 0x00,
                0xbf, 0xa2, 0xb6, 0x21, 0xa2, 0x9c, 0x21, 0x0a, 0x00, 0xe9,
                0x01, 0xa2, 0x21,
                0xb7, 0xaf, 0xa2,
                0xe8, 0x00, 0x20, 0x00,
            };
            // The appendix is 56 bytes, so the placeholders become 56 and 0. This stays correct
            // only because the appendix is added directly after this block.
            macroTestInner[macroTestInner.Length - 2] = (byte) (macroTestAppendix.Length % 256);
            macroTestInner[macroTestInner.Length - 1] = (byte) (macroTestAppendix.Length / 256);

            listMacroFull.Add(macroTestInner);
            //Last part of the inner macro
            listMacroFull.Add(macroTestAppendix);

            //We have 2 Triggers: VGB Up VGB Down

            //Virtual Global Button with scrollUp button
            var virtualGlobalAnalogButtonUp = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum.MouseScrollUp, (byte) modeIndex, true);

            //Virtual Global Button with ScrollDown button
            var virtualGlobalAnalogButtonDown = virtualGlobalButtons.GetVirtualGlobalButton(
                ref currentVirtualGlobalButtonIndex,
                controllerIndexBitmask,
                VirtualGlobalAnalogButtonEnum.MouseScrollDown, (byte) modeIndex, true);


            // Both scroll buttons must be obtained and valid. If either is null or invalid, the
            // failure is traced and the method returns false without registering a macro.
            if (virtualGlobalAnalogButtonUp == null || !virtualGlobalAnalogButtonUp.IsValid() ||
                virtualGlobalAnalogButtonDown == null || !virtualGlobalAnalogButtonDown.IsValid())
            {
                Tracer.TraceWrite($"CompileMouseStickVirtualGlobalButtonManager: GetVirtualGlobalAnalogButton failed",
                    false);

                return false;
            }

            // The list holds Up then Down. It is passed by reference to the reset compiler, whose
            // bytes open part 3.
            var virtualGlobalAnalogButtonsFull = new List<VirtualGlobalAnalogButton>()
                {virtualGlobalAnalogButtonUp, virtualGlobalAnalogButtonDown};

            // The last two bytes are placeholders for the length of part 2, filled in further
            // down.
            var macroVgPart1 = new byte[]
            {
                0xD0, 0x0A, 0x00, 0x00, 0x00
            };

            // The mode index is truncated to one byte, so 257 would be written as 1. The last two
            // bytes are placeholders for the length of part 3.
            var macroVgPart2 = new byte[]
            {
                0xD0, 0x01, (byte) modeIndex, 0x00, 0x00
            };

            var macroVgPart0 =
                CompileVirtualGlobalAnalogButtonReset(ref virtualGlobalAnalogButtonsFull);

            // The reset bytes are followed by a 0x06 record whose two zero bytes later become the
            // length of part 4.
            var listMacroVgPart3 = new List<byte[]>()
            {
                macroVgPart0,
                new byte[]
                {
                    0x06, 0x00, 0x00
                }
            };

            // Flattening copies into a new array, so the later patch of part 3 changes only this
            // array and not macroVgPart0.
            var macroVgPart3 = listMacroVgPart3.SelectMany(x => x).ToArray();

            // Each virtual button index is written low byte first, so index 300 becomes 44 then 1.
            // The Up index appears in the first half of the block and the Down index in the
            // second.
            var primaryMacrosMovement = new List<byte[]>()
            {
                new byte[]
                {
                    0xAE, 0x20, 0x00, 0x00,

                    0x03, 0x00, 0x06, 0x0D, 0x00,
                    0x5B, 0x00, 0x00,
                    (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex % 256),
                    (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex / 256),

                    0x96, 0xAD, 0x00, 0x00, 0x96, 0xAB, 0x00, 0x00,

                    0xAE, 0x21, 0x00, 0x00,

                    0x03, 0x00, 0x06, 0x0D, 0x00,
                    0x5B, 0x00, 0x00,
                    (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex % 256),
                    (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex / 256),

                    0x96, 0xAF, 0x00, 0x00, 0x96, 0xA8, 0x00, 0x00,
                }
            };


            // The splitter is multiplied by 120 as an int before the split. A splitter of 2 gives
            // 240 and 0; a splitter of 3 gives 360, written as 104 and 1. The same two bytes
            // appear twice in this block.
            var virtualButtonUpCheck = new List<byte[]>()
            {
                new byte[]
                {
                    0xAA, 0xAD, 0x78, 0x00,
                    0x03, 0x00, 0x06, 0x0F, 0x00,
                    0xAA, 0xAB, 0x01, 0x00,
                    0x09, 0x00,
                    0x5A, 0x00, 0x00,
                    (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex % 256),
                    (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex / 256),
                    0x96, 0xAB, 0x01, 0x00,
                    0xAA, 0xAD, (byte) (scrollUpSplitter * 120 % 256), (byte) (scrollUpSplitter * 120 / 256),
                    0x03, 0x00, 0x06, 0x08, 0x00,
                    0x96, 0xAB, 0x00, 0x00,
                    0x9A, 0xAD, (byte) (scrollUpSplitter * 120 % 256), (byte) (scrollUpSplitter * 120 / 256)
                }
            };

            // Same layout as the up check, using the Down button index and scrollDownSplitter.
            var virtualButtonDownCheck = new List<byte[]>()
            {
                new byte[]
                {
                    0xAA, 0xAF, 0x78, 0x00,
                    0x03, 0x00, 0x06, 0x0F, 0x00,
                    0xAA, 0xA8, 0x01, 0x00,
                    0x09, 0x00,
                    0x5A, 0x00, 0x00,
                    (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex % 256),
                    (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex / 256),
                    0x96, 0xA8, 0x01, 0x00,
                    0xAA, 0xAF, (byte) (scrollDownSplitter * 120 % 256), (byte) (scrollDownSplitter * 120 / 256),
                    0x03, 0x00, 0x06, 0x08, 0x00,
                    0x96, 0xA8, 0x00, 0x00,
                    0x9A, 0xAF, (byte) (scrollDownSplitter * 120 % 256), (byte) (scrollDownSplitter * 120 / 256)
                }
            };

            // Movement, up check and down check are joined into one part, whose total length is
            // recorded at the end of part 3.
            var listMacroVgPart4 = new List<byte[]>();
            listMacroVgPart4.AddRange(primaryMacrosMovement);
            listMacroVgPart4.AddRange(virtualButtonUpCheck);
            listMacroVgPart4.AddRange(virtualButtonDownCheck);

            var macroVgPart4 = listMacroVgPart4.SelectMany(x => x).ToArray();

            // Each part ends with the length of the part that follows it: part 2 is 5 bytes, so
            // part 1 ends with 5 and 0. No part changes size, so these three patches may run in
            // any order, but all must happen before the final flatten.
            macroVgPart1[macroVgPart1.Length - 2] = (byte) (macroVgPart2.Length % 256);
            macroVgPart1[macroVgPart1.Length - 1] = (byte) (macroVgPart2.Length / 256);

            macroVgPart2[macroVgPart2.Length - 2] = (byte) (macroVgPart3.Length % 256);
            macroVgPart2[macroVgPart2.Length - 1] = (byte) (macroVgPart3.Length / 256);

            macroVgPart3[macroVgPart3.Length - 2] = (byte) (macroVgPart4.Length % 256);
            macroVgPart3[macroVgPart3.Length - 1] = (byte) (macroVgPart4.Length / 256);

            // Added in order so that each length field is immediately followed by the part it
            // measures.
            listMacroFull.Add(macroVgPart1);
            listMacroFull.Add(macroVgPart2);
            listMacroFull.Add(macroVgPart3);
            listMacroFull.Add(macroVgPart4);

            var macroVgPart5 = new byte[]
            {
                0xB6, 0xA1, 0xA0
            };
            // After part 5 come two 0x14 records around a block that clears both virtual buttons,
            // as its comment says.
            listMacroFull.Add(macroVgPart5);

            listMacroFull.Add(new byte[]
            {
                0x14, 0x04, 0x00
            });

            //Undo the virtual buttons
            listMacroFull.Add(new byte[]
            {
                0x5B, 0x00, 0x00, (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex % 256),
                (byte) (virtualGlobalAnalogButtonUp.VirtualGlobalButtonIndex / 256),
                0x5B, 0x00, 0x00, (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex % 256),
                (byte) (virtualGlobalAnalogButtonDown.VirtualGlobalButtonIndex / 256)
            });

            listMacroFull.Add(new byte[]
            {
                0x14, 0x04, 0x00
            });

            // Total size of every block added so far, which is everything except the closing
            // offset record added below.
            var listMacroFullFlattenedSizeAdjustment = XBUtils.GetListRangeElementsTotalSize(ref listMacroFull, 0, listMacroFull.Count);
            // The value is macroFast's size minus everything else, minus the 3-byte closing
            // record. With 39 and, say, 500 it is 39 − 503 = −464. Counting from the end of the
            // closing record at byte 503, −464 lands on byte 39, the first byte after macroFast.
            var totalMacroLength = listMacroFullFlattenedSize - (listMacroFullFlattenedSizeAdjustment + 3);

            //Updating the Macro Jump Offset at the top
            var macroJumpLowByte = (byte) (totalMacroLength & 0xFF);
            // The right shift on a negative int keeps the sign, so −464 (0xFE30 in 16 bits) is
            // written as 0x30 then 0xFE.
            var macroJumpHighByte = (byte) ((totalMacroLength >> 8) & 0xFF);
            var macroReplaceJumpOnTop = new byte[]
            {
                0x06, macroJumpLowByte, macroJumpHighByte,
            };

            // Must be the final block, because the offset assumes this record ends exactly at the
            // end of the program.
            listMacroFull.Add(macroReplaceJumpOnTop);

            var macroMouse4 = listMacroFull.SelectMany(x => x).ToArray();

            if (macroMouse4.Length > 0)
            {
                // A one-byte buffer is passed by reference as the backfill argument.
                var backfillXInput = new byte[1];

                // Registers the program with the fixed arguments shown. A false result is traced
                // as a total macro size error and ends the method with false.
                if (!AddCustomMacrosToList(ref controllerProfile,
                        ref macroCounter,
                        0,
                        ref macroMouse4,
                        ref backfillXInput,
                        ref slotMacroList,
                        ref currentMacroIndex,
                        ref totalMacroSizeError,
                        0x00, 0x00,
                        0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00,
                        202, 0, 0, 0u, true, "skip")
                   )
                {
                    Tracer.TraceWrite($"CompileMouseStickZonesVirtualGlobalButtonManager: TotalMacroSizeError!",
                        false);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converting any button to VG
        /// </summary>
        /// <param name="currentVirtualGlobalButtonIndex">must be by ref</param>
        /// <param name="virtualGlobalButtonTypesList">List<VirtualGlobalAnalogButtonEnum></param>
        /// <param name="virtualGlobalButtons">ref VirtualGlobalButtons</param>
        /// <param name="controllerIndexBitmask">Controller Index</param>
        /// <param name="controllerProfile">Controller Profile</param>
        /// <param name="macroCounter"></param>
        /// <param name="totalMacroSizeError"></param>
        /// <param name="slotMacroList"></param>
        /// <param name="currentMacroIndex"></param>
        /// <returns></returns>
        private static bool CompileConvertToVirtualGlobalButtonManager(ref uint currentVirtualGlobalButtonIndex,
            List<VirtualGlobalAnalogButtonEnum> virtualGlobalButtonTypesList, List<int> modeIndexList,
            ref VirtualGlobalButtons virtualGlobalButtons, ushort controllerIndexBitmask,
            ref REWASD_CONTROLLER_PROFILE controllerProfile,
            ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList,
            ref uint currentMacroIndex)
        {
            // Blocks are collected in emission order: one per requested button type, then a
            // trailer and the closing offset.
            var listMacroFull = new List<byte[]>();

            const byte modeIndexMagicOffsetInt = 30;

            // An empty type list contributes no blocks, leaving only the 3-byte trailer and the
            // closing record.
            foreach (var virtualGlobalButtonType in virtualGlobalButtonTypesList)
            {
                // The button counter, button collection and mode index list are passed by
                // reference on every iteration, so later entries see whatever earlier calls left
                // in them.
                listMacroFull.Add(CompileSpecialModeVirtualGlobalAnalogButton(ref currentVirtualGlobalButtonIndex,
                    virtualGlobalButtonType, ref virtualGlobalButtons,
                    controllerIndexBitmask, ref modeIndexList, modeIndexMagicOffsetInt));
            }

            var macTest = new byte[]
            {
                0x14, 0x04, 0x00,
            };

            listMacroFull.Add(macTest);

            // Size of all blocks that come before the closing record.
            var listMacroFullFlattenedSize = XBUtils.GetListRangeElementsTotalSize(ref listMacroFull, 0, listMacroFull.Count);
            // This is the negative distance back to the program's first byte. With an empty type
            // list the size is 3, so the value is −6, written as 0xFA then 0xFF.
            int totalMacroLength = 0 - (listMacroFullFlattenedSize + 3);

            var macroJumpLowByte = (byte) (totalMacroLength & 0xFF);
            var macroJumpHighByte = (byte) ((totalMacroLength >> 8) & 0xFF);

            var MacroRePattern = new byte[]
            {
                0x06, macroJumpLowByte, macroJumpHighByte,
            };
            
            // Appended last, so the offset is measured from the very end of the program.
            listMacroFull.Add(MacroRePattern);
            
            var macroConvertToVg = listMacroFull.SelectMany(x => x).ToArray();

            // Returns true without registering anything when no bytes were built.
            if (macroConvertToVg.Length <= 0)
                return true;

            var backfill = new byte[1];

            // Uses the same registration arguments as the scroll manager. A false result is traced
            // and returned as false.
            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0,
                    ref macroConvertToVg, ref backfill,
                    ref slotMacroList, ref currentMacroIndex,
                    ref totalMacroSizeError, 
                    0x00, 0x00, 
                    0x00, 0x00, 0x00, 
                    0x00, 0x00, 0x00, 202, 0, 0, 0u, true, "skip"))
            {
                Tracer.TraceWrite($"CompileConvertToVirtualGlobalButtonManager: TotalMacroSizeError!", false);
                
                return false;
            }

            return true;
        }

        #region Get Special Stick Macro

        /// <summary>
        /// Get special variables for stick
        /// </summary>
        /// <param name="controllerIndexBitmask"> Controller index </param>
        /// <param name="varResultStickX">Result Stick X</param>
        /// <param name="varResultStickY">Result Stick Y</param>
        /// <param name="xTriggerIndex"></param>
        /// <param name="yTriggerIndex"></param>
        /// <returns></returns>
        public static byte[] GetSpecialStickAxis(ushort controllerIndexBitmask, byte varResultStickX,
            byte varResultStickY,
            byte xTriggerIndex, byte yTriggerIndex)
        {
            var commandList = new List<byte[]>();

            // Emits two 0x24 records, one for X and one for Y, each carrying the controller
            // bitmask, a result variable and its trigger index. Each variable then gets two fixed
            // four-byte records. The block is 26 bytes, and the caller splices it into its own
            // program.
            var macroSpecialStick = new byte[]
            {
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
                varResultStickX, xTriggerIndex,
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
                varResultStickY, yTriggerIndex,

                0xa6, varResultStickX, 0x02, 0,
                0xa4, varResultStickX, 0xff, 0x7f,

                0xa6, varResultStickY, 0x02, 0,
                0xa4, varResultStickY, 0xff, 0x7f
            };
            
            commandList.Add(macroSpecialStick);

            // Flattening the one-element list returns a new array holding the same bytes.
            return commandList.SelectMany(x => x).ToArray();
        }
        #endregion
        
        #region Convert SteamDeck Trackpad To Steam Trackpad

        /// <summary>
        /// New function to convert the steam deck trackpad to the normal one
        /// </summary>
        /// <param name="controllerIndexBitmask"></param>
        /// <param name="varResultStickX"></param>
        /// <param name="varResultStickY"></param>
        /// <param name="xTriggerIndex"></param>
        /// <param name="yTriggerIndex"></param>
        /// <returns></returns>
        public static byte[] ConvertSteamDeckTrackpadToSteamTrackpad(ushort controllerIndexBitmask,
            byte varResultStickX, byte varResultStickY,
            byte xTriggerIndex, byte yTriggerIndex)
        {
            var commandList = new List<byte[]>();
            
            // L Touch and R Touch are different
            byte touchButtonIndex = xTriggerIndex == 2 ? (byte) 18 : (byte) 19;

            var listMacroPreDelay = new List<byte[]>();
            // The inner block loads both axes into the result variables and is 52 bytes long. Its
            // length is computed rather than written into the header by hand, so bytes can be
            // added here without touching the header.
            var macroPreDelayOne = new byte[]
            {
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varResultStickX,
                xTriggerIndex,
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), varResultStickY,
                yTriggerIndex,

                0xa6, varResultStickX, 0x02, 0,
                
                0xa6, varResultStickY, 0x02, 0,
                
                0xbe, varResultStickY, 0x99, varResultStickY, 0xff, 0xff, 0x00, 0x00,
                
                0xae, varResultStickX, 0x00, 0x00, 0x03, 0x00, 0x06, 0x11, 0x00, 
                0xae, varResultStickY, 0x00, 0x00, 0x03, 0x00, 0x06, 0x08, 0x00, 
                
                0x96, varResultStickX, 0x01, 0x00,
                0x96, varResultStickY, 0x01, 0x00
            };
            
            listMacroPreDelay.Add(macroPreDelayOne);
            
            var innerMacro = listMacroPreDelay.SelectMany(x => x).ToArray();

            // The header names the touch button: 18 when xTriggerIndex is 2, and 19 for any other
            // value. It ends with 0x06 and the inner block's length, so 52 is written as 52 and 0.
            var macroTest = new byte[]
            {
                0x1e, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256),
                touchButtonIndex,
                0,

                0x0B,
                0x0,

                //Zero'fy both axis
                0x96, varResultStickX, 0x00, 0x00,
                0x96, varResultStickY, 0x00, 0x00,

                // Len
                0x6, (byte) (innerMacro.Length % 256), (byte) (innerMacro.Length / 256),
            };

            commandList.Add(macroTest);
            // The inner block must follow the header directly, since the header's last field is
            // that block's length.
            commandList.Add(innerMacro);

            return commandList.SelectMany(x => x).ToArray();
        }
        #endregion
        /// <summary>
        /// Applying stick without idle mode.
        /// </summary>
        /// <param name="varResultStickAxis"></param>
        /// <param name="varAdditionalStickAxis"></param>
        /// <param name="varTemp"></param>
        /// <returns></returns>
        public static byte[] ApplyAdditionalStickAxisToAnotherStickAxis(byte varResultStickAxis,
            byte varAdditionalStickAxis, byte varTemp)
        {
            // Combines one axis variable into another, using varTemp as scratch. The order of
            // commandList is the emission order.
            var commandList = new List<byte[]>();

            // varTemp is written first with the same zero pattern the trackpad code uses, so each
            // call starts from one known scratch value.
            var macroTestInit = new byte[]
            {
                0x96, varTemp, 0x00, 0x00,
            };
            commandList.Add(macroTestInit);

            // Both combine blocks are 8 bytes. Their lengths are read from the arrays, so editing
            // a block updates the length fields that refer to it.
            var macroCombineFirst = new byte[]
            {
                0xbb, varResultStickAxis, varAdditionalStickAxis, 0x03, 0x00,
                0xb6, varResultStickAxis, varAdditionalStickAxis
            };

            var macroCombineSecond = new byte[]
            {
                0xbc, varResultStickAxis, varAdditionalStickAxis, 0x03, 0x00,
                0xb6, varResultStickAxis, varAdditionalStickAxis
            };

            // Ends with 0x06 and the 8-byte length of macroCombineFirst, which is added
            // immediately after.
            var macroCheckFirst = new byte[]
            {
                0xc3, varResultStickAxis, 0x03, 0x00, 0x06, 0x04, 0x00,
                0x98, varTemp, 0x01, 0x00,
                0xc3, varAdditionalStickAxis, 0x03, 0x00, 0x06, 0x04, 0x00,
                0xa2, varTemp, 0x01, 0x00,
                0xae, varTemp, 0x02, 0x00, 0x07, 0x00,
                0x96, varTemp, 0x00, 0x00,
                0x06, (byte) (macroCombineFirst.Length % 256), (byte) (macroCombineFirst.Length / 256)
            };

            commandList.Add(macroCheckFirst);
            commandList.Add(macroCombineFirst);

            // Built before the record that precedes it in the output, because that record must
            // carry its length.
            var macroCheckSecond = new byte[]
            {
                0xc4, varResultStickAxis, 0x03, 0x00, 0x06, 0x04, 0x00,
                0x98, varTemp, 0x01, 0x00,
                0xc4, varAdditionalStickAxis, 0x03, 0x00, 0x06, 0x04, 0x00,
                0xa2, varTemp, 0x01, 0x00,
                0xae, varTemp, 0x02, 0x00, 0x07, 0x00,
                0x96, varTemp, 0x00, 0x00,
                0x06, (byte) (macroCombineSecond.Length % 256), (byte) (macroCombineSecond.Length / 256)
            };

            // Carries the combined length of the second check and second combine, 35 + 8 = 43,
            // written as 43 and 0. Both blocks follow directly.
            commandList.Add(new byte[]
            {
                0xaa, varTemp, 0x02, 0x00,
                (byte) ((macroCheckSecond.Length + macroCombineSecond.Length) % 256),
                (byte) ((macroCheckSecond.Length + macroCombineSecond.Length) / 256)
            });
            commandList.Add(macroCheckSecond);
            commandList.Add(macroCombineSecond);

            // Clamp Min Max
            var secondPart = new byte[]
            {
                0xb7, varResultStickAxis, varAdditionalStickAxis,
            };

            // Same form as the record above, carrying the 3-byte length of secondPart, which
            // follows it.
            commandList.Add(new byte[]
            {
                0xaa, varTemp, 0x02, 0x00,
                (byte) (secondPart.Length % 256), (byte) (secondPart.Length / 256)
            });
            commandList.Add(secondPart);
            
            return commandList.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Reads two axes into fixed variables 33 and 34, using trigger indexes 0 and 1. It then
        /// merges them into the given X and Y result variables.
        /// </summary>
        public static byte[] ApplyAdditionalStickAxisToAnotherStick(ushort controllerIndexBitmask,
            byte varResultStickX, byte varResultStickY)
        {
            var commandList = new List<byte[]>();
            
            // Same record layout as GetSpecialStickAxis, but with the variables and trigger
            // indexes fixed.
            var macroPreDelay = new byte[]
            {
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 33,
                0,
                0x24, (byte) (controllerIndexBitmask % 256), (byte) (controllerIndexBitmask / 256), 34,
                1,
                
                0xa6, 33, 0x02, 0,
                0xa4, 33, 255, 127,

                0xa6, 34, 0x02, 0,
                0xa4, 34, 255, 127
            };
            
            commandList.Add(macroPreDelay);
            // X is processed completely before Y. Both calls share scratch variable 32, and each
            // sequence writes it at its start.
            commandList.Add(ApplyAdditionalStickAxisToAnotherStickAxis(varResultStickX, 33, 32));
            commandList.Add(ApplyAdditionalStickAxisToAnotherStickAxis(varResultStickY, 34, 32));
         

            return commandList.SelectMany(x => x).ToArray();
        }
        
        #region Mapping overlay    
        
        /// <summary>
        /// GTBCE
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        private static byte GetMappingsLayerInternal(byte layerIndex)
        {
            // Maps a layer to 70 plus its index. There is no range check here, and the byte cast
            // wraps, so 190 would give 4.
            return (byte) (70 + layerIndex);
        }

        /// <summary>
        /// GTBCE
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        public static byte GetMappingsLayer(byte layerIndex)
        {
            // Accepts 0 to 18, giving 70 to 88. An index of 19 or more throws
            // ArgumentOutOfRangeException.
            if (layerIndex >= 19)
            {
                throw new ArgumentOutOfRangeException($"GetMappingsLayer: Invalid LayerIndex: {layerIndex}");
            }

            return GetMappingsLayerInternal(layerIndex);
        }

        /// <summary>
        /// Locking Layer Index
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        private static byte GetMappingsLockLayerInternal(byte layerIndex)
        {
            // Lock layers map to 90 plus the index. This is unchecked and wraps in the same way.
            return (byte) (90 + layerIndex);
        }

        /// <summary>
        /// Locking Layer Index
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        public static byte GetMappingsLockLayer(byte layerIndex)
        {
            // Accepts 0 to 18, giving 90 to 108. Larger indexes throw.
            if (layerIndex >= 19)
            {
                throw new ArgumentOutOfRangeException($"GetMappingsLockLayer: Invalid LayerIndex: {layerIndex}");
            }

            return GetMappingsLockLayerInternal(layerIndex);
        }
        #endregion

        private static byte[] ProcessSourceButtonStateToDestination(uint srcButtonIndex, uint dstButtonIndex,
            ushort srcControllerIndexBitmask = 0, ushort dstControllerIndexBitmask = 0)
        {
            // Emits three records: a 0x1F record naming the source controller and button, then a
            // 0x5A record and a 0x5B record that both name the destination. Indexes are written as
            // two bytes, so only their low 16 bits survive; 260 gives 4 and 1. Both bitmasks
            // default to 0.
            return new byte[]
            {
                0x1F, (byte) (srcControllerIndexBitmask % 256), (byte) (srcControllerIndexBitmask / 256),
                (byte) (srcButtonIndex % 256), (byte) (srcButtonIndex / 256),
                0x08, 0x00,
                0x5A, (byte) (dstControllerIndexBitmask % 256), (byte) (dstControllerIndexBitmask / 256),
                (byte) (dstButtonIndex % 256), (byte) (dstButtonIndex / 256),
                0x06, 0x05, 0x00,
                0x5B, (byte) (dstControllerIndexBitmask % 256), (byte) (dstControllerIndexBitmask / 256),
                (byte) (dstButtonIndex % 256), (byte) (dstButtonIndex / 256)
            };
        }
        
        /// <summary>
        /// Static initializers run in textual order, and each field below reads the one above it.
        /// Reordering them would make a field read 0 from one not yet set. Sizes are found by
        /// generating the byte sequences and measuring them.
        /// </summary>
        public static readonly ushort MouseDeltaSize =
            (ushort) (MacroCompilerVirtualMouse.CalculateVirtualMouseDelta().Length);

        /// <summary>
        /// The mouse delta region sits just below 262144 with a one-byte gap, so a 100-byte delta
        /// would give 262043.
        /// </summary>
        public static readonly long CalculateMouseDeltaOffset =
            262144 - MouseDeltaSize - 1;

        /// <summary>
        /// Measured by generating a left-stick update with a fixed argument; only the length is
        /// kept.
        /// </summary>
        public static readonly ushort VirtualGamepadStickUpdateSize =
            (ushort) (VirtualGamepadStickUpdate(Infrastructure.Enums.Stick.Left, 0x8000).Length);

        public static readonly long VirtualGamepadLeftStickUpdateOffset =
            CalculateMouseDeltaOffset - VirtualGamepadStickUpdateSize - 1;

        /// <summary>
        /// Each region is placed below the previous one with the same one-byte gap. The initial
        /// table limit is one below the last region.
        /// </summary>
        public static readonly long VirtualGamepadRightStickUpdateOffset =
            VirtualGamepadLeftStickUpdateOffset - VirtualGamepadStickUpdateSize - 1;

        private static readonly long MaxRewasdMacroTableSizeInitial = VirtualGamepadRightStickUpdateOffset - 1;

        /// <summary>
        /// Starts at the derived limit but is mutable, so it can be reassigned at run time.
        /// MaxRewasdMacroTableSizeInitial keeps the derived value.
        /// </summary>
        public static long MaxRewasdMacroTableSize = MaxRewasdMacroTableSizeInitial;

        #region ReflectionClassForProcessingMacroConfigData

        public partial class ConfigDataAnalyzer
        {
            /// <summary>
            /// Each public property below is get-only and returns its backing field unchanged. No
            /// field is assigned anywhere within this declaration.
            /// </summary>
            private List<ControllerInfo> _controllerInfoList;
            private int _layerTotal;
            private int _virtualGlobalButtonProcessOffset;
            private int _virtualGlobalButtonReleaseOffse;

            private Performance _performance;

            private IUserSettingsService _userSettingsService;
            private bool _isSlotManager;
            private SlotsHotkeyCollection _hotkeyCollection;
            private Dictionary<string, List<AssociatedControllerButton>> _gamepadOverlayAssociatedButtonCollectionDict;
            private Dictionary<string, List<AssociatedControllerButton>> _mappingOverlayAssociatedButtonCollectionDict;
            private Dictionary<string, List<AssociatedControllerButton>> _mappingDescriptionsOverlayAssociatedButtonCollectionDict;

            private ulong _applyToPhysicalId;
            private uint _applyToPhysicalType;
            private uint _applyToPhysicalBitmask;
            private bool _virtualGamepadMapping;
            private bool _hideOriginalGamepad;

            public List<ControllerInfo> ControllerInfoList
            {
                get { return _controllerInfoList; }
            }

            public int LayerTotal
            {
                get { return _layerTotal; }
            }

            public Performance Performance
            {
                get { return _performance; }
            }

            public IUserSettingsService UserSettingsService
            {
                get { return _userSettingsService; }
            }

            public bool IsSlotManager
            {
                get { return _isSlotManager; }
            }

            public SlotsHotkeyCollection HotkeyCollection
            {
                get { return _hotkeyCollection; }
            }

            public Dictionary<string, List<AssociatedControllerButton>> GamepadOverlayAssociatedButtonCollectionDict
            {
                get { return _gamepadOverlayAssociatedButtonCollectionDict; }
            }

            public Dictionary<string, List<AssociatedControllerButton>> MappingOverlayAssociatedButtonCollectionDict
            {
                get { return _mappingOverlayAssociatedButtonCollectionDict; }
            }

            public Dictionary<string, List<AssociatedControllerButton>>
                MappingDescriptionsOverlayAssociatedButtonCollectionDict
            {
                get { return _mappingDescriptionsOverlayAssociatedButtonCollectionDict; }
            }

            public ulong ApplyToPhysicalId
            {
                get { return _applyToPhysicalId; }
            }

            public uint ApplyToPhysicalType
            {
                get { return _applyToPhysicalType; }
            }

            public uint ApplyToPhysicalBitmask
            {
                get { return _applyToPhysicalBitmask; }
            }

            public bool VirtualGamepadMapping
            {
                get { return _virtualGamepadMapping; }
            }

            public bool HideOriginalGamepad
            {
                get { return _hideOriginalGamepad; }
            }
        }

        #endregion
    }

    #endregion
}
