/*
 * Writes one gamepad's settings, bindings and masks into the JSON config model, and writes the
 * complex masks and their mappings for every layer of a profile. WriteGamepadBindingsToFile starts
 * from the root object and the device's hardware node. It writes each settings section only when
 * it differs from its defaults, then adds single-button masks for the main and shift collections,
 * then writes bindings and finally hardware for each collection. Mask numbers come from a uint
 * maskCounter that callers pass by ref and that grows by one per mask added, so call order fixes
 * the numbering. WriteMasks numbers the complex masks, and WriteMasksBinding attaches mappings to
 * them through GetComplexMaskCounter.
 */
using XBEliteWPF.Infrastructure;
using JalraLia.NET.Common.Utils;
using Manatee.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDConfigJSON_3_0;


namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {




        #region write config

        /// <summary>
        /// Returns false and stops at the first step that fails, tracing which step it was.
        /// maskCounter is shared with the caller: it goes up once per single-button mask added, so
        /// the next writer continues from the value left here. groupIndex defaults to -1 and is
        /// only passed on to GetGamepadHardware.
        /// </summary>
        private bool WriteGamepadBindingsToFile(byte deviceIndex, ref uint maskCounter, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators, int groupIndex = -1)
        {
            // A null collection is rejected before the root object or hardware node is fetched.
            if (bindings == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: gamepad binding is NULL (error, skip saving config file)");

                return false;
            }

            // The root object is fetched once and passed by ref to the hardware and mask-list
            // lookups further down.
            RewasdJson rootJsonObject = JsonGet(true);
            if (rootJsonObject == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: json object is NULL (error, skip saving config file)");
                return false;
            }

            // device hardware
            HardwareDevice jsonDeviceHardware = GetGamepadHardware(ref rootJsonObject, deviceIndex, true, groupIndex);
            // Every section below writes into this node or into lookups keyed by deviceIndex, so a
            // missing node aborts the whole write.
            if (jsonDeviceHardware == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: WriteGamepadHardware return NULL (error, skip saving config file)");
                return false;
            }

            // The null-conditional guards a missing SubConfigData or ConfigData. The flag is only
            // ever set to true here, never cleared, so a true value already on the node stays.
            if (bindings.SubConfigData?.ConfigData != null && bindings.SubConfigData.ConfigData.IsBoundToGamepad)
            {
                // Set only for a bound sub-config; other cases leave ConvertToVirtual as the node
                // already has it.
                jsonDeviceHardware.ConvertToVirtual = true;
            }

            //keyboard
            if (bindings.VirtualKeyboardRepeatRate != KeyboardRepeatType.Native &&
                !WriteKeyboardSettings(jsonDeviceHardware, bindings))
            {
                // Reached only when the repeat rate is not Native and the writer fails. With
                // Native, the && short-circuits and no keyboard section is written at all.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing keyboard settings failed");
                return false;
            }

            //mouse
            if (!IsMouseSettingsDefaults(bindings) && !WriteMouseSettings(jsonDeviceHardware, bindings))
            {
                // As with the keyboard, default mouse settings skip WriteMouseSettings entirely,
                // and only a failed write of non-default settings aborts.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mouse settings failed");
                return false;
            }

            //vibration
            if (!IsVibrationSettingsDefaults(bindings))
            {
                // The result of the vibration writer is not checked, so vibration can never make
                // this method return false.
                WriteVibrationSettings(deviceIndex, bindings);
            }

            //gyro
            if (!IsGyroSettingsDefault(bindings) && !WriteGyroSettings(deviceIndex, bindings))
            {
                // Gyro settings follow the same pattern: defaults are skipped, and a failed write
                // of changed settings aborts.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing gyro settings failed");
                return false;
            }

            //sticks settings
            if (!WriteStickDeflectionsAndSensitivity(bindings, ref jsonDeviceHardware))
            {
                // Unlike the sections above, stick deflections and sensitivity are always written.
                // The node goes by ref, so the callee may replace jsonDeviceHardware for the steps
                // after it.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing sticks deflections failed");
                return false;
            }

            // touchpad
            WriteTouchpadSettings(bindings, ref jsonDeviceHardware);

            //analog group zones
            if (bindings.LeftStickDirectionalGroup.IsZoneChangesPresent() &&
                !FillAnalogGroupZones(deviceIndex, StickEnum.Left, bindings.LeftStickDirectionalGroup))
            {
                // Each directional group is written only if IsZoneChangesPresent reports changes.
                // The left stick, right stick and gyro tilt groups are checked independently, each
                // with its own StickEnum value.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing left stick zones failed");
                return false;
            }

            if (bindings.RightStickDirectionalGroup.IsZoneChangesPresent() &&
                !FillAnalogGroupZones(deviceIndex, StickEnum.Right, bindings.RightStickDirectionalGroup))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing right stick zones failed");
                return false;
            }

            if (bindings.GyroTiltDirectionalGroup.IsZoneChangesPresent() &&
                !FillAnalogGroupZones(deviceIndex, StickEnum.Gyro, bindings.GyroTiltDirectionalGroup))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing gyro zones failed");
                return false;
            }

            //trigger zones
            if (IsLeftTriggerZonesChanged(bindings) && !FillTriggerZones(deviceIndex, bindings.LeftTrigger, LeftRightEnum.Left))
            {
                // Trigger zones are gated the same way, per side, by IsLeftTriggerZonesChanged and
                // IsRightTriggerZonesChanged.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing left trigger zones failed");
                return false;
            }

            if (IsRightTriggerZonesChanged(bindings) && !FillTriggerZones(deviceIndex, bindings.RightTrigger, LeftRightEnum.Right))
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing right trigger zones failed");
                return false;
            }

            // special rule for analog buttons
            if (!CheckAndFillAnalogButtonsZones(bindings, deviceIndex))
            {
                // Called on every write with no defaults check; it decides on its own what to fill
                // for analog buttons.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: CheckAndFillAnalogButtonsZones failed");
                return false;
            }

            //Adaptive Trigger
            WriteAdaptiveTriggerSettings(bindings, ref jsonDeviceHardware);

            // trigger deadzones
            if (bindings.IsHardwareDeadzoneLeftTrigger)
            {
                // Each trigger block fetches the default hardware node and trigger element itself,
                // with the create flag true, so the four blocks do not depend on each other's
                // order or on which of them ran.
                HardwareDeviceDefault jsonHardwareDevice = JsonGetDeviceHardwareDefault(ref jsonDeviceHardware, true);
                TriggerElement jsonLeftTriggers = JsonGetDeviceHardwareTrigger(ref jsonHardwareDevice, LeftRightEnum.Left, true);
                if (jsonLeftTriggers == null)
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing left trigger deadzone failed");
                    return false;
                }
                // The AffectHardware flag is only set to true here. A collection without the
                // hardware deadzone leaves the element untouched.
                jsonLeftTriggers.AffectHardware = true;
            }

            if (bindings.IsHardwareDeadzoneRightTrigger)
            {
                HardwareDeviceDefault jsonHardwareDevice = JsonGetDeviceHardwareDefault(ref jsonDeviceHardware, true);

                TriggerElement jsonRightTriggers = JsonGetDeviceHardwareTrigger(ref jsonHardwareDevice, LeftRightEnum.Right, true);
                if (jsonRightTriggers == null)
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing right trigger deadzone failed");
                    return false;
                }
                jsonRightTriggers.AffectHardware = true;
            }

            //Left/Right trigger rightdeadzones
            if (bindings.LeftTrigger.RightDeadZone > 0 && bindings.LeftTrigger.RightDeadZone < 32768)
            {
                // Only values strictly inside 0..32768 are written. For example, 20000 becomes
                // HighZoneMax 20000, while 0 or 32768 skip the block and leave HighZoneMax as it
                // was.
                HardwareDeviceDefault jsonHardwareDevice = JsonGetDeviceHardwareDefault(ref jsonDeviceHardware, true);
                TriggerElement jsonLeftTriggers = JsonGetDeviceHardwareTrigger(ref jsonHardwareDevice, LeftRightEnum.Left, true);
                if (jsonLeftTriggers == null)
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing left trigger RightDeadzone failed");
                    return false;
                }
                // The trigger's RightDeadZone is stored as the JSON element's HighZoneMax.
                jsonLeftTriggers.HighZoneMax = bindings.LeftTrigger.RightDeadZone;
            }
            if (bindings.RightTrigger.RightDeadZone > 0 && bindings.RightTrigger.RightDeadZone < 32768)
            {
                HardwareDeviceDefault jsonHardwareDevice = JsonGetDeviceHardwareDefault(ref jsonDeviceHardware, true);
                TriggerElement jsonRightTriggers = JsonGetDeviceHardwareTrigger(ref jsonHardwareDevice, LeftRightEnum.Right, true);
                if (jsonRightTriggers == null)
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing right trigger deadzone failed");
                    return false;
                }
                // The right trigger mirrors the left: same range check, same field.
                jsonRightTriggers.HighZoneMax = bindings.RightTrigger.RightDeadZone;
            }

            // Masks
            List<Mask> jsonMaskList = JsonGetMaskList(ref rootJsonObject, true);
            // Masks go into the root object's list, fetched with the create flag, not into the
            // device hardware node.
            if (jsonMaskList == null)
            {
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing masks failed");
                return false;
            }

            // Each non-empty button that has a mapping, a zero-rumble entry or an activator
            // description gets one mask numbered with the current counter. For example, a counter
            // of 5 and three qualifying buttons add masks 5, 6 and 7 and leave the counter at 8.
            foreach (XBBinding xbBinding in bindings)
            {
                if (xbBinding.GamepadButton != GamepadButton.BTN_EMPTY)
                {
                    // Any one of the three conditions is enough. Buttons with none of them get no
                    // mask and use no number.
                    if (IsMappingExist(xbBinding, true) || IsZeroRumbleExist(xbBinding) || xbBinding.IsAnyActivatorDescriptionPresent)
                    {
                        if (!JsonAddGamepadSingleButtonMask(deviceIndex, ref jsonMaskList, maskCounter, xbBinding.GamepadButton))
                        {
                            Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing mask failed");
                            return false;
                        }
                        maskCounter++;
                    }
                }
            }

            // for shifts
            List<ShiftXBBindingCollection> shiftXBBindingCollections = bindings.ShiftXBBindingCollections;
            if (shiftXBBindingCollections.Count > 0)
            {
                // A single probe object is built once and its GamepadButton is overwritten for
                // each binding. It only serves as the search key for _maskItemConditionDictionary,
                // matched on button and ControllerFamilyIndex.
                var tempItem = new MaskItemCondition(deviceIndex, GamepadButton.BTN_CONNECT)
                {
                    ControllerFamily = ControllerFamily.Gamepad
                };

                foreach (ShiftXBBindingCollection shiftXBBindingCollection in shiftXBBindingCollections)
                {
                    foreach (XBBinding xbBinding in shiftXBBindingCollection)
                    {
                        if (xbBinding.GamepadButton != GamepadButton.BTN_EMPTY)
                        {
                            if (IsMappingExist(xbBinding, true) || IsZeroRumbleExist(xbBinding) || xbBinding.IsAnyActivatorDescriptionPresent)
                            {
                                tempItem.GamepadButton = xbBinding.GamepadButton;
                                // A shift-layer button whose button and family-index pair already
                                // appears in _maskItemConditionDictionary gets no new mask and
                                // does not advance the counter. The main-layer loop above does no
                                // such check.
                                if (_maskItemConditionDictionary.Values.Count(x => x.GamepadButton == tempItem.GamepadButton && x.ControllerFamilyIndex == tempItem.ControllerFamilyIndex) == 0)
                                {
                                    if (!JsonAddGamepadSingleButtonMask(deviceIndex, ref jsonMaskList, maskCounter, xbBinding.GamepadButton))
                                    {
                                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shift mask failed");
                                        return false;
                                    }
                                    maskCounter++;
                                }
                            }
                        }
                    }
                }
            }

            //does not write shift settings if there are no changes
            if (!WriteBaseGamepadBindingCollection(deviceIndex, bindings, shiftModificators))
            {
                // The main collection is written without the comparison flags used for shift
                // collections below.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing bindings failed");
                return false;
            }

            if (shiftXBBindingCollections.Count > 0)
            {
                // For each shift collection, the shift's activator dictionaries are compared with
                // the main layer's for BUTTON_9, the three left-thumbstick LOW/MED/HIGH entries
                // and the four left-stick directions. The same comparisons are made for BUTTON_10
                // and the right stick.
                foreach (ShiftXBBindingCollection shift in shiftXBBindingCollections)
                {
                    //check shift collection array values
                    var isClickActivatorsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BUTTON_9].ActivatorXBBindingDictionary, shift[GamepadButton.BUTTON_9].ActivatorXBBindingDictionary);
                    // Indexing the main and shift collections by button assumes both contain an
                    // entry for each button compared here.
                    var isAltClickActivatorsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_LOW].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_LEFT_THUMBSTICK_LOW].ActivatorXBBindingDictionary);
                    var isAltClickActivatorsEqual2 = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_MED].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_LEFT_THUMBSTICK_MED].ActivatorXBBindingDictionary);
                    var isAltClickActivatorsEqual3 = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_LEFT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary);
                    // All three LOW/MED/HIGH entries must match. One differing entry makes the
                    // combined flag false.
                    var isAltClickActivatorsAllEqual = isAltClickActivatorsEqual && isAltClickActivatorsEqual2 && isAltClickActivatorsEqual3;
                    var isLeftStickDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary, shift.LeftStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary);
                    var isUpDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary, shift.LeftStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary);
                    var isRightDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary, shift.LeftStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary);
                    var isDownDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary, shift.LeftStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary);
                    // The left-stick group counts as equal only if all four directions match the
                    // main layer.
                    var isLeftStickDirectionalGroupEqual = isLeftStickDirectionalGroup && isUpDirectionalGroup && isRightDirectionalGroup && isDownDirectionalGroup;



                    var isRightClickActivatorsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BUTTON_10].ActivatorXBBindingDictionary, shift[GamepadButton.BUTTON_10].ActivatorXBBindingDictionary);
                    var isAltRightClickActivatorsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_LOW].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_RIGHT_THUMBSTICK_LOW].ActivatorXBBindingDictionary);
                    var isAltRightClickActivatorsEqual2 = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_MED].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_RIGHT_THUMBSTICK_MED].ActivatorXBBindingDictionary);
                    var isAltRightClickActivatorsEqual3 = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary, shift[GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary);
                    // The right-stick LOW/MED/HIGH results are combined the same way as the left
                    // ones.
                    var isRightAltClickActivatorsAllEqual = isAltRightClickActivatorsEqual && isAltRightClickActivatorsEqual2 && isAltRightClickActivatorsEqual3;
                    var isRighttickDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary, shift.RightStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary);
                    var isRightUpDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary, shift.RightStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary);
                    var isRightRightDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary, shift.RightStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary);
                    var isRightDownDirectionalGroup = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary, shift.RightStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary);
                    // The same four-direction rule applies to the right-stick group.
                    var isRightStickDirectionalGroupEqual = isRighttickDirectionalGroup && isRightUpDirectionalGroup && isRightRightDirectionalGroup && isRightDownDirectionalGroup;

                    // The six flags are positional: left click, left LOW/MED/HIGH, left-stick
                    // group, then the same three for the right side. Their order must match the
                    // callee's parameters.
                    if (!WriteBaseGamepadBindingCollection(deviceIndex, shift, shiftModificators, isClickActivatorsEqual, isAltClickActivatorsAllEqual, isLeftStickDirectionalGroupEqual, isRightClickActivatorsEqual, isRightAltClickActivatorsAllEqual, isRightStickDirectionalGroupEqual))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shift bindings failed");
                        return false;
                    }
                }
            }

            // hardware
            if (!WriteHardware(deviceIndex, bindings))
            {
                // Hardware is written only after all main and shift bindings succeed, first for
                // the main collection, then for each shift collection in list order.
                Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing HW bindings failed");
                return false;
            }
            // for shifts
            if (shiftXBBindingCollections.Count > 0)
            {
                foreach (ShiftXBBindingCollection shiftXBBindingCollection in shiftXBBindingCollections)
                {
                    if (!WriteHardware(deviceIndex, shiftXBBindingCollection))
                    {
                        Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing shift HW bindings failed");
                        return false;
                    }
                }
            }

            // Reached only when every section, mask and collection was written.
            return true;
        }

        /// <summary>
        /// Writes mappings and activators for complex masks only, meaning mask items with valid
        /// conditions and more than one relevant item. Each goes under the number
        /// GetComplexMaskCounter finds for its bit-mask wrapper; a counter of 0 means none was
        /// found and the item is skipped. Device index 0 and the complex-mask flag true are passed
        /// to both writers.
        /// </summary>
        private void WriteMasksBindingInternal(MaskItemCollection maskItemCollection, ShiftModificatorDictionary shiftModificators, bool isShift, ShiftModificatorNum shiftNum = ShiftModificatorNum.Shift1)
        {
            foreach (MaskItem maskItem in maskItemCollection)
            {
                if (maskItem.IsMaskConditionsValid && maskItem.MaskConditions.RelevantItemsCount > 1)//dont write single mask conditions
                {
                    // The lookup is by bit-mask wrapper, so the masks must already have been
                    // numbered by WriteMasks for this to return a non-zero value.
                    var counter = GetComplexMaskCounter(maskItem.MaskConditions.MaskItemBitMaskWrapper);
                    if (counter > 0)
                    {
                        if (isShift)
                        {
                            // In a shift layer, a mask whose conditions include the layer's own
                            // shift trigger is skipped. That trigger is either the shift's gamepad
                            // button or its key scan code. For example, if Shift1 is held by a
                            // gamepad button that is also one of the mask's conditions, no mapping
                            // is written for that mask in Shift1.
                            if (!(shiftModificators[shiftNum].IsGamepad && maskItem.MaskConditions.IsGamepadButtonPresent(shiftModificators[shiftNum].GamepadButton) ||
                                shiftModificators[shiftNum].IsKeyScanCode && maskItem.MaskConditions.IsKeyScanCodePresent(shiftModificators[shiftNum].KeyScanCode)))
                            {
                                //important: GetComplexMaskCounter use the same rule(condition)
                                WriteGamepadMappedButton(0, maskItem.XBBinding, true, shiftNum, true, counter);//mappings
                                // Mappings are written before activators, with the same shift
                                // number and counter for both.
                                WriteGamepadMappedButtonActivators(0, maskItem.XBBinding, true, shiftNum, true, counter);
                            }
                        }
                        else
                        {
                            //important: GetComplexMaskCounter use the same rule(condition)
                            WriteGamepadMappedButton(0, maskItem.XBBinding, false, shiftNum, true, counter);//mappings
                            // The main layer has no shift-trigger exclusion. shiftNum keeps its
                            // default and is passed with isShift false.
                            WriteGamepadMappedButtonActivators(0, maskItem.XBBinding, false, shiftNum, true, counter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one JSON mask per distinct bit mask in the collection, numbering each with
        /// maskCounter. The counter is advanced only after a successful add, so a failure leaves it
        /// at the number that failed.
        /// </summary>
        private bool WriteMasksInternal(ref List<Mask> jsonMaskList, MaskItemCollection maskItemCollection, ref uint maskCounter,
            byte keyboardDeviceIndexStart, byte mouseDeviceIndexStart)
        {
            if (jsonMaskList == null)
            {
                return false;
            }

            //bitmasks: check the same mask
            List<MaskItemBitMaskWrapper> maskItemBitMaskWrapperList = new List<MaskItemBitMaskWrapper>();
            foreach (MaskItem maskItem in maskItemCollection)
            {
                // Items with invalid conditions get no mask and use no number.
                if (!maskItem.IsMaskConditionsValid)
                {
                    continue;
                }

                // An item with no complex mapping, no zero rumble and no description has nothing
                // for a mask to carry, so it is skipped.
                if (!IsComplexMaskMappingExist(maskItem.XBBinding) && !IsZeroRumbleExist(maskItem.XBBinding) && !IsComplexMaskDescriptionExist(maskItem.XBBinding))
                {
                    continue;
                }

                // The bit mask is rebuilt before it is read, because the empty check, the
                // duplicate check and the stored entry below all use MaskItemBitMaskWrapper. The
                // item itself is modified by this call.
                maskItem.MaskConditions.RecalculateBitMask();

                // An empty bit-mask list after recalculation means there are no conditions to
                // encode.
                if (maskItem.MaskConditions.MaskItemBitMaskWrapper.MaskItemBitMaskList.Count == 0)
                {
                    continue;
                }

                // Duplicates are found with the wrapper's Equals against masks added in this call
                // only. The list is local, so an identical mask in another layer's collection
                // still gets its own number.
                if (maskItemBitMaskWrapperList.Exists(x => x.Equals(maskItem.MaskConditions.MaskItemBitMaskWrapper)))
                {
                    continue;
                }

                if (!JsonAddComplexMask(ref jsonMaskList, maskItem.MaskConditions, maskCounter, keyboardDeviceIndexStart,
                        mouseDeviceIndexStart))
                {
                    Tracer.TraceWrite("reWASDconfigWrapperJSON_3.0_write: writing complex mask failed");
                    return false;
                }

                // The wrapper is recorded only after the JSON mask was added, so a later item with
                // an equal bit mask is skipped.
                maskItemBitMaskWrapperList.Add(maskItem.MaskConditions.MaskItemBitMaskWrapper);
                maskCounter++;
            }

            return true;
        }

        /// <summary>
        /// Collections are processed in the fixed order main, then Shift1 to Shift4 (the layers the
        /// profile holds).
        /// </summary>
        private void WriteMasksBinding(ConfigData bindingsCollections, ShiftModificatorDictionary shiftModificators)
        {
            // The main layer is written with isShift false. Each further layer is written only
            // while LayersCount exceeds its index; for example, LayersCount 3 writes main, Shift1
            // and Shift2.
            WriteMasksBindingInternal(bindingsCollections.GetShiftMaskBindingCollection(0), shiftModificators, false);
            if (bindingsCollections.LayersCount > 1) WriteMasksBindingInternal(bindingsCollections.GetShiftMaskBindingCollection(1), shiftModificators, true, ShiftModificatorNum.Shift1);
            if (bindingsCollections.LayersCount > 2) WriteMasksBindingInternal(bindingsCollections.GetShiftMaskBindingCollection(2), shiftModificators, true, ShiftModificatorNum.Shift2);
            if (bindingsCollections.LayersCount > 3) WriteMasksBindingInternal(bindingsCollections.GetShiftMaskBindingCollection(3), shiftModificators, true, ShiftModificatorNum.Shift3);
            if (bindingsCollections.LayersCount > 4) WriteMasksBindingInternal(bindingsCollections.GetShiftMaskBindingCollection(4), shiftModificators, true, ShiftModificatorNum.Shift4);
        }

        /// <summary>
        /// Mask numbers are handed out in collection order: main, then Shift1 to Shift4 (the layers
        /// the profile holds). Reordering
        /// these calls renumbers the masks. The first failure stops the rest.
        /// </summary>
        private bool WriteMasks(ref List<Mask> jsonMaskList, ConfigData bindingsCollections, ref uint maskCounter,
            byte keyboardDeviceIndexStart, byte mouseDeviceIndexStart)
        {
            // A null list is rejected before any collection is read or the counter changes.
            if (jsonMaskList == null)
            {
                return false;
            }

            // The counter carries over between collections. For example, if it is 10 on entry and
            // the main collection adds two masks, Shift1's first mask is numbered 12.
            if (!WriteMasksInternal(ref jsonMaskList, bindingsCollections.GetShiftMaskBindingCollection(0), ref maskCounter, keyboardDeviceIndexStart, mouseDeviceIndexStart))
            {
                return false;
            }
            if (bindingsCollections.LayersCount > 1 && !WriteMasksInternal(ref jsonMaskList, bindingsCollections.GetShiftMaskBindingCollection(1), ref maskCounter, keyboardDeviceIndexStart, mouseDeviceIndexStart))
            {
                return false;
            }
            if (bindingsCollections.LayersCount > 2 && !WriteMasksInternal(ref jsonMaskList, bindingsCollections.GetShiftMaskBindingCollection(2), ref maskCounter, keyboardDeviceIndexStart, mouseDeviceIndexStart))
            {
                return false;
            }
            if (bindingsCollections.LayersCount > 3 && !WriteMasksInternal(ref jsonMaskList, bindingsCollections.GetShiftMaskBindingCollection(3), ref maskCounter, keyboardDeviceIndexStart, mouseDeviceIndexStart))
            {
                return false;
            }
            if (bindingsCollections.LayersCount > 4 && !WriteMasksInternal(ref jsonMaskList, bindingsCollections.GetShiftMaskBindingCollection(4), ref maskCounter, keyboardDeviceIndexStart, mouseDeviceIndexStart))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
