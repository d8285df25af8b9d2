/*
 * Reads one common node of a 2.1 profile into a binding collection and reports whether the node
 * holds anything of its own. The button loop takes each GamepadButton value, finds where its
 * mapping lives in the XML, and builds an XBBinding through the ReadButton, ReadZone and
 * ReadRumble helpers. The XML source is a stick button, a stick zone or direction, a trigger, a
 * trigger zone or a plain button node. Buttons that get no virtual binding receive a fallback
 * binding built from the collected key bytes. After the loop, per-stick unmap, deadzone, curve and
 * mouse sensitivity are read, then axis remaps for both sticks. Per-button locals start fresh on
 * each iteration, while hasLocalBindings gathers results across the whole call.
 */
using BelsaZo;
using reWASDCommon.Enums;
using System;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// currNode is the common node being read, and bindings is filled in place.
        /// shiftModificators is consulted only when bindings is a shift collection, to find that
        /// layer's own modifier. mainBinding is passed unchanged to every ReadButtonHardwareRemap
        /// call. Each button that passes the skips at the top of the loop gets a newly built
        /// XBBinding that replaces the entry bindings held for it. The one exception is the shift
        /// layer's own modifier button, which gets a binding only when it has a description.
        /// Returns false when nothing local was found.
        /// </summary>
        private bool ReadBaseGamepadBindingCollection(reWASDConfigXML_2_1.common currNode, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators, bool mainBinding = true)
        {
            // Nothing in the method sets this back to false. One local button, deadzone, curve,
            // unmap or axis remap is enough to make the whole call return true.
            bool hasLocalBindings = false;
            // The flag is read once, so the cast below and the modifier test inside the loop both
            // rely on the same answer.
            bool isShiftCollection = bindings.IsShiftCollection;
            ShiftModificatorNum shiftModificatorNum = ShiftModificatorNum.Shift1;
            // The collection's number is one higher than the ShiftModificatorNum value that
            // indexes shiftModificators. For example, a shift collection numbered 2 looks up the
            // entry for enum value 1.
            if (isShiftCollection)
            {
                // The cast is valid only because IsShiftCollection is checked first. Non-shift
                // collections keep Shift1 only as a placeholder, and it is read only when
                // isShiftCollection is true.
                shiftModificatorNum = (ShiftModificatorNum)(((ShiftXBBindingCollection)bindings).ShiftModificatorNum - 1);
            }
            // Both sticks start on the global mouse sensitivity. The stick passes below clear this
            // flag only when the profile gives its own value.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            // Enum.GetValues returns the values in ascending numeric order, so the buttons are
            // read in that order. Each iteration writes at most the entry for its own button.
            // Besides that entry, an iteration touches only hasLocalBindings, which it can set but
            // never clears.
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))
            {
                // BTN_EMPTY is never looked up in the profile and never gets an entry in bindings
                // from this method.
                if (button == GamepadButton.BTN_EMPTY)
                {
                    continue;
                }
                // The rumble values restart at zero for every button. Only ReadRumble writes them,
                // and they are applied only after the binding exists, and only when isRumble has
                // become true. Zone, direction and trigger branches never call ReadRumble, so
                // those buttons never get rumble settings here.
                bool isRumble = false;
                uint rumbleDuration = 0u;
                byte leftTrigger = 0;
                byte rightTrigger = 0;
                byte leftMotor = 0;
                byte rightMotor = 0;
                // This flag records whether a branch built an XBBinding from the profile's
                // activators. It decides two things later: whether the local-binding test inspects
                // that binding's activators, and whether the fallback binding is built.
                bool isVirtualMappingPresent = false;
                // These four strings are handed to ConvertToMacroSequenceType in the fallback.
                // That call happens only when turbo is not empty.
                string turbo = "";
                string toggle = "";
                string delayBetweenCycle = "";
                string delayHold = "";
                // Enum members that have no entry in the description table are skipped entirely
                // and get no binding.
                GamepadButtonDescription curButtonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, (GamepadButtonDescription item) => item.Button == button);
                if (curButtonDescription == null)
                {
                    continue;
                }
                // The description is copied from whichever mapping node a branch reads. It goes to
                // the activator readers and to the fallback ActivatorXBBinding, and stays empty
                // when no branch finds a node for this button.
                string buttonDescription = "";
                // mods holds up to four key bytes for the fallback binding. In this method only
                // ReadTriggerAnalogKeyBytes and the 85 marker write to it, so a button reached by
                // neither reaches the fallback with all four bytes at zero.
                byte[] mods = new byte[4];
                // listItem starts as the button's own description and changes only when
                // ReadButtonHardwareRemap returns a different one. IsHardwareRemap later compares
                // the two, so an unchanged listItem means no remap. Zone and direction branches
                // never call the remap reader, so for them listItem always equals the button's own
                // description.
                GamepadButtonDescription listItem = curButtonDescription;
                // A button that serves as this shift layer's own gamepad modifier gets no mapping
                // inside that layer. Only a non-empty single-activator description is kept. The
                // continue also skips the fallback binding and the rumble step below.
                if (isShiftCollection && shiftModificators[shiftModificatorNum].IsGamepad && object.Equals(shiftModificators[shiftModificatorNum].GamepadButton, curButtonDescription.Button))
                {
                    // The XML id is the enum's numeric value written as decimal text. For example,
                    // a button whose value is 12 matches a node with id "12". Find returns null
                    // when no node matches, and the null-conditional chain in the next test
                    // handles that.
                    reWASDConfigXML_2_1.button currButtonInExtProfDesc = currNode.button.Find((reWASDConfigXML_2_1.button x) => x.id == ((ushort)curButtonDescription.Button).ToString());
                    // The null-conditional chain stops at a missing button node, mapping
                    // activators or single node. IsNullOrEmpty then sees null, so no binding is
                    // built and the entry keeps whatever bindings already held.
                    if (!string.IsNullOrEmpty(currButtonInExtProfDesc?.mapping.activators?.single?.description))
                    {
                        // Both description arguments are the button's own description, because
                        // listItem has not been changed in this iteration. The modifier button is
                        // therefore never treated as hardware-remapped here.
                        bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                        bindings[button].SingleActivator.Description = currButtonInExtProfDesc.mapping.activators?.single?.description;
                    }
                    continue;
                }
                // This branch covers the enum values 37 to 50 plus BUTTON_9 and BUTTON_10. Each
                // inner block tests one exact button, so one iteration runs at most one of them.
                if ((int)curButtonDescription.Button >= 37 && (int)curButtonDescription.Button <= 50 || curButtonDescription.Button == GamepadButton.BUTTON_9 || curButtonDescription.Button == GamepadButton.BUTTON_10)
                {
                    // BUTTON_9 reads the left stick's button node and BUTTON_10 the right stick's,
                    // in the same order: hardware remap, description, the 85 test, both activator
                    // readers, then rumble.
                    if (curButtonDescription.Button == GamepadButton.BUTTON_9)
                    {
                        // When GetStick returns null, nothing is read for this button. The
                        // fallback then builds a default single activator with an empty
                        // description and scan-code index 0.
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            // Hardware remap is read before the description so that listItem holds
                            // the remap target when the XBBinding is built.
                            listItem = ReadButtonHardwareRemap(curButtonDescription, stick.button, mainBinding);
                            // The description is taken before the 85 test, so it reaches the
                            // fallback binding even when no virtual binding is built.
                            buttonDescription = stick.button.mapping.description;
                            // disable_copying together with an explicitly empty key list marks the
                            // button with 85 and builds no virtual binding. A missing activators
                            // or single node makes the Count comparison false, so the mapping is
                            // still read.
                            if (stick.button.mapping.disable_copying && stick.button.mapping.activators?.single?.key?.Count == 0)
                            {
                                // With 85 in mods[0] and mods[1] still zero, the fallback skips
                                // the macro. It builds a single activator from
                                // KeyScanCodeV2.GetKeyScanCodeByIndex(85). The local-binding test
                                // below leaves this value out.
                                mods[0] = 85;
                            }
                            else
                            {
                                // The XBBinding is created before the readers run, because they
                                // are handed bindings and button and work on the entry that now
                                // exists for this button.
                                bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                // Setting the flag stops the fallback from replacing this binding.
                                // It also lets the local-binding test check whether any activator
                                // carries a virtual mapping.
                                isVirtualMappingPresent = true;
                                ReadButtonSingleActivator(ref bindings, stick.button, button, curButtonDescription, listItem, buttonDescription);
                                // Every branch in this method passes an empty string as the last
                                // argument to ReadButtonOtherActivators.
                                ReadButtonOtherActivators(ref bindings, stick.button, button, curButtonDescription, "");
                            }
                            // Only the first rumble entry is used. Any further entries are
                            // ignored.
                            if (stick.button.mapping.activators?.single?.rumble?.Count > 0)
                            {
                                // ReadRumble writes the rumble locals through ref. The rumble
                                // block at the end of the iteration applies them to the binding
                                // built just above, or to the fallback binding when the 85 marker
                                // was set.
                                ReadRumble(stick.button.mapping.activators.single.rumble[0], ref isRumble, ref rumbleDuration, ref leftMotor, ref rightMotor, ref leftTrigger, ref rightTrigger);
                            }
                        }
                    }
                    // The right-stick click mirrors BUTTON_9 step for step, using the right stick
                    // node instead of the left.
                    if (curButtonDescription.Button == GamepadButton.BUTTON_10)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            listItem = ReadButtonHardwareRemap(curButtonDescription, stick.button, mainBinding);
                            buttonDescription = stick.button.mapping.description;
                            if (stick.button.mapping.disable_copying && stick.button.mapping.activators?.single?.key?.Count == 0)
                            {
                                mods[0] = 85;
                            }
                            else
                            {
                                bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                isVirtualMappingPresent = true;
                                ReadButtonSingleActivator(ref bindings, stick.button, button, curButtonDescription, listItem, buttonDescription);
                                ReadButtonOtherActivators(ref bindings, stick.button, button, curButtonDescription, "");
                            }
                            if (stick.button.mapping.activators?.single?.rumble?.Count > 0)
                            {
                                ReadRumble(stick.button.mapping.activators.single.rumble[0], ref isRumble, ref rumbleDuration, ref leftMotor, ref rightMotor, ref leftTrigger, ref rightTrigger);
                            }
                        }
                    }
                    // Zone buttons map one deflection zone of a stick. The zone's mapping is read
                    // only by ReadZoneSingleActivator. These branches read no hardware remap, no
                    // other activators and no rumble.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            // A missing zone node has the same effect as a missing stick: the
                            // button is left to the fallback with an empty description.
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.low, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                // The 85 test here looks at the zone's own mapping node, not at
                                // the stick's button node.
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    // Only the single activator is read for a zone. Whether this
                                    // binding counts as local therefore depends on that activator
                                    // alone, because listItem is unchanged and mods stays zero.
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The medium zone of the left stick follows the same steps as the low zone,
                    // with zoneName.med.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.med, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The high zone of the left stick follows the same steps as the low zone, with
                    // zoneName.high.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.high, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The right stick's three zones repeat the left stick's zone steps, using
                    // stickName.right.
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.low, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.med, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.zone stickZone = GetStickZone(stick, reWASDConfigXML_2_1.zoneName.high, false);
                            if (stickZone != null)
                            {
                                buttonDescription = stickZone.mapping.description;
                                if (stickZone.mapping.disable_copying && stickZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // Direction buttons read the stick's direction node. Its mapping is passed to
                    // the same ReadZoneSingleActivator used for zones, so directions also get only
                    // a single activator, with no remap and no rumble.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            // A missing direction node, like a missing zone, leaves this button to
                            // the fallback binding.
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.up, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The down direction of the left stick follows the up direction's steps, with
                    // directionName.down.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.down, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The left direction of the left stick follows the up direction's steps, with
                    // directionName.left.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.left, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.right, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The right stick's four directions repeat the left stick's direction steps,
                    // using stickName.right.
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.up, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.down, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.left, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT)
                    {
                        reWASDConfigXML_2_1.stick stick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
                        if (stick != null)
                        {
                            reWASDConfigXML_2_1.direction stickDirection = GetStickDirection(stick, reWASDConfigXML_2_1.directionName.right, false);
                            if (stickDirection != null)
                            {
                                buttonDescription = stickDirection.mapping.description;
                                if (stickDirection.mapping.disable_copying && stickDirection.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, stickDirection.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                }
                else if ((int)curButtonDescription.Button >= 51 && (int)curButtonDescription.Button <= 58)
                {
                    // Both full triggers read their hardware remap first. They then read either
                    // the analog key bytes or the trigger's button mapping, never both. The
                    // trigger zone buttons after them work like the stick zones.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (trigger != null)
                        {
                            // The remap always comes from the trigger's button node, even when the
                            // analog keys are used below. A remapped trigger with analog keys
                            // therefore still counts as local through IsHardwareRemap.
                            listItem = ReadButtonHardwareRemap(curButtonDescription, trigger.button, mainBinding);
                            // When the analog part of the trigger holds keys, those bytes win and
                            // the trigger's button mapping is not read. The hardware remap above
                            // is still applied in both cases.
                            if (trigger.analog.mapping.key.Count > 0)
                            {
                                // ReadTriggerAnalogKeyBytes writes into mods through ref. In the
                                // fallback, a non-zero mods[1] turns the bytes into a macro.
                                // Otherwise mods[0] becomes the single key's index. For example,
                                // bytes 30, 0, 0, 0 give keyIndex 30 and no macro.
                                ReadTriggerAnalogKeyBytes(ref mods, trigger.analog.mapping.key);
                                // This path sets no virtual mapping, so the fallback always builds
                                // the binding for it. The local-binding test then sees the analog
                                // bytes through mods[0].
                                buttonDescription = trigger.analog.mapping.description;
                            }
                            else
                            {
                                buttonDescription = trigger.button.mapping.description;
                                if (trigger.button.mapping.disable_copying && trigger.button.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadButtonSingleActivator(ref bindings, trigger.button, button, curButtonDescription, listItem, buttonDescription);
                                    ReadButtonOtherActivators(ref bindings, trigger.button, button, curButtonDescription, "");
                                }
                            }
                        }
                    }
                    // The right trigger repeats the left trigger's steps, using triggerName.right.
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (trigger != null)
                        {
                            listItem = ReadButtonHardwareRemap(curButtonDescription, trigger.button, mainBinding);
                            if (trigger.analog.mapping.key.Count > 0)
                            {
                                ReadTriggerAnalogKeyBytes(ref mods, trigger.analog.mapping.key);
                                buttonDescription = trigger.analog.mapping.description;
                            }
                            else
                            {
                                buttonDescription = trigger.button.mapping.description;
                                if (trigger.button.mapping.disable_copying && trigger.button.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadButtonSingleActivator(ref bindings, trigger.button, button, curButtonDescription, listItem, buttonDescription);
                                    ReadButtonOtherActivators(ref bindings, trigger.button, button, curButtonDescription, "");
                                }
                            }
                        }
                    }
                    // Trigger zones mirror the stick zones, but the zone node comes from
                    // GetTriggerZone on the trigger node. There is no remap, no rumble and only
                    // the single activator.
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.low, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.med, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.high, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    // The right trigger's three zones repeat the left trigger's zone steps, using
                    // triggerName.right.
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.low, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.med, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                    if (curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH)
                    {
                        reWASDConfigXML_2_1.trigger trigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
                        if (trigger != null)
                        {
                            reWASDConfigXML_2_1.zone triggerZone = GetTriggerZone(trigger, reWASDConfigXML_2_1.zoneName.high, false);
                            if (triggerZone != null)
                            {
                                buttonDescription = triggerZone.mapping.description;
                                if (triggerZone.mapping.disable_copying && triggerZone.mapping.activators?.single?.key?.Count == 0)
                                {
                                    mods[0] = 85;
                                }
                                else
                                {
                                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                                    isVirtualMappingPresent = true;
                                    ReadZoneSingleActivator(ref bindings, triggerZone.mapping, button, curButtonDescription, listItem, buttonDescription);
                                }
                            }
                        }
                    }
                }
                else if (curButtonDescription.Button == GamepadButton.BUTTON_12 && currNode.button.Exists((reWASDConfigXML_2_1.button x) => x.id == "63"))
                {
                    // BUTTON_12 is looked up by the fixed id "63", not by its own numeric value.
                    // The branch is entered only when such a node exists, so this Find never
                    // returns null. Without that node, BUTTON_12 falls through to the generic
                    // branch below and is matched by its own value.
                    reWASDConfigXML_2_1.button buttonNode = currNode.button.Find((reWASDConfigXML_2_1.button x) => x.id == "63");
                    // Plain buttons read rumble before the remap, the reverse of the stick
                    // buttons. The rumble locals are used only after the binding is built, so that
                    // order does not change the result.
                    if (buttonNode.mapping.activators?.single?.rumble?.Count > 0)
                    {
                        ReadRumble(buttonNode.mapping.activators.single.rumble[0], ref isRumble, ref rumbleDuration, ref leftMotor, ref rightMotor, ref leftTrigger, ref rightTrigger);
                    }
                    // The hardware remap comes from the same button node, so a remapped BUTTON_12
                    // makes IsHardwareRemap true even when its activators are empty.
                    listItem = ReadButtonHardwareRemap(curButtonDescription, buttonNode, mainBinding);
                    buttonDescription = buttonNode.mapping.description;
                    if (buttonNode.mapping.disable_copying && buttonNode.mapping.activators?.single?.key?.Count == 0)
                    {
                        mods[0] = 85;
                    }
                    else
                    {
                        bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                        isVirtualMappingPresent = true;
                        ReadButtonSingleActivator(ref bindings, buttonNode, button, curButtonDescription, listItem, buttonDescription);
                        ReadButtonOtherActivators(ref bindings, buttonNode, button, curButtonDescription, "");
                    }
                }
                else if (currNode.button.Exists((reWASDConfigXML_2_1.button x) => x.id == ((ushort)curButtonDescription.Button).ToString()))
                {
                    // Any other button is looked up by its numeric value as text, and the Exists
                    // check ensures Find returns a node. A button with no node skips every branch
                    // and goes straight to the fallback with empty description and zero bytes.
                    reWASDConfigXML_2_1.button buttonNode = currNode.button.Find((reWASDConfigXML_2_1.button x) => x.id == ((ushort)curButtonDescription.Button).ToString());
                    if (buttonNode.mapping.activators?.single?.rumble?.Count > 0)
                    {
                        ReadRumble(buttonNode.mapping.activators.single.rumble[0], ref isRumble, ref rumbleDuration, ref leftMotor, ref rightMotor, ref leftTrigger, ref rightTrigger);
                    }
                    // The remap is read before the 85 test, so a button marked 85 can still count
                    // as local when its hardware target differs from its own description.
                    listItem = ReadButtonHardwareRemap(curButtonDescription, buttonNode, mainBinding);
                    buttonDescription = buttonNode.mapping.description;
                    if (buttonNode.mapping.disable_copying && buttonNode.mapping.activators?.single?.key?.Count == 0)
                    {
                        mods[0] = 85;
                    }
                    else
                    {
                        bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                        isVirtualMappingPresent = true;
                        ReadButtonSingleActivator(ref bindings, buttonNode, button, curButtonDescription, listItem, buttonDescription);
                        ReadButtonOtherActivators(ref bindings, buttonNode, button, curButtonDescription, "");
                    }
                }

                // A button counts as a local binding when the analog key bytes hold a value other
                // than 0 or 85, when its hardware target differs from its own description, or when
                // a virtual mapping was built and one of its activators carries a mapping. An
                // entry marked 85 alone does not count.
                if ((mods[0] != 0 && mods[0] != 85) || IsHardwareRemap(curButtonDescription, listItem) || (isVirtualMappingPresent && bindings[button].IsAnyActivatorVirtualMappingPresent))
                {
                    hasLocalBindings = true;
                }
                // This fallback runs only when no branch above built an XBBinding. It rebuilds the
                // binding from the collected key bytes, so a button that appears nowhere in the
                // profile still gets a fresh binding with scan-code index 0.
                if (!isVirtualMappingPresent)
                {
                    // These are the fallback defaults when no turbo string is present: one repeat,
                    // no interval, no hold delay, and both the turbo and toggle flags off.
                    MacroSequence macroSequence = null;
                    bool isTurboLocal = false;
                    bool isToggleLocal = false;
                    int repeats = 1;
                    int interval = 0;
                    int keyDelaySilentChange = 0;
                    // mods[0] picks the scan code for the single activator. Once a second byte is
                    // present, the index is forced to 0, so every byte goes into a macro instead
                    // of a single key.
                    byte keyIndex = mods[0];
                    if (mods[1] != 0)
                    {
                        keyIndex = 0;
                    }
                    // Index 0 means a macro is built. The loop adds a key-down for each non-zero
                    // byte in the order 0 to 3.
                    if (keyIndex == 0)
                    {
                        // Onetime stays the macro type unless ConvertToMacroSequenceType is
                        // called, which happens only for a non-empty turbo string.
                        MacroSequenceType macroSequenceType = MacroSequenceType.Onetime;
                        if (turbo != "")
                        {
                            macroSequenceType = ConvertToMacroSequenceType(turbo, toggle, delayBetweenCycle, delayHold, ref isTurboLocal, ref isToggleLocal, ref repeats, ref interval, ref keyDelaySilentChange);
                        }
                        // The macro belongs to this button and to the Single activator, the same
                        // activator it is stored under a few lines below.
                        macroSequence = new MacroSequence(button, macroSequenceType, ActivatorType.Single);
                        // Zero bytes are skipped. For example, mods 30, 42, 0, 0 gives keyIndex 0
                        // and a macro with two key-downs, 30 then 42. All-zero mods give a macro
                        // with no keys.
                        for (int i = 0; i < 4; i++)
                        {
                            if (mods[i] != 0)
                            {
                                // Only key-down entries are added to the macro here. No key-up
                                // entries are created.
                                macroSequence.Add(new MacroKeyBinding(mods[i], MacroKeyType.Down));
                            }
                        }
                        // With the defaults, RepeatCount is 1 and RepeatInterval is 0. Only
                        // ConvertToMacroSequenceType can change repeats and interval through ref.
                        macroSequence.RepeatCount = repeats;
                        // Profile intervals are stored in units of ten. For example, a stored 5
                        // becomes a RepeatInterval of 50.
                        macroSequence.RepeatInterval = interval * 10;
                        // The hold delay applies only up to 50 stored units, so a stored 50 gives
                        // 500. Larger values keep the macro default.
                        if (!string.IsNullOrEmpty(delayHold) && keyDelaySilentChange <= 50)
                        {
                            macroSequence.KeyDelaySilentChange = keyDelaySilentChange * 10;
                        }
                    }
                    // This runs only when no branch built a virtual binding, so it never replaces
                    // one built in this iteration. listItem can still hold a hardware remap, for
                    // example from a trigger whose analog keys were used, and that remap is
                    // carried into this binding.
                    bindings[button] = new XBBinding(bindings, curButtonDescription, listItem);
                    // The single activator is replaced outright, so anything that an earlier
                    // XBBinding on this button held is dropped.
                    bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(curButtonDescription.Button, ActivatorType.Single, macroSequence, KeyScanCodeV2.GetKeyScanCodeByIndex(keyIndex), buttonDescription);
                    // The local turbo and toggle setters and their compiler flags are all set from
                    // the same two locals. With no turbo string, all four end up false.
                    bindings[button].SingleActivator.SetIsTurboLocal(isTurboLocal);
                    bindings[button].SingleActivator.SetIsToggleLocal(isToggleLocal);
                    bindings[button].SingleActivator.turboFlagForCompiler = isTurboLocal;
                    bindings[button].SingleActivator.toggleFlagForCompiler = isToggleLocal;
                }
                // Rumble is applied after the binding exists, whichever path created it. Each
                // channel is enabled only for speeds from 1 to 100.
                if (isRumble)
                {
                    // A speed of 0 or above 100 leaves that channel's flag off, but the raw speed
                    // is still stored below. The cast of the duration to ushort keeps only the low
                    // 16 bits. For example, a stored 7000 gives 70000, which becomes 4464.
                    bindings[button].SingleActivator.SetIsRumbleLocal(leftMotor > 0 && leftMotor <= 100, rightMotor > 0 && rightMotor <= 100, leftTrigger > 0 && leftTrigger <= 100, rightTrigger > 0 && rightTrigger <= 100);
                    // The duration is stored in units of ten. For example, 25 becomes 250.
                    bindings[button].SingleActivator.RumbleDuration = (ushort)(rumbleDuration * 10);
                    bindings[button].SingleActivator.RumbleLeftMotorSpeed = leftMotor;
                    bindings[button].SingleActivator.RumbleRightMotorSpeed = rightMotor;
                    bindings[button].SingleActivator.RumbleLeftTriggerSpeed = leftTrigger;
                    bindings[button].SingleActivator.RumbleRightTriggerSpeed = rightTrigger;
                }
            }
            // Stick-level settings are read after every button, because the binding loop does not
            // touch deadzones, curves or axis remaps.
            reWASDConfigXML_2_1.stick leftStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
            // The left stick goes through three stages. Unmap, deadzone and curve come first, then
            // mouse sensitivity. The axis remaps run only after both sticks have finished these
            // steps.
            if (leftStick != null)
            {
                // The stick is unmapped only when both axes exist and both carry the hardware id
                // "unmap". One unmapped axis alone changes nothing here.
                reWASDConfigXML_2_1.stickAxis axisX = GetStickAxis(leftStick, reWASDConfigXML_2_1.axisName.x, true);
                reWASDConfigXML_2_1.stickAxis axisY = GetStickAxis(leftStick, reWASDConfigXML_2_1.axisName.y, true);
                if (axisX != null && axisY != null && axisX.mapping.hardware.id == "unmap" && axisY.mapping.hardware.id == "unmap")
                {
                    // Unmapping does not end this block. Deadzone, curve and sensitivity are still
                    // read and assigned for the unmapped stick.
                    bindings.LeftStickDirectionalGroup.Unmap();
                    hasLocalBindings = true;
                }
                // A first horizontal point that has travel but a zero output value is read as a
                // hardware deadzone. Its travel becomes XLow. For example, travel 12 with value 0
                // gives XLow 12.
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(leftStick));
                // Only the first horizontal point is checked. The vertical points play no part in
                // the deadzone test.
                if (sensitivity.HorizontalPoint[0].TravelDistance != 0 && sensitivity.HorizontalPoint[0].NewValue == 0)
                {
                    // XLow and IsHardwareDeadzone are written only when the test passes. A stick
                    // without such a point leaves both as the group already held them.
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16(sensitivity.HorizontalPoint[0].TravelDistance);
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    hasLocalBindings = true;
                }
                // The deflection is fetched a second time because the custom-curve check takes it
                // by ref. The copy passed to the sensitivity wrapper is left as read.
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection = GetStickDeflection(leftStick);
                // A custom curve only marks the profile as local. The curve values reach the group
                // through the sensitivity wrapper assigned next, whether custom or not.
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickDeflection))
                {
                    hasLocalBindings = true;
                }
                // The assignment always happens when the stick node exists, so the profile's curve
                // replaces whatever curve the group held before.
                bindings.LeftStickDirectionalGroup.Sensitivity = sensitivity;
                // An empty value leaves IsUseGlobalMouseSensitivity as set before the loop, and
                // MouseSensitivity keeps its previous value.
                if (!string.IsNullOrEmpty(leftStick.mouse_sensitivity.value))
                {
                    ushort mouseSensitivity = Convert.ToUInt16(leftStick.mouse_sensitivity.value);
                    // The per-stick mouse sensitivity is kept only when it lies in 1 to 100 and
                    // differs from the global value. Otherwise the global flag set at the start
                    // stays on. Convert.ToUInt16 throws on text that is not numeric or lies
                    // outside 0 to 65535.
                    if (mouseSensitivity != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100)
                    {
                        // For example, a stored 40 with a global value of 50 is kept and the
                        // global flag is cleared. A stored 50 or 0 changes nothing. A per-stick
                        // sensitivity does not set hasLocalBindings.
                        bindings.LeftStickDirectionalGroup.MouseSensitivity = mouseSensitivity;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
            }
            else
            {
                // With no stick node, the stick gets the default curve, so no sensitivity left
                // from an earlier read survives.
                JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionToSet = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                // The blank instance is filled with the default curve through ref before it is
                // wrapped and assigned, so the group always ends this stage with a sensitivity
                // set.
                XBUtils.SetStickCurveDeflectionDefault(ref deflectionToSet);
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defaultSensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(deflectionToSet);
                bindings.LeftStickDirectionalGroup.Sensitivity = defaultSensitivity;
            }
            // The right stick repeats the left stick's unmap, deadzone, curve and
            // mouse-sensitivity steps on RightStickDirectionalGroup.
            reWASDConfigXML_2_1.stick rightStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
            if (rightStick != null)
            {
                reWASDConfigXML_2_1.stickAxis axisX = GetStickAxis(rightStick, reWASDConfigXML_2_1.axisName.x, true);
                reWASDConfigXML_2_1.stickAxis axisY = GetStickAxis(rightStick, reWASDConfigXML_2_1.axisName.y, true);
                if (axisX != null && axisY != null && axisX.mapping.hardware.id == "unmap" && axisY.mapping.hardware.id == "unmap")
                {
                    bindings.RightStickDirectionalGroup.Unmap();
                    hasLocalBindings = true;
                }
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(rightStick));
                // For example, a first horizontal point with travel 8 and value 0 gives the right
                // stick an XLow of 8 and turns on its hardware deadzone.
                if (sensitivity.HorizontalPoint[0].TravelDistance != 0 && sensitivity.HorizontalPoint[0].NewValue == 0)
                {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16(sensitivity.HorizontalPoint[0].TravelDistance);
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    hasLocalBindings = true;
                }
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection = GetStickDeflection(rightStick);
                if (XBUtils.IsStickCurveDeflectionCustom(ref stickDeflection))
                {
                    hasLocalBindings = true;
                }
                bindings.RightStickDirectionalGroup.Sensitivity = sensitivity;
                if (!string.IsNullOrEmpty(rightStick.mouse_sensitivity.value))
                {
                    ushort mouseSensitivity = Convert.ToUInt16(rightStick.mouse_sensitivity.value);
                    if (mouseSensitivity != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity && mouseSensitivity > 0 && mouseSensitivity <= 100)
                    {
                        bindings.RightStickDirectionalGroup.MouseSensitivity = mouseSensitivity;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
            }
            else
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION deflectionToSet = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault(ref deflectionToSet);
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE defaultSensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(deflectionToSet);
                bindings.RightStickDirectionalGroup.Sensitivity = defaultSensitivity;
            }
            // The axis checks are independent ifs. If ids ever matched more than one, the later
            // assignment would win. Y is handled before X, and each pair of directions is set
            // together.
            if (leftStick != null)
            {
                // This Y lookup passes false, unlike the unmap check earlier. A missing axis node
                // skips all Y remaps and leaves the up and down directions as earlier steps set
                // them.
                reWASDConfigXML_2_1.stickAxis axisY = GetStickAxis(leftStick, reWASDConfigXML_2_1.axisName.y, false);
                if (axisY != null)
                {
                    // GetStickAxisMappingHardwareIdString gives the id text for the enum entry. It
                    // is compared with the profile's hardware id by ordinal, case-sensitive string
                    // equality, so an id that differs only in case matches none of the three
                    // cases.
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_y))
                    {
                        // Inverting Y swaps up and down on the same stick.
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        hasLocalBindings = true;
                    }
                    // This routes the left stick's Y axis to the right stick without inversion.
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_y))
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        hasLocalBindings = true;
                    }
                    // Routing to the inverted right Y crosses the directions: the left stick's up
                    // goes to the right stick's down, and its down goes to the right stick's up.
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_y))
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        hasLocalBindings = true;
                    }
                }
                // X remaps follow the same three cases as Y. They set the left and right direction
                // values instead of up and down.
                reWASDConfigXML_2_1.stickAxis axisX = GetStickAxis(leftStick, reWASDConfigXML_2_1.axisName.x, false);
                if (axisX != null)
                {
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_x))
                    {
                        // Inverting X swaps left and right on the same stick.
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        hasLocalBindings = true;
                    }
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_x))
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        hasLocalBindings = true;
                    }
                    // Routing to the inverted right X crosses the directions: the left stick's
                    // left goes to the right stick's right, and its right goes to the right
                    // stick's left.
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_x))
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        hasLocalBindings = true;
                    }
                }
            }
            // This mirrors the left stick: the right stick may invert, or take the left stick's
            // axes straight or inverted.
            if (rightStick != null)
            {
                reWASDConfigXML_2_1.stickAxis axisY = GetStickAxis(rightStick, reWASDConfigXML_2_1.axisName.y, false);
                if (axisY != null)
                {
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_y))
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        hasLocalBindings = true;
                    }
                    // Taking the left stick's Y straight maps the right stick's up to the left
                    // stick's up and its down to the left stick's down.
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_y))
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        hasLocalBindings = true;
                    }
                    // Taking the left stick's Y inverted crosses the directions: up goes to the
                    // left stick's down and down goes to its up.
                    if (axisY.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_y))
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        hasLocalBindings = true;
                    }
                }
                // As on the left stick, the X lookup passes false. A missing X axis leaves the
                // right stick's left and right directions unchanged.
                reWASDConfigXML_2_1.stickAxis axisX = GetStickAxis(rightStick, reWASDConfigXML_2_1.axisName.x, false);
                if (axisX != null)
                {
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_right_invert_x))
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        hasLocalBindings = true;
                    }
                    // Taking the left stick's X straight maps left to left and right to right on
                    // the other stick.
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_x))
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        hasLocalBindings = true;
                    }
                    // Taking the left stick's X inverted crosses the directions: left goes to the
                    // left stick's right and right goes to its left.
                    if (axisX.mapping.hardware.id == GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_1.stickAxisMappingHardwareIdList.stick_left_invert_x))
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        hasLocalBindings = true;
                    }
                }
            }
            // True when any button, deadzone, curve, unmap or axis remap came from this profile.
            return hasLocalBindings;
        }
    }
}
