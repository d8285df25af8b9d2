/*
 * Turns one gamepad button's binding into a mapping entry in the 3.0 JSON config held by the
 * ConfigJSON_3_0 partial class. It first finds the target shift, if one is asked for, and a mask
 * id, reusing an existing one or adding a new mask. It then builds the mapping's Condition,
 * including the activator mode and params, and appends entries to Macros for rumble, the directly
 * mapped target and each macro step. The mapping is added to the JSON mapping list only if it ends
 * up holding macros or a description. The shared state it touches is the JSON object from JsonGet,
 * the chosen shift's UnheritableMasks list, the mask list, and the count of
 * _maskItemConditionDictionary, which is used to pick new mask ids.
 */
using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using reWASDCommon.Enums;
using System;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes one mapping for binding.GamepadButton on the device at deviceIndex. When isShift
        /// is true, the mapping is tied to the shift chosen by shiftNum; otherwise it goes to the
        /// base layer. When complexMask is true, the caller's complexMaskCounter is used as the
        /// mask id instead of looking one up. The save flags turn off whole sections:
        /// saveZeroRumble gates the binding-level rumble entry, saveMacros gates the mapped target
        /// and every macro step, and saveDescription gates the description. Every early return
        /// leaves the mapping list unchanged.
        /// </summary>
        private void WriteGamepadMappedButton(byte deviceIndex, XBBinding binding, 
                                              bool isShift,
                                              ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1,
                                              bool complexMask = false, uint complexMaskCounter = 0u,
                                              bool saveZeroRumble = true, bool saveMacros = true, bool saveDescription = true )
        {
            // Only the single activator is written here, so a binding with no SingleActivator
            // produces nothing.
            if (binding.SingleActivator is null) return;
            ActivatorXBBinding activatorXBBinding = binding.SingleActivator;

            // Every later list lookup goes through this JSON object, so if it is missing there is
            // nowhere to write and the method stops.
            reWASDConfigJSON_3_0.RewasdJson rewasdJson = JsonGet(false);
            if (rewasdJson is null) return;

            reWASDConfigJSON_3_0.ShiftShift shift = null;
            if (isShift)
            {
                // The shift list is fetched only when writing to a shift. A null list stops the
                // method before any mask or mapping is created.
                List<reWASDConfigJSON_3_0.Shift> shifts = JsonGetShiftList(ref rewasdJson, true);
                if (shifts is null) return;

                // Shift ids in the JSON are one-based while ShiftModificatorNum is zero-based, so
                // Shift1 (0) matches Id 1. Shift is a struct, so Find returns a default Shift
                // when no shift matches; its ShiftShift is null and the check below returns.
                shift = shifts.Find(x => x.ShiftShift.Id == (int)shiftNum + 1).ShiftShift;
                if (shift is null) return;
            }

            // The mapping list may be null. In that case the final Add is skipped by the
            // null-conditional call, but masks and shift changes made along the way still take
            // effect.
            List<reWASDConfigJSON_3_0.Mapping> mappings = JsonGetMappingList(ref rewasdJson, true);
            // userCommands is only checked later, as a condition for writing a user-command
            // target. A null list just means such a target is left out.
            List<reWASDConfigJSON_3_0.UserCommandElement> userCommands = JsonGetUserCommandsList(ref rewasdJson, true);

            uint maskId;
            if (!complexMask)
            {
                // A result of 0 is read as "no mask exists yet for this device and button", which
                // leads to creating one below.
                maskId = GetSingleButtonMaskCounter(deviceIndex, binding.GamepadButton);
                if (maskId == 0)
                {
                    // A new mask id is one more than the current number of entries in
                    // _maskItemConditionDictionary. For example, 3 entries give id 4.
                    maskId = (uint)(_maskItemConditionDictionary.Count + 1);
                    List<reWASDConfigJSON_3_0.Mask> masks = JsonGetMaskList(ref rewasdJson, true);
                    // If the new mask can't be added, no mapping is written, since the mapping
                    // would refer to a mask id that isn't in the list.
                    if (!JsonAddGamepadSingleButtonMask(deviceIndex, ref masks, maskId, binding.GamepadButton))
                        return;
                }
            }
            else
            {
                // For complex masks the caller owns the id. Passing 0 here is caught by the check
                // below and writes nothing.
                maskId = complexMaskCounter;
            }

            // Zero is never a usable mask id, whichever way it was obtained, so the mapping is
            // abandoned.
            if (maskId == 0) return;

            // If macro for this button is empty, and no mapping and no description present don't save this button and cancel this operation
            if (activatorXBBinding.MacroSequence.Count == 0 && !activatorXBBinding.IsVirtualMappingPresent &&
                !activatorXBBinding.IsDescriptionPresent)
                return;

            // A new Mapping is built on every call. The null checks that follow create each nested
            // object only if it isn't already there, and later steps depend on Condition and Mask
            // existing.
            reWASDConfigJSON_3_0.Mapping mapping = new reWASDConfigJSON_3_0.Mapping();
            if (mapping.Condition == null) mapping.Condition = new reWASDConfigJSON_3_0.Condition();

            // ShiftId uses the same one-based numbering as the Find above, so Shift2 (1) becomes
            // ShiftId 2. When isShift is false, ShiftId is left unset.
            if (isShift)
                mapping.Condition.ShiftId = (uint)shiftNum + 1;

            if (mapping.Condition.Mask == null) mapping.Condition.Mask = new reWASDConfigJSON_3_0.ConditionMask();
            // This ties the mapping to the mask found or created above, which is the only link
            // between the mapping and the physical button.
            mapping.Condition.Mask.Id = maskId;

            // фикс 6.09
            if (activatorXBBinding.MacroSequence.Count > 0)
            {
                // Runs before any step below reads the macro sequence, and it changes the
                // binding's own sequence in place.
                activatorXBBinding.MacroSequence.FixMacroSequenceKeys();
            }

            // build mapping type config when we have mapping or description, but we don't have physical key mapping in macrosequence
            if (activatorXBBinding.IsVirtualMappingPresent || !string.IsNullOrEmpty(activatorXBBinding.Description))
            {
                if (mapping.Condition.Mask.Activator == null)
                    mapping.Condition.Mask.Activator = new reWASDConfigJSON_3_0.Activator { Type = reWASDConfigJSON_3_0.ActivatorType.Single };

                // Type and Mode are set even when an Activator already exists, so a mapping with a
                // virtual target or a description starts out as a single, one-time activator. The
                // macro/rumble block below may then replace the Mode.
                mapping.Condition.Mask.Activator.Type = reWASDConfigJSON_3_0.ActivatorType.Single;
                mapping.Condition.Mask.Activator.Mode = reWASDConfigJSON_3_0.Mode.Onetime;
            }

            // build mode (toggle, turbo, etc..) - ex: macroSequence turbo 1 A
            if (activatorXBBinding.MacroSequence.Count > 0 || activatorXBBinding.IsRumble)
            {
                // A rumble-only binding with an empty macro can also reach this point, so the
                // activator is created here too if the block above didn't create it.
                if (mapping.Condition.Mask.Activator == null)
                    mapping.Condition.Mask.Activator = new reWASDConfigJSON_3_0.Activator { Type = reWASDConfigJSON_3_0.ActivatorType.Single };

                // Build activator params when needed, so first check for conversion of macro sequence type to activator type
                if (ConvertMacroSequenceType(ActivatorType.Single,
                                                activatorXBBinding.MacroSequence.MacroSequenceType,
                                                out reWASDConfigJSON_3_0.Mode outMode,
                                                activatorXBBinding.turboFlagForCompiler,
                                                activatorXBBinding.toggleFlagForCompiler,
                                                activatorXBBinding.MacroSequence.RepeatCount))
                {
                    mapping.Condition.Mask.Activator.Mode = outMode;

                    // write expert flag if we have onetime mode, and only for it
                    if (mapping.Condition.Mask.Activator.Mode == reWASDConfigJSON_3_0.Mode.Onetime)
                    {
                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        // The expert flag is attached only when the converted mode is Onetime.
                        // Other modes get no params from this step.
                        mapping.Condition.Mask.Activator.Params.expert = true;
                    }
                }

                // Build params if needed
                if (!activatorXBBinding.turboFlagForCompiler &&
                    !activatorXBBinding.toggleFlagForCompiler)
                {
                    // 2-1) onetime
                    // repeat count kick in
                    if (activatorXBBinding.MacroSequence.IsOnetime &&
                        activatorXBBinding.MacroSequence.RepeatCount > 1)
                    {

                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        // Repeat count is capped at 9999, so 12000 is written as 9999 and 3 as 3.
                        // A count of 1 or less writes no times value.
                        mapping.Condition.Mask.Activator.Params.times = (uint)(activatorXBBinding.MacroSequence.RepeatCount <= 9999 ? activatorXBBinding.MacroSequence.RepeatCount : 9999);
                    }

                    // 2-2) onetime
                    // repeat interval kick in
                    if (activatorXBBinding.MacroSequence.IsOnetime &&
                        activatorXBBinding.MacroSequence.RepeatInterval > 0)
                    {

                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        // The repeat interval is written as pause, capped at 2550. For example,
                        // 500 stays 500 and 3000 becomes 2550. An interval of 0 or less writes
                        // nothing.
                        if (activatorXBBinding.MacroSequence.RepeatInterval <= 2550)
                        {
                            int x = activatorXBBinding.MacroSequence.RepeatInterval;
                            mapping.Condition.Mask.Activator.Params.pause = (uint)(x);
                        }
                        else
                        {
                            mapping.Condition.Mask.Activator.Params.pause = (uint)2550;
                        }
                    }
                }
                else
                {
                    // Turbo
                    if (activatorXBBinding.turboFlagForCompiler &&
                        activatorXBBinding.TurboDelay > 0 &&
                        activatorXBBinding.TurboDelay <= 60000)
                    {

                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        mapping.Condition.Mask.Activator.Params.pause = (uint)activatorXBBinding.TurboDelay;
                    }
                }

                // We write params.delay unless a key is mapped without macro, or the macro is hold until release
                if (activatorXBBinding.MacroSequence.Count != 0 || !activatorXBBinding.IsVirtualMappingPresent ||
                    activatorXBBinding.MappedKey == KeyScanCodeV2.NoInheritance)
                {
                    // A non-empty hold-until-release sequence never gets a delay param.
                    if (activatorXBBinding.MacroSequence.Count <= 0 || !activatorXBBinding.MacroSequence.IsHoldUntilRelease)
                    {
                        // KeyDelay is written only when it is between 0 and 500, and a delay of
                        // exactly 10 is left out. So 0 is written as 0, 10 is omitted, and 600 is
                        // omitted rather than capped.
                        if (activatorXBBinding.MacroSequence.KeyDelay >= 0 &&
                            activatorXBBinding.MacroSequence.KeyDelay <= 500 &&
                            activatorXBBinding.MacroSequence.KeyDelay != 10)

                        {
                            if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                            int x = activatorXBBinding.MacroSequence.KeyDelay;
                            mapping.Condition.Mask.Activator.Params.delay = (uint)(x);
                        }
                    }
                }
            }

            // build rumble info
            if (saveZeroRumble)
            {
                if (activatorXBBinding.IsRumble &&
                    activatorXBBinding.RumbleDuration > 0)
                {
                    // The duration is copied so that the cap below changes only the written value
                    // and not the binding.
                    uint rumbleDuration = activatorXBBinding.RumbleDuration;

                    // Check if there any valid rumble data
                    if ((activatorXBBinding.IsRumbleLeftTrigger &&
                         activatorXBBinding.RumbleLeftTriggerSpeed > 0 &&
                         activatorXBBinding.RumbleLeftTriggerSpeed <= 100) ||
                        (activatorXBBinding.IsRumbleRightTrigger &&
                         activatorXBBinding.RumbleRightTriggerSpeed > 0 &&
                         activatorXBBinding.RumbleRightTriggerSpeed <= 100) ||
                        (activatorXBBinding.IsRumbleLeftMotor &&
                         activatorXBBinding.RumbleLeftMotorSpeed > 0 &&
                         activatorXBBinding.RumbleLeftMotorSpeed <= 100) ||
                        (activatorXBBinding.IsRumbleRightMotor &&
                         activatorXBBinding.RumbleRightMotorSpeed > 0 &&
                         activatorXBBinding.RumbleRightMotorSpeed <= 100))
                    {
                        // Macros may not exist yet at this point, so it is created here. A rumble
                        // entry then becomes the first item in the list, ahead of any mapped
                        // target or macro step.
                        if (mapping.Macros == null) mapping.Macros = new List<reWASDConfigJSON_3_0.RewasdJso>();
                        reWASDConfigJSON_3_0.RewasdJso rumbleRewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso { Rumble = new reWASDConfigJSON_3_0.Rumble() };

                        // Durations are capped at 2550, so 4000 is written as 2550.
                        if (rumbleDuration > 2550)
                        {
                            rumbleDuration = 2550;
                        }

                        rumbleRewasdSubMacro.Rumble.Duration = rumbleDuration;

                        // Each channel is checked again on its own, so only the in-range enabled
                        // channels are written. Amplitude and its Trigger or Motor child are
                        // created only when needed, and a channel that is off or out of range is
                        // left absent rather than written as zero.
                        if (activatorXBBinding.IsRumbleLeftTrigger &&
                            activatorXBBinding.RumbleLeftTriggerSpeed > 0 &&
                            activatorXBBinding.RumbleLeftTriggerSpeed <= 100)
                        {

                            if (rumbleRewasdSubMacro.Rumble.Amplitude == null) rumbleRewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                            if (rumbleRewasdSubMacro.Rumble.Amplitude.Trigger == null) rumbleRewasdSubMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                            rumbleRewasdSubMacro.Rumble.Amplitude.Trigger.Left =
                                (uint)activatorXBBinding.RumbleLeftTriggerSpeed;
                        }

                        if (activatorXBBinding.IsRumbleRightTrigger &&
                            activatorXBBinding.RumbleRightTriggerSpeed > 0 &&
                            activatorXBBinding.RumbleRightTriggerSpeed <= 100)
                        {

                            if (rumbleRewasdSubMacro.Rumble.Amplitude == null) rumbleRewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                            if (rumbleRewasdSubMacro.Rumble.Amplitude.Trigger == null) rumbleRewasdSubMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                            rumbleRewasdSubMacro.Rumble.Amplitude.Trigger.Right =
                                (uint)activatorXBBinding.RumbleRightTriggerSpeed;
                        }

                        if (activatorXBBinding.IsRumbleLeftMotor &&
                            activatorXBBinding.RumbleLeftMotorSpeed > 0 &&
                            activatorXBBinding.RumbleLeftMotorSpeed <= 100)
                        {
                            if (rumbleRewasdSubMacro.Rumble.Amplitude == null) rumbleRewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                            if (rumbleRewasdSubMacro.Rumble.Amplitude.Motor == null) rumbleRewasdSubMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                            rumbleRewasdSubMacro.Rumble.Amplitude.Motor.Left = (uint)activatorXBBinding.RumbleLeftMotorSpeed;
                        }

                        if (activatorXBBinding.IsRumbleRightMotor &&
                            activatorXBBinding.RumbleRightMotorSpeed > 0 &&
                            activatorXBBinding.RumbleRightMotorSpeed <= 100)
                        {
                            if (rumbleRewasdSubMacro.Rumble.Amplitude == null) rumbleRewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                            if (rumbleRewasdSubMacro.Rumble.Amplitude.Motor == null) rumbleRewasdSubMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                            rumbleRewasdSubMacro.Rumble.Amplitude.Motor.Right = (uint)activatorXBBinding.RumbleRightMotorSpeed;
                        }


                        // fix for rumble
                        mapping.Macros.Add(rumbleRewasdSubMacro);
                    }
                }
            }

            // build button description
            if (saveDescription)
            {
                // An empty or null description is not written, and a binding that has only a
                // description relies on this field to pass the final save check.
                if (!string.IsNullOrEmpty(activatorXBBinding.Description))
                {
                    mapping.Description = activatorXBBinding.Description;
                    // A mapping that has a description gets a Onetime mode if nothing earlier set
                    // one.
                    if (mapping.Condition.Mask.Activator.Mode == null)
                        mapping.Condition.Mask.Activator.Mode = reWASDConfigJSON_3_0.Mode.Onetime;
                }
            }

            // build macro optional array
            if (saveMacros)
            {
                // The list is created when there are macro steps or a mapped target to write. It
                // may already exist from the rumble block, and in that case it is kept.
                if (activatorXBBinding.MacroSequence.Count > 0 ||
                    (activatorXBBinding.MacroSequence.Count == 0 &&
                    activatorXBBinding.IsVirtualMappingPresent))
                {
                    if (mapping.Macros == null) mapping.Macros = new List<reWASDConfigJSON_3_0.RewasdJso>();
                }

                // toggle/turbo version of build mapping type config for hardware mapping
                if (activatorXBBinding.MacroSequence.Count == 0 && activatorXBBinding.IsVirtualMappingPresent)
                {
                    // A mapped target with no macro is treated as a hold-until-release sequence
                    // with repeat count 1, so only the turbo and toggle flags decide the mode. The
                    // Activator exists here because IsVirtualMappingPresent caused it to be
                    // created in the first activator block.
                    if (ConvertMacroSequenceType(ActivatorType.Single,
                                                    MacroSequenceType.HoldUntilRelease,
                                                    out reWASDConfigJSON_3_0.Mode outMode,
                                                    activatorXBBinding.turboFlagForCompiler,
                                                    activatorXBBinding.toggleFlagForCompiler, 1))
                    {
                        mapping.Condition.Mask.Activator.Mode = outMode;
                    }

                    // Same 1..60000 turbo pause rule as for macros, applied to a directly mapped
                    // target.
                    if (activatorXBBinding.turboFlagForCompiler &&
                    activatorXBBinding.TurboDelay > 0 &&
                    activatorXBBinding.TurboDelay <= 60000)
                    {

                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        mapping.Condition.Mask.Activator.Params.pause = (uint)activatorXBBinding.TurboDelay;
                    }


                    // NoInheritance adds this mask id to the shift's UnheritableMasks list. Shift
                    // is a struct, but its ShiftShift is a reference, so the change lands in the
                    // shift held in the JSON. On the base layer, where shift is null, the method
                    // returns and no mapping is saved.
                    if (activatorXBBinding.MappedKey == KeyScanCodeV2.NoInheritance)
                    {
                        // нет наследования
                        if (shift == null) return;
                        if (shift.UnheritableMasks == null) shift.UnheritableMasks = new List<long>();
                        shift.UnheritableMasks.Add(maskId);
                    }
                    else if (activatorXBBinding.MappedKey is KeyScanCodeV2 keyScanCode && KeyScanCodeV2.IsValid(keyScanCode))
                    {
                        // The table index is cast to a byte, and the same value is used both as
                        // the keyboard ButtonId and as the base for the mouse button number.
                        uint scanCode = (byte)KeyScanCodeV2.GetIndex(keyScanCode);

                        // check for gamepad bindings
                        if (activatorXBBinding.MappedKey.IsGamepad)
                        {
                            // The target is written as a gamepad entry only if it resolves to a
                            // real gamepad button that has a description entry.
                            GamepadButton b = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(keyScanCode);
                            // если привязали на клавиатуру, то будет пусто
                            if (b != GamepadButton.BTN_EMPTY &&
                                GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(b) != null)
                            {
                                reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                // A directly mapped gamepad target always goes to controller Id 1.
                                // Macro steps instead use the step's own GamepadIndex + 1.
                                rewasdSubMacro.Gamepad.Id = 1;
                                rewasdSubMacro.Gamepad.ButtonId = (int)b;

                                // fix for 3.0 remap stick
                                if (b.IsAnyStickDirection())
                                {
                                    // A stick direction target is written as a full absolute
                                    // deflection of 32767, the largest signed 16-bit axis value.
                                    rewasdSubMacro.Gamepad.Value = 32767;
                                    rewasdSubMacro.Gamepad.Absolute = true;
                                }

                                if (b.IsTouchpadSwipeOrZoom())
                                {
                                    // Touchpad swipe and zoom targets get a fixed Value of 25.
                                    rewasdSubMacro.Gamepad.Value = 25;
                                }

                                // The description is attached only if the lookup returns
                                // something. The entry is added either way.
                                string strDescr = XBUtils.GetGamepadButtonDescription(b);
                                if (!string.IsNullOrEmpty(strDescr))
                                {
                                    rewasdSubMacro.Gamepad.Description = strDescr;
                                }

                                mapping.Macros.Add(rewasdSubMacro);
                            }
                        }

                        // check for keyboard and mouse bindings
                        if (activatorXBBinding.MappedKey.IsKeyboard || activatorXBBinding.MappedKey.IsMouse)
                        {
                            reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            // build keyboard binding
                            if (activatorXBBinding.MappedKey.IsKeyboard)
                            {
                                if (rewasdSubMacro.Keyboard == null) rewasdSubMacro.Keyboard = new reWASDConfigJSON_3_0.MacroKeyboard();
                                rewasdSubMacro.Keyboard.ButtonId = scanCode;
                                // The keyboard description is read from SCAN_CODE_TABLE at the
                                // same index that is written as ButtonId.
                                rewasdSubMacro.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[(int)scanCode].Description;
                            }

                            if (activatorXBBinding.MappedKey.IsMouse)
                            {
                                if (rewasdSubMacro.Mouse == null) rewasdSubMacro.Mouse = new reWASDConfigJSON_3_0.MacroMouse();
                                // 1 кнопка - благодаря смещениям таблицы, можно так обозначить кнопки мыши
                                if (activatorXBBinding.MappedKey.IsMouseDigital)
                                {
                                    // Mouse buttons are numbered from 1, counting from table index
                                    // 0xF8. So index 0xF8 becomes button 1 and 0xF9 becomes button
                                    // 2.
                                    rewasdSubMacro.Mouse.ButtonId = scanCode - 0xF8 + 1;
                                }

                                reWASDConfigJSON_3_0.Direction direction;
                                if (activatorXBBinding.MappedKey.IsMouseDirection ||
                                    activatorXBBinding.MappedKey.IsMouseFlickDirection)
                                {
                                    // The direction is parsed from the key's Description and is
                                    // set only if parsing succeeds. The Flick flag below is set
                                    // whatever the parse result.
                                    if (GetMouseDirection(activatorXBBinding.MappedKey.Description,
                                                          out direction))
                                        rewasdSubMacro.Mouse.Direction = direction;
                                    if (activatorXBBinding.MappedKey.IsMouseFlickDirection)
                                        rewasdSubMacro.Mouse.Flick = true;
                                }

                                // 3 - колесо, тоже благодаря правильному смещению таблицы

                                reWASDConfigJSON_3_0.Direction wheelDirection;
                                // Wheel direction is likewise parsed from Description, and Wheel
                                // is left unset if parsing fails.
                                if (activatorXBBinding.MappedKey.IsMouseWheel &&
                                    GetMouseWheelDirection(activatorXBBinding.MappedKey.Description,
                                                           out wheelDirection))
                                {
                                    rewasdSubMacro.Mouse.Wheel = wheelDirection;
                                }

                            }


                            // The entry is added even when none of its Mouse fields was filled in.
                            mapping.Macros.Add(rewasdSubMacro);

                        }
                    }
                    else if (activatorXBBinding.MappedKey is BaseRewasdUserCommand baseRewasdCommand &&
                             userCommands != null)
                    {
                        // GetUserCommandId takes the JSON object by reference. An id of 0 is read
                        // as "no command", and no entry is added.
                        long userCommandId = GetUserCommandId(ref rewasdJson, baseRewasdCommand, true);
                        if (userCommandId != 0)
                        {
                            reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();

                            if (rewasdSubMacro.UserCommand == null) rewasdSubMacro.UserCommand = new reWASDConfigJSON_3_0.UserCommand();
                            rewasdSubMacro.UserCommand.Id = userCommandId;

                            mapping.Macros.Add(rewasdSubMacro);
                        }

                    }
                }

                // Only the first stick-compensation step of a Onetime sequence is written. This
                // flag stops any later one from adding more entries.
                bool isCompensationBindingFound = false;

                // macro scope
                for (int i = 0; i < activatorXBBinding.MacroSequence.Count; i++)
                {
                    // Each step is tested against every kind with separate ifs, so the order of
                    // the blocks below is also the order in which one step's entries would be
                    // added.
                    if (activatorXBBinding.MacroSequence[i].IsTouchSwipe)
                    {
                        MacroTouchSwipe s = (MacroTouchSwipe)activatorXBBinding.MacroSequence[i];
                        // A swipe step is written only if its button really is a touchpad swipe
                        // and its duration is above zero.
                        if (s.GamepadButton.IsTouchpadSwipe() && s.Duration > 0)
                        {
                            reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                            GamepadButton finger = s.GamepadButton;
                            // hardcoded to make 0 - first controller id
                            rewasdSubMacro.Gamepad.Id = s.GamepadIndex + 1;
                            rewasdSubMacro.Gamepad.ButtonId = (int)finger;
                            // Duration is stored in tens, using integer division. For example, 250
                            // becomes 25 and 5 becomes 0.
                            uint duration = s.Duration / 10;
                            rewasdSubMacro.Gamepad.Value = (uint)duration;

                            string strDescr = XBUtils.GetGamepadButtonDescription(finger);
                            if (strDescr != "")
                            {
                                rewasdSubMacro.Gamepad.Description = strDescr;
                            }

                            mapping.Macros.Add(rewasdSubMacro);
                        }
                    }

                    if (activatorXBBinding.MacroSequence[i].IsTouchZoom)
                    {
                        MacroTouchZoom s = (MacroTouchZoom)activatorXBBinding.MacroSequence[i];
                        // Zoom steps follow the same rules as swipes: the button must be a
                        // touchpad zoom, the duration must be above zero, and the value is the
                        // duration divided by 10.
                        if (s.GamepadButton.IsTouchpadZoom() && s.Duration > 0)
                        {
                            reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                            GamepadButton finger = s.GamepadButton;
                            // hardcoded to make 0 - first controller id
                            rewasdSubMacro.Gamepad.Id = s.GamepadIndex + 1;
                            rewasdSubMacro.Gamepad.ButtonId = (int)finger;
                            uint duration = s.Duration / 10;
                            rewasdSubMacro.Gamepad.Value = (uint)duration;

                            string strDescr = XBUtils.GetGamepadButtonDescription(finger);
                            if (strDescr != "")
                            {
                                rewasdSubMacro.Gamepad.Description = strDescr;
                            }

                            mapping.Macros.Add(rewasdSubMacro);
                        }
                    }

                    if (activatorXBBinding.MacroSequence[i].IsGamepadStick)
                    {
                        // fix for 3.0 remap and desktop remap in macro
                        MacroGamepadStick s = (MacroGamepadStick)activatorXBBinding.MacroSequence[i];
                        // Only stick direction buttons are written. Any other button on a stick
                        // step adds nothing.
                        if (s.GamepadButtonDescription.Button.IsAnyStickDirection())
                        {
                            reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();

                            short deflectionPercentage = s.DeflectionPercentage;
                            GamepadButton stickButton = s.GamepadButtonDescription.Button;

                            // negative deflection means the opposite stick direction
                            if (deflectionPercentage < 0)
                            {
                                // A negative deflection flips the direction and uses its absolute
                                // value. For example, -50 on stick right becomes 50 on stick left.
                                deflectionPercentage = (short)Math.Abs(deflectionPercentage);
                                stickButton = stickButton.RevertStickAxis();
                            }

                            rewasdSubMacro.Gamepad.Id = s.GamepadIndex + 1;
                            rewasdSubMacro.Gamepad.ButtonId = (int)stickButton;
                            // Percent is scaled to a 16-bit axis using integer math. For example,
                            // 50 gives 32767*50/100 = 16383.
                            rewasdSubMacro.Gamepad.Value = (uint)(32767 * deflectionPercentage / 100);
                            rewasdSubMacro.Gamepad.Absolute = true;
                            // A relative step clears the Absolute flag that was just set.
                            if (s.Relative)
                            {
                                rewasdSubMacro.Gamepad.Absolute = false;
                            }

                            string strDescr = XBUtils.GetGamepadButtonDescription(stickButton);
                            if (strDescr != "")
                            {
                                rewasdSubMacro.Gamepad.Description = strDescr;
                            }

                            mapping.Macros.Add(rewasdSubMacro);
                        }
                    }

                    if (activatorXBBinding.MacroSequence[i].IsGamepadStickCompensation &&
                        activatorXBBinding.MacroSequence.MacroSequenceType == MacroSequenceType.Onetime &&
                        !isCompensationBindingFound)
                    {
                        // Only axes with a non-zero value produce an entry. Each axis is written
                        // against one fixed direction (right for X, up for Y), and its signed
                        // value is passed to CreateVirtualStickCompensation.
                        MacroGamepadStickCompensation s = (MacroGamepadStickCompensation)activatorXBBinding.MacroSequence[i];

                        // Logic is to map 1st compensation macro and skip other compensation macros in a sequence
                        if (s.LeftStickX != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(s.GamepadIndex,
                                                                              GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT,
                                                                              s.LeftStickX));
                        }

                        if (s.LeftStickY != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(s.GamepadIndex,
                                                                              GamepadButton.BTN_LEFT_THUMBSTICK_UP,
                                                                              s.LeftStickY));
                        }

                        if (s.RightStickX != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(s.GamepadIndex,
                                                                              GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT,
                                                                              s.RightStickX));
                        }

                        if (s.RightStickY != 0)
                        {
                            mapping.Macros.Add(CreateVirtualStickCompensation(s.GamepadIndex,
                                                                              GamepadButton.BTN_RIGHT_THUMBSTICK_UP,
                                                                              s.RightStickY));
                        }

                        // The flag is set even when all four axes are zero, so a later
                        // compensation step is skipped in that case too.
                        isCompensationBindingFound = true;
                    }

                    // remap gamepad scope
                    if (activatorXBBinding.MacroSequence[i].IsGamepadBinding)
                    {
                        MacroGamepadBinding s = (MacroGamepadBinding)activatorXBBinding.MacroSequence[i];
                        reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                        if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                        // hardcoded to make 0 - first controller id
                        rewasdSubMacro.Gamepad.Id = s.GamepadIndex + 1;
                        // The step's GamepadIndex is zero-based, so index 0 is written as Id 1.
                        rewasdSubMacro.Gamepad.ButtonId = (int)s.GamepadButtonDescription.Button;

                        string strDescr = XBUtils.GetGamepadButtonDescription(s.GamepadButtonDescription.Button);
                        if (strDescr != "")
                        {
                            rewasdSubMacro.Gamepad.Description = strDescr;
                        }

                        // Per-step actions are left out for Onetime sequences, so the sequence
                        // type alone controls how the press behaves.
                        if (activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                        {
                            // Only Down, SingleDown and Up become actions. Any other key type
                            // leaves Action unset.
                            if (s.MacroKeyType == MacroKeyType.Down) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Down;
                            else if (s.MacroKeyType == MacroKeyType.SingleDown) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.SingleDown;
                            else if (s.MacroKeyType == MacroKeyType.Up) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Up;
                        }

                        // for XInput mapping - replaced trigger button to values
                        if (s.GamepadButtonDescription.Button.IsAnyTriggerPress() &&
                            s.DeflectionPercentage >= 0 && s.DeflectionPercentage != 100)
                        {
                            rewasdSubMacro.Gamepad.Value = (uint)(32768 * s.DeflectionPercentage / 100);
                            rewasdSubMacro.Gamepad.Absolute = true;
                        }

                        mapping.Macros.Add(rewasdSubMacro);

                    }

                    // keyboard mapping scope
                    if (activatorXBBinding.MacroSequence[i].IsKeyBinding)
                    {
                        MacroKeyBinding s = (MacroKeyBinding)activatorXBBinding.MacroSequence[i];
                        if (KeyScanCodeV2.IsValid(s.KeyScanCode))
                        {
                            // The index is cast to a byte, as in the mapped-target branch, and
                            // used for the keyboard table and for the mouse button number.
                            byte scanCode = (byte)KeyScanCodeV2.GetIndex(s.KeyScanCode);

                            // As in the mapped-target branch, NoInheritance marks the mask as not
                            // inherited by the shift. On the base layer the method returns, which
                            // also drops the rest of the sequence.
                            if (s.KeyScanCode == KeyScanCodeV2.NoInheritance)
                            {
                                // нет наследования
                                if (shift == null) return;
                                if (shift.UnheritableMasks == null) shift.UnheritableMasks = new List<long>();
                                shift.UnheritableMasks.Add(maskId);
                            }
                            else
                            {
                                // check for gamepad bindings
                                if (s.KeyScanCode.IsGamepad)
                                {
                                    // This mirrors the mapped-target branch: fixed Id 1, full
                                    // deflection for stick directions, 25 for touchpad gestures.
                                    // It also adds per-step actions when the sequence isn't
                                    // Onetime.
                                    GamepadButton b = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(s.KeyScanCode);
                                    // если привязали на клавиатуру, то будет пусто
                                    if (b != GamepadButton.BTN_EMPTY &&
                                        GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(b) != null)
                                    {
                                        reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                        if (rewasdSubMacro.Gamepad == null) rewasdSubMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                        // hardcoded to make 0 - first controller id
                                        rewasdSubMacro.Gamepad.Id = 1;
                                        rewasdSubMacro.Gamepad.ButtonId = (int)b;

                                        // fix for 3.0 remap stick
                                        if (b.IsAnyStickDirection())
                                        {
                                            rewasdSubMacro.Gamepad.Value = 32767;
                                            rewasdSubMacro.Gamepad.Absolute = true;
                                        }

                                        if (b.IsTouchpadSwipeOrZoom())
                                        {
                                            rewasdSubMacro.Gamepad.Value = 25;
                                        }

                                        string strDescr = XBUtils.GetGamepadButtonDescription(b);
                                        if (!string.IsNullOrEmpty(strDescr))
                                        {
                                            rewasdSubMacro.Gamepad.Description = strDescr;
                                        }

                                        if (activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            if (s.MacroKeyType == MacroKeyType.Down) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Down;
                                            else if (s.MacroKeyType == MacroKeyType.SingleDown) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.SingleDown;
                                            else if (s.MacroKeyType == MacroKeyType.Up) rewasdSubMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Up;
                                        }

                                        mapping.Macros.Add(rewasdSubMacro);

                                    }
                                }

                                // check for keyboard and mouse bindings
                                if (s.KeyScanCode.IsKeyboard || s.KeyScanCode.IsMouse)
                                {
                                    reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();

                                    if (s.KeyScanCode.IsKeyboard)
                                    {
                                        if (rewasdSubMacro.Keyboard == null) rewasdSubMacro.Keyboard = new reWASDConfigJSON_3_0.MacroKeyboard();
                                        rewasdSubMacro.Keyboard.ButtonId = scanCode;
                                        // The description is taken from the table row at the same
                                        // index that is written as ButtonId.
                                        rewasdSubMacro.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[scanCode].Description;

                                        if (activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                        {
                                            if (s.MacroKeyType == MacroKeyType.Down) rewasdSubMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.Down;
                                            else if (s.MacroKeyType == MacroKeyType.SingleDown) rewasdSubMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.SingleDown;
                                            else if (s.MacroKeyType == MacroKeyType.Up) rewasdSubMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.Up;
                                        }
                                    }

                                    if (s.KeyScanCode.IsMouse)
                                    {
                                        if (rewasdSubMacro.Mouse == null) rewasdSubMacro.Mouse = new reWASDConfigJSON_3_0.MacroMouse();
                                        // 1 кнопка - благодаря смещениям таблицы, можно так обозначить кнопки мыши
                                        if (s.KeyScanCode.IsMouseDigital)
                                        {
                                            // Button number is the table index minus 0xF8 plus 1,
                                            // as above. Actions are attached only to mouse button
                                            // presses, and only when the sequence isn't Onetime.
                                            rewasdSubMacro.Mouse.ButtonId = scanCode - 0xF8 + 1;

                                            if (activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime)
                                            {
                                                if (s.MacroKeyType == MacroKeyType.Down) rewasdSubMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.Down;
                                                else if (s.MacroKeyType == MacroKeyType.SingleDown) rewasdSubMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.SingleDown;
                                                else if (s.MacroKeyType == MacroKeyType.Up) rewasdSubMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.Up;
                                            }
                                        }

                                        reWASDConfigJSON_3_0.Direction direction;
                                        // Direction is set only for mouse-direction keys whose
                                        // Description parses. Otherwise the Mouse object is left
                                        // without a direction.
                                        if (s.KeyScanCode.IsMouseDirection &&
                                            GetMouseDirection(s.KeyScanCode.Description,
                                                              out direction))
                                        {
                                            rewasdSubMacro.Mouse.Direction = direction;
                                        }

                                        // 3 - колесо, тоже благодаря правильному смещению таблицы
                                        reWASDConfigJSON_3_0.Direction wheelDirection;

                                        // A wheel key whose Description doesn't parse adds a Mouse
                                        // entry with no wheel value.
                                        if (s.KeyScanCode.IsMouseWheel &&
                                            GetMouseWheelDirection(s.KeyScanCode.Description,
                                                                   out wheelDirection))
                                        {
                                            rewasdSubMacro.Mouse.Wheel = wheelDirection;
                                        }
                                    }

                                    mapping.Macros.Add(rewasdSubMacro);

                                }
                            }
                        }
                    }

                    // macro pause scope
                    if (activatorXBBinding.MacroSequence[i].IsPause)
                    {
                        // The Pause entry is built before the checks below. It is thrown away if
                        // the duration is zero or if it is merged into the previous pause.
                        reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                        if (rewasdSubMacro.Pause == null) rewasdSubMacro.Pause = new reWASDConfigJSON_3_0.Pause();

                        MacroPause p = (MacroPause)activatorXBBinding.MacroSequence[i];

                        // Comparing with uint.MinValue means only a non-zero pause is written. A
                        // zero pause adds nothing.
                        if (p.Duration > uint.MinValue)
                        {
                            uint value = p.Duration;
                            rewasdSubMacro.Pause.Value = value;

                            // A pause that follows another pause is added into the previous entry
                            // instead of creating a new one. For example, 100 then 200 becomes one
                            // pause of 300. The previous step may have been a skipped zero pause,
                            // in which case the last entry may not be a pause, and then this pause
                            // is added as a new entry.
                            if ((i > 0) && activatorXBBinding.MacroSequence[i - 1].IsPause &&
                                mapping.Macros.Count > 0 && mapping.Macros[mapping.Macros.Count - 1].Pause != null)
                            {
                                reWASDConfigJSON_3_0.Pause pausePrev = mapping.Macros[mapping.Macros.Count - 1].Pause;
                                if (pausePrev != null)
                                {
                                    // The merge adds the new value to the pause that was written
                                    // last, so several pauses in a row end up as one entry holding
                                    // their total.
                                    uint valuePrev = Convert.ToUInt32(pausePrev.Value);
                                    valuePrev += value;
                                    pausePrev.Value = valuePrev;
                                }
                            }
                            else
                            {
                                mapping.Macros.Add(rewasdSubMacro);
                            }
                        }
                    }

                    // macro break scope
                    if (activatorXBBinding.MacroSequence[i].IsBreak)
                    {
                        // For any sequence type other than Onetime, a break step ends the whole
                        // loop, so the steps after it are not written. In a Onetime sequence it
                        // becomes a Break entry instead.
                        if ((activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime) &&
                            (activatorXBBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime))
                            break;

                        reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                        if (rewasdSubMacro.Break == null) rewasdSubMacro.Break = new reWASDConfigJSON_3_0.Break();

                        mapping.Macros.Add(rewasdSubMacro);
                    }

                    // macro rumble scope
                    if (i == 0 && !activatorXBBinding.IsRumble && activatorXBBinding.MacroSequence[0].IsRumble ||
                        (i > 0 && activatorXBBinding.MacroSequence[i].IsRumble))
                    {
                        // create macro with rumble
                        reWASDConfigJSON_3_0.RewasdJso rewasdSubMacro = new reWASDConfigJSON_3_0.RewasdJso();
                        // Because && binds tighter than ||, a rumble at step 0 is written only
                        // when the binding itself isn't flagged IsRumble, while a rumble at any
                        // later step is always written.
                        if (rewasdSubMacro.Rumble == null) rewasdSubMacro.Rumble = new reWASDConfigJSON_3_0.Rumble();

                        // The cast depends on the IsRumble check above. Only steps that report
                        // IsRumble get here.
                        MacroRumble r = (MacroRumble)activatorXBBinding.MacroSequence[i];

                        // A zero-duration rumble step adds nothing.
                        if (r.Duration > uint.MinValue)
                        {
                            uint duration = r.Duration;

                            // Duration is capped at 2550 here too, so 3000 becomes 2550.
                            if (duration > 2550)
                            {
                                duration = 2550;
                            }

                            rewasdSubMacro.Rumble.Duration = duration;

                            // Each channel is written only when it is between 1 and 100. A step
                            // with every channel out of range still adds an entry that has only a
                            // duration.
                            if (r.TriggerLeft > 0 && r.TriggerLeft <= 100)
                            {

                                if (rewasdSubMacro.Rumble.Amplitude == null) rewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                if (rewasdSubMacro.Rumble.Amplitude.Trigger == null) rewasdSubMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                                rewasdSubMacro.Rumble.Amplitude.Trigger.Left = (uint)r.TriggerLeft;
                            }

                            if (r.TriggerRight > 0 && r.TriggerRight <= 100)
                            {
                                if (rewasdSubMacro.Rumble.Amplitude == null) rewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                if (rewasdSubMacro.Rumble.Amplitude.Trigger == null) rewasdSubMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                                rewasdSubMacro.Rumble.Amplitude.Trigger.Right = (uint)r.TriggerRight;
                            }

                            if (r.MotorLeft > 0 && r.MotorLeft <= 100)
                            {
                                if (rewasdSubMacro.Rumble.Amplitude == null) rewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                if (rewasdSubMacro.Rumble.Amplitude.Motor == null) rewasdSubMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                                rewasdSubMacro.Rumble.Amplitude.Motor.Left = (uint)r.MotorLeft;
                            }

                            if (r.MotorRight > 0 && r.MotorRight <= 100)
                            {
                                if (rewasdSubMacro.Rumble.Amplitude == null) rewasdSubMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                if (rewasdSubMacro.Rumble.Amplitude.Motor == null) rewasdSubMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                                rewasdSubMacro.Rumble.Amplitude.Motor.Right = (uint)r.MotorRight;
                            }


                            // fix for rumble
                            mapping.Macros.Add(rewasdSubMacro);
                        }
                    }
                }
            }

            // drop an empty macro list
            if (mapping.Macros != null && mapping.Macros.Count == 0)
            {
                // Sections that created the list but added nothing, such as an unresolved target
                // or skipped steps, would otherwise leave an empty array.
                mapping.Macros = null;
            }

            // save the mapping only when it holds something
            if (mapping.Macros != null || mapping.Hardware != null || mapping.MouseRegion != null || !string.IsNullOrEmpty(mapping.Description))
            {
                // Hardware and MouseRegion are never assigned in this method, so a mapping written
                // by this method is saved only if it has at least one macro entry or a non-empty
                // description.
                mappings?.Add(mapping);
            }
        }
    }
}
