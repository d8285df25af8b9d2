/*
 * Turns a parsed 2.0 rewasd profile into a MainXBBindingCollection and its shift layers.
 * ReadBindings drives the load. It pads the shift modificator dictionary to four entries, then
 * reads stick sensitivities, trigger flags, mouse values, process names and text fields. Zone
 * thresholds are gathered into one 18-slot array, validated against THRESHOLD_DESCRIPTIONS and
 * used to choose radial or elliptic zoning. ReadBaseGamepadBindingCollection walks every gamepad
 * button, once for the main collection and once for each of up to four shift nodes, and builds
 * bindings and macro sequences through the lookup helpers and the activator readers. Stick swaps
 * and inversions found on the main collection are then carried into shift layers, and the
 * converted threshold array is copied into the stick and trigger groups last; every stage can set
 * the flag that reports non-default content.
 */
using BelsaZo;
using XBEliteWPF.Infrastructure;
using reWASDCommon.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.XML
{
    /// <summary>
    /// Class wraps loaded rewa file.
    /// </summary>
    public partial class reWASDconfigWrapper_2_0
    {
        /// <summary>
        /// Generated model of the loaded file. The constructor fills it with the default mouse
        /// values, and ReadBindingsFromFile never reads it back.
        /// </summary>
        private reWASDConfigXML_2_0.rewasd _reWASDconfig;

        /// <summary>
        /// Each entry maps one zone group to its slot in the 18-slot threshold array (Offset),
        /// gives the largest value accepted for it (MaxValue), and names the switch case in
        /// ReadBindingsFromFile that fills it. Stick groups also have Y values at Offset + 12, so
        /// slots 12..14 belong to the left stick and 15..17 to the right stick.
        /// </summary>
        private THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = new THRESHOLD_DESCRIPTION[]
        {
            new THRESHOLD_DESCRIPTION( 0, 32768, "LeftStickZones" ),
            new THRESHOLD_DESCRIPTION( 3, 32768, "RightStickZones" ),
            new THRESHOLD_DESCRIPTION( 6, 1023, "LeftTriggerZones" ),
            new THRESHOLD_DESCRIPTION( 9, 1023, "RightTriggerZones" )
        };

        /// <summary>
        /// Builds the default model kept in _reWASDconfig. The mouse values are stored as text, so
        /// the ushort 13 becomes "13" in wheel_deflection. The threshold array is filled in the
        /// same 18-slot layout that ReadBindings, the radial checks and the Is...ZonesChanged
        /// checks index into.
        /// </summary>
        public reWASDconfigWrapper_2_0()
        {
            // Threshold array layout: 0..2 left stick X low/med/high, 3..5 right stick X, 6..8
            // left trigger, 9..11 right trigger, 12..14 left stick Y and 15..17 right stick Y. The
            // values below are the same defaults that the Is...ZonesChanged methods compare
            // against.
            var zoneThresholds = GeneratorUtils.CreateInitializedArray<ushort>( 18 ); // Default thresholds
            // The assignments below dereference config and its mouse_* children right after
            // construction, so the generated rewasd constructor must leave those objects non-null
            // or the constructor throws.
            _reWASDconfig = new reWASDConfigXML_2_0.rewasd();
            // The read paths never take data from this field. ReadBindings works only on the model
            // passed to it by ReadBindingsFromFile or ReadBindingsFromXmlContent.
            _reWASDconfig.version = 2;
            // Mouse defaults (4, 8, 8, 13) match the values ReadBindingsFromFile assigns before it
            // reads the file.
            _reWASDconfig.config.mouse_sensitivity.value = ( (ushort)4 ).ToString();
            // Deflection and acceleration share the default 8, the same value ReadBindings writes
            // into the collection before reading the file.
            _reWASDconfig.config.mouse_deflection.value = ( (ushort)8 ).ToString();
            _reWASDconfig.config.mouse_acceleration.value = ( (ushort)8 ).ToString();
            _reWASDconfig.config.wheel_deflection.value = ( (ushort)13 ).ToString();
            // Each stick group rises low < med < high, for example 7849 < 16155 < 24461 on the
            // left stick. Slots 12..17 repeat slots 0..5, so a freshly filled array passes both
            // radial checks.
            zoneThresholds[0] = 7849;
            zoneThresholds[1] = 16155;
            zoneThresholds[2] = 24461;
            zoneThresholds[3] = 8689;
            zoneThresholds[4] = 16715;
            zoneThresholds[5] = 24741;
            // The trigger defaults are 30, 361 and 692, all inside the trigger MaxValue of 1023 in
            // THRESHOLD_DESCRIPTIONS. Both triggers share the same three values.
            zoneThresholds[6] = 30;
            zoneThresholds[7] = 361;
            zoneThresholds[8] = 692;
            zoneThresholds[9] = 30;
            zoneThresholds[10] = 361;
            zoneThresholds[11] = 692;
            // Y copies start equal to the X values in slots 0..2, so elliptic zoning is only ever
            // chosen from values in the file.
            zoneThresholds[12] = 7849;
            zoneThresholds[13] = 16155;
            zoneThresholds[14] = 24461;
            zoneThresholds[15] = 8689;
            zoneThresholds[16] = 16715;
            zoneThresholds[17] = 24741;
        }

        /// <summary>
        /// Maps an XML key action to a macro key type. Any action not listed gives InvalidType, and
        /// callers skip such keys instead of adding them.
        /// </summary>
        MacroKeyType ConvertActivatorKeyAction( reWASDConfigXML_2_0.activatorKeyAction action )
        {
            // The switch is on the generated enum, so every XML action the deserializer accepts
            // arrives here as one of its members. For example down gives Down and single_down
            // gives SingleDown.
            switch ( action )
            {
                case reWASDConfigXML_2_0.activatorKeyAction.down: return MacroKeyType.Down;
                case reWASDConfigXML_2_0.activatorKeyAction.up: return MacroKeyType.Up;
                case reWASDConfigXML_2_0.activatorKeyAction.single_down: return MacroKeyType.SingleDown;
            }
            // Reached for every member not listed above. Both activator readers compare the result
            // with InvalidType and add no MacroKeyBinding, so such a key step vanishes without
            // affecting the order of the other steps.
            return MacroKeyType.InvalidType;
        }

        /// <summary>
        /// Turns the activator mode attribute into a sequence type and sets the turbo or toggle
        /// flag. It also clamps the numeric attributes: repeat count at most 9999, repeat interval
        /// at most 255 and key delay at most 50. An empty mode returns Onetime and leaves every ref
        /// value untouched. Callers must pre-set the ref values to their defaults, because absent
        /// attributes are not written.
        /// </summary>
        MacroSequenceType ConvertToMacroSequenceType( string xmlMode, string xmlRepeatCount, string xmlRepeatInterval, string xmlKeyDelay,
                        ref bool isTurbo, ref bool isToggle, ref int repeatCount, ref int repeatInterval, ref int keyDelay )
        {
            // Returning here also skips the times, pause1 and delay attributes, even when they are
            // present. The activator readers start from 1, 0 and 0, so an activator without a mode
            // keeps a single run with no interval.
            if ( string.IsNullOrEmpty( xmlMode ) )
                return MacroSequenceType.Onetime;

            // Turbo, toggle and repeat exclude each other here. A repeat count is only read when
            // the mode is repeat, but the interval and delay below are read for every mode.
            if ( IsTurboMacroSequenceType( xmlMode ) )
                isTurbo = true;
            else if ( IsToggleMacroSequenceType( xmlMode ) )
                isToggle = true;
            else if ( IsRepeatMacroSequenceType( xmlMode ) && !string.IsNullOrEmpty( xmlRepeatCount ) )
            {
                // Convert.ToInt32 throws on text that is not a number, so a malformed attribute
                // aborts the whole load.
                repeatCount = Convert.ToInt32( xmlRepeatCount );
                // Only an upper bound is applied here. For example "12000" becomes 9999 and "3"
                // stays 3, and the reader then copies the value into RepeatCount unscaled.
                if ( repeatCount > 9999 )
                    repeatCount = 9999;
            }

            // The interval is read for every mode, so turbo and toggle activators also carry their
            // pause1 value. The readers multiply it by 10 for RepeatInterval and, with turbo, for
            // TurboDelay. For example "300" is capped to 255 and later stored as 2550.
            if ( !string.IsNullOrEmpty( xmlRepeatInterval ) )
            {
                repeatInterval = Convert.ToInt32( xmlRepeatInterval );
                if ( repeatInterval > 255 )
                    repeatInterval = 255;
            }

            // The delay is read in the same way. For example "80" is capped to 50, which the
            // readers store as 500 in KeyDelaySilentChange; "4" ends as 40.
            if ( !string.IsNullOrEmpty( xmlKeyDelay ) )
            {
                keyDelay = Convert.ToInt32( xmlKeyDelay );
                if ( keyDelay > 50 )
                    keyDelay = 50;
            }

            // Turbo, toggle, repeat and any unknown mode all fall through to Onetime. The turbo
            // and toggle behaviour is carried only by the ref flags.
            if ( xmlMode == reWASDConfigXML_2_0.activatorMode.hold_until_release.ToString() )
                return MacroSequenceType.HoldUntilRelease;
            else if ( xmlMode == reWASDConfigXML_2_0.activatorMode.onetime.ToString() )
                return MacroSequenceType.Onetime;
            else
                return MacroSequenceType.Onetime;
        }

        /// <summary>
        /// The file string is compared with the enum member's name, so the match is exact and
        /// case-sensitive: "Repeat" or " repeat" is not a repeat mode and leaves repeatCount at the
        /// caller's default.
        /// </summary>
        bool IsRepeatMacroSequenceType( string xmlMacroSequenceType )
        {
            return xmlMacroSequenceType == reWASDConfigXML_2_0.activatorMode.repeat.ToString();
        }

        /// <summary>
        /// The same exact-name comparison as the repeat test. The toggle flag it leads to is later
        /// cleared again for start and release activators and by any break step.
        /// </summary>
        bool IsToggleMacroSequenceType( string xmlMacroSequenceType )
        {
            return xmlMacroSequenceType == reWASDConfigXML_2_0.activatorMode.toggle.ToString();
        }

        /// <summary>
        /// Turbo is tested first in ConvertToMacroSequenceType, but one string can only equal one
        /// member name, so the order of the three tests changes no result.
        /// </summary>
        bool IsTurboMacroSequenceType( string xmlMacroSequenceType )
        {
            return xmlMacroSequenceType == reWASDConfigXML_2_0.activatorMode.turbo.ToString();
        }

        /// <summary>
        /// Zoning counts as radial only when all three Y thresholds equal the X thresholds. Any
        /// difference makes the caller switch the stick to elliptic zoning and mark the config as
        /// custom.
        /// </summary>
        bool IsLeftStickZonesRadial( ref ushort[] thresholds )
        {
            // Slots 0..2 are compared pair by pair with 12..14; the ref array is only read. For
            // example X 7000, 16155, 24461 with Y 7849, 16155, 24461 differs at the first pair and
            // returns false, so ReadBindings selects elliptic zoning.
            if ( ( thresholds[0] != thresholds[12] ) ||
                 ( thresholds[1] != thresholds[13] ) ||
                 ( thresholds[2] != thresholds[14] ) )
                return false;
            return true;
        }

        bool IsRightStickZonesRadial( ref ushort[] thresholds )
        {
            // The right stick uses X slots 3..5 and Y slots 15..17, the same offset of 12 that
            // GetStickZones and the validation loop use when writing Y values.
            if ( ( thresholds[3] != thresholds[15] ) ||
                 ( thresholds[4] != thresholds[16] ) ||
                 ( thresholds[5] != thresholds[17] ) )
                return false;
            return true;
        }

        /// <summary>
        /// Compares against the constructor defaults for both X (0..2) and Y (12..14). If those
        /// defaults are edited, these literals must change with them.
        /// </summary>
        bool IsLeftStickZonesChanged( ushort[] thresholds )
        {
            // One differing slot is enough to return true. ReadBindings calls these checks after
            // the validation loop, so a rejected value that was replaced by its zone default never
            // counts as a change.
            if ( thresholds[0] != 7849 ) return true;
            if ( thresholds[1] != 16155 ) return true;
            if ( thresholds[2] != 24461 ) return true;
            if ( thresholds[12] != 7849 ) return true;
            if ( thresholds[13] != 16155 ) return true;
            if ( thresholds[14] != 24461 ) return true;
            return false;
        }

        bool IsRightStickZonesChanged( ushort[] thresholds )
        {
            // The right stick defaults 8689, 16715 and 24741 differ from the left stick's, so the
            // two checks cannot share one set of literals.
            if ( thresholds[3] != 8689 ) return true;
            if ( thresholds[4] != 16715 ) return true;
            if ( thresholds[5] != 24741 ) return true;
            if ( thresholds[15] != 8689 ) return true;
            if ( thresholds[16] != 16715 ) return true;
            if ( thresholds[17] != 24741 ) return true;
            return false;
        }

        /// <summary>
        /// Trigger zones have no Y copy, so only slots 6..8 are checked.
        /// </summary>
        bool IsLeftTriggerZonesChanged( ushort[] thresholds )
        {
            // Trigger slots are compared before ConvertTriggerThresholdsToNewRange runs at the end
            // of ReadBindings, so these literals are in the file's 0..1023 range, not the
            // converted one.
            if ( thresholds[6] != 30 ) return true;
            if ( thresholds[7] != 361 ) return true;
            if ( thresholds[8] != 692 ) return true;
            return false;
        }

        bool IsRightTriggerZonesChanged( ushort[] thresholds )
        {
            // The right trigger uses slots 9..11 with the same three defaults as the left trigger.
            if ( thresholds[9] != 30 ) return true;
            if ( thresholds[10] != 361 ) return true;
            if ( thresholds[11] != 692 ) return true;
            return false;
        }

        /// <summary>
        /// Returns the enum name that the file uses as the axis hardware id. An unlisted value
        /// returns an empty string, which matches no real id in the swap checks.
        /// </summary>
        string GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList stickAxisMappingId )
        {
            // Each listed member returns its own name, so stick_left_invert_y gives
            // "stick_left_invert_y". ReadBindings compares that text with the mapping.hardware.id
            // strings read from the file.
            switch ( stickAxisMappingId )
            {
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_x: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_x.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_x: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_x.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_y: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_y.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_y: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_y.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_x: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_x.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_x: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_x.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_y: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_y.ToString();
                case reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_y: return reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_y.ToString();
                default:
                    return "";
            }    
        }

        /// <summary>
        /// Builds a four-point response curve per axis from curve points with ids "1".."4". When
        /// both lists are empty, a fixed default curve is returned: points 0 and 1 are 8190→8195,
        /// and points 2 and 3 are 24575→24575.
        /// </summary>
        JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection( reWASDConfigXML_2_0.stick currStick )
        {
            // The blank instance supplies every point that no curve point replaces. Later writes
            // either set TravelDistance and NewValue on one slot or copy a whole point from
            // another slot.
            JALRALIA_GAMEPAD_STICK_DEFLECTION stickDeflection = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
            // The default curve is used only when both lists are empty. A file with only a
            // horizontal curve skips it, so vertical slots 0..2 keep their blank values and slot 3
            // copies slot 2.
            if ( ( currStick.curves.horizontal.Count == 0 ) &&
                ( currStick.curves.vertical.Count == 0 ) )
            {
                stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
                stickDeflection.HorizontalPoint[0].NewValue = 8195;
                stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
                stickDeflection.HorizontalPoint[2].NewValue = 24575;
                stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];
                stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
                stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
                stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
                stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];
                return stickDeflection;
            }

            // Point "1" always fills slot 0. Slots not given by the file keep the values from
            // CreateBlankInstance.
            if ( currStick.curves.horizontal.Exists( x => x.id == "1" ) )
            {
                // Find returns the first point with the id, so a second point with the same id is
                // never read. A point id outside "1".."4" is ignored altogether.
                var point = currStick.curves.horizontal.Find( x => x.id == "1" );
                // Convert.ToUInt16 throws on values above 65535 or on text that is not a number.
                stickDeflection.HorizontalPoint[0].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.HorizontalPoint[0].NewValue = Convert.ToUInt16( point.value );
            }

            // A curve saved with only points 1, 2 and 4 has point 2 as its upper knee. In that
            // case slot 1 duplicates slot 0 and point 2 moves to slot 2. When point 3 exists,
            // point 2 stays in slot 1 and point 3 takes slot 2.
            if ( currStick.curves.horizontal.Exists( x => x.id == "2" ) )
            {
                // Example with points 1 (1000→0), 2 (30000→32000) and 4 (32000→32767): slot 0 is
                // 1000→0, slot 1 copies slot 0, slot 2 is 30000→32000, and slot 3 first copies
                // slot 2 and is then replaced by point 4.
                if ( !currStick.curves.horizontal.Exists( x => x.id == "3" ) )
                {
                    stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
                    var point = currStick.curves.horizontal.Find( x => x.id == "2" );
                    stickDeflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16( point.travel );
                    stickDeflection.HorizontalPoint[2].NewValue = Convert.ToUInt16( point.value );                
                }
                else
                {
                    var point = currStick.curves.horizontal.Find( x => x.id == "2" );
                    stickDeflection.HorizontalPoint[1].TravelDistance = Convert.ToUInt16( point.travel );
                    stickDeflection.HorizontalPoint[1].NewValue = Convert.ToUInt16( point.value );
                }
            }

            // When both 2 and 3 exist, point 2 already went to slot 1, so this write fills slot 2
            // only. When 3 exists without 2, slot 1 keeps its blank value.
            if ( currStick.curves.horizontal.Exists( x => x.id == "3" ) )
            {
                var point = currStick.curves.horizontal.Find( x => x.id == "3" );
                stickDeflection.HorizontalPoint[2].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.HorizontalPoint[2].NewValue = Convert.ToUInt16( point.value );
            }

            // Slot 3 defaults to a copy of slot 2. Point "4", if present, overrides it next.
            stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];

            // A curve without point 4 ends flat: slot 3 keeps the copy of slot 2 made just above.
            if ( currStick.curves.horizontal.Exists( x => x.id == "4" ) )
            {
                var point = currStick.curves.horizontal.Find( x => x.id == "4" );
                stickDeflection.HorizontalPoint[3].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.HorizontalPoint[3].NewValue = Convert.ToUInt16( point.value );
            }

            // The vertical curve follows the same slot rules as the horizontal one.
            if ( currStick.curves.vertical.Exists( x => x.id == "1" ) )
            {
                var point = currStick.curves.vertical.Find( x => x.id == "1" );
                stickDeflection.VerticalPoint[0].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.VerticalPoint[0].NewValue = Convert.ToUInt16( point.value );
            }

            // As on the horizontal side, a missing point 3 moves point 2 into slot 2 and makes
            // slot 1 a copy of slot 0.
            if ( currStick.curves.vertical.Exists( x => x.id == "2" ) )
            {
                if ( !currStick.curves.vertical.Exists( x => x.id == "3" ) )
                {
                    stickDeflection.VerticalPoint[1] = stickDeflection.VerticalPoint[0];
                    var point = currStick.curves.vertical.Find( x => x.id == "2" );
                    stickDeflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16( point.travel );
                    stickDeflection.VerticalPoint[2].NewValue = Convert.ToUInt16( point.value );
                }
                else
                {
                    var point = currStick.curves.vertical.Find( x => x.id == "2" );
                    stickDeflection.VerticalPoint[1].TravelDistance = Convert.ToUInt16( point.travel );
                    stickDeflection.VerticalPoint[1].NewValue = Convert.ToUInt16( point.value );
                }
            }

            if ( currStick.curves.vertical.Exists( x => x.id == "3" ) )
            {
                var point = currStick.curves.vertical.Find( x => x.id == "3" );
                stickDeflection.VerticalPoint[2].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.VerticalPoint[2].NewValue = Convert.ToUInt16( point.value );
            }

            // The copy happens after point 3 is read, so slot 3 takes the final slot 2 value
            // unless point 4 follows.
            stickDeflection.VerticalPoint[3] = stickDeflection.VerticalPoint[2];

            if ( currStick.curves.vertical.Exists( x => x.id == "4" ) )
            {
                var point = currStick.curves.vertical.Find( x => x.id == "4" );
                stickDeflection.VerticalPoint[3].TravelDistance = Convert.ToUInt16( point.travel );
                stickDeflection.VerticalPoint[3].NewValue = Convert.ToUInt16( point.value );
            }

            // Both axes are filled independently, so horizontal and vertical curves may differ.
            // ReadBaseGamepadBindingCollection tests only HorizontalPoint[0] for a hardware
            // deadzone and passes the whole result to XBUtils for the custom-curve test.
            return stickDeflection;
        }

        /// <summary>
        /// Method reads left stick and right stick zone thresholds.
        /// </summary>
        /// <param name="currNode"></param>
        /// <param name="thresholds"></param>
        void GetStickZones( reWASDConfigXML_2_0.common currNode, ref ushort[] thresholds )
        {
            // Reads the raw stick thresholds into the array with no range check.
            // ReadBindingsFromFile re-reads and validates them afterwards. A missing y_value
            // copies the X value into the Y slot, so an X-only zone stays radial.
            var left_stick = GetStick( currNode, reWASDConfigXML_2_0.stickName.left, false );
            // A stick missing from the file writes none of its six slots, so they keep what the
            // array held before the call. In ReadBindings that is the content produced by
            // CreateInitializedArray, and the radial check then compares those values.
            if ( left_stick != null )
            {
                // The zone is looked up without creating it, so reading leaves the loaded model
                // unchanged. Convert.ToUInt16 throws on a value above 65535 or on text that is not
                // a number, which aborts the whole load.
                var left_stick_low = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.low, false );
                // When the zone element itself is missing, the ?. makes both tests fail, and the Y
                // slot takes the current X slot (the default or an earlier value).
                if ( !string.IsNullOrEmpty( left_stick_low?.value ) )
                    thresholds[0] = Convert.ToUInt16( left_stick_low.value );
                // Example: value "8000" with no y_value sets slots 0 and 12 to 8000. Value "8000"
                // with y_value "9000" sets 8000 and 9000, and the unequal pair later makes
                // ReadBindings choose elliptic zoning for the left stick.
                if ( !string.IsNullOrEmpty( left_stick_low?.y_value ) )
                    thresholds[12] = Convert.ToUInt16( left_stick_low.y_value );
                else
                    thresholds[12] = thresholds[0];
                var left_stick_med = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.med, false );
                if ( !string.IsNullOrEmpty( left_stick_med?.value ) )
                    thresholds[1] = Convert.ToUInt16( left_stick_med.value );
                if ( !string.IsNullOrEmpty( left_stick_med?.y_value ) )
                    thresholds[13] = Convert.ToUInt16( left_stick_med.y_value );
                else
                    thresholds[13] = thresholds[1];
                var left_stick_high = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.high, false );
                if ( !string.IsNullOrEmpty( left_stick_high?.value ) )
                    thresholds[2] = Convert.ToUInt16( left_stick_high.value );
                if ( !string.IsNullOrEmpty( left_stick_high?.y_value ) )
                    thresholds[14] = Convert.ToUInt16( left_stick_high.y_value );
                else
                    thresholds[14] = thresholds[2];
            }

            // The right stick follows the same steps, writing X to slots 3..5 and Y to slots
            // 15..17.
            var right_stick = GetStick( currNode, reWASDConfigXML_2_0.stickName.right, false );
            if ( right_stick != null )
            {
                // A zone element without a value attribute still fills the Y slot, copying the X
                // slot's current content, so the pair stays equal.
                var right_stick_low = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.low, false );
                if ( !string.IsNullOrEmpty( right_stick_low?.value ) )
                    thresholds[3] = Convert.ToUInt16( right_stick_low.value );
                if ( !string.IsNullOrEmpty( right_stick_low?.y_value ) )
                    thresholds[15] = Convert.ToUInt16( right_stick_low.y_value );
                else
                    thresholds[15] = thresholds[3];                
                var right_stick_med = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.med, false );
                if ( !string.IsNullOrEmpty( right_stick_med?.value ) )
                    thresholds[4] = Convert.ToUInt16( right_stick_med.value );
                if ( !string.IsNullOrEmpty( right_stick_med?.y_value ) )
                    thresholds[16] = Convert.ToUInt16( right_stick_med.y_value );
                else
                    thresholds[16] = thresholds[4];
                var right_stick_high = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.high, false );
                if ( !string.IsNullOrEmpty( right_stick_high?.value ) )
                    thresholds[5] = Convert.ToUInt16( right_stick_high.value );
                if ( !string.IsNullOrEmpty( right_stick_high?.y_value ) )
                    thresholds[17] = Convert.ToUInt16( right_stick_high.y_value );
                else
                    thresholds[17] = thresholds[5];
            }
        }

        /// <summary>
        /// Method read left and and right trigger thresholds.
        /// </summary>
        /// <param name="currNode"></param>
        /// <param name="thresholds"></param>
        void GetTriggerZones( reWASDConfigXML_2_0.common currNode, ref ushort[] thresholds )
        {
            // Trigger zones have one value each and no Y counterpart. Missing zones leave the
            // defaults in place.
            var left_trigger = GetTrigger( currNode, reWASDConfigXML_2_0.triggerName.left, false );
            // Only slots 6..8 and 9..11 are written here. The Y half of the array belongs to the
            // sticks, so trigger zones can never affect the radial checks.
            if ( left_trigger != null )
            {
                var left_trigger_low = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.low, false );
                if ( !string.IsNullOrEmpty( left_trigger_low?.value ) )
                    thresholds[6] = Convert.ToUInt16( left_trigger_low.value );
                var left_trigger_med = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.med, false );
                if ( !string.IsNullOrEmpty( left_trigger_med?.value ) )
                    thresholds[7] = Convert.ToUInt16( left_trigger_med.value );
                var left_trigger_high = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.high, false );
                if ( !string.IsNullOrEmpty( left_trigger_high?.value ) )
                    thresholds[8] = Convert.ToUInt16( left_trigger_high.value );
            }

            // A right trigger with no zones at all leaves slots 9..11 untouched, as for the left
            // trigger.
            var right_trigger = GetTrigger( currNode, reWASDConfigXML_2_0.triggerName.right, false );
            if ( right_trigger != null )
            {
                var right_trigger_low = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.low, false );
                if ( !string.IsNullOrEmpty( right_trigger_low?.value ) )
                    thresholds[9] = Convert.ToUInt16( right_trigger_low.value );
                var right_trigger_med = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.med, false );
                if ( !string.IsNullOrEmpty( right_trigger_med?.value ) )
                    thresholds[10] = Convert.ToUInt16( right_trigger_med.value );
                var right_trigger_high = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.high, false );
                if ( !string.IsNullOrEmpty( right_trigger_high?.value ) )
                    thresholds[11] = Convert.ToUInt16( right_trigger_high.value );
            }
        }

        /// <summary>
        /// Returns the named trigger. With createIfNotExist true, a missing trigger is added to the
        /// model, which changes the loaded object. The read paths pass false to avoid this.
        /// </summary>
        reWASDConfigXML_2_0.trigger GetTrigger( reWASDConfigXML_2_0.common currNode, reWASDConfigXML_2_0.triggerName eTriggerName, bool createIfNotExist = true )
        {
            // Exists and Find test the same predicate. With two triggers of the same name, Find
            // returns the first one and the second is never read.
            if ( !currNode.trigger.Exists( x => x.name == eTriggerName ) )
            {
                if ( createIfNotExist )
                    currNode.trigger.Add( new reWASDConfigXML_2_0.trigger() { name = eTriggerName } );
                else
                    return null;
            }
            return currNode.trigger.Find( x => x.name == eTriggerName );
        }

        /// <summary>
        /// Every caller in this class passes false, so the add branch is never reached while
        /// reading and a missing zone simply returns null.
        /// </summary>
        reWASDConfigXML_2_0.zone GetTriggerZone( reWASDConfigXML_2_0.trigger currTrigger, reWASDConfigXML_2_0.zoneName eZoneName, bool createIfNotExist = true )
        {
            if ( !currTrigger.zones.Exists( x => x.name == eZoneName ) )
            {
                if ( createIfNotExist )
                    currTrigger.zones.Add( new reWASDConfigXML_2_0.zone() { name = eZoneName } );
                else
                    return null;
            }
            return currTrigger.zones.Find( x => x.name == eZoneName );
        }

        /// <summary>
        /// Every call in this class passes false, so a stick absent from the file makes each caller
        /// skip that stick instead of adding an empty one to the model.
        /// </summary>
        reWASDConfigXML_2_0.stick GetStick( reWASDConfigXML_2_0.common currNode, reWASDConfigXML_2_0.stickName eStickName, bool createIfNotExist = true )
        {
            if ( !currNode.stick.Exists( x => x.name == eStickName ) )
            {
                if ( createIfNotExist )
                    currNode.stick.Add( new reWASDConfigXML_2_0.stick() { name = eStickName } );
                else
                    return null;
            }
            return currNode.stick.Find( x => x.name == eStickName );
        }

        /// <summary>
        /// Unlike the other lookups, the calls in ReadBaseGamepadBindingCollection use the default
        /// createIfNotExist = true. They add empty x and y axis entries to a stick that lacks them,
        /// so the null checks there never fail.
        /// </summary>
        reWASDConfigXML_2_0.stickAxis GetStickAxis( reWASDConfigXML_2_0.stick currStick, reWASDConfigXML_2_0.axisName eAxisName, bool createIfNotExist = true )
        {
            // This is the only lookup whose default true is used: the unmap check in
            // ReadBaseGamepadBindingCollection adds empty x and y axis entries under analog. Once
            // that has run, the false lookups in the ReadBindings swap section find those added
            // entries.
            if ( !currStick.analog.axis.Exists( x => x.name == eAxisName ) )
            {
                if ( createIfNotExist )
                    currStick.analog.axis.Add( new reWASDConfigXML_2_0.stickAxis() { name = eAxisName } );
                else
                    return null;
            }
            return currStick.analog.axis.Find( x => x.name == eAxisName );
        }

        /// <summary>
        /// A stick zone is matched by its name only; with duplicate names, the first zone in the
        /// list wins.
        /// </summary>
        reWASDConfigXML_2_0.zone GetStickZone( reWASDConfigXML_2_0.stick currStick, reWASDConfigXML_2_0.zoneName eZoneName, bool createIfNotExist = true )
        {
            if ( !currStick.zones.Exists( x => x.name == eZoneName ) )
            {
                if ( createIfNotExist )
                    currStick.zones.Add( new reWASDConfigXML_2_0.zone() { name = eZoneName } );
                else
                    return null;
            }
            return currStick.zones.Find( x => x.name == eZoneName );
        }

        /// <summary>
        /// Directions live under the stick's analog element, the same parent as the axis list used
        /// by GetStickAxis.
        /// </summary>
        reWASDConfigXML_2_0.direction GetStickDirection( reWASDConfigXML_2_0.stick currStick, reWASDConfigXML_2_0.directionName eDirectionName, bool createIfNotExist = true )
        {
            if ( !currStick.analog.direction.Exists( x => x.name == eDirectionName ) )
            {
                if ( createIfNotExist )
                    currStick.analog.direction.Add( new reWASDConfigXML_2_0.direction() { name = eDirectionName } );
                else
                    return null;
            }
            return currStick.analog.direction.Find( x => x.name == eDirectionName );
        }

        /// <summary>
        /// Returns null when there is no rumble or no amplitude entries. Otherwise it returns the
        /// first amplitude with the given name, or null.
        /// </summary>
        reWASDConfigXML_2_0.rumbleAmplitude GetRumbleAmplitude( reWASDConfigXML_2_0.rumble currRumble, reWASDConfigXML_2_0.rumbleAmplitudeName eRumbleAmplitudeName )
        {
            // A null rumble returns before amplitude is touched, so callers only need to test the
            // result for null.
            if ( currRumble == null )
                return null;

            if ( currRumble.amplitude.Count == 0 )
                return null;

            return currRumble.amplitude.Find( x => x.name == eRumbleAmplitudeName );
        }

        /// <summary>
        /// A button counts as hardware-remapped when its target differs from itself. The exception
        /// is a paddle whose target XBUtils does not treat as a paddle remap.
        /// </summary>
        bool IsHardwareRemap( GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription )
        {
            // object.Equals first checks for the same reference and handles null, then uses the
            // description's own Equals. A null target from ReadButtonHardwareRemap is therefore
            // unequal to the control and reaches the paddle test.
            if ( object.Equals( curButtonDescription, remappedToButtonDescription ) )
                return false;

            // For a paddle, a target that XBUtils does not treat as a paddle remap is reported as
            // no remap, so it does not set isCustFound on its own.
            if ( XBUtils.IsPaddle( curButtonDescription ) && !XBUtils.IsPaddleRemaped( curButtonDescription, remappedToButtonDescription ) )
                return false;

            return true;
        }

        /// <summary>
        /// The activator child lists are matched by their "order" attribute, compared as a string.
        /// Order "3" matches i == 3 only; "03" would not match.
        /// </summary>
        reWASDConfigXML_2_0.activatorRumble GetRumbleInActivator( int order, List<reWASDConfigXML_2_0.activatorRumble> rumbleList )
        {
            // With a null list, ?.Count is null, so this comparison is false. The ?.Find below
            // then returns null, giving the same result as an empty list.
            if ( rumbleList?.Count == 0 )
                return null;

            // Returns the first entry whose order text matches. A second rumble with the same
            // order is never read by either activator reader.
            return rumbleList?.Find( x => x.order == order.ToString() );
        }

        reWASDConfigXML_2_0.activatorPause GetPauseInActivator( int order, List<reWASDConfigXML_2_0.activatorPause> pauseList )
        {
            if ( pauseList?.Count == 0 )
                return null;

            return pauseList?.Find( x => x.order == order.ToString() );
        }

        /// <summary>
        /// Keys use the same order matching; a key with order "1" is the second step whatever its
        /// position in the XML list.
        /// </summary>
        reWASDConfigXML_2_0.activatorKey GetKeyInActivator( int order, List<reWASDConfigXML_2_0.activatorKey> keyList )
        {
            if ( keyList?.Count == 0 )
                return null;

            return keyList?.Find( x => x.order == order.ToString() );
        }

        bool IsRumbleInActivatorExist( int order, List<reWASDConfigXML_2_0.activatorRumble> rumbleList )
        {
            // With a null list, ?.Find yields null and the != null comparison gives false, the
            // same answer as for an empty list.
            if ( rumbleList?.Count == 0 )
                return false;

            return rumbleList?.Find( x => x.order == order.ToString() ) != null;
        }

        bool IsBreakInActivatorExist( int order, List<reWASDConfigXML_2_0.activatorBreak> breakList )
        {
            if ( breakList?.Count == 0 )
                return false;

            return breakList?.Find( x => x.order == order.ToString() ) != null;
        }

        bool IsPauseInActivatorExist( int order, List<reWASDConfigXML_2_0.activatorPause> pauseList )
        {
            if ( pauseList?.Count == 0 )
                return false;

            return pauseList?.Find( x => x.order == order.ToString() ) != null;
        }

        bool IsKeyInActivatorExist( int order, List<reWASDConfigXML_2_0.activatorKey> keyList )
        {
            if ( keyList?.Count == 0 )
                return false;

            return keyList?.Find( x => x.order == order.ToString() ) != null;
        }

        /// <summary>
        /// Method can be used to read only reWASD version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="nodeName"></param>
        /// <param name="value"></param>
        public bool GetNodeValue( string fileName, string nodeName, out string value )
        {
            // value is cleared first, so on every false return, whether the node is missing or the
            // load threw, the caller receives an empty string.
            value = "";
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities
                // referenced by the file.
                xmlDocument.XmlResolver = null;
                // Any failure here, a missing file or malformed XML, lands in the empty catch
                // below and is reported only as false.
                xmlDocument.Load( fileName );                
                // GetElementsByTagName matches the name at any depth. When several elements share
                // it, the first in document order is used.
                var nodeList = xmlDocument.GetElementsByTagName( nodeName );
                if ( nodeList.Count > 0 )
                {
                    // InnerText joins the text of all descendants, so an element with child
                    // elements returns their combined text.
                    value = nodeList[0].InnerText;
                    return true;
                }
            }
            catch ( Exception )
            {
            }
            return false;
        }

        /// <summary>
        /// Converts up to four key names into scan-code table indexes; keys past the fourth are
        /// ignored. A name found in neither Description nor AltDescription passes null to GetIndex.
        /// </summary>
        void ReadAnalogKeyBytes( ref byte[] keyBytes, List<reWASDConfigXML_2_0.mappingKey> keyList )
        {
            // Example: three key names fill keyBytes[0..2] and leave [3] untouched. Each caller
            // starts from four zeros, so the unused slot stays 0. Each name is compared with both
            // Description and AltDescription in the scan-code table.
            for ( int i = 0; i < keyList.Count; i++ )
            {                
                if ( i < 4 )
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString() ) );
            }
        }

        /// <summary>
        /// Trigger analog keys follow the same four-key rule and table lookup as stick directions.
        /// </summary>
        void ReadTriggerAnalogKeyBytes( ref byte[] keyBytes, List<reWASDConfigXML_2_0.triggerAnalogMappingKey> keyList )
        {
            for ( int i = 0; i < keyList.Count; i++ )
            {
                if ( i < 4 )
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString() ) );
            }
        }

        /// <summary>
        /// Zone keys also follow the four-key rule; stick and trigger zones share this reader.
        /// </summary>
        void ReadZoneKeyBytes( ref byte[] keyBytes, List<reWASDConfigXML_2_0.zoneMappingKey> keyList )
        {
            for ( int i = 0; i < keyList.Count; i++ )
            {
                if ( i < 4 )
                    keyBytes[i] = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                        item => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString() ) );
            }
        }

        /// <summary>
        /// Fills the key bytes for one stick direction and replaces the description whenever the
        /// direction exists. With copying disabled and no keys, only byte 0 is set to 85. The
        /// caller excludes 85 from the custom-mapping test.
        /// </summary>
        void ReadStickDirectionKeyBytes( ref byte[] keyBytes, reWASDConfigXML_2_0.common currNode, reWASDConfigXML_2_0.stickName eStickName, reWASDConfigXML_2_0.directionName eDirectionName, ref string mappingDescription )
        {
            // Nothing is written when the stick or direction is absent, so the caller's bytes stay
            // zero and its description stays empty.
            var stick = GetStick( currNode, eStickName, false );
            if ( stick != null )
            {
                var direction = GetStickDirection( stick, eDirectionName, false );
                if ( direction != null )
                {
                    // The marker needs both conditions. Copying disabled with at least one key
                    // still reads those keys, and an empty key list without disable_copying leaves
                    // the bytes at zero.
                    if ( direction.mapping.disable_copying && ( direction.mapping.key.Count == 0 ) )
                        keyBytes[0] = 85;
                    else
                        ReadAnalogKeyBytes( ref keyBytes, direction.mapping.key );
                    mappingDescription = direction.mapping.description;
                }
            }
        }

        void ReadStickZoneKeyBytes( ref byte[] keyBytes, reWASDConfigXML_2_0.common currNode, reWASDConfigXML_2_0.stickName eStickName, reWASDConfigXML_2_0.zoneName eZoneName, ref string mappingDescription )
        {
            // Same rules as the direction reader, applied to a named stick zone, with keys read
            // through ReadZoneKeyBytes.
            var stick = GetStick( currNode, eStickName, false );
            if ( stick != null )
            {
                var zone = GetStickZone( stick, eZoneName, false );
                if ( zone != null )
                {
                    if ( zone.mapping.disable_copying && ( zone.mapping.key.Count == 0 ) )
                        keyBytes[0] = 85;
                    else
                        ReadZoneKeyBytes( ref keyBytes, zone.mapping.key );
                    mappingDescription = zone.mapping.description;
                }
            }
        }

        void ReadTriggerZoneKeyBytes( ref byte[] keyBytes, reWASDConfigXML_2_0.common currNode, reWASDConfigXML_2_0.triggerName eTriggerName, reWASDConfigXML_2_0.zoneName eZoneName, ref string mappingDescription )
        {
            // Trigger zones use the same marker rule and key reader as stick zones.
            var trigger = GetTrigger( currNode, eTriggerName, false );
            if ( trigger != null )
            {
                var zone = GetTriggerZone( trigger, eZoneName, false );
                if ( zone != null )
                {
                    if ( zone.mapping.disable_copying && ( zone.mapping.key.Count == 0 ) )
                        keyBytes[0] = 85;
                    else
                        ReadZoneKeyBytes( ref keyBytes, zone.mapping.key );
                    mappingDescription = zone.mapping.description;
                }
            }
        }

        /// <summary>
        /// Returns the button this control is hardware-remapped to. "unmap" gives Unmapped in every
        /// collection. A numeric id is only applied for the main binding, so shift layers keep
        /// currDescr. An id not found in the table yields null.
        /// </summary>
        GamepadButtonDescription ReadButtonHardwareRemap( GamepadButtonDescription currDescr, reWASDConfigXML_2_0.button currButton, bool mainBinding = true )
        {
            // Starting from the control's own description means an empty hardware id makes
            // IsHardwareRemap return false.
            GamepadButtonDescription retVal = currDescr;
            if ( !string.IsNullOrEmpty( currButton.mapping.hardware.id ) )
            {
                // "unmap" is checked before any conversion. For the main binding, any other id
                // must be numeric, because Convert.ToUInt16 runs inside the Find predicate and
                // throws on other text.
                if ( currButton.mapping.hardware.id == "unmap" )
                    retVal = GamepadButtonDescription.Unmapped;
                else if ( mainBinding )
                    retVal = Array.Find( GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS,
                        item => ( (ushort)item.Button ) == Convert.ToUInt16( currButton.mapping.hardware.id ) );
            }
            return retVal;
        }

        /// <summary>
        /// Reads one rumble entry. It resets all outputs first, so a null entry or one without
        /// duration or amplitudes reports no rumble. Speeds are capped at 100. isZeroRumble is true
        /// only for an entry with order "0", a non-zero duration and at least one non-zero speed.
        /// </summary>
        void ReadRumble( reWASDConfigXML_2_0.activatorRumble rumble,
                               ref bool isZeroRumble,
                               ref uint rumbleDuration, ref byte rumbleLeftMotorSpeed, ref byte rumbleRightMotorSpeed, ref byte rumbleLeftTriggerSpeed, ref byte rumbleRightTriggerSpeed )
        {
            // Every output is reset at the start, so values from an earlier call never survive an
            // entry that has no duration or no amplitudes.
            rumbleLeftTriggerSpeed = 0;
            rumbleRightTriggerSpeed = 0;
            rumbleLeftMotorSpeed = 0;
            rumbleRightMotorSpeed = 0;
            rumbleDuration = 0;
            isZeroRumble = false;
            // Both the rumble and its duration element must exist before any amplitude is read.
            if ( rumble?.duration != null )
            {
                if ( rumble.amplitude?.Count > 0 )
                {
                    // Example: order "0", duration "30", motor_left "120" gives isZeroRumble true,
                    // duration 30 and left motor 100, with the other speeds 0. The same entry with
                    // order "1" gives the same numbers with isZeroRumble false.
                    if ( rumble.order == "0" )
                        isZeroRumble = true;
                    // Values above 255 are capped to 255 below.
                    rumbleDuration = Convert.ToUInt32( rumble.duration.value );
                    if ( rumbleDuration == 0 )
                        isZeroRumble = false;
                    // The cap runs after the zero test, so 300 becomes 255 and keeps the
                    // order-based flag. Callers multiply by 10, so the largest stored duration is
                    // 2550.
                    if ( rumbleDuration > 255 )
                        rumbleDuration = 255;
                    var leftMotorAmp = GetRumbleAmplitude( rumble, reWASDConfigXML_2_0.rumbleAmplitudeName.motor_left );
                    if ( leftMotorAmp != null )
                    {
                        // Convert.ToByte throws on text above 255, so only values 101..255 reach
                        // the cap below; "150" becomes 100.
                        rumbleLeftMotorSpeed = Convert.ToByte( leftMotorAmp.value );
                        if ( rumbleLeftMotorSpeed > 100 )
                            rumbleLeftMotorSpeed = 100;
                    }
                    var rightMotorAmp = GetRumbleAmplitude( rumble, reWASDConfigXML_2_0.rumbleAmplitudeName.motor_right );
                    if ( rightMotorAmp != null )
                    {
                        rumbleRightMotorSpeed = Convert.ToByte( rightMotorAmp.value );
                        if ( rumbleRightMotorSpeed > 100 )
                            rumbleRightMotorSpeed = 100;
                    }
                    var leftTriggerAmp = GetRumbleAmplitude( rumble, reWASDConfigXML_2_0.rumbleAmplitudeName.trigger_left );
                    if ( leftTriggerAmp != null )
                    {
                        rumbleLeftTriggerSpeed = Convert.ToByte( leftTriggerAmp.value );
                        if ( rumbleLeftTriggerSpeed > 100 )
                            rumbleLeftTriggerSpeed = 100;
                    }
                    var rightTriggerAmp = GetRumbleAmplitude( rumble, reWASDConfigXML_2_0.rumbleAmplitudeName.trigger_right );
                    if ( rightTriggerAmp != null )
                    {
                        rumbleRightTriggerSpeed = Convert.ToByte( rightTriggerAmp.value );
                        if ( rumbleRightTriggerSpeed > 100 )
                            rumbleRightTriggerSpeed = 100;
                    }
                    // Checked last so that the speeds clamped above decide it. An entry with order
                    // "0" whose four speeds are all zero ends with isZeroRumble false.
                    if ( ( rumbleLeftTriggerSpeed == 0 ) && ( rumbleRightTriggerSpeed == 0 ) &&
                         ( rumbleLeftMotorSpeed == 0 ) && ( rumbleRightMotorSpeed == 0 ) )
                        isZeroRumble = false;
                }
            }
        }

        /// <summary>
        /// Translates the single-press activator into either a direct key or a macro. A direct key
        /// is one key, optionally after an order-0 rumble, or a down/up pair of the same key. For a
        /// direct key it sets firstMappedKeyByte and returns early; the caller treats that as a
        /// plain key mapping. Otherwise steps are appended to macroSequence in "order" sequence.
        /// </summary>
        void ReadSingleActivator(
            reWASDConfigXML_2_0.activatorSingle single,
            GamepadButton currButton,
            ref MacroSequence macroSequence,
            ref byte firstMappedKeyByte,
            ref bool isTurbo, ref bool isToggle,
            ref string mappingDescription )
        {
            // A button with no single activator returns with every ref output untouched, including
            // a null macroSequence, which ReadButtonSingleActivator checks before using it.
            if ( single == null )
                return;

            // These starting values are what the activator ends with when an attribute is absent:
            // one run, no interval and no key delay.
            int singleActivatorRepeatCount = 1; // Default
            int singleActivatorTurboRepeatDelayInt = 0; // Default
            int singleActivatorKeyDelay = 0; // Default

            // An empty description keeps the text the caller passed in, which is the mapping-level
            // description for the control.
            if ( !string.IsNullOrEmpty( single.description ) )
                mappingDescription = single.description;

            // With an empty mode this call returns before it reads delay, so a delay attribute
            // without a mode leaves singleActivatorKeyDelay at 0. The key-delay step below then
            // stores 0 instead of falling back to 10.
            var macroSequenceType = ConvertToMacroSequenceType( single.mode, single.times, single.pause1, single.delay,
                                            ref isTurbo, ref isToggle,
                                            ref singleActivatorRepeatCount, ref singleActivatorTurboRepeatDelayInt, ref singleActivatorKeyDelay );
            
            // The repeat interval and turbo delay are stored scaled by 10. For example, pause1 = 5
            // gives RepeatInterval = 50.
            macroSequence = new MacroSequence( currButton, macroSequenceType, ActivatorType.Single ) 
            {
                RepeatCount = singleActivatorRepeatCount,
                RepeatInterval = singleActivatorTurboRepeatDelayInt * 10
            };

            // TurboDelay comes from the same pause1 value as RepeatInterval.
            // ReadButtonSingleActivator later copies it into the binding and resets RepeatInterval
            // to 0.
            if ( isTurbo )
                macroSequence.TurboDelay = singleActivatorTurboRepeatDelayInt * 10;

            // The key delay is scaled by 10 and falls back to 10 when the attribute is absent.
            // After the clamp in ConvertToMacroSequenceType the <= 50 test always holds.
            if ( ( !string.IsNullOrEmpty( single.delay ) ) && ( singleActivatorKeyDelay <= 50 ) )
                macroSequence.KeyDelaySilentChange = singleActivatorKeyDelay * 10;
            else
                macroSequence.KeyDelaySilentChange = 10;

            // The loop walks order values 0..count-1 across the four lists combined. A gap in the
            // numbering leaves the highest orders unread.
            int commandsCount = single.key.Count + single.rumble.Count + single.pause.Count + single.@break.Count;

            // The empty sequence is still handed back, and ReadButtonSingleActivator then uses
            // IsMacroSequenceValid to decide whether it is stored.
            if ( commandsCount == 0 )
                return;

            // Example: a key at order 0, a pause at 1 and a key at 2 give commandsCount 3 and the
            // steps Key, Pause, Key. With orders 0, 1 and 5 instead, order 5 is never visited.
            for ( int i = 0; i < commandsCount; i++ )
            {
                // A rumble at order 0 is not a macro step. The caller reads it separately as the
                // button-level rumble.
                if ( IsRumbleInActivatorExist( i, single.rumble ) && ( i > 0 ) )
                {
                    bool isZeroRumble = false;
                    uint rumbleDuration = 0;
                    byte rumbleLeftMotorSpeed = 0;
                    byte rumbleRightMotorSpeed = 0;
                    byte rumbleLeftTriggerSpeed = 0;
                    byte rumbleRightTriggerSpeed = 0;
                    ReadRumble( GetRumbleInActivator( i, single.rumble ), ref isZeroRumble,
                                ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed );
                    // The rumble step stores the capped duration times 10, so duration 20 gives
                    // 200. Speeds arrive from ReadRumble already capped at 100.
                    macroSequence.Add( new MacroRumble( rumbleDuration * 10, rumbleLeftMotorSpeed, rumbleRightMotorSpeed, rumbleLeftTriggerSpeed, rumbleRightTriggerSpeed ) );
                }
                else if ( IsBreakInActivatorExist( i, single.@break ) )
                {
                    // A break cancels turbo and toggle and resets the repeat settings. The
                    // sequence keeps running only as a one-time macro.
                    if ( ( isTurbo || isToggle ) )
                    {
                        // The flags are ref parameters, so clearing them here also clears them for
                        // the caller that stores the binding. RepeatCount and RepeatInterval are
                        // reset on the sequence itself.
                        isTurbo = false;
                        isToggle = false;
                        macroSequence.RepeatCount = 1;
                        macroSequence.RepeatInterval = 0;
                    }

                    macroSequence.Add( new MacroBreak() );
                }
                else if ( IsPauseInActivatorExist( i, single.pause ) )
                {
                    // Convert.ToUInt32 throws on negative or non-numeric text and aborts the load.
                    // A value of 0 adds no step and does not break a run of merged pauses.
                    uint pauseDurationInt = Convert.ToUInt32( GetPauseInActivator( i, single.pause ).value );
                    if ( pauseDurationInt > 0 )
                    {
                        // Consecutive pauses merge into one step, the sum of both ×10. For
                        // example, 20 then 30 gives one pause of 500.
                        if ( ( i > 0 ) && IsPauseInActivatorExist( i - 1, single.pause ) && macroSequence.LastOrDefault() is { IsPause: true } )
                        {
                            var lastMacro = macroSequence.LastOrDefault();
                            if ( ( lastMacro != null ) && ( lastMacro.IsPause ) )
                                ( lastMacro as MacroPause ).Duration += ( pauseDurationInt * 10 );
                        }
                        else
                            macroSequence.Add( new MacroPause( pauseDurationInt * 10 ) );
                    }
                }
                else if ( IsKeyInActivatorExist( i, single.key ) )
                {
                    // keyItem is not null here, because IsKeyInActivatorExist just found an entry
                    // with this order.
                    var keyItem = GetKeyInActivator( i, single.key );
                    // The index byte found here is what both MacroKeyBinding and
                    // firstMappedKeyByte store. Two names that resolve to the same table row give
                    // equal bytes.
                    byte activatorKeyValueByte = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                                        item => ( item.Description == keyItem.name ) || ( item.AltDescription == keyItem.name ) ) );

                    // Lone key, or a lone key after an order-0 rumble: a plain key mapping, with
                    // no macro steps.
                    if ( ( i == 0 && commandsCount == 1 ) || ( i == 1 && commandsCount == 2 && IsRumbleInActivatorExist( 0, single.rumble ) ) )
                    {
                        // At this point macroSequence has no steps, because an order-0 rumble adds
                        // none. The caller sees a non-zero key byte and an empty macro and marks
                        // it hold-until-release.
                        firstMappedKeyByte = activatorKeyValueByte;
                        return;
                    }

                    MacroKeyType singleActivatorMacroKeyType;

                    // A down and an up of the same key with no repeat collapses into a
                    // hold-until-release mapping of that key.
                    if ( ( i == 0 ) && ( commandsCount == 2 ) )
                    {
                        // Only order 1 is examined. If order 1 is a pause or a rumble, keyItem1 is
                        // null and the two steps stay an ordinary macro.
                        var keyItem1 = GetKeyInActivator( 1, single.key );
                        if ( keyItem1 != null )
                        {
                            byte activatorKeyValueByte1 = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                            item => ( item.Description == keyItem1.name ) || ( item.AltDescription == keyItem1.name ) ) );
                            // Example: A down at 0 and A up at 1, with times absent and
                            // RepeatCount 1, collapse to a held A. The same pair in repeat mode
                            // with times "3" has RepeatCount 3 and stays a two-step macro.
                            if ( ( activatorKeyValueByte == activatorKeyValueByte1 ) &&
                                 ( keyItem.action == reWASDConfigXML_2_0.activatorKeyAction.down ) && ( keyItem1.action == reWASDConfigXML_2_0.activatorKeyAction.up ) && ( macroSequence.RepeatCount < 2 ) )
                            {
                                macroSequence.MacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                                firstMappedKeyByte = activatorKeyValueByte;
                                return;
                            }
                        }
                    }
                    // The same down/up collapse, shifted by one when an order-0 rumble comes
                    // first.
                    if ( ( i == 1 ) && ( commandsCount == 3 ) && IsRumbleInActivatorExist( 0, single.rumble ) )
                    {
                        // Here the up key must sit at order 2, after the rumble at 0 and the down
                        // at 1.
                        var keyItem1 = GetKeyInActivator( 2, single.key );
                        if ( keyItem1 != null )
                        {
                            byte activatorKeyValueByte1 = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                            item => ( item.Description == keyItem1.name ) || ( item.AltDescription == keyItem1.name ) ) );
                            if ( ( activatorKeyValueByte == activatorKeyValueByte1 ) &&
                                 ( keyItem.action == reWASDConfigXML_2_0.activatorKeyAction.down ) && ( keyItem1.action == reWASDConfigXML_2_0.activatorKeyAction.up ) && ( macroSequence.RepeatCount < 2 ) )
                            {
                                macroSequence.MacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                                firstMappedKeyByte = activatorKeyValueByte;
                                return;
                            }
                        }
                    }

                    // Steps that did not collapse keep their own action; each up, down or
                    // single_down becomes one MacroKeyBinding in loop order.
                    singleActivatorMacroKeyType = ConvertActivatorKeyAction( keyItem.action );
                    if ( singleActivatorMacroKeyType != MacroKeyType.InvalidType )
                        macroSequence.Add( new MacroKeyBinding( activatorKeyValueByte, singleActivatorMacroKeyType ) );
                }
            }
        }

        /// <summary>
        /// Stores the single activator on bindings[button], which the caller must already have
        /// created. A binding is written only for a direct key or a valid macro. A direct key with
        /// no macro steps is marked hold-until-release.
        /// </summary>
        void ReadButtonSingleActivator( ref BaseXBBindingCollection bindings, reWASDConfigXML_2_0.button buttomItem,
                    GamepadButton button, GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription, string mappingDescription )
        {
            // The locals start empty, so when the button has no single activator nothing is stored
            // and only the description step at the end can apply.
            byte firstMappedKeyByte = 0;
            MacroSequence macroSequence = null;
            bool isTurbo = false;
            bool isToggle = false;
            // activators?.single passes null when the activators element is missing, and
            // ReadSingleActivator then returns at once.
            ReadSingleActivator( buttomItem.mapping.activators?.single, button, ref macroSequence, ref firstMappedKeyByte, ref isTurbo, ref isToggle, ref mappingDescription );
            // FixMacroSequenceKeys runs before the validity test, so the test sees the adjusted
            // sequence.
            macroSequence?.FixMacroSequenceKeys();
            // Either a direct key or a valid macro is enough. For example a lone key gives a
            // non-zero byte and is stored even though its macro is empty.
            if ( ( firstMappedKeyByte != 0 ) || ( ( macroSequence != null ) && ( macroSequence.IsMacroSequenceValid( false ) ) ) )
            {
                // The new binding replaces the Single entry XBBinding created. It receives the
                // macro together with the key found for firstMappedKeyByte, which is index 0 when
                // the result is a pure macro.
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] =
                    new ActivatorXBBinding( curButtonDescription.Button, ActivatorType.Single, macroSequence, KeyScanCodeV2.GetKeyScanCodeByIndex( firstMappedKeyByte ), mappingDescription );
                // Only a direct key whose macro has no steps is switched here. A down/up pair has
                // already been given HoldUntilRelease inside ReadSingleActivator.
                if ( ( firstMappedKeyByte != 0 ) && ( macroSequence?.Count == 0 ) )
                    bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                // The local setters and the compiler flags get the same values. A break step may
                // already have cleared both flags inside ReadSingleActivator.
                bindings[button].SingleActivator.SetIsTurboLocal( isTurbo );
                bindings[button].SingleActivator.SetIsToggleLocal( isToggle );
                bindings[button].SingleActivator.turboFlagForCompiler = isTurbo;
                bindings[button].SingleActivator.toggleFlagForCompiler = isToggle;
                // Turbo and toggle carry their own timing, so the macro's repeat count and
                // interval are reset to 1 and 0.
                if ( isTurbo || isToggle )
                {
                    // Example: pause1 "5" in turbo mode gives TurboDelay 50 on the binding, while
                    // RepeatCount and RepeatInterval on the macro become 1 and 0.
                    if ( isTurbo && ( macroSequence != null ) )
                        bindings[button].SingleActivator.TurboDelay = (uint)macroSequence.TurboDelay;
                    bindings[button].SingleActivator.MacroSequence.RepeatCount = 1;
                    bindings[button].SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            // This indexes the Single entry even when no binding was written above. It relies on
            // XBBinding providing that entry.
            if ( !string.IsNullOrEmpty( mappingDescription ) )
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;

        }

        /// <summary>
        /// Same translation as ReadSingleActivator for long, double, triple, start and release
        /// activators. An empty mode leaves the outputs untouched. Hold-until-release is accepted
        /// only for long, double and triple.
        /// </summary>
        void ReadOtherActivators(
            ActivatorType activatorType,
            reWASDConfigXML_2_0.activator refActivator,
            GamepadButton currButton,
            ref MacroSequence macroSequence,
            ref byte firstMappedKeyByte,
            ref bool isTurbo, ref bool isToggle, ref string mappingDescription )
        {
            // Null means the button has no activator of this type, and every output keeps the
            // fresh values the caller set.
            if ( refActivator == null )
                return;

            int currActivatorRepeatCount = 1; // Default
            int currActivatorTurboRepeatDelayInt = 0; // Default
            int currActivatorKeyDelay = 0; // Default
            string currActivatorMode = "";

            // Long, double and triple carry mode as a string, while start and release turn theirs
            // into text with ToString. Single has no case here and would leave the mode empty.
            switch (activatorType)
            {
                case ActivatorType.Long:
                    currActivatorMode = ( refActivator as reWASDConfigXML_2_0.activatorLong ).mode;
                    break;
                case ActivatorType.Double:
                    currActivatorMode = ( refActivator as reWASDConfigXML_2_0.activatorDouble ).mode;
                    break;
                case ActivatorType.Triple:
                    currActivatorMode = ( refActivator as reWASDConfigXML_2_0.activatorTriple ).mode;
                    break;
                case ActivatorType.Start:
                    currActivatorMode = ( refActivator as reWASDConfigXML_2_0.activatorStart ).mode.ToString();
                    break;
                case ActivatorType.Release:
                    currActivatorMode = ( refActivator as reWASDConfigXML_2_0.activatorRelease ).mode.ToString();
                    break;
            }

            // Example: a start activator with mode hold_until_release returns here and is dropped,
            // while a long activator with that mode continues and gets HoldUntilRelease.
            if ( ( currActivatorMode == "" ) || ( ( currActivatorMode == reWASDConfigXML_2_0.activatorMode.hold_until_release.ToString() ) &&
                    ( activatorType != ActivatorType.Long ) && ( activatorType != ActivatorType.Double ) && ( activatorType != ActivatorType.Triple ) ) )
                return;

            // The attributes are read from the shared base type, so every activator kind supplies
            // times, pause1 and delay in the same way.
            var macroSequenceType = ConvertToMacroSequenceType( currActivatorMode, refActivator.times, refActivator.pause1, refActivator.delay,
                                            ref isTurbo, ref isToggle, ref currActivatorRepeatCount, ref currActivatorTurboRepeatDelayInt, ref currActivatorKeyDelay );

            // Start and release activators never keep toggle. Turbo on them makes the whole
            // activator be skipped just below.
            if ( ( activatorType == ActivatorType.Start ) || ( activatorType == ActivatorType.Release ) )
                isToggle = false;

            // Example: a release activator in turbo mode returns here with isTurbo true and
            // macroSequence still null, so ReadButtonOtherActivators stores nothing for it.
            if ( isTurbo && ( activatorType != ActivatorType.Long ) && ( activatorType != ActivatorType.Double ) && ( activatorType != ActivatorType.Triple ) )
                return;

            // The description is reset here, unlike in the single activator, so an activator
            // without one clears the caller's text.
            mappingDescription = !string.IsNullOrEmpty( refActivator.description ) ? refActivator.description : "";

            // The sequence is created only after the mode checks pass, so a non-null macroSequence
            // tells the caller that the activator was accepted.
            macroSequence = new MacroSequence( currButton, macroSequenceType, activatorType )
            {
                RepeatCount = currActivatorRepeatCount,
                RepeatInterval = currActivatorTurboRepeatDelayInt * 10
            };

            if ( isTurbo )
                macroSequence.TurboDelay = currActivatorTurboRepeatDelayInt * 10;

            if ( ( !string.IsNullOrEmpty( refActivator.delay ) ) && ( currActivatorKeyDelay <= 50 ) )
                macroSequence.KeyDelaySilentChange = currActivatorKeyDelay * 10;
            else
                macroSequence.KeyDelaySilentChange = 10;

            // The four step lists are counted together, and orders are expected to run 0..count-1
            // across them, as in the single activator.
            int commandsCount = refActivator.key.Count + refActivator.rumble.Count + refActivator.pause.Count + refActivator.@break.Count;

            if ( commandsCount == 0 )
                return;

            for ( int i = 0; i < commandsCount; i++ )
            {
                // From here the loop follows ReadSingleActivator step for step, including the
                // skipped order-0 rumble and the merging of consecutive pauses.
                if ( IsRumbleInActivatorExist( i, refActivator.rumble ) && ( i > 0 ) )
                {
                    bool isZeroRumble = false;
                    uint rumbleDuration = 0;
                    byte rumbleLeftMotorSpeed = 0;
                    byte rumbleRightMotorSpeed = 0;
                    byte rumbleLeftTriggerSpeed = 0;
                    byte rumbleRightTriggerSpeed = 0;
                    ReadRumble( GetRumbleInActivator( i, refActivator.rumble ), ref isZeroRumble,
                                ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed );
                    macroSequence.Add( new MacroRumble( rumbleDuration * 10, rumbleLeftMotorSpeed, rumbleRightMotorSpeed, rumbleLeftTriggerSpeed, rumbleRightTriggerSpeed ) );
                }
                else if ( IsBreakInActivatorExist( i, refActivator.@break ) )
                {
                    if ( isTurbo || isToggle )
                    {
                        isTurbo = false;
                        isToggle = false;
                        macroSequence.RepeatCount = 1;
                        macroSequence.RepeatInterval = 0;
                    }
                    macroSequence.Add( new MacroBreak() );
                }
                else if ( IsPauseInActivatorExist( i, refActivator.pause ) )
                {
                    uint pauseDurationInt = Convert.ToUInt32( GetPauseInActivator( i, refActivator.pause).value );
                    if ( pauseDurationInt > 0 )
                    {
                        if ( ( i > 0 ) && IsPauseInActivatorExist( i - 1, refActivator.pause ) && macroSequence.LastOrDefault() is { IsPause: true } )
                        {
                            var lastMacro = macroSequence.LastOrDefault();
                            if ( ( lastMacro != null ) && ( lastMacro.IsPause ) )
                                ( lastMacro as MacroPause ).Duration += ( pauseDurationInt * 10 );
                        }
                        else
                            macroSequence.Add( new MacroPause( pauseDurationInt * 10 ) );
                    }
                }
                else if ( IsKeyInActivatorExist( i, refActivator.key ) )
                {
                    // The index byte found here feeds both the direct-key result and any
                    // MacroKeyBinding created below.
                    var keyItem = GetKeyInActivator( i, refActivator.key );
                    byte activatorKeyValueByte = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                item => ( ( item.Description == keyItem.name ) || ( item.AltDescription == keyItem.name ) ) ) );

                    // A lone key sets firstMappedKeyByte and returns with an empty macro. The
                    // caller stores it only if IsMacroSequenceValid accepts that macro.
                    if ( ( i == 0 && commandsCount == 1) || ( i == 1 && commandsCount == 2 && IsRumbleInActivatorExist( 0, refActivator.rumble ) ))
                    {
                        firstMappedKeyByte = activatorKeyValueByte;
                        return;
                    }

                    MacroKeyType activatorMacroKeyType;

                    if ( ( i == 0 ) && ( commandsCount == 2 ) )
                    {
                        var keyItem1 = GetKeyInActivator( 1, refActivator.key );
                        if ( keyItem1 != null )
                        {
                            byte activatorKeyValueByte1 = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                item => ( item.Description == keyItem1.name ) || ( item.AltDescription == keyItem1.name ) ) );
                            if ( ( activatorKeyValueByte == activatorKeyValueByte1 ) &&
                                 ( keyItem.action == reWASDConfigXML_2_0.activatorKeyAction.down ) && ( keyItem1.action == reWASDConfigXML_2_0.activatorKeyAction.up ) && ( macroSequence.RepeatCount < 2 ) )
                            {
                                // As in the single activator, a down/up pair of one key becomes
                                // HoldUntilRelease with no steps added.
                                macroSequence.MacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                                firstMappedKeyByte = activatorKeyValueByte;
                                return;
                            }
                        }
                    }

                    if ( ( i == 1 ) && ( commandsCount == 3 ) && IsRumbleInActivatorExist( 0, refActivator.rumble ) )
                    {
                        var keyItem1 = GetKeyInActivator( 2, refActivator.key );
                        if ( keyItem1 != null )
                        {
                            byte activatorKeyValueByte1 = (byte)KeyScanCodeV2.GetIndex( Array.Find( KeyScanCodeV2.SCAN_CODE_TABLE,
                                                item => ( item.Description == keyItem1.name ) || ( item.AltDescription == keyItem1.name ) ) );
                            if ( ( activatorKeyValueByte == activatorKeyValueByte1 ) &&
                                 ( keyItem.action == reWASDConfigXML_2_0.activatorKeyAction.down ) && ( keyItem1.action == reWASDConfigXML_2_0.activatorKeyAction.up ) && ( macroSequence.RepeatCount < 2 ) )
                            {
                                macroSequence.MacroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                                firstMappedKeyByte = activatorKeyValueByte;
                                return;
                            }
                        }
                    }

                    // Keys that did not collapse keep their action; InvalidType adds nothing.
                    activatorMacroKeyType = ConvertActivatorKeyAction( keyItem.action );
                    if ( activatorMacroKeyType != MacroKeyType.InvalidType )
                        macroSequence.Add( new MacroKeyBinding( activatorKeyValueByte, activatorMacroKeyType ) );
                }
            }
        }

        /// <summary>
        /// Reads every non-single activator present on the button into its own entry. Each
        /// iteration starts from fresh flags and an empty description, so values never leak between
        /// activator types.
        /// </summary>
        void ReadButtonOtherActivators( ref BaseXBBindingCollection bindings, reWASDConfigXML_2_0.button buttomItem, GamepadButton button, GamepadButtonDescription curButtonDescription, string mappingDescription )
        {
            // Every ActivatorType value is visited. Only Long, Double, Triple, Start and Release
            // pick up an element, so Single and any other value leave refActivator null and are
            // skipped.
            IEnumerator actEnumerator = Enum.GetValues( typeof( ActivatorType ) ).GetEnumerator();
            while ( actEnumerator.MoveNext() )
            {

                ActivatorType aType = (ActivatorType)actEnumerator.Current;
                byte firstMappedKeyByte = 0;
                MacroSequence macroSequence = null;
                bool isTurbo = false;
                bool isToggle = false;
                reWASDConfigXML_2_0.activator refActivator = null;
                mappingDescription = "";
                if ( aType == ActivatorType.Long )
                {
                    if ( buttomItem.mapping.activators?.@long != null )
                        refActivator = buttomItem.mapping.activators?.@long;
                }
                if ( aType == ActivatorType.Double )
                {
                    if ( buttomItem.mapping.activators?.@double != null )
                        refActivator = buttomItem.mapping.activators?.@double;
                }
                if ( aType == ActivatorType.Triple )
                {
                    if ( buttomItem.mapping.activators?.triple != null )
                        refActivator = buttomItem.mapping.activators?.triple;
                }
                if ( aType == ActivatorType.Start )
                {
                    if ( buttomItem.mapping.activators?.start != null )
                        refActivator = buttomItem.mapping.activators?.start;
                }
                if ( aType == ActivatorType.Release )
                {
                    if ( buttomItem.mapping.activators?.release != null )
                        refActivator = buttomItem.mapping.activators?.release;
                }

                // Single is excluded here even if refActivator were set, because
                // ReadButtonSingleActivator has already handled it.
                if ( ( refActivator != null ) && ( aType != ActivatorType.Single ) )
                {
                    ReadOtherActivators( aType, refActivator, button, ref macroSequence, ref firstMappedKeyByte, ref isTurbo, ref isToggle, ref mappingDescription );
                    macroSequence?.FixMacroSequenceKeys();
                    // Unlike the single activator, a lone key here (firstMappedKeyByte only, no
                    // valid macro) is not stored.
                    if ( ( macroSequence != null ) && ( macroSequence.IsMacroSequenceValid( false ) ) )
                    {
                        // Each accepted activator gets its own dictionary entry keyed by aType,
                        // replacing the one XBBinding created.
                        bindings[button].ActivatorXBBindingDictionary[aType] =
                                new ActivatorXBBinding( curButtonDescription.Button, aType, macroSequence, KeyScanCodeV2.GetKeyScanCodeByIndex( firstMappedKeyByte ), mappingDescription );
                        bindings[button].ActivatorXBBindingDictionary[aType].SetIsTurboLocal( isTurbo );
                        bindings[button].ActivatorXBBindingDictionary[aType].SetIsToggleLocal( isToggle );
                        bindings[button].ActivatorXBBindingDictionary[aType].turboFlagForCompiler = isTurbo;
                        bindings[button].ActivatorXBBindingDictionary[aType].toggleFlagForCompiler = isToggle;
                        if ( isTurbo || isToggle )
                        {
                            // The type test matches the rule in ReadOtherActivators, which has
                            // already returned for turbo on start and release.
                            if ( ( isTurbo ) && ( aType == ActivatorType.Long || aType == ActivatorType.Double || aType == ActivatorType.Triple ) )
                                bindings[button].ActivatorXBBindingDictionary[aType].TurboDelay = (uint)macroSequence.TurboDelay;
                            bindings[button].ActivatorXBBindingDictionary[aType].MacroSequence.RepeatCount = 1;
                            bindings[button].ActivatorXBBindingDictionary[aType].MacroSequence.RepeatInterval = 0;
                        }
                    }

                    // A non-empty description here means ReadOtherActivators passed its mode
                    // checks, because the description is only set after them.
                    if ( !string.IsNullOrEmpty( mappingDescription ) )
                        bindings[button].ActivatorXBBindingDictionary[aType].Description = mappingDescription;
                }

            }
        }

        /// <summary>
        /// Fills one binding collection (main or a shift layer) from a common/shift node. It
        /// returns true when anything differs from a default: a key, a hardware remap, an
        /// activator, a stick unmap, a hardware deadzone or a custom curve. mainBinding only
        /// controls whether numeric hardware remaps are applied.
        /// </summary>
        bool ReadBaseGamepadBindingCollection( reWASDConfigXML_2_0.common currNode, BaseXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators, bool mainBinding = true)
        {
            bool isCustFound = false;
            // Shift layers are told apart from the main collection by IsShiftCollection, not by
            // the mainBinding argument.
            bool shiftPresent = bindings.IsShiftCollection;
            ShiftModificatorNum shiftModificatorNum = ShiftModificatorNum.Shift1;
            // The collection's number minus one gives the dictionary key, so a layer numbered 1
            // looks up the modificator stored under key 0.
            if ( shiftPresent )
                shiftModificatorNum = (ShiftModificatorNum)(( (ShiftXBBindingCollection)bindings ).ShiftModificatorNum - 1);

            // Both sticks start on the global mouse sensitivity. A valid per-stick value further
            // down turns this off.
            bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = true;
            // Every GamepadButton value is visited once. A value with no entry in
            // GAMEPAD_BUTTON_DESCRIPTIONS is skipped and keeps whatever entry the collection
            // already had.
            foreach ( GamepadButton button in Enum.GetValues( typeof( GamepadButton ) ) )
            {
                if ( button == GamepadButton.BTN_EMPTY )
                    continue;

                // The per-button state starts fresh, so rumble values and descriptions never carry
                // from one button to the next.
                bool isAnyRumble = false;
                uint rumbleDuration = 0;
                byte rumbleLeftMotorSpeed = 0;
                byte rumbleRightMotorSpeed = 0;
                byte rumbleLeftTriggerSpeed = 0;
                byte rumbleRightTriggerSpeed = 0;
                bool isButtonCustFound = false;
                string mappingDescription = "";
                string mappingDescription2 = "";

                string singleActivatorMode = "";
                string singleActivatorRepeatCount = "";
                string singleActivatorRepeatDelay = "";
                string singleActivatorKeyDelay = "";

                // Check if we have modifier button override here:
                GamepadButtonDescription curButtonDescription = Array.Find( GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == button );
                // The body runs only for buttons that have a description. Everything below,
                // including the fallback binding, depends on it.
                if ( curButtonDescription != null )
                {
                    // Four bytes hold up to four keys for analog, zone and direction mappings. 0
                    // means an empty slot, and byte 0 may hold the 85 marker.
                    byte[] mappedKeyBytes = new byte[4] { 0, 0, 0, 0 }; // Default is none
                    // remapedTo stays the control itself unless a hardware id is read, so
                    // IsHardwareRemap is false by default.
                    GamepadButtonDescription remapedTo = curButtonDescription;

                    // On a shift layer, the button that activates the shift keeps only its
                    // description and is never mapped. Mapping it would conflict with its role as
                    // the modifier.
                    if ( ( shiftPresent ) &&
                        ( shiftModificators[shiftModificatorNum].IsGamepad ) && ( object.Equals( shiftModificators[shiftModificatorNum].GamepadButton, curButtonDescription.Button ) ) )
                    {
                        // Buttons are matched by their numeric value written as text, so a button
                        // whose value is 5 matches id "5".
                        var btn = currNode.button.Find( x => x.id == ( (ushort)curButtonDescription.Button ).ToString() );
                        if ( !string.IsNullOrEmpty( btn?.mapping.activators?.single?.description ) )
                        {
                            bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                            bindings[button].SingleActivator.Description = btn.mapping.activators?.single?.description;
                        }
                        // continue skips the rumble, remap and custom checks below, so the
                        // modifier button never sets isCustFound on its own layer.
                        continue;
                    }
                    else if ( ( ( curButtonDescription.Button >= GamepadButton.BTN_LEFT_THUMBSTICK_LEFT ) && ( curButtonDescription.Button <= GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ) ) ||
                         ( ( curButtonDescription.Button == GamepadButton.BUTTON_9 ) || ( curButtonDescription.Button == GamepadButton.BUTTON_10 ) ) )
                    {
                        // BUTTON_9 takes its mapping from the left stick's button element and
                        // BUTTON_10 from the right stick's, not from the common button list.
                        if ( curButtonDescription.Button == GamepadButton.BUTTON_9 )
                        {
                            var btn = GetStick( currNode, reWASDConfigXML_2_0.stickName.left, false );
                            if ( btn != null )
                            {
                                // The remap is read before the marker test, so a control that
                                // keeps the marker can still count as hardware-remapped.
                                remapedTo = ReadButtonHardwareRemap( curButtonDescription, btn.button, mainBinding );
                                mappingDescription = btn.button.mapping.description;
                                // Copying disabled with an empty key list leaves the control as
                                // the 85 marker and creates no activator binding.
                                if ( ( btn.button.mapping.disable_copying ) && ( btn.button.mapping.activators?.single?.key?.Count == 0 ) )
                                    mappedKeyBytes[0] = (byte)85;
                                else
                                {
                                    // A fresh XBBinding must exist before the activator readers
                                    // run, because they index bindings[button] and write into its
                                    // dictionary.
                                    bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                                    isButtonCustFound = true;
                                    ReadButtonSingleActivator( ref bindings, btn.button, button, curButtonDescription, remapedTo, mappingDescription );
                                    // mappingDescription2 is still empty here; the other
                                    // activators take their descriptions only from their own
                                    // elements.
                                    ReadButtonOtherActivators( ref bindings, btn.button, button, curButtonDescription, mappingDescription2 );
                                }
                                // Only the first rumble of the single activator is used as the
                                // button-level rumble.
                                if ( btn.button.mapping.activators?.single?.rumble?.Count > 0 )
                                    ReadRumble( btn.button.mapping.activators.single.rumble[0], ref isAnyRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed );
                            }
                        }
                        if ( curButtonDescription.Button == GamepadButton.BUTTON_10 )
                        {
                            var btn = GetStick( currNode, reWASDConfigXML_2_0.stickName.right, false );
                            if ( btn != null )
                            {
                                remapedTo = ReadButtonHardwareRemap( curButtonDescription, btn.button, mainBinding );
                                mappingDescription = btn.button.mapping.description;
                                if ( ( btn.button.mapping.disable_copying ) && ( btn.button.mapping.activators?.single?.key?.Count == 0 ) )
                                    mappedKeyBytes[0] = (byte)85;
                                else
                                {
                                    bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                                    isButtonCustFound = true;
                                    ReadButtonSingleActivator( ref bindings, btn.button, button, curButtonDescription, remapedTo, mappingDescription );
                                    ReadButtonOtherActivators( ref bindings, btn.button, button, curButtonDescription, mappingDescription2 );
                                }
                                if ( btn.button.mapping.activators?.single?.rumble?.Count > 0 )
                                    ReadRumble( btn.button.mapping.activators.single.rumble[0], ref isAnyRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed );
                            }
                        }

                        // Each call below is guarded by a single button value, so at most one
                        // key-byte reader runs for a given control.
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LOW )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.zoneName.low, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_MED )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.zoneName.med, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.zoneName.high, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.zoneName.low, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_MED )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.zoneName.med, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH )
                            ReadStickZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.zoneName.high, ref mappingDescription );

                        // Direction controls use the stick's analog direction mapping; the result
                        // goes through the key-byte fallback below.
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_UP )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.directionName.up, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.directionName.down, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.directionName.left, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.left, reWASDConfigXML_2_0.directionName.right, ref mappingDescription );

                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_UP )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.directionName.up, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.directionName.down, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.directionName.left, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT )
                            ReadStickDirectionKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.stickName.right, reWASDConfigXML_2_0.directionName.right, ref mappingDescription );
                    }
                    else if ( ( curButtonDescription.Button >= GamepadButton.BTN_LEFT_TRIGGER ) && ( curButtonDescription.Button <= GamepadButton.BTN_RIGHT_TRIGGER_HIGH ) )
                    {
                        // Triggers
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER )
                        {
                            // Triggers read from the trigger element, which has both an analog key
                            // list and a button mapping. No rumble is read for triggers.
                            var btn = GetTrigger( currNode, reWASDConfigXML_2_0.triggerName.left, false );
                            if ( btn != null )
                            {
                                remapedTo = ReadButtonHardwareRemap( curButtonDescription, btn.button, mainBinding );
                                // An analog key mapping on the trigger takes priority. The
                                // trigger's button activators are then not read.
                                if ( btn.analog.mapping.key.Count > 0 )
                                {
                                    // Example: a trigger with analog keys and a button mapping
                                    // reads only the analog keys. The button mapping is never
                                    // read, and the key-byte fallback below builds its Single
                                    // binding.
                                    ReadTriggerAnalogKeyBytes( ref mappedKeyBytes, btn.analog.mapping.key );
                                    mappingDescription = btn.analog.mapping.description;
                                }
                                else
                                {
                                    mappingDescription = btn.button.mapping.description;
                                    if ( ( btn.button.mapping.disable_copying ) && ( btn.button.mapping.activators?.single?.key?.Count == 0 ) )
                                        mappedKeyBytes[0] = (byte)85;
                                    else
                                    {
                                        bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                                        isButtonCustFound = true;
                                        ReadButtonSingleActivator( ref bindings, btn.button, button, curButtonDescription, remapedTo, mappingDescription );
                                        ReadButtonOtherActivators( ref bindings, btn.button, button, curButtonDescription, mappingDescription2 );
                                    }
                                }
                            }
                        }
                        // The right trigger follows the same order: remap first, then analog keys,
                        // and only without them the button activators.
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER )
                        {
                            var btn = GetTrigger( currNode, reWASDConfigXML_2_0.triggerName.right, false );
                            if ( btn != null )
                            {
                                remapedTo = ReadButtonHardwareRemap( curButtonDescription, btn.button, mainBinding );
                                if ( btn.analog.mapping.key.Count > 0 )
                                {
                                    ReadTriggerAnalogKeyBytes( ref mappedKeyBytes, btn.analog.mapping.key );
                                    mappingDescription = btn.analog.mapping.description;
                                }
                                else
                                {
                                    mappingDescription = btn.button.mapping.description;
                                    if ( ( btn.button.mapping.disable_copying ) && ( btn.button.mapping.activators?.single?.key?.Count == 0 ) )
                                        mappedKeyBytes[0] = (byte)85;
                                    else
                                    {
                                        bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                                        isButtonCustFound = true;
                                        ReadButtonSingleActivator( ref bindings, btn.button, button, curButtonDescription, remapedTo, mappingDescription );
                                        ReadButtonOtherActivators( ref bindings, btn.button, button, curButtonDescription, mappingDescription2 );
                                    }
                                }
                            }
                        }
                        // Trigger zones use ReadTriggerZoneKeyBytes with the same marker rule as
                        // stick zones.
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_LOW )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.left, reWASDConfigXML_2_0.zoneName.low, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_MED )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.left, reWASDConfigXML_2_0.zoneName.med, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_LEFT_TRIGGER_HIGH )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.left, reWASDConfigXML_2_0.zoneName.high, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_LOW )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.right, reWASDConfigXML_2_0.zoneName.low, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_MED )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.right, reWASDConfigXML_2_0.zoneName.med, ref mappingDescription );
                        if ( curButtonDescription.Button == GamepadButton.BTN_RIGHT_TRIGGER_HIGH )
                            ReadTriggerZoneKeyBytes( ref mappedKeyBytes, currNode, reWASDConfigXML_2_0.triggerName.right, reWASDConfigXML_2_0.zoneName.high, ref mappingDescription );
                    }
                    else
                    {
                        // Buttons
                        if ( currNode.button.Exists( x => x.id == ( (ushort)curButtonDescription.Button ).ToString() ) )
                        {
                            // The first single-activator rumble is read before the remap and
                            // before the marker test, so it applies even when the activators are
                            // skipped.
                            var btn = currNode.button.Find( x => x.id == ( (ushort)curButtonDescription.Button ).ToString() );
                            if ( btn.mapping.activators?.single?.rumble?.Count > 0 )
                                ReadRumble( btn.mapping.activators.single.rumble[0], ref isAnyRumble, ref rumbleDuration, ref rumbleLeftMotorSpeed, ref rumbleRightMotorSpeed, ref rumbleLeftTriggerSpeed, ref rumbleRightTriggerSpeed );
                            remapedTo = ReadButtonHardwareRemap( curButtonDescription, btn, mainBinding );
                            mappingDescription = btn.mapping.description;
                            // Example: disable_copying with an empty single key list sets the
                            // marker. The fallback then builds a Single binding from byte 85 with
                            // a null macro. Without an activators element the ?. chain gives null,
                            // the test fails, and the activator path runs instead.
                            if ( ( btn.mapping.disable_copying ) && ( btn.mapping.activators?.single?.key?.Count == 0 ) )
                                mappedKeyBytes[0] = (byte)85;
                            else
                            {
                                bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo );
                                isButtonCustFound = true;
                                ReadButtonSingleActivator( ref bindings, btn, button, curButtonDescription, remapedTo, mappingDescription );
                                ReadButtonOtherActivators( ref bindings, btn, button, curButtonDescription, mappingDescription2 );
                            }
                        }
                    }

                    // Byte 85 alone is not a custom mapping. A remap or any virtual activator
                    // mapping is.
                    if ( ( ( mappedKeyBytes[0] != 0 ) && ( mappedKeyBytes[0] != 85 ) ) ||
                         ( IsHardwareRemap( curButtonDescription, remapedTo ) ) ||
                         ( isButtonCustFound && ( bindings[button].IsAnyActivatorVirtualMappingPresent ) ) )
                        isCustFound = true;

                    // Controls without activator bindings still get a Single binding built from
                    // the raw key bytes, so every button has an entry afterwards.
                    if ( !isButtonCustFound )
                    {
                        // This fallback covers zone, direction and analog-trigger controls,
                        // controls left with the marker, and buttons absent from the file.
                        MacroSequence macroSequence = null;
                        bool isTurbo = false;
                        bool isToggle = false;
                        int repeatCount = 1;
                        int repeatInterval = 0;
                        int keyDelay = 0;
                        // Example: bytes [K,0,0,0] keep firsByte K and build a direct key with a
                        // null macro. Bytes [K1,K2,0,0] clear firsByte and build two Down steps.
                        byte firsByte = mappedKeyBytes[0];
                        // Several keys never form a direct key. They go into a macro instead, and
                        // firsByte is cleared.
                        if ( mappedKeyBytes[1] != 0 )
                            firsByte = 0;

                        // A zero first byte also means no key at all; a macro with no steps is
                        // still created then.
                        if ( firsByte == 0 )
                        {
                            MacroSequenceType macroSequenceType = reWASDCommon.Infrastructure.Enums.MacroSequenceType.Onetime;
                            // singleActivatorMode is never assigned in this method, so this branch
                            // is not taken and the defaults above stay.
                            if ( singleActivatorMode !="" )
                                macroSequenceType = ConvertToMacroSequenceType( singleActivatorMode, singleActivatorRepeatCount, singleActivatorRepeatDelay, singleActivatorKeyDelay,
                                                                        ref isTurbo, ref isToggle, ref repeatCount, ref repeatInterval, ref keyDelay );
                            macroSequence = new MacroSequence( button, macroSequenceType, ActivatorType.Single );
                            for ( int keyOrder = 0; keyOrder < 4; keyOrder++ )
                            {
                                // Empty key slots are skipped, so a combo of two keys yields two
                                // Down steps.
                                if ( mappedKeyBytes[keyOrder] != 0 ) // Skate empty
                                    macroSequence.Add( new MacroKeyBinding( mappedKeyBytes[keyOrder], MacroKeyType.Down ) );
                            }
                            // With the defaults above this gives RepeatCount 1 and RepeatInterval
                            // 0.
                            macroSequence.RepeatCount = repeatCount;
                            macroSequence.RepeatInterval = repeatInterval * 10;
                            if ( ( !string.IsNullOrEmpty( singleActivatorKeyDelay ) ) && ( keyDelay <= 50 ) )
                                macroSequence.KeyDelaySilentChange = keyDelay * 10;
                        }

                        // The object initializer fills the Single entry of the new binding's
                        // dictionary. A direct key passes a null macroSequence.
                        bindings[button] = new XBBinding( bindings, curButtonDescription, remapedTo)
                        {
                            ActivatorXBBindingDictionary =
                                        {
                                            [ActivatorType.Single] = new ActivatorXBBinding( curButtonDescription.Button, ActivatorType.Single, macroSequence, KeyScanCodeV2.GetKeyScanCodeByIndex( firsByte ), mappingDescription )
                                        }
                        };
                        bindings[button].SingleActivator.SetIsTurboLocal( isTurbo );
                        bindings[button].SingleActivator.SetIsToggleLocal( isToggle );
                        bindings[button].SingleActivator.turboFlagForCompiler = isTurbo;
                        bindings[button].SingleActivator.toggleFlagForCompiler = isToggle;
                    }

                    // Per-channel rumble flags are set only for speeds 1..100. The duration is
                    // scaled by 10.
                    if ( isAnyRumble )
                    {
                        // isAnyRumble receives ReadRumble's isZeroRumble output, so this runs only
                        // for an order-0 rumble with a non-zero duration and speed. Example:
                        // duration 20 and left motor 50 set only the left flag and a
                        // RumbleDuration of 200.
                        bindings[button].SingleActivator.SetIsRumbleLocal( ( rumbleLeftMotorSpeed > 0 ) && ( rumbleLeftMotorSpeed <= 100 ),
                                                                            ( rumbleRightMotorSpeed > 0 ) && ( rumbleRightMotorSpeed <= 100 ),
                                                                            ( rumbleLeftTriggerSpeed > 0 ) && ( rumbleLeftTriggerSpeed <= 100 ),
                                                                            ( rumbleRightTriggerSpeed > 0 ) && ( rumbleRightTriggerSpeed <= 100 ) );
                        // ReadRumble caps the duration at 255, so the scaled value is at most 2550
                        // before the ushort cast.
                        bindings[button].SingleActivator.RumbleDuration = (ushort)( rumbleDuration * 10 );
                        bindings[button].SingleActivator.RumbleLeftMotorSpeed = rumbleLeftMotorSpeed;
                        bindings[button].SingleActivator.RumbleRightMotorSpeed = rumbleRightMotorSpeed;
                        bindings[button].SingleActivator.RumbleLeftTriggerSpeed = rumbleLeftTriggerSpeed;
                        bindings[button].SingleActivator.RumbleRightTriggerSpeed = rumbleRightTriggerSpeed;
                    }
                }                
            }

            // The stick-level settings run after the button loop, once per stick.
            var leftStick = GetStick( currNode, reWASDConfigXML_2_0.stickName.left, false );
            if ( leftStick != null )
            {
                // With the default createIfNotExist these calls add missing x/y axis entries to
                // the stick node, so both results are non-null.
                var leftStickUnmapX = GetStickAxis( leftStick, reWASDConfigXML_2_0.axisName.x );
                var leftStickUnmapY = GetStickAxis( leftStick, reWASDConfigXML_2_0.axisName.y );
                if ( ( leftStickUnmapX != null ) && ( leftStickUnmapY != null ) &&
                        ( leftStickUnmapX.mapping.hardware.id == "unmap" ) &&
                        ( leftStickUnmapY.mapping.hardware.id == "unmap" ) )
                {
                    bindings.LeftStickDirectionalGroup.Unmap();
                    isCustFound = true;
                }

                // GetStickDeflection runs again below for the custom-curve test, so the argument
                // passed by ref there is a separate result from the one wrapped here.
                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE leftStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE( GetStickDeflection( leftStick ) );
                // A first curve point with travel but a zero output value is read as a hardware
                // deadzone. Its travel becomes XLow, for example travel 3000 with value 0 gives
                // XLow 3000.
                if ( ( leftStickDeflection.HorizontalPoint[0].TravelDistance != 0 ) && ( leftStickDeflection.HorizontalPoint[0].NewValue == 0 ) )
                {
                    bindings.LeftStickDirectionalGroup.XLow = Convert.ToUInt16( leftStickDeflection.HorizontalPoint[0].TravelDistance );
                    bindings.LeftStickDirectionalGroup.IsHardwareDeadzone = true;
                    isCustFound = true;
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION stickParam = GetStickDeflection( leftStick );
                if( XBUtils.IsStickCurveDeflectionCustom( ref stickParam ) )
                    isCustFound = true;

                bindings.LeftStickDirectionalGroup.Sensitivity = leftStickDeflection;


                // Example: with GlobalMouseSensitivity 4, a stick value "10" is kept, while "4",
                // "0" or "150" leave the stick on the global value.
                if ( !string.IsNullOrEmpty( leftStick.mouse_sensitivity.value ) )
                {
                    var sensToAssign = Convert.ToUInt16( leftStick.mouse_sensitivity.value );
                    // The per-stick sensitivity is kept only when it differs from the global value
                    // and lies in 1..100. Otherwise the stick keeps using the global value.
                    if ( ( sensToAssign != bindings.LeftStickDirectionalGroup.GlobalMouseSensitivity ) && ( sensToAssign > 0 ) && ( sensToAssign <= 100 ) )
                    {
                        bindings.LeftStickDirectionalGroup.MouseSensitivity = sensToAssign;
                        bindings.LeftStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }
                                
            }
            else
            {
                // A stick missing from the file gets the default curve, so no curve from an
                // earlier load stays.
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickParam = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault( ref stickParam );

                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE leftStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE( stickParam );
                bindings.LeftStickDirectionalGroup.Sensitivity = leftStickDeflection;
            }

            // The right stick goes through the same unmap, deadzone, curve and sensitivity steps
            // as the left stick.
            var rightStick = GetStick( currNode, reWASDConfigXML_2_0.stickName.right, false );
            if ( rightStick != null )
            {
                var rightStickUnmapX = GetStickAxis( rightStick, reWASDConfigXML_2_0.axisName.x );
                var rightStickUnmapY = GetStickAxis( rightStick, reWASDConfigXML_2_0.axisName.y );
                if ( ( rightStickUnmapX != null ) && ( rightStickUnmapY != null ) &&
                        ( rightStickUnmapX.mapping.hardware.id == "unmap" ) &&
                        ( rightStickUnmapY.mapping.hardware.id == "unmap" ) )
                {
                    bindings.RightStickDirectionalGroup.Unmap();
                    isCustFound = true;
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE rightStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE( GetStickDeflection( rightStick ) );
                if ( ( rightStickDeflection.HorizontalPoint[0].TravelDistance != 0 ) && ( rightStickDeflection.HorizontalPoint[0].NewValue == 0 ) )
                {
                    bindings.RightStickDirectionalGroup.XLow = Convert.ToUInt16( rightStickDeflection.HorizontalPoint[0].TravelDistance );
                    bindings.RightStickDirectionalGroup.IsHardwareDeadzone = true;
                    isCustFound = true;
                }

                JALRALIA_GAMEPAD_STICK_DEFLECTION stickParam = GetStickDeflection( rightStick );
                if ( XBUtils.IsStickCurveDeflectionCustom( ref stickParam ) )
                    isCustFound = true;

                bindings.RightStickDirectionalGroup.Sensitivity = rightStickDeflection;


                if ( !string.IsNullOrEmpty( rightStick.mouse_sensitivity.value ) )
                {
                    var sensToAssign = Convert.ToUInt16( rightStick.mouse_sensitivity.value );
                    if ( ( sensToAssign != bindings.RightStickDirectionalGroup.GlobalMouseSensitivity ) && ( sensToAssign > 0 ) && ( sensToAssign <= 100 ) )
                    {
                        bindings.RightStickDirectionalGroup.MouseSensitivity = sensToAssign;
                        bindings.RightStickDirectionalGroup.IsUseGlobalMouseSensitivity = false;
                    }
                }

            }
            else
            {
                JALRALIA_GAMEPAD_STICK_DEFLECTION stickParam = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();
                XBUtils.SetStickCurveDeflectionDefault( ref stickParam );

                JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE rightStickDeflection = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE( stickParam );
                bindings.RightStickDirectionalGroup.Sensitivity = rightStickDeflection;
            }

            return isCustFound; //any custom settings found, not default
        }

        //this function reads reWASD config file and override all bw properties
        private bool ReadBindings( reWASDConfigXML_2_0.rewasd newReWASDConfigXML_2_0, MainXBBindingCollection bindings, ShiftModificatorDictionary shiftModificators )
        {
            // configLoaded gathers every non-default finding: sensitivities, trigger flags,
            // elliptic zoning, changed thresholds, swaps, and what the binding-collection reads
            // report.
            bool configLoaded = false;

            // Always ensure we have 4 shifts, no more no less.
            int shiftNumberInt;
            // New shift keys continue after the existing ones: with 1 present, keys 1, 2 and 3 are
            // added. The count check afterwards rejects a dictionary that already held more than
            // 4.
            if ( shiftModificators.Count < 4 )
            {
                int existingShiftCount = shiftModificators.Count;
                for ( shiftNumberInt = 0; shiftNumberInt < ( 4 - existingShiftCount ); shiftNumberInt++ )
                {
                    ShiftModificatorNum key = (ShiftModificatorNum)( existingShiftCount + shiftNumberInt );
                    shiftModificators.Add( key, new ShiftModificator( shiftModificators, key ) );
                }
            }

            // This return happens before any binding is touched, so a rejected dictionary leaves
            // the collection as it was.
            if ( shiftModificators.Count != 4 )
                return false;

            // The array is first filled by GetStickZones and GetTriggerZones, then rewritten by
            // the validation loop, and copied into the groups only at the end.
            ushort[] zoneThresholds = GeneratorUtils.CreateInitializedArray<ushort>( 18 ); // Default thresholds

            //caute stick sensitivity if it's not default
            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;
            // The four sensitivities were reset to 13573 just above, so an absent or rejected
            // attribute ends at that value and does not flag the config.
            var leftSensStick = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.left, false );
            var rightSensStick = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.right, false );
            if ( leftSensStick != null )
            {
                if ( !string.IsNullOrEmpty( leftSensStick.x_sensitivity ) )
                {
                    var sensUIntToAssign = Convert.ToUInt16( leftSensStick.x_sensitivity );
                    // The accepted range is 1..32768. For example "20000" is stored and flags the
                    // config, "13573" is stored without flagging, and "0" is ignored.
                    if ( ( sensUIntToAssign > 0 ) && ( sensUIntToAssign <= 32768 ) )
                    {
                        bindings.LeftStickDirectionalGroup.XSensitivity = sensUIntToAssign;
                        if ( sensUIntToAssign != 13573 )
                            configLoaded = true; //custom sensitivity
                    }
                }
                if ( !string.IsNullOrEmpty( leftSensStick.y_sensitivity ) )
                {
                    var sensUIntToAssign = Convert.ToUInt16( leftSensStick.y_sensitivity );
                    if ( ( sensUIntToAssign > 0 ) && ( sensUIntToAssign <= 32768 ) )
                    {
                        bindings.LeftStickDirectionalGroup.YSensitivity = sensUIntToAssign;
                        if ( sensUIntToAssign != 13573 )
                            configLoaded = true; //custom sensitivity
                    }
                }
            }
            if ( rightSensStick != null )
            {
                if ( !string.IsNullOrEmpty( rightSensStick.x_sensitivity ) )
                {
                    var sensUIntToAssign = Convert.ToUInt16( rightSensStick.x_sensitivity );
                    if ( ( sensUIntToAssign > 0 ) && ( sensUIntToAssign <= 32768 ) )
                    {
                        bindings.RightStickDirectionalGroup.XSensitivity = sensUIntToAssign;
                        if ( sensUIntToAssign != 13573 )
                            configLoaded = true; //custom sensitivity
                    }
                }
                if ( !string.IsNullOrEmpty( rightSensStick.y_sensitivity ) )
                {
                    var sensUIntToAssign = Convert.ToUInt16( rightSensStick.y_sensitivity );
                    if ( ( sensUIntToAssign > 0 ) && ( sensUIntToAssign <= 32768 ) )
                    {
                        bindings.RightStickDirectionalGroup.YSensitivity = sensUIntToAssign;
                        if ( sensUIntToAssign != 13573 )
                            configLoaded = true; //custom sensitivity
                    }
                }
            }


            // Triggers:
            var leftTriggerItem = GetTrigger( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.triggerName.left, false );
            if ( leftTriggerItem != null )
            {
                // hardware_apply only sets the collection-level flag; the trigger's zones are read
                // later in the threshold pass.
                if ( leftTriggerItem.hardware_apply )
                {
                    bindings.IsHardwareDeadzoneLeftTrigger = true;
                    configLoaded = true;
                }

                if ( !string.IsNullOrEmpty( leftTriggerItem.max ) )
                {
                    // Convert.ToUInt16 throws on "70000" and aborts the load, while "2000"
                    // converts and is then ignored by the range test.
                    ushort valueUShort = Convert.ToUInt16( leftTriggerItem.max );
                    // Trigger max is accepted in 1..1022 and scaled by 32, for example 512 gives
                    // 16384. 0 and 1023 or more leave RightDeadZone unchanged.
                    if ( ( valueUShort > 0 ) && ( valueUShort < 1023 ) )
                        bindings.LeftTrigger.RightDeadZone = (ushort)( (uint)valueUShort * 32 );
                }
            }
            var rightTriggerItem = GetTrigger( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.triggerName.right, false );
            if ( rightTriggerItem != null )
            {
                if ( rightTriggerItem.hardware_apply )
                {
                    bindings.IsHardwareDeadzoneRightTrigger = true;
                    configLoaded = true;
                }

                if ( !string.IsNullOrEmpty( rightTriggerItem.max ) )
                {
                    ushort valueUShort = Convert.ToUInt16( rightTriggerItem.max );
                    if ( ( valueUShort > 0 ) && ( valueUShort < 1023 ) )
                        bindings.RightTrigger.RightDeadZone = (ushort)( (uint)valueUShort * 32 );
                }
            }

            //mouse configuration
            bindings.MouseSensitivity = 4;
            // Defaults are written first, so an absent or rejected attribute leaves sensitivity 4,
            // deflection 8, acceleration 8 and wheel 13.
            bindings.MouseDeflection = 8;
            bindings.MouseAcceleration = 8;
            bindings.WheelDeflection = 13;
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.mouse_sensitivity?.value ) )
            {
                ushort valueUshort = Convert.ToUInt16( newReWASDConfigXML_2_0.config.mouse_sensitivity.value );
                // Sensitivity accepts 1..100; mouse and wheel deflection below accept 1..16.
                if ( ( valueUshort > 0 ) && ( valueUshort <= 100 ) )
                    bindings.MouseSensitivity = valueUshort;
            }
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.mouse_deflection?.value ) )
            {
                ushort valueUshort = Convert.ToUInt16( newReWASDConfigXML_2_0.config.mouse_deflection.value );
                if ( ( valueUshort > 0 ) && ( valueUshort <= 16 ) )
                    bindings.MouseDeflection = valueUshort;
            }
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.wheel_deflection?.value ) )
            {
                ushort valueUshort = Convert.ToUInt16( newReWASDConfigXML_2_0.config.wheel_deflection.value );
                if ( ( valueUshort > 0 ) && ( valueUshort <= 16 ) )
                    bindings.WheelDeflection = valueUshort;
            }
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.mouse_acceleration?.value ) )
            {
                ushort valueUshort = Convert.ToUInt16( newReWASDConfigXML_2_0.config.mouse_acceleration.value );
                // Only acceleration accepts 0, so "0" replaces the default 8, while "17" is
                // ignored.
                if ( valueUshort <= 16 )
                    bindings.MouseAcceleration = valueUshort;
            }

            //Process Names
            if ( bindings.ProcessNames == null )
                bindings.ProcessNames = new List<string>();
            // Process names are split on ';' and trimmed. "a.exe; b.exe;" gives ["a.exe",
            // "b.exe"]; a trailing separator adds no empty entry.
            bindings.ProcessNames.Clear();
            // Clear has already run, so a file without process_name leaves an empty list instead
            // of names from an earlier load.
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.process_name?.Value ) )
            {
                string processNames = newReWASDConfigXML_2_0.config.process_name?.Value;
                bool canRead = true;
                int currIndex = 0;
                while ( canRead )
                {
                    // Trace for "a;;b": the first ';' adds "a", the second adds an empty entry for
                    // the gap, and the tail adds "b".
                    int newIndex = processNames.IndexOf( ';', currIndex );
                    if ( newIndex >= 0 )
                    {
                        bindings.ProcessNames.Add( processNames.Substring( currIndex, newIndex - currIndex ).Trim() );
                        currIndex = newIndex + 1;
                        canRead = newIndex >= 0;
                    }
                    else
                    {
                        if ( currIndex < processNames.Length )
                            bindings.ProcessNames.Add( processNames.Substring( currIndex, processNames.Length - currIndex ).Trim() );
                        canRead = false;
                    }
                }
            }

            //Comments
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.comment?.Value ) )
                bindings.Comment = newReWASDConfigXML_2_0.config.comment?.Value;

            //App Name
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.app_name?.Value ) )
                bindings.AppName = newReWASDConfigXML_2_0.config.app_name?.Value;
            else
            {
                // Without app_name, the name is recovered from a comment in the form "Custom
                // configuration to play X". Otherwise it is "Game".
                if ( !string.IsNullOrEmpty( bindings.Comment ) && bindings.Comment.StartsWith( "Custom configuration to play " ) )
                {
                    // Example: the comment "Custom configuration to play Racer" gives AppName
                    // "Racer". The prefix test is case-sensitive.
                    var temp = bindings.Comment;
                    bindings.AppName = temp.Remove( 0, "Custom configuration to play ".Length );
                }
                else
                    bindings.AppName = "Game";
            }
                        
            //Author
            if ( !string.IsNullOrEmpty( newReWASDConfigXML_2_0.config.author?.Value ) )
                bindings.Author = newReWASDConfigXML_2_0.config.author?.Value;
            
            // Raw thresholds are needed first, because the radial/elliptic decision below compares
            // X and Y before the validated values are written.
            GetStickZones( newReWASDConfigXML_2_0.common, ref zoneThresholds );
            // Trigger thresholds only touch slots 6..11, so the radial checks below depend on
            // GetStickZones alone.
            GetTriggerZones( newReWASDConfigXML_2_0.common, ref zoneThresholds );

            // Stick zones
            if ( IsLeftStickZonesRadial( ref zoneThresholds ) )
            {
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = false;
                bindings.LeftStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                // Example: a left low zone with X 8000 and Y 9000 reaches this branch. Both values
                // lie in 1..32768, so the validation loop keeps them.
                bindings.LeftStickDirectionalGroup.IsRadialZoning = false;
                bindings.LeftStickDirectionalGroup.IsEllipticZoning = true;
                configLoaded = true;
            }
            if ( IsRightStickZonesRadial( ref zoneThresholds ) )
            {
                bindings.RightStickDirectionalGroup.IsEllipticZoning = false;
                bindings.RightStickDirectionalGroup.IsRadialZoning = true;
            }
            else
            {
                bindings.RightStickDirectionalGroup.IsRadialZoning = false;
                bindings.RightStickDirectionalGroup.IsEllipticZoning = true;
                configLoaded = true;
            }

            // For each zone group, the thresholds are rebuilt with validation. A value of 0 or
            // above MaxValue is replaced by that zone's default, and a missing group gets all
            // three defaults. The X list is sorted before it is written; the Y list is written in
            // file order.
            for ( int i = 0; i < THRESHOLD_DESCRIPTIONS.Length; i++ )
            {
                // zoneOrder and yZoneOrder count the entries written into the group's X and Y
                // slots.
                int zoneOrder = 0;
                int yZoneOrder = 0;
                List<ushort> zoneThresholdList = new List<ushort>( 3 );
                List<ushort> yZoneThresholdList = new List<ushort>( 3 );
                string currZoneAttribute;
                // The case labels must match the Description strings in THRESHOLD_DESCRIPTIONS
                // exactly, or no case fills the lists.
                switch ( THRESHOLD_DESCRIPTIONS[i].Description )
                {
                    case "LeftStickZones":
                        var left_stick = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.left, false );
                        if ( left_stick != null )
                        {
                            var left_stick_low = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.low, false );
                            currZoneAttribute = left_stick_low?.value;
                            if ( !string.IsNullOrEmpty( currZoneAttribute ) )
                            {
                                // Example: low "40000" exceeds 32768, so X and Y both take 7849
                                // regardless of y_value.
                                ushort valueUshort = Convert.ToUInt16( left_stick_low.value );
                                // A valid X value with an invalid or missing Y value uses X for Y,
                                // keeping that zone radial.
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( left_stick_low?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( left_stick_low.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 7849 );
                                    yZoneThresholdList.Add( 7849 );
                                }
                            }
                            else
                            {
                                zoneThresholdList.Add( 7849 );
                                yZoneThresholdList.Add( 7849 );
                            }

                            var left_stick_med = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.med, false );
                            if ( !string.IsNullOrEmpty( left_stick_med?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( left_stick_med.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( left_stick_med?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( left_stick_med.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 16155 );
                                    yZoneThresholdList.Add( 16155 );
                                }
                            }
                            else
                            {
                                zoneThresholdList.Add( 16155 );
                                yZoneThresholdList.Add( 16155 );
                            }

                            var left_stick_high = GetStickZone( left_stick, reWASDConfigXML_2_0.zoneName.high, false );
                            if ( !string.IsNullOrEmpty( left_stick_high?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( left_stick_high.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( left_stick_high?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( left_stick_high.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 24461 );
                                    yZoneThresholdList.Add( 24461 );
                                }
                            }
                            else
                            {
                                zoneThresholdList.Add( 24461 );
                                yZoneThresholdList.Add( 24461 );
                            }
                        }
                        // A present stick always adds three entries, one per zone, so these
                        // fallbacks fill the lists only when the stick is absent.
                        if ( zoneThresholdList.Count == 0 )
                        {
                            zoneThresholdList.Add( 7849 );
                            zoneThresholdList.Add( 16155 );
                            zoneThresholdList.Add( 24461 );
                        }
                        if ( yZoneThresholdList.Count == 0 )
                        {
                            yZoneThresholdList.Add( 7849 );
                            yZoneThresholdList.Add( 16155 );
                            yZoneThresholdList.Add( 24461 );
                        }
                        break;
                    case "RightStickZones":
                        var right_stick = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.right, false );
                        if ( right_stick != null )
                        {
                            var right_stick_low = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.low, false );
                            currZoneAttribute = right_stick_low?.value;
                            if ( !string.IsNullOrEmpty( currZoneAttribute ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_stick_low.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( right_stick_low?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( right_stick_low.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 8689 );
                                    yZoneThresholdList.Add( 8689 );
                                }

                            }
                            else
                            {
                                zoneThresholdList.Add( 8689 );
                                yZoneThresholdList.Add( 8689 );
                            }

                            var right_stick_med = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.med, false );
                            if ( !string.IsNullOrEmpty( right_stick_med?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_stick_med.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( right_stick_med?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( right_stick_med.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 16715 );
                                    yZoneThresholdList.Add( 16715 );
                                }
                            }
                            else
                            {
                                zoneThresholdList.Add( 16715 );
                                yZoneThresholdList.Add( 16715 );
                            }

                            var right_stick_high = GetStickZone( right_stick, reWASDConfigXML_2_0.zoneName.high, false );
                            if ( !string.IsNullOrEmpty( right_stick_high?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_stick_high.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                {
                                    zoneThresholdList.Add( valueUshort );
                                    if ( !string.IsNullOrEmpty( right_stick_high?.y_value ) )
                                    {
                                        var valueUshortY = Convert.ToUInt16( right_stick_high.y_value );
                                        if ( ( valueUshortY > 0 ) && ( valueUshortY <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                            yZoneThresholdList.Add( valueUshortY );
                                        else
                                            yZoneThresholdList.Add( valueUshort );
                                    }
                                    else
                                        yZoneThresholdList.Add( valueUshort );
                                }
                                else
                                {
                                    zoneThresholdList.Add( 24741 );
                                    yZoneThresholdList.Add( 24741 );
                                }
                            }
                            else
                            {
                                zoneThresholdList.Add( 24741 );
                                yZoneThresholdList.Add( 24741 );
                            }
                        }
                        if ( zoneThresholdList.Count == 0 )
                        {
                            zoneThresholdList.Add( 8689 );
                            zoneThresholdList.Add( 16715 );
                            zoneThresholdList.Add( 24741 );
                        }
                        if ( yZoneThresholdList.Count == 0 )
                        {
                            yZoneThresholdList.Add( 8689 );
                            yZoneThresholdList.Add( 16715 );
                            yZoneThresholdList.Add( 24741 );
                        }
                        break;
                    // Trigger groups fill only the X list and use MaxValue 1023. For example
                    // "2000" becomes 30, 361 or 692 depending on the zone.
                    case "LeftTriggerZones":
                        var left_trigger = GetTrigger( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.triggerName.left, false );
                        if ( left_trigger != null )
                        {
                            var left_trigger_low = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.low, false );
                            currZoneAttribute = left_trigger_low?.value;
                            if ( !string.IsNullOrEmpty( currZoneAttribute ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( left_trigger_low.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 30 );
                            }
                            else
                                zoneThresholdList.Add( 30 );
                            var left_trigger_med = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.med, false );
                            if ( !string.IsNullOrEmpty( left_trigger_med?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( left_trigger_med.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 361 );
                            }
                            else
                                zoneThresholdList.Add( 361 );
                            var left_trigger_high = GetTriggerZone( left_trigger, reWASDConfigXML_2_0.zoneName.high, false );
                            if ( !string.IsNullOrEmpty( left_trigger_high?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( left_trigger_high.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 692 );
                            }
                            else
                                zoneThresholdList.Add( 692 );
                        }
                        if ( zoneThresholdList.Count == 0 )
                        {
                            zoneThresholdList.Add( 30 );
                            zoneThresholdList.Add( 361 );
                            zoneThresholdList.Add( 692 );
                        }
                        break;
                    case "RightTriggerZones":
                        var right_trigger = GetTrigger( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.triggerName.right, false );
                        if ( right_trigger != null )
                        {
                            var right_trigger_low = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.low, false );
                            currZoneAttribute = right_trigger_low?.value;
                            if ( !string.IsNullOrEmpty( currZoneAttribute ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_trigger_low.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 30 );
                            }
                            else
                                zoneThresholdList.Add( 30 );
                            var right_trigger_med = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.med, false );
                            if ( !string.IsNullOrEmpty( right_trigger_med?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_trigger_med.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 361 );
                            }
                            else
                                zoneThresholdList.Add( 361 );
                            var right_trigger_high = GetTriggerZone( right_trigger, reWASDConfigXML_2_0.zoneName.high, false );
                            if ( !string.IsNullOrEmpty( right_trigger_high?.value ) )
                            {
                                ushort valueUshort = Convert.ToUInt16( right_trigger_high.value );
                                if ( ( valueUshort > 0 ) && ( valueUshort <= THRESHOLD_DESCRIPTIONS[i].MaxValue ) )
                                    zoneThresholdList.Add( valueUshort );
                                else
                                    zoneThresholdList.Add( 692 );
                            }
                            else
                                zoneThresholdList.Add( 692 );
                        }
                        if ( zoneThresholdList.Count == 0 )
                        {
                            zoneThresholdList.Add( 30 );
                            zoneThresholdList.Add( 361 );
                            zoneThresholdList.Add( 692 );
                        }
                        break;
                }

                // Each group always has exactly three entries, so this only fires if a case adds
                // more.
                if ( zoneThresholdList.Count > 3 )
                    throw new Exception( $"Too many zone limits specified for key {THRESHOLD_DESCRIPTIONS[i].Description}" );

                // Sorting orders X ascending. Example: X 20000, 10000, 24461 is written as 10000,
                // 20000, 24461, while Y keeps file order and pairs with the sorted X by position.
                zoneThresholdList.Sort();
                foreach ( ushort threshold in zoneThresholdList )
                {
                    zoneThresholds[( THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder )] = threshold;
                    zoneOrder++;
                }
                foreach ( ushort threshold in yZoneThresholdList )
                {
                    // The Y slots sit 12 places after the X slots. Trigger groups have empty Y
                    // lists and write nothing there.
                    zoneThresholds[( THRESHOLD_DESCRIPTIONS[i].Offset + yZoneOrder + 12 )] = threshold;
                    yZoneOrder++;
                }

                //Last zone check and fix when it's more than max
                for ( ; zoneOrder < 3; zoneOrder++ )
                {
                    if ( zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder - 1] <= THRESHOLD_DESCRIPTIONS[i].MaxValue )
                        zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder] = zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder - 1];
                    if ( zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder - 1 + 12] <= THRESHOLD_DESCRIPTIONS[i].MaxValue )
                        zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder + 12] = zoneThresholds[THRESHOLD_DESCRIPTIONS[i].Offset + zoneOrder - 1 + 12];
                }
            }

            // These checks see validated, sorted values. X 16155, 7849, 24461 sorts back to the
            // defaults and is no change, but the same Y values keep their file order and count as
            // changed.
            if ( IsLeftStickZonesChanged( zoneThresholds ) || IsRightStickZonesChanged( zoneThresholds ) || 
                 IsLeftTriggerZonesChanged( zoneThresholds ) || IsRightTriggerZonesChanged( zoneThresholds ) )
                configLoaded = true;

            //main binding collection
            if ( ReadBaseGamepadBindingCollection( newReWASDConfigXML_2_0.common, bindings, shiftModificators ) )
                configLoaded = true;

            // By now the unmap check has added any missing x and y axis entries, so these lookups
            // can return an entry whose id is empty and matches none of the names.
            var leftStickSwap = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.left, false );
            if ( leftStickSwap != null )
            {
                var leftStickUpDownSwap = GetStickAxis( leftStickSwap, reWASDConfigXML_2_0.axisName.y, false );
                if ( leftStickUpDownSwap != null )
                {
                    // A Y axis mapped to the inverted left Y flips up and down on the left stick.
                    // Mapping to the right stick's Y, plain or inverted, swaps the sticks'
                    // vertical directions.
                    if ( leftStickUpDownSwap.mapping.hardware.id == 
                        GetStickAxisMappingHardwareIdString(reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_y ) )
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        configLoaded = true;
                    }

                    // The three tests are independent, but one id can match only one name, so at
                    // most one pair of writes happens per axis.
                    if ( leftStickUpDownSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_y ) )
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        configLoaded = true;
                    }

                    if ( leftStickUpDownSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_y ) )
                    {
                        bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        configLoaded = true;
                    }
                }

                // The X axis follows the same pattern. stick_left_x itself matches nothing here
                // and leaves the axis unchanged.
                var leftStickLeftRightSwap = GetStickAxis( leftStickSwap, reWASDConfigXML_2_0.axisName.x, false );
                if ( leftStickLeftRightSwap != null )
                {
                    if ( leftStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_x ) )
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        configLoaded = true;
                    }

                    if ( leftStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_x ) )
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        configLoaded = true;
                    }

                    if ( leftStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_x ) )
                    {
                        bindings.LeftStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        bindings.LeftStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        configLoaded = true;
                    }
                }
            }

            // The right stick is read only after the left one, so when both swap, each stick's
            // writes are made independently.
            var rightStickSwap = GetStick( newReWASDConfigXML_2_0.common, reWASDConfigXML_2_0.stickName.right, false );
            if ( rightStickSwap != null )
            {
                // Mirror of the left-stick checks: inverted right axes flip, and left-stick axes
                // swap.
                var rightStickUpDownSwap = GetStickAxis( rightStickSwap, reWASDConfigXML_2_0.axisName.y, false );
                if ( rightStickUpDownSwap != null )
                {
                    if ( rightStickUpDownSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_y ) )
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                        configLoaded = true;
                    }

                    if ( rightStickUpDownSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_y ) )
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        configLoaded = true;
                    }

                    if ( rightStickUpDownSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_y ) )
                    {
                        bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                        bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                        configLoaded = true;
                    }
                }

                var rightStickLeftRightSwap = GetStickAxis( rightStickSwap, reWASDConfigXML_2_0.axisName.x, false );
                if ( rightStickLeftRightSwap != null )
                {
                    if ( rightStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_right_invert_x ) )
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                        configLoaded = true;
                    }

                    if ( rightStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_x ) )
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        configLoaded = true;
                    }

                    if ( rightStickLeftRightSwap.mapping.hardware.id ==
                        GetStickAxisMappingHardwareIdString( reWASDConfigXML_2_0.stickAxisMappingHardwareIdList.stick_left_invert_x ) )
                    {
                        bindings.RightStickDirectionalGroup.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                        bindings.RightStickDirectionalGroup.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                        configLoaded = true;
                    }
                }
            }

            //shift bindings
            if ( newReWASDConfigXML_2_0.shifts.Count > 0 )
            {
                // shfNum indexes both the modificator key and the shift collection, so the n-th
                // shift element in the file fills layer n.
                int shfNum = 0;
                foreach ( var currShift in newReWASDConfigXML_2_0.shifts )
                {
                    // Only the first four shift nodes are read, but shfNum keeps counting past
                    // them.
                    if ( shfNum < 4 )
                    {
                        if ( !string.IsNullOrEmpty( currShift.button_id ) )
                        {
                            // Convert.ToUInt16 runs inside the predicate for each table entry, so
                            // a non-numeric button_id throws and aborts the load.
                            GamepadButtonDescription modifier = Array.Find( GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, 
                                item => ( (ushort)item.Button ) == Convert.ToUInt16( currShift.button_id ) );
                            // An unknown button id, or a button that cannot act as a shift
                            // modifier, is stored as NotSelected, so the layer has no activator.
                            if ( modifier == null || !GamepadButtonExtensions.IsShiftModifierable( modifier.Button ) )
                                modifier = GamepadButtonDescription.NotSelected;
                            // The modificator button is set before its layer is read, so
                            // ReadBaseGamepadBindingCollection recognises that button on this
                            // layer and does not map it.
                            shiftModificators[(ShiftModificatorNum)shfNum].GamepadButton = modifier.Button;
                        }

                        // A shift node without a matching collection still sets its modificator
                        // button but adds no bindings and no toggle.
                        if ( shfNum < bindings.ShiftXBBindingCollections.Count )
                        {
                            // No mainBinding argument is passed, so it takes its default true and
                            // numeric hardware ids are applied on shift layers too.
                            if ( ReadBaseGamepadBindingCollection( currShift, bindings.ShiftXBBindingCollections[shfNum], shiftModificators ) )
                                configLoaded = true;
                            // toggle only ever sets IsToggle; a false attribute leaves the value
                            // the modificator already had.
                            if ( currShift.toggle )
                                shiftModificators[(ShiftModificatorNum)shfNum].IsToggle = true;
                        }
                    }
                    shfNum++;
                }
            }

            //constrain swaps
            foreach ( var shift in bindings.ShiftXBBindingCollections )
            {
                // Inheritance needs both conditions: XBUtils reports default hardware remaps for
                // the layer's stick directions, and the stick's click button still maps to its own
                // click.
                bool shiftLeftPressed = XBUtils.IsStickDirectionDefaultHwRemap( shift.LeftStickDirectionalGroup, Stick.Left );
                bool shiftRightPressed = XBUtils.IsStickDirectionDefaultHwRemap( shift.RightStickDirectionalGroup, Stick.Right );
                bool shiftLeftValid = Object.Equals( shift[GamepadButton.BUTTON_9].RemapedTo, GamepadButtonDescription.LeftStickClick );
                bool shiftRightValid = Object.Equals( shift[GamepadButton.BUTTON_10].RemapedTo, GamepadButtonDescription.RightStickClick );
                bool isShiftLeftValid = shiftLeftPressed && shiftLeftValid;
                bool isShiftRightValid = shiftRightPressed && shiftRightValid;
                if ( isShiftLeftValid )
                {
                    if ( bindings.IsLeftStickSwapped || bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted )
                        shift.CopyInheritedValuesFromMainLeftStick();
                }
                if ( isShiftRightValid )
                {
                    if ( bindings.IsRightStickSwapped || bindings.IsRightStickXInverted || bindings.IsRightStickYInverted )
                        shift.CopyInheritedValuesFromMainRightStick();
                }

               
                // The block runs when either main stick is swapped, but each half below also needs
                // its own valid flag.
                if ( bindings.IsLeftStickSwapped || bindings.IsRightStickSwapped )
                {
                    var shiftLeftStick = shift.LeftStickDirectionalGroup;
                    var shiftRightStick = shift.RightStickDirectionalGroup;
                    // Left-stick values are saved before they are overwritten, so the right stick
                    // can take the original left mapping when both sticks swap.
                    GamepadButtonDescription shiftLeft = shiftLeftStick.LeftDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftUp = shiftLeftStick.UpDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftRight = shiftLeftStick.RightDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftDown = shiftLeftStick.DownDirectionValue.RemapedTo;
                    GamepadButtonDescription shiftClick = shift[GamepadButton.BUTTON_9].RemapedTo;
                    // Example: main left stick swapped and both sides valid, so the layer's left
                    // stick takes its right stick values and BUTTON_9 takes BUTTON_10's target.
                    if ( bindings.IsLeftStickSwapped && isShiftLeftValid )
                    {
                        if ( isShiftRightValid )
                        {
                            shiftLeftStick.LeftDirectionValue.RemapedTo = shiftRightStick.LeftDirectionValue.RemapedTo;
                            shiftLeftStick.UpDirectionValue.RemapedTo = shiftRightStick.UpDirectionValue.RemapedTo;
                            shiftLeftStick.RightDirectionValue.RemapedTo = shiftRightStick.RightDirectionValue.RemapedTo;
                            shiftLeftStick.DownDirectionValue.RemapedTo = shiftRightStick.DownDirectionValue.RemapedTo;
                            shift[GamepadButton.BUTTON_9].RemapedTo = shift[GamepadButton.BUTTON_10].RemapedTo;
                        }
                        else
                        {
                            // With the right side invalid, the left stick points at the plain
                            // right-stick targets instead of the layer's right values.
                            shiftLeftStick.LeftDirectionValue.RemapedTo = GamepadButtonDescription.RightStickLeft;
                            shiftLeftStick.RightDirectionValue.RemapedTo = GamepadButtonDescription.RightStickRight;
                            shiftLeftStick.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                            shiftLeftStick.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                            shift[GamepadButton.BUTTON_9].RemapedTo = GamepadButtonDescription.RightStickClick;
                        }
                    }
                    if ( bindings.IsRightStickSwapped && isShiftRightValid )
                    {
                        if ( isShiftLeftValid )
                        {
                            // The saved copies are used because the left-stick values may already
                            // have been replaced just above.
                            shiftRightStick.LeftDirectionValue.RemapedTo = shiftLeft;
                            shiftRightStick.UpDirectionValue.RemapedTo = shiftUp;
                            shiftRightStick.RightDirectionValue.RemapedTo = shiftRight;
                            shiftRightStick.DownDirectionValue.RemapedTo = shiftDown;
                            shift[GamepadButton.BUTTON_10].RemapedTo = shiftClick;
                        }

                        else
                        {
                            shiftRightStick.LeftDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickLeft;
                            shiftRightStick.RightDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickRight;
                            shiftRightStick.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                            shiftRightStick.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                            shift[GamepadButton.BUTTON_10].RemapedTo = GamepadButtonDescription.LeftStickClick;
                        }
                    }
                }

                // Inversion is applied after any swap, so it acts on the directions the swap just
                // set.
                if ( isShiftLeftValid )
                {
                    if ( bindings.IsLeftStickXInverted || bindings.IsLeftStickYInverted )
                    {
                        if ( bindings.IsLeftStickXInverted )
                            shift.LeftStickDirectionalGroup.InvertStickX( false, true );

                        if ( bindings.IsLeftStickYInverted )
                            shift.LeftStickDirectionalGroup.InvertStickY( false, true );
                    }
                }

                if ( isShiftRightValid )
                {
                    if ( bindings.IsRightStickXInverted || bindings.IsRightStickYInverted )
                    {
                        if ( bindings.IsRightStickXInverted )
                            shift.RightStickDirectionalGroup.InvertStickX( false, true );

                        if ( bindings.IsRightStickYInverted )
                            shift.RightStickDirectionalGroup.InvertStickY( false, true );
                    }
                }
            }

            // The final stick and trigger values are assigned only after the trigger thresholds
            // have been converted to the new range. XMed, XHigh and the other stick zones come
            // from the same array.
            XBUtils.ConvertTriggerThresholdsToNewRange( ref zoneThresholds );
            // A hardware deadzone read from the stick curve keeps its travel in XLow.
            if ( !bindings.LeftStickDirectionalGroup.IsHardwareDeadzone )
                bindings.LeftStickDirectionalGroup.XLow = zoneThresholds[0];
            // XMed and XHigh are written even when the hardware deadzone kept XLow, so only the
            // low X slot is skipped.
            bindings.LeftStickDirectionalGroup.XMed = zoneThresholds[1];
            bindings.LeftStickDirectionalGroup.XHigh = zoneThresholds[2];
            // The Y values come from slots 12..14, which the validation loop wrote in file order.
            bindings.LeftStickDirectionalGroup.YLow = zoneThresholds[12];
            bindings.LeftStickDirectionalGroup.YMed = zoneThresholds[13];
            bindings.LeftStickDirectionalGroup.YHigh = zoneThresholds[14];
            if ( !bindings.RightStickDirectionalGroup.IsHardwareDeadzone )
                bindings.RightStickDirectionalGroup.XLow = zoneThresholds[3];
            bindings.RightStickDirectionalGroup.XMed = zoneThresholds[4];
            bindings.RightStickDirectionalGroup.XHigh = zoneThresholds[5];
            bindings.RightStickDirectionalGroup.YLow = zoneThresholds[15];
            bindings.RightStickDirectionalGroup.YMed = zoneThresholds[16];
            bindings.RightStickDirectionalGroup.YHigh = zoneThresholds[17];
            // Only the low trigger threshold is copied into the trigger models.
            bindings.LeftTrigger.Low = zoneThresholds[6];
            // Slots 7, 8, 10 and 11 are converted with the rest but are not assigned here.
            bindings.RightTrigger.Low = zoneThresholds[9];
            
            // Returns true when any non-default setting was found. A config that holds only
            // default values returns false even though the bindings were filled.
            return configLoaded;
        }

    }
}
