/*
 * Translates each activator of an XBBinding into the reWASDConfigXML_2_1 object model under one
 * button's mapping. For every activator entry with content, WriteMappedButtonActivators creates or
 * replaces a long, double, triple, start or release node. It then sets that node's mode, timing
 * fields and description, and appends its key, pause, break and rumble children. Mode strings come
 * from ConvertMacroSequenceType or ConvertMacroSequenceTypeActivator, and key names from
 * GetDigitalMappingKeyString or GetAnalogMappingKeyString. A single running order counter per
 * activator numbers all child entries across the separate key, pause, break and rumble lists, so
 * their relative order survives serialization.
 */
using reWASDCommon.Data;
using reWASDCommon.Infrastructure.XML;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using System;
using System.Linq;
using reWASDCommon.Extensions;
using reWASDConfigXML_2_1;
using XBEliteWPF.Data.DataConstants;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.CemuhookUDP;
using XBEliteWPF.Infrastructure.DInputReader;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.LEDModel.Bright;
using XBEliteWPF.Infrastructure.LEDModel.Static;
using XBEliteWPF.Infrastructure.LocSource;
using XBEliteWPF.Infrastructure.Logger;
using XBEliteWPF.Infrastructure.Settings;
using XBEliteWPF.Infrastructure.Settings.ReWASD;
using XBEliteWPF.Infrastructure.Settings.XB;
using XBEliteWPF.Infrastructure.Stick;
using XBEliteWPF.Infrastructure.VideoCapture;
using XBEliteWPF.Infrastructure.Wrappers;
using XBEliteWPF.Interfaces;
using XBEliteWPF.Models;
using XBEliteWPF.Models.Macro;
using XBEliteWPF.Models.SetupSlot;
using XBEliteWPF.Models.Stick;
using XBEliteWPF.Models.XB;
using XBEliteWPF.Properties;
using KeyScanCodeV2 = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2;
using static XBEliteWPF.Infrastructure.MappingGeneration.ReWASD_v2.MappingGeneratorV2;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// Writes every non-single activator of the binding into currButton.mapping.activators,
        /// leaving the button untouched when it is null. Each entry is handled on its own: an
        /// unsupported or unconvertible entry is skipped with continue and does not stop the
        /// others.
        /// </summary>
        void WriteMappedButtonActivators(button currButton, XBBinding binding)
        {
            if (currButton == null)
                return;


            foreach (var kvp in binding.ActivatorXBBindingDictionary)
            {
                // Sequence number shared by key, pause, break and rumble children of this one
                // activator node; it restarts at 0 for each dictionary entry, so numbering is
                // local to a node.
                int orderNumber = 0;


                // An entry is written only if it carries something to emit: macro items, a virtual
                // (single key) mapping, or a description.
                if (kvp.Value.MacroSequence.Count != 0 || kvp.Value.IsVirtualMappingPresent || kvp.Value.IsDescriptionPresent)
                {
                    if (!(kvp.Value.MacroSequence.IsSingleActivator))
                    {
                        if (kvp.Value.MacroSequence.Count > 0)
                        {
                            // Normalizes the macro's keys before they are read below; it is only
                            // called when there is at least one item.
                            kvp.Value.MacroSequence.FixMacroSequenceKeys();
                        }
                        // The activators container is created lazily, so a button whose entries
                        // are all skipped gets no container.
                        if (currButton.mapping.activators == null)
                        {
                            currButton.mapping.activators = new activators();
                        }

                        activator activator;
                        // Mode used for virtual-mapping keys and for the mode conversion: the
                        // macro's own type when it has items, otherwise derived from the mapped
                        // key below.
                        MacroSequenceType currMacroSequenceType = MacroSequenceType.Onetime;
                        if (kvp.Value.MacroSequence.Count > 0)
                        {
                            currMacroSequenceType = kvp.Value.MacroSequence.MacroSequenceType;
                        }

                        // With no macro items the mode comes from the mapped key: a real key (not
                        // NoMap) on a long, double or triple activator is held until release, and
                        // on any other activator it fires once.
                        if (kvp.Value.MacroSequence.Count == 0)
                        {
                            var mappedKeyV2 = kvp.Value.MappedKey as KeyScanCodeV2;
                            if (mappedKeyV2 != null && mappedKeyV2 != KeyScanCodeV2.NoMap)
                            {
                                if (kvp.Value.MacroSequence.ActivatorType == ActivatorType.Long ||  kvp.Value.MacroSequence.ActivatorType == ActivatorType.Double ||  kvp.Value.MacroSequence.ActivatorType == ActivatorType.Triple)
                                {
                                    currMacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                }
                                else
                                {
                                    currMacroSequenceType = MacroSequenceType.Onetime;
                                }
                            }
                        }


                        // Picks the node to fill from the activator type; any type other than
                        // long, double, triple, start or release is skipped entirely.
                        switch (kvp.Value.MacroSequence.ActivatorType)
                        {
                            case ActivatorType.Long:
                                // Assigning into the container replaces any node of the same kind
                                // already set, and the local activator keeps the same object so
                                // common fields below can be written without knowing its concrete
                                // type.
                                activator = currButton.mapping.activators.@long = new activatorLong();
                                break;
                            case ActivatorType.Double:
                                activator = currButton.mapping.activators.@double = new activatorDouble();
                                break;
                            case ActivatorType.Triple:
                                activator = currButton.mapping.activators.triple = new activatorTriple();
                                break;
                            case ActivatorType.Start:
                                // && binds tighter than ||, so a start node is skipped for a
                                // non-empty one-time macro, or for any turbo binding even when the
                                // sequence is empty.
                                if (kvp.Value.MacroSequence.Count > 0 && kvp.Value.MacroSequence.MacroSequenceType == MacroSequenceType.Onetime || kvp.Value.turboFlagForCompiler)
                                    continue;
                                activator = currButton.mapping.activators.start = new activatorStart();
                                break;
                            case ActivatorType.Release:
                                // Same skip rule as for start: a non-empty one-time macro or a
                                // turbo flag means no release node is written.
                                if (kvp.Value.MacroSequence.Count > 0 && kvp.Value.MacroSequence.MacroSequenceType == MacroSequenceType.Onetime || kvp.Value.turboFlagForCompiler)
                                    continue;
                                activator = currButton.mapping.activators.release = new activatorRelease();
                                break;
                            default:
                                continue;
                        }
                        if (activator != null)
                        {
                            // A null or empty description leaves the node's description unset
                            // rather than writing an empty value.
                            if (!string.IsNullOrEmpty(kvp.Value.Description))
                            {
                                activator.description = kvp.Value.Description;
                            }
                            // Long, double and triple nodes take their mode as a string, while
                            // start and release use the activatorBaseModes enum, hence the two
                            // conversion branches.
                            if (kvp.Value.MacroSequence.ActivatorType == ActivatorType.Long || kvp.Value.MacroSequence.ActivatorType == ActivatorType.Double || kvp.Value.MacroSequence.ActivatorType == ActivatorType.Triple)
                            {
                                string modeString = ConvertMacroSequenceType(kvp.Value.MacroSequence.ActivatorType, currMacroSequenceType, kvp.Value.turboFlagForCompiler, kvp.Value.toggleFlagForCompiler, kvp.Value.MacroSequence.RepeatCount);
                                // An empty mode string skips the rest of this entry; the node
                                // already attached above stays on the button without a mode,
                                // timings or children.
                                if (modeString == "")
                                    continue;
                                switch (kvp.Value.MacroSequence.ActivatorType)
                                {
                                    case ActivatorType.Long:
                                        currButton.mapping.activators.@long.mode = modeString;
                                        // A one-time long, double or triple node is also flagged
                                        // expert; any other mode leaves expert at its default.
                                        if (modeString == "onetime")
                                        {
                                            currButton.mapping.activators.@long.expert = true;
                                        }
                                        break;
                                    case ActivatorType.Double:
                                        currButton.mapping.activators.@double.mode = modeString;
                                        if (modeString == "onetime")
                                        {
                                            currButton.mapping.activators.@double.expert = true;
                                        }
                                        break;
                                    case ActivatorType.Triple:
                                        currButton.mapping.activators.triple.mode = modeString;
                                        if (modeString == "onetime")
                                        {
                                            currButton.mapping.activators.triple.expert = true;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                activatorBaseModes modeString = ConvertMacroSequenceTypeActivator(kvp.Value.MacroSequence.ActivatorType, currMacroSequenceType, kvp.Value.turboFlagForCompiler, kvp.Value.toggleFlagForCompiler, kvp.Value.MacroSequence.RepeatCount);
                                // As in the string branch, a one-time start or release node is
                                // marked expert.
                                if (modeString == activatorBaseModes.onetime)
                                {
                                    activator.expert = true;
                                }
                                switch (kvp.Value.MacroSequence.ActivatorType)
                                {
                                    case ActivatorType.Start:
                                        currButton.mapping.activators.start.mode = modeString;
                                        break;
                                    case ActivatorType.Release:
                                        currButton.mapping.activators.release.mode = modeString;
                                        break;
                                    default:
                                        continue;
                                }
                            }
                            // Turbo or toggle bindings use only the turbo delay for timing; the
                            // repeat count and repeat interval below are written only when neither
                            // flag is set.
                            if (kvp.Value.turboFlagForCompiler || kvp.Value.toggleFlagForCompiler)
                            {
                                // Turbo delay is accepted from 1 to 60000 ms and stored in tens of
                                // ms with integer division: 150 ms becomes "15", 5 ms becomes "0".
                                if (kvp.Value.turboFlagForCompiler && kvp.Value.TurboDelay > 0 && kvp.Value.TurboDelay <= 60000)
                                {
                                    uint pause1Int = kvp.Value.TurboDelay / 10;
                                    activator.pause1 = pause1Int.ToString();
                                }
                            }
                            else
                            {
                                // A repeat count is written only for one-time macros that repeat
                                // more than once, since a count of 1 is the default single run.
                                if (kvp.Value.MacroSequence.IsOnetime && kvp.Value.MacroSequence.RepeatCount > 1)
                                {
                                    // Counts above 9999 are clamped: a count of 12000 is written
                                    // as "9999", while 3 is written as "3".
                                    activator.times = kvp.Value.MacroSequence.RepeatCount <= 9999 ? kvp.Value.MacroSequence.RepeatCount.ToString() : 9999.ToString();
                                }
                                if (kvp.Value.MacroSequence.IsOnetime && kvp.Value.MacroSequence.RepeatInterval > 0)
                                {
                                    // The repeat interval is stored in tens of ms and capped at
                                    // 255: 2550 ms gives "255", 400 ms gives "40", and any value
                                    // above 2550, such as 3000, also gives "255".
                                    if (kvp.Value.MacroSequence.RepeatInterval <= 2550)
                                    {
                                        var pause1Int = kvp.Value.MacroSequence.RepeatInterval / 10;
                                        activator.pause1 = pause1Int.ToString();
                                    }
                                    else
                                    {
                                        activator.pause1 = 255.ToString();
                                    }
                                }
                            }
                            // The key delay is written for every entry except a pure virtual
                            // mapping to a real key; an empty sequence whose mapped key is
                            // NoInheritance still gets it.
                            if ((kvp.Value.MacroSequence.Count == 0 && kvp.Value.IsVirtualMappingPresent) == false || kvp.Value.MappedKey == KeyScanCodeV2.NoInheritance)
                            {
                                // A non-empty hold-until-release sequence never gets a key delay;
                                // an empty sequence or any other mode may.
                                if (kvp.Value.MacroSequence.Count <= 0 || !kvp.Value.MacroSequence.IsHoldUntilRelease)
                                {
                                    // Key delay is accepted from 1 to 500 ms and stored in tens of
                                    // ms: 250 ms becomes "25", while 1 to 9 ms truncates to "0".
                                    if (kvp.Value.MacroSequence.KeyDelay > 0 && kvp.Value.MacroSequence.KeyDelay <= 500)
                                    {
                                        int activDelay = kvp.Value.MacroSequence.KeyDelay / 10;
                                        activator.delay = activDelay.ToString();
                                    }
                                }
                            }
                            // A virtual mapping with no macro items becomes either a copy-blocking
                            // flag or a single key press inside the node.
                            if (kvp.Value.MacroSequence.Count == 0 && kvp.Value.IsVirtualMappingPresent)
                            {
                                // NoInheritance marks the whole button mapping with
                                // disable_copying and adds no key entry to the node.
                                if (kvp.Value.MappedKey == KeyScanCodeV2.NoInheritance)
                                {
                                    currButton.mapping.disable_copying = true;
                                }
                                else if (kvp.Value.MappedKey is KeyScanCodeV2 mappedKeyV2)
                                {
                                    string keyReWASD = "";
                                    // The digital lookup is tried first and the analog one only if
                                    // it fails; a key that neither recognises is silently omitted.
                                    if (GetDigitalMappingKeyString(mappedKeyV2, ref keyReWASD) ||
                                        GetAnalogMappingKeyString(mappedKeyV2, ref keyReWASD))
                                    {
                                        activatorKey keyActivator = new activatorKey()
                                        {
                                            order = orderNumber.ToString()
                                        };

                                        // A one-time press is written as a single key entry
                                        // without an action; other modes get an explicit down here
                                        // and a matching up below.
                                        if (currMacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            keyActivator.action = activatorKeyAction.down;
                                        }
                                        keyActivator.name = keyReWASD;
                                        activator?.key.Add(keyActivator);
                                        orderNumber++;

                                        // Pairs the down with an up at the next order, so a held
                                        // virtual key on a long activator becomes order 0 down and
                                        // order 1 up.
                                        if (currMacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            activatorKey keyActivatorUp = new activatorKey()
                                            {
                                                order = orderNumber.ToString(),
                                                action = activatorKeyAction.up,
                                                name = keyReWASD,
                                            };
                                            activator?.key.Add(keyActivatorUp);
                                            orderNumber++;
                                        }
                                    }
                                }
                            }
                            // Walks the macro items in sequence, appending each supported one with
                            // the next order number; items with no matching case produce nothing.
                            for (int i = 0; i < kvp.Value.MacroSequence.Count; i++)
                            {
                                if (kvp.Value.MacroSequence[i].IsKeyBinding)
                                {
                                    MacroKeyBinding macroKeyBinding = (MacroKeyBinding)kvp.Value.MacroSequence[i];
                                    // Only valid scan codes other than NoInheritance are turned
                                    // into key entries; the rest are dropped without consuming an
                                    // order number.
                                    if (KeyScanCodeV2.IsValid(macroKeyBinding.KeyScanCode))
                                    {
                                        KeyScanCodeV2 macroKeyV2 = macroKeyBinding.KeyScanCode;
                                        if (macroKeyV2 != KeyScanCodeV2.NoInheritance)
                                        {
                                            string keyReWASD = "";
                                            if (GetDigitalMappingKeyString(macroKeyV2, ref keyReWASD) ||
                                                GetAnalogMappingKeyString(macroKeyV2, ref keyReWASD))
                                            {
                                                if (activator != null)
                                                {
                                                    activatorKey keyActivator = new activatorKey();
                                                    // In one-time macros only Down items get an order,
                                                    // so Up items are discarded and each written key
                                                    // carries no action; other modes map Down,
                                                    // SingleDown and Up to explicit actions.
                                                    if (kvp.Value.MacroSequence.MacroSequenceType == MacroSequenceType.Onetime)
                                                    {
                                                        if (macroKeyBinding.MacroKeyType == MacroKeyType.Down)
                                                        {
                                                            keyActivator.order = orderNumber.ToString();
                                                        }

                                                    }
                                                    else
                                                    {
                                                        if (macroKeyBinding.MacroKeyType == MacroKeyType.Down)
                                                        {
                                                            keyActivator.action = activatorKeyAction.down;
                                                            keyActivator.order = orderNumber.ToString();
                                                        }
                                                        else if (macroKeyBinding.MacroKeyType == MacroKeyType.SingleDown)
                                                        {
                                                            keyActivator.action = activatorKeyAction.single_down;
                                                            keyActivator.order = orderNumber.ToString();
                                                        }
                                                        else if (macroKeyBinding.MacroKeyType == MacroKeyType.Up)
                                                        {
                                                            keyActivator.action = activatorKeyAction.up;
                                                            keyActivator.order = orderNumber.ToString();
                                                        }
                                                    }
                                                    // An unset order marks a key item with no
                                                    // counterpart in this mode, so it is neither added
                                                    // nor allowed to advance the counter.
                                                    if (!string.IsNullOrEmpty(keyActivator.order))
                                                    {
                                                        keyActivator.name = keyReWASD;
                                                        activator?.key.Add(keyActivator);
                                                        orderNumber++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (kvp.Value.MacroSequence[i].IsPause && activator != null)
                                {
                                    MacroPause macroPause = (MacroPause)kvp.Value.MacroSequence[i];
                                    activatorPause pause = new activatorPause();
                                    // Zero-length pauses are dropped; other durations are stored
                                    // in tens of ms, so 250 ms becomes "25".
                                    if (macroPause.Duration > 0)
                                    {
                                        uint pauseValue = macroPause.Duration / 10;
                                        pause.value = pauseValue.ToString();
                                        pause.order = orderNumber.ToString();

                                        // When the previous macro item was also a pause, the pause
                                        // written at orderNumber - 1 is looked up so consecutive
                                        // pauses can be merged into one entry.
                                        var pausePrev = (i > 0 && kvp.Value.MacroSequence[i - 1].IsPause) ? GetPauseInActivator(orderNumber - 1, activator.pause) : null;
                                        if (pausePrev != null)
                                        {
                                            // Merging adds to the earlier pause's stored string
                                            // value and does not advance the counter: pauses of
                                            // 100 ms then 200 ms become one pause of "30" at a
                                            // single order.
                                            uint valueToAdd = Convert.ToUInt32(pausePrev.value);
                                            valueToAdd += pauseValue;
                                            pausePrev.value = valueToAdd.ToString();
                                        }
                                        else
                                        {
                                            // Without a mergeable predecessor, for example when
                                            // the lookup returns null because the previous pause
                                            // had zero duration, the pause is appended as a new
                                            // entry with its own order.
                                            activator?.pause.Add(pause);
                                            orderNumber++;
                                        }
                                    }
                                }
                                if (kvp.Value.MacroSequence[i].IsBreak)
                                {
                                    // For any mode other than one-time, a break ends the loop, so
                                    // items after the first break are not written at all.
                                    if (kvp.Value.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                        break;
                                    if (activator != null)
                                    {
                                        activatorBreak activBreak = new activatorBreak()
                                        {
                                            order = orderNumber.ToString(),
                                        };
                                        activator.@break.Add(activBreak);
                                        orderNumber++;
                                    }
                                }
                                // A rumble in the first item is written only when the binding
                                // itself is not flagged as rumble; rumble items at later positions
                                // are always written.
                                if ((i == 0 && !kvp.Value.IsRumble && kvp.Value.MacroSequence[0].IsRumble) || (i > 0 && kvp.Value.MacroSequence[i].IsRumble))
                                {
                                    if (activator != null)
                                    {
                                        MacroRumble macroRumble = (MacroRumble)kvp.Value.MacroSequence[i];
                                        activatorRumble rumble = new activatorRumble();
                                        // Zero-length rumbles are dropped without consuming an
                                        // order; otherwise the duration is stored in tens of ms
                                        // and capped at 255, so 4000 ms becomes "255".
                                        if (macroRumble.Duration > 0)
                                        {
                                            uint rumbleDuration = macroRumble.Duration / 10;
                                            if (rumbleDuration > 255)
                                            {
                                                rumbleDuration = 255;
                                            }

                                            // Each amplitude from 1 to 100 is added under its own
                                            // name; a value of 0 or above 100 leaves that channel
                                            // out, so a rumble can carry from none to all four
                                            // channels.
                                            if (macroRumble.TriggerLeft > 0 && macroRumble.TriggerLeft <= 100)
                                            {
                                                rumbleAmplitude ampl = new rumbleAmplitude()
                                                {
                                                    name = rumbleAmplitudeName.trigger_left,
                                                    value = macroRumble.TriggerLeft.ToString()
                                                };
                                                rumble.amplitude.Add(ampl);
                                            }
                                            if (macroRumble.TriggerRight > 0 && macroRumble.TriggerRight <= 100)
                                            {
                                                rumbleAmplitude ampl = new rumbleAmplitude()
                                                {
                                                    name = rumbleAmplitudeName.trigger_right,
                                                    value = macroRumble.TriggerRight.ToString()
                                                };
                                                rumble.amplitude.Add(ampl);
                                            }
                                            if (macroRumble.MotorLeft > 0 && macroRumble.MotorLeft <= 100)
                                            {
                                                rumbleAmplitude ampl = new rumbleAmplitude()
                                                {
                                                    name = rumbleAmplitudeName.motor_left,
                                                    value = macroRumble.MotorLeft.ToString()
                                                };
                                                rumble.amplitude.Add(ampl);
                                            }
                                            if (macroRumble.MotorRight > 0 && macroRumble.MotorRight <= 100)
                                            {
                                                rumbleAmplitude ampl = new rumbleAmplitude()
                                                {
                                                    name = rumbleAmplitudeName.motor_right,
                                                    value = macroRumble.MotorRight.ToString()
                                                };
                                                rumble.amplitude.Add(ampl);
                                            }

                                            // Duration and order are written after the amplitudes,
                                            // and the entry takes the next order so it falls in
                                            // sequence with the surrounding keys and pauses.
                                            rumble.duration.value = rumbleDuration.ToString();

                                            rumble.order = orderNumber.ToString();
                                            activator?.rumble.Add(rumble);
                                            orderNumber++;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
