/*
 * Fills the version 3.0 JSON config model from in-memory profile data: peripheral bindings per
 * layer, stick sensitivity and response-curve points, virtual stick settings, and LED modes and
 * colours for the main layer and up to four shifts. Bindings are split by their shift condition:
 * unshifted mappings go to the main collection, and shift 1 to 4 mappings go to the matching shift
 * collection. Several writers assign a JSON field only when the source value differs from a fixed
 * constant or from a paired value, so unchanged settings leave the model field as it was. The
 * sensitivity and LED writers fetch their target node through JsonGet helpers and return false
 * when such a node comes back null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Wrappers;
using reWASDCommon.Enums;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        #region Base class functions

        /// <summary>
        /// Splits the JSON mappings by shift condition and hands each share to
        /// ReadBasePeripheralBindingCollection. Mappings without a ShiftId go to bindings itself,
        /// and mappings with ShiftId 1 to 4 go to ShiftXBBindingCollections[0] to [3]. Returns true
        /// if any of those calls returned true, and false if none did or if bindings or rewasdJson
        /// is null.
        /// </summary>
        private bool ReadPeripheralBindingsFromFile(ref reWASDConfigJSON_3_0.RewasdJson rewasdJson, byte groupIndex, byte deviceIndex, bool isMouse, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators)
        {
            if (null == bindings || null == rewasdJson)
            {
                return false;
            }

            // Collects the results of the main-layer call and every shift call; once it is true it
            // stays true.
            var isHaveModify_base = false;

            // The mask and mapping lists may be null; the ?. operators below then pass null on to
            // the per-layer reader instead of throwing.
            List<reWASDConfigJSON_3_0.Mask> maskCollection_base = JsonGetMaskList(ref rewasdJson, true);

            // Device ids in the JSON mask sets are one-based, so device index 0 matches DeviceId
            // 1. A mask is kept when any entry of its set belongs to this device.
            List<reWASDConfigJSON_3_0.Mask> maskCollection_device_base = maskCollection_base?.Where(x => x.MaskMask.Set.Any(b => b.DeviceId == deviceIndex + 1)).ToList();
            List<reWASDConfigJSON_3_0.Mapping> mappingList_base = JsonGetMappingList(ref rewasdJson, true);

            // Only mappings with no shift condition belong to the main layer; the shifted ones are
            // picked out per shift further down.
            List<reWASDConfigJSON_3_0.Mapping> mappingList_base_without_shifts = mappingList_base?.FindAll(x => !x.Condition.ShiftId.HasValue);

            // The same mask list is passed by reference to the main-layer call and to every shift
            // call, so whatever the callee leaves in it is what the next call sees. The main layer
            // is read with a null shift.
            if (ReadBasePeripheralBindingCollection(ref rewasdJson, groupIndex, deviceIndex, isMouse, bindings, shiftModificators, ref maskCollection_device_base, ref mappingList_base_without_shifts, null))
            {
                isHaveModify_base = true;
            }

            // Shift layers are read only when the binding set has shift collections at all.
            if (bindings.ShiftXBBindingCollections != null)
            {
                // shiftId is the zero-based collection index, while JSON shift ids are one-based.
                // For example, loop index 2 reads JSON shift 3 into ShiftXBBindingCollections[2].
                for (var shiftId = 0; shiftId < 4; shiftId++)
                {
                    // A shift is read only when the JSON declares it. Shifts missing from
                    // rewasdJson.Shifts are skipped, and so are shifts beyond the number of shift
                    // collections.
                    if (rewasdJson.Shifts != null && rewasdJson.Shifts.Count > 0 && rewasdJson.Shifts.Exists(x => x.ShiftShift.Id == shiftId + 1))
                    {
                        reWASDConfigJSON_3_0.ShiftShift shiftShift = rewasdJson.Shifts.Find(x => x.ShiftShift.Id == shiftId + 1).ShiftShift;

                        if (shiftId < bindings.ShiftXBBindingCollections.Count)
                        {
                            // Mappings conditioned on this shift; ShiftId values outside 1 to 4
                            // are never matched by this loop and so are never read.
                            List<reWASDConfigJSON_3_0.Mapping> mappingList = mappingList_base?.FindAll(x => x.Condition.ShiftId == shiftId + 1);

                            if (ReadBasePeripheralBindingCollection(ref rewasdJson, groupIndex, deviceIndex, isMouse, bindings.ShiftXBBindingCollections[shiftId], shiftModificators, ref maskCollection_device_base, ref mappingList, shiftShift))
                            {
                                isHaveModify_base = true;
                            }
                        }
                    }
                }
            }

            return isHaveModify_base;
        }

        #region Direcdionals-section

        /// <summary>
        /// Writes the X and Y sensitivities of a directional group into the stick's sensitivity
        /// entry, which it gets through JsonGetDeviceHardwareStickSensivity. Returns false when the
        /// element or that entry is null, and otherwise true, even if neither axis was written.
        /// </summary>
        private bool FillStickSensivity(ref reWASDConfigJSON_3_0.StickElement stickElement, BaseDirectionalAnalogGroup directionalGroup)
        {
            if (null == stickElement)
            {
                return false;
            }

            reWASDConfigJSON_3_0.Sensitivity normalSensitivity = JsonGetDeviceHardwareStickSensivity(ref stickElement, true);
            if (null == normalSensitivity)
            {
                return false;
            }

            // Each axis is tested on its own and written only when its value lies in 1 to 32768
            // and is not 13573; otherwise the JSON keeps its value. For example, XSensitivity
            // 20000 is written, while 0 or 40000 leaves X as it was.
            if (directionalGroup.XSensitivity > 0 && directionalGroup.XSensitivity <= 32768 && directionalGroup.XSensitivity != 13573)
            {
                normalSensitivity.X = directionalGroup.XSensitivity;
            }
            if (directionalGroup.YSensitivity > 0 && directionalGroup.YSensitivity <= 32768 && directionalGroup.YSensitivity != 13573)
            {
                normalSensitivity.Y = directionalGroup.YSensitivity;
            }

            return true;
        }

        /// <summary>
        /// Turns a four-point horizontal and vertical deflection curve into JSON curve points with
        /// ids 1 to 4, choosing how many points to write from the shape of the curve. Points with
        /// ids 1 and 2 are always ensured; ids 3 and 4 are added only for curves that need them.
        /// Returns with nothing done when curves is null.
        /// </summary>
        private void FillStickDeflection(reWASDConfigJSON_3_0.Curves curves, JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE stickDeflection, BaseDirectionalAnalogGroup analogGroup)
        {
            if (null == curves)
            {
                return;
            }

            // Missing containers are created so the Find calls below always have a list to search.
            if (curves.Points == null)
            {
                curves.Points = new reWASDConfigJSON_3_0.Points();
            }

            if (curves.Points.Horizontal == null)
            {
                curves.Points.Horizontal = new List<reWASDConfigJSON_3_0.AnalogButtonId>();
            }

            if (curves.Points.Vertical == null)
            {
                curves.Points.Vertical = new List<reWASDConfigJSON_3_0.AnalogButtonId>();
            }

            // Ids 1 and 2 hold the start and stop of the curve and every branch below writes them,
            // so they are created first.
            if (!curves.Points.Horizontal.Exists(x => x.Id == 1))
            {
                curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 1 });
            }

            if (!curves.Points.Horizontal.Exists(x => x.Id == 2))
            {
                curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 2 });
            }

            if (!curves.Points.Vertical.Exists(x => x.Id == 1))
            {
                curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 1 });
            }

            if (!curves.Points.Vertical.Exists(x => x.Id == 2))
            {
                curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 2 });
            }

            // Checks that each of the four points on both axes is no lower than the one before it,
            // in travel and in value. A single drop, for example horizontal travel 9000 followed
            // by 8000, replaces the whole curve with a fixed preset for the group type and ends
            // the check.
            for (int i = 0; i < 3; i++)
            {
                if (stickDeflection.HorizontalPoint[i].TravelDistance > stickDeflection.HorizontalPoint[i + 1].TravelDistance ||
                    stickDeflection.HorizontalPoint[i].NewValue > stickDeflection.HorizontalPoint[i + 1].NewValue ||
                    stickDeflection.VerticalPoint[i].TravelDistance > stickDeflection.VerticalPoint[i + 1].TravelDistance ||
                    stickDeflection.VerticalPoint[i].NewValue > stickDeflection.VerticalPoint[i + 1].NewValue)
                {
                    // Preset values are set on points 0 and 2 and then copied to points 1 and 3,
                    // so a reset curve is always a two-point curve and takes the first branch
                    // below.
                    if (analogGroup.IsGyroTiltGroup)
                    {
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8000;
                        stickDeflection.HorizontalPoint[0].NewValue = 16000;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 16384;
                        stickDeflection.HorizontalPoint[2].NewValue = 32768;
                    }
                    else if (analogGroup.IsAnyTrackPadGroup)
                    {
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                        stickDeflection.HorizontalPoint[0].NewValue = 9584;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 28000;
                        stickDeflection.HorizontalPoint[2].NewValue = 32768;
                    }
                    else
                    {
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                        stickDeflection.HorizontalPoint[0].NewValue = 8195;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
                        stickDeflection.HorizontalPoint[2].NewValue = 24575;
                    }

                    stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                    stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

                    // The vertical axis takes the same preset as the horizontal one.
                    stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
                    stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
                    stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
                    stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];

                    break;
                }
            }

            // After the setup above, ids 1 and 2 are always found; the null checks below still
            // guard each write.
            reWASDConfigJSON_3_0.AnalogButtonId horizontalStart = curves.Points.Horizontal.Find(x => x.Id == 1);
            reWASDConfigJSON_3_0.AnalogButtonId verticalStart = curves.Points.Vertical.Find(x => x.Id == 1);

            reWASDConfigJSON_3_0.AnalogButtonId horizontalStop = curves.Points.Horizontal.Find(x => x.Id == 2);
            reWASDConfigJSON_3_0.AnalogButtonId verticalStop = curves.Points.Vertical.Find(x => x.Id == 2);

            // Two-point curve: on the horizontal axis, points 0 and 1 match and points 2 and 3
            // match. Start (id 1) gets point 0 and stop (id 2) gets point 2. With the general
            // stick preset, start becomes travel 8190, value 8195 and stop becomes travel 24575,
            // value 24575. Only the horizontal axis is compared in this test.
            if (stickDeflection.HorizontalPoint[0].TravelDistance == stickDeflection.HorizontalPoint[1].TravelDistance && stickDeflection.HorizontalPoint[0].NewValue == stickDeflection.HorizontalPoint[1].NewValue &&
    stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
            {
                if (null != horizontalStart)
                {
                    horizontalStart.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    horizontalStart.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (null != verticalStart)
                {
                    verticalStart.Value = stickDeflection.VerticalPoint[0].NewValue;
                    verticalStart.Travel = stickDeflection.VerticalPoint[0].TravelDistance;
                }

                if (null != horizontalStop)
                {
                    horizontalStop.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    horizontalStop.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (null != verticalStop)
                {
                    verticalStop.Value = stickDeflection.VerticalPoint[2].NewValue;
                    verticalStop.Travel = stickDeflection.VerticalPoint[2].TravelDistance;
                }
                // Returning here means ids 3 and 4 are neither created nor updated for a two-point
                // curve.
                return;
            } 

            // A curve whose first point differs from the second in both travel and value, while
            // points 1, 2 and 3 are equal on the horizontal axis. It is written like the two-point
            // case: start from point 0 and stop from point 2.
            if (stickDeflection.HorizontalPoint[0].TravelDistance != stickDeflection.HorizontalPoint[1].TravelDistance && stickDeflection.HorizontalPoint[0].NewValue != stickDeflection.HorizontalPoint[1].NewValue &&
                stickDeflection.HorizontalPoint[1].TravelDistance == stickDeflection.HorizontalPoint[2].TravelDistance && stickDeflection.HorizontalPoint[1].NewValue == stickDeflection.HorizontalPoint[2].NewValue &&
                stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
            {
                if (null != horizontalStart)
                {
                    horizontalStart.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    horizontalStart.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (null != verticalStart)
                {
                    verticalStart.Value = stickDeflection.VerticalPoint[0].NewValue;
                    verticalStart.Travel = stickDeflection.VerticalPoint[0].TravelDistance;
                }

                if (null != horizontalStop)
                {
                    horizontalStop.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    horizontalStop.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (null != verticalStop)
                {
                    verticalStop.Value = stickDeflection.VerticalPoint[2].NewValue;
                    verticalStop.Travel = stickDeflection.VerticalPoint[2].TravelDistance;
                }
                stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];

                // As in the two-point case, ids 3 and 4 are left untouched.
                return;
            } 

            // Any other shape is treated as a curve of three or four points, and id 3 is always
            // ensured for it.
            if (!curves.Points.Horizontal.Exists(x => x.Id == 3))
            {
                curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 3 });
            }
            if (!curves.Points.Vertical.Exists(x => x.Id == 3))
            {
                curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 3 });
            }

            // Id 4 is added only when point 3 differs from point 2 on either axis; when they
            // match, a three-point curve is written. An id 4 entry already in the list is neither
            // removed nor skipped, and it still receives point 3 below.
            if (stickDeflection.HorizontalPoint[3].TravelDistance != stickDeflection.HorizontalPoint[2].TravelDistance || stickDeflection.HorizontalPoint[3].NewValue != stickDeflection.HorizontalPoint[2].NewValue ||
                stickDeflection.VerticalPoint[3].TravelDistance != stickDeflection.VerticalPoint[2].TravelDistance || stickDeflection.VerticalPoint[3].NewValue != stickDeflection.VerticalPoint[2].NewValue)
            {

                if (!curves.Points.Horizontal.Exists(x => x.Id == 4))
                {
                    curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 4 });
                }
                if (!curves.Points.Vertical.Exists(x => x.Id == 4))
                {
                    curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId() { Id = 4 });
                }
            }

            reWASDConfigJSON_3_0.AnalogButtonId horizontalThree = curves.Points.Horizontal.Find(x => x.Id == 3);
            reWASDConfigJSON_3_0.AnalogButtonId verticalThree = curves.Points.Vertical.Find(x => x.Id == 3);

            reWASDConfigJSON_3_0.AnalogButtonId horizontalFour = curves.Points.Horizontal.Find(x => x.Id == 4);
            reWASDConfigJSON_3_0.AnalogButtonId verticalFour = curves.Points.Vertical.Find(x => x.Id == 4);

            // Ids 1 to 4 take the values of points 0 to 3 in order.
            if (null != horizontalStart)
            {
                horizontalStart.Value = stickDeflection.HorizontalPoint[0].NewValue;
                horizontalStart.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
            }

            if (null != verticalStart)
            {
                verticalStart.Value = stickDeflection.HorizontalPoint[0].NewValue;
                verticalStart.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
            }

            if (null != horizontalStop)
            {
                horizontalStop.Value = stickDeflection.HorizontalPoint[1].NewValue;
                horizontalStop.Travel = stickDeflection.HorizontalPoint[1].TravelDistance;
            }

            if (null != verticalStop)
            {
                verticalStop.Value = stickDeflection.HorizontalPoint[1].NewValue;
                verticalStop.Travel = stickDeflection.HorizontalPoint[1].TravelDistance;
            }

            if (null != horizontalThree)
            {
                horizontalThree.Value = stickDeflection.HorizontalPoint[2].NewValue;
                horizontalThree.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
            }

            if (null != verticalThree)
            {
                verticalThree.Value = stickDeflection.HorizontalPoint[2].NewValue;
                verticalThree.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
            }

            if (null != horizontalFour)
            {
                horizontalFour.Value = stickDeflection.HorizontalPoint[3].NewValue;
                horizontalFour.Travel = stickDeflection.HorizontalPoint[3].TravelDistance;
            }

            if (null != verticalFour)
            {
                verticalFour.Value = stickDeflection.HorizontalPoint[3].NewValue;
                verticalFour.Travel = stickDeflection.HorizontalPoint[3].TravelDistance;
            }
        }

        #endregion // Direcdionals-section

        #region VirtualGamepad-section

        /// <summary>
        /// Copies virtual stick settings into the JSON stick. Each field is assigned only when it
        /// differs from a fixed value or, for the Y fields, from its X counterpart; fields that are
        /// not assigned keep whatever virtualStick already holds.
        /// </summary>
        private void WriteVirtualDeviceSticksSettings(ref reWASDConfigJSON_3_0.VirtualStick virtualStick, VirtualStickSettings virtualStickSettings, bool writeExternalNintendoSwitchProStickFlashDeadzone = false)
        {
            // The values 7000, 32768, 8, 1 and 1 are not assigned, for initial deflection, max
            // deflection, initial speed, acceleration and X multiplier respectively. For example,
            // InitialSpeed 8 is skipped and 12 is written.
            if (virtualStickSettings.InitialDeflection != 7000u)
            {
                virtualStick.InitialDeflection = virtualStickSettings.InitialDeflection;
            }

            if (virtualStickSettings.MaxDeflection != 32768u)
            {
                virtualStick.MaxDeflection = virtualStickSettings.MaxDeflection;
            }

            if (virtualStickSettings.InitialSpeed != 8u)
            {
                virtualStick.InitialSpeed = virtualStickSettings.InitialSpeed;
            }

            if (virtualStickSettings.Acceleration != 1u)
            {
                virtualStick.Acceleration = virtualStickSettings.Acceleration;
            }

            if (virtualStickSettings.MultiplierX != 1u)
            {
                virtualStick.MultiplierX = virtualStickSettings.MultiplierX;
            }

            // Separate Y values are written only for a non-radial stick; a radial stick writes
            // none of them. A Y value equal to its X value is not assigned, so InitialSpeed 12
            // with InitialSpeedY 12 writes nothing for Y.
            if (!virtualStickSettings.IsRadial)
            {
                if (virtualStickSettings.InitialDeflectionY != virtualStickSettings.InitialDeflection)
                {
                    virtualStick.InitialDeflectionY = virtualStickSettings.InitialDeflectionY;
                }

                if (virtualStickSettings.InitialSpeedY != virtualStickSettings.InitialSpeed)
                {
                    virtualStick.InitialSpeedY = virtualStickSettings.InitialSpeedY;
                }

                if (virtualStickSettings.AccelerationY != virtualStickSettings.Acceleration)
                {
                    virtualStick.AccelerationY = virtualStickSettings.AccelerationY;
                }

                if (virtualStickSettings.MultiplierY != virtualStickSettings.MultiplierX)
                {
                    virtualStick.MultiplierY = virtualStickSettings.MultiplierY;
                }
            }

            // The flash deadzone is written only when the caller asks for it, the value is not
            // 150, and it is at most 1500. A value of 1600 or 150 leaves the field as it was.
            if (writeExternalNintendoSwitchProStickFlashDeadzone && virtualStickSettings.NintendoSwitchProStickFlashDeadzone != 150 && virtualStickSettings.NintendoSwitchProStickFlashDeadzone <= 1500)
            {
                virtualStick.FlashDeadzone = virtualStickSettings.NintendoSwitchProStickFlashDeadzone;
            }
        }

        #endregion // VirtualGamepad-section

        #region LED-section

        /// <summary>
        /// Replaces the list contents with the colour's red, green and blue channels in that order,
        /// so the list always ends with exactly three entries. For example, a colour of (255, 0,
        /// 128) gives [255, 0, 128].
        /// </summary>
        private void LedFillRGB(ref List<long> led, zColor ledColor)
        {
            led.Clear();
            led.Add(ledColor.R);
            led.Add(ledColor.G);
            led.Add(ledColor.B);
        }

        /// <summary>
        /// Maps each of the six named profile colour modes to the JSON mode of the same name; any
        /// other value, including 0, becomes Solid. The callers here only pass modes other than 0.
        /// </summary>
        private reWASDConfigJSON_3_0.LedDefaultMode LedConvertColorMode(LEDColorMode ledColorMode)
        {
            switch (ledColorMode)
            {
                case LEDColorMode.Solid:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Solid;
                case LEDColorMode.Shimmer:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Shimmer;
                case LEDColorMode.Heartbeat:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Heartbeat;
                case LEDColorMode.Stroboscope:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Stroboscope;
                case LEDColorMode.Rainbow:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Rainbow;
                case LEDColorMode.Breath:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Breath;
                default:
                    return reWASDConfigJSON_3_0.LedDefaultMode.Solid;
            }
        }

        /// <summary>
        /// Writes the LED mode, loop flag and colour for the main layer and for Shift1 to Shift4
        /// into the JSON LED class. Returns false when the JSON root, the LED class or the shift
        /// list cannot be obtained, and true otherwise.
        /// </summary>
        private bool WriteLedSettings(ConfigData bindingsCollections)
        {
            reWASDConfigJSON_3_0.RewasdJson rewasdJson = JsonGet(false);
            if (null == rewasdJson)
            {
                return false;
            }

            // A colour mode of 0 means "not set" for each layer, and of the main layer and Shift1
            // to Shift4 only those the profile holds are written. If no layer is set, nothing is
            // written and the call still returns true.
            bool haveModifyInShifts = bindingsCollections.AdditionalData.Skip(1).Take(4).Any(layer => layer.LEDSettings.LEDColorMode != 0);
            // The combined flag includes the shifts, so the LED class below is fetched when either
            // the main layer or any shift is set. haveModifyInShifts alone decides whether the
            // shift list is touched later.
            bool haveModifyInCollection = bindingsCollections.AdditionalData[0].LEDSettings.LEDColorMode != 0 || haveModifyInShifts;

            if (!haveModifyInCollection)
            {
                return true;
            }

            reWASDConfigJSON_3_0.LedClass ledClass = JsonGetConfigLedClass(ref rewasdJson, true);
            if (null == ledClass)
            {
                return false;
            }

            // For the main layer, Mode is always assigned when its mode is set. Loop is only ever
            // set to true, never to false, so a loop flag already true in the JSON stays true.
            if (bindingsCollections.AdditionalData[0].LEDSettings.LEDColorMode != 0)
            {
                reWASDConfigJSON_3_0.LedDefaultClass ledDefaultClass = JsonGetConfigLedDefaultClass(ref ledClass, true);
                // If the default LED entry cannot be obtained, the main layer is skipped without
                // an error and the shift layers are still written.
                if (null != ledDefaultClass)
                {
                    ledDefaultClass.Mode = LedConvertColorMode(bindingsCollections.AdditionalData[0].LEDSettings.LEDColorMode);
                    if (bindingsCollections.AdditionalData[0].LEDSettings.IsLoop)
                    {
                        ledDefaultClass.Loop = true;
                    }

                    // The colour is written only when any channel differs from the main layer's
                    // constant colour. The existing colour list is then emptied and given a single
                    // RGB triple; a colour equal to the constant leaves Colors as it was.
                    if (bindingsCollections.AdditionalData[0].LEDSettings.LEDColor.R != Constants.LEDColorMainCollection.R || bindingsCollections.AdditionalData[0].LEDSettings.LEDColor.G != Constants.LEDColorMainCollection.G || bindingsCollections.AdditionalData[0].LEDSettings.LEDColor.B != Constants.LEDColorMainCollection.B)
                    {
                        if (ledDefaultClass.Colors == null)
                        {
                            ledDefaultClass.Colors = new List<List<long>>();
                        }
                        ledDefaultClass.Colors.Clear();
                        List<long> mainItemLed = new List<long>();
                        LedFillRGB(ref mainItemLed, bindingsCollections.AdditionalData[0].LEDSettings.LEDColor);
                        ledDefaultClass.Colors.Add(mainItemLed);
                    }
                }
            }

            // With no shift layer set, the existing shift list in the JSON is left as it is.
            if (!haveModifyInShifts)
            {
                return true;
            }

            List<reWASDConfigJSON_3_0.LedShiftElement> ledShiftElements = JsonGetConfigLedShiftElementList(ref ledClass, true);
            if (null == ledShiftElements)
            {
                return false;
            }
            // The shift list is rebuilt from scratch. Entries for layers that are no longer set
            // are dropped, and the list ends with one entry per written layer, in ShiftId order 1
            // to 4.
            ledShiftElements.Clear();


            // Shift1 is written whenever its mode is set, while Shift2 to Shift4 also need
            // LayersCount to exceed their index. For example, with LayersCount 3 and modes set on
            // shifts 1 and 3, only shift 1 is written.
            if (bindingsCollections.AdditionalData[1].LEDSettings.LEDColorMode != 0)
            {
                reWASDConfigJSON_3_0.LedShiftElement ledShift1Element = new reWASDConfigJSON_3_0.LedShiftElement() { ShiftId = 1, Mode = LedConvertColorMode(bindingsCollections.AdditionalData[1].LEDSettings.LEDColorMode) };
                // As for the main layer, a shift's Loop is set only when IsLoop is true, and its
                // colour only when it differs from that shift's own constant colour.
                if (bindingsCollections.AdditionalData[1].LEDSettings.IsLoop)
                {
                    ledShift1Element.Loop = true;
                }

                if (bindingsCollections.AdditionalData[1].LEDSettings.LEDColor.R != Constants.LEDColorShift1Collection.R || bindingsCollections.AdditionalData[1].LEDSettings.LEDColor.G != Constants.LEDColorShift1Collection.G || bindingsCollections.AdditionalData[1].LEDSettings.LEDColor.B != Constants.LEDColorShift1Collection.B)
                {
                    if (ledShift1Element.Colors == null)
                    {
                        ledShift1Element.Colors = new List<List<long>>();
                    }
                    ledShift1Element.Colors.Clear();
                    List<long> shift1Led = new List<long>();
                    LedFillRGB(ref shift1Led, bindingsCollections.AdditionalData[1].LEDSettings.LEDColor);
                    ledShift1Element.Colors.Add(shift1Led);
                }

                ledShiftElements.Add(ledShift1Element);
            }

            // Shift2 needs at least three layers and compares against LEDColorShift2Collection.
            if (bindingsCollections.LayersCount > 2 && bindingsCollections.AdditionalData[2].LEDSettings.LEDColorMode != 0)
            {
                reWASDConfigJSON_3_0.LedShiftElement ledShift2Element = new reWASDConfigJSON_3_0.LedShiftElement() { ShiftId = 2, Mode = LedConvertColorMode(bindingsCollections.AdditionalData[2].LEDSettings.LEDColorMode) };
                if (bindingsCollections.AdditionalData[2].LEDSettings.IsLoop)
                {
                    ledShift2Element.Loop = true;
                }

                if (bindingsCollections.AdditionalData[2].LEDSettings.LEDColor.R != Constants.LEDColorShift2Collection.R || bindingsCollections.AdditionalData[2].LEDSettings.LEDColor.G != Constants.LEDColorShift2Collection.G || bindingsCollections.AdditionalData[2].LEDSettings.LEDColor.B != Constants.LEDColorShift2Collection.B)
                {
                    if (ledShift2Element.Colors == null)
                    {
                        ledShift2Element.Colors = new List<List<long>>();
                    }
                    ledShift2Element.Colors.Clear();
                    List<long> shift2Led = new List<long>();
                    LedFillRGB(ref shift2Led, bindingsCollections.AdditionalData[2].LEDSettings.LEDColor);
                    ledShift2Element.Colors.Add(shift2Led);
                }

                ledShiftElements.Add(ledShift2Element);
            }

            // Shift3 needs at least four layers and compares against LEDColorShift3Collection.
            if (bindingsCollections.LayersCount > 3 && bindingsCollections.AdditionalData[3].LEDSettings.LEDColorMode != 0)
            {
                reWASDConfigJSON_3_0.LedShiftElement ledShift3Element = new reWASDConfigJSON_3_0.LedShiftElement() { ShiftId = 3, Mode = LedConvertColorMode(bindingsCollections.AdditionalData[3].LEDSettings.LEDColorMode) };
                if (bindingsCollections.AdditionalData[3].LEDSettings.IsLoop)
                {
                    ledShift3Element.Loop = true;
                }

                if (bindingsCollections.AdditionalData[3].LEDSettings.LEDColor.R != Constants.LEDColorShift3Collection.R || bindingsCollections.AdditionalData[3].LEDSettings.LEDColor.G != Constants.LEDColorShift3Collection.G || bindingsCollections.AdditionalData[3].LEDSettings.LEDColor.B != Constants.LEDColorShift3Collection.B)
                {
                    if (ledShift3Element.Colors == null)
                    {
                        ledShift3Element.Colors = new List<List<long>>();
                    }
                    ledShift3Element.Colors.Clear();
                    List<long> shift3Led = new List<long>();
                    LedFillRGB(ref shift3Led, bindingsCollections.AdditionalData[3].LEDSettings.LEDColor);
                    ledShift3Element.Colors.Add(shift3Led);
                }

                ledShiftElements.Add(ledShift3Element);
            }

            // Shift4 needs at least five layers and compares against LEDColorShift4Collection.
            if (bindingsCollections.LayersCount > 4 && bindingsCollections.AdditionalData[4].LEDSettings.LEDColorMode != 0)
            {
                reWASDConfigJSON_3_0.LedShiftElement ledShift4Element = new reWASDConfigJSON_3_0.LedShiftElement() { ShiftId = 4, Mode = LedConvertColorMode(bindingsCollections.AdditionalData[4].LEDSettings.LEDColorMode) };
                if (bindingsCollections.AdditionalData[4].LEDSettings.IsLoop)
                {
                    ledShift4Element.Loop = true;
                }

                if (bindingsCollections.AdditionalData[4].LEDSettings.LEDColor.R != Constants.LEDColorShift4Collection.R || bindingsCollections.AdditionalData[4].LEDSettings.LEDColor.G != Constants.LEDColorShift4Collection.G || bindingsCollections.AdditionalData[4].LEDSettings.LEDColor.B != Constants.LEDColorShift4Collection.B)
                {
                    if (ledShift4Element.Colors == null)
                    {
                        ledShift4Element.Colors = new List<List<long>>();
                    }
                    ledShift4Element.Colors.Clear();
                    List<long> shift4Led = new List<long>();
                    LedFillRGB(ref shift4Led, bindingsCollections.AdditionalData[4].LEDSettings.LEDColor);
                    ledShift4Element.Colors.Add(shift4Led);
                }

                ledShiftElements.Add(ledShift4Element);
            }

            // This point is also reached when every set shift was filtered out by LayersCount; the
            // shift list is then left empty and the call still returns true.
            return true;
        }

        #endregion // LED-section
        #endregion
    }
}
