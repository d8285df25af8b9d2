/*
 * Rebuilds one binding collection, either the main layout or a shift layer, from a parsed version
 * 2.1 config node. The method walks every gamepad button that has a description and sends it to a
 * button, stick or trigger reader. Those readers either fill in a full XBBinding or leave a raw
 * key byte in a small array, which is then turned into a single-key or macro activator. Rumble
 * settings from the config are added on top. Afterwards both sticks get their unmap, deadzone,
 * curve, mouse sensitivity and axis-swap settings. The boolean result tells the caller whether
 * anything differs from an untouched layout.
 */
using System;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils;

namespace XBEliteWPF.Infrastructure.XML {
    public partial class reWASDconfigWrapper_2_1 {
/// <summary>
/// Fills bindings in place and returns true if any button, stick or axis has a non-default mapping.
/// mainBinding is only passed on to ReadButtonHardwareRemap. shiftModificators is only looked up
/// when bindings is a shift collection. Every button found in GAMEPAD_BUTTON_DESCRIPTIONS gets
/// bindings[button] assigned before the loop moves on. This happens either in a config branch or in
/// the fallback block after it, so callers may index any described button afterwards.
/// </summary>
private bool ReadBaseGamepadBindingCollection(reWASDConfigXML_2_1.common currNode, KeyBindingsModel.BaseXBBindingCollection bindings, ShiftModificators.ShiftModificatorDictionary shiftModificators, bool mainBinding = true) {
    // Set to true when any non-default setting is found. A custom mouse sensitivity or rumble
    // alone does not set it.
    bool ret = false;

    // A shift collection must match its own modifier button, handled below. A main collection
    // never takes that branch.
    bool bIsShift = bindings.IsShiftCollection;

    // Shift1 is only a placeholder. It is replaced below for shift collections and not read for
    // main ones.
    reWASDCommon.Enums.ShiftModificatorNum shiftModificatorNumCurrent = reWASDCommon.Enums.ShiftModificatorNum.Shift1;

    if (bIsShift) {
        shiftModificatorNumCurrent = (bindings as KeyBindingsModel.ShiftXBBindingCollection).ShiftModificatorNum;
    }
    // Both sticks start on the global mouse sensitivity. The stick section near the end turns this
    // off only when the config holds a different value from 1 to 100.
    bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
    bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;

    // Enum.GetValues returns every declared GamepadButton, so each value is checked once. Values
    // with no description entry skip the whole body and get no binding.
    foreach (reWASDCommon.Infrastructure.Enums.GamepadButton button in Enum.GetValues(typeof(reWASDCommon.Infrastructure.Enums.GamepadButton))) {
        if (button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_EMPTY)
            continue;
        // Rumble values are reset for every button. ReadRumble fills them only when the config has
        // a rumble entry on the single activator, and just the first entry is used.
        bool rumble_isPresent = false;
			uint rumble_duration = 0;
			byte rumble_left_motor_speed = 0;
			byte rumble_right_motor_speed = 0;
			byte rumble_left_trigger_speed = 0;
			byte rumble_right_trigger_speed = 0;

        // Set to true whenever a branch creates the XBBinding itself. When it is still false after
        // the branches, the fallback block builds a binding from keysArray. That block also uses
        // this flag so that it never reads bindings[button] for a button that has no binding yet.
        bool aBoundActivatorConfigured = false;

        // These start empty and are passed unchanged into ConvertToMacroSequenceType. With turbo
        // empty, the sequence type stays Onetime.
        string turbo = "";
        string toggle = "";
        string repeatCount = "";
        string keyDelay = "";

        // Array.Find returns null when no description matches. In that case the button gets no
        // binding and cannot change ret.
        GamepadButtonDescription curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == button);
        if (curButtonDescription != null) {
            string description = "";

            // KEY_ISNT_MAPPED marks a button whose copying is disabled and which has no keys. It
            // is not zero, so keyChanged becomes this marker rather than 0, and the button skips
            // the empty macro it would otherwise get. The ret check below also excludes it.
            const int KEYS_COUNT = 4;
            const byte KEY_ISNT_MAPPED = 85;
            // Up to four key bytes. A zero means that slot is unused. Only slot 0 is set directly
            // here; ReadTriggerAnalogKeyBytes can fill the others.
            byte[] keysArray = new byte[KEYS_COUNT];

            // Starts as the button itself, meaning no hardware remap. Only the button, stick-click
            // and trigger readers replace it through ReadButtonHardwareRemap. Zone and direction
            // entries always keep the identity.
            GamepadButtonDescription curMapTo = curButtonDescription;

            // In a shift layer, the button that activates the shift is handled apart: only the
            // description of its single activator is copied. The rest of its config is ignored.
            if (bIsShift && shiftModificators[shiftModificatorNumCurrent].IsGamepad && Object.Equals(shiftModificators[shiftModificatorNumCurrent].GamepadButton, curButtonDescription.Button)) {
                // Config ids are the numeric enum value as a decimal string, so an enum value of 5
                // is looked up as "5". The null-conditional chain on the next line treats a
                // missing node as an empty description.
                reWASDConfigXML_2_1.button cfgbutton = currNode.button.Find(x => x.id == ((ushort)curButtonDescription.Button).ToString());
                // When the description is empty or missing, no binding is created here. The
                // fallback block then builds a default one, because keysArray is still all zeros.
                if (!String.IsNullOrEmpty(cfgbutton?.mapping.activators?.single?.description)) {
                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                    bindings[button].SingleActivator.Description = cfgbutton.mapping.activators?.single?.description;
                    aBoundActivatorConfigured = true;
                }
            }
            else {
                // Enum values 37 through 50 plus BUTTON_9 and BUTTON_10 are read from the stick
                // nodes. The checks inside pick the stick and part by exact button. A value in
                // this range that no check names reads nothing and falls through to the fallback
                // block.
                if ((int)(curButtonDescription.Button) >= 37 && (int)(curButtonDescription.Button) <= 50
                    || curButtonDescription.Button==reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9
                    || curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10) {
                    // BUTTON_9 is read from the button sub-node of the left stick and BUTTON_10
                    // from the right stick's. Both are treated like plain buttons, with a hardware
                    // remap and all activator kinds.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_9) {
                        // A missing stick node leaves this button on the fallback path, with zero
                        // keys and an empty single macro.
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            // The remap is read before the disable check. So even a button marked
                            // with KEY_ISNT_MAPPED keeps its remap target, and the ret test can
                            // see it through IsHardwareRemap.
                            curMapTo = ReadButtonHardwareRemap(curButtonDescription, sth.button, mainBinding);
                            description = sth.button.mapping.description;
                            // The marker applies only when copying is disabled and the key list
                            // exists and is empty. If the single activator or its key list is
                            // missing, the comparison is false and the else path builds a full
                            // binding.
                            if (sth.button.mapping.disable_copying && sth.button.mapping.activators?.single?.key?.Count == 0) {
                                keysArray[0] = KEY_ISNT_MAPPED;
                            }
                            else {
                                // The binding must exist before the two readers, since they fill
                                // activators on bindings[button]. The single activator is read
                                // first, then the remaining activators, with an empty description.
                                bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                aBoundActivatorConfigured = true;
                                ReadButtonSingleActivator(ref bindings, sth.button, button, curButtonDescription, curMapTo, description);
                                ReadButtonOtherActivators(ref bindings, sth.button, button, curButtonDescription, "");
                            }
                            // Rumble is read whichever path ran above. If the marker path ran, the
                            // rumble applies to the fallback binding made later.
                            if (sth.button.mapping.activators?.single?.rumble?.Count>0) {
                                ReadRumble(sth.button.mapping.activators.single.rumble[0], ref rumble_isPresent, ref rumble_duration, ref rumble_left_motor_speed, ref rumble_right_motor_speed, ref rumble_left_trigger_speed, ref rumble_right_trigger_speed);
                            }
                        }
                    }
                    // Mirrors the BUTTON_9 case above, using the right stick node.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_10) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            curMapTo = ReadButtonHardwareRemap(curButtonDescription, sth.button, mainBinding);
                            description = sth.button.mapping.description;
                            if (sth.button.mapping.disable_copying && sth.button.mapping.activators?.single?.key?.Count == 0) {
                                keysArray[0] = KEY_ISNT_MAPPED;
                            }
                            else {
                                bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                aBoundActivatorConfigured = true;
                                ReadButtonSingleActivator(ref bindings, sth.button, button, curButtonDescription, curMapTo, description);
                                ReadButtonOtherActivators(ref bindings, sth.button, button, curButtonDescription, "");
                            }
                            if (sth.button.mapping.activators?.single?.rumble?.Count > 0) {
                                ReadRumble(sth.button.mapping.activators.single.rumble[0], ref rumble_isPresent, ref rumble_duration, ref rumble_left_motor_speed, ref rumble_right_motor_speed, ref rumble_left_trigger_speed, ref rumble_right_trigger_speed);
                            }
                        }
                    }
                    // Zone entries (low, med, high) only have a single activator through
                    // ReadZoneSingleActivator. No hardware remap is read, so curMapTo stays the
                    // button itself.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_LOW) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            // GetStickZone returns null for a zone not in the config, and then the
                            // button falls to the fallback block.
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.low, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                // Same disable rule as for buttons: copying disabled with an empty
                                // key list gives the marker, and a missing list builds the
                                // binding.
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    // Zone bindings get only the single activator. Other activator
                                    // kinds for zones are not read here.
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_MED) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.med, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_HIGH) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.high, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_LOW) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.low, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_MED) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.med, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetStickZone(sth, reWASDConfigXML_2_1.zoneName.high, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    // Direction entries (up, down, left, right) reuse ReadZoneSingleActivator,
                    // since a direction's mapping is read the same way as a zone's.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_UP) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            // Each direction button looks up only its own direction, so four
                            // buttons per stick read four separate direction nodes.
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.up, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_DOWN) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.down, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_LEFT) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.left, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.right, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {                                    
                                    bindings[button]=new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_UP) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.up, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.down, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.left, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT) {
                        reWASDConfigXML_2_1.stick sth = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.direction dir = GetStickDirection(sth, reWASDConfigXML_2_1.directionName.right, false);
                            if (dir != null) {
                                description = dir.mapping.description;
                                if (dir.mapping.disable_copying && dir.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, dir.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                }
                else if ((int)(curButtonDescription.Button) >= 51 && (int)(curButtonDescription.Button) <= 58) {
                    // Full trigger buttons (left and right) read analog keys first. A binding with
                    // activators is built only when the analog mapping has no keys.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (sth != null) {
                            // The remap is read from the trigger's button sub-node before the
                            // analog check, so an analog-key trigger can still report a hardware
                            // remap.
                            curMapTo = ReadButtonHardwareRemap(curButtonDescription, sth.button, mainBinding);
                            // Analog keys go straight into keysArray, and no binding is created
                            // here. For example, two analog keys fill slots 0 and 1, and the
                            // fallback block then turns them into a two-key macro. The analog
                            // mapping's key list is read through .Count without a null check.
                            if(sth.analog.mapping.key.Count > 0) {
                                ReadTriggerAnalogKeyBytes(ref keysArray, sth.analog.mapping.key);
                                description = sth.analog.mapping.description;
                            }
                            else {
                                // Without analog keys, the trigger's button sub-node is read like
                                // a normal button.
                                description = sth.button.mapping.description;
                                if(sth.button.mapping.disable_copying && sth.button.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadButtonSingleActivator(ref bindings, sth.button, button, curButtonDescription, curMapTo, description);
                                    ReadButtonOtherActivators(ref bindings, sth.button, button, curButtonDescription, "");
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (sth != null) {
                            curMapTo = ReadButtonHardwareRemap(curButtonDescription, sth.button, mainBinding);
                            if(sth.analog.mapping.key.Count > 0) {
                                ReadTriggerAnalogKeyBytes(ref keysArray, sth.analog.mapping.key);
                                description = sth.analog.mapping.description;
                            }
                            else {
                                description = sth.button.mapping.description;
                                if(sth.button.mapping.disable_copying && sth.button.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadButtonSingleActivator(ref bindings, sth.button, button, curButtonDescription, curMapTo, description);
                                    ReadButtonOtherActivators(ref bindings, sth.button, button, curButtonDescription, "");
                                }
                            }
                        }
                    }
                    // Trigger zones work like stick zones: single activator only, no hardware
                    // remap.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_LOW) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.low, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_MED) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.med, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_LEFT_TRIGGER_HIGH) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.high, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if(zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_LOW) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.low, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if (zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_MED) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.med, false);
                            if (zon != null) {
                                description = zon.mapping.description;
                                if(zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                    if(curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BTN_RIGHT_TRIGGER_HIGH) {
                        reWASDConfigXML_2_1.trigger sth = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if(sth != null) {
                            reWASDConfigXML_2_1.zone zon = GetTriggerZone(sth, reWASDConfigXML_2_1.zoneName.high, false);
                            if(zon != null) {
                                description = zon.mapping.description;
                                if(zon.mapping.disable_copying && zon.mapping.activators?.single?.key?.Count == 0) {
                                    keysArray[0] = KEY_ISNT_MAPPED;
                                }
                                else {
                                    bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                                    aBoundActivatorConfigured = true;
                                    ReadZoneSingleActivator(ref bindings, zon.mapping, button, curButtonDescription, curMapTo, description);
                                }
                            }
                        }
                    }
                }
                else {// buttons
                    // BUTTON_12 is read from the config node with id "63" when that node exists.
                    // Otherwise it drops to the generic lookup by its own enum value in the next
                    // branch.
                    if (curButtonDescription.Button == reWASDCommon.Infrastructure.Enums.GamepadButton.BUTTON_12 && currNode.button.Exists(x => x.id == ((ushort)63).ToString())) {
                        // Find cannot return null here, because Exists has already matched the
                        // same id.
                        reWASDConfigXML_2_1.button cfgbutton = currNode.button.Find(x => x.id == ((ushort)63).ToString());
                        if(cfgbutton.mapping.activators?.single?.rumble?.Count > 0) {
                            ReadRumble(cfgbutton.mapping.activators.single.rumble[0], ref rumble_isPresent, ref rumble_duration, ref rumble_left_motor_speed, ref rumble_right_motor_speed, ref rumble_left_trigger_speed, ref rumble_right_trigger_speed);
                        }
                        // The order for plain buttons is rumble, then remap, then description,
                        // then either the marker or a full binding.
                        curMapTo = ReadButtonHardwareRemap(curButtonDescription, cfgbutton, mainBinding);
                        description = cfgbutton.mapping.description;
                        if(cfgbutton.mapping.disable_copying && cfgbutton.mapping.activators?.single?.key?.Count == 0) {
                            keysArray[0] = KEY_ISNT_MAPPED;
                        }
                        else {
                            bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                            aBoundActivatorConfigured = true;
                            ReadButtonSingleActivator(ref bindings, cfgbutton, button, curButtonDescription, curMapTo, description);
                            ReadButtonOtherActivators(ref bindings, cfgbutton, button, curButtonDescription, "");
                        }
                    }
                    else if(currNode.button.Exists(x => x.id == ((ushort)curButtonDescription.Button).ToString())) {
                        // A button with no config node reads nothing, so the fallback block gives
                        // it an empty single macro.
                        reWASDConfigXML_2_1.button cfgbutton = currNode.button.Find(x => x.id == ((ushort)curButtonDescription.Button).ToString());
                        if(cfgbutton.mapping.activators?.single?.rumble?.Count > 0) {
                            ReadRumble(cfgbutton.mapping.activators.single.rumble[0], ref rumble_isPresent, ref rumble_duration, ref rumble_left_motor_speed, ref rumble_right_motor_speed, ref rumble_left_trigger_speed, ref rumble_right_trigger_speed);
                        }
                        curMapTo = ReadButtonHardwareRemap(curButtonDescription, cfgbutton, mainBinding);
                        description = cfgbutton.mapping.description;
                        // Same disable rule as the stick branches. A missing single activator or
                        // key list leads to a full binding.
                        if(cfgbutton.mapping.disable_copying && cfgbutton.mapping.activators?.single?.key?.Count == 0) {
                            keysArray[0] = KEY_ISNT_MAPPED;
                        }
                        else {
                            bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                            aBoundActivatorConfigured = true;
                            ReadButtonSingleActivator(ref bindings, cfgbutton, button, curButtonDescription, curMapTo, description);
                            ReadButtonOtherActivators(ref bindings, cfgbutton, button, curButtonDescription, "");
                        }
                    }
                }
            }
            // && binds tighter than ||, so ret is set by any of: a real key byte in slot 0
            // (neither 0 nor the marker), a hardware remap, or a configured binding with a virtual
            // mapping. Because the flag is tested first, bindings[button] is read only when a
            // branch has already created it.
            if(keysArray[0] != 0 && keysArray[0] != KEY_ISNT_MAPPED || IsHardwareRemap(curButtonDescription, curMapTo) || (aBoundActivatorConfigured&& bindings[button].IsAnyActivatorVirtualMappingPresent)) {
                ret = true;
            }
            
            // Runs only when no branch built the binding: nothing was configured, copying was
            // disabled with no keys, or a trigger gave analog keys. The binding is made from
            // keysArray and description.
            if (!aBoundActivatorConfigured) {
                KeyBindingsModel.MacroBinding.MacroSequence macroSeq = null;
                bool turboFlag = false;
                bool toggleFlag = false;                

                int macroRepeatCount = 1;
                int macroRepeatInterval = 0;
                int macroKeyDelay = 0;

                // A single key in slot 0 becomes a direct key mapping with no macro. Two or more
                // keys reset keyChanged to 0 so that a macro carries them. For example, {12, 0, 0,
                // 0} maps key index 12 directly, while {12, 14, 0, 0} builds a macro with both
                // keys.
                byte keyChanged = keysArray[0];
                if(keysArray[1] != 0) {
                    keyChanged = 0;
                }

                // keyChanged is 0 either for several keys or for an all-zero array. In the second
                // case the loop below adds nothing, so an unconfigured button gets an empty
                // Onetime macro.
                if(keyChanged == 0) {
                    // Onetime is kept unless turbo is non-empty. Only then does
                    // ConvertToMacroSequenceType choose the type and fill the flags, repeat count,
                    // interval and delay through ref.
                    reWASDCommon.Infrastructure.Enums.MacroSequenceType seqType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
                    if(turbo != "") {
                        seqType = ConvertToMacroSequenceType(turbo, toggle, repeatCount, keyDelay, ref turboFlag, ref toggleFlag, ref macroRepeatCount, ref macroRepeatInterval, ref macroKeyDelay);
                    }
                    // The sequence belongs to this button's single activator.
                    macroSeq = new KeyBindingsModel.MacroBinding.MacroSequence(button, seqType, reWASDCommon.Enums.ActivatorType.Single);
                    // Each non-zero slot adds a key-down entry in array order. Zero slots are
                    // skipped wherever they are, so {5, 0, 7, 0} adds 5 then 7.
                    for(int k = 0; k < KEYS_COUNT; k++) {
                        if(keysArray[k] != 0) {
                            macroSeq.Add(new KeyBindingsModel.MacroBinding.MacroKeyBinding(keysArray[k], reWASDCommon.Infrastructure.Enums.MacroKeyType.Down));
                        }
                    }
                    // With the defaults above, the repeat count is 1 and the interval is 0.
                    macroSeq.RepeatCount = macroRepeatCount;
                    // The config interval is multiplied by 10, so a value of 5 becomes 50.
                    macroSeq.RepeatInterval = 10 * macroRepeatInterval;
                    // The key delay is applied only when a keyDelay string was given and the
                    // parsed value is at most 50. For example, 30 becomes 300, while 60 leaves the
                    // sequence's own default in place.
                    if(!String.IsNullOrEmpty(keyDelay) && macroKeyDelay <= 50) {
                        macroSeq.KeyDelaySilentChange = 10 * macroKeyDelay;
                    }
                }

                // Any earlier binding for this button is replaced. macroSeq stays null on the
                // single-key path.
                bindings[button] = new KeyBindingsModel.XB.XBBinding(bindings, curButtonDescription, curMapTo);
                // keyChanged is passed as a scan-code index. A value of 0 is passed when a macro
                // is used or nothing is mapped, and the marker value is passed for a disabled
                // button.
                bindings[button].ActivatorXBBindingDictionary[reWASDCommon.Enums.ActivatorType.Single] = new ActivatorXB.ActivatorXBBinding(curButtonDescription.Button, reWASDCommon.Enums.ActivatorType.Single, macroSeq, reWASDMapping.KeyScanCodes.KeyScanCodeV2.GetKeyScanCodeByIndex(keyChanged), description);
                // The turbo and toggle flags stay false unless ConvertToMacroSequenceType set
                // them.
                bindings[button].SingleActivator.SetIsTurboLocal(turboFlag);
                bindings[button].SingleActivator.SetIsToggleLocal(toggleFlag);

                // The same flags are also stored in the compiler-facing fields, so both copies
                // match when this method builds the binding.
                bindings[button].SingleActivator.turboFlagForCompiler = turboFlag;
                bindings[button].SingleActivator.toggleFlagForCompiler = toggleFlag;
            }
            // bindings[button] always exists at this point, either from a branch or from the
            // fallback block above.
            if (rumble_isPresent) {
                    // Each motor or trigger counts as active only when its speed is 1 to 100. A
                    // speed of 0, or any byte above 100, leaves that channel off, but the raw
                    // speeds are still stored below.
                    bindings[button].SingleActivator.SetIsRumbleLocal((rumble_left_motor_speed > 0 && rumble_left_motor_speed <=100) , (rumble_right_motor_speed > 0 && rumble_right_motor_speed <= 100) 
                        , (rumble_left_trigger_speed > 0 && rumble_left_trigger_speed <= 100) , (rumble_right_trigger_speed > 0 && rumble_right_trigger_speed <= 100));
                    // The config duration is multiplied by 10, so a value of 25 is stored as 250.
                    bindings[button].SingleActivator.RumbleDuration = (UInt16)(rumble_duration * 10);
                    bindings[button].SingleActivator.RumbleLeftMotorSpeed = rumble_left_motor_speed;
                    bindings[button].SingleActivator.RumbleRightMotorSpeed = rumble_right_motor_speed;
                    bindings[button].SingleActivator.RumbleLeftTriggerSpeed = rumble_left_trigger_speed;
                    bindings[button].SingleActivator.RumbleRightTriggerSpeed = rumble_right_trigger_speed;
            }
        }
    }
    // After all buttons are read, stick-wide settings follow. The left stick node is kept so that
    // the axis remap section at the end can reuse it.
    reWASDConfigXML_2_1.stick leftStickCfg=GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
    if(leftStickCfg!=null) {
        // The axes are fetched with true here, while the remap section uses false for the same
        // axes.
        reWASDConfigXML_2_1.stickAxis xCfg = GetStickAxis(leftStickCfg, reWASDConfigXML_2_1.axisName.x, true);
        reWASDConfigXML_2_1.stickAxis yCfg = GetStickAxis(leftStickCfg, reWASDConfigXML_2_1.axisName.y, true);
        // Both axes must carry the hardware id "unmap" for the whole stick to be unmapped. One
        // unmapped axis alone does not trigger this.
        if (xCfg != null && yCfg != null && xCfg.mapping.hardware.id == "unmap" && yCfg.mapping.hardware.id == "unmap") {
            bindings.LeftStickDirectionalGroup.Unmap();
            ret = true;
        }
        // The first horizontal point acts as a hardware deadzone when it has travel but an output
        // of 0. For example, travel 12 with new value 0 sets XLow to 12 and marks the deadzone.
        // Any non-zero output leaves these fields as they were.
        XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(leftStickCfg));
        if (sensitivity.HorizontalPoint[0].TravelDistance != 0 && sensitivity.HorizontalPoint[0].NewValue == 0) {
            bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(sensitivity.HorizontalPoint[0].TravelDistance);
            bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
            ret = true;
        }        
        // The curve is fetched again and passed by ref to the custom-curve check. A curve that
        // differs from the default sets ret, even though the sensitivity object is stored
        // regardless.
        BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION _CURVE = GetStickDeflection(leftStickCfg);
        if(XBUtilModel.XBUtils.IsStickCurveDeflectionCustom(ref _CURVE)) {
            ret = true;
        }
        // The wrapped curve is always stored, whether default or custom.
        bindings.LeftStickDirectionalGroup.Sensitivity = sensitivity;
        // An empty or missing value keeps the global sensitivity chosen at the start.
        // Convert.ToUInt16 throws on text that is not a number from 0 to 65535.
        if(!String.IsNullOrEmpty(leftStickCfg.mouse_sensitivity.value)) {
            var temp_mouse_sensitivity = Convert.ToUInt16(leftStickCfg.mouse_sensitivity.value);
            // Only a value from 1 to 100 that differs from the global one becomes local. For
            // example, "40" with a global value of 50 sets 40 and turns the global flag off, while
            // "0" or "50" changes nothing. This never sets ret.
            if (temp_mouse_sensitivity != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && temp_mouse_sensitivity>0 && temp_mouse_sensitivity <= 100) {
                bindings.LeftStickDirectionalGroup.MouseSensitivity = temp_mouse_sensitivity;
                bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
            }
        }
    }
    else {
        // With no stick node, the stick gets a blank deflection set to the default curve, so
        // Sensitivity is never left empty.
        BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION templ_deflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
        XBUtilModel.XBUtils.SetStickCurveDeflectionDefault(ref templ_deflection);
        XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(templ_deflection);
        bindings.LeftStickDirectionalGroup.Sensitivity = sensitivity;
    }
    // The right stick follows the same unmap, deadzone, curve and sensitivity rules as the left.
    reWASDConfigXML_2_1.stick rightStickCfg=GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
    if(rightStickCfg!=null) {
        reWASDConfigXML_2_1.stickAxis xCfg = GetStickAxis(rightStickCfg, reWASDConfigXML_2_1.axisName.x, true);
        reWASDConfigXML_2_1.stickAxis yCfg = GetStickAxis(rightStickCfg, reWASDConfigXML_2_1.axisName.y, true);
        if (xCfg != null && yCfg != null && xCfg.mapping.hardware.id == "unmap" && yCfg.mapping.hardware.id == "unmap") {
            bindings.RightStickDirectionalGroup.Unmap();
            ret = true;
        }
        XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(rightStickCfg));
        if (sensitivity.HorizontalPoint[0].TravelDistance != 0 && sensitivity.HorizontalPoint[0].NewValue == 0) {
            bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(sensitivity.HorizontalPoint[0].TravelDistance);
            bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
            ret = true;
        }
        BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION _CURVE = GetStickDeflection(rightStickCfg);
        if(XBUtilModel.XBUtils.IsStickCurveDeflectionCustom(ref _CURVE)) {
            ret = true;
        }
        bindings.RightStickDirectionalGroup.Sensitivity = sensitivity;
        if(!String.IsNullOrEmpty(rightStickCfg.mouse_sensitivity.value)) {
            var temp_mouse_sensitivity = Convert.ToUInt16(rightStickCfg.mouse_sensitivity.value);
            if (temp_mouse_sensitivity != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && temp_mouse_sensitivity > 0 && temp_mouse_sensitivity <= 100) {
                bindings.RightStickDirectionalGroup.MouseSensitivity = temp_mouse_sensitivity;
                bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
            }
        }
    }
    else {
        BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION templ_deflection = BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
        XBUtilModel.XBUtils.SetStickCurveDeflectionDefault(ref templ_deflection);
        XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(templ_deflection);
        bindings.RightStickDirectionalGroup.Sensitivity = sensitivity;
    }

    // Axis remapping is read from the same node, with GetStickAxis passed false. Each hardware id
    // that matches redirects a pair of opposite directions, and each match sets ret.
    if(leftStickCfg != null) {
        // The Y axis controls up and down. A plain left_y id matches none of the checks below and
        // leaves both directions on themselves.
        reWASDConfigXML_2_1.stickAxis up = GetStickAxis(leftStickCfg, reWASDConfigXML_2_1.axisName.y, false);
        if(up != null) {
            // An inverted Y swaps the targets: up goes to the left stick's down and down goes to
            // its up.
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_y)) {
                bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                ret = true;
            }
            // Taking the right stick's Y axis sends left-stick up and down to right-stick up and
            // down.
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_y)) {
                bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                ret = true;
            }
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_y)) {
                bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                ret = true;
            }
        }
        // The X axis controls left and right with the same three checks: invert own, take the
        // other stick, or take the other stick inverted.
        reWASDConfigXML_2_1.stickAxis left = GetStickAxis(leftStickCfg, reWASDConfigXML_2_1.axisName.x, false);
        if(left != null) {
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_x)) {
                bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                ret = true;
            }
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_x)) {
                bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                ret = true;
            }
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_x)) {
                bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                ret = true;
            }
        }
    }

    // The right stick mirrors the left: its own axis may be inverted, or taken from the left stick
    // plainly or inverted.
    if(rightStickCfg != null) {
        reWASDConfigXML_2_1.stickAxis up = GetStickAxis(rightStickCfg, reWASDConfigXML_2_1.axisName.y, false);
        if(up != null) {
            // An inverted right Y swaps the right stick's up and down targets.
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_y)) {
                bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                ret = true;
            }
            // Taking the left stick's Y axis sends right-stick up and down to left-stick up and
            // down.
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_y)) {
                bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                ret = true;
            }
            if(up.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_y)) {
                bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                ret = true;
            }
        }
        reWASDConfigXML_2_1.stickAxis left = GetStickAxis(rightStickCfg, reWASDConfigXML_2_1.axisName.x, false);
        if(left != null) {
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_x)) {
                bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                ret = true;
            }
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_x)) {
                bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                ret = true;
            }
            if(left.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_x)) {
                bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                ret = true;
            }
        }
    }
    // True if any button, stick or axis setting above was non-default. The bindings themselves are
    // filled in whether this is true or false.
    return ret;
}
    }
}
