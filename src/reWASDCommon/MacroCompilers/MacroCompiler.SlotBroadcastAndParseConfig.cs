/*
 * Builds and registers small byte-encoded macros for a controller profile, and reads binding data
 * from a profile file. CompileSlotBroadcast and ProcessOnLayerChange each assemble a byte message
 * and hand it to AddCustomMacrosToList together with the caller's profile, macro counter,
 * size-error counter, macro list and current index. Those are all passed by reference, so each
 * call extends the same shared state, and the order of calls is the order in which macros are
 * added. ParseConfigFile works apart from the compilers and fills a bindings collection from a
 * JSON-style profile file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using XBEliteWPF.Infrastructure;
using reWASDCommon.Infrastructure.JSONModel;
using XBEliteWPF;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands.RewasdCommands;
using XBEliteWPF.Utils.XBUtilModel;
using KeyBindingsModel = XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns false if no matching user command exists in the table or if the macro cannot be
        /// added; otherwise it returns true after adding one macro for mode index 0.
        /// </summary>
        public static bool CompileSlotBroadcast(ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile,
            reWASDCommon.Enums.Slot slot, 
            ref uint macroCounter, ref uint totalMacroSizeError,
            ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            // All four button/mask pairs stay zero, so the macro is added with no button trigger.
            var buttons = new ushort[4];
            var masks = new ushort[4];

            // Any slot value outside Slot1 to Slot4 keeps this Slot1Activated default.
            reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand rewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand.Slot1Activated;

            switch (slot)
            {
                case Enums.Slot.Slot1:
                    rewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand.Slot1Activated;
                    break;
                case Enums.Slot.Slot2:
                    rewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand.Slot2Activated;
                    break;
                case Enums.Slot.Slot3:
                    rewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand.Slot3Activated;
                    break;
                case Enums.Slot.Slot4:
                    rewasdHiddenServiceCommand = reWASDCommon.Infrastructure.Enums.RewasdHiddenServiceCommand.Slot4Activated;
                    break;
            }


            // Takes the first table entry that is a hidden service command for this slot; only its
            // CommandId is used below.
            var userCommand = BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE
                .FirstOrDefault(x => (x is BaseServiceHiddenCommand cmd) &&
                                      cmd.RewasdHiddenServiceCommand == rewasdHiddenServiceCommand);
            if (userCommand == null)
            {
                Tracer.TraceWrite($"CompileSlotBroadcast: can't get ServiceHiddenCommand from REWASD_USER_COMMAND_TABLE! Slot {slot}");
                return false;
            }
            var rewasdUserCommand = userCommand.CommandId;


            // Four bytes: a fixed leading byte, then the command id as low byte and high byte,
            // then a zero. For example, CommandId 300 gives 300 % 256 = 44 and 300 / 256 = 1.
            var setSlot1mask = new byte[]
            {
                (byte)210,
                (byte)(rewasdUserCommand % 256),
                (byte)(rewasdUserCommand / 256),
                (byte)0,
            };

            var setXValue = new byte[1] {0};

            // The counters, list and index are passed by reference, so whatever the helper changes
            // is visible to the caller even when it returns false.
            if (!AddCustomMacrosToList(ref controllerProfile,
                ref macroCounter,
                (int)0,
                ref setSlot1mask,
                ref setXValue,
                ref slotMacroList, 
                ref currentMacroIndex,
                ref totalMacroSizeError,
                buttons[0], masks[0],
                buttons[1], masks[1],
                buttons[2], masks[2],
                buttons[3], masks[3],
                (ushort)0, 0, 0, (uint)0,
                true, "skip"))
            {
                Tracer.TraceWrite($"CompileSlotBroadcast: TotalMacroSizeError!");
                return false;
            }
             
            return true;
        }

        /// <summary>
        /// Returns false for a null name, a missing file or any exception. It returns true in every
        /// other case, including files it does not read, so callers should check someButtonsMapped
        /// to see whether bindings were loaded.
        /// </summary>
        public static bool ParseConfigFile(
            string configFileName, 
            KeyBindingsModel.ConfigData bindingsCollections,
            out bool someButtonsMapped,
            JsonInfo jsonInfo = null,
            bool showGuiMessages = false)
        {
            someButtonsMapped = false;
            // Created before the null check, so it is built even when the method returns early.
            var jsonRead = new ConfigJSON_3_0();

            if (configFileName == null)
            {
                Tracer.TraceWrite("ParseConfigFile: config file name is empty");
                return false;
            }

            try
            {
                // The name "LizardMode.rewasd" skips the existence check and goes on to the
                // extension and first-character test.
                if (configFileName != "LizardMode.rewasd" && !System.IO.File.Exists(configFileName))
                {
                    Tracer.TraceWrite("ParseConfigFile: config file name is not exist");
                    return false;
                }

                // Only files ending in ".rewasd" whose content passes the '{' first-character
                // check are parsed; other files leave someButtonsMapped false but still return
                // true.
                if (configFileName.EndsWith(".rewasd") && 
                    XBUtils.CheckProfileFirstChar(configFileName, '{'))
                {
                    someButtonsMapped = jsonRead.ReadBindingsFromFile(configFileName, bindingsCollections, false, jsonInfo);
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, nameof(ParseConfigFile));
                // Every exception is traced, but a message box appears only for access-denied
                // errors and only when GUI messages were requested.
                if (e is UnauthorizedAccessException && showGuiMessages)
                {
                    DTMessageBox.Show(
                        string.Format(DTLocalization.GetString(11134),
                            DTLocalization.GetString(4276),
                            e.Message),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one macro for the given mode from fixed byte chunks around the caller's payload.
        /// It returns false for a null or empty payload or when the macro cannot be added.
        /// </summary>
        private static bool ProcessOnLayerChange(
            byte controllerIndex,
            ref BelsaZo.REWASD_CONTROLLER_PROFILE controllerProfile,
            int modeIndex,
            byte[] processOnModeActivated, 
            ref uint macroCounter, ref uint totalMacroSizeError,
            ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            if (processOnModeActivated == null || processOnModeActivated.Length == 0)
                return false;

            // One bit per controller index; for example, index 2 gives mask 4, which is stored
            // below as low byte 4 and high byte 0.
            ushort mask = (ushort)(1 << controllerIndex);

            var setSlot1mask = new List<byte[]>
            {
                new byte[]
                {
                    (byte)239,
                    (byte)(mask % 256),
                    (byte)(mask / 256),
                    (byte)6,
                    (byte)0x00,
                    (byte)20,
                    (byte)2,
                    (byte)0x00,
                    (byte)6,
                    (byte)0xF5,
                    (byte)0xFF,
                    (byte)150,
                    (byte)0x81,
                    (byte)0x00,
                    (byte)0x00
                }
            };

            // Length of the first chunk alone, which is 15 bytes, measured before any other chunk
            // is added.
            var setSlot1maskSize = setSlot1mask.ToArray().SelectMany<byte[], byte>(x => x).ToArray().Length;

            setSlot1mask.Add(new byte[]
            {
                (byte)208,
                (byte)1,
                (byte)modeIndex,
                (byte)10,
                (byte)0x00,
                (byte)150,
                (byte)0x81,
                (byte)0x00,
                (byte)0x00,
                (byte)20,
                (byte)4,
                (byte)0x00,
                (byte)(0x06),
                (byte)0xF1,
                (byte)0xFF
            });

            // The trailing length counts the payload plus the 4-byte chunk that precedes it. For
            // example, a 10-byte payload gives 14, written as 14 and 0, and a 300-byte payload
            // gives 304, written as 48 and 1.
            setSlot1mask.Add(new byte[]
            {
                (byte)174,
                (byte)0x81,
                (byte)0x01, 
                (byte)0x0, 
                (byte)((4 + processOnModeActivated.Length) % 256),
                (byte)((4 + processOnModeActivated.Length) / 256),
            });

            setSlot1mask.Add(new byte[]
            {
                (byte)150,
                (byte)0x81,
                (byte)0x01, 
                (byte)0x0,
            }); 

            // The caller's payload is inserted unchanged between the fixed header chunks and the
            // 3-byte tail.
            setSlot1mask.Add(processOnModeActivated);

            var tmpBytes = new byte[]
            {
                (byte)20,
                (byte)4,
                (byte)0x00
            };
            setSlot1mask.Add(tmpBytes);


            // Measured before the 3-byte size chunk is appended, which is why 3 is added on the
            // next line.
            var cmdSize = XBUtils.GetListRangeElementsTotalSize(ref setSlot1mask, 0, setSlot1mask.Count);
            // If cmdSize is the summed length of all chunks so far, this equals 15 minus the full
            // message length, a negative count of the bytes after the first chunk. Its low and
            // high bytes then hold the 16-bit two's-complement form.
            var sizeOfMacro = setSlot1maskSize - (cmdSize + 3);

            var lsb = (byte)((sizeOfMacro >> 0) & 0xFF);
            var msb = (byte)((sizeOfMacro >> 8) & 0xFF);

            var addSize = new byte[]
            {
                (byte)6,
                lsb, msb
            };
            setSlot1mask.Add(addSize);

            // Flattens the chunks in list order, so the order of the Add calls above sets the byte
            // layout.
            var resultMsg = setSlot1mask.ToArray().SelectMany<byte[], byte>(x => x).ToArray();

            if (resultMsg.Length != 0)
            {
                var setXValue = new byte[1] { 0 };
                // Unlike CompileSlotBroadcast, this passes the caller's modeIndex and the value
                // 0xB2 in place of zero.
                if (!AddCustomMacrosToList(ref controllerProfile,
                    ref macroCounter,
                    (int)modeIndex,
                    ref resultMsg,
                    ref setXValue,
                    ref slotMacroList,
                    ref currentMacroIndex,
                    ref totalMacroSizeError,
                    (ushort)0, 0,
                    (ushort)0, 0,
                    (ushort)0, 0,
                    (ushort)0, 0,
                    (ushort)0xB2, 0, 0, (uint)0,
                    true, "skip"))
                {
                    Tracer.TraceWrite($"ProcessOnLayerChange: TotalMacroSizeError!");
                    return false;
                }
                    return true;
            }    
            return false;
        }

    }
}
