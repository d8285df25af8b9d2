/*
 * Converts the activators of one peripheral button into mapping entries in the JSON config,
 * optionally tied to a shift layer. It first resolves the JSON root, the shift entry, the mapping
 * and user-command lists and a single-button mask id. For each activator it then builds a Mapping
 * whose condition holds the shift id, the shared mask id and an activator with mode and
 * parameters, and fills its macro list from the single mapped key or from the macro sequence
 * elements. Each list helper gets the root by ref, and a mapping is appended only once it is
 * complete.
 */
using XBEliteWPF.Infrastructure;
using System;
using System.Collections.Generic;
using reWASDCommon.Enums;
using reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using Action = reWASDConfigJSON_3_0.Action;
using Activator = reWASDConfigJSON_3_0.Activator;
using ActivatorType = reWASDCommon.Enums.ActivatorType;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes one JSON mapping per activator of a peripheral button, all sharing one
        /// single-button mask. When isShift is true, the mappings are tied to the shift layer
        /// numbered shiftNum + 1. The method returns without writing anything if the JSON root, the
        /// shift list, the shift entry or the mask cannot be obtained.
        /// </summary>
        private void WritePeripheralMappedButtonActivators(ControllerFamily controllerFamily, byte deviceIndex, ControllerBinding binding, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            // The root is fetched once, and the later list helpers receive this same variable by
            // ref. A null root ends the method before any shift, mask or mapping is touched.
            RewasdJson json = JsonGet(false);
            if (json == null) return;

            // shiftXB stays null unless isShift is set. The no-inheritance branch further down
            // relies on that null to tell a shift write from a plain one.
            ShiftShift shiftXB = null;
            if (isShift)
            {
                // The shift list is needed only for a shift write. A null list ends the method
                // before the mask is looked up, so nothing at all is written for this button.
                List<Shift> shiftList = JsonGetShiftList(ref json, true);
                if (shiftList == null) return;
                // Shift ids in the JSON are one-based, so Shift1 (enum value 0) matches id 1. Find
                // returns null when no entry matches, and reading .ShiftShift on that null result
                // throws before the null check below is reached.
                shiftXB = shiftList.Find(x => x.ShiftShift.Id == (long)shiftNum + 1).ShiftShift;
                // When a matching shift entry is found, its ShiftShift object is kept so that
                // no-inheritance activators further down can add this button's mask id to it.
                if (shiftXB == null) return;
            }

            // Both lists are fetched once and shared by every activator of the button. The
            // user-command list is only consulted when a mapped key turns out to be a user
            // command.
            var mappingList = JsonGetMappingList(ref json, true);
            var userCommandList = JsonGetUserCommandsList(ref json, true);
            // A nonzero counter means a mask for this device and key scan code already exists and
            // is reused. Zero means none exists yet, so a new one is added.
            uint maskCounter = GetSingleButtonMaskCounter(deviceIndex, binding.XBBinding.KeyScanCode);
            if (maskCounter == 0)
            {
                // A new mask id is the next number after the existing mask conditions. For
                // example, with 4 entries already present the new id is 5. The mask must be added
                // before any mapping refers to this id.
                maskCounter = (uint)(_maskItemConditionDictionary.Count + 1);
                // The mask list is fetched only when a new mask has to be added. A reused counter
                // never touches it.
                var maskList = JsonGetMaskList(ref json, true);
                // A failed add ends the method. No mapping for this button has been appended yet
                // at that point, so the mapping list is left as it was.
                if (JsonAddPeripheralSingleButtonMask(controllerFamily, deviceIndex, ref maskList,
                        maskCounter, binding.XBBinding.KeyScanCode) == false)
                {
                    return;
                }
            }


            // Each activator gets its own Mapping. A continue drops only that activator's mapping,
            // while a return, as in the no-inheritance branch, also drops every activator not yet
            // reached. Because maskCounter is set once before the loop, all mappings written here
            // share one mask id.
            foreach (KeyValuePair<ActivatorType, ActivatorXBBinding> pair in binding.XBBinding
                         .ActivatorXBBindingDictionary)
            {
                // The dictionary key is not read. Every decision below uses
                // MacroSequence.ActivatorType instead.
                ActivatorXBBinding activatorXbBinding = pair.Value;
                // An activator with no macro, no virtual mapping and no description has nothing to
                // write.
                if (activatorXbBinding.MacroSequence.Count == 0
                    && !activatorXbBinding.IsVirtualMappingPresent
                    && !activatorXbBinding.IsDescriptionPresent) continue;
                // Sequences flagged as single activators are skipped here and never produce a
                // mapping from this method.
                if (activatorXbBinding.MacroSequence.IsSingleActivator) continue;

                // The mapping is built up in this local and reaches the mapping list only at the
                // end of the iteration, so skipping it earlier leaves no trace in the JSON.
                Mapping mapping = new Mapping();

                // The guards create Condition and Mask only when the Mapping constructor leaves
                // them null, so the code works either way.
                if (mapping.Condition == null) mapping.Condition = new Condition();
                if (isShift)
                {
                    // This is the same one-based id that selected the shift entry above, so the
                    // mapping and the shift entry refer to the same layer.
                    mapping.Condition.ShiftId = (long)shiftNum + 1;
                }

                if (mapping.Condition.Mask == null) mapping.Condition.Mask = new ConditionMask();
                // All mappings of one button carry this id, so within the button they differ only
                // by the activator type set below.
                mapping.Condition.Mask.Id = maskCounter;

                // Key fixing runs before any key of the sequence is read below, so later lookups
                // see the corrected keys.
                if (activatorXbBinding.MacroSequence.Count > 0)
                {
                    activatorXbBinding.MacroSequence.FixMacroSequenceKeys();
                }

                // With no macro, the mode comes from the single mapped key. Long, double and
                // triple presses of a plain key become hold-until-release, and everything else is
                // one-time. A user command is always one-time, whatever the key check above
                // decided.
                MacroSequenceType macroSequenceType = MacroSequenceType.Onetime;
                // Trace: an empty sequence with a mapped KeyScanCodeV2 other than NoMap and a
                // Double activator gives HoldUntilRelease. The same key with Start gives Onetime.
                // A nonempty macro simply keeps its own MacroSequenceType.
                if (activatorXbBinding.MacroSequence.Count > 0)
                {
                    macroSequenceType = activatorXbBinding.MacroSequence.MacroSequenceType;
                }
                else if (activatorXbBinding.MacroSequence.Count == 0)
                {
                    // MappedKey is tested by its runtime type. Any other type, or NoMap, leaves
                    // the one-time default in place unless the user-command test below changes it.
                    if (activatorXbBinding.MappedKey is KeyScanCodeV2
                        && activatorXbBinding.MappedKey != KeyScanCodeV2.NoMap)
                    {
                        if (activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Long
                            || activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Double
                            || activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Triple)
                        {
                            macroSequenceType = MacroSequenceType.HoldUntilRelease;
                        }
                        else
                        {
                            macroSequenceType = MacroSequenceType.Onetime;
                        }
                    }

                    if (activatorXbBinding.MappedKey is BaseRewasdUserCommand)
                    {
                        macroSequenceType = MacroSequenceType.Onetime;
                    }
                }

                // Only long, double, triple, start and release produce an activator type; any
                // other type skips the mapping. Start and release leave the activator unset when
                // the macro is one-time or turbo is on. The null check after the switch then drops
                // the mapping.
                switch (activatorXbBinding.MacroSequence.ActivatorType)
                {
                    // Long, double and triple are set with no further test, unlike start and
                    // release below.
                    case ActivatorType.Long:
                        mapping.Condition.Mask.Activator = new Activator() {Type = reWASDConfigJSON_3_0.ActivatorType.Long};
                        break;
                    case ActivatorType.Double:
                        mapping.Condition.Mask.Activator = new Activator() {Type = reWASDConfigJSON_3_0.ActivatorType.Double};
                        break;
                    case ActivatorType.Triple:
                        mapping.Condition.Mask.Activator = new Activator() {Type = reWASDConfigJSON_3_0.ActivatorType.Triple};
                        break;
                    case ActivatorType.Start:
                        // && binds tighter than ||, so turbo alone is enough to skip, whether or
                        // not a macro is present.
                        if (activatorXbBinding.MacroSequence.Count > 0 &&
                            activatorXbBinding.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime ||
                            activatorXbBinding.turboFlagForCompiler)
                        {
                            break;
                        }

                        // Trace: a start activator with no macro and turbo off reaches this line.
                        // The same activator with turbo on leaves the switch at the break above
                        // with no activator.
                        mapping.Condition.Mask.Activator = new Activator() {Type = reWASDConfigJSON_3_0.ActivatorType.Start};
                        break;
                    // Release uses the same rule as start. Trace: a release activator with a
                    // three-element one-time macro and turbo off meets the first operand and is
                    // skipped. With no macro and turbo off it gets a Release activator.
                    case ActivatorType.Release:
                        if (activatorXbBinding.MacroSequence.Count > 0 &&
                            activatorXbBinding.MacroSequence.MacroSequenceType == reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime ||
                            activatorXbBinding.turboFlagForCompiler)
                        {
                            break;
                        }

                        mapping.Condition.Mask.Activator = new Activator() {Type = reWASDConfigJSON_3_0.ActivatorType.Release};
                        break;
                    default:
                        // This continue applies to the foreach loop, so the rest of the iteration,
                        // including the final append, is skipped for this activator.
                        continue;
                }

                if (mapping.Condition.Mask.Activator == null) continue;

                // An empty or null description leaves the mapping's Description as the constructor
                // set it.
                if (!string.IsNullOrEmpty(activatorXbBinding.Description))
                {
                    mapping.Description = activatorXbBinding.Description;
                }

                // Long, double and triple use the converter that can reject a combination. A
                // rejected combination drops the whole mapping.
                if (activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Long ||
                    activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Double ||
                    activatorXbBinding.MacroSequence.ActivatorType == ActivatorType.Triple)
                {
                    Mode mode;
                    // The converter takes the activator type, the sequence type worked out above,
                    // the turbo and toggle flags and the repeat count. Its bool result reports
                    // whether a mode exists for that combination.
                    if (!ConvertMacroSequenceType(activatorXbBinding.MacroSequence.ActivatorType, macroSequenceType,
                            out mode, activatorXbBinding.turboFlagForCompiler,
                            activatorXbBinding.toggleFlagForCompiler, activatorXbBinding.MacroSequence.RepeatCount))
                    {
                        continue;
                    }

                    // The converter's mode replaces whatever mode the new Activator had, and the
                    // one-time check below reads this written value.
                    mapping.Condition.Mask.Activator.Mode = mode;
                    // A one-time mode is written with the expert parameter set. The start and
                    // release branch below does the same.
                    if (mapping.Condition.Mask.Activator.Mode == Mode.Onetime)
                    {
                        if (mapping.Condition.Mask.Activator.Params == null)
                        {
                            mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                        }

                        // Params is created lazily here and in each later step that writes a
                        // parameter, so it is only created when some parameter is actually
                        // written.
                        mapping.Condition.Mask.Activator.Params.expert = true;
                    }
                }
                else
                {
                    // Start and release take a mode from the converter that always returns one.
                    // The default case can only be hit by types that the first switch already
                    // skipped.
                    Mode mode = ConvertMacroSequenceTypeActivator(activatorXbBinding.MacroSequence.ActivatorType,
                        macroSequenceType, activatorXbBinding.turboFlagForCompiler,
                        activatorXbBinding.toggleFlagForCompiler, activatorXbBinding.MacroSequence.RepeatCount);
                    switch (activatorXbBinding.MacroSequence.ActivatorType)
                    {
                        case ActivatorType.Start:
                        case ActivatorType.Release:
                            // Unlike the branch above, the mode is written without a success
                            // check.
                            mapping.Condition.Mask.Activator.Mode = mode;
                            if (mode == Mode.Onetime)
                            {
                                if (mapping.Condition.Mask.Activator.Params == null)
                                {
                                    mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                                }

                                mapping.Condition.Mask.Activator.Params.expert = true;
                            }

                            break;
                        default:
                            continue;
                    }
                }

                #region key delay

                // Repeat count and repeat interval apply only to one-time macros with neither
                // turbo nor toggle. The count is capped at 9999 and the interval at 2550; for
                // example, 3000 is written as 2550. When turbo is on, the turbo delay is written
                // as the pause instead, but only if it is in 1..60000; otherwise no pause is set.
                // Toggle alone writes neither.
                if (!activatorXbBinding.turboFlagForCompiler &&
                    !activatorXbBinding.toggleFlagForCompiler)
                {
                    // A repeat count of 1 or less writes no times value. Trace: a one-time macro
                    // with count 12000 writes 9999, and count 5 writes 5.
                    if (activatorXbBinding.MacroSequence.IsOnetime &&
                        activatorXbBinding.MacroSequence.RepeatCount > 1)
                    {
                        if (mapping.Condition.Mask.Activator.Params == null)
                        {
                            mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                        }

                        mapping.Condition.Mask.Activator.Params.times =
                            activatorXbBinding.MacroSequence.RepeatCount <= 9999
                                ? activatorXbBinding.MacroSequence.RepeatCount
                                : 9999;
                    }

                    // An interval of 0 writes no pause. The interval and the repeat count are
                    // tested separately, so either can be written without the other.
                    if (activatorXbBinding.MacroSequence.IsOnetime &&
                        activatorXbBinding.MacroSequence.RepeatInterval > 0)
                    {
                        if (mapping.Condition.Mask.Activator.Params == null)
                        {
                            mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                        }

                        // Trace: 1200 is written unchanged, 2550 is the largest value passed
                        // through as is, and anything above becomes 2550.
                        if (activatorXbBinding.MacroSequence.RepeatInterval <= 2550)
                        {
                            int v = activatorXbBinding.MacroSequence.RepeatInterval;
                            mapping.Condition.Mask.Activator.Params.pause = v;
                        }
                        else
                        {
                            mapping.Condition.Mask.Activator.Params.pause = 2550;
                        }
                    }
                }
                else if (activatorXbBinding.turboFlagForCompiler)
                {
                    if (activatorXbBinding.TurboDelay > 0 && activatorXbBinding.TurboDelay <= 60000)
                    {
                        if (mapping.Condition.Mask.Activator.Params == null)
                        {
                            mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                        }
                    
                        uint v = activatorXbBinding.TurboDelay;
                        // The turbo delay is written unchanged. A turbo delay of 3000 is written
                        // as 3000, whereas the same number as a repeat interval would be written
                        // as 2550.
                        mapping.Condition.Mask.Activator.Params.pause = v;
                    }
                }
                #endregion

                // The key delay is skipped for a plain virtual key mapping with no macro, and for
                // a hold-until-release macro. A no-inheritance mapping still gets the key delay.
                bool skipKeyDelay = false;
                // Trace: no macro, a virtual mapping and a mapped key other than NoInheritance
                // make the inner test true, so the comparison with false sends control to the else
                // and the delay is skipped. Every other combination, NoInheritance included,
                // enters this block.
                if ((activatorXbBinding.MacroSequence.Count == 0 && activatorXbBinding.IsVirtualMappingPresent
                     && activatorXbBinding.MappedKey != KeyScanCodeV2.NoInheritance) == false)
                {
                    // Inside this block only a nonempty hold-until-release macro skips the delay.
                    // For example, a four-element one-time macro keeps its key delay, while the
                    // same macro as hold-until-release does not.
                    if (activatorXbBinding.MacroSequence.Count > 0 &&
                        activatorXbBinding.MacroSequence.IsHoldUntilRelease)
                    {
                        skipKeyDelay = true;
                    }
                }
                else
                {
                    skipKeyDelay = true;
                }

                if (skipKeyDelay == false)
                {
                    // The delay is written only for values 0..500, and a delay of exactly 10 is
                    // left out. Any other value outside that range is also omitted.
                    if (activatorXbBinding.MacroSequence.KeyDelay >= 0 &&
                        activatorXbBinding.MacroSequence.KeyDelay <= 500 &&
                        activatorXbBinding.MacroSequence.KeyDelay != 10)
                    {
                        // Trace: a key delay of 0 writes 0, 10 writes nothing, 250 writes 250 and
                        // 600 writes nothing.
                        if (mapping.Condition.Mask.Activator.Params == null)
                        {
                            mapping.Condition.Mask.Activator.Params = new ActivatorParams();
                        }
                        
                        int v = activatorXbBinding.MacroSequence.KeyDelay;
                        mapping.Condition.Mask.Activator.Params.delay = v;
                    }
                }

                // When neither case holds, Macros stays null. The element loop further down writes
                // nothing in that case, because it runs only when the sequence has elements.
                if (activatorXbBinding.MacroSequence.Count > 0 || (activatorXbBinding.MacroSequence.Count == 0 &&
                                                                   activatorXbBinding.IsVirtualMappingPresent))
                {
                    // The list is created whenever there may be entries. If it stays empty, it is
                    // reset to null before the mapping is stored.
                    if (mapping.Macros == null) mapping.Macros = new List<RewasdJso>();
                }

                #region unheritable

                // This block covers only the no-macro case. With a nonempty sequence, the element
                // loop below builds the entries instead.
                if (activatorXbBinding.MacroSequence.Count == 0 && activatorXbBinding.IsVirtualMappingPresent)
                {
                    // No-inheritance adds this mask to the shift's unheritable list instead of
                    // producing macro entries. Outside a shift layer, shiftXB is null, so the
                    // whole method returns and later activators of the button are not written
                    // either.
                    if (activatorXbBinding.MappedKey == KeyScanCodeV2.NoInheritance)
                    {
                        if (shiftXB == null) return;
                        // The unheritable list is created on first use and then gains one mask id
                        // for each no-inheritance activator processed for this shift. The mapping
                        // itself is still appended later, with its empty macro list turned into
                        // null.
                        if (shiftXB.UnheritableMasks == null) shiftXB.UnheritableMasks = new List<long>();
                        shiftXB.UnheritableMasks.Add(maskCounter);
                    }
                    else
                    {
                        // The as cast yields null for a mapped key of any other type. That, or a
                        // key that fails IsValid, sends control to the user-command branch in the
                        // else below.
                        KeyScanCodeV2 keyScanCode = activatorXbBinding.MappedKey as KeyScanCodeV2;
                        if (keyScanCode != null && KeyScanCodeV2.IsValid(keyScanCode))
                        {
                            // The scan-code index is cast to byte and reused below as the keyboard
                            // button id, as the table index for the key description and as the
                            // base of the mouse button id.
                            byte buttonId = (byte)KeyScanCodeV2.GetIndex(keyScanCode);
                            // The keyboard and mouse test further down is a separate if, not an
                            // else, so a key reporting IsGamepad together with IsKeyboard or
                            // IsMouse gets entries from both blocks.
                            if (activatorXbBinding.MappedKey.IsGamepad)
                            {
                                GamepadButton gamepadButton = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(keyScanCode);
                                // A key that maps to no gamepad button, or to one without a
                                // description entry, writes no gamepad entry and falls through to
                                // the keyboard and mouse test.
                                if (gamepadButton != GamepadButton.BTN_EMPTY &&
                                    GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton) != null)
                                {
                                    RewasdJso rewasdJso = new RewasdJso();
                                    if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();
                                    // For a non-one-time mode, a Down entry is followed by a
                                    // matching Up entry. A one-time mode leaves the action unset
                                    // and writes a single entry.
                                    if (macroSequenceType != MacroSequenceType.Onetime)
                                    {
                                        // A Down set here is always paired with the Up entry added
                                        // further down, because both depend on the same macro type
                                        // test.
                                        rewasdJso.Gamepad.Action = Action.Down;
                                    }
                                    // Device id 1 here is the first virtual gamepad.
                                    rewasdJso.Gamepad.Id = 1;
                                    // The button id is the GamepadButton enum value written as an
                                    // int.
                                    rewasdJso.Gamepad.ButtonId = (int)gamepadButton;
                                    if (gamepadButton.IsAnyStickDirection())
                                    {
                                        // A stick direction is driven at full deflection, 32767,
                                        // as an absolute value.
                                        rewasdJso.Gamepad.Value = 32767;
                                        rewasdJso.Gamepad.Absolute = true;
                                    }

                                    if (gamepadButton.IsTouchpadSwipeOrZoom())
                                    {
                                        // Touchpad swipe or zoom is not written for start or
                                        // release. continue abandons the whole mapping, not just
                                        // this entry.
                                        if (activatorXbBinding.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Start ||
                                            activatorXbBinding.MacroSequence.ActivatorType == reWASDCommon.Enums.ActivatorType.Release)
                                        {
                                            continue;
                                        }
                                        // Only long, double and triple reach this line for a swipe
                                        // or zoom button. The fixed value 25 replaces any value
                                        // set just above.
                                        rewasdJso.Gamepad.Value = 25;
                                    }

                                    // The description string is reused for the Up entry, so both
                                    // halves of a press carry the same label.
                                    string description = XBUtils.GetGamepadButtonDescription(gamepadButton);
                                    if (!string.IsNullOrEmpty(description))
                                    {
                                        rewasdJso.Gamepad.Description = description;
                                    }
                                    // The first entry is appended before the Up entry is built, so
                                    // the list keeps the press before the release.
                                    mapping.Macros.Add(rewasdJso);

                                    // The Up entry carries only the device id, button id, action
                                    // and description. The Value and Absolute set on the Down
                                    // entry for sticks and touchpad are not copied to it.
                                    if (macroSequenceType != MacroSequenceType.Onetime)
                                    {
                                        RewasdJso rewasdJso2 = new RewasdJso();
                                        if (rewasdJso2.Gamepad == null) rewasdJso2.Gamepad = new Gamepad();
                                        rewasdJso2.Gamepad.Id = 1;
                                        rewasdJso2.Gamepad.ButtonId = (int)gamepadButton;
                                        rewasdJso2.Gamepad.Action = Action.Up;
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            rewasdJso2.Gamepad.Description = description;
                                        }
                                        mapping.Macros.Add(rewasdJso2);
                                    }
                                }
                            }

                            if (activatorXbBinding.MappedKey.IsKeyboard || activatorXbBinding.MappedKey.IsMouse)
                            {
                                // One entry can hold both a keyboard part and a mouse part when
                                // the key reports both kinds, because each part is filled by its
                                // own if.
                                RewasdJso rewasdJso = new RewasdJso();
                                if (activatorXbBinding.MappedKey.IsKeyboard)
                                {
                                    if (rewasdJso.Keyboard == null) rewasdJso.Keyboard = new MacroKeyboard();
                                    // Only non-one-time modes get Action.Down, and the Up entry
                                    // below is added under the same test.
                                    if (macroSequenceType != MacroSequenceType.Onetime)
                                    {
                                        rewasdJso.Keyboard.Action = Action.Down;
                                    }
                                    // For a keyboard key, the button id and description come from
                                    // the same scan-code table index.
                                    rewasdJso.Keyboard.ButtonId = buttonId;
                                    rewasdJso.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[buttonId].Description;
                                }

                                if (activatorXbBinding.MappedKey.IsMouse)
                                {
                                    if (rewasdJso.Mouse == null) rewasdJso.Mouse = new MacroMouse();
                                    // Only digital mouse buttons get an action and a button id.
                                    // Direction and wheel keys set their own field instead, and
                                    // more than one of the three tests can match.
                                    if (activatorXbBinding.MappedKey.IsMouseDigital)
                                    {
                                        if (macroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            rewasdJso.Mouse.Action = Action.Down;
                                        }
                                        // Mouse button ids are made one-based relative to
                                        // scan-code index 248, so index 248 becomes 1 and 249
                                        // becomes 2.
                                        rewasdJso.Mouse.ButtonId = buttonId - 248 + 1;
                                    }

                                    // Direction and wheel take the key's Description string as
                                    // input to GetMouseDirection and GetMouseWheelDirection.
                                    if (activatorXbBinding.MappedKey.IsMouseDirection)
                                    {
                                        // Direction and wheel are set only when the key
                                        // description parses. Otherwise the mouse entry is written
                                        // without them.
                                        if (GetMouseDirection(activatorXbBinding.MappedKey.Description, out var direction))
                                        {
                                            rewasdJso.Mouse.Direction = direction;
                                        }
                                    }

                                    if (activatorXbBinding.MappedKey.IsMouseWheel)
                                    {
                                        if (GetMouseWheelDirection(activatorXbBinding.MappedKey.Description, out var direction))
                                        {
                                            rewasdJso.Mouse.Wheel = direction;
                                        }
                                    }
                                }
                                // The entry is added even when no part was filled, for example for
                                // a mouse key whose description yields no direction.
                                mapping.Macros.Add(rewasdJso);

                                // The release entry repeats the keyboard and mouse parts with
                                // Action.Up. Direction and wheel fields are copied without an
                                // action, as in the first entry.
                                if (macroSequenceType != MacroSequenceType.Onetime)
                                {
                                    RewasdJso rewasdJso3 = new RewasdJso();
                                    if (activatorXbBinding.MappedKey.IsKeyboard)
                                    {
                                        if (rewasdJso3.Keyboard == null) rewasdJso3.Keyboard = new MacroKeyboard();
                                        rewasdJso3.Keyboard.Action = Action.Up;
                                        rewasdJso3.Keyboard.ButtonId = buttonId;
                                        rewasdJso3.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[buttonId].Description;
                                    }

                                    if (activatorXbBinding.MappedKey.IsMouse)
                                    {
                                        if (rewasdJso3.Mouse == null) rewasdJso3.Mouse = new MacroMouse();
                                        if (activatorXbBinding.MappedKey.IsMouseDigital)
                                        {
                                            rewasdJso3.Mouse.Action = Action.Up;
                                            rewasdJso3.Mouse.ButtonId = buttonId - 248 + 1;
                                        }

                                        if (activatorXbBinding.MappedKey.IsMouseDirection)
                                        {
                                            if (GetMouseDirection(activatorXbBinding.MappedKey.Description, out var direction))
                                            {
                                                rewasdJso3.Mouse.Direction = direction;
                                            }
                                        }

                                        if (activatorXbBinding.MappedKey.IsMouseWheel)
                                        {
                                            if (GetMouseWheelDirection(activatorXbBinding.MappedKey.Description, out var direction))
                                            {
                                                rewasdJso3.Mouse.Wheel = direction;
                                            }
                                        }
                                    }
                                    mapping.Macros.Add(rewasdJso3);
                                }
                            }
                        }
                        else
                        {
                            // For any key that is not a BaseRewasdUserCommand, the cast yields
                            // null and no entry is written, so the mapping ends up with a null
                            // macro list.
                            BaseRewasdUserCommand baseRewasdUserCommand = activatorXbBinding.MappedKey as BaseRewasdUserCommand;
                            // A user command is written only if it resolves to a nonzero id.
                            if (baseRewasdUserCommand != null && userCommandList != null)
                            {
                                // The root goes by ref here, as it does to the list helpers. With
                                // an id of 0 the macro list stays empty and is set to null before
                                // the mapping is stored.
                                long userCommandId = GetUserCommandId(ref json, baseRewasdUserCommand, true);
                                if (userCommandId != 0)
                                {
                                    RewasdJso rewasdJso = new RewasdJso();
                                    if (rewasdJso.UserCommand == null) rewasdJso.UserCommand = new UserCommand();
                                    rewasdJso.UserCommand.Id = userCommandId;
                                    // A user command gets a single entry with no Down and Up pair,
                                    // which matches the one-time mode forced for user commands
                                    // earlier.
                                    mapping.Macros.Add(rewasdJso);
                                }
                            }
                        }
                    }
                }

                #endregion

                // The flag is declared outside the element loop so that it carries across
                // elements, and it starts over as false for each activator.
                bool createStickCompensation = false;
                // Each sequence element is translated in order. Several of the checks below can
                // match the same element.
                for (int i = 0; i < activatorXbBinding.MacroSequence.Count; ++i)
                {
                    #region Touch touchpad

                    // Each element kind is tested by its own flag and then cast to the matching
                    // class. The cast relies on the flag matching the element's actual class.
                    if (activatorXbBinding.MacroSequence[i].IsTouchSwipe)
                    {
                        MacroTouchSwipe macroTouchSwipe =
                            (MacroTouchSwipe) activatorXbBinding.MacroSequence[i];
                        // An element flagged as a swipe whose button is not a touchpad swipe, or
                        // whose duration is 0, writes nothing.
                        if (macroTouchSwipe.GamepadButton.IsTouchpadSwipe()
                            && macroTouchSwipe.Duration > 0)
                        {
                            RewasdJso rewasdJso = new RewasdJso();
                            if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();

                            GamepadButton gamepadButton = macroTouchSwipe.GamepadButton;
                            // GamepadIndex is zero-based and the JSON id is one-based.
                            rewasdJso.Gamepad.Id = (byte) (macroTouchSwipe.GamepadIndex + 1);
                            rewasdJso.Gamepad.ButtonId = (int) gamepadButton;

                            // Duration is divided by 10 with integer division, so 255 becomes 25.
                            uint v = macroTouchSwipe.Duration / 10;
                            rewasdJso.Gamepad.Value = v;

                            string description = XBUtils.GetGamepadButtonDescription(gamepadButton);
                            // Only the empty string is skipped here, whereas the single-key path
                            // above tests with IsNullOrEmpty.
                            if (description != "")
                            {
                                rewasdJso.Gamepad.Description = description;
                            }

                            mapping.Macros.Add(rewasdJso);
                        }
                    }

                    // Zoom follows the same steps as swipe, with the zero-based index plus one as
                    // device id and the duration divided by 10 as value. Trace: a duration of 1000
                    // writes 100, and a duration from 1 to 9 writes 0.
                    if (activatorXbBinding.MacroSequence[i].IsTouchZoom)
                    {
                        MacroTouchZoom macroTouchZoom =
                            (MacroTouchZoom) activatorXbBinding.MacroSequence[i];
                        if (macroTouchZoom.GamepadButton.IsTouchpadZoom() &&
                            macroTouchZoom.Duration > 0)
                        {
                            RewasdJso rewasdJso = new RewasdJso();
                            if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();

                            GamepadButton gamepadButton = macroTouchZoom.GamepadButton;
                            rewasdJso.Gamepad.Id = (byte) (macroTouchZoom.GamepadIndex + 1);
                            rewasdJso.Gamepad.ButtonId = (int) gamepadButton;

                            uint v = macroTouchZoom.Duration / 10;
                            rewasdJso.Gamepad.Value = v;

                            string description = XBUtils.GetGamepadButtonDescription(gamepadButton);
                            if (description != "")
                            {
                                rewasdJso.Gamepad.Description = description;
                            }

                            mapping.Macros.Add(rewasdJso);
                        }
                    }

                    #endregion

                    #region Stick

                    // A stick element writes one entry with device id GamepadIndex + 1 and a value
                    // scaled from its deflection percentage. It carries no Down or Up action.
                    if (activatorXbBinding.MacroSequence[i].IsGamepadStick)
                    {
                        MacroGamepadStick macroGamepadStick =
                            (MacroGamepadStick) activatorXbBinding.MacroSequence[i];
                        // Only elements whose button is a stick direction are written. Any other
                        // stick element is skipped without an entry.
                        if (macroGamepadStick.GamepadButtonDescription.Button.IsAnyStickDirection())
                        {
                            RewasdJso rewasdJso = new RewasdJso();
                            if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();

                            short percentage = macroGamepadStick.DeflectionPercentage;
                            GamepadButton gamepadButton = macroGamepadStick.GamepadButtonDescription.Button;
                            // A negative deflection is written as the opposite axis direction with
                            // a positive value. For example, -50 on up becomes down at 50%.
                            if (percentage < 0)
                            {
                                percentage = Math.Abs(percentage);
                                // RevertStickAxis is applied only for a negative deflection, so
                                // the button id and the description below both use the flipped
                                // direction.
                                gamepadButton = gamepadButton.RevertStickAxis();
                            }

                            rewasdJso.Gamepad.Id = (byte) (macroGamepadStick.GamepadIndex + 1);
                            rewasdJso.Gamepad.ButtonId = (int) gamepadButton;

                            // Percent is scaled to 32767, so 50 gives 16383 after integer
                            // division.
                            rewasdJso.Gamepad.Value = 32767 * percentage / 100;
                            // Absolute is set first and then cleared for relative elements. Trace:
                            // 100 percent on a relative element writes 32767 with Absolute false.
                            rewasdJso.Gamepad.Absolute = true;
                            if (macroGamepadStick.Relative)
                            {
                                rewasdJso.Gamepad.Absolute = false;
                            }

                            // The description is looked up for the possibly flipped button, so it
                            // matches the written button id.
                            string description = XBUtils.GetGamepadButtonDescription(gamepadButton);
                            if (description != "")
                            {
                                rewasdJso.Gamepad.Description = description;
                            }

                            mapping.Macros.Add(rewasdJso);
                        }
                    }

                    // Stick compensation is written once per mapping and only for one-time macros.
                    // Later compensation elements are ignored. Axes with a zero value produce no
                    // entry.
                    if (activatorXbBinding.MacroSequence[i].IsGamepadStickCompensation &&
                        activatorXbBinding.MacroSequence.MacroSequenceType ==
                        MacroSequenceType.Onetime && createStickCompensation == false)
                    {
                        // X axes are written on the right-direction button and Y axes on the
                        // up-direction button. The raw axis value, sign included, is passed on to
                        // CreateVirtualStickCompensation.
                        MacroGamepadStickCompensation macroCompensation =
                            (MacroGamepadStickCompensation) activatorXbBinding.MacroSequence[i];
                        if (macroCompensation.LeftStickX != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(macroCompensation.GamepadIndex,
                                GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, macroCompensation.LeftStickX));
                        }

                        if (macroCompensation.LeftStickY != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(macroCompensation.GamepadIndex,
                                GamepadButton.BTN_LEFT_THUMBSTICK_UP, macroCompensation.LeftStickY));
                        }

                        if (macroCompensation.RightStickX != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(macroCompensation.GamepadIndex,
                                GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, macroCompensation.RightStickX));
                        }

                        if (macroCompensation.RightStickY != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(macroCompensation.GamepadIndex,
                                GamepadButton.BTN_RIGHT_THUMBSTICK_UP, macroCompensation.RightStickY));
                        }

                        // The flag is set even when all four axes were 0, so a later compensation
                        // element is still ignored in that case.
                        createStickCompensation = true;
                    }

                    #endregion

                    #region Gamepad

                    // A gamepad binding element carries its own device index, whereas key binding
                    // elements below use device id 1 for their gamepad entries.
                    if (activatorXbBinding.MacroSequence[i].IsGamepadBinding)
                    {
                        MacroGamepadBinding macroGamepadBinding =
                            (MacroGamepadBinding) activatorXbBinding.MacroSequence[i];
                        RewasdJso rewasdJso = new RewasdJso();
                        if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();

                        rewasdJso.Gamepad.Id =
                            (byte) (macroGamepadBinding.GamepadIndex + 1); // zero based device index
                        rewasdJso.Gamepad.ButtonId = (int) macroGamepadBinding.GamepadButtonDescription.Button;

                        string description =
                            XBUtils.GetGamepadButtonDescription(macroGamepadBinding.GamepadButtonDescription.Button);
                        if (description != "")
                        {
                            rewasdJso.Gamepad.Description = description;
                        }

                        // An action is set only for non-one-time macros. A key type other than
                        // Down, SingleDown or Up leaves it unset.
                        if (activatorXbBinding.MacroSequence.MacroSequenceType !=
                            MacroSequenceType.Onetime)
                        {
                            // Trace: in a hold-until-release macro a Down element writes
                            // Action.Down. In a one-time macro the same element writes no action.
                            if (macroGamepadBinding.MacroKeyType == MacroKeyType.Down)
                            {
                                rewasdJso.Gamepad.Action = Action.Down;
                            }
                            else if (macroGamepadBinding.MacroKeyType ==
                                     MacroKeyType.SingleDown)
                            {
                                rewasdJso.Gamepad.Action = Action.SingleDown;
                            }
                            else if (macroGamepadBinding.MacroKeyType == MacroKeyType.Up)
                            {
                                rewasdJso.Gamepad.Action = Action.Up;
                            }
                        }

                        // Trigger values are scaled to 32768, so 50% gives 16384. At 100% no value
                        // is written, which leaves the default full press. A negative deflection
                        // also writes no value.
                        if (macroGamepadBinding.GamepadButtonDescription.Button.IsAnyTriggerPress() &&
                            macroGamepadBinding.DeflectionPercentage >= 0)
                        {
                            // Trace: 25 percent writes 32768 * 25 / 100 = 8192 with Absolute set.
                            // For 100 percent both Value and Absolute stay unset.
                            short percentage = macroGamepadBinding.DeflectionPercentage;
                            if (percentage != 100)
                            {
                                rewasdJso.Gamepad.Value = 32768 * percentage / 100;
                                rewasdJso.Gamepad.Absolute = true;
                            }
                        }

                        // The entry is appended whatever its action and value, so each gamepad
                        // binding element yields exactly one entry.
                        mapping.Macros.Add(rewasdJso);
                    }

                    // Key binding elements follow the same per-device rules as the single mapped
                    // key above, but take their action from the element's MacroKeyType instead of
                    // adding a Down and Up pair.
                    if (activatorXbBinding.MacroSequence[i].IsKeyBinding)
                    {
                        MacroKeyBinding macroKeyBinding = (MacroKeyBinding) activatorXbBinding.MacroSequence[i];

                        // A scan code that fails IsValid writes nothing for this element, and the
                        // loop moves on to the next one.
                        if (KeyScanCodeV2.IsValid(macroKeyBinding.KeyScanCode))
                        {
                            // The index is computed before the no-inheritance test and is used
                            // only by the keyboard and mouse parts.
                            byte buttonId = (byte) KeyScanCodeV2.GetIndex(macroKeyBinding.KeyScanCode);
                            // No-inheritance keys inside a macro produce no entry.
                            if (macroKeyBinding.KeyScanCode != KeyScanCodeV2.NoInheritance)
                            {
                                // As with the single key, the gamepad test and the keyboard and
                                // mouse test are separate ifs, so one element can produce two
                                // entries.
                                if (macroKeyBinding.KeyScanCode.IsGamepad)
                                {
                                    GamepadButton gamepadButton =
                                        KeyScanCodeV2.FindGamepadButtonByKeyScanCode(macroKeyBinding.KeyScanCode);
                                    // A key without a gamepad button or without a description
                                    // entry writes no gamepad entry here.
                                    if (gamepadButton != GamepadButton.BTN_EMPTY &&
                                        GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(
                                            gamepadButton) != null)
                                    {
                                        RewasdJso rewasdJso = new RewasdJso();
                                        if (rewasdJso.Gamepad == null) rewasdJso.Gamepad = new Gamepad();

                                        // Device id 1 is fixed here, whereas gamepad binding
                                        // elements use their own GamepadIndex + 1.
                                        rewasdJso.Gamepad.Id = 1;
                                        rewasdJso.Gamepad.ButtonId = (int) gamepadButton;
                                        if (gamepadButton.IsAnyStickDirection())
                                        {
                                            rewasdJso.Gamepad.Value = 32767;
                                            rewasdJso.Gamepad.Absolute = true;
                                        }

                                        // Unlike the single-key path, start and release are not
                                        // tested here, so a swipe or zoom key inside a macro is
                                        // written for every activator type that reached this
                                        // point.
                                        if (gamepadButton.IsTouchpadSwipeOrZoom())
                                        {
                                            // The fixed value 25 for a touchpad swipe or zoom is
                                            // the same value the single-key path writes.
                                            rewasdJso.Gamepad.Value = 25;
                                        }

                                        string description = XBUtils.GetGamepadButtonDescription(gamepadButton);
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            rewasdJso.Gamepad.Description = description;
                                        }

                                        if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            if (macroKeyBinding.MacroKeyType == MacroKeyType.Down)
                                            {
                                                rewasdJso.Gamepad.Action = Action.Down;
                                            }
                                            else if (macroKeyBinding.MacroKeyType == MacroKeyType.SingleDown)
                                            {
                                                rewasdJso.Gamepad.Action = Action.SingleDown;
                                            }
                                            else if (macroKeyBinding.MacroKeyType == MacroKeyType.Up)
                                            {
                                                rewasdJso.Gamepad.Action = Action.Up;
                                            }
                                        }

                                        mapping.Macros.Add(rewasdJso);
                                    }
                                }

                                if (macroKeyBinding.KeyScanCode.IsKeyboard || macroKeyBinding.KeyScanCode.IsMouse)
                                {
                                    RewasdJso rewasdJso = new RewasdJso();
                                    if (macroKeyBinding.KeyScanCode.IsKeyboard)
                                    {
                                        if (rewasdJso.Keyboard == null) rewasdJso.Keyboard = new MacroKeyboard();

                                        // The keyboard button id and its description come from one
                                        // table index, as in the single-key path.
                                        rewasdJso.Keyboard.ButtonId = buttonId;
                                        rewasdJso.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[buttonId].Description;

                                        if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            if (macroKeyBinding.MacroKeyType == MacroKeyType.Down)
                                            {
                                                rewasdJso.Keyboard.Action = Action.Down;
                                            }
                                            else if (macroKeyBinding.MacroKeyType == MacroKeyType.SingleDown)
                                            {
                                                rewasdJso.Keyboard.Action = Action.SingleDown;
                                            }
                                            else if (macroKeyBinding.MacroKeyType == MacroKeyType.Up)
                                            {
                                                rewasdJso.Keyboard.Action = Action.Up;
                                            }
                                        }
                                    }

                                    if (macroKeyBinding.KeyScanCode.IsMouse)
                                    {
                                        if (rewasdJso.Mouse == null) rewasdJso.Mouse = new MacroMouse();

                                        if (macroKeyBinding.KeyScanCode.IsMouseDigital)
                                        {
                                            // Trace: a mouse key at scan-code index 250 writes
                                            // button id 3.
                                            rewasdJso.Mouse.ButtonId = buttonId - 248 + 1;

                                            if (activatorXbBinding.MacroSequence.MacroSequenceType !=
                                                MacroSequenceType.Onetime)
                                            {
                                                if (macroKeyBinding.MacroKeyType == MacroKeyType.Down)
                                                {
                                                    rewasdJso.Mouse.Action = Action.Down;
                                                }
                                                else if (macroKeyBinding.MacroKeyType ==
                                                         MacroKeyType.SingleDown)
                                                {
                                                    rewasdJso.Mouse.Action = Action.SingleDown;
                                                }
                                                else if (macroKeyBinding.MacroKeyType ==
                                                         MacroKeyType.Up)
                                                {
                                                    rewasdJso.Mouse.Action = Action.Up;
                                                }
                                            }
                                        }

                                        if (macroKeyBinding.KeyScanCode.IsMouseDirection)
                                        {
                                            if (GetMouseDirection(macroKeyBinding.KeyScanCode.Description,
                                                    out var direction))
                                            {
                                                rewasdJso.Mouse.Direction = direction;
                                            }
                                        }

                                        if (macroKeyBinding.KeyScanCode.IsMouseWheel)
                                        {
                                            if (GetMouseWheelDirection(macroKeyBinding.KeyScanCode.Description,
                                                    out var direction))
                                            {
                                                rewasdJso.Mouse.Wheel = direction;
                                            }
                                        }
                                    }

                                    // The entry is appended even when only an empty mouse part was
                                    // created, as in the single-key path.
                                    mapping.Macros.Add(rewasdJso);
                                }
                            }
                        }
                    }

                    #endregion

                    if (activatorXbBinding.MacroSequence[i].IsPause)
                    {
                        RewasdJso rewasdJso = new RewasdJso();
                        // The Pause object is created before the duration test. With a duration of
                        // 0 it is discarded and nothing is added.
                        if (rewasdJso.Pause == null) rewasdJso.Pause = new Pause();
                        
                        MacroPause macroPause = (MacroPause)activatorXbBinding.MacroSequence[i];
                        if (macroPause.Duration > 0)
                        {
                            uint v = macroPause.Duration;
                            rewasdJso.Pause.Value = v;
                            // A pause that follows another pause is merged into the last entry
                            // when that entry is a pause. For example, 100 followed by 50 becomes
                            // one pause of 150. If the last entry is not a pause, this pause is
                            // added as a new entry. A zero-duration pause writes nothing.
                            if (i > 0 && activatorXbBinding.MacroSequence[i - 1].IsPause &&
                                mapping.Macros.Count > 0 && mapping.Macros[mapping.Macros.Count - 1].Pause != null)
                            {
                                Pause rewasdJsoPrevious = mapping.Macros[mapping.Macros.Count - 1].Pause;
                                if (rewasdJsoPrevious != null)
                                {
                                    // The stored value is converted back to uint before the
                                    // addition, and the sum is written into the existing entry, so
                                    // this element's own entry is never added.
                                    uint valorPrevious = Convert.ToUInt32(rewasdJsoPrevious.Value);
                                    valorPrevious += v;
                                    rewasdJsoPrevious.Value = valorPrevious;
                                }
                            }
                            else
                            {
                                mapping.Macros.Add(rewasdJso);
                            }
                        }
                    }

                    if (activatorXbBinding.MacroSequence[i].IsBreak)
                    {
                        // A break ends the element loop for non-one-time macros, and the remaining
                        // elements are not written. Only one-time macros emit a break entry.
                        if (activatorXbBinding.MacroSequence.MacroSequenceType !=
                            MacroSequenceType.Onetime)
                        {
                            // This break leaves the element loop, not just the if. Control goes on
                            // to the empty-list check, and the mapping is still appended with the
                            // entries written so far.
                            break;
                        }
                        
                        // A one-time macro keeps each break element as a Break entry in place and
                        // goes on with the next element.
                        RewasdJso rewasdJso = new RewasdJso();
                        if (rewasdJso.Break == null) rewasdJso.Break = new Break();
                        mapping.Macros.Add(rewasdJso);
                    }
                    
                    // A rumble as the first element is written only when the activator is not
                    // itself marked as rumble.
                    if ((i == 0 && !activatorXbBinding.IsRumble &&
                         activatorXbBinding.MacroSequence[0].IsRumble) ||
                        (i > 0 && activatorXbBinding.MacroSequence[i].IsRumble))
                    {
                        RewasdJso rewasdJso = new RewasdJso();
                        if (rewasdJso.Rumble == null) rewasdJso.Rumble = new Rumble();

                        // The cast relies on the element being a rumble, which the condition above
                        // checked for this same index.
                        MacroRumble macroRumble = (MacroRumble) activatorXbBinding.MacroSequence[i];
                        if (macroRumble.Duration > 0)
                        {
                            uint v = macroRumble.Duration;
                            // Rumble duration is capped at 2550. Amplitudes are written only
                            // within 1..100, so 0 or any value above 100 leaves that side out.
                            if (v > 2550) v = 2550;
                            if (v > 0)
                            {
                                rewasdJso.Rumble.Duration = v;
                            }

                            // Each amplitude side creates Amplitude and its Trigger or Motor
                            // object only on first use. For example, TriggerLeft 50 with
                            // MotorRight 150 writes only a left trigger amplitude of 50, and with
                            // no side in range the entry carries only a duration.
                            if (macroRumble.TriggerLeft > 0 && macroRumble.TriggerLeft <= 100)
                            {
                                if (rewasdJso.Rumble.Amplitude == null)
                                    rewasdJso.Rumble.Amplitude = new Amplitude();
                                if (rewasdJso.Rumble.Amplitude.Trigger == null)
                                    rewasdJso.Rumble.Amplitude.Trigger = new Trigger();
                                rewasdJso.Rumble.Amplitude.Trigger.Left = macroRumble.TriggerLeft;
                            }

                            if (macroRumble.TriggerRight > 0 && macroRumble.TriggerRight <= 100)
                            {
                                if (rewasdJso.Rumble.Amplitude == null)
                                    rewasdJso.Rumble.Amplitude = new Amplitude();
                                if (rewasdJso.Rumble.Amplitude.Trigger == null)
                                    rewasdJso.Rumble.Amplitude.Trigger = new Trigger();
                                rewasdJso.Rumble.Amplitude.Trigger.Right = macroRumble.TriggerRight;
                            }

                            if (macroRumble.MotorLeft > 0 && macroRumble.MotorLeft <= 100)
                            {
                                if (rewasdJso.Rumble.Amplitude == null)
                                    rewasdJso.Rumble.Amplitude = new Amplitude();
                                if (rewasdJso.Rumble.Amplitude.Motor == null)
                                    rewasdJso.Rumble.Amplitude.Motor = new Motor();
                                rewasdJso.Rumble.Amplitude.Motor.Left = macroRumble.MotorLeft;
                            }

                            if (macroRumble.MotorRight > 0 && macroRumble.MotorRight <= 100)
                            {
                                if (rewasdJso.Rumble.Amplitude == null)
                                    rewasdJso.Rumble.Amplitude = new Amplitude();
                                if (rewasdJso.Rumble.Amplitude.Motor == null)
                                    rewasdJso.Rumble.Amplitude.Motor = new Motor();
                                rewasdJso.Rumble.Amplitude.Motor.Right = macroRumble.MotorRight;
                            }

                            // A rumble with a duration of 0 writes no entry at all, whatever its
                            // amplitudes.
                            mapping.Macros.Add(rewasdJso);
                        }
                    }
                }

                // An empty macro list is written as null rather than as an empty array, and the
                // mapping is still added.
                if (mapping.Macros != null && mapping.Macros.Count == 0) mapping.Macros = null;

                // This append is the only place where a mapping reaches the list. Every activator
                // that passed all the skips above reaches it, including a no-inheritance one whose
                // macro list is now null.
                mappingList.Add(mapping);
            }
        }
    }
}
