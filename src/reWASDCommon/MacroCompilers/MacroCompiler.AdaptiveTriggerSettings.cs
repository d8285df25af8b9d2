/*
 * Builds byte macros that set or clear DualSense adaptive trigger effects for the main layer, for
 * one shift layer, and for every DualSense at once. CompileAdaptiveTriggerSettingsInShift and
 * CompileAdaptiveTriggerSettings decide per trigger whether to emit an effect, a reset or nothing.
 * Both hand the bytes to CompileSonyDualSenseAdaptiveTriggerEffects or
 * CompileSonyDualSenseAdaptiveTriggerResetEffects. Each per-trigger macro is a run of 4-byte
 * messages that ends in a command message carrying the device bit mask.
 * CompileAllSonyDualSenseAdaptiveTriggerResetEffects joins resets for all DualSense slots between
 * a header and a trailing zero, then registers the result through AddCustomMacrosToList.
 */
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Utils;
using BelsaZo;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;

using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Bytes played when shift shiftIndex becomes active: null for non-DualSense controllers,
        /// otherwise a possibly empty array. A shift's own settings are handled first, left then
        /// right. Triggers whose shift entry is null or inherited get the main-layer bytes
        /// afterwards, so the order is shift-left, shift-right, main-left, main-right.
        /// </summary>
        private static byte[] CompileAdaptiveTriggerSettingsInShift(byte controllerIndex, ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, int shiftIndex)
        {
            if (!controllerType.IsAnySonyDualSense())
                return null;

            List<byte[]> macroList_sony_adaptive_triggers = new List<byte[]>();

            // A null shift entry adds nothing here; it is handled further down with the main
            // settings.
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings != null)
            {
                // Do-not-inherit clears the main effect; if the main layer has no left settings
                // there is nothing to clear, and no bytes are added.
                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings.IsDoNotInherit)
                {
                    if (bindingCollection.IsMainAdaptiveLeftTriggerSettingsPresent())
                        macroList_sony_adaptive_triggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects(controllerIndex, Stick.Left));
                }
                else if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings.IsInherited && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings.EqualTo(bindingCollection.AdaptiveLeftTriggerSettings))
                {
                    // Reached only for the shift's own, non-inherited settings that differ from
                    // the main ones; settings equal to the main ones add no bytes here.
                    byte[] macro = CompileSonyDualSenseAdaptiveTriggerEffects(controllerIndex, Stick.Left, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings);
                    if (macro != null)
                        macroList_sony_adaptive_triggers.Add(macro);
                }
            }

            // Same rules as for the left trigger, using the right-trigger settings and
            // Stick.Right.
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings != null)
            {
                if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings.IsDoNotInherit)
                {
                    if (bindingCollection.IsMainAdaptiveRightTriggerSettingsPresent())
                        macroList_sony_adaptive_triggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects(controllerIndex, Stick.Right));
                }
                else if (!bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings.IsInherited && !bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings.EqualTo(bindingCollection.AdaptiveRightTriggerSettings))
                {
                    byte[] macro = CompileSonyDualSenseAdaptiveTriggerEffects(controllerIndex, Stick.Right, bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings);
                    if (macro != null)
                        macroList_sony_adaptive_triggers.Add(macro);
                }
            }

            // A null or inherited shift entry falls back to the main layer. skipRightTrigger is
            // true here, so only left-trigger bytes (effect or reset) come back, and an empty
            // result is dropped.
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings == null || bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveLeftTriggerSettings?.IsInherited == true)
            {
                var macro = CompileAdaptiveTriggerSettings(controllerIndex, controllerType, bindingCollection, false, true);
                if (macro != null && macro.Length > 0)
                    macroList_sony_adaptive_triggers.Add(macro);
            }

            // Mirror of the left case: skipLeftTrigger is true, so only the right trigger is
            // compiled.
            if (bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings == null || bindingCollection.ShiftXBBindingCollections[shiftIndex].AdaptiveRightTriggerSettings?.IsInherited == true)
            {
                var macro = CompileAdaptiveTriggerSettings(controllerIndex, controllerType, bindingCollection, true, false);
                if (macro != null && macro.Length > 0)
                    macroList_sony_adaptive_triggers.Add(macro);
            }

            // Flattens the pieces in the order they were added; with nothing added the result is
            // an empty array, not null.
            return macroList_sony_adaptive_triggers.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The main layer's trigger effects, played when the main layer (or a shift that inherits
        /// it) becomes active. Returns null only for non-DualSense controllers. A trigger with main
        /// settings gets its effect; a trigger that only some shift sets gets a reset, so leaving
        /// that shift clears its effect. skipLeftTrigger and skipRightTrigger leave one trigger
        /// out, for a shift that inherits only the other one. Left bytes come before right bytes.
        /// </summary>
        private static byte[] CompileAdaptiveTriggerSettings(byte controllerIndex, ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, bool skipLeftTrigger, bool skipRightTrigger)
        {
            if (!controllerType.IsAnySonyDualSense())
                return null;

            List<byte[]> macroList_sony_adaptive_triggers = new List<byte[]>();

            if (!skipLeftTrigger)
            {
                if (bindingCollection.IsMainAdaptiveLeftTriggerSettingsPresent())
                {
                    byte[] macro = CompileSonyDualSenseAdaptiveTriggerEffects(controllerIndex, Stick.Left, bindingCollection.AdaptiveLeftTriggerSettings);
                    if (macro != null)
                        macroList_sony_adaptive_triggers.Add(macro);
                }
                else if (bindingCollection.IsAnyShiftAdaptiveLeftTriggerSettingsPresent())
                    macroList_sony_adaptive_triggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects(controllerIndex, Stick.Left));
            }

            if (!skipRightTrigger)
            {
                if (bindingCollection.IsMainAdaptiveRightTriggerSettingsPresent())
                {
                    byte[] macro = CompileSonyDualSenseAdaptiveTriggerEffects(controllerIndex, Stick.Right, bindingCollection.AdaptiveRightTriggerSettings);
                    if (macro != null)
                        macroList_sony_adaptive_triggers.Add(macro);
                }
                else if (bindingCollection.IsAnyShiftAdaptiveRightTriggerSettingsPresent())
                    macroList_sony_adaptive_triggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects(controllerIndex, Stick.Right));
            }

            return macroList_sony_adaptive_triggers.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Clears one trigger on one controller with a 48-byte macro of twelve 4-byte messages. The
        /// first message carries mode 5, the next ten pair slots 51 through 60 with zero, and the
        /// trigger command comes last. Any Stick value other than Left or Right returns null.
        /// </summary>
        private static byte[] CompileSonyDualSenseAdaptiveTriggerResetEffects(byte controllerIndex, Stick trigger)
        {
            // One bit per controller slot. Index 3 gives mask 8, sent as low byte 8 and high byte
            // 0; index 9 gives 512, sent as low byte 0 and high byte 2.
            ushort deviceBitMask = (ushort)(1 << controllerIndex);

            byte triggerValue;

            switch (trigger)
            {
                case Stick.Left:
                    triggerValue = 88; // 0x58
                    break;
                case Stick.Right:
                    triggerValue = 89; // 0x59
                    break;
                default:
                    return null;
            }

            var macro_sony_adaptive_triggers = new List<byte[]>();

            macro_sony_adaptive_triggers.Add(new byte[] { 150, 50, 5, 0 });  //150: Sony Custom Data; 50: required for unknown reason; 5: standard mode /without effect when update/; 0: last byte is added by Device code since we always add first two messages in Device code

            // Slot numbers are 50 + i + 1 for i = 0..9, so they run from 51 to 60, each paired
            // with a zero value.
            for (int i = 0; i < 10; i++)
            {
                macro_sony_adaptive_triggers.Add(new byte[] { 150, (byte)(50 + i + 1), 0, 0 }); //150: Sony Custom Data; 50: required for unknown reason
            }

            // The mask is split low byte first across two bytes, so the command addresses only
            // controllerIndex's bit.
            macro_sony_adaptive_triggers.Add(new byte[] { triggerValue, (byte)(deviceBitMask % 256), (byte)(deviceBitMask / 256), 50 }); //CMD_SET_CONTROLLER_TRIGGER:

            return macro_sony_adaptive_triggers.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Works like the reset macro, but the first message carries the settings' Mode, and a
        /// mode-specific block sits between the zeroed slots and the command. Returns null when the
        /// settings are null or the Stick is neither Left nor Right. Sizes are 48 bytes with no
        /// block, 56 for mode 1, 60 for mode 2, 64 for mode 38 and 68 for the Choppy preset.
        /// </summary>
        private static byte[] CompileSonyDualSenseAdaptiveTriggerEffects(byte controllerIndex, Stick trigger, AdaptiveTriggerSettings adaptiveTriggerSettings)
        {
            if (adaptiveTriggerSettings == null)
                return null;

            ushort deviceBitMask = (ushort)(1 << controllerIndex);

            byte triggerValue;

            switch (trigger)
            {
                case Stick.Left:
                    triggerValue = 88; // 0x58
                    break;
                case Stick.Right:
                    triggerValue = 89; // 0x59
                    break;
                default:
                    return null;
            }

            var macro_sony_adaptive_triggers = new List<byte[]>();

            macro_sony_adaptive_triggers.Add(new byte[] { 150, 50, ((byte)adaptiveTriggerSettings.Mode), 0 });  //150: Sony Custom Data; 50: required for unknown reason; 0: last byte is added by Device code since we always add first two messages in Device code

            for (int i = 0; i < 10; i++)
            {
                macro_sony_adaptive_triggers.Add(new byte[] { 150, (byte)(50 + i + 1), 0, 0 }); //150: Sony Custom Data; 50: required for unknown reason
            }

            // The Choppy preset sends fixed slot values and ignores the resistance, force,
            // strength and frequency fields; for any other preset, Mode decides which fields are
            // sent.
            if (adaptiveTriggerSettings.Preset == AdaptiveTriggerPreset.Choppy)
                macro_sony_adaptive_triggers.Add(new byte[] { 150, 51, 2, 0, 150, 52, 39, 0, 150, 53, 31, 0, 150, 55, 39, 0, 150, 56, 38, 0 }); //150: Sony Custom Data
            else
            {
                // Each block sends again slot numbers from the 51–60 range that were zeroed above,
                // now paired with the setting's values. A Mode other than 1, 2 or 38 adds no
                // block, leaving only the zeroed slots.
                if ((byte)adaptiveTriggerSettings.Mode == 1)// Normal Start
                    macro_sony_adaptive_triggers.Add(new byte[] { 150, 51, adaptiveTriggerSettings.StartResistance, 0, 150, 52, adaptiveTriggerSettings.Force, 0 }); //150: Sony Custom Data

                if ((byte)adaptiveTriggerSettings.Mode == 2)// Normal End
                    macro_sony_adaptive_triggers.Add(new byte[] { 150, 51, adaptiveTriggerSettings.StartResistance, 0, 150, 52, adaptiveTriggerSettings.EndResistance, 0, 150, 53, adaptiveTriggerSettings.Force, 0 }); //150: Sony Custom Data

                if ((byte)adaptiveTriggerSettings.Mode == 38) // Vibrate Bounce
                    macro_sony_adaptive_triggers.Add(new byte[] { 150, 51, adaptiveTriggerSettings.StartResistance, 0, 150, 52, adaptiveTriggerSettings.Force, 0, 150, 56, adaptiveTriggerSettings.Strength, 0, 150, 59, adaptiveTriggerSettings.Frequency, 0 }); //150: Sony Custom Data
            }

            macro_sony_adaptive_triggers.Add(new byte[] { triggerValue, (byte)(deviceBitMask % 256), (byte)(deviceBitMask / 256), 50 }); //CMD_SET_CONTROLLER_TRIGGER:

            return macro_sony_adaptive_triggers.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Builds one macro that clears adaptive triggers on every DualSense in controllerTypes,
        /// where the array position is the controller index, and adds it to the profile. Returns
        /// true without adding anything when no DualSense is present, and false only when
        /// AddCustomMacrosToList fails.
        /// </summary>
        public static bool CompileAllSonyDualSenseAdaptiveTriggerResetEffects(ref REWASD_CONTROLLER_PROFILE controllerProfile, ControllerTypeEnum[] controllerTypes, bool resetLeftTriggers, bool resetRightTriggers, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex)
        {
            if (!controllerTypes.Any(x => x.IsAnySonyDualSense()))
                return true;

            List<byte[]> resetAdaptiveTriggers = new List<byte[]>();

            // Collects every DualSense position into one mask. For types [DualSense, other,
            // DualSense], bits 0 and 2 give 5, sent as bytes 5 and 0.
            ushort sonyDeviceBitMask = 0;
            for (int i = 0; i < controllerTypes.Length; i++)
            {
                if (controllerTypes[i].IsAnySonyDualSense())
                    sonyDeviceBitMask |= (ushort)(1 << i);
            }

            // Header message that addresses all DualSense devices together, placed before any
            // per-trigger reset.
            resetAdaptiveTriggers.Add(new byte[] { 239, (byte)(sonyDeviceBitMask % 256), (byte)(sonyDeviceBitMask / 256), 6, 0, 20, 2, 0, /*reset*/6, 245, 255 /*reset*/});

            // All left resets come before all right resets, at 48 bytes per controller per
            // trigger. Two DualSense controllers with both flags set give 11 + 4 × 48 + 1 = 204
            // bytes.
            if (resetLeftTriggers)
            {
                // Command CMD_SET_CONTROLLER_TRIGGER sends 10 success byte messages to Sony DualSense controllers
                for (int i = 0; i < controllerTypes.Length; i++)
                {
                    if (controllerTypes[i].IsAnySonyDualSense())
                        resetAdaptiveTriggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects((byte)i, Stick.Left));
                }
            }

            if (resetRightTriggers)
            {
                // Command CMD_SET_CONTROLLER_TRIGGER sends 10 success byte messages to Sony DualSense controllers
                for (int i = 0; i < controllerTypes.Length; i++)
                {
                    if (controllerTypes[i].IsAnySonyDualSense())
                        resetAdaptiveTriggers.Add(CompileSonyDualSenseAdaptiveTriggerResetEffects((byte)i, Stick.Right));
                }
            }

            resetAdaptiveTriggers.Add(new byte[] { 0 }); // last message contains 0 in lowest part of the uint

            byte[] macro_reset_adaptive_triggers = resetAdaptiveTriggers.SelectMany(x => x).ToArray();

            if (macro_reset_adaptive_triggers.Length > 0)
            {
                byte[] macroSourceKeys_reset_adaptive_triggers = new byte[] { 0 };
                // Registered as a custom macro for mode 0 with a one-byte zero source key; a
                // failure is traced as a total macro size error and fails the whole call.
                if (!AddCustomMacrosToList(ref controllerProfile, ref macroCounter, 0, ref macro_reset_adaptive_triggers, ref macroSourceKeys_reset_adaptive_triggers, ref slotMacroList, ref currentMacroIndex, ref totalMacroSizeError, 0, 0, 0, 0, 0, 0, 0, 0, 0xCA, 0, 0, 0, true /*true: we don't want this macro to distract the Driver from repeating messages*/, "skip"))
                {
                    Tracer.TraceWrite("CompileAllSonyDualSenseAdaptiveTriggerResetEffects: TotalMacroSizeError!", false);
                    return false;
                }
            }

            return true;
        }
    }
}
