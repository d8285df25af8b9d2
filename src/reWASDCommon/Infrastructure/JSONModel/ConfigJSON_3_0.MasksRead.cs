/*
 * Reads the mask section of a version 3.0 JSON config into in-memory mask bindings, and also fills
 * peripheral key bindings and mouse stick settings. ReadMasksBindingsFromFile loads the mask and
 * mapping lists and splits the mappings by layer. It then calls ReadBaseMasksBindingCollection for
 * the main layer and for each shift layer that has mappings. That routine turns masks whose set
 * has more than one entry into MaskItem objects made of gamepad, keyboard or mouse conditions,
 * attaches their activators from matching mappings, and adds them to the layer's collection. Both
 * readers return true when a virtual mapping was found. ReadMouseStickSettings and
 * ReadPeripheralButtonSingleActivator copy range-checked JSON values into objects the caller
 * already owns.
 */
using XBEliteWPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using reWASDConfigJSON_3_0;
using ActivatorType = reWASDCommon.Enums.ActivatorType;

namespace reWASDCommon.Infrastructure.JSONModel {
    public partial class ConfigJSON_3_0 {

        /// <summary>
        /// Builds MaskItems for one layer from the shared mask list and the mappings already
        /// filtered to that layer. The return value is whether any attached binding reports a
        /// virtual mapping, not whether reading succeeded. The early failure paths also return
        /// false, so a caller cannot tell them apart from a layer with no virtual mappings.
        /// </summary>
        private bool ReadBaseMasksBindingCollection(MaskItemCollection maskItemCollection, ShiftModificatorDictionary shiftModificators, ref RewasdJson rewasdJson, ref List<Mask> maskList, ref List<Mapping> mappingList) {
            // When this is true, rumble durations read further down are multiplied by 10.
            var isContainsPauseCommand = IsConvertPauseUnitsToMs(ref rewasdJson);
            var mouseIndexShift = (byte)0;
            // Mouse group Ids are renumbered relative to the lowest mouse group Id. Example: mouse
            // groups with Ids 3 and 4 give a minimum of 3 and a shift of 2, so group 3 becomes
            // mouse index 0 and group 4 becomes index 1. A minimum of 1 or 0 leaves the shift at
            // 0.
            var hardwareGroupList = JsonGetGroupsHardwareList(ref rewasdJson, true);
            // There is number of possible problems:
            // 1. Someone manually broke config file
            // 2. Possible that reWASD could save incorrect config (indeed because of incorrect shift counter?)
            //
            // So here is the small fix for then if mice are defined before keyboard
            if (hardwareGroupList is not null) {
                if ((byte)hardwareGroupList.Where(x => x.Name == "mouse").Count() > 0) {
                    mouseIndexShift = (byte)hardwareGroupList.Where(x => x.Name == "mouse").Min(id => id.Id);
                    if (mouseIndexShift > 0) {
                        mouseIndexShift -= 1;
                    }
                }
            }

            // Need this to distinguish between keyboard and mouse
            var hardwareDeviceList = JsonGetDevicesHardwareList(ref rewasdJson, true);
            // The device list is needed to resolve each mask entry's DeviceId to a gamepad,
            // keyboard or mouse, so without it nothing can be read.
            if (hardwareDeviceList is null) {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_read: json hardware is NULL (error, skip saving config file)");
                return false;
            }

            // An empty mask list, or one where no mask combines more than one input, gives no
            // items and leaves the collection untouched.
            if (!(maskList.Count > 0)) {
                return false;
            }
            // No complex masks yet
            if (!maskList.Exists(x => x.MaskMask.Set.Count > 1)) {
                return false;
            }

            // Becomes true as soon as one single or extra activator of any added mask reports a
            // virtual mapping, and stays true.
            var IsVirtualMappingPresent = false;

            // Go through all masks
            foreach (var mask in maskList.Where(x => x.MaskMask.Set.Count > 1)) {
                // Stays null when no mapping in this layer targets the mask with a Single
                // activator. In that case only the other activators below can make the item
                // appear.
                Mapping MaskMapping = null;

                var maskMaskItem = mask.MaskMask;

                // Masks with a missing or non-positive Id are skipped entirely.
                if (maskMaskItem?.Id is not null && maskMaskItem?.Id > 0) {
                    if (mappingList.Count > 0) {
                        // Find returns the first match, so if several Single mappings target the
                        // same mask, only the first one is used.
                        MaskMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Single);
                    }

                    // The item is created against the destination collection but is only added at
                    // the end, and only if at least one activator was read into it.
                    var maskItem = new MaskItem(maskItemCollection);

                    // Counts the conditions actually filled, and it is also the index of the next
                    // free slot in MaskConditions. Set entries that are skipped do not advance it,
                    // so the kept conditions stay packed from index 0.
                    var MaskConditionIterator = 0;

                    // For loop
                    foreach (var maskItemSet in maskMaskItem.Set) {
                        // Set entries whose DeviceId matches no hardware device, or whose DeviceId
                        // is 0, contribute no condition.
                        var device = hardwareDeviceList.Find(x => x.Id == maskItemSet.DeviceId);
                        if (device is not null) {
                            var mappingDevice = device.Name.ToString();
                            // If device > 0
                            if (maskItemSet.DeviceId > 0) {
                                // For a gamepad, DeviceId is one-based: DeviceId 1 becomes
                                // ControllerFamilyIndex 0. The four listed ButtonId values are
                                // dropped without advancing the counter.
                                if (mappingDevice == "gamepad") {
                                    // Skip buttons not supported in rwint but used in rwfg
                                    if (!(maskItemSet.ButtonId == 0 || // Special
                                          maskItemSet.ButtonId == 0x7D0 || // E1 for rwfg
                                          maskItemSet.ButtonId == 0xD5 || // Some strange code
                                          maskItemSet.ButtonId == 0x7D1)) { // E2 for rwfg
                                        maskItem.MaskConditions[MaskConditionIterator].GamepadButton = (GamepadButton)maskItemSet.ButtonId;
                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamily = ControllerFamily.Gamepad;
                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamilyIndex = (byte)(maskItemSet.DeviceId - 1);
                                        MaskConditionIterator++;
                                    }
                                }
                                // Keyboard and mouse entries are resolved through their hardware
                                // group. The group's Id decides the controller index, and ButtonId
                                // decides the scan code.
                                if (mappingDevice == "mouse" || mappingDevice == "keyboard") {
                                    // Mice are shifted by 8 buttons eg. [WIN][CTRL][SHIFT][ALT][LMB][RMB][MMB][MB4]
                                    //                [1][2][3][4][5][6][7][8]
                                    if (hardwareGroupList is not null) {
                                        // The group must match the device's GroupId and be named
                                        // keyboard or mouse. Otherwise the entry is dropped.
                                        var grp = hardwareGroupList.Find(x => x.Id == device.GroupId && (x.Name == "keyboard" || x.Name == "mouse"));
                                        if (grp is not null) {
                                            // Do not allow too high values (could be a problem with mouse detection)
                                            var btnIndex = maskItemSet.ButtonId;
                                            if (mappingDevice == "mouse") {
                                                // Example: mouse ButtonId 1 becomes table index 248
                                                // and ButtonId 3 becomes 250. Keyboard ButtonId
                                                // values are used as table indices unchanged.
                                                btnIndex = btnIndex + 248 - 1; // Mouse buttons are starting at 249, EditorKeycodeLevelMax = 254, start with 0
                                            }
                                            // Indices past the end of SCAN_CODE_TABLE are dropped
                                            // instead of throwing.
                                            if (btnIndex <= KeyScanCodeV2.SCAN_CODE_TABLE.Length - 1) {
                                                if (grp.Name == "keyboard" || grp.Name == "mouse") {
                                                    // No keyboard zero
                                                    // Shift check
                                                    if (grp.Name == "keyboard" && grp.Id > 0) {
                                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamily = ControllerFamily.Keyboard;
                                                        // Keyboard group Id 1 becomes keyboard index 0.
                                                        // Unlike mice, keyboards are not adjusted by
                                                        // mouseIndexShift.
                                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamilyIndex = (byte)(grp.Id - 1);
                                                    }
                                                    if (grp.Name == "mouse" && grp.Id > 0) {
                                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamily = ControllerFamily.Mouse;
                                                        // Uses the shift computed at the top. Example: group
                                                        // Id 4 with a shift of 2 gives index 1.
                                                        maskItem.MaskConditions[MaskConditionIterator].ControllerFamilyIndex = (byte)(grp.Id - mouseIndexShift - 1);
                                                    }
                                                    // A group with Id 0 still gets a scan code and
                                                    // advances the counter. Its ControllerFamily and
                                                    // index are then left as the MaskItem constructor
                                                    // set them.
                                                    maskItem.MaskConditions[MaskConditionIterator].KeyScanCode = KeyScanCodeV2.SCAN_CODE_TABLE[btnIndex];
                                                    MaskConditionIterator++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A mask needs at least two usable conditions to be kept. A mask that shrinks
                    // to one condition after skipping entries is dropped, even though its set had
                    // more than one entry.
                    if (MaskConditionIterator > 1) {
                        var isMaskItemAppended = false;
                        // Reads the Single activator into the item's SingleActivator: mode,
                        // rumble, macro content, turbo and toggle flags, and description.
                        if (MaskMapping is not null) {

                            BaseRewasdMapping multiBindingMapping = null;
                            var rumbleIsValid = false;
                            var isToggle = false;
                            string bindingDescription = "";

                            // Turbo/Toggle from MaskMapping
                            if (MaskMapping.Condition?.Mask?.Activator?.Mode.HasValue ?? false) {
                                // HoldUntilRelease is written onto the existing sequence before
                                // ReadSingleActivatorContent runs. Other modes are left to that
                                // call.
                                switch (MaskMapping.Condition.Mask.Activator.Mode.GetValueOrDefault()) {
                                    case Mode.HoldUntilRelease:
                                        if (maskItem.XBBinding.SingleActivator.MacroSequence is not null) {
                                            // Fix mode for Hold activator
                                            maskItem.XBBinding.SingleActivator.MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                        }
                                        break;
                                }
                            }
                            // Only the first macro entry is checked for rumble data.
                            if (MaskMapping.Macros?.Count > 0) {
                                // Rumble
                                if (MaskMapping.Macros[0].Rumble is not null) {
                                    var gamepadRumbleIsValid = true;
                                    var rumbleDurationMs = (uint)0;
                                    var rumbleLeft = (byte)0;
                                    var rumbleRight = (byte)0;
                                    var rumbleTriggerLeft = (byte)0;
                                    var rumbleTriggerRight = (byte)0;
                                    ReadGamepadRumble(MaskMapping.Macros[0].Rumble, ref gamepadRumbleIsValid, ref rumbleDurationMs, ref rumbleLeft, ref rumbleRight, ref rumbleTriggerLeft,
                                        ref rumbleTriggerRight);
                                    if (gamepadRumbleIsValid) {
                                        // Each motor's local rumble flag is true only for a value
                                        // from 1 to 100. Each speed is copied whenever it is above
                                        // 0.
                                        maskItem.XBBinding.SingleActivator.SetIsRumbleLocal((rumbleLeft > 0 && rumbleLeft <= 100), (rumbleRight > 0 && rumbleRight <= 100), (rumbleTriggerLeft > 0 && rumbleTriggerLeft <= 100),
                                            (rumbleTriggerRight > 0 && rumbleTriggerRight <= 100));
                                        // Example: a stored duration of 50 becomes 500 when the
                                        // pause-unit conversion flag is set, and stays 50
                                        // otherwise.
                                        maskItem.XBBinding.SingleActivator.RumbleDuration = isContainsPauseCommand ? (rumbleDurationMs * 10) : rumbleDurationMs;
                                        if (rumbleLeft > 0) {
                                            maskItem.XBBinding.SingleActivator.RumbleLeftMotorSpeed = rumbleLeft;
                                        }
                                        if (rumbleRight > 0) {
                                            maskItem.XBBinding.SingleActivator.RumbleRightMotorSpeed = rumbleRight;
                                        }
                                        if (rumbleTriggerLeft > 0) {
                                            maskItem.XBBinding.SingleActivator.RumbleLeftTriggerSpeed = rumbleTriggerLeft;
                                        }
                                        if (rumbleTriggerRight > 0) {
                                            maskItem.XBBinding.SingleActivator.RumbleRightTriggerSpeed = rumbleTriggerRight;
                                        }
                                    }
                                }
                            }


                            // Run the mumbling part of the function
                            reWASDConfigJSON_3_0.JumpToLayer maskJumpToLayer = null;
                            // The call receives the activator's existing MacroSequence object and
                            // returns, through its ref arguments, a possible multi-binding
                            // mapping, the turbo and toggle flags and a description. The sequence
                            // is then normalized by FixMacroSequenceKeys before its validity is
                            // checked.
                            ReadSingleActivatorContent(ref rewasdJson, MaskMapping, maskItem.XBBinding.SingleActivator.MacroSequence, ref multiBindingMapping, ref maskJumpToLayer, ref rumbleIsValid, ref isToggle, ref bindingDescription);
                            maskItem.XBBinding.SingleActivator.MacroSequence?.FixMacroSequenceKeys();
                            // Flags and the mapped key are applied only if the mapping produced
                            // either a multi-binding or a valid macro sequence.
                            if (multiBindingMapping is not null || ((maskItem.XBBinding.SingleActivator.MacroSequence is not null) && (maskItem.XBBinding.SingleActivator.MacroSequence.IsMacroSequenceValid() == true))) {

                                // Set macro sequence
                                if (multiBindingMapping is not null) {
                                    // A multi-binding with an empty macro becomes the activator's
                                    // MappedKey and is held until release. If the macro has steps,
                                    // it is kept and the multi-binding is not stored.
                                    if (maskItem.XBBinding.SingleActivator.MacroSequence?.Count == 0) {
                                        maskItem.XBBinding.SingleActivator.MappedKey = multiBindingMapping;
                                        maskItem.XBBinding.SingleActivator.MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                    }
                                }

                                // The flag that ReadSingleActivatorContent reports back in
                                // rumbleIsValid is what drives the turbo settings here.
                                maskItem.XBBinding.SingleActivator.SetIsTurboLocal(rumbleIsValid);
                                maskItem.XBBinding.SingleActivator.SetIsToggleLocal(isToggle);
                                maskItem.XBBinding.SingleActivator.turboFlagForCompiler = rumbleIsValid;
                                maskItem.XBBinding.SingleActivator.toggleFlagForCompiler = isToggle;
                                // With turbo or toggle set, the macro is forced to run once with
                                // no repeat interval. Turbo also copies the sequence's TurboDelay
                                // onto the activator.
                                if ((maskItem.XBBinding.SingleActivator.MacroSequence is not null) && (rumbleIsValid | isToggle)) {
                                    if (rumbleIsValid) {
                                        maskItem.XBBinding.SingleActivator.TurboDelay = (uint)maskItem.XBBinding.SingleActivator.MacroSequence.TurboDelay;
                                    }
                                    maskItem.XBBinding.SingleActivator.MacroSequence.RepeatCount = 1;
                                    maskItem.XBBinding.SingleActivator.MacroSequence.RepeatInterval = 0;
                                }
                            }
                            // The description is applied even when the macro content was rejected
                            // above.
                            if (!string.IsNullOrEmpty(bindingDescription)) {
                                maskItem.XBBinding.SingleActivator.Description = bindingDescription;
                            }
                            if (maskItem.XBBinding.SingleActivator.IsVirtualMappingPresent) {
                                IsVirtualMappingPresent = true;
                            }
                            // Marks the item for adding as soon as a Single mapping exists,
                            // whether or not its content was valid.
                            isMaskItemAppended = true;
                        }


                        // Load other activators
                        foreach (var activator in (Enum.GetValues(typeof(ActivatorType))).Cast<ActivatorType>()) {
                            // These values are fresh for each activator type, so results from one
                            // type do not carry over to the next.
                            BaseRewasdMapping multiBindingMapping = null;
                            var rumbleIsValid = false;
                            var isToggle = false;
                            string bindingDescription = "";


                            Mapping MaskActivatorMapping = null;
                            // Only Long, Double, Triple, Start and Release are looked up. The
                            // default branch skips Single and any other enum value. If the layer
                            // has no mappings, the lookup stays null and nothing is read.
                            if (mappingList.Count > 0) {
                                switch (activator) {
                                    case ActivatorType.Long:
                                        MaskActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Long);
                                        break;
                                    case ActivatorType.Double:
                                        MaskActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Double);
                                        break;
                                    case ActivatorType.Triple:
                                        MaskActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Triple);
                                        break;
                                    case ActivatorType.Start:
                                        MaskActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Start);
                                        break;
                                    case ActivatorType.Release:
                                        MaskActivatorMapping = mappingList.Find(x => x.Condition?.Mask?.Id == maskMaskItem?.Id && x.Condition?.Mask?.Activator?.Type == reWASDConfigJSON_3_0.ActivatorType.Release);
                                        break;
                                    default:
                                        continue;
                                }
                            }
                            if (MaskActivatorMapping is not null) {
                                // This check matters only when the mapping list is empty, because
                                // the switch above already skipped Single.
                                if (activator != ActivatorType.Single) { // Ignore (skip) default, ActivatorType.Single was read before
                                    // Creates the dictionary entry for this activator type on
                                    // first use, so the macro sequence can be handed to the
                                    // reader.
                                    if (maskItem.XBBinding.ActivatorXBBindingDictionary[activator] is null) {
                                        maskItem.XBBinding.ActivatorXBBindingDictionary.FillEmpty(activator);
                                    }
                                    reWASDConfigJSON_3_0.JumpToLayer maskJumpToLayer = null;
                                    // Same flow as the Single activator above, but for the extra
                                    // activator and its own dictionary entry.
                                    ReadOtherActivatorsContent(ref rewasdJson, activator, MaskActivatorMapping, maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence, ref multiBindingMapping, ref maskJumpToLayer, ref rumbleIsValid, ref isToggle, ref bindingDescription);
                                    maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence?.FixMacroSequenceKeys();
                                    if (multiBindingMapping is not null || ((maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence is not null) && (maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence.IsMacroSequenceValid() == true))) {
                                        // Set macro sequence
                                        if (multiBindingMapping is not null) {
                                            if (maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence?.Count == 0) {
                                                maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MappedKey = multiBindingMapping;
                                                maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                            }
                                        }
                                        maskItem.XBBinding.ActivatorXBBindingDictionary[activator].SetIsTurboLocal(rumbleIsValid);
                                        maskItem.XBBinding.ActivatorXBBindingDictionary[activator].SetIsToggleLocal(isToggle);
                                        maskItem.XBBinding.ActivatorXBBindingDictionary[activator].turboFlagForCompiler = rumbleIsValid;
                                        maskItem.XBBinding.ActivatorXBBindingDictionary[activator].toggleFlagForCompiler = isToggle;
                                        if ((maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence is not null) && (rumbleIsValid | isToggle)) {
                                            if (rumbleIsValid) {
                                                maskItem.XBBinding.ActivatorXBBindingDictionary[activator].TurboDelay = (uint)maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence.TurboDelay;
                                            }
                                            maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence.RepeatCount = 1;
                                            maskItem.XBBinding.ActivatorXBBindingDictionary[activator].MacroSequence.RepeatInterval = 0;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(bindingDescription)) {
                                        maskItem.XBBinding.ActivatorXBBindingDictionary[activator].Description = bindingDescription;
                                    }
                                    if (maskItem.XBBinding.ActivatorXBBindingDictionary[activator].IsVirtualMappingPresent) {
                                        IsVirtualMappingPresent = true;
                                    }
                                    // Any mapping found for an extra activator is enough to keep
                                    // the item, even without a Single mapping.
                                    isMaskItemAppended = true;
                                }
                            }
                        }

                        // Internal conditions are validated before the item joins the collection,
                        // and items with no activator mapping are discarded.
                        if (isMaskItemAppended) {
                            maskItem.ValidateInternalConditions();
                            maskItemCollection.Add(maskItem);
                        }
                    }
                }
            }
            // Runs once after all masks of this layer are added, so duplicate checks see the
            // complete collection. It also runs when no item was added.
            maskItemCollection.ValidateIsDuplicateToAnotherForChildren();
            return IsVirtualMappingPresent;
        }

        /// <summary>
        /// Reads masks for the main layer into collection 0 and for shift layers 1 to 4 into
        /// collections 1 to 4. Returns false if the mask or mapping list cannot be read. Otherwise
        /// it returns true if any layer reported a virtual mapping.
        /// </summary>
        private bool ReadMasksBindingsFromFile(ref RewasdJson rewasdJson, ConfigData bindingsCollections, ShiftModificatorDictionary shiftModificators) {
            var retVal = false;
            // The same mask list is reused for every layer. A mask becomes an item in a layer only
            // if that layer has mappings for it.
            var maskList = JsonGetMaskList(ref rewasdJson, true);
            if (maskList is null) {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_read: reading masks failed");
                return false;
            }
            var mappingList = JsonGetMappingList(ref rewasdJson, true);
            if (mappingList is null) {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_read: reading mappings failed");
                return false;
            }

            // Mappings with no ShiftId belong to the main layer.
            var mappingListMainMask = mappingList.FindAll(x => x.Condition.ShiftId == null); // Main layer
            if (ReadBaseMasksBindingCollection(bindingsCollections.GetShiftMaskBindingCollection(0), shiftModificators, ref rewasdJson, ref maskList, ref mappingListMainMask)) {
                retVal = true;
            }

            // Shifts
            for (var shiftId = 0; shiftId < 4; ++shiftId) {
                // Shift layers are read only when the file declares at least one shift and the
                // layer has mappings. Example: shiftId 0 selects mappings with ShiftId 1 and fills
                // collection 1.
                if (rewasdJson.Shifts is not null) {
                    if (rewasdJson.Shifts.Count > 0) {
                        var mappingListZeroLayer = mappingList.FindAll(x => x.Condition.ShiftId == shiftId + 1);
                        if (mappingListZeroLayer.Count > 0) {
                            if (ReadBaseMasksBindingCollection(bindingsCollections.GetShiftMaskBindingCollection(shiftId + 1), shiftModificators, ref rewasdJson, ref maskList, ref mappingListZeroLayer)) {
                                retVal = true;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Copies stick options from the JSON onto a mouse directional group. Each value is applied
        /// only when present and in range, so missing or out-of-range values keep whatever the
        /// group already had. Any exception is swallowed, which leaves the values assigned before
        /// it in place.
        /// </summary>
        private void ReadMouseStickSettings(BaseDirectionalAnalogGroup mouseDirectionalGroup, ref StickClass stickClass) {
            if (mouseDirectionalGroup is null || stickClass is null) {
                // Non-critical error, just return
                return;
            }
            // The order matters here: SpringMode is read before the deadzone, and ScaleFactorX
            // before ScaleFactorY, because the later steps depend on those values.
            try {
                if (stickClass.SpringMode is not null) {
                    if (stickClass.SpringMode is not null) {
                        var val = (bool)stickClass.SpringMode;
                        mouseDirectionalGroup.SpringMode = val;
                    }
                }
                if (stickClass.NoiseFilter is not null) {
                    if (stickClass.NoiseFilter is not null) {
                        var val = (long)stickClass.NoiseFilter;
                        // Noise filter accepts 1 to 20. Zero and negative values are ignored.
                        if (val > 0 && val <= 20) {
                            mouseDirectionalGroup.NoiseFilter = (uint)val;
                        }
                    }
                }
                if (stickClass.ReturnTime is not null) {
                    if (stickClass.ReturnTime is not null) {
                        var val = (long)stickClass.ReturnTime;
                        // Return time is capped at 255 so it fits the byte field.
                        if (val <= 255) {
                            mouseDirectionalGroup.ReturnTime = (byte)val;
                        }

                    }
                }
                if (stickClass.Smoothing is not null) {
                    if (stickClass.Smoothing is not null) {
                        var val = (long)stickClass.Smoothing;
                        // Smoothing accepts 1 to 9.
                        if (val > 0 && val <= 9) {
                            mouseDirectionalGroup.Smoothing = (uint)val;
                        }
                    }
                }
                // Deadzone
                if (!mouseDirectionalGroup.SpringMode) { // will enable mouse spring mode, set deadzone
                    // The deadzone goes into XLow only when spring mode ends up off, whether that
                    // value was just read or set before. Values above 32768 are ignored.
                    if (stickClass.Deadzone is not null) {
                        if (stickClass.Deadzone is not null) {
                            var val = (long)stickClass.Deadzone;
                            if (val <= 32768) {
                                mouseDirectionalGroup.XLow = (ushort)val;
                            }
                        }
                    }
                }
                // Update ScaleFactor and YScaleFactor values
                if (stickClass.ScaleFactorX is not null) {
                    if (stickClass.ScaleFactorX is not null) {
                        var val = (long)stickClass.ScaleFactorX;
                        // Scale factors accept 1 to 5000.
                        if (val > 0 && val <= 5000) {
                            mouseDirectionalGroup.ScaleFactorX = (uint)val;
                        }
                    }
                }
                // Y defaults to X. Example: X 200 with no Y in the file gives Y 200.
                mouseDirectionalGroup.ScaleFactorY = mouseDirectionalGroup.ScaleFactorX;
                if (stickClass.ScaleFactorY is not null) {
                    if (stickClass.ScaleFactorY is not null) {
                        var val = (long)stickClass.ScaleFactorY;
                        if (val > 0 && val <= 5000) {
                            mouseDirectionalGroup.ScaleFactorY = (uint)val;
                            // A different Y, for example X 200 with Y 300, turns radial zoning
                            // off. An equal Y leaves radial zoning as it was.
                            if (val != mouseDirectionalGroup.ScaleFactorX) {
                                mouseDirectionalGroup.IsRadialZoning = false;
                            }
                        }
                    }
                }
                // Sensitivity
                var stickSensitivityVal = GetStickDeflection(stickClass.Curves, Stick.Mouse);
                // The deflection value found for the mouse stick in the curves is wrapped and
                // stored as Sensitivity.
                mouseDirectionalGroup.Sensitivity = new XBEliteWPF.Utils.Wrappers.JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE((BelsaZo.JALRALIA_GAMEPAD_STICK_DEFLECTION)stickSensitivityVal);
            } catch (System.Exception) {

            }
        }

        /// <summary>
        /// Reads the Single activator of a keyboard or mouse key mapping into the binding stored
        /// under keyScanCode. If the collection has no binding for that key, the mapping is read
        /// but nothing is stored.
        /// </summary>
        private void ReadPeripheralButtonSingleActivator(ref RewasdJson rewasdJson, ref BaseXBBindingCollection bindings, Mapping mapping, KeyScanCodeV2 keyScanCode, string mappingDescription) {
            BaseRewasdMapping multiBindingMapping = null;
            MacroSequence macroSequence = null;
            var toggle = false;
            var turbo = false;
            JumpToLayer jumpToLayer = null;
            // No gamepad button applies to a peripheral key, so BTN_EMPTY is passed. The reader
            // may replace mappingDescription through the ref argument.
            ReadSingleActivator(ref rewasdJson, mapping, GamepadButton.BTN_EMPTY, ref macroSequence, ref multiBindingMapping, ref jumpToLayer, ref turbo, ref toggle, ref mappingDescription);
            macroSequence?.FixMacroSequenceKeys(); // Fix archive possible problems (from 2.0.0.4553)
            if (bindings.ControllerBindings[keyScanCode] is not null) {
                if (multiBindingMapping is not null || ((macroSequence is not null) && (macroSequence.IsMacroSequenceValid() == true))) {
                    // Replaces any earlier Single activator for this key with a new binding built
                    // from the macro, the multi-binding and the description.
                    bindings.ControllerBindings[keyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single] = new XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB.ActivatorXBBinding(GamepadButton.BTN_EMPTY,
                        ActivatorType.Single, macroSequence, multiBindingMapping, mappingDescription);
                    // A multi-binding with an empty macro is held until release, as in the mask
                    // reader above.
                    if (multiBindingMapping is not null && macroSequence?.Count == 0) {
                        bindings.ControllerBindings[keyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                    }
                    bindings.ControllerBindings[keyScanCode].SingleActivator.SetIsTurboLocal(turbo);
                    bindings.ControllerBindings[keyScanCode].SingleActivator.SetIsToggleLocal(toggle);
                    bindings.ControllerBindings[keyScanCode].SingleActivator.turboFlagForCompiler = turbo;
                    bindings.ControllerBindings[keyScanCode].SingleActivator.toggleFlagForCompiler = toggle;
                    // Turbo or toggle makes the macro run once with no repeat interval. Turbo also
                    // takes its delay from the macro sequence.
                    if (turbo | toggle) {
                        if (turbo is true && macroSequence is not null) {
                            bindings.ControllerBindings[keyScanCode].SingleActivator.TurboDelay = (uint)macroSequence.TurboDelay;
                        }
                        bindings.ControllerBindings[keyScanCode].SingleActivator.MacroSequence.RepeatCount = 1;
                        bindings.ControllerBindings[keyScanCode].SingleActivator.MacroSequence.RepeatInterval = 0;
                    }
                }
                // Overrides the description on the Single entry whenever one was read, even if the
                // new binding above was not created.
                if (!string.IsNullOrEmpty(mappingDescription)) {
                    bindings.ControllerBindings[keyScanCode].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
                }
                // Validation runs on the first binding whose KeyScanCode matches, after all fields
                // have been set.
                bindings.ControllerBindings.FirstOrDefault(cb => cb.XBBinding.KeyScanCode == keyScanCode)?.Validate();
            }
        }
    }
}
