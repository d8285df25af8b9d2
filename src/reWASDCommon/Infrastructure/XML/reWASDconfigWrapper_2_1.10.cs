/*
 * Turns an in-memory binding collection into the version 2.1 XML config held in _reWASDconfig and
 * saves it to a file. WriteBindingsToFile packs the stick and trigger thresholds into one zone
 * array and writes scalar settings only when they fall in accepted ranges. It writes zone data
 * only for regions that changed, then the base layer's bindings, then one shift entry per shift
 * collection, dropping any shift that ends up empty. ShiftModificatorDictionary and
 * ShiftModificator describe, per layer number, whether a gamepad button activates the layer and
 * whether it toggles. The same zone array and modificator dictionary are passed to every
 * WriteBaseGamepadBindingCollection call, after the zone conversion and CheckZones have already
 * run on the array.
 */
using JalraLia.NET.Common.Extensions;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.XBUtilModel;
using Binding = System.Windows.Data.Binding;
using reWASDConfigXML_2_1;
using System;
using System.Collections.Generic;
using JalraLia.NET.Common.Utils;
using static BelsaZo.GeneratorUtils;
using static XBEliteWPF.Infrastructure.KeyBindingsModel.XBConstants;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        #region Public methods


        /// <summary>
        /// Create a file that represents the bindings change
        /// </summary>
        /// <param name="fileName">file to save bindings</param>
        /// <param name="bindings">all bindings</param>
        public void WriteBindingsToFile(string fileName, MainXBBindingCollection bindings)
        {
            // Built once per write; the shift loop below reads it by layer number to decide which
            // button, description and toggle flag each shift entry gets.
            ShiftModificatorDictionary shiftModificators = CreateDefaultShiftModificatorsCollection();

            // Exactly 18 values are assigned below (six per stick and three per trigger), the same
            // count as the array length.
            ushort[] zones = CreateInitializedArray<ushort>(18); // prepare the array to work with zones
            // Only the Low, Med and High levels are stored, in the slots named 1, 3 and 5 for each
            // axis or trigger.
            zones[(int)Zones.LeftStickX1] = bindings.LeftStickDirectionalGroup.XLow;
            zones[(int)Zones.LeftStickX3] = bindings.LeftStickDirectionalGroup.XMed;
            zones[(int)Zones.LeftStickX5] = bindings.LeftStickDirectionalGroup.XHigh;
            zones[(int)Zones.LeftStickY1] = bindings.LeftStickDirectionalGroup.YLow;
            zones[(int)Zones.LeftStickY3] = bindings.LeftStickDirectionalGroup.YMed;
            zones[(int)Zones.LeftStickY5] = bindings.LeftStickDirectionalGroup.YHigh;

            zones[(int)Zones.RightStickX1] = bindings.RightStickDirectionalGroup.XLow;
            zones[(int)Zones.RightStickX3] = bindings.RightStickDirectionalGroup.XMed;
            zones[(int)Zones.RightStickX5] = bindings.RightStickDirectionalGroup.XHigh;
            zones[(int)Zones.RightStickY1] = bindings.RightStickDirectionalGroup.YLow;
            zones[(int)Zones.RightStickY3] = bindings.RightStickDirectionalGroup.YMed;
            zones[(int)Zones.RightStickY5] = bindings.RightStickDirectionalGroup.YHigh;

            zones[(int)Zones.LeftTrigger1] = bindings.LeftTrigger.Low;
            zones[(int)Zones.LeftTrigger3] = bindings.LeftTrigger.Med;
            zones[(int)Zones.LeftTrigger5] = bindings.LeftTrigger.High;
            zones[(int)Zones.RightTrigger1] = bindings.RightTrigger.Low;
            zones[(int)Zones.RightTrigger3] = bindings.RightTrigger.Med;
            zones[(int)Zones.RightTrigger5] = bindings.RightTrigger.High;
            // Runs in place through ref and before CheckZones and the change tests, so everything
            // after this line sees the converted trigger values rather than the ones read from
            // bindings.
            XBUtils.ConvertTriggerThresholdsToOldRange(ref zones);

            // save application version
            _reWASDconfig.app_version = 6.ToString() + "." + 2.ToString() + "." + 1.ToString();

            // save mouse sensitivity
            if (bindings.MouseSensitivity > 0 && bindings.MouseSensitivity <= 16)
                _reWASDconfig.config.mouse_sensitivity.value = bindings.MouseSensitivity.ToString();

            // save mouse deflection
            if (bindings.MouseDeflection > 0 && bindings.MouseDeflection <= 16)
                _reWASDconfig.config.mouse_deflection.value = bindings.MouseDeflection.ToString();

            // save wheel deflection
            if (bindings.WheelDeflection > 0 && bindings.WheelDeflection <= 16)
                _reWASDconfig.config.wheel_deflection.value = bindings.WheelDeflection.ToString();

            // save mouse acceleration
            if (bindings.MouseAcceleration <= 16)
                _reWASDconfig.config.mouse_acceleration.value = bindings.MouseAcceleration.ToString();

            // save left stick X sensitivity
            if (bindings.LeftStickDirectionalGroup.XSensitivity > 0 && bindings.LeftStickDirectionalGroup.XSensitivity <= 32768 && bindings.LeftStickDirectionalGroup.XSensitivity != 13573)
                GetStick(_reWASDconfig.common, stickName.left, true).x_sensitivity = bindings.LeftStickDirectionalGroup.XSensitivity.ToString();

            // save left stick Y sensitivity
            if (bindings.LeftStickDirectionalGroup.YSensitivity > 0 && bindings.LeftStickDirectionalGroup.YSensitivity <= 32768 && bindings.LeftStickDirectionalGroup.YSensitivity != 13573)
                GetStick(_reWASDconfig.common, stickName.left, true).y_sensitivity = bindings.LeftStickDirectionalGroup.YSensitivity.ToString();

            // save right stick X sensitivity
            if (bindings.RightStickDirectionalGroup.XSensitivity > 0 && bindings.RightStickDirectionalGroup.XSensitivity <= 32768 && bindings.RightStickDirectionalGroup.XSensitivity != 13573)
                GetStick(_reWASDconfig.common, stickName.right, true).x_sensitivity = bindings.RightStickDirectionalGroup.XSensitivity.ToString();

            // save right stick Y sensitivity
            if (bindings.RightStickDirectionalGroup.YSensitivity > 0 && bindings.RightStickDirectionalGroup.YSensitivity <= 32768 && bindings.RightStickDirectionalGroup.YSensitivity != 13573)
                GetStick(_reWASDconfig.common, stickName.right, true).y_sensitivity = bindings.RightStickDirectionalGroup.YSensitivity.ToString();


            // save Application name
            if (!string.IsNullOrEmpty(bindings.AppName))
                _reWASDconfig.config.app_name.Value = bindings.AppName;

            // save Process Names
            if (bindings.ProcessNames?.Count > 0)
            {
                // Joins the names with ";" only between entries, so ["a.exe", "b.exe"] becomes
                // "a.exe;b.exe" with no leading or trailing separator; a null or empty list never
                // reaches here because null?.Count > 0 is false.
                string processNames = "";
                for (int i = 0; i < bindings.ProcessNames.Count; ++i)
                {
                    if (i > 0)
                        processNames += ";";
                    processNames += bindings.ProcessNames[i];
                }
                _reWASDconfig.config.process_name.Value = processNames;
            }

            // save Comment
            if (!string.IsNullOrEmpty(bindings.Comment))
                _reWASDconfig.config.comment.Value = bindings.Comment;

            // save Author
            if (!string.IsNullOrEmpty(bindings.Author))
                _reWASDconfig.config.author.Value = bindings.Author;

            // Passed by ref, so it may rewrite the zone values that the four change tests and fill
            // calls below read.
            CheckZones(ref zones);

            // Each region is filled only when its zones differ, so an unchanged region writes no
            // zone data for that stick or trigger into common.
            if (IsLeftStickZonesChanged(zones))
                FillLeftStickZones(_reWASDconfig.common, zones);

            if (IsRightStickZonesChanged(zones))
                FillRightStickZones(_reWASDconfig.common, zones);

            if (IsLeftTriggerZonesChanged(zones))
                FillLeftTriggerZones(_reWASDconfig.common, zones);

            if (IsRightTriggerZonesChanged(zones))
                FillRightTriggerZones(_reWASDconfig.common, zones);

            // Only a true flag is written; false leaves hardware_apply untouched rather than
            // setting it to false.
            if (bindings.IsHardwareDeadzoneLeftTrigger)
                GetTrigger(_reWASDconfig.common, triggerName.left, true).hardware_apply = true;

            if (bindings.IsHardwareDeadzoneRightTrigger)
                GetTrigger(_reWASDconfig.common, triggerName.right, true).hardware_apply = true;

            // Upper bound here is exclusive (32768 is skipped), unlike the inclusive bound used
            // for stick sensitivity. Integer division by 32 scales the value, e.g. 32000 becomes
            // "1000" and 32767 becomes "1023".
            if (bindings.LeftTrigger.RightDeadZone > 0 && bindings.LeftTrigger.RightDeadZone < 32768)
                GetTrigger(_reWASDconfig.common, triggerName.left, true).max = (bindings.LeftTrigger.RightDeadZone / 32).ToString();

            if (bindings.RightTrigger.RightDeadZone > 0 && bindings.RightTrigger.RightDeadZone < 32768)
                GetTrigger(_reWASDconfig.common, triggerName.right, true).max = (bindings.RightTrigger.RightDeadZone / 32).ToString();


            // Read once and used twice: handed to the base-layer write and then iterated to build
            // each shift entry.
            var shiftXBBindingCollections = bindings.ShiftXBBindingCollections;
            // The base layer goes into common with all six default-equality flags false and
            // receives the shift collections, whereas each shift layer below receives null in that
            // position.
            WriteBaseGamepadBindingCollection(_reWASDconfig.common, bindings, shiftModificators, zones, shiftXBBindingCollections, false, false, false, false, false, false, true);


            // shifts
            if (shiftXBBindingCollections.Count > 0)
            {
                // index of the current shift layer
                int currentActiveLayer = 0;
                // Layers are numbered by their position in this list, starting at 0; that position
                // is cast to ShiftModificatorNum to look up the layer's modificator.
                foreach (ShiftXBBindingCollection collection in shiftXBBindingCollections)
                {
                    // try to find shift by gamepad button id
                    reWASDConfigXML_2_1.shift shift;
                    // The < 4 test is checked first, so the dictionary is never indexed for layer
                    // 4 or later; those layers always take the plain-shift branch.
                    if (currentActiveLayer < 4 && shiftModificators[(ShiftModificatorNum)currentActiveLayer].IsGamepad)
                    {
                        // this is gamepad button
                        var shiftModificatorButton = shiftModificators[(ShiftModificatorNum)currentActiveLayer].GamepadButton;
                        // A shift entry is keyed by the button's numeric value as a string, so two
                        // layers bound to the same button reuse one entry instead of adding a
                        // duplicate.
                        if (!_reWASDconfig.shifts.Exists(x => x.button_id == ((ushort)shiftModificatorButton).ToString()))
                        {
                            // lets add it
                            _reWASDconfig.shifts.Add(new reWASDConfigXML_2_1.shift
                            {
                                button_id = ((ushort)shiftModificatorButton).ToString()
                            });
                        }
                        // Cannot come back null, because the block above adds an entry with this
                        // button_id whenever none exists.
                        shift = _reWASDconfig.shifts.Find(x => x.button_id == ((ushort)shiftModificatorButton).ToString());
                        // An empty description leaves any existing shift.description unchanged
                        // rather than clearing it.
                        var description = XBUtils.GetGamepadButtonDescription(shiftModificatorButton);
                        if (description != "")
                        {
                            shift.description = description;
                        }
                        // Toggle is only ever switched on here; a reused entry that already has
                        // toggle set keeps it even if this layer's modificator is not a toggle.
                        if (shiftModificators[(ShiftModificatorNum)currentActiveLayer].IsToggle)
                        {
                            shift.toggle = true;
                        }
                    }
                    else
                    {
                        // add just simple shift
                        shift = new reWASDConfigXML_2_1.shift();
                        // This entry has no button_id, so it is always a new element and is never
                        // matched by the Exists and Find lookups above.
                        _reWASDconfig.shifts.Add(shift);
                    }
                    // compare with defaults to prevent saving defaults
                    bool buttonShoulderDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BUTTON_9].ActivatorXBBindingDictionary, collection[GamepadButton.BUTTON_9].ActivatorXBBindingDictionary);

                    // Each flag compares the base layer (bindings) with this shift layer
                    // (collection) for the same control; true means the shift layer's activator
                    // mappings equal the base layer's for that control.
                    bool buttonThumbstickLeftLowDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_LOW].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_LEFT_THUMBSTICK_LOW].ActivatorXBBindingDictionary);
                    bool buttonThumbstickLeftMedDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_MED].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_LEFT_THUMBSTICK_MED].ActivatorXBBindingDictionary);
                    bool buttonThumbstickLeftHighDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_LEFT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_LEFT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary);

                    bool buttonThumbstickLeftLeftDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary, collection.LeftStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickLeftUpDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary, collection.LeftStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickLeftRightDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary, collection.LeftStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickLeftDownDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.LeftStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary, collection.LeftStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary);

                    // True only when all three thumbstick levels match the base layer; a single
                    // differing level makes the whole group count as changed.
                    bool buttonThumbstickLeftAllDefaultMappingsEqual = buttonThumbstickLeftLowDefaultMappingsEqual && buttonThumbstickLeftMedDefaultMappingsEqual && buttonThumbstickLeftHighDefaultMappingsEqual;
                    // Likewise requires all four directions of the left stick to match before the
                    // direction group is treated as equal to the base layer.
                    bool buttonStickLeftDirectionAllDefaultMappingsEqual = buttonThumbstickLeftLeftDirectionDefaultMappingsEqual && buttonThumbstickLeftUpDirectionDefaultMappingsEqual && buttonThumbstickLeftRightDirectionDefaultMappingsEqual && buttonThumbstickLeftDownDirectionDefaultMappingsEqual;


                    // Same comparison for the right-side counterpart of BUTTON_9.
                    bool buttonShoulderRightDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BUTTON_10].ActivatorXBBindingDictionary, collection[GamepadButton.BUTTON_10].ActivatorXBBindingDictionary);

                    // The right-stick checks mirror the left-stick checks above, control for
                    // control.
                    bool buttonThumbstickRightLowDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_LOW].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_RIGHT_THUMBSTICK_LOW].ActivatorXBBindingDictionary);
                    bool buttonThumbstickRightMedDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_MED].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_RIGHT_THUMBSTICK_MED].ActivatorXBBindingDictionary);
                    bool buttonThumbstickRightHighDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings[GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary, collection[GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH].ActivatorXBBindingDictionary);

                    bool buttonThumbstickRightLeftDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary, collection.RightStickDirectionalGroup.LeftDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickRightUpDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary, collection.RightStickDirectionalGroup.UpDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickRightRightDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary, collection.RightStickDirectionalGroup.RightDirectionValue.ActivatorXBBindingDictionary);
                    bool buttonThumbstickRightDownDirectionDefaultMappingsEqual = XBUtils.IsActivatorDictionaryMappingsEqual(bindings.RightStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary, collection.RightStickDirectionalGroup.DownDirectionValue.ActivatorXBBindingDictionary);


                    // All three right thumbstick levels must match for this to be true.
                    bool buttonThumbstickRightAllDefaultMappingsEqual = buttonThumbstickRightLowDefaultMappingsEqual && buttonThumbstickRightMedDefaultMappingsEqual && buttonThumbstickRightHighDefaultMappingsEqual;
                    // All four right-stick directions must match for this to be true.
                    bool buttonStickRightDirectionAllDefaultMappingsEqual = buttonThumbstickRightLeftDirectionDefaultMappingsEqual && buttonThumbstickRightUpDirectionDefaultMappingsEqual && buttonThumbstickRightRightDirectionDefaultMappingsEqual && buttonThumbstickRightDownDirectionDefaultMappingsEqual;


                    // The six flags tell the writer which control groups of this layer equal the
                    // base layer, by the comment above, to keep defaults out of the saved file;
                    // passing null for the shift collections keeps shift data from being written
                    // inside a shift.
                    WriteBaseGamepadBindingCollection(shift, collection, shiftModificators, zones, null, buttonShoulderDefaultMappingsEqual, buttonThumbstickLeftAllDefaultMappingsEqual, buttonStickLeftDirectionAllDefaultMappingsEqual, buttonShoulderRightDefaultMappingsEqual, buttonThumbstickRightAllDefaultMappingsEqual, buttonStickRightDirectionAllDefaultMappingsEqual, true);

                    // Checked after the write, so a layer whose every control was skipped leaves
                    // no button, stick or trigger data and is removed.
                    if (shift.button.Count == 0 && shift.stick.Count == 0 && shift.trigger.Count == 0)
                    {
                        // Removes the same entry that was added or found for this layer; with a
                        // shared button entry, it is removed only if no layer left data in it.
                        _reWASDconfig.shifts.Remove(shift); // remove empty shifts
                    }
                    // Advances for every collection, including removed ones, so layer numbers stay
                    // tied to list positions.
                    currentActiveLayer++;
                }
            }

            // save bindings to file
            _reWASDconfig.SaveToFile(fileName, out Exception theEx);
            // A failed save is traced and then rethrown, so the caller can tell from this method
            // whether the file was written.
            if (theEx != null)
            {
                // Traced with the method name so the failure can be found in the log before the
                // exception propagates.
                Tracer.TraceException(theEx, "WriteBindingsToFile");
                throw theEx;
            }
        }

        #endregion Public methods

        #region Private classes

        /// <summary>
        /// Maps a layer number to its modificator; WriteBindingsToFile reads it with the indexer,
        /// which throws for a missing key.
        /// </summary>
        private class ShiftModificatorDictionary : Dictionary<ShiftModificatorNum, ShiftModificator>
        {
            /// <summary>
            /// Offers a null-returning lookup: a missing key gives null instead of throwing, and
            /// ContainsKey is checked before the indexer is used.
            /// </summary>
            public ShiftModificator TryGetValue(ShiftModificatorNum key)
            {
                if (!ContainsKey(key)) return null;
                return this[key];
            }
        }
        /// <summary>
        /// IsGamepad and GamepadButton, which WriteBindingsToFile reads, are not declared in this
        /// class, so they come from AssociatedControllerButton.
        /// </summary>
        private class ShiftModificator : AssociatedControllerButton
        {
            #region Public properties

            /// <summary>
            /// Shift modificator number
            /// </summary>
            public ShiftModificatorNum ShiftModificatorNum { get; set; }

            /// <summary>
            /// Collection shift modificators located
            /// </summary>
            public ShiftModificatorDictionary HostCollection { get; set; }

            /// <summary>
            /// Shift modificator description
            /// </summary>
            public string Description { get; set; }

            /// <summary>
            /// Is shift toggle
            /// </summary>
            public bool IsToggle { get; set; }

            #endregion Public properties

            #region Constructor and destructor

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="hostCollection">Collection of modificator where current modificatior located</param>
            /// <param name="shiftModificatorNum">Modificator number</param>
            public ShiftModificator(ShiftModificatorDictionary hostCollection, ShiftModificatorNum shiftModificatorNum) : base()
            {
                // Keeps a back-reference to the owning dictionary; the constructor does not add
                // this modificator to it, so the caller must insert it under the same number.
                HostCollection = hostCollection;
                // Stores the layer number this modificator belongs to; the caller must insert it
                // under this same key for the number and the key to agree.
                ShiftModificatorNum = shiftModificatorNum;
            }

            #endregion Constructor and destructor
        }

        #endregion private classes
    }
}
