/*
 * Turns one extra-device button's single activator into a Mapping entry in the profile JSON and,
 * when needed, creates that button's single-button mask. The method first resolves the target
 * shift and a mask id. It then sets the activator's type, mode and params from the macro sequence
 * type, the turbo and toggle flags, and the repeat values. Next it turns either the pure virtual
 * mapping or each macro sequence item into macro entries. The finished mapping is appended only if
 * it has content. State is shared through the JSON returned by JsonGet,
 * _maskItemConditionDictionary, and the shift object cs, whose unheritable-mask list can be
 * changed in place. FixMacroSequenceKeys runs before any sequence item is read.
 */
using XBEliteWPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Management;
using System.Windows;
using JalraLia.NET.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.RewasduserCommands;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    /// <summary>
    /// Config model
    /// </summary>
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes one extra-device button's binding as a Mapping in the profile JSON. When
        /// complexMask is false, it reuses the button's single-button mask or creates one;
        /// otherwise complexMaskCounter is used as the mask id. It returns without writing anything
        /// when there is no single activator, no JSON, no matching shift, or a mask id of 0.
        /// </summary>
        private void WritePeripheralMappedButton(ControllerFamily controllerFamily, byte deviceIndex, ControllerBinding binding, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1, bool complexMask = false, uint complexMaskCounter = 0, bool saveMacros = true, bool saveDescription = true)
        {
	        // Only the binding's SingleActivator is read here. When it is null, the method returns
	        // before it touches the JSON or creates any mask.
	        var activatorXbBinding = binding.XBBinding.SingleActivator;
	        if (activatorXbBinding == null) return;

	        // JsonGet is called with no argument, while the peripheral-bindings writer passes
	        // true. A null result ends the method with nothing written.
	        var JSON = JsonGet();
            if (JSON == null) return;

			//Shift
			reWASDConfigJSON_3_0.ShiftShift cs = null;
            // For a shift layer, the shift object is found first because its id goes into the
            // mapping condition and its unheritable-mask list may be extended later. For the base
            // layer, cs stays null.
            if (isShift)
            {
                // Without a shift list no shift layer can be targeted, so the method stops before
                // any mask is looked up or created.
                List<reWASDConfigJSON_3_0.Shift> Shiftslist = JsonGetShiftList(ref JSON);
                if (Shiftslist == null) return;
                // Shift ids in the JSON are 1-based, so Shift1 is matched against the enum value
                // plus one. Shift is a struct, so Find returns a default Shift when no shift
                // matches, which leaves cs null and returns at the null check.
                cs = Shiftslist.Find(x => x.ShiftShift.Id == (int)shiftNum + 1).ShiftShift;
                if (cs == null) return;
            }
                        
            //Mappings
            List<reWASDConfigJSON_3_0.Mapping> Maplist = JsonGetMappingList(ref JSON);
            // Neither list is checked here. A null Maplist does not stop the method, and the
            // mapping built below is then dropped by the null-conditional add at the end. The
            // user-command list is checked only where a user command is written.
            List<reWASDConfigJSON_3_0.UserCommandElement> UserCommandslist = JsonGetUserCommandsList(ref JSON);

            //Mask
            List<reWASDConfigJSON_3_0.Mask> Masklist = null;
            // maskId ends up as one of three values: an existing single-button mask id, a newly
            // numbered mask, or the caller's complexMaskCounter.
            uint maskId;
            if (!complexMask)
            {
                // The lookup uses deviceIndex and the key scan code, and a result of 0 is taken to
                // mean no mask exists yet. That result leads to a new mask being numbered and
                // added below.
                maskId = GetSingleButtonMaskCounter( deviceIndex, binding.XBBinding.KeyScanCode);
                if (maskId == 0)
                {
                    // A new mask id is the next free number after the entries already in
                    // _maskItemConditionDictionary. For example, with 3 entries the new id is 4.
                    maskId = (uint)(_maskItemConditionDictionary.Count + 1); //это попадет в словарик временных masks
                    // The mask list is fetched only on this creation path. Masklist stays null
                    // when a mask already exists or when the complex path is taken.
                    Masklist = JsonGetMaskList(ref JSON);
                    // If the mask cannot be added, the method returns without writing a mapping
                    // for this button. The caller is not told, because the method returns void.
                    if (
                        !JsonAddPeripheralSingleButtonMask(
                            controllerFamily,
                            deviceIndex,
                            ref Masklist, 
                            maskId, 
                            binding.XBBinding.KeyScanCode)
                       )
                    {
                        return;
                    }
                }
            }
            else
            {
                // On the complex path no mask is looked up or created here, and the given id is
                // used exactly as passed.
                maskId = complexMaskCounter;
            }
            // An id of 0 means no mask could be resolved. This can also come in through
            // complexMaskCounter.
            if (maskId == 0) return;

            //Mapping
            if (activatorXbBinding.MacroSequence.Count == 0 && !activatorXbBinding.IsVirtualMappingPresent && !activatorXbBinding.IsDescriptionPresent) return;
            // The early return just before this can run after a new mask was already added on the
            // non-complex path. In that case the mask stays in the JSON with no mapping pointing
            // to it.
            var mapping = new reWASDConfigJSON_3_0.Mapping();
            if (mapping.Condition == null) mapping.Condition = new reWASDConfigJSON_3_0.Condition();
            // ShiftId is the enum value plus one, the same number used to find cs. This keeps the
            // mapping and the shift entry pointing at the same layer, while base-layer mappings
            // leave ShiftId unset.
            if (isShift && mapping.Condition != null) mapping.Condition.ShiftId = (int)shiftNum + 1;
            if (mapping.Condition != null)
            {
                // The mask id written here links this mapping to the mask entry resolved above.
                if (mapping.Condition.Mask == null) mapping.Condition.Mask = new reWASDConfigJSON_3_0.ConditionMask();
                mapping.Condition.Mask.Id = maskId;

                #region Mask Activator Section

                // Macro keys are normalized in place on the binding before anything reads from the
                // sequence.
                if (activatorXbBinding.MacroSequence.Count > 0) activatorXbBinding.MacroSequence.FixMacroSequenceKeys();
                // This step runs before the macro branch. So when a macro sequence is also
                // present, the macro branch below can replace the Onetime mode set here with a
                // converted mode.
                if (activatorXbBinding.IsVirtualMappingPresent || !String.IsNullOrEmpty(activatorXbBinding.Description))
                {
                    // A virtual mapping or a description alone still needs a Single, Onetime
                    // activator, so the mask has a trigger.
                    if (mapping.Condition.Mask.Activator == null) mapping.Condition.Mask.Activator = new reWASDConfigJSON_3_0.Activator{Type = reWASDConfigJSON_3_0.ActivatorType.Single};
                    // Type and Mode are forced even when an activator object already exists.
                    // Onetime is the starting value that later conversions may override.
                    mapping.Condition.Mask.Activator.Type = reWASDConfigJSON_3_0.ActivatorType.Single;
                    mapping.Condition.Mask.Activator.Mode = reWASDConfigJSON_3_0.Mode.Onetime;


                }

                // The activator is created here too because a macro may exist without a virtual
                // mapping or description, and then the step above did not run.
                if (activatorXbBinding.MacroSequence.Count > 0)
                {
                    //Single activator mode from macro sequence type
                    if (mapping.Condition.Mask.Activator == null) mapping.Condition.Mask.Activator = new reWASDConfigJSON_3_0.Activator { Type = reWASDConfigJSON_3_0.ActivatorType.Single };
                    // resultMode is applied only when the conversion returns true. On failure the
                    // mode stays as it was: Onetime if the earlier step ran, otherwise unset.
                    reWASDConfigJSON_3_0.Mode resultMode;
                    // The conversion gets the sequence type, the turbo and toggle flags and the
                    // repeat count. So one sequence type can produce different modes depending on
                    // those flags.
                    if (ConvertMacroSequenceType(
                        ActivatorType.Single,
                        activatorXbBinding.MacroSequence.MacroSequenceType,
                        out resultMode,
                        activatorXbBinding.turboFlagForCompiler,
                        activatorXbBinding.toggleFlagForCompiler,
                        activatorXbBinding.MacroSequence.RepeatCount))
                    {
                        // Expert params are set only when the converted mode is Onetime.
                        mapping.Condition.Mask.Activator.Mode = resultMode;

                        if (mapping.Condition.Mask.Activator.Mode == reWASDConfigJSON_3_0.Mode.Onetime)
                        {
                            // Params is created lazily throughout this section, so a params object
                            // appears in the JSON only when at least one of its fields is actually
                            // written.
                            if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                            mapping.Condition.Mask.Activator.Params.expert = true;
                        }
                    }

                    //parameters for keypress x times
                    if (!activatorXbBinding.turboFlagForCompiler && !activatorXbBinding.toggleFlagForCompiler)
                    {
                        //activator params repeat_count
                        if (activatorXbBinding.MacroSequence.IsOnetime && activatorXbBinding.MacroSequence.RepeatCount > 1)
                        {
                            // For example, a RepeatCount of 3 writes times 3 and 12000 writes
                            // 9999. A RepeatCount of 1 writes no times field at all.
                            if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                            // Repeat count is capped at 9999, and pause is capped at 2550 below.
                            // Both apply only when neither turbo nor toggle is set.
                            mapping.Condition.Mask.Activator.Params.times = activatorXbBinding.MacroSequence.RepeatCount <= 9999
                                ? activatorXbBinding.MacroSequence.RepeatCount
                                : 9999;
                        }

                        //activator params pause
                        if (activatorXbBinding.MacroSequence.IsOnetime && activatorXbBinding.MacroSequence.RepeatInterval > 0)
                        {
                            if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                            
                            // For example, a RepeatInterval of 800 writes a pause of 800, and 3000
                            // writes 2550.
                            if (activatorXbBinding.MacroSequence.RepeatInterval <= 2550)
                            {
                                int pause = activatorXbBinding.MacroSequence.RepeatInterval;
                                mapping.Condition.Mask.Activator.Params.pause = pause;
                            }
                            else
                            {
                                mapping.Condition.Mask.Activator.Params.pause = 2550;
                            }
                        }
                    }

                    //parameters for turbo / autofire
                    if (activatorXbBinding.turboFlagForCompiler && activatorXbBinding.TurboDelay > 0 && activatorXbBinding.TurboDelay <= 60000)
                    {
                        // This branch needs the turbo flag, so it never runs together with the
                        // repeat params above, which need turbo and toggle both off.
                        if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                        // The turbo delay overrides any repeat pause set above. Delays outside
                        // 1..60000 are ignored.
                        mapping.Condition.Mask.Activator.Params.pause = (int)activatorXbBinding.TurboDelay;
                    }

                    //params delay - shift / dpad /touch conversions
                    if (activatorXbBinding.MacroSequence.Count == 0 && activatorXbBinding.IsVirtualMappingPresent && activatorXbBinding.MappedKey == KeyScanCodeV2.NoInheritance) { } //nothing
                    else
                    {
                        // Key delay is skipped for a hold-until-release macro. It is also skipped
                        // when the delay is the value 10 or falls outside 0..500.
                        if (!(activatorXbBinding.MacroSequence.Count > 0 && activatorXbBinding.MacroSequence.IsHoldUntilRelease)) //nonsense, because onetime+HoldUntilRelease=no parameters for delay
                        {
                            // For example, a KeyDelay of 25 writes delay 25, while 10, -1 or 501
                            // write no delay field.
                            if (activatorXbBinding.MacroSequence.KeyDelay >= 0 && activatorXbBinding.MacroSequence.KeyDelay <= 500 && activatorXbBinding.MacroSequence.KeyDelay != 10)
                            {
                                if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                                mapping.Condition.Mask.Activator.Params.delay = activatorXbBinding.MacroSequence.KeyDelay;
                            }
                        }
                    }
                }


                // When saveDescription is false, the description is left out of the mapping. The
                // earlier step still gave the activator a Single, Onetime trigger because of that
                // description.
                if (saveDescription && !string.IsNullOrEmpty(activatorXbBinding.Description))
                {
                    mapping.Description = activatorXbBinding.Description;
                    // When a description is saved and the activator has no mode yet, Onetime is
                    // written. This line assumes the activator already exists, which is the case
                    // whenever Description is non-empty.
                    if (mapping.Condition.Mask.Activator.Mode == null) mapping.Condition.Mask.Activator.Mode = reWASDConfigJSON_3_0.Mode.Onetime;
                }

                #endregion

                #region Preset Mapping

                // When saveMacros is false, every macro entry is skipped. The mapping is then kept
                // only if it has a description, since this method sets neither Hardware nor
                // MouseRegion.
                if (saveMacros &&
                    (activatorXbBinding.MacroSequence.Count > 0 || ((activatorXbBinding.MacroSequence.Count == 0) && activatorXbBinding.IsVirtualMappingPresent))
                   )
                {
                    //Macro
                    if (mapping.Macros == null) mapping.Macros = new List<reWASDConfigJSON_3_0.RewasdJso>();


                    // A pure virtual mapping becomes at most one macro entry: a gamepad button, a
                    // keyboard or mouse key, or a user command. NoInheritance is the exception and
                    // only marks the shift.
                    if ((activatorXbBinding.MacroSequence.Count == 0) && activatorXbBinding.IsVirtualMappingPresent)
                    {
                        //virtual mapping
                        reWASDConfigJSON_3_0.Mode resultMode;
                        // A pure virtual mapping is always treated as HoldUntilRelease, combined
                        // with the turbo and toggle flags.
                        if (ConvertMacroSequenceType(ActivatorType.Single, MacroSequenceType.HoldUntilRelease,out resultMode, activatorXbBinding.turboFlagForCompiler, activatorXbBinding.toggleFlagForCompiler))
                        {mapping.Condition.Mask.Activator.Mode = resultMode;}

                        // These are the same turbo bounds as in the macro branch. A delay of 0 or
                        // above 60000 leaves pause unset.
                        if (activatorXbBinding.turboFlagForCompiler && activatorXbBinding.TurboDelay > 0 && activatorXbBinding.TurboDelay <= 60000)
                        {
                            if (mapping.Condition.Mask.Activator.Params == null) mapping.Condition.Mask.Activator.Params = new reWASDConfigJSON_3_0.ActivatorParams();
                            mapping.Condition.Mask.Activator.Params.pause = (int)activatorXbBinding.TurboDelay;
                        }


                        // The as-cast gives null when MappedKey is not a KeyScanCodeV2. Such a
                        // key, for example a user command, goes to the final else branch below.
                        var mappedKey = activatorXbBinding.MappedKey as KeyScanCodeV2;


                        // NoInheritance produces no macro entry. Instead the mask id is added to
                        // the shift's unheritable list, and the method returns when this is not a
                        // shift layer.
                        if (activatorXbBinding.MappedKey == KeyScanCodeV2.NoInheritance)
                        {
                            //Shift no inheritance mapping
                            if (cs == null) return;
                            // Find returned a copy of the Shift struct, but cs refers to the same
                            // ShiftShift object. So adding the mask id here changes the shift
                            // stored in the JSON.
                            if (cs.UnheritableMasks == null) cs.UnheritableMasks = new List<long>();
                            // No macro entry is added for NoInheritance. Unless a description was
                            // saved, the macros list stays empty and the mapping is not added at
                            // the end.
                            cs.UnheritableMasks.Add((long)maskId);
                        }
                        else
                        if (mappedKey != null && KeyScanCodeV2.IsValid(mappedKey))
                        {
                            // The key's table index is narrowed to a byte. It becomes the keyboard
                            // ButtonId and is also the base for the mouse button number.
                            byte keyScanCode = (byte)KeyScanCodeV2.GetIndex(mappedKey);

                            //Gamepad button
                            if (activatorXbBinding.MappedKey.IsGamepad)
                            {
								// A gamepad key produces an entry only when it resolves to a real
								// gamepad button that has a description record. Otherwise this
								// block adds nothing.
								var gamepadButtonMapping = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(mappedKey);
                                if (gamepadButtonMapping != GamepadButton.BTN_EMPTY && GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButtonMapping) != null)
                                {
                                    var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                    if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                    // A directly mapped gamepad button always targets gamepad 1.
                                    // Stick directions get full deflection, and touchpad swipe or
                                    // zoom gets a fixed value of 25.
                                    rMacro.Gamepad.Id = 1;
                                    rMacro.Gamepad.ButtonId = (int)gamepadButtonMapping;
                                    // The swipe or zoom check runs after this one and only
                                    // overwrites Value, so Absolute is set only for stick
                                    // directions.
                                    if (gamepadButtonMapping.IsAnyStickDirection())
                                    {
                                        rMacro.Gamepad.Value = 32767;
                                        rMacro.Gamepad.Absolute = true;
                                    }

                                    if (gamepadButtonMapping.IsTouchpadSwipeOrZoom())
                                    {
                                        rMacro.Gamepad.Value = 25;
                                    }

                                    // The button description is optional in the entry and is
                                    // written only when the lookup returns text.
                                    String gpBtnDescription = XBUtils.GetGamepadButtonDescription(gamepadButtonMapping);
                                    if (!String.IsNullOrEmpty(gpBtnDescription))
                                    {
                                        rMacro.Gamepad.Description = gpBtnDescription;
                                    }
                                    mapping.Macros.Add(rMacro);
                                }
                            }

                            //Keyboard's keys and mouse's buttons
                            if (activatorXbBinding.MappedKey.IsKeyboard || activatorXbBinding.MappedKey.IsMouse)
                            {
                                // The gamepad block and this block are separate checks. This entry
                                // holds a keyboard part, a mouse part, or both, depending on the
                                // key's flags.
                                var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                if (activatorXbBinding.MappedKey.IsKeyboard)
                                {
                                    if (rMacro.Keyboard == null) rMacro.Keyboard = new reWASDConfigJSON_3_0.MacroKeyboard();
                                    rMacro.Keyboard.ButtonId = keyScanCode;
                                    // The keyboard description is copied from the scan-code table
                                    // at the same index used for ButtonId.
                                    rMacro.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[keyScanCode].Description;
                                }

                                if (activatorXbBinding.MappedKey.IsMouse)
                                {
                                    // A digital mouse key's ButtonId is its index minus 248, plus
                                    // 1. For example, index 250 gives button 3.
                                    if (rMacro.Mouse == null) rMacro.Mouse = new reWASDConfigJSON_3_0.MacroMouse();

                                    //digital and dpad & touch area
                                    if (activatorXbBinding.MappedKey.IsMouseDigital)
                                        rMacro.Mouse.ButtonId = keyScanCode - 248 + 1;

                                    //direction
                                    reWASDConfigJSON_3_0.Direction direction;
                                    // Direction and wheel are parsed from the key's Description
                                    // text. If parsing fails, that field stays unset, but the
                                    // entry is still added.
                                    if (activatorXbBinding.MappedKey.IsMouseDirection && GetMouseDirection(activatorXbBinding.MappedKey.Description, out direction))
                                        rMacro.Mouse.Direction = direction;

                                    //wheel
                                    if (activatorXbBinding.MappedKey.IsMouseWheel && GetMouseWheelDirection(activatorXbBinding.MappedKey.Description, out direction))
                                        rMacro.Mouse.Wheel = direction;
                                }
                                mapping.Macros.Add(rMacro);
                            }
                        }
                        else
                        {
                            // When MappedKey is neither a valid KeyScanCodeV2 nor a user command,
                            // this branch adds nothing.
                            BaseRewasdUserCommand userCommand = activatorXbBinding.MappedKey as BaseRewasdUserCommand;
                            if (userCommand != null && UserCommandslist != null)
                            {
                                // A user command is written only when the profile has a
                                // user-command list and the command resolves to a non-zero id.
                                var userCommandId = GetUserCommandId(ref JSON, userCommand);
                                // GetUserCommandId receives the JSON by reference. An id of 0 is
                                // treated as unresolved, and no entry is written.
                                if (userCommandId != 0)
                                {
                                    var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                    if (rMacro.UserCommand == null) rMacro.UserCommand = new reWASDConfigJSON_3_0.UserCommand();
                                    rMacro.UserCommand.Id = userCommandId;
                                    mapping.Macros.Add(rMacro);
                                }
                            }
                        }
                    }

                    //macro sequence
                    bool saveVirtualStickCompensation = false;
                    // The item checks below are separate ifs, not else-ifs, so every item is
                    // tested against each kind. Entries are appended in sequence order.
                    for (int mIndex = 0; mIndex < activatorXbBinding.MacroSequence.Count; mIndex++)
                    {
                        //macro swipes
                        if (activatorXbBinding.MacroSequence[mIndex].IsTouchSwipe)
                        {
                            var tS = (MacroTouchSwipe)activatorXbBinding.MacroSequence[mIndex];

                            // A swipe with zero duration, or whose button is not a touchpad swipe,
                            // is skipped without adding an entry.
                            if (tS.GamepadButton.IsTouchpadSwipe() && tS.Duration > 0)
                            {
                                var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                GamepadButton gpButton = tS.GamepadButton;
                                // Gamepad indexes are 0-based in the binding and 1-based in the
                                // JSON.
                                rMacro.Gamepad.Id = tS.GamepadIndex + 1;
                                rMacro.Gamepad.ButtonId = (int)gpButton;
                                // Duration is divided by 10 before it is written, so a duration of
                                // 250 becomes a Value of 25.
                                uint gpBtnMicrosecondsDuration = tS.Duration / 10;
                                rMacro.Gamepad.Value = gpBtnMicrosecondsDuration;
                                String sDescrition = XBUtils.GetGamepadButtonDescription(gpButton);
                                if (!String.IsNullOrEmpty(sDescrition))
                                {
                                    rMacro.Gamepad.Description = sDescrition;
                                }
                                mapping.Macros.Add(rMacro);
                            }
                        }

                        //macro zooms
                        if (activatorXbBinding.MacroSequence[mIndex].IsTouchZoom)
                        {
                            var tZ = (MacroTouchZoom)activatorXbBinding.MacroSequence[mIndex];

                            // Zooms follow the swipe rules: a zero duration, or a button that is
                            // not a touchpad zoom, adds no entry.
                            if (tZ.GamepadButton.IsTouchpadZoom() && tZ.Duration > 0)
                            {
                                var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                GamepadButton gpButton = tZ.GamepadButton;
                                rMacro.Gamepad.Id = tZ.GamepadIndex + 1;
                                rMacro.Gamepad.ButtonId = (int)gpButton;
                                // Zoom duration is divided by 10 in the same way as a swipe
                                // duration.
                                uint gpBtnMicrosecondsDuration = tZ.Duration / 10;
                                rMacro.Gamepad.Value = gpBtnMicrosecondsDuration;
                                String sDescrition = XBUtils.GetGamepadButtonDescription(gpButton);
                                if (!String.IsNullOrEmpty(sDescrition))
                                {
                                    rMacro.Gamepad.Description = sDescrition;
                                }
                                mapping.Macros.Add(rMacro);
                            }
                        }

                        //macro sticks
                        if (activatorXbBinding.MacroSequence[mIndex].IsGamepadStick)
                        {
                            var gStick = (MacroGamepadStick)activatorXbBinding.MacroSequence[mIndex];

                            if (gStick.GamepadButtonDescription.Button.IsAnyStickDirection())
                            {
                                var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                // The percentage is signed. Its sign decides whether the axis is
                                // flipped before scaling.
                                Int16 devPercentage = gStick.DeflectionPercentage;
                                GamepadButton gpButton = gStick.GamepadButtonDescription.Button;
                                if (devPercentage < 0)
                                {
                                    devPercentage = (Int16)Math.Abs(devPercentage);
                                    gpButton = gpButton.RevertStickAxis();
                                }

                                rMacro.Gamepad.Id = gStick.GamepadIndex + 1;
                                rMacro.Gamepad.ButtonId = (int)gpButton;
                                // Deflection is scaled from the full value 32767, so 50% gives
                                // 32767*50/100 = 16383. A negative percentage is first made
                                // positive and the stick axis is flipped, so -50% on one direction
                                // becomes 16383 on the opposite direction.
                                rMacro.Gamepad.Value = 32767 * devPercentage / 100; //stick deflections: default = 32767; in JSON file: percentage * (value / 100) =
                                rMacro.Gamepad.Absolute = true;
                                // Absolute is true unless the stick item is marked Relative.
                                if (gStick.Relative)
                                {
                                    rMacro.Gamepad.Absolute = false;
                                }

                                String sDescrition = XBUtils.GetGamepadButtonDescription(gpButton);
                                if (!String.IsNullOrEmpty(sDescrition))
                                {
                                    rMacro.Gamepad.Description = sDescrition;
                                }
                                mapping.Macros.Add(rMacro);
                            }
                        }

                        //Macro sticks compensation
                        if (activatorXbBinding.MacroSequence[mIndex].IsGamepadStickCompensation &&
                            activatorXbBinding.MacroSequence.MacroSequenceType == MacroSequenceType.Onetime && !saveVirtualStickCompensation)
                        {
                            // Compensation is written only for Onetime sequences, and each
                            // non-zero axis becomes its own entry.
                            var gStickComp = (MacroGamepadStickCompensation)activatorXbBinding.MacroSequence[mIndex];
                            if (gStickComp.LeftStickX != 0)
                            {
                                // Only non-zero axes produce entries. The X axes use the RIGHT
                                // direction and the Y axes use the UP direction as the reference
                                // button.
                                mapping.Macros.Add(CreateVirtualStickCompensation(gStickComp.GamepadIndex, GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, gStickComp.LeftStickX));
                            }

                            if (gStickComp.LeftStickY != 0)
                            {
                                mapping.Macros.Add(CreateVirtualStickCompensation(gStickComp.GamepadIndex, GamepadButton.BTN_LEFT_THUMBSTICK_UP, gStickComp.LeftStickY));
                            }

                            if (gStickComp.RightStickX != 0)
                            {
                                mapping.Macros.Add(CreateVirtualStickCompensation(gStickComp.GamepadIndex, GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, gStickComp.RightStickX));
                            }

                            if (gStickComp.RightStickY != 0)
                            {
                                mapping.Macros.Add(CreateVirtualStickCompensation(gStickComp.GamepadIndex, GamepadButton.BTN_RIGHT_THUMBSTICK_UP, gStickComp.RightStickY));
                            }

                            // Setting the flag makes any later compensation item in the same
                            // sequence skip this block, so only the first one is written.
                            saveVirtualStickCompensation = true;
                        }

                        //macro gamepad clicks
                        if (activatorXbBinding.MacroSequence[mIndex].IsGamepadBinding)
                        {
                            var gButton = (MacroGamepadBinding)activatorXbBinding.MacroSequence[mIndex];


                            var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                            // A gamepad click keeps the gamepad index from the macro item, shifted
                            // to the 1-based id, unlike direct mappings that use gamepad 1.
                            rMacro.Gamepad.Id = gButton.GamepadIndex + 1;
                            rMacro.Gamepad.ButtonId = (int)gButton.GamepadButtonDescription.Button;

                            String sDescrition = XBUtils.GetGamepadButtonDescription(gButton.GamepadButtonDescription.Button);
                            if (!String.IsNullOrEmpty(sDescrition))
                            {
                                rMacro.Gamepad.Description = sDescrition;
                            }

                            //action: up/down
                            if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                            {
                                // Action is left out for HoldUntilRelease sequences. Any
                                // MacroKeyType other than Down, SingleDown or Up also leaves it
                                // unset.
                                if (gButton.MacroKeyType == MacroKeyType.Down) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Down; }
                                else if (gButton.MacroKeyType == MacroKeyType.SingleDown) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.SingleDown; }
                                else if (gButton.MacroKeyType == MacroKeyType.Up) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Up; }
                            }


                            //trigger is on! 
                            if (gButton.GamepadButtonDescription.Button.IsAnyTriggerPress() && gButton.DeflectionPercentage >= 0) //by the way, is any possible triggers in reWASD < 0? no
                            {
                                short devPercentage = gButton.DeflectionPercentage;

                                if (devPercentage != 100) //if not default hold-release (even if holdrelease set)
                                {
                                    // Trigger value is scaled from 32768, so 40% gives 13107. At
                                    // exactly 100% no Value or Absolute is written, which leaves
                                    // the default press.
                                    rMacro.Gamepad.Value = 32768 * devPercentage / 100; //trigger's value: default = 32768; in JSON file: percentage * (value / 100) =
                                    rMacro.Gamepad.Absolute = true;
                                }
                            }

                            // The click entry is added even when no Value was set, for example a
                            // plain button or a trigger at 100%.
                            mapping.Macros.Add(rMacro);
                        }

                        //macro key bindings
                        if (activatorXbBinding.MacroSequence[mIndex].IsKeyBinding)
                        {
                            var kb = (MacroKeyBinding)activatorXbBinding.MacroSequence[mIndex];
                            // An invalid key scan code in a macro item adds nothing and does not
                            // stop the loop.
                            if (KeyScanCodeV2.IsValid(kb.KeyScanCode))
                            {
                                byte keyScanCode = (byte)KeyScanCodeV2.GetIndex(kb.KeyScanCode);


                                // Inside a macro, NoInheritance on a base layer returns at once.
                                // The mapping built so far is then discarded and nothing is added
                                // to Maplist.
                                if (kb.KeyScanCode == KeyScanCodeV2.NoInheritance)
                                {
                                    //Shift no inheritance mapping
                                    if (cs == null) return;
                                    if (cs.UnheritableMasks == null) cs.UnheritableMasks = new List<long>();
                                    cs.UnheritableMasks.Add((long)maskId);
                                }
                                else
                                {
                                    //Gamepad button
                                    if (kb.KeyScanCode.IsGamepad)
                                    {
										// This mirrors the direct gamepad mapping above, and
										// additionally writes the item's up or down action.
										var gamepadButtonMapping = KeyScanCodeV2.FindGamepadButtonByKeyScanCode(kb.KeyScanCode);
                                        if (gamepadButtonMapping != GamepadButton.BTN_EMPTY && GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButtonMapping) != null)
                                        {
                                            var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                            if (rMacro.Gamepad == null) rMacro.Gamepad = new reWASDConfigJSON_3_0.Gamepad();
                                            // Unlike gamepad clicks, a key item that resolves to a
                                            // gamepad button targets gamepad 1.
                                            rMacro.Gamepad.Id = 1;
                                            rMacro.Gamepad.ButtonId = (int)gamepadButtonMapping;
                                            if (gamepadButtonMapping.IsAnyStickDirection())
                                            {
                                                rMacro.Gamepad.Value = 32767;
                                                rMacro.Gamepad.Absolute = true;
                                            }

                                            if (gamepadButtonMapping.IsTouchpadSwipeOrZoom())
                                            {
                                                rMacro.Gamepad.Value = 25;
                                            }

                                            String gpBtnDescription = XBUtils.GetGamepadButtonDescription(gamepadButtonMapping);
                                            if (!String.IsNullOrEmpty(gpBtnDescription))
                                            {
                                                rMacro.Gamepad.Description = gpBtnDescription;
                                            }

                                            //action: up/down
                                            if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                                            {
                                                if (kb.MacroKeyType == MacroKeyType.Down) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Down; }
                                                else if (kb.MacroKeyType == MacroKeyType.SingleDown) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.SingleDown; }
                                                else if (kb.MacroKeyType == MacroKeyType.Up) { rMacro.Gamepad.Action = reWASDConfigJSON_3_0.Action.Up; }
                                            }

                                            mapping.Macros.Add(rMacro);

                                        }
                                    }

                                    //Keyboard's keys and mouse's buttons
                                    if (kb.KeyScanCode.IsKeyboard || kb.KeyScanCode.IsMouse)
                                    {
                                        var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                                        if (kb.KeyScanCode.IsKeyboard)
                                        {
                                            if (rMacro.Keyboard == null) rMacro.Keyboard = new reWASDConfigJSON_3_0.MacroKeyboard();
                                            // As in the direct mapping, the keyboard ButtonId is
                                            // the table index and the description comes from the
                                            // same table row.
                                            rMacro.Keyboard.ButtonId = keyScanCode;
                                            rMacro.Keyboard.Description = KeyScanCodeV2.SCAN_CODE_TABLE[keyScanCode].Description;
                                            // Keyboard actions follow the same rule as gamepad
                                            // actions: none is written for HoldUntilRelease
                                            // sequences.
                                            if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                                            {
                                                if (kb.MacroKeyType == MacroKeyType.Down) { rMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.Down; }
                                                else if (kb.MacroKeyType == MacroKeyType.SingleDown) { rMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.SingleDown; }
                                                else if (kb.MacroKeyType == MacroKeyType.Up) { rMacro.Keyboard.Action = reWASDConfigJSON_3_0.Action.Up; }
                                            }
                                        }

                                        if (kb.KeyScanCode.IsMouse)
                                        {
                                            if (rMacro.Mouse == null) rMacro.Mouse = new reWASDConfigJSON_3_0.MacroMouse();

                                            //digital and dpad & touch area
                                            if (kb.KeyScanCode.IsMouseDigital)
                                            {
                                                // Uses the same index arithmetic as the direct mouse
                                                // mapping. For example, index 249 gives button 2.
                                                rMacro.Mouse.ButtonId = keyScanCode - 248 + 1;
                                                if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                                                {
                                                    if (kb.MacroKeyType == MacroKeyType.Down) { rMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.Down; }
                                                    else if (kb.MacroKeyType == MacroKeyType.SingleDown) { rMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.SingleDown; }
                                                    else if (kb.MacroKeyType == MacroKeyType.Up) { rMacro.Mouse.Action = reWASDConfigJSON_3_0.Action.Up; }
                                                }
                                            }

                                            //direction
                                            reWASDConfigJSON_3_0.Direction direction;
                                            // Only digital mouse buttons get an Action. Direction
                                            // and wheel entries carry none.
                                            if (kb.KeyScanCode.IsMouseDirection && GetMouseDirection(kb.KeyScanCode.Description, out direction))
                                                rMacro.Mouse.Direction = direction;

                                            //wheel
                                            if (kb.KeyScanCode.IsMouseWheel && GetMouseWheelDirection(kb.KeyScanCode.Description, out direction))
                                                rMacro.Mouse.Wheel = direction;
                                        }
                                        mapping.Macros.Add(rMacro);
                                    }
                                }
                            }
                        }

                        //macro pauses
                        if (activatorXbBinding.MacroSequence[mIndex].IsPause)
                        {
                            // The Pause object is built before the duration check, so a
                            // zero-duration pause adds nothing.
                            var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rMacro.Pause == null) rMacro.Pause = new reWASDConfigJSON_3_0.Pause();
                            var p = (MacroPause)activatorXbBinding.MacroSequence[mIndex];
                            if (p.Duration > 0)
                            {
                                UInt32 duration = p.Duration;
                                rMacro.Pause.Value = duration;
                                // The check looks at the source sequence and at the macros list.
                                // A pause is merged only when the entry added last is a Pause;
                                // otherwise it is added as a new entry.
                                if (mIndex > 0 && activatorXbBinding.MacroSequence[mIndex - 1].IsPause &&
                                    mapping.Macros.Count > 0 && mapping.Macros[mapping.Macros.Count - 1].Pause != null)
                                {
                                    // Consecutive pause entries are merged into the last macro
                                    // entry rather than added, so pauses of 100 and 50 in a row
                                    // are written as one pause of 150.
                                    var prevPause = mapping.Macros[mapping.Macros.Count - 1].Pause;
                                    if (prevPause != null)
                                    {
                                        // The previous Value is converted back to UInt32 before
                                        // the new duration is added. The sum is stored back in the
                                        // same entry.
                                        UInt32 prevPauseValue = Convert.ToUInt32(prevPause.Value);
                                        prevPauseValue += duration;
                                        prevPause.Value = prevPauseValue;
                                    }
                                }
                                else
                                {
                                    // A pause that follows a non-pause item, or that has no
                                    // preceding Pause entry, starts a new entry.
                                    mapping.Macros.Add(rMacro);
                                }
                            }
                        }

                        //zombie block. if mapping looks like : thingy with possible inheritance, onetime, etc -> break; these buttons are already exists
                        if (activatorXbBinding.MacroSequence[mIndex].IsBreak)
                        {
                            // note: we dont break the loop in a case of !IsRumble because a binding may contain a valid rumble [mIndex == 0 && activatorXbBinding.MacroSequence[0].IsRumble]
                            if (activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime && activatorXbBinding.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                                break;

                            // For Onetime and HoldUntilRelease sequences, the break is kept as a
                            // Break entry. For any other type the loop stops: later items are not
                            // written, but earlier ones stay.
                            var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rMacro.Break == null) rMacro.Break = new reWASDConfigJSON_3_0.Break();
                            mapping.Macros.Add(rMacro);
                        }

                        //Rumble
                        if (
                            (mIndex == 0 && !activatorXbBinding.IsRumble && activatorXbBinding.MacroSequence[0].IsRumble) 
                            || 
                            (mIndex > 0 && activatorXbBinding.MacroSequence[mIndex].IsRumble)
                            )
                        {
                            // A rumble as the first item is written only when the binding itself
                            // is not flagged IsRumble. Rumble items later in the sequence are
                            // always considered.
                            var rMacro = new reWASDConfigJSON_3_0.RewasdJso();
                            if (rMacro.Rumble == null) rMacro.Rumble = new reWASDConfigJSON_3_0.Rumble();
                            var rumble = (MacroRumble)activatorXbBinding.MacroSequence[mIndex];

                            // A rumble with zero duration adds no entry.
                            if (rumble.Duration > 0)
                            {

                                UInt32 duration = rumble.Duration;
                                // Rumble duration is capped at 2550, so 4000 is written as 2550.
                                // Amplitude parts outside 1..100 are left out of the entry.
                                if (duration > 2550) duration = 2550;
                                rMacro.Rumble.Duration = duration;

                                #region Rumble: Amplitude

                                // Each amplitude part creates its parent objects on demand, so a
                                // rumble with no valid parts has no Amplitude at all.
                                if (rumble.TriggerLeft > 0 && rumble.TriggerLeft <= 100)
                                {
                                    if (rMacro.Rumble.Amplitude == null) rMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                    if (rMacro.Rumble.Amplitude.Trigger == null) rMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                                    rMacro.Rumble.Amplitude.Trigger.Left = rumble.TriggerLeft;
                                }

                                if (rumble.TriggerRight > 0 && rumble.TriggerRight <= 100)
                                {
                                    if (rMacro.Rumble.Amplitude == null) rMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                    if (rMacro.Rumble.Amplitude.Trigger == null) rMacro.Rumble.Amplitude.Trigger = new reWASDConfigJSON_3_0.Trigger();
                                    rMacro.Rumble.Amplitude.Trigger.Right = rumble.TriggerRight;
                                }

                                // Motor amplitudes use the same 1..100 range as triggers. For
                                // example, MotorLeft 0 or 150 leaves Motor.Left unset.
                                if (rumble.MotorLeft > 0 && rumble.MotorLeft <= 100)
                                {
                                    if (rMacro.Rumble.Amplitude == null) rMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                    if (rMacro.Rumble.Amplitude.Motor == null) rMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                                    rMacro.Rumble.Amplitude.Motor.Left = rumble.MotorLeft;
                                }

                                if (rumble.MotorRight > 0 && rumble.MotorRight <= 100)
                                {
                                    if (rMacro.Rumble.Amplitude == null) rMacro.Rumble.Amplitude = new reWASDConfigJSON_3_0.Amplitude();
                                    if (rMacro.Rumble.Amplitude.Motor == null) rMacro.Rumble.Amplitude.Motor = new reWASDConfigJSON_3_0.Motor();
                                    rMacro.Rumble.Amplitude.Motor.Right = rumble.MotorRight;
                                }

                                #endregion

                                // The rumble entry is added once, after all four amplitude parts
                                // are checked.
                                mapping.Macros.Add(rMacro);
                            }
                        }
                    }
                }

                #endregion 
                
                // An empty macros list is nulled so that it is not serialized. The mapping is then
                // added only when it carries some content.
                if (mapping.Macros != null && mapping.Macros.Count == 0)
                    mapping.Macros = null;

                //stunter a bit - if not nulled macros || hardware || description
                if (mapping.Macros != null || mapping.Hardware != null || mapping.MouseRegion != null || !string.IsNullOrEmpty(mapping.Description)) 
                    Maplist?.Add(mapping);
            }
        }
    }
}
