/*
 * Converts one activator entry of a version 3.0 JSON config into the editor's model. It fills a
 * MacroSequence, or instead collapses the whole activator into one mapped key or user command
 * through mappedKey; layer jump, turbo, toggle and description are handed back through ref
 * parameters. Timing values from the activator mode are read first. The Macros list is then walked
 * in order, and each element is handled by whichever sub-object it carries. Shape checks, such as
 * a lone element or a Down and Up pair of the same input (optionally after a leading rumble), can
 * set mappedKey and return at once, and stick compensation is gathered during the walk and
 * appended after it.
 */
using reWASDCommon.Enums;
using reWASDConfigJSON_3_0;
using ActivatorType = reWASDCommon.Enums.ActivatorType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Utils.Extensions;
using Action = reWASDConfigJSON_3_0.Action;
using Direction = reWASDConfigJSON_3_0.Direction;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Reads refActivator for the given activatorType into macroSequence and the ref outputs.
        /// Each ref output is written only on paths that reach its assignment, so after an early
        /// return the caller keeps its incoming values. A Break element can also clear turboFlag
        /// and toggleFlag later on. rewasdJson is passed on by ref to the helper calls.
        /// </summary>
        private void ReadOtherActivatorsContent(ref RewasdJson rewasdJson, ActivatorType activatorType, reWASDConfigJSON_3_0.Mapping refActivator, MacroSequence macroSequence, ref BaseRewasdMapping mappedKey, ref reWASDConfigJSON_3_0.JumpToLayer jumpToLayer, ref bool turboFlag, ref bool toggleFlag, ref string mappingDescription)
        {
            // A null activator leaves the sequence and every ref output unchanged.
            if (refActivator == null)
            {
                return;
            }

            // A missing Condition, Mask, Activator or Mode gives an empty string, and the check
            // below then makes the method return.
            string modeStr = refActivator.Condition?.Mask?.Activator?.Mode != null
                ? ConvertModeToString(refActivator.Condition?.Mask?.Activator!.Mode)
                : string.Empty;

            // Defaults handed by ref to ConvertToMacroSequenceType, which may overwrite them;
            // turboDelay and keyDelay stay 0 unless it sets them.
            int macroSequenceType = 1;
            int turboDelay = 0;
            int keyDelay = 0;

            // Evaluated once and reused: when true, every time value read here (turbo delay, key
            // delay, rumble duration and pause) is multiplied by 10, so a stored pause of 5
            // becomes 50.
            bool pauseConverted = IsConvertPauseUnitsToMs(ref rewasdJson);

            // && binds tighter than ||, so this returns when there is no mode at all, or when the
            // mode is hold_until_release and the type is none of Long, Double, Triple or Start. A
            // Release activator in that mode, for example, reads nothing, not even its
            // description.
            if (modeStr == "" ||
                modeStr == "hold_until_release" &&
                activatorType != ActivatorType.Long &&
                activatorType != ActivatorType.Double &&
                activatorType != ActivatorType.Triple &&
                activatorType != ActivatorType.Start)
            {
                return;
            }

            // Fills turboFlag, toggleFlag, turboDelay and keyDelay from the mode and its times,
            // pause and delay params. The caller sees these flags even if a later check returns
            // early.
            ConvertToMacroSequenceType(refActivator.Condition?.Mask?.Activator?.Mode,
                refActivator.Condition?.Mask?.Activator?.Params?.times,
                refActivator.Condition?.Mask?.Activator?.Params?.pause,
                refActivator.Condition?.Mask?.Activator?.Params?.delay,
                ref turboFlag, ref toggleFlag,
                ref macroSequenceType, ref turboDelay, ref keyDelay);

            // Scaling happens before the keyDelay bound below, so that check sees the scaled
            // value.
            if (pauseConverted)
            {
                turboDelay *= 10;
                keyDelay *= 10;
            }

            // Start and Release activators never keep the toggle flag, whatever the mode produced.
            if (activatorType == ActivatorType.Start || activatorType == ActivatorType.Release) toggleFlag = false;
            // Turbo is accepted only for Long, Double, Triple and Start. Any other type with turbo
            // returns here, before the description, delays, layer jump or macros are read, while
            // turboFlag keeps the value set above.
            if (turboFlag && activatorType != ActivatorType.Long && activatorType != ActivatorType.Double &&
                activatorType != ActivatorType.Triple && activatorType != ActivatorType.Start) return;

            // A null or empty description becomes an empty string, so from here on the ref output
            // is always overwritten.
            mappingDescription = !string.IsNullOrEmpty(refActivator.Description)
                ? refActivator.Description!
                : "";

            // TurboDelay is left untouched when turbo is off.
            if (turboFlag) macroSequence.TurboDelay = turboDelay;

            // Validity comes from the raw JSON delay, but the bound applies to the converted
            // keyDelay. With pause conversion, a keyDelay of 60 becomes 600 and falls back to 10,
            // while 40 becomes 400 and is kept. A missing or negative delay also gives 10.
            long? delay = refActivator.Condition?.Mask?.Activator?.Params?.delay;
            if (delay != null && delay >= 0 && keyDelay <= 500)
            {
                macroSequence.KeyDelaySilentChange = keyDelay;
            }
            else
            {
                macroSequence.KeyDelaySilentChange = 10;
            }

            // A jump is produced whenever the JumpToLayer object exists. Its delay is copied only
            // when present and non-negative, and Postpone is set only in that case and only when
            // it is explicitly true.
            if (refActivator.JumpToLayer != null)
            {
                jumpToLayer = new reWASDConfigJSON_3_0.JumpToLayer()
                {
                    Layer = refActivator.JumpToLayer.Layer
                };

                delay = refActivator.JumpToLayer.Delay;
                if (delay != null && delay >= 0)
                {
                    jumpToLayer.Delay = delay;

                    bool? postpone = refActivator.JumpToLayer.Postpone;
                    if (postpone != null && (bool) postpone)
                    {
                        jumpToLayer.Postpone = true;
                    }
                }
            }

            // A null or empty Macros list leaves macrosCount at 0 and ends the method here; the
            // description, delays and layer jump are already written by then.
            int macrosCount = 0;
            if (refActivator.Macros?.Count > 0)
            {
                macrosCount = refActivator.Macros.Count;
            }

            if (macrosCount == 0)
            {
                return;
            }

            // Stick compensation values are gathered here for one-time sequences only and appended
            // once after the loop, so they end up after every other item.
            MacroGamepadStickCompensation stickCompensation = null;
            if (macroSequence.MacroSequenceType == MacroSequenceType.Onetime)
            {
                stickCompensation = new MacroGamepadStickCompensation(MacroKeyType.Down);
            }

            // When the activator params mark the content as a macro, most shape checks below that
            // would collapse the list into a single mappedKey are blocked, so the elements stay in
            // the sequence.
            bool isHuRMacro = refActivator.Condition?.Mask?.Activator?.Params?.macro != null
                              && (bool) refActivator.Condition?.Mask?.Activator?.Params?.macro;
            // Each element is handled by the first of Rumble, Break, Pause, Gamepad, Keyboard,
            // Mouse and UserCommand that is set, in that order. An element with none of them, or
            // with only an unflagged leading rumble, adds nothing.
            for (int z = 0; z < macrosCount; z++)
            {
                // Depends only on element 0, so it is the same on every pass: true when the first
                // element's rumble has Macro set to true. A first rumble without that flag acts as
                // a prefix: it is not added, and the single-click checks below look one index
                // later.
                bool firstRumbleMacro = refActivator.Macros[0]!.Rumble is {Macro: {} rumbleIsMacro} && rumbleIsMacro;

                // Rumbles after the first element are always added; the first element's rumble is
                // added only when it is flagged as a macro.
                if ((z > 0 || z == 0 && firstRumbleMacro) && refActivator.Macros[z]!.Rumble != null)
                {
                    bool macroFlag = false;
                    uint duration = 0;
                    byte intensityLeft = 0;
                    byte intensityRight = 0;
                    byte periodLeft = 0;
                    byte periodRight = 0;

                    ReadGamepadRumble(refActivator.Macros[z].Rumble!, ref macroFlag, ref duration, ref intensityLeft,
                        ref intensityRight, ref periodLeft, ref periodRight);

                    // Only the duration is scaled by pause conversion, e.g. 30 becomes 300;
                    // intensities and periods pass through unchanged.
                    macroSequence.Add(new MacroRumble(pauseConverted ? duration * 10 : duration, intensityLeft,
                        intensityRight, periodLeft, periodRight));
                }
                else if (refActivator.Macros[z]!.Break != null)
                {
                    // A break ends any repetition: turbo and toggle are cleared in the caller's
                    // flags, and the sequence is set to run once with no interval before the break
                    // item is appended.
                    if (turboFlag || toggleFlag)
                    {
                        turboFlag = false;
                        toggleFlag = false;
                        macroSequence.RepeatCount = 1;
                        macroSequence.RepeatInterval = 0;
                    }

                    macroSequence.Add(new MacroBreak());
                }
                else if (refActivator.Macros[z].Pause != null)
                {
                    // Convert.ToUInt32 throws an OverflowException for a negative value.
                    uint duration = Convert.ToUInt32(refActivator.Macros[z].Pause!.Value);
                    if (pauseConverted)
                    {
                        duration *= 10;
                    }

                    // A pause that is 0, before or after scaling, adds nothing.
                    if (duration > 0)
                    {
                        // Consecutive pause entries are merged into one MacroPause by adding their
                        // durations, so pauses of 20 and 30 give one pause of 50. The merge only
                        // happens when the last added element really is a pause. A previous pause
                        // of 0 added nothing, so the next pause is then added on its own.
                        if (z > 0 && refActivator.Macros[z - 1]!.Pause != null)
                        {
                            BaseMacro? previosMacro = macroSequence.LastOrDefault();
                            if (previosMacro != null && previosMacro.IsPause)
                            {
                                ((MacroPause) previosMacro).Duration += duration;
                            }
                            else
                            {
                                macroSequence.Add(new MacroPause(duration));
                            }
                        }
                        else
                        {
                            macroSequence.Add(new MacroPause(duration));
                        }
                    }
                }
                else if (refActivator.Macros[z]!.Gamepad != null)
                {
                    Gamepad gamepadItem = refActivator.Macros[z].Gamepad!;

                    // The call takes gamepadItem by ref and may replace it, so the button id is
                    // read only after it.
                    FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref gamepadItem);

                    // This scan code index stands for the button in mappedKey and is compared with
                    // the paired element's index in the click checks below.
                    ushort scanCode = 
                        (ushort) KeyScanCodeV2.GetIndex(
                            KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton) gamepadItem.ButtonId));

                    // A lone element, or the second of two after an unflagged leading rumble,
                    // turns the activator into a plain mapped key unless something needs macro
                    // playback. changeActionToHuR collects those reasons, starting from the macro
                    // flag.
                    if (z == 0 && macrosCount == 1 ||
                        z == 1 && macrosCount == 2 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click
                    {
                        bool changeActionToHuR = isHuRMacro;
                        if (((GamepadButton) gamepadItem.ButtonId).IsAnyStickDirection())
                        {
                            short leftRightDeflectionPercents = 0;
                            if (gamepadItem.Value != null)
                            {
                                // Stick value to percent: 16383 gives 16384*100/32767 = 50, and
                                // 32766 gives exactly 100. With no value the percent stays 0.
                                leftRightDeflectionPercents =
                                    (short)(((gamepadItem.Value + 1) * 100) / 32767);
                            }

                            if (leftRightDeflectionPercents > 100)
                            {
                                leftRightDeflectionPercents = 100;
                            }

                            // Applies only when Absolute is given. A relative stick, or an
                            // absolute one below full deflection, needs macro playback; a full
                            // absolute deflection, or one with no Absolute at all, can still
                            // collapse.
                            if (gamepadItem.Absolute != null && gamepadItem.Absolute is bool && 
                                (!(bool) gamepadItem.Absolute || (bool) gamepadItem.Absolute && leftRightDeflectionPercents != 100))
                            {
                                changeActionToHuR = true;
                            }
                        }

                        if (((GamepadButton) gamepadItem.ButtonId).IsAnyTriggerPress())
                        {
                            short triggerPressPercents = 100;
                            if (gamepadItem.Value != null)
                            {
                                // Triggers divide by 32768 and default to 100 when there is no
                                // value: 32767 gives 100 and 16383 gives 50. The same Absolute
                                // rule as for sticks follows.
                                triggerPressPercents = (short)((gamepadItem.Value + 1) * 100 / 32768);
                            }
                            if (triggerPressPercents > 100)
                            {
                                triggerPressPercents = 100;
                            }

                            if (gamepadItem.Absolute != null && gamepadItem.Absolute is bool && 
                                (!(bool) gamepadItem.Absolute || (bool) gamepadItem.Absolute && triggerPressPercents != 100))
                            {
                                changeActionToHuR = true;
                            }
                        }

                        if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadSwipeOrZoom())
                        {
                            // Swipes and zooms normally need macro playback. The one exception is
                            // a one-finger swipe of exactly 250 pixels (value 25) with no toggle
                            // and no repeat, which collapses to a key even when the macro flag is
                            // set.
                            changeActionToHuR = true;
                            if (gamepadItem.Value != null)
                            {
                                short touchMovementPixels =
                                    (short) (gamepadItem.Value*10);

                                if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadOneFingerSwipe() && touchMovementPixels == 250 && 
                                    !toggleFlag && macroSequence.RepeatCount < 2)
                                {
                                    changeActionToHuR = false;
                                }
                            }
                        }

                        if (!changeActionToHuR)
                        {
                            // Returns at once: this element is not added and later elements are
                            // not read, but the timing, description and layer jump set above
                            // remain.
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(scanCode);
                            return;
                        }
                    }

                    // Two elements that press and then release the same button, with no repeat,
                    // collapse to a hold-until-release mapping of that button. Stick and swipe
                    // values are not examined here; only a two-finger touch, or a trigger that is
                    // relative or below full press, keeps the macro.
                    if (z == 0 && macrosCount == 2) // Multi Click
                    {
                        bool changeActionToHuR = isHuRMacro;

                        Gamepad? gamepadClickItem = refActivator.Macros[1]!.Gamepad;
                        if (gamepadClickItem != null)
                        {
                            // The second element goes through the same touchpad fix, so both scan
                            // code indexes come from corrected buttons.
                            FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref gamepadClickItem);
                            UInt16 scanClickCode = 
                                (UInt16) KeyScanCodeV2.GetIndex(
                                    KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton) gamepadClickItem.ButtonId));

                            if (scanCode == scanClickCode && gamepadItem.Action == Action.Down &&
                                gamepadClickItem.Action == Action.Up && macroSequence.RepeatCount < 2)
                            {
                                if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadTwoFingersTouch())
                                {
                                    changeActionToHuR = true;
                                }

                                if (((GamepadButton) gamepadItem.ButtonId).IsAnyTriggerPress())
                                {
                                    short triggerPressPercents = 100;
                                    if (gamepadItem.Value != null)
                                    {
                                        triggerPressPercents = (short) ((gamepadItem.Value + 1) * 100 / 32768);
                                    }
                                    if (triggerPressPercents > 100)
                                    {
                                        triggerPressPercents = 100;
                                    }

                                    if (gamepadItem.Absolute != null && gamepadItem.Absolute is bool && 
                                        (!(bool) gamepadItem.Absolute || (bool) gamepadItem.Absolute && triggerPressPercents != 100))
                                    {
                                        changeActionToHuR = true;
                                    }
                                }

                                if (!changeActionToHuR)
                                {
                                    // The sequence type is changed before returning, so the caller
                                    // gets a hold-until-release sequence holding no items from
                                    // this list.
                                    macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(scanCode);
                                    return;
                                }
                            }
                        }
                    }

                    // Same Down and Up collapse as above, but after a leading non-macro rumble, so
                    // the pair sits at indexes 1 and 2. Like the other collapse checks here, it
                    // requires no repeat.
                    if (z == 1 && macrosCount == 3 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click + Click
                    {
                        bool changeActionToHuR = isHuRMacro;

                        Gamepad? gamepadClickItem = refActivator.Macros[2]!.Gamepad;
                        if (gamepadClickItem != null)
                        {
                            FixVirtualDS4TouchpadClickMapping(ref rewasdJson, ref gamepadClickItem);
                            UInt16 scanClickCode = 
                                (UInt16) KeyScanCodeV2.GetIndex(
                                    KeyScanCodeV2.FindKeyScanCodeByGamepadButton((GamepadButton) gamepadClickItem.ButtonId));

                            if (scanCode == scanClickCode && gamepadItem.Action == Action.Down &&
                                gamepadClickItem.Action == Action.Up && macroSequence.RepeatCount < 2)
                            {
                                if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadTwoFingersTouch())
                                {
                                    changeActionToHuR = true;
                                }

                                if (((GamepadButton) gamepadItem.ButtonId).IsAnyTriggerPress())
                                {
                                    short triggerPressPercents = 100;
                                    if (gamepadItem.Value != null)
                                    {
                                        triggerPressPercents = (short) ((gamepadItem.Value + 1) * 100 / 32768);
                                    }
                                    if (triggerPressPercents > 100)
                                    {
                                        triggerPressPercents = 100;
                                    }

                                    if (gamepadItem.Absolute != null && gamepadItem.Absolute is bool && 
                                        (!(bool) gamepadItem.Absolute || (bool) gamepadItem.Absolute && triggerPressPercents != 100))
                                    {
                                        changeActionToHuR = true;
                                    }
                                }

                                if (!changeActionToHuR)
                                {
                                    // Same outcome as the two-element pairing: the sequence holds
                                    // nothing from the list, because the unflagged rumble at index
                                    // 0 was not added.
                                    macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(scanCode);
                                    return;
                                }
                            }
                        }
                    }

                    GamepadButton gampadAxis = (GamepadButton) gamepadItem.ButtonId;
                    GamepadButtonDescription? gamepadAxisDesc = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gampadAxis);
                    // A button id with no description adds nothing, and the loop moves on to the
                    // next element.
                    if (gamepadAxisDesc == null)
                    {
                        continue;
                    }

                    if (((GamepadButton) gamepadItem.ButtonId).IsAnyStickDirection())
                    {
                        bool leftRightFlag = false;
                        short leftRightDeflectionPercents = 0;

                        if (gamepadItem.Value != null)
                        {
                            leftRightDeflectionPercents =
                                (short) (((gamepadItem.Value + 1) * 100) / 32767);
                        }

                        leftRightFlag =
                            gamepadItem.Compensation != null && (bool) gamepadItem.Compensation;

                        // The clamp to 100 is skipped when Compensation is true, so compensation
                        // percents may exceed 100.
                        if (!leftRightFlag && leftRightDeflectionPercents > 100)
                        {
                            leftRightDeflectionPercents = 100;
                        }

                        // Left and down directions are stored as the axis RevertStickAxis returns,
                        // with the percent negated (left at 50 becomes -50), and the description
                        // is looked up again for that axis.
                        if (gampadAxis.IsStickXLeft() || gampadAxis.IsStickYDown())
                        {
                            leftRightDeflectionPercents *= -1;

                            gampadAxis = gampadAxis.RevertStickAxis();
                            gamepadAxisDesc = GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gampadAxis);
                        }

                        // Relative only when Absolute is explicitly false; a missing Absolute
                        // counts as absolute.
                        bool isRelative = gamepadItem.Absolute != null && gamepadItem.Absolute is bool && !(bool) gamepadItem.Absolute;

                        // In a one-time sequence a compensation element is not added; its signed
                        // percent goes to the matching axis of stickCompensation, so a later
                        // element for the same axis overwrites an earlier one. In other sequence
                        // types it becomes an ordinary stick item.
                        if (leftRightFlag && macroSequence.MacroSequenceType == MacroSequenceType.Onetime)
                        {
                            if (stickCompensation != null)
                            {
                                if (gampadAxis.IsLeftStickDirectionXAxis())
                                {
                                    stickCompensation.LeftStickX = leftRightDeflectionPercents;
                                }
                                if (gampadAxis.IsLeftStickDirectionYAxis())
                                {
                                    stickCompensation.LeftStickY = leftRightDeflectionPercents;
                                }
                                if (gampadAxis.IsRightStickDirectionXAxis())
                                {
                                    stickCompensation.RightStickX = leftRightDeflectionPercents;
                                }
                                if (gampadAxis.IsRightStickDirectionYAxis())
                                {
                                    stickCompensation.RightStickY = leftRightDeflectionPercents;
                                }
                            }
                        }
                        else
                        {
                            macroSequence.Add(new MacroGamepadStick(gamepadAxisDesc, MacroKeyType.Down)
                            {
                                DeflectionPercentage = leftRightDeflectionPercents,
                                Relative = isRelative
                            });
                        }
                    }
                    else if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadSwipe() ||
                             ((GamepadButton) gamepadItem.ButtonId).IsTouchpadZoom())
                    {
                        // Touch movement is the value times 10 and defaults to 250 without a
                        // value; a value of 30 gives 300.
                        ushort touchMovementPixels = 250;
                        if (gamepadItem.Value != null)
                        {
                            touchMovementPixels =
                                (UInt16) (gamepadItem.Value*10);
                        }

                        if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadSwipe())
                        {
                            macroSequence.Add(
                                new MacroTouchSwipe(touchMovementPixels, (GamepadButton) gamepadItem.ButtonId));
                        }

                        if (((GamepadButton) gamepadItem.ButtonId).IsTouchpadZoom())
                        {
                            macroSequence.Add(
                                new MacroTouchZoom(touchMovementPixels, (GamepadButton) gamepadItem.ButtonId));
                        }
                    }
                    else
                    {
                        // The action is mapped according to the sequence type, and actions mapped
                        // to InvalidType are dropped.
                        MacroKeyType macroKeyType =
                            ConvertActivatorKeyAction(gamepadItem.Action, macroSequence.MacroSequenceType);

                        if (macroKeyType != MacroKeyType.InvalidType)
                        {
                            if (macroKeyType == MacroKeyType.Down || macroKeyType == MacroKeyType.SingleDown)
                            {
                                // Trigger presses carry a press percent, and a result below 0 or
                                // above 100 is replaced by 100. Other buttons and releases get no
                                // percent set here.
                                if (gamepadAxisDesc.Button.IsAnyTriggerPress())
                                {
                                    short triggerPressPercents = 100;
                                    if (gamepadItem.Value != null)
                                    {
                                        triggerPressPercents = (short)((gamepadItem.Value + 1) * 100 / 32768);
                                    }
                                    if (triggerPressPercents < 0 || triggerPressPercents > 100)
                                    {
                                        triggerPressPercents = 100;
                                    }

                                    macroSequence.Add(new MacroGamepadBinding(gamepadAxisDesc, macroKeyType)
                                    {
                                        DeflectionPercentage = triggerPressPercents
                                    });
                                }
                                else
                                {
                                    macroSequence.Add(new MacroGamepadBinding(gamepadAxisDesc, macroKeyType));
                                }
                            }
                            else
                            {
                                macroSequence.Add(new MacroGamepadBinding(gamepadAxisDesc, macroKeyType));
                            }
                        }
                    }
                }
                else if (refActivator.Macros[z]!.Keyboard != null)
                {
                    MacroKeyboard keyItem = refActivator.Macros[z]!.Keyboard!;
                    // The key is found by matching the JSON description against either description
                    // column of SCAN_CODE_TABLE. The first match wins, and its index is stored as
                    // a byte.
                    byte keyScanCode = (byte) KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyItem.Description ||
                                item.AltDescription == keyItem.Description));

                    // For keys, the lone-element shape collapses whenever the macro flag is off;
                    // unlike gamepad buttons, no values are checked.
                    if (z == 0 && macrosCount == 1 ||
                        z == 1 && macrosCount == 2 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click
                    {
                        if (!isHuRMacro)
                        {
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCode);
                            return;
                        }
                    }

                    // Same press and release pairing as for gamepad buttons, with the macro flag
                    // blocking it directly; the second element must itself be a keyboard entry.
                    if (z == 0 && macrosCount == 2) // Multi Click
                    {
                        MacroKeyboard? keyClickItem = refActivator.Macros[1]!.Keyboard;
                        if (keyClickItem != null)
                        {
                            byte keyClickScanCode = (byte) KeyScanCodeV2.GetIndex(Array.Find(
                                KeyScanCodeV2.SCAN_CODE_TABLE,
                                item => item.Description == keyClickItem.Description ||
                                        item.AltDescription == keyClickItem.Description));
                            if (keyScanCode == keyClickScanCode && keyItem.Action == Action.Down &&
                                keyClickItem.Action == Action.Up && macroSequence.RepeatCount < 2 && !isHuRMacro)
                            {
                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCode);
                                return;
                            }
                        }
                    }

                    // Pairing at indexes 1 and 2 after an unflagged leading rumble, as for gamepad
                    // buttons.
                    if (z == 1 && macrosCount == 3 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click + Click
                    {
                        MacroKeyboard? keyClickItem = refActivator.Macros[2]!.Keyboard;
                        if (keyClickItem != null)
                        {
                            byte keyClickScanCode = (byte) KeyScanCodeV2.GetIndex(Array.Find(
                                KeyScanCodeV2.SCAN_CODE_TABLE,
                                item => item.Description == keyClickItem.Description ||
                                        item.AltDescription == keyClickItem.Description));
                            if (keyScanCode == keyClickScanCode && keyItem.Action == Action.Down &&
                                keyClickItem.Action == Action.Up && macroSequence.RepeatCount < 2 && !isHuRMacro)
                            {
                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCode);
                                return;
                            }
                        }
                    }

                    MacroKeyType macroKeyType =
                        ConvertActivatorKeyAction(keyItem.Action, macroSequence.MacroSequenceType);

                    if (macroKeyType != MacroKeyType.InvalidType)
                    {
                        // Keyboard items are stored by scan code index rather than by description.
                        macroSequence.Add(new MacroKeyBinding(keyScanCode, macroKeyType));
                    }
                }
                else if (refActivator.Macros[z]!.Mouse != null)
                {
                    MacroMouse mouseItem = refActivator.Macros[z]!.Mouse!;

                    // Stays 0 when the id is missing, when ConvertMouseButtonId rejects it, or
                    // when the button has no scan code mapping.
                    byte btnScanCode = 0;
                    if (mouseItem.ButtonId != null)
                    {
                        if (ConvertMouseButtonId((long) mouseItem.ButtonId, out MouseButton btnId))
                        {
                            KeyScanCodeV2 mouseKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(btnId);
                            if (mouseKeyScanCode != KeyScanCodeV2.NoMap)
                            {
                                btnScanCode = (byte) KeyScanCodeV2.GetIndex(mouseKeyScanCode);
                            }
                        }
                    }

                    // A mapped movement direction collapses the whole activator to that
                    // direction's key at any position in the list, unless the macro flag is set.
                    // Earlier items stay in the sequence, and later ones are not read.
                    if (mouseItem.Direction != null)
                    {
                        Direction mouseDir = (Direction) mouseItem.Direction;

                        KeyScanCodeV2 mouseKeyScanCode = FindKeyScanCodeByMouseDirection(mouseDir);
                        if (mouseKeyScanCode != KeyScanCodeV2.NoMap && !isHuRMacro)
                        {
                            btnScanCode = (byte) KeyScanCodeV2.GetIndex(mouseKeyScanCode);
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(btnScanCode);
                            return;
                        }
                    }

                    // Wheel directions follow the same rule and are checked after movement, so a
                    // mapped movement direction wins.
                    if (mouseItem.Wheel != null)
                    {
                        Direction mouseDir = (Direction) mouseItem.Wheel;

                        KeyScanCodeV2 mouseKeyScanCode = FindKeyScanCodeByWheelDirection(mouseDir);
                        if (mouseKeyScanCode != KeyScanCodeV2.NoMap && !isHuRMacro)
                        {
                            btnScanCode = (byte) KeyScanCodeV2.GetIndex(mouseKeyScanCode);
                            mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(btnScanCode);
                            return;
                        }
                    }

                    // Only a resolved button produces bindings. An element whose direction or
                    // wheel did not collapse, and that has no button, adds nothing.
                    if (btnScanCode != 0)
                    {
                        // Same lone-element rule as for keys: the button collapses whenever the
                        // macro flag is off.
                        if (z == 0 && macrosCount == 1 ||
                            z == 1 && macrosCount == 2 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click
                        { 
                            if (!isHuRMacro)
                            {
                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(btnScanCode);
                                return;
                            }
                        }

                        // The paired element's button is resolved through the same conversion as
                        // the first one. A second element without a ButtonId never pairs.
                        if (z == 0 && macrosCount == 2) // Multi Click
                        {
                            MacroMouse? mouseClickItem = refActivator.Macros[1]!.Mouse;
                            if (mouseClickItem != null)
                            {
                                if (mouseClickItem.ButtonId != null)
                                {
                                    if (ConvertMouseButtonId((long) mouseClickItem.ButtonId, out MouseButton btnId))
                                    {
                                        KeyScanCodeV2 mouseKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(btnId);
                                        if (mouseKeyScanCode != KeyScanCodeV2.NoMap)
                                        {
                                            byte btnScanCode2 = (byte) KeyScanCodeV2.GetIndex(mouseKeyScanCode);
                                            if (btnScanCode == btnScanCode2 && mouseItem.Action == Action.Down &&
                                                mouseClickItem.Action == Action.Up && macroSequence.RepeatCount < 2 && !isHuRMacro)
                                            {
                                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(btnScanCode);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Pairing at indexes 1 and 2 after an unflagged leading rumble, as for
                        // keys.
                        if (z == 1 && macrosCount == 3 && refActivator.Macros[0].Rumble != null && !firstRumbleMacro) // Double Click + Click
                        {
                            MacroMouse? mouseClickItem = refActivator.Macros[2]!.Mouse;
                            if (mouseClickItem != null)
                            {
                                if (mouseClickItem.ButtonId != null)
                                {
                                    if (ConvertMouseButtonId((long) mouseClickItem.ButtonId, out MouseButton btnId))
                                    {
                                        KeyScanCodeV2 mouseKeyScanCode = KeyScanCodeV2.FindKeyScanCodeByMouseButton(btnId);
                                        if (mouseKeyScanCode != KeyScanCodeV2.NoMap)
                                        {
                                            byte btnScanCode2 = (byte) KeyScanCodeV2.GetIndex(mouseKeyScanCode);
                                            if (btnScanCode == btnScanCode2 && mouseItem.Action == Action.Down &&
                                                mouseClickItem.Action == Action.Up && macroSequence.RepeatCount < 2 && !isHuRMacro)
                                            {
                                                macroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                                mappedKey = KeyScanCodeV2.GetKeyScanCodeByIndex(btnScanCode);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Mouse buttons are stored as key bindings under their scan code index.
                        MacroKeyType macroKeyType =
                            ConvertActivatorKeyAction(mouseItem.Action, macroSequence.MacroSequenceType);
                        if (macroKeyType != MacroKeyType.InvalidType)
                        {
                            macroSequence.Add(new MacroKeyBinding(btnScanCode, macroKeyType));
                        }
                    }
                }
                else if (refActivator.Macros[z]!.UserCommand != null)
                {
                    UserCommand? macroUserCommand = refActivator.Macros[z]!.UserCommand;
                    // A user command with Id 0 is ignored. Otherwise the id is looked up in the
                    // config's command list, and that entry's Type is matched against CommandId in
                    // REWASD_USER_COMMAND_TABLE.
                    if (macroUserCommand != null && macroUserCommand.Id != 0)
                    {
                        List<UserCommandElement>? userCommandsList = JsonGetUserCommandsList(ref rewasdJson, false);
                        if (userCommandsList?.Count > 0)
                        {
                            UserCommandElement? userCommand =
                                userCommandsList.Find(x => x.Id == macroUserCommand.Id);
                            if (userCommand?.Type > 0)
                            {
                                BaseRewasdUserCommand? rewasdUserCommand = Array.Find(
                                    BaseRewasdUserCommand.REWASD_USER_COMMAND_TABLE,
                                    x => x != null && x.CommandId == userCommand.Type);
                                if (rewasdUserCommand != null)
                                {
                                    // A resolved command replaces the whole activator at any
                                    // position in the list, even with the macro flag set; an
                                    // unresolved one adds nothing to the sequence.
                                    mappedKey = rewasdUserCommand;
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when the loop runs to its end. Compensation is appended last, and only
            // when at least one axis is non-zero, so an all-zero compensation adds no item.
            if (macroSequence.MacroSequenceType == MacroSequenceType.Onetime && stickCompensation != null)
            {
                if (stickCompensation.LeftStickX != 0 || stickCompensation.LeftStickY != 0 ||
                    stickCompensation.RightStickX != 0 || stickCompensation.RightStickY != 0)
                {
                    macroSequence.Add(stickCompensation);
                }
            }
        }

    }
}
