using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Bits of the flag byte a macro entry carries (REWASD_BUTTON_MACRO.Flags).
        /// </summary>
        public enum MacroFlagEnum : byte
        {
            /// <summary>Another activator macro of the same button follows this one.</summary>
            MacroHasConditionedActivator = 16
        }

        /// <summary>
        /// Registers one macro entry of the slot: the press and release byte streams are appended
        /// to slotMacroList, the entry at macroCounter gets their offsets in the macro table
        /// (currentMacroIndex is the table offset of the next free byte), its four trigger buttons
        /// with their controller masks, the variable count, delay, flag byte and feature flags;
        /// NumMacroButtons and macroCounter then grow by one. totalMacroSize adds up the bytes of
        /// every macro added. Returns false, adding nothing, when all REWASD_MAX_MACROS entries are
        /// used or the bytes would not end below MaxRewasdMacroTableSize (totalMacroSize then
        /// holds the size that did not fit). Unless allowDuplication is set, a press and release
        /// pair whose bytes were already added for this slot is not added again: the entry points
        /// at the earlier copy.
        /// </summary>
        private static bool AddCustomMacrosToList(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex,
            ref byte[] pressMacro, ref byte[] releaseMacro, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref uint totalMacroSize,
            uint button1, uint mask1, uint button2, uint mask2, uint button3, uint mask3, uint button4, uint mask4,
            uint maxVarNumber, uint macroDelay, uint flags, uint featureFlags, bool allowDuplication, string traceWriteTag)
        {
            if (macroCounter >= JalraLiaReWASDService.REWASD_MAX_MACROS)
            {
                Tracer.TraceWrite("AddCustomMacrosToList: macro counter >= REWASD_MAX_MACROS");
                return false;
            }

            var press = pressMacro ?? new byte[0];
            var release = releaseMacro ?? new byte[0];

            // Offsets of the copies already in the list: the list ends at currentMacroIndex.
            long pressOffset = -1;
            long releaseOffset = -1;
            if (!allowDuplication && press.Length > 0 && slotMacroList.Count > 1)
            {
                long end = currentMacroIndex;
                var offsets = new long[slotMacroList.Count];
                for (var i = slotMacroList.Count - 1; i >= 0; i--)
                {
                    end -= slotMacroList[i].Length;
                    offsets[i] = end;
                }
                for (var i = 0; i + 1 < slotMacroList.Count; i += 2)
                {
                    if (slotMacroList[i].SequenceEqual(press) && slotMacroList[i + 1].SequenceEqual(release))
                    {
                        pressOffset = offsets[i];
                        releaseOffset = offsets[i + 1];
                        break;
                    }
                }
            }

            if (pressOffset < 0)
            {
                totalMacroSize += (uint)(press.Length + release.Length);
                if (currentMacroIndex + press.Length + release.Length >= MaxRewasdMacroTableSize)
                {
                    Tracer.TraceWrite($"AddCustomMacrosToList: macro table full ({currentMacroIndex + press.Length + release.Length} >= {MaxRewasdMacroTableSize})");
                    return false;
                }

                pressOffset = currentMacroIndex;
                slotMacroList.Add(press);
                currentMacroIndex += (uint)press.Length;
                releaseOffset = currentMacroIndex;
                slotMacroList.Add(release);
                currentMacroIndex += (uint)release.Length;
            }

            var entry = controllerProfile.Buttons[macroCounter];
            entry.PressMacro = (uint)pressOffset;
            entry.ReleaseMacro = (uint)releaseOffset;
            entry.Buttons[0].ButtonAndFlags = (ushort)button1;
            entry.Buttons[0].ControllerMask = (ushort)mask1;
            entry.Buttons[1].ButtonAndFlags = (ushort)button2;
            entry.Buttons[1].ControllerMask = (ushort)mask2;
            entry.Buttons[2].ButtonAndFlags = (ushort)button3;
            entry.Buttons[2].ControllerMask = (ushort)mask3;
            entry.Buttons[3].ButtonAndFlags = (ushort)button4;
            entry.Buttons[3].ControllerMask = (ushort)mask4;
            entry.MaxVarNumber = (byte)maxVarNumber;
            entry.MacroDelay = (byte)macroDelay;
            entry.Flags = (ushort)flags;
            entry.FeatureFlags = featureFlags;
            controllerProfile.Buttons[macroCounter] = entry;

            PrintStatistics(entry, macroCounter, modeIndex, traceWriteTag);

            controllerProfile.NumMacroButtons += 1;
            macroCounter += 1;
            return true;
        }

        /// <summary>
        /// The hardware-to-virtual conversions register their macros as any other custom macro.
        /// </summary>
        private static bool AddHwMacrosToList(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex,
            ref byte[] pressMacro, ref byte[] releaseMacro, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref uint totalMacroSize,
            uint button1, uint mask1, uint button2, uint mask2, uint button3, uint mask3, uint button4, uint mask4,
            uint maxVarNumber, uint macroDelay, uint flags, uint featureFlags, bool allowDuplication, string traceWriteTag)
        {
            return AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref pressMacro, ref releaseMacro, ref slotMacroList,
                ref currentMacroIndex, ref totalMacroSize, button1, mask1, button2, mask2, button3, mask3, button4, mask4,
                maxVarNumber, macroDelay, flags, featureFlags, allowDuplication, traceWriteTag);
        }

        /// <summary>
        /// Registers the macro a binding's MacroCompilerButtonBinding last compiled (its press and
        /// release bytes), triggered by the four buttons with their controller masks, and records
        /// the entry's index on the binding: as its zero rumble, jump-to-layer, start activator,
        /// release activator or lock mapping macro when that flag is set, else as its main macro.
        /// </summary>
        private static bool AddMacrosToList(ref REWASD_CONTROLLER_PROFILE controllerProfile, ref uint macroCounter, int modeIndex,
            ref XBBinding binding, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, ref uint totalMacroSize,
            ushort[] buttons, ushort[] masks, uint maxVarNumber, uint macroDelay, uint flags, uint featureFlags,
            bool zeroRumble, bool jumpToLayer, bool startActivator, bool releaseActivator, bool lockMapping, string traceWriteTag)
        {
            var compiler = binding.MacroCompilerButtonBinding;
            var pressMacro = compiler.CompiledPressMacroBytes;
            var releaseMacro = compiler.CompiledReleaseMacroBytes;
            var index = (int)macroCounter;

            if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, modeIndex, ref pressMacro, ref releaseMacro, ref slotMacroList,
                    ref currentMacroIndex, ref totalMacroSize, buttons[0], masks[0], buttons[1], masks[1], buttons[2], masks[2], buttons[3], masks[3],
                    maxVarNumber, macroDelay, flags, featureFlags, false, traceWriteTag))
            {
                return false;
            }

            if (zeroRumble)
            {
                compiler.ZeroRumbleCounter = index;
            }
            else if (jumpToLayer)
            {
                compiler.JumpToLayerCounter = index;
            }
            else if (startActivator)
            {
                compiler.MacroCounterStartActivator = index;
            }
            else if (releaseActivator)
            {
                compiler.MacroCounterReleaseActivator = index;
            }
            else if (lockMapping)
            {
                compiler.LockMappingCounter = index;
            }
            else
            {
                compiler.MacroCounter = index;
            }

            return true;
        }
    }
}
