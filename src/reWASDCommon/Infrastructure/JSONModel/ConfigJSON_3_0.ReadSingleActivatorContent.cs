/*
 * Turns one mapping entry of a version 3.0 JSON config into either a direct key mapping or a macro
 * sequence. It first reads the activator settings and an optional layer jump into the ref
 * parameters and macroSequence. It then walks the Macros list in order, handling rumble, break,
 * pause, gamepad, keyboard, mouse and user command entries. Simple shapes, such as a lone key or a
 * Down followed by an Up of the same key, stop parsing early by setting mappedKey; other entries
 * become items appended to macroSequence. Compensated stick moves in one-time sequences are
 * gathered into one item that is appended after the loop.
 */
using System;
using System.Linq;
using System.Windows.Input;

using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Utils.Extensions;


namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        #region reWASD Config 3.0.json parser
        private void ReadSingleActivatorContent(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson,
            reWASDConfigJSON_3_0.Mapping single,
            MacroSequence macroSequence,
            ref BaseRewasdMapping mappedKey,
            ref reWASDConfigJSON_3_0.JumpToLayer jumpToLayer,
            ref bool turboFlag,
            ref bool toggleFlag,
            ref string mappingDescription)
        {
            // With either argument null the method returns before touching any ref parameter, so
            // the caller's values for mappedKey, jumpToLayer, the flags and the description stay
            // as they were passed in.
            if (single == null || macroSequence == null)
                return;
            //
            // Parse Activator
            //
            var activatorRepeatCount = 1;
            // These start at one repeat, zero interval and zero delay. ConvertToMacroSequenceType
            // overwrites them through ref only for the settings the activator supplies.
            var activatorRepeatInterval = 0;
            var activatorKeyDelaySilentChange = 0;
            // When this is true, every timing value read below (repeat interval, key delay, rumble
            // delay, pause length) is multiplied by 10 before it is stored.
            var isPauseUnitsMs = IsConvertPauseUnitsToMs(ref rewasdJson);
            // An empty or missing description leaves the caller's mappingDescription unchanged
            // rather than clearing it.
            if (!string.IsNullOrEmpty(single.Description))
                mappingDescription = single.Description;
            // Each null-conditional chain passes null as soon as Condition, Mask, Activator or
            // Params is missing. The converter therefore sees a missing activator as null
            // arguments, not as an exception.
            ConvertToMacroSequenceType(
                    single.Condition?.Mask?.Activator?.Mode,
                    single.Condition?.Mask?.Activator?.Params?.times,
                    single.Condition?.Mask?.Activator?.Params?.pause,
                    single.Condition?.Mask?.Activator?.Params?.delay,
                    ref turboFlag,
                    ref toggleFlag,
                    ref activatorRepeatCount,
                    ref activatorRepeatInterval,
                    ref activatorKeyDelaySilentChange);
            // The scaling is applied after conversion, so it acts on the converted numbers. For
            // example, an interval of 5 is stored as 50.
            if (isPauseUnitsMs)
            {
                activatorRepeatInterval *= 10;
                activatorKeyDelaySilentChange *= 10;
            }
            macroSequence.RepeatCount = activatorRepeatCount;
            macroSequence.RepeatInterval = activatorRepeatInterval;
            // In turbo mode the turbo delay is the same, already scaled, repeat interval.
            if (turboFlag)
            {
                macroSequence.TurboDelay = activatorRepeatInterval;
            }
            // A missing delay makes the lifted comparison false, so it falls to the default just
            // like a negative delay. The bound is checked after scaling: a delay of 60 with
            // scaling on becomes 600, which is above 500, so 10 is used instead.
            if (single.Condition?.Mask?.Activator?.Params?.delay >= 0
                    && activatorKeyDelaySilentChange <= 500)
            {
                macroSequence.KeyDelaySilentChange = activatorKeyDelaySilentChange;
            }
            else
            {
                macroSequence.KeyDelaySilentChange = 10;
            }
            //
            // Parse JumpToLayer
            //
            if (single.JumpToLayer != null)
            {
                // jumpToLayer is replaced only when the entry has a JumpToLayer; otherwise the
                // caller's reference is left as passed.
                jumpToLayer = new reWASDConfigJSON_3_0.JumpToLayer
                {
                    Layer = single.JumpToLayer.Layer
                };
                // Delay is copied only when it is zero or more. Postpone is honoured only inside
                // that branch, so a negative delay also drops Postpone.
                if (single.JumpToLayer.Delay >= 0)
                {
                    jumpToLayer.Delay = single.JumpToLayer.Delay;
                    if (single.JumpToLayer.Postpone == true)
                    {
                        jumpToLayer.Postpone = true;
                    }
                }
            }
            //
            // Parse macros
            //
            var macrosCount = 0;
            // A null or empty Macros list ends the method here, after the activator and layer jump
            // have already been applied.
            if (single.Macros?.Count > 0)
                macrosCount = single.Macros.Count;
            if (macrosCount == 0)
                return;
            // The compensation holder exists only when the sequence is one-time at this point.
            // Stick entries flagged for compensation fill it instead of adding their own items,
            // and it is appended after the loop.
            var macroGamepadStickCompensation = macroSequence.MacroSequenceType == MacroSequenceType.Onetime ? new MacroGamepadStickCompensation(MacroKeyType.Down) : null;
            // When the activator asks for a macro, most of the shortcut paths below that would map
            // an entry straight to a key are skipped or forced into macro items.
            var activatorMacro = single.Condition?.Mask?.Activator?.Params?.macro == true;
            for (var i = 0; i < macrosCount; i++)
            {
                // This always reads entry 0's flag. A rumble at index 0 is emitted only when its
                // Macro flag is true, and rumbles at later indexes are always emitted.
                var macroGamepadRumbleEnabled = single.Macros[0].Rumble?.Macro == true;
                // A rumble at index 0 without the flag falls through to the other branches. If it
                // holds nothing else, it adds nothing, and the entry after it is then treated as
                // the first real action by the checks below.
                if (single.Macros[i].Rumble != null && (i > 0 || (i == 0 && macroGamepadRumbleEnabled)))
                {
                    var rumbleOff = false;
                    uint rumbleDelay = 0;
                    byte rumbleLarge = 0;
                    byte rumbleSmall = 0;
                    byte gamepadId = 0;
                    byte gamepadNumber = 0;
                    // ReadGamepadRumble fills the six locals through ref. They start at zero, so
                    // any field it leaves unset goes into the item as zero.
                    ReadGamepadRumble(single.Macros[i].Rumble, ref rumbleOff, ref rumbleDelay, ref gamepadNumber, ref gamepadId, ref rumbleLarge, ref rumbleSmall);
                    macroSequence.Add(new MacroRumble(isPauseUnitsMs ? rumbleDelay * 10 : rumbleDelay, gamepadNumber, gamepadId, rumbleLarge, rumbleSmall));
                }
                else if (single.Macros[i].Break != null)
                {
                    // The flags are ref parameters, so clearing them here is visible to the
                    // caller. The repeat settings are reset to a single run with no interval.
                    if (turboFlag || toggleFlag)
                    {
                        // Hold down + break = release
                        turboFlag = false;
                        toggleFlag = false;
                        macroSequence.RepeatCount = 1;
                        macroSequence.RepeatInterval = 0;
                    }
                    // The break item is added whether or not the flags were cleared.
                    macroSequence.Add(new MacroBreak());
                }
                else if (single.Macros[i].Pause != null)
                {
                    // Convert.ToUInt32 throws for negative or out-of-range values instead of
                    // clamping them.
                    var pauseDurationTime = Convert.ToUInt32(single.Macros[i].Pause.Value);
                    if (isPauseUnitsMs)
                        pauseDurationTime *= 10;
                    // Zero-length pauses add nothing to the sequence.
                    if (pauseDurationTime > 0)
                    {
                        // Back-to-back pause entries are merged. For example, pauses of 5 and 7
                        // become one MacroPause of 12, or 120 with scaling on. A zero pause in
                        // between breaks the chain only through the LastOrDefault check.
                        if (i > 0 && single.Macros[i - 1].Pause != null)
                        {
                            var lastMacro = macroSequence.LastOrDefault();
                            // The merge also requires the last appended item to be a pause. A
                            // zero-length previous pause adds no item, so in that case a new pause
                            // is started.
                            if (lastMacro != null && lastMacro.IsPause == true)
                            {
                                ((MacroPause)lastMacro).Duration += pauseDurationTime;
                            }
                            else
                            {
                                macroSequence.Add(new MacroPause(pauseDurationTime));
                            }
                        }
                        else
                        {
                            macroSequence.Add(new MacroPause(pauseDurationTime));
                        }
                    }
                }
                else if (single.Macros[i].Gamepad != null)
                {
                    //
                    // Gamepad key - assign key map index
                    //
                    var macro = single.Macros[i].Gamepad;
                    // The entry is passed by ref before its index is computed, so whatever this
                    // call does to it feeds every lookup below.
                    FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref macro);
                    var macroKeyScanCodeIndex = (ushort)KeyScanCodeV2.GetIndex(KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton)macro.ButtonId));
                    // This is the single-action case: the only entry, or the second of two entries
                    // whose first is a rumble without the macro flag. In this case the button may
                    // be mapped directly unless a later check demands a macro.
                    if ((i == 0 && macrosCount == 1)
                        || (i == 1 && macrosCount == 2 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled))
                    {
                        var enableActivatorCompensation = activatorMacro;
                        if (((GamepadButton)macro.ButtonId).IsAnyStickDirection())
                        {
                            short deflectionPercentage = 0;
                            if (macro.Value != null)
                            {
                                // The value is scaled to a percentage with integer division, which
                                // truncates. For example, 16383 gives 16384*100/32767 = 50, and
                                // 32767 gives 100.
                                deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32767);
                            }
                            if (deflectionPercentage > 100)
                            {
                                deflectionPercentage = 100;
                            }
                            // A relative move, or an absolute move short of full deflection,
                            // cannot be expressed as a plain key. Such a move forces the macro
                            // path.
                            if (macro.Absolute != null && macro.Absolute is bool && (((bool)macro.Absolute) == false || (((bool)macro.Absolute) == true && deflectionPercentage != 100)))
                            {
                                enableActivatorCompensation = true;
                            }
                        }
                        if (((GamepadButton)macro.ButtonId).IsAnyTriggerPress())
                        {
                            short deflectionPercentage = 100;
                            if (macro.Value != null)
                            {
                                // The percentage defaults to 100 when the value is missing.
                                // Otherwise 32767 gives 32768*100/32768 = 100, and 16383 gives 50.
                                deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32768);
                            }
                            if (deflectionPercentage > 100)
                            {
                                deflectionPercentage = 100;
                            }
                            if (macro.Absolute != null && macro.Absolute is bool && (((bool)macro.Absolute) == false || (((bool)macro.Absolute) == true && deflectionPercentage != 100)))
                            {
                                enableActivatorCompensation = true;
                            }
                        }
                        // Swipes and zooms force the macro path by default. The only exception is
                        // a one-finger swipe at value 25 (25*10 = 250) with no toggle and fewer
                        // than two repeats.
                        if (((GamepadButton)macro.ButtonId).IsTouchpadSwipeOrZoom())
                        {
                            enableActivatorCompensation = true;
                            if (macro.Value != null)
                            {
                                var swipeZoomPercentage = (short)(macro.Value * 10);
                                if (((GamepadButton)macro.ButtonId).IsTouchpadOneFingerSwipe() && swipeZoomPercentage == 250 && !toggleFlag && macroSequence.RepeatCount < 2)
                                {
                                    enableActivatorCompensation = false;
                                }
                            }
                        }
                        // Returning here skips the after-loop compensation step and leaves any
                        // items already added, such as a flagged rumble, in macroSequence.
                        if (!enableActivatorCompensation)
                        {
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                            return;
                        }
                    }
                    // For a two-entry list, this checks for a Down followed by an Up of the same
                    // control, repeated fewer than two times. Such a pair becomes a
                    // hold-until-release mapping of that key instead of two macro items.
                    if (i == 0 && macrosCount == 2)
                    {
                        var enableActivatorCompensation = activatorMacro;
                        // If the second entry is not a gamepad entry, no pair is found and the
                        // first entry continues to the macro conversion below.
                        var nextMacro = single.Macros[1].Gamepad;
                        if (nextMacro != null)
                        {
                            FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref nextMacro);
                            var nextMacroKeyScanCodeIndex = (ushort)KeyScanCodeV2.GetIndex(KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton)nextMacro.ButtonId));
                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && macro.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2)
                            {
                                // Here only two-finger touches and partial or relative trigger
                                // presses force the macro path; stick directions are not checked
                                // in this pair test.
                                if (((GamepadButton)macro.ButtonId).IsTouchpadTwoFingersTouch())
                                {
                                    enableActivatorCompensation = true;
                                }
                                if (((GamepadButton)macro.ButtonId).IsAnyTriggerPress())
                                {
                                    short deflectionPercentage = 100;
                                    if (macro.Value != null)
                                    {
                                        deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32768);
                                    }
                                    if (deflectionPercentage > 100)
                                    {
                                        deflectionPercentage = 100;
                                    }
                                    if (macro.Absolute != null && macro.Absolute is bool && (((bool)macro.Absolute) == false || (((bool)macro.Absolute) == true && deflectionPercentage != 100)))
                                    {
                                        enableActivatorCompensation = true;
                                    }
                                }
                                // The sequence type is changed to hold-until-release before
                                // returning, so the caller receives both the mapped key and the
                                // changed type.
                                if (!enableActivatorCompensation)
                                {
                                    macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                    return;
                                }
                            }
                        }
                    }
                    // This is the same pair test as above, shifted by one slot for a leading
                    // rumble that has no macro flag. Entries 1 and 2 form the pair.
                    if (i == 1 && macrosCount == 3 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled)
                    {
                        var enableActivatorCompensation = activatorMacro;
                        var nextMacro = single.Macros[2].Gamepad;
                        if (nextMacro != null)
                        {
                            FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref nextMacro);
                            var nextMacroKeyScanCodeIndex = (ushort)KeyScanCodeV2.GetIndex(KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton)nextMacro.ButtonId));
                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && macro.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2)
                            {
                                if (((GamepadButton)macro.ButtonId).IsTouchpadTwoFingersTouch())
                                {
                                    enableActivatorCompensation = true;
                                }
                                if (((GamepadButton)macro.ButtonId).IsAnyTriggerPress())
                                {
                                    short deflectionPercentage = 100;
                                    if (macro.Value != null)
                                    {
                                        deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32768);
                                    }
                                    if (deflectionPercentage > 100)
                                    {
                                        deflectionPercentage = 100;
                                    }
                                    if (macro.Absolute != null && macro.Absolute is bool && (((bool)macro.Absolute) == false || (((bool)macro.Absolute) == true && deflectionPercentage != 100)))
                                    {
                                        enableActivatorCompensation = true;
                                    }
                                }
                                if (!enableActivatorCompensation)
                                {
                                    macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                    return;
                                }
                            }
                        }
                    }
                    // From here on, the entry becomes a macro item. If no description is found for
                    // the button, the entry is dropped.
                    var gamepadButton = (GamepadButton)macro.ButtonId;
                    var gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                    if (gamepadButtonDescription != null)
                    {
                        if (gamepadButton.IsAnyStickDirection())
                        {
                            short deflectionPercentage = 0;
                            if (macro.Value != null)
                            {
                                // Unlike the single-entry check, this result is clamped to 100
                                // only when compensation is off, so a compensated value can exceed
                                // 100.
                                deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32767);
                            }
                            var axisCompensation = macro.Compensation != null && macro.Compensation == true;
                            if (!axisCompensation && deflectionPercentage > 100)
                            {
                                deflectionPercentage = 100;
                            }
                            // Left and down moves are stored as their RevertStickAxis counterpart
                            // with a negated percentage. For example, left at 50 is stored as -50
                            // on the reverted button, and the description is looked up again for
                            // that button.
                            if (gamepadButton.IsStickXLeft())
                            {
                                deflectionPercentage *= -1;
                                gamepadButton = gamepadButton.RevertStickAxis();
                                gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                            }
                            else if (gamepadButton.IsStickYDown())
                            {
                                deflectionPercentage *= -1;
                                gamepadButton = gamepadButton.RevertStickAxis();
                                gamepadButtonDescription = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                            }
                            // Only an explicit false for Absolute marks the move relative. A
                            // missing or true value counts as absolute.
                            var relativeDeflection = macro.Absolute != null && macro.Absolute is bool && ((bool)macro.Absolute) == false;
                            // Compensated moves do not add items of their own. Each one writes its
                            // axis into the shared holder, so a later entry for the same axis
                            // overwrites an earlier one.
                            if (axisCompensation && macroSequence.MacroSequenceType == MacroSequenceType.Onetime && macroGamepadStickCompensation != null)
                            {
                                if (gamepadButton.IsLeftStickDirectionXAxis())
                                    macroGamepadStickCompensation.LeftStickX = deflectionPercentage;
                                if (gamepadButton.IsLeftStickDirectionYAxis())
                                    macroGamepadStickCompensation.LeftStickY = deflectionPercentage;
                                if (gamepadButton.IsRightStickDirectionXAxis())
                                    macroGamepadStickCompensation.RightStickX = deflectionPercentage;
                                if (gamepadButton.IsRightStickDirectionYAxis())
                                    macroGamepadStickCompensation.RightStickY = deflectionPercentage;
                            }
                            else
                            {
                                macroSequence.Add(new MacroGamepadStick(gamepadButtonDescription, MacroKeyType.Down)
                                {
                                    DeflectionPercentage = deflectionPercentage,
                                    Relative = relativeDeflection
                                });
                            }
                        }
                        else if (gamepadButton.IsTouchpadSwipe() || gamepadButton.IsTouchpadZoom())
                        {
                            // When the value is missing the percentage defaults to 250. Otherwise
                            // the value is multiplied by 10, so 25 also gives 250.
                            ushort swipeZoomPercentage = 250;
                            if (macro.Value != null)
                                swipeZoomPercentage = (ushort)(macro.Value * 10);
                            if (gamepadButton.IsTouchpadSwipe())
                                macroSequence.Add(new MacroTouchSwipe(swipeZoomPercentage, gamepadButton));
                            if (gamepadButton.IsTouchpadZoom())
                                macroSequence.Add(new MacroTouchZoom(swipeZoomPercentage, gamepadButton));
                        }
                        else
                        {
                            // The JSON action is converted according to the current sequence type.
                            // Entries whose action gives InvalidType are skipped.
                            var macroKeyType = ConvertActivatorKeyAction(macro.Action, macroSequence.MacroSequenceType);
                            if (macroKeyType != MacroKeyType.InvalidType)
                            {
                                if (macroKeyType == MacroKeyType.Down || macroKeyType == MacroKeyType.SingleDown)
                                {
                                    if (gamepadButtonDescription.Button.IsAnyTriggerPress())
                                    {
                                        short deflectionPercentage = 100;
                                        if (macro.Value != null)
                                        {
                                            deflectionPercentage = (short)(((macro.Value + 1) * 100) / 32768);
                                        }
                                        // Any percentage outside 0 to 100 is reset to 100. For
                                        // example, a value of -32769 gives -32768*100/32768 =
                                        // -100, which becomes 100.
                                        if (deflectionPercentage < 0 || deflectionPercentage > 100)
                                            deflectionPercentage = 100;
                                        macroSequence.Add(new MacroGamepadBinding(gamepadButtonDescription, macroKeyType)
                                        {
                                            DeflectionPercentage = deflectionPercentage
                                        });
                                        // continue skips the generic add below, so a trigger press
                                        // is added once, with its percentage.
                                        continue;
                                    }
                                }
                                macroSequence.Add(new MacroGamepadBinding(gamepadButtonDescription, macroKeyType));

                            }
                        }
                    }
                }
                else if (single.Macros[i].Keyboard != null)
                {
                    //
                    // Keyboard key - assign key map index
                    //
                    var keyItem = single.Macros[i].Keyboard;
                    // The key is found by matching either its Description or its AltDescription
                    // against the entry's description.
                    var macroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                                item => item.Description == keyItem.Description || item.AltDescription == keyItem.Description));
                    if ((i == 0 && macrosCount == 1)
                        || (i == 1 && macrosCount == 2 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled))
                    {
                        // A lone keyboard key maps directly unless the activator demands a macro.
                        if (!activatorMacro)
                        {
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                            return;
                        }
                    }
                    if (i == 0 && macrosCount == 2)
                    {
                        var nextMacro = single.Macros[1].Keyboard;
                        if (nextMacro != null)
                        {
                            var nextMacroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                                        item => item.Description == nextMacro.Description || item.AltDescription == nextMacro.Description));
                            // A Down then Up of the same key with fewer than two repeats becomes a
                            // hold-until-release mapping, unless the activator demands a macro.
                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && keyItem.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2 && !activatorMacro)
                            {
                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                return;
                            }
                        }
                    }
                    // This is the pair test shifted past a leading rumble that has no macro flag,
                    // comparing entries 1 and 2.
                    if (i == 1 && macrosCount == 3 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled)
                    {
                        var nextMacro = single.Macros[2].Keyboard;
                        if (nextMacro != null)
                        {
                            var nextMacroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                                        item => item.Description == nextMacro.Description || item.AltDescription == nextMacro.Description));
                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && keyItem.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2 && !activatorMacro)
                            {
                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                return;
                            }
                        }
                    }
                    // Any keyboard entry not taken by the shortcuts above becomes one key item. An
                    // action that converts to InvalidType adds nothing.
                    var macroKeyType = ConvertActivatorKeyAction(keyItem.Action, macroSequence.MacroSequenceType);
                    if (macroKeyType != MacroKeyType.InvalidType)
                    {
                        macroSequence.Add(new MacroKeyBinding(macroKeyScanCodeIndex, macroKeyType));
                    }
                }
                else if (single.Macros[i].Mouse != null)
                {
                    //
                    // Mouse key - assign key map index
                    //
                    byte macroKeyScanCodeIndex = 0;
                    // The index stays 0 when there is no button, the id does not convert, or the
                    // button has no scan code. Zero is later treated as "nothing to map".
                    if (single.Macros[i].Mouse.ButtonId != null)
                    {
                        var macroButtonId = (long)single.Macros[i].Mouse.ButtonId;
                        if (ConvertMouseButtonId(macroButtonId, out MouseButton macroMouseButton))
                        {
                            var macroMouseButtonKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(macroMouseButton);
                            if (macroMouseButtonKeyScanCode != KeyScanCodeV2.NoMap)
                            {
                                macroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(macroMouseButtonKeyScanCode);
                            }
                        }
                    }
                    if (single.Macros[i].Mouse.Direction != null)
                    {
                        var macroDirection = (reWASDConfigJSON_3_0.Direction)single.Macros[i].Mouse.Direction;
                        // A flick direction ends parsing with the flick key at any position in the
                        // list, not only for a single entry. The only exception is when the
                        // activator demands a macro.
                        if (single.Macros[i].Mouse.Flick != null && single.Macros[i].Mouse.Flick == true && !activatorMacro)
                        {
                            var macroFlickKeyScanCode = FindKeyScanCodeByMouseFlickDirection(macroDirection);
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex((ushort)KeyScanCodeV2.GetIndex(macroFlickKeyScanCode));
                            return;
                        }
                        // A plain direction with a known scan code likewise ends parsing at any
                        // position when no macro is demanded. With a macro demanded, nothing is
                        // added for the direction.
                        var macroDirectionKeyScanCode = FindKeyScanCodeByMouseDirection(macroDirection);
                        if (macroDirectionKeyScanCode != KeyScanCodeV2.NoMap && !activatorMacro)
                        {
                            macroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(macroDirectionKeyScanCode);
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                            return;
                        }
                    }
                    // The wheel follows the same rule as plain directions: it maps directly at any
                    // position unless a macro is demanded.
                    if (single.Macros[i].Mouse.Wheel != null)
                    {
                        var macroDirection = (reWASDConfigJSON_3_0.Direction)single.Macros[i].Mouse.Wheel;
                        var macroWheelDirectionKeyScanCode = FindKeyScanCodeByWheelDirection(macroDirection);
                        if (macroWheelDirectionKeyScanCode != KeyScanCodeV2.NoMap && !activatorMacro)
                        {
                            macroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(macroWheelDirectionKeyScanCode);
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                            return;
                        }
                    }
                    // Only a resolved button gets past here, so a mouse entry with a direction or
                    // wheel but no button adds nothing when a macro is demanded.
                    if (macroKeyScanCodeIndex != 0)
                    {
                        if ((i == 0 && macrosCount == 1)
                            || (i == 1 && macrosCount == 2 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled))
                        {
                            if (!activatorMacro)
                            {
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                return;
                            }
                        }
                        // This is the two-entry pair test. The second entry must be a mouse button
                        // that resolves to the same index.
                        if (i == 0 && macrosCount == 2)
                        {
                            var nextMacro = single.Macros[1].Mouse;
                            if (nextMacro != null)
                            {
                                if (nextMacro.ButtonId != null)
                                {
                                    var macroButtonId = (long)nextMacro.ButtonId;
                                    if (ConvertMouseButtonId(macroButtonId, out MouseButton nextMacroButton))
                                    {
                                        var nextMacroKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(nextMacroButton);
                                        if (nextMacroKeyScanCode != KeyScanCodeV2.NoMap)
                                        {
                                            var nextMacroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(nextMacroKeyScanCode);
                                            // The Down action is read from the current entry and
                                            // the Up action from the next one.
                                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && single.Macros[i].Mouse.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2 && !activatorMacro)
                                            {
                                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This pair test skips a leading rumble that has no macro flag and
                        // compares entries 1 and 2.
                        if (i == 1 && macrosCount == 3 && single.Macros[0].Rumble != null && !macroGamepadRumbleEnabled)
                        {
                            var nextMacro = single.Macros[2].Mouse;
                            if (nextMacro != null)
                            {
                                if (nextMacro.ButtonId != null)
                                {
                                    var macroButtonId = (long)nextMacro.ButtonId;
                                    if (ConvertMouseButtonId(macroButtonId, out MouseButton nextMacroButton))
                                    {
                                        var nextMacroKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(nextMacroButton);
                                        if (nextMacroKeyScanCode != KeyScanCodeV2.NoMap)
                                        {
                                            var nextMacroKeyScanCodeIndex = (byte)KeyScanCodeV2.GetIndex(nextMacroKeyScanCode);
                                            // Like the other pair checks, this one tests the
                                            // repeat count.
                                            if (macroKeyScanCodeIndex == nextMacroKeyScanCodeIndex && single.Macros[i].Mouse.Action == reWASDConfigJSON_3_0.Action.Down && nextMacro.Action == reWASDConfigJSON_3_0.Action.Up && macroSequence.RepeatCount < 2 && !activatorMacro)
                                            {
                                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(macroKeyScanCodeIndex);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A mouse button not taken by a shortcut becomes one key item, built the
                        // same way as a keyboard key.
                        var macroKeyType = ConvertActivatorKeyAction(single.Macros[i].Mouse.Action, macroSequence.MacroSequenceType);
                        if (macroKeyType != MacroKeyType.InvalidType)
                        {
                            macroSequence.Add(new MacroKeyBinding(macroKeyScanCodeIndex, macroKeyType));
                        }
                    }
                }
                else if (single.Macros[i].UserCommand != null)
                {
                    //
                    // reWASD Command - assign rewasd key map index
                    //
                    if (single.Macros[i].UserCommand.Id != 0)
                    {
                        // Id 0 is skipped entirely, so such an entry adds nothing.
                        var macroUserCommandId = single.Macros[i].UserCommand.Id;
                        // The command list is read from the whole config on each user command
                        // entry. The id is matched there, and the found command's Type is then
                        // matched against the table's CommandId.
                        var commands = JsonGetUserCommandsList(ref rewasdJson, false);
                        if (commands?.Count > 0)
                        {
                            var userCommand = commands.Find(x => x.Id == macroUserCommandId);
                            // A missing command or a Type of 0 or less adds nothing, and the loop
                            // moves on to the next entry.
                            if (userCommand?.Type > 0)
                            {
                                var rewasdUserCommand = Array.Find(BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE, x => x?.CommandId == userCommand.Type);
                                if (rewasdUserCommand != null)
                                {
                                    // A matched command becomes the mapping itself and stops
                                    // parsing. Items already appended stay in macroSequence.
                                    mappedKey = rewasdUserCommand;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            // The holder is appended only if the sequence is still one-time after the loop and at
            // least one axis is non-zero. It therefore always lands after every other item.
            if (macroSequence.MacroSequenceType == MacroSequenceType.Onetime && macroGamepadStickCompensation != null)
            {
                if (macroGamepadStickCompensation.LeftStickX != 0 || macroGamepadStickCompensation.LeftStickY != 0 || macroGamepadStickCompensation.RightStickX != 0 || macroGamepadStickCompensation.RightStickY != 0)
                {
                    macroSequence.Add(macroGamepadStickCompensation);
                }
            }
        }
        #endregion
    }
}
