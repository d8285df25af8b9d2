/*
 * Converts in-memory stick-deflection curves, virtual stick settings and LED settings into objects
 * of the version 3.0 JSON config, as part of the ConfigJSON_3_0 class. FillStickDeflection first
 * resets a four-point curve whose points decrease. It then writes two, three or four numbered
 * curve entries, depending on how many distinct points the curve has.
 * WriteVirtualDeviceSticksSettings and the LED code assign a setting only when it differs from a
 * fixed default, so default values are not written. WriteLedSettings fetches the JSON root once,
 * then uses LedConvertColorMode and LedFillRGB to fill the main LED defaults and a rebuilt list of
 * per-shift entries.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Wrappers;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using System.Collections.Generic;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Writes the four horizontal and four vertical points of stickDeflection into
        /// curves.Points as entries keyed by Id 1 to 4. The points in stickDeflection may be
        /// rewritten first. A null curves returns at once and changes nothing.
        /// </summary>
        private void FillStickDeflection(reWASDConfigJSON_3_0.Curves curves, JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE stickDeflection, BaseDirectionalAnalogGroup analogGroup)
        {
            if (curves == null)
            {
                return;
            }

            // Points and both axis lists are created on demand, so the Exists and Find calls below
            // never run on a null list.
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

            // Ids 1 and 2 must be present in both axes, because every branch below writes them;
            // Ids 3 and 4 are added later only when the curve shape needs them. An existing entry
            // with a matching Id is reused rather than duplicated.
            if (curves.Points.Horizontal.Exists(x => x.Id == 1) == false)
            {
                curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 1 });
            }

            if (curves.Points.Horizontal.Exists(x => x.Id == 2) == false)
            {
                curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 2 });
            }

            if (curves.Points.Vertical.Exists(x => x.Id == 1) == false)
            {
                curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 1 });
            }

            if (curves.Points.Vertical.Exists(x => x.Id == 2) == false)
            {
                curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 2 });
            }

            // Checks the neighbouring pairs (0,1), (1,2) and (2,3) on both axes. A point whose
            // travel or value is larger than the next point's triggers a reset; equal neighbours
            // are allowed. For example, horizontal travels 1000, 5000, 4000, 9000 fail at i = 1.
            for (int i = 0; i < 3; i++)
            {
                if (stickDeflection.HorizontalPoint[i].TravelDistance > stickDeflection.HorizontalPoint[i + 1].TravelDistance
                    || stickDeflection.HorizontalPoint[i].NewValue > stickDeflection.HorizontalPoint[i + 1].NewValue
                    || stickDeflection.VerticalPoint[i].TravelDistance > stickDeflection.VerticalPoint[i + 1].TravelDistance
                    || stickDeflection.VerticalPoint[i].NewValue > stickDeflection.VerticalPoint[i + 1].NewValue)
                {
                    if (analogGroup.IsGyroTiltGroup == true)
                    {
                        // The reset sets only points 0 and 2, with values chosen by group type.
                        // For a gyro tilt group, travel 8000 gets value 16000 and travel 16384
                        // gets value 32768.
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8000;
                        stickDeflection.HorizontalPoint[0].NewValue = 16000;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 16384;
                        stickDeflection.HorizontalPoint[2].NewValue = 32768;
                    }
                    else if (analogGroup.IsAnyTrackPadGroup == true)
                    {
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8190; // wasd default curve values in reWASD for TrackPad - 8190 (9584)
                        stickDeflection.HorizontalPoint[0].NewValue = 9584;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 28000;
                        stickDeflection.HorizontalPoint[2].NewValue = 32768;
                    }
                    else
                    {
                        stickDeflection.HorizontalPoint[0].TravelDistance = 8190; // wasd default curve values in reWASD - 8190 (8195)
                        stickDeflection.HorizontalPoint[0].NewValue = 8195;
                        stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
                        stickDeflection.HorizontalPoint[2].NewValue = 24575;
                    }

                    // Points 1 and 3 are copied from points 0 and 2, and the vertical axis from
                    // the horizontal one. After a reset both axes hold the same two-point shape,
                    // which the first branch below matches. In the last default case this gives H0
                    // = H1 = (8190, 8195) and H2 = H3 = (24575, 24575).
                    stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                    stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];
                    stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
                    stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
                    stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
                    stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];

                    // One reset replaces the whole curve, so the remaining pairs are not checked.
                    break;
                }
            }

            // The entries are looked up once and shared by the first two branches; the last branch
            // also looks up Ids 3 and 4 after adding them.
            var pointsHorId1 = curves.Points.Horizontal.Find(x => x.Id == 1);
            var pointsVerId1 = curves.Points.Vertical.Find(x => x.Id == 1);

            var pointsHorId2 = curves.Points.Horizontal.Find(x => x.Id == 2);
            var pointsVerId2 = curves.Points.Vertical.Find(x => x.Id == 2);

            // Only the horizontal points decide which branch runs. Here points 0/1 and 2/3
            // coincide, so two entries describe the curve: Id 1 takes point 0 and Id 2 takes point
            // 2, each axis from its own points. Any Id 3 or 4 entry already in the lists is left
            // unchanged.
            if (stickDeflection.HorizontalPoint[0].TravelDistance == stickDeflection.HorizontalPoint[1].TravelDistance
                && stickDeflection.HorizontalPoint[0].NewValue == stickDeflection.HorizontalPoint[1].NewValue
                && stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance
                && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
            {
                if (pointsHorId1 != null)
                {
                    pointsHorId1.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    pointsHorId1.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (pointsVerId1 != null)
                {
                    pointsVerId1.Value = stickDeflection.VerticalPoint[0].NewValue;
                    pointsVerId1.Travel = stickDeflection.VerticalPoint[0].TravelDistance;
                }

                if (pointsHorId2 != null)
                {
                    pointsHorId2.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    pointsHorId2.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (pointsVerId2 != null)
                {
                    pointsVerId2.Value = stickDeflection.VerticalPoint[2].NewValue;
                    pointsVerId2.Travel = stickDeflection.VerticalPoint[2].TravelDistance;
                }
            }
            else if (stickDeflection.HorizontalPoint[0].TravelDistance != stickDeflection.HorizontalPoint[1].TravelDistance
                     && stickDeflection.HorizontalPoint[0].NewValue != stickDeflection.HorizontalPoint[1].NewValue
                     && stickDeflection.HorizontalPoint[1].TravelDistance == stickDeflection.HorizontalPoint[2].TravelDistance
                     && stickDeflection.HorizontalPoint[1].NewValue == stickDeflection.HorizontalPoint[2].NewValue
                     && stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance
                     && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
            {
                // Reached when point 0 differs from point 1 in both travel and value, while points
                // 1, 2 and 3 coincide. The curve again has two distinct points, so Ids 1 and 2 are
                // written exactly as in the branch above.
                if (pointsHorId1 != null)
                {
                    pointsHorId1.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    pointsHorId1.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (pointsVerId1 != null)
                {
                    pointsVerId1.Value = stickDeflection.VerticalPoint[0].NewValue;
                    pointsVerId1.Travel = stickDeflection.VerticalPoint[0].TravelDistance;
                }

                if (pointsHorId2 != null)
                {
                    pointsHorId2.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    pointsHorId2.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (pointsVerId2 != null)
                {
                    pointsVerId2.Value = stickDeflection.VerticalPoint[2].NewValue;
                    pointsVerId2.Travel = stickDeflection.VerticalPoint[2].TravelDistance;
                }

                // Point 1 is then set to point 0, and vertical point 1 to the new horizontal point
                // 1. This turns the shape into the 0 = 1, 2 = 3 form that the first branch
                // matches. For example, (2000,3000) followed by (20000,25000) three times becomes
                // (2000,3000) twice and (20000,25000) twice.
                stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];

            }
            else
            {
                // Any other shape needs at least three entries, such as four distinct points, or
                // neighbours that match in travel but not in value. Id 3 is added to both axes.
                if (curves.Points.Horizontal.Exists(x => x.Id == 3) == false)
                {
                    curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 3 });
                }

                if (curves.Points.Vertical.Exists(x => x.Id == 3) == false)
                {
                    curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 3 });
                }

                // Id 4 is added only when point 3 differs from point 2 on either axis. When they
                // match, the curve ends at point 2 with three entries. An Id 4 entry already in a
                // list is still found below and written with point 3.
                if (stickDeflection.HorizontalPoint[3].TravelDistance != stickDeflection.HorizontalPoint[2].TravelDistance
                    || stickDeflection.HorizontalPoint[3].NewValue != stickDeflection.HorizontalPoint[2].NewValue
                    || stickDeflection.VerticalPoint[3].TravelDistance != stickDeflection.VerticalPoint[2].TravelDistance
                    || stickDeflection.VerticalPoint[3].NewValue != stickDeflection.VerticalPoint[2].NewValue)
                {
                    if (curves.Points.Horizontal.Exists(x => x.Id == 4) == false)
                    {
                        curves.Points.Horizontal.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 4 });
                    }

                    if (curves.Points.Vertical.Exists(x => x.Id == 4) == false)
                    {
                        curves.Points.Vertical.Add(new reWASDConfigJSON_3_0.AnalogButtonId { Id = 4 });
                    }
                }

                var pointsHorId3 = curves.Points.Horizontal.Find(x => x.Id == 3);
                var pointsVerId3 = curves.Points.Vertical.Find(x => x.Id == 3);
                var pointsHorId4 = curves.Points.Horizontal.Find(x => x.Id == 4);
                var pointsVerId4 = curves.Points.Vertical.Find(x => x.Id == 4);

                // In this branch point n goes to Id n + 1, and the vertical entries take the
                // horizontal points' values. For example, horizontal travels 1000, 8000, 20000,
                // 32000 give Ids 1 to 4 those same travels on both axes.
                if (pointsHorId1 != null)
                {
                    pointsHorId1.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    pointsHorId1.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (pointsVerId1 != null)
                {
                    pointsVerId1.Value = stickDeflection.HorizontalPoint[0].NewValue;
                    pointsVerId1.Travel = stickDeflection.HorizontalPoint[0].TravelDistance;
                }

                if (pointsHorId2 != null)
                {
                    pointsHorId2.Value = stickDeflection.HorizontalPoint[1].NewValue;
                    pointsHorId2.Travel = stickDeflection.HorizontalPoint[1].TravelDistance;
                }

                if (pointsVerId2 != null)
                {
                    pointsVerId2.Value = stickDeflection.HorizontalPoint[1].NewValue;
                    pointsVerId2.Travel = stickDeflection.HorizontalPoint[1].TravelDistance;
                }

                if (pointsHorId3 != null)
                {
                    pointsHorId3.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    pointsHorId3.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (pointsVerId3 != null)
                {
                    pointsVerId3.Value = stickDeflection.HorizontalPoint[2].NewValue;
                    pointsVerId3.Travel = stickDeflection.HorizontalPoint[2].TravelDistance;
                }

                if (pointsHorId4 != null)
                {
                    pointsHorId4.Value = stickDeflection.HorizontalPoint[3].NewValue;
                    pointsHorId4.Travel = stickDeflection.HorizontalPoint[3].TravelDistance;
                }

                if (pointsVerId4 != null)
                {
                    pointsVerId4.Value = stickDeflection.HorizontalPoint[3].NewValue;
                    pointsVerId4.Travel = stickDeflection.HorizontalPoint[3].TravelDistance;
                }
            }
        }
        /// <summary>
        /// Copies each virtual-stick setting into virtualStick only when it differs from its
        /// default, so the other fields keep whatever virtualStick already held. The X defaults are
        /// InitialDeflection 7000, MaxDeflection 32768, InitialSpeed 8, Acceleration 1 and
        /// MultiplierX 1.
        /// </summary>
        private void WriteVirtualDeviceSticksSettings(ref reWASDConfigJSON_3_0.VirtualStick virtualStick, VirtualStickSettings virtualStickSettings)
        {
            // VirtualStickSettings.InitialDeflection 7000
            if (virtualStickSettings.InitialDeflection != 7000)
            {
                virtualStick.InitialDeflection = virtualStickSettings.InitialDeflection;
            }

            // VirtualStickSettings.MaxDeflection
            if (virtualStickSettings.MaxDeflection != 32768)
            {
                virtualStick.MaxDeflection = virtualStickSettings.MaxDeflection;
            }

            // VirtualStickSettings.InitialSpeed
            if (virtualStickSettings.InitialSpeed != 8)
            {
                virtualStick.InitialSpeed = virtualStickSettings.InitialSpeed;
            }

            // VirtualStickSettings.Acceleration
            if (virtualStickSettings.Acceleration != 1)
            {
                virtualStick.Acceleration = virtualStickSettings.Acceleration;
            }

            // VirtualStickSettings.MultiplierX
            if (virtualStickSettings.MultiplierX != 1)
            {
                virtualStick.MultiplierX = virtualStickSettings.MultiplierX;
            }

            // Y-axis values are written only for non-radial sticks. Their default is the matching
            // X value rather than a constant: with InitialSpeed 12, an InitialSpeedY of 8 is
            // written and an InitialSpeedY of 12 is not.
            if (virtualStickSettings.IsRadial == false)
            {
                // VirtualStickSettings.InitialDeflectionY
                if (virtualStickSettings.InitialDeflectionY != virtualStickSettings.InitialDeflection)
                {
                    virtualStick.InitialDeflectionY = virtualStickSettings.InitialDeflectionY;
                }

                // VirtualStickSettings.InitialSpeedY
                if (virtualStickSettings.InitialSpeedY != virtualStickSettings.InitialSpeed)
                {
                    virtualStick.InitialSpeedY = virtualStickSettings.InitialSpeedY;
                }

                // VirtualStickSettings.AccelerationY
                if (virtualStickSettings.AccelerationY != virtualStickSettings.Acceleration)
                {
                    virtualStick.AccelerationY = virtualStickSettings.AccelerationY;
                }

                // VirtualStickSettings.MultiplierY
                if (virtualStickSettings.MultiplierY != virtualStickSettings.MultiplierX)
                {
                    virtualStick.MultiplierY = virtualStickSettings.MultiplierY;
                }
            }
        }

        /// <summary>
        /// Replaces the list contents with exactly three entries in R, G, B order. The list object
        /// itself is kept, so a caller holding it sees the new values.
        /// </summary>
        private void LedFillRGB(ref List<long> led, zColor ledColor)
        {
            led.Clear();
            led.Add(ledColor.R);
            led.Add(ledColor.G);
            led.Add(ledColor.B);
        }
        /// <summary>
        /// Maps each named color mode to the JSON mode of the same name; None and any other value
        /// fall back to Solid.
        /// </summary>
        private LedDefaultMode LedConvertColorMode(LEDColorMode ledColorMode)
        {
            switch (ledColorMode)
            {
                case LEDColorMode.Solid:
                    return LedDefaultMode.Solid;
                case LEDColorMode.Shimmer:
                    return LedDefaultMode.Shimmer;
                case LEDColorMode.Heartbeat:
                    return LedDefaultMode.Heartbeat;
                case LEDColorMode.Stroboscope:
                    return LedDefaultMode.Stroboscope;
                case LEDColorMode.Rainbow:
                    return LedDefaultMode.Rainbow;
                case LEDColorMode.Breath:
                    return LedDefaultMode.Breath;
                default:
                    return LedDefaultMode.Solid;
            }
        }
        /// <summary>
        /// Writes main and per-shift LED settings into the JSON config. Returns false only when a
        /// required JSON node comes back null, and true when the write is done or there is nothing
        /// to write. The main settings may already have been written when a later step returns
        /// false.
        /// </summary>
        private bool WriteLedSettings(ConfigData bindingsCollections)
        {
            var configJson = JsonGet(false);
            if (configJson == null)
            {
                return false;
            }

            // somethingChanged covers the main slot and all four shifts, while shiftsChanged
            // covers only the shifts. A config with only main LED settings therefore returns after
            // the main block without touching the shift list.
            var somethingChanged = bindingsCollections.MainLEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift1LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift2LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift3LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift4LEDSettings.LEDColorMode != LEDColorMode.None;

            var shiftsChanged = bindingsCollections.Shift1LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift2LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift3LEDSettings.LEDColorMode != LEDColorMode.None
                                || bindingsCollections.Shift4LEDSettings.LEDColorMode != LEDColorMode.None;

            // When all five modes are None, the method returns before requesting the LED node.
            if (!somethingChanged)
            {
                return true;
            }

            var outLedRoot = JsonGetConfigLedClass(ref configJson, true);
            if (outLedRoot == null)
            {
                return false;
            }

            #region Main LED settings
            if (bindingsCollections.MainLEDSettings.LEDColorMode != LEDColorMode.None)
            {
                // A null defaults object skips the main block without failing the whole write.
                var outDefaults = JsonGetConfigLedDefaultClass(ref outLedRoot, true);
                if (outDefaults != null)
                {
                    outDefaults.Mode = LedConvertColorMode(bindingsCollections.MainLEDSettings.LEDColorMode);

                    // Loop is assigned only when true, so a false IsLoop leaves the value already
                    // in the JSON object.
                    if (bindingsCollections.MainLEDSettings.IsLoop)
                    {
                        outDefaults.Loop = true;
                    }

                    // Colors are written only when some channel differs from the main default
                    // color; otherwise any existing Colors list is left as it was. When written,
                    // the list holds a single RGB entry, for example [[255, 0, 0]].
                    if (bindingsCollections.MainLEDSettings.LEDColor.R != Constants.LEDColorMainCollection.R ||
                        bindingsCollections.MainLEDSettings.LEDColor.G != Constants.LEDColorMainCollection.G ||
                        bindingsCollections.MainLEDSettings.LEDColor.B != Constants.LEDColorMainCollection.B)
                    {
                        if (outDefaults.Colors == null)
                        {
                            outDefaults.Colors = new List<List<long>>();
                        }

                        outDefaults.Colors.Clear();
                        var l = new List<long>();
                        LedFillRGB(ref l, bindingsCollections.MainLEDSettings.LEDColor);
                        outDefaults.Colors.Add(l);
                    }
                }
            }
            #endregion Main LED settings

            #region Shifts LED settings
            // Returning here skips the clear below, so shift entries already in the JSON are kept.
            if (!shiftsChanged)
            {
                return true;
            }

            var outShifts = JsonGetConfigLedShiftElementList(ref outLedRoot, true);
            if (outShifts == null)
            {
                return false;
            }

            // The shift list is cleared and rebuilt in ShiftId order 1 to 4, with an element only
            // for each shift whose mode is not None. For example, modes set only for Shift 1 and
            // Shift 3 give two elements, with ShiftId 1 and 3.
            outShifts.Clear();
            #region Shift 1
            if (bindingsCollections.Shift1LEDSettings.LEDColorMode != LEDColorMode.None)
            {
                // Each shift element follows the main-block rules: Loop is set only when true, and
                // Colors only when the color differs from that shift's own default constant.
                var outShift = new LedShiftElement();
                outShift.ShiftId = 1;
                outShift.Mode = LedConvertColorMode(bindingsCollections.Shift1LEDSettings.LEDColorMode);
                if (bindingsCollections.Shift1LEDSettings.IsLoop)
                {
                    outShift.Loop = true;
                }
                if (bindingsCollections.Shift1LEDSettings.LEDColor.R != Constants.LEDColorShift1Collection.R ||
                    bindingsCollections.Shift1LEDSettings.LEDColor.G != Constants.LEDColorShift1Collection.G ||
                    bindingsCollections.Shift1LEDSettings.LEDColor.B != Constants.LEDColorShift1Collection.B)
                {
                    // The null check covers a new element whose Colors starts out null, so the
                    // Clear and Add below always have a list.
                    if (outShift.Colors == null)
                    {
                        outShift.Colors = new List<List<long>>();
                    }
                    outShift.Colors.Clear();
                    var l = new List<long>();
                    LedFillRGB(ref l, bindingsCollections.Shift1LEDSettings.LEDColor);
                    outShift.Colors.Add(l);
                }
                outShifts.Add(outShift);
            }
            #endregion Shift 1

            #region Shift 2
            if (bindingsCollections.Shift2LEDSettings.LEDColorMode != LEDColorMode.None)
            {
                // Same steps as Shift 1, with the color compared against the Shift 2 default.
                var outShift = new LedShiftElement();
                outShift.ShiftId = 2;
                outShift.Mode = LedConvertColorMode(bindingsCollections.Shift2LEDSettings.LEDColorMode);
                if (bindingsCollections.Shift2LEDSettings.IsLoop)
                {
                    outShift.Loop = true;
                }
                if (bindingsCollections.Shift2LEDSettings.LEDColor.R != Constants.LEDColorShift2Collection.R ||
                    bindingsCollections.Shift2LEDSettings.LEDColor.G != Constants.LEDColorShift2Collection.G ||
                    bindingsCollections.Shift2LEDSettings.LEDColor.B != Constants.LEDColorShift2Collection.B)
                {
                    if (outShift.Colors == null)
                    {
                        outShift.Colors = new List<List<long>>();
                    }
                    outShift.Colors.Clear();
                    var l = new List<long>();
                    LedFillRGB(ref l, bindingsCollections.Shift2LEDSettings.LEDColor);
                    outShift.Colors.Add(l);
                }
                outShifts.Add(outShift);
            }
            #endregion Shift 2

            #region Shift 3
            if (bindingsCollections.Shift3LEDSettings.LEDColorMode != LEDColorMode.None)
            {
                // Same steps as Shift 1, with the color compared against the Shift 3 default.
                var outShift = new LedShiftElement();
                outShift.ShiftId = 3;
                outShift.Mode = LedConvertColorMode(bindingsCollections.Shift3LEDSettings.LEDColorMode);
                if (bindingsCollections.Shift3LEDSettings.IsLoop)
                {
                    outShift.Loop = true;
                }
                if (bindingsCollections.Shift3LEDSettings.LEDColor.R != Constants.LEDColorShift3Collection.R ||
                    bindingsCollections.Shift3LEDSettings.LEDColor.G != Constants.LEDColorShift3Collection.G ||
                    bindingsCollections.Shift3LEDSettings.LEDColor.B != Constants.LEDColorShift3Collection.B)
                {
                    if (outShift.Colors == null)
                    {
                        outShift.Colors = new List<List<long>>();
                    }
                    outShift.Colors.Clear();
                    var l = new List<long>();
                    LedFillRGB(ref l, bindingsCollections.Shift3LEDSettings.LEDColor);
                    outShift.Colors.Add(l);
                }
                outShifts.Add(outShift);
            }
            #endregion Shift 3

            #region Shift 4
            if (bindingsCollections.Shift4LEDSettings.LEDColorMode != LEDColorMode.None)
            {
                // Same steps as Shift 1, with the color compared against the Shift 4 default.
                var outShift = new LedShiftElement();
                outShift.ShiftId = 4;
                outShift.Mode = LedConvertColorMode(bindingsCollections.Shift4LEDSettings.LEDColorMode);
                if (bindingsCollections.Shift4LEDSettings.IsLoop)
                {
                    outShift.Loop = true;
                }
                if (bindingsCollections.Shift4LEDSettings.LEDColor.R != Constants.LEDColorShift4Collection.R ||
                    bindingsCollections.Shift4LEDSettings.LEDColor.G != Constants.LEDColorShift4Collection.G ||
                    bindingsCollections.Shift4LEDSettings.LEDColor.B != Constants.LEDColorShift4Collection.B)
                {
                    if (outShift.Colors == null)
                    {
                        outShift.Colors = new List<List<long>>();
                    }
                    outShift.Colors.Clear();
                    var l = new List<long>();
                    LedFillRGB(ref l, bindingsCollections.Shift4LEDSettings.LEDColor);
                    outShift.Colors.Add(l);
                }
                outShifts.Add(outShift);
            }
            #endregion Shift 4
            #endregion Shifts LED settings

            // All four shift slots have been checked, and shifts with mode None are absent from
            // the rebuilt list.
            return true;
        }
    }
}
