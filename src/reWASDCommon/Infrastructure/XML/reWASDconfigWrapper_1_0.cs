/*
 * Turns a parsed reWASD profile object into a MainXBBindingCollection. ReadBindings walks every
 * GamepadButton value and asks GetXMLButtonMapping or GetXMLStickMapping for the key lists of five
 * layers. It turns up to four Main-layer key names into scan codes, folds a leading modifier code
 * into one shift key, and stores an XBBinding whose remap target comes from
 * GetRemappedXBEliteDescription and GetXBEliteMappedDescription. Around that loop it gathers zone
 * limits into an 18-slot array, builds stick curves with GetStickDeflection, and copies mouse
 * sensitivity and profile text. The constructor only fills the held _reWASDconfig, while the
 * readers work on the reWASD object they are given.
 */
using BelsaZo;
using reWASDCommon.Enums;
using reWASDConfigXML_1_0;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
using System;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.XML
{
    /// <summary>
    /// Converts one older-format XML profile into MainXBBindingCollection. Only
    /// ReadBindingsFromFile is public, and all the work happens there.
    /// </summary>
    public partial class reWASDconfigWrapper_1_0
    {
        /// <summary>
        /// Set in the constructor and passed to none of the readers here. ReadBindings, the two
        /// mapping readers and GetRemappedXBEliteDescription each take their reWASD as an argument,
        /// so what this field holds has no effect on what they return.
        /// </summary>
        reWASD _reWASDconfig;

        /// <summary>
        /// Each entry gives a zone group's first slot in the 18-slot threshold array used by
        /// ReadBindingsFromFile. Each group fills three slots (low, med, high), so the offsets are
        /// 0, 3, 6 and 9. The name must match a case label in ReadBindingsFromFile exactly, or that
        /// group is left at zero.
        /// </summary>
        private THRESHOLD_DESCRIPTION[] THRESHOLD_DESCRIPTIONS = {    new THRESHOLD_DESCRIPTION(0, 32768, "LeftStickZones"),
                                                                      new THRESHOLD_DESCRIPTION(3, 32768, "RightStickZones"),
                                                                      new THRESHOLD_DESCRIPTION(6, 1023, "LeftTriggerZones"),
                                                                      new THRESHOLD_DESCRIPTION(9, 1023, "RightTriggerZones")
                                                                  };

        /// <summary>
        /// Fills the wrapped config with default zone limits and a mouse sensitivity of 4. Stick
        /// zones stay below 32768 and trigger zones below 1023, within the ranges given in
        /// THRESHOLD_DESCRIPTIONS.
        /// </summary>
        public reWASDconfigWrapper_1_0()
        {
            // The following assignments go straight through Config, Mouse and the four zone nodes
            // with no null checks, so they depend on new reWASD() having created every one of
            // those objects. Any of them left null would make this constructor throw
            // NullReferenceException.
            _reWASDconfig = new reWASD();
            // Stored as text, like every number in this config. ReadBindings parses Sensitivity
            // with Convert.ToUInt16 and keeps values from 1 to 16, so "4" would pass through
            // unchanged. It is also the value ReadBindings falls back to when the text is missing
            // or out of that range.
            _reWASDconfig.Config.Mouse.Sensitivity = "4";

            // Left stick limits are evenly spaced: 16155 - 7849 = 8306 and 24461 - 16155 = 8306.
            // They are already in ascending order, so the sort in ReadBindings would leave them
            // where they are.
            _reWASDconfig.Config.LeftStickZones.Low = "7849";
            _reWASDconfig.Config.LeftStickZones.Med = "16155";
            _reWASDconfig.Config.LeftStickZones.High = "24461";

            // Right stick limits use a different spacing from the left: 16715 - 8689 = 8026 and
            // 24741 - 16715 = 8026. The two sticks therefore start with different low, med and
            // high values.
            _reWASDconfig.Config.RightStickZones.Low = "8689";
            _reWASDconfig.Config.RightStickZones.Med = "16715";
            _reWASDconfig.Config.RightStickZones.High = "24741";

            // Trigger limits are turned into text through int.ToString so they end up in the same
            // string form as the stick values. They rise by 331 at each step: 30, 361, 692.
            _reWASDconfig.Config.LeftTriggerZones.Low = (30).ToString();
            _reWASDconfig.Config.LeftTriggerZones.Med = (361).ToString();
            _reWASDconfig.Config.LeftTriggerZones.High = (692).ToString();

            // The right trigger gets the same three values as the left, so both triggers start
            // with identical zones. Only the stick groups differ from side to side.
            _reWASDconfig.Config.RightTriggerZones.Low = (30).ToString();
            _reWASDconfig.Config.RightTriggerZones.Med = (361).ToString();
            _reWASDconfig.Config.RightTriggerZones.High = (692).ToString();
        }

        /// <summary>
        /// Builds a four-point curve from two chosen points. Point 1 repeats point 0, point 3
        /// repeats point 2, and the vertical axis copies the horizontal one, so both axes always
        /// get the same shape.
        /// </summary>
        private JALRALIA_GAMEPAD_STICK_DEFLECTION GetStickDeflection(ResponseCurvesEnum stickCurve)
        {
            // Each case chooses only points 0 and 2 of the horizontal curve. The blank instance
            // supplies the point arrays, which must hold at least four entries on each axis
            // because indexes 0 to 3 are written below.
            JALRALIA_GAMEPAD_STICK_DEFLECTION _return = JALRALIA_GAMEPAD_STICK_DEFLECTION.CreateBlankInstance();

            // Each case sets one TravelDistance/NewValue pair for point 0 and one for point 2.
            // Where NewValue is below TravelDistance the output is lower than the input at that
            // point, and where it is above, the output is higher.
            switch (stickCurve)
            {
                case ResponseCurvesEnum.Delay:
                    {
                        // Delay: point 0 is almost one-to-one (8191 in, 8195 out), while point 2
                        // maps 28000 in to 19000 out. At point 2 the output is therefore 9000
                        // below the input.
                        _return.HorizontalPoint[0].TravelDistance = 8191;
                        _return.HorizontalPoint[0].NewValue = 8195;

                        _return.HorizontalPoint[2].TravelDistance = 28000;
                        _return.HorizontalPoint[2].NewValue = 19000;
                        break;
                    }
                case ResponseCurvesEnum.Aggressive:
                    {
                        // Aggressive: point 2 maps 18000 in to 26000 out, so the output there is
                        // 8000 above the input. Linear, by contrast, gives at its point 2 an
                        // output equal to its input.
                        _return.HorizontalPoint[0].TravelDistance = 8192;
                        _return.HorizontalPoint[0].NewValue = 8195;

                        _return.HorizontalPoint[2].TravelDistance = 18000;
                        _return.HorizontalPoint[2].NewValue = 26000;
                        break;
                    }
                case ResponseCurvesEnum.Instant:
                    {
                        // Instant: points 0 and 2 are only 7 apart in travel (8193 and 8200), yet
                        // their outputs differ by 13435 - 8195 = 5240. That gives the steepest
                        // rise between the two chosen points of any case here.
                        _return.HorizontalPoint[0].TravelDistance = 8193;
                        _return.HorizontalPoint[0].NewValue = 8195;

                        _return.HorizontalPoint[2].TravelDistance = 8200;
                        _return.HorizontalPoint[2].NewValue = 13435;
                        break;
                    }
                case ResponseCurvesEnum.Smooth:
                    {
                        // Smooth is the only case whose point 0 is far from 8195: 17814 in gives
                        // 17815 out. Point 2 then maps 27852 to 20000, so between the two points
                        // the output rises by only 2185 over 10038 of travel.
                        _return.HorizontalPoint[0].TravelDistance = 17814;
                        _return.HorizontalPoint[0].NewValue = 17815;

                        _return.HorizontalPoint[2].TravelDistance = 27852;
                        _return.HorizontalPoint[2].NewValue = 20000;

                        break;
                    }
                // Linear also acts as the fallback for any value not listed, so an unknown curve
                // in the file still yields a usable deflection.
                case ResponseCurvesEnum.Linear:
                default:
                    {
                        // Point 0 travel differs by one across Linear, Delay, Aggressive and
                        // Instant (8190, 8191, 8192, 8193), while NewValue stays 8195. Point 2
                        // here is 24575 in and 24575 out, the only chosen point in this method
                        // that maps to itself.
                        _return.HorizontalPoint[0].TravelDistance = 8190;
                        _return.HorizontalPoint[0].NewValue = 8195;

                        _return.HorizontalPoint[2].TravelDistance = 24575;
                        _return.HorizontalPoint[2].NewValue = 24575;
                        break;
                    }
            }//switch
            // These copies must run after the switch, because each case sets only points 0 and 2.
            _return.HorizontalPoint[1] = _return.HorizontalPoint[0];
            // Point 3 becomes a copy of point 2, so the two are identical in every case. For
            // Linear, for example, both are 24575 in and 24575 out.
            _return.HorizontalPoint[3] = _return.HorizontalPoint[2];
            // The vertical copies come after points 1 and 3 have been filled, so the vertical axis
            // receives all four finished points. Placed above the two horizontal copies, they
            // would give vertical points 1 and 3 whatever the blank instance held.
            _return.VerticalPoint[0] = _return.HorizontalPoint[0];
            _return.VerticalPoint[1] = _return.HorizontalPoint[1];
            _return.VerticalPoint[2] = _return.HorizontalPoint[2];
            _return.VerticalPoint[3] = _return.HorizontalPoint[3];

            // Handed back to ReadBindings, which wraps it in
            // JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE for a stick whose file node carries a
            // HardwareConfig.
            return _return;
        }

        /// <summary>
        /// Keys for one control in one layer. Index 0 of the five-element arrays is Main, and
        /// indexes 1 to 4 are Shift_1 to Shift_4.
        /// </summary>
        private struct BUTTON_MAPPING_NODE
        {
            /// <summary>
            /// Receives whatever the file node's Mapping.Key returns for that layer, or for zone
            /// buttons the node's Low, Med or High list. ReadBindings puts an empty list here
            /// first, so a layer with no node in the file still has a list with Count 0.
            /// </summary>
            public List<MappingKeyEnum> mappings;
            /// <summary>
            /// Written only together with mappings in the Shift_1 to Shift_4 branches. A layer with
            /// no node keeps the false it gets when ReadBindings creates the array with new.
            /// </summary>
            public bool shiftEnable;
        }

        /// <summary>
        /// Five-layer holder for stick-direction and trigger keys. It is laid out like
        /// BUTTON_MAPPING_NODE, with index 0 for Main and 1 to 4 for the shift layers, but holds
        /// MappingKeyEnumWithAxis values and has no shift flag.
        /// </summary>
        private struct BUTTON_STICK_NODE
        {
            public List<MappingKeyEnumWithAxis> mappings;
        }

        /// <summary>
        /// Fills the five layers for stick directions and triggers. Returns false for any other
        /// button, so the caller can try GetXMLButtonMapping for the rest. A layer whose node is
        /// absent keeps the list the caller put there.
        /// </summary>
        private bool GetXMLStickMapping(reWASD config, GamepadButtonDescription buttonDescription, ref BUTTON_STICK_NODE[] buttonMapping)
        {
            // Dispatches on the physical button. Each case reads one named node from Main.Common
            // and from the CommonShift node of each of Shift_1 to Shift_4, writing into the
            // matching slot, and returns true even when none of the five nodes exists.
            switch (buttonDescription.Button)
            {
                case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
                    {
                        // The ?. chain covers Main, Common and the LeftStick_Up node, but Mapping
                        // and Key are then read directly. A node that exists with a null Mapping
                        // therefore throws NullReferenceException here instead of being skipped.
                        if (config.Config.Main?.Common?.LeftStick_Up != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Up.Mapping.Key;
                        // Shift layers are read from CommonShift, not Common. Shift_1 goes to
                        // index 1 and so on up to Shift_4 at index 4, matching the layout of
                        // BUTTON_STICK_NODE.
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Up != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Up.Mapping.Key;
                        // Shift_2 to Shift_4 use the same node names as Shift_1. A file may define
                        // any subset of the four shift layers, and each missing one is passed over
                        // with its slot left as the caller set it.
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Up != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Up.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Up != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Up.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Up != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Up.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
                    {
                        // Every direction case repeats the same five guarded reads and differs
                        // only in the node name. A direction given fewer than five reads would
                        // leave the missing layers with the empty list ReadBindings put there.
                        if (config.Config.Main?.Common?.LeftStick_Down != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Down.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Down != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Down.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Down != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Down.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Down != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Down.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Down != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Down.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
                    {
                        if (config.Config.Main?.Common?.LeftStick_Left != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Left.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Left != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Left.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Left != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Left.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Left != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Left.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Left != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Left.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
                    {
                        if (config.Config.Main?.Common?.LeftStick_Right != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Right.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Right != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Right.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Right != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Right.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Right != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Right.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Right != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Right.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
                    {
                        // The right stick directions mirror the left stick cases node for node,
                        // reading RightStick_Up, _Down, _Left and _Right.
                        if (config.Config.Main?.Common?.RightStick_Up != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Up.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Up != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Up.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Up != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Up.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Up != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Up.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Up != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Up.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
                    {
                        if (config.Config.Main?.Common?.RightStick_Down != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Down.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Down != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Down.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Down != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Down.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Down != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Down.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Down != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Down.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
                    {
                        if (config.Config.Main?.Common?.RightStick_Left != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Left.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Left != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Left.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Left != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Left.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Left != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Left.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Left != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Left.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
                    {
                        if (config.Config.Main?.Common?.RightStick_Right != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Right.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Right != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Right.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Right != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Right.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Right != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Right.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Right != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Right.Mapping.Key;

                        return true;
                    }
                // The analog triggers are read here alongside the stick directions. Their Low, Med
                // and High zone buttons, such as BTN_LEFT_TRIGGER_LOW, are read by
                // GetXMLButtonMapping from the separate LeftTrigger_Zone node.
                case GamepadButton.BTN_LEFT_TRIGGER:
                    {
                        // The key list for the trigger comes from Main.Common.LeftTrigger, a
                        // different node from LeftTrigger_Zone. A file can therefore bind keys to
                        // the trigger and to its zones independently.
                        if (config.Config.Main?.Common?.LeftTrigger != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftTrigger.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.LeftTrigger != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftTrigger.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.LeftTrigger != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftTrigger.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.LeftTrigger != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftTrigger.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.LeftTrigger != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftTrigger.Mapping.Key;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_TRIGGER:
                    {
                        if (config.Config.Main?.Common?.RightTrigger != null) buttonMapping[0].mappings = config.Config.Main.Common.RightTrigger.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.RightTrigger != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightTrigger.Mapping.Key;
                        if (config.Config.Shift_2?.CommonShift?.RightTrigger != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightTrigger.Mapping.Key;
                        if (config.Config.Shift_3?.CommonShift?.RightTrigger != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightTrigger.Mapping.Key;
                        if (config.Config.Shift_4?.CommonShift?.RightTrigger != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightTrigger.Mapping.Key;

                        return true;
                    }
                default:
                    {
                        // Every other button returns false without touching buttonMapping.
                        // ReadBindings then keeps whatever scan codes GetXMLButtonMapping wrote
                        // for that button.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Fills the five layers for face, shoulder, stick-click, D-pad, paddle and zone buttons.
        /// Shift layers also carry ShiftEnable, but the Main layer does not. Zone buttons take the
        /// Low, Med or High list of the matching zone node.
        /// </summary>
        private bool GetXMLButtonMapping(reWASD config, GamepadButtonDescription buttonDescription, ref BUTTON_MAPPING_NODE[] buttonMapping)
        {
            // Uses the same layer layout as GetXMLStickMapping. Main reads from Main.Common, or
            // from Main.XBElite for paddles, and layers 1 to 4 read from Shift_1 to Shift_4. Each
            // listed case returns true even when the file has none of its nodes.
            switch (buttonDescription.Button)
            {
                case GamepadButton.BUTTON_1:
                    {
                        // As in the stick reader, only Main, Common and Button_1 are null-checked.
                        // A Button_1 node whose Mapping is null throws NullReferenceException
                        // here.
                        if (config.Config.Main?.Common?.Button_1 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_1.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_1 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_1.Mapping.Key;
                            // The key list and ShiftEnable come from the same Mapping under one
                            // null check. A layer therefore either gets both or keeps its starting
                            // values, an empty list and false.
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_1.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_1 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_1.Mapping.Key;
                            // Each shift layer has its own ShiftEnable, so Shift_2 can carry a
                            // different value from Shift_1 for the same button.
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_1.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_1 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_1.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_1.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_1 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_1.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_1.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_2:
                    {
                        // BUTTON_2 to BUTTON_10 follow BUTTON_1 exactly, each reading the node
                        // with the matching number. GetXBEliteMappedDescription pairs these
                        // numbers with B, X, Y, the shoulders, View, Menu and the two stick clicks
                        // in that order.
                        if (config.Config.Main?.Common?.Button_2 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_2.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_2 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_2.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_2.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_2 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_2.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_2.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_2 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_2.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_2.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_2 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_2.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_2.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_3:
                    {
                        if (config.Config.Main?.Common?.Button_3 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_3.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_3 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_3.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_3.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_3 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_3.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_3.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_3 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_3.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_3.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_3 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_3.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_3.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_4:
                    {
                        if (config.Config.Main?.Common?.Button_4 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_4.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_4 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_4.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_4.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_4 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_4.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_4.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_4 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_4.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_4.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_4 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_4.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_4.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_5:
                    {
                        if (config.Config.Main?.Common?.Button_5 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_5.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_5 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_5.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_5.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_5 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_5.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_5.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_5 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_5.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_5.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_5 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_5.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_5.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_6:
                    {
                        if (config.Config.Main?.Common?.Button_6 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_6.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_6 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_6.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_6.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_6 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_6.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_6.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_6 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_6.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_6.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_6 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_6.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_6.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_7:
                    {
                        if (config.Config.Main?.Common?.Button_7 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_7.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_7 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_7.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_7.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_7 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_7.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_7.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_7 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_7.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_7.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_7 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_7.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_7.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_8:
                    {
                        if (config.Config.Main?.Common?.Button_8 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_8.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_8 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_8.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_8.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_8 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_8.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_8.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_8 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_8.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_8.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_8 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_8.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_8.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_9:
                    {
                        // BUTTON_9 takes its keys from Common.Button_9, while
                        // GetRemappedXBEliteDescription reads its hardware remap from
                        // XBElite.LeftStickButton. The keys and the remap for one button live in
                        // different nodes.
                        if (config.Config.Main?.Common?.Button_9 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_9.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_9 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_9.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_9.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_9 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_9.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_9.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_9 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_9.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_9.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_9 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_9.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_9.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BUTTON_10:
                    {
                        if (config.Config.Main?.Common?.Button_10 != null) buttonMapping[0].mappings = config.Config.Main.Common.Button_10.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.Button_10 != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.Button_10.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.Button_10.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.Button_10 != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.Button_10.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.Button_10.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.Button_10 != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.Button_10.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.Button_10.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.Button_10 != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.Button_10.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.Button_10.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_DPAD_UP:
                    {
                        // D-pad buttons read the DPad_Up to DPad_Right nodes under Common and
                        // CommonShift, just like the numbered buttons, and also take ShiftEnable
                        // in the shift layers.
                        if (config.Config.Main?.Common?.DPad_Up != null) buttonMapping[0].mappings = config.Config.Main.Common.DPad_Up.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.DPad_Up != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.DPad_Up.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.DPad_Up.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.DPad_Up != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.DPad_Up.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.DPad_Up.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.DPad_Up != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.DPad_Up.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.DPad_Up.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.DPad_Up != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.DPad_Up.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.DPad_Up.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_DPAD_DOWN:
                    {
                        if (config.Config.Main?.Common?.DPad_Down != null) buttonMapping[0].mappings = config.Config.Main.Common.DPad_Down.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.DPad_Down != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.DPad_Down.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.DPad_Down.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.DPad_Down != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.DPad_Down.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.DPad_Down.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.DPad_Down != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.DPad_Down.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.DPad_Down.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.DPad_Down != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.DPad_Down.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.DPad_Down.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_DPAD_LEFT:
                    {
                        if (config.Config.Main?.Common?.DPad_Left != null) buttonMapping[0].mappings = config.Config.Main.Common.DPad_Left.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.DPad_Left != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.DPad_Left.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.DPad_Left.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.DPad_Left != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.DPad_Left.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.DPad_Left.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.DPad_Left != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.DPad_Left.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.DPad_Left.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.DPad_Left != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.DPad_Left.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.DPad_Left.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_DPAD_RIGHT:
                    {
                        if (config.Config.Main?.Common?.DPad_Right != null) buttonMapping[0].mappings = config.Config.Main.Common.DPad_Right.Mapping.Key;
                        if (config.Config.Shift_1?.CommonShift?.DPad_Right != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.DPad_Right.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.CommonShift.DPad_Right.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.CommonShift?.DPad_Right != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.DPad_Right.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.CommonShift.DPad_Right.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.CommonShift?.DPad_Right != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.DPad_Right.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.CommonShift.DPad_Right.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.CommonShift?.DPad_Right != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.DPad_Right.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.CommonShift.DPad_Right.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                // Paddles are read from the XBElite and XBEliteShift nodes instead of Common and
                // CommonShift.
                case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                    {
                        // The Main paddle keys come from the same Main.XBElite.LeftUpperPaddle
                        // node whose HardwareConfig GetRemappedXBEliteDescription reads. One node
                        // therefore supplies both the key list and the hardware remap of a paddle.
                        if (config.Config.Main?.XBElite?.LeftUpperPaddle != null) buttonMapping[0].mappings = config.Config.Main.XBElite.LeftUpperPaddle.Mapping.Key;
                        if (config.Config.Shift_1?.XBEliteShift?.LeftUpperPaddle != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.XBEliteShift.LeftUpperPaddle.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.XBEliteShift.LeftUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.XBEliteShift?.LeftUpperPaddle != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.XBEliteShift.LeftUpperPaddle.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.XBEliteShift.LeftUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.XBEliteShift?.LeftUpperPaddle != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.XBEliteShift.LeftUpperPaddle.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.XBEliteShift.LeftUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.XBEliteShift?.LeftUpperPaddle != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.XBEliteShift.LeftUpperPaddle.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.XBEliteShift.LeftUpperPaddle.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                    {
                        if (config.Config.Main?.XBElite?.RightUpperPaddle != null) buttonMapping[0].mappings = config.Config.Main.XBElite.RightUpperPaddle.Mapping.Key;
                        if (config.Config.Shift_1?.XBEliteShift?.RightUpperPaddle != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.XBEliteShift.RightUpperPaddle.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.XBEliteShift.RightUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.XBEliteShift?.RightUpperPaddle != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.XBEliteShift.RightUpperPaddle.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.XBEliteShift.RightUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.XBEliteShift?.RightUpperPaddle != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.XBEliteShift.RightUpperPaddle.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.XBEliteShift.RightUpperPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.XBEliteShift?.RightUpperPaddle != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.XBEliteShift.RightUpperPaddle.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.XBEliteShift.RightUpperPaddle.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                    {
                        // Lower paddles follow the upper ones, reading LeftLowerPaddle and
                        // RightLowerPaddle under XBElite for Main and under XBEliteShift for the
                        // shift layers.
                        if (config.Config.Main?.XBElite?.LeftLowerPaddle != null) buttonMapping[0].mappings = config.Config.Main.XBElite.LeftLowerPaddle.Mapping.Key;
                        if (config.Config.Shift_1?.XBEliteShift?.LeftLowerPaddle != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.XBEliteShift.LeftLowerPaddle.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.XBEliteShift.LeftLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.XBEliteShift?.LeftLowerPaddle != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.XBEliteShift.LeftLowerPaddle.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.XBEliteShift.LeftLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.XBEliteShift?.LeftLowerPaddle != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.XBEliteShift.LeftLowerPaddle.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.XBEliteShift.LeftLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.XBEliteShift?.LeftLowerPaddle != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.XBEliteShift.LeftLowerPaddle.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.XBEliteShift.LeftLowerPaddle.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                    {
                        if (config.Config.Main?.XBElite?.RightLowerPaddle != null) buttonMapping[0].mappings = config.Config.Main.XBElite.RightLowerPaddle.Mapping.Key;
                        if (config.Config.Shift_1?.XBEliteShift?.RightLowerPaddle != null)
                        {
                            buttonMapping[1].mappings = config.Config.Shift_1.XBEliteShift.RightLowerPaddle.Mapping.Key;
                            buttonMapping[1].shiftEnable = config.Config.Shift_1.XBEliteShift.RightLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_2?.XBEliteShift?.RightLowerPaddle != null)
                        {
                            buttonMapping[2].mappings = config.Config.Shift_2.XBEliteShift.RightLowerPaddle.Mapping.Key;
                            buttonMapping[2].shiftEnable = config.Config.Shift_2.XBEliteShift.RightLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_3?.XBEliteShift?.RightLowerPaddle != null)
                        {
                            buttonMapping[3].mappings = config.Config.Shift_3.XBEliteShift.RightLowerPaddle.Mapping.Key;
                            buttonMapping[3].shiftEnable = config.Config.Shift_3.XBEliteShift.RightLowerPaddle.Mapping.ShiftEnable;
                        }
                        if (config.Config.Shift_4?.XBEliteShift?.RightLowerPaddle != null)
                        {
                            buttonMapping[4].mappings = config.Config.Shift_4.XBEliteShift.RightLowerPaddle.Mapping.Key;
                            buttonMapping[4].shiftEnable = config.Config.Shift_4.XBEliteShift.RightLowerPaddle.Mapping.ShiftEnable;
                        }
                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_LOW:
                    {
                        // Zone buttons read a zone node that holds its Low, Med and High lists
                        // directly, with no Mapping wrapper and no ShiftEnable. shiftEnable
                        // therefore stays false for zone buttons even in the shift layers.
                        if (config.Config.Main?.Common?.LeftStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Zone.Low;
                        // Only the zone node is null-checked, not Low itself. Whatever Low holds,
                        // null included, replaces the empty list ReadBindings put in the slot.
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Zone.Low;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Zone.Low;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Zone.Low;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Zone.Low;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_MED:
                    {
                        // MED reads the Med list of the same LeftStick_Zone node that LOW and HIGH
                        // read. A single node in the file thus supplies all three zone buttons of
                        // a stick in each layer.
                        if (config.Config.Main?.Common?.LeftStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Zone.Med;
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Zone.Med;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Zone.Med;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Zone.Med;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Zone.Med;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH:
                    {
                        if (config.Config.Main?.Common?.LeftStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftStick_Zone.High;
                        if (config.Config.Shift_1?.CommonShift?.LeftStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftStick_Zone.High;
                        if (config.Config.Shift_2?.CommonShift?.LeftStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftStick_Zone.High;
                        if (config.Config.Shift_3?.CommonShift?.LeftStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftStick_Zone.High;
                        if (config.Config.Shift_4?.CommonShift?.LeftStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftStick_Zone.High;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW:
                    {
                        if (config.Config.Main?.Common?.RightStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Zone.Low;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Zone.Low;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Zone.Low;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Zone.Low;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Zone.Low;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_MED:
                    {
                        if (config.Config.Main?.Common?.RightStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Zone.Med;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Zone.Med;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Zone.Med;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Zone.Med;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Zone.Med;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH:
                    {
                        if (config.Config.Main?.Common?.RightStick_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightStick_Zone.High;
                        if (config.Config.Shift_1?.CommonShift?.RightStick_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightStick_Zone.High;
                        if (config.Config.Shift_2?.CommonShift?.RightStick_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightStick_Zone.High;
                        if (config.Config.Shift_3?.CommonShift?.RightStick_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightStick_Zone.High;
                        if (config.Config.Shift_4?.CommonShift?.RightStick_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightStick_Zone.High;

                        return true;
                    }
                // Trigger zone buttons read LeftTrigger_Zone and RightTrigger_Zone in the same
                // way. The analog trigger itself is handled by GetXMLStickMapping.
                case GamepadButton.BTN_LEFT_TRIGGER_LOW:
                    {
                        if (config.Config.Main?.Common?.LeftTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftTrigger_Zone.Low;
                        if (config.Config.Shift_1?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftTrigger_Zone.Low;
                        if (config.Config.Shift_2?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftTrigger_Zone.Low;
                        if (config.Config.Shift_3?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftTrigger_Zone.Low;
                        if (config.Config.Shift_4?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftTrigger_Zone.Low;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_TRIGGER_MED:
                    {
                        if (config.Config.Main?.Common?.LeftTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftTrigger_Zone.Med;
                        if (config.Config.Shift_1?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftTrigger_Zone.Med;
                        if (config.Config.Shift_2?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftTrigger_Zone.Med;
                        if (config.Config.Shift_3?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftTrigger_Zone.Med;
                        if (config.Config.Shift_4?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftTrigger_Zone.Med;

                        return true;
                    }
                case GamepadButton.BTN_LEFT_TRIGGER_HIGH:
                    {
                        if (config.Config.Main?.Common?.LeftTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.LeftTrigger_Zone.High;
                        if (config.Config.Shift_1?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.LeftTrigger_Zone.High;
                        if (config.Config.Shift_2?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.LeftTrigger_Zone.High;
                        if (config.Config.Shift_3?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.LeftTrigger_Zone.High;
                        if (config.Config.Shift_4?.CommonShift?.LeftTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.LeftTrigger_Zone.High;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_TRIGGER_LOW:
                    {
                        if (config.Config.Main?.Common?.RightTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightTrigger_Zone.Low;
                        if (config.Config.Shift_1?.CommonShift?.RightTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightTrigger_Zone.Low;
                        if (config.Config.Shift_2?.CommonShift?.RightTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightTrigger_Zone.Low;
                        if (config.Config.Shift_3?.CommonShift?.RightTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightTrigger_Zone.Low;
                        if (config.Config.Shift_4?.CommonShift?.RightTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightTrigger_Zone.Low;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_TRIGGER_MED:
                    {
                        if (config.Config.Main?.Common?.RightTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightTrigger_Zone.Med;
                        if (config.Config.Shift_1?.CommonShift?.RightTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightTrigger_Zone.Med;
                        if (config.Config.Shift_2?.CommonShift?.RightTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightTrigger_Zone.Med;
                        if (config.Config.Shift_3?.CommonShift?.RightTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightTrigger_Zone.Med;
                        if (config.Config.Shift_4?.CommonShift?.RightTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightTrigger_Zone.Med;

                        return true;
                    }
                case GamepadButton.BTN_RIGHT_TRIGGER_HIGH:
                    {
                        if (config.Config.Main?.Common?.RightTrigger_Zone != null) buttonMapping[0].mappings = config.Config.Main.Common.RightTrigger_Zone.High;
                        if (config.Config.Shift_1?.CommonShift?.RightTrigger_Zone != null) buttonMapping[1].mappings = config.Config.Shift_1.CommonShift.RightTrigger_Zone.High;
                        if (config.Config.Shift_2?.CommonShift?.RightTrigger_Zone != null) buttonMapping[2].mappings = config.Config.Shift_2.CommonShift.RightTrigger_Zone.High;
                        if (config.Config.Shift_3?.CommonShift?.RightTrigger_Zone != null) buttonMapping[3].mappings = config.Config.Shift_3.CommonShift.RightTrigger_Zone.High;
                        if (config.Config.Shift_4?.CommonShift?.RightTrigger_Zone != null) buttonMapping[4].mappings = config.Config.Shift_4.CommonShift.RightTrigger_Zone.High;

                        return true;
                    }
                default:
                    {
                        // Buttons not listed here, such as the stick directions and the analog
                        // triggers, return false and leave every slot as ReadBindings created it.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Turns a hardware remap target into the button description it stands for. Any value not
        /// listed here, including unmapped, returns currButton unchanged.
        /// </summary>
        private GamepadButtonDescription GetXBEliteMappedDescription(GamepadButtonDescription currButton , MappingHardwareEnum mapping)
        {
            // Each case looks the target up in GAMEPAD_BUTTON_DESCRIPTIONS with Array.Find, a
            // linear search on every call. If the table had no entry for that button, Array.Find
            // would return null rather than currButton.
            switch (mapping)
            {
                case MappingHardwareEnum.REWASD_A:
                    {
                        // A hardware target of REWASD_A resolves to BUTTON_1's description. A
                        // paddle set to REWASD_A in the file therefore gets BUTTON_1 as its remap
                        // target in ReadBindings.
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_1);
                    }
                case MappingHardwareEnum.REWASD_B:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_2);
                    }
                case MappingHardwareEnum.REWASD_X:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_3);
                    }
                case MappingHardwareEnum.REWASD_Y:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_4);
                    }
                case MappingHardwareEnum.REWASD_LEFT_SHOULDER:
                    {
                        // Shoulder targets resolve to BUTTON_5 for the left and BUTTON_6 for the
                        // right. These are the same numbers under which
                        // GetRemappedXBEliteDescription reads LeftShoulder and RightShoulder.
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_5);
                    }
                case MappingHardwareEnum.REWASD_RIGHT_SHOULDER:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_6);
                    }
                case MappingHardwareEnum.REWASD_VIEW:
                    {
                        // View and Menu resolve to BUTTON_7 and BUTTON_8. Those two buttons have
                        // no case in GetRemappedXBEliteDescription, so they can be remap targets
                        // but are never remapped themselves there.
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_7);
                    }
                case MappingHardwareEnum.REWASD_MENU:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_8);
                    }
                case MappingHardwareEnum.REWASD_LEFT_THUMBSTICK:
                    {
                        // Stick-click targets resolve to BUTTON_9 and BUTTON_10, matching the
                        // LeftStickButton and RightStickButton reads in
                        // GetRemappedXBEliteDescription.
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_9);
                    }
                case MappingHardwareEnum.REWASD_RIGHT_THUMBSTICK:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BUTTON_10);
                    }
                case MappingHardwareEnum.REWASD_LEFT_TRIGGER:
                    {
                        // Trigger targets resolve to the analog trigger buttons, not to any of the
                        // trigger zone buttons.
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_LEFT_TRIGGER);
                    }
                case MappingHardwareEnum.REWASD_RIGHT_TRIGGER:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_RIGHT_TRIGGER);
                    }
                // The four D-pad targets are matched by value, so the order of these cases has no
                // effect on the result.
                case MappingHardwareEnum.REWASD_DPAD_RIGHT:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_DPAD_RIGHT);
                    }
                case MappingHardwareEnum.REWASD_DPAD_LEFT:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_DPAD_LEFT);
                    }
                case MappingHardwareEnum.REWASD_DPAD_DOWN:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_DPAD_DOWN);
                    }
                case MappingHardwareEnum.REWASD_DPAD_UP:
                    {
                        return Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == GamepadButton.BTN_DPAD_UP);
                    }
                default:
                    {
                        // REWASD_UNMAPPED also lands here. GetRemappedXBEliteDescription returns
                        // Unmapped for an explicit REWASD_UNMAPPED before calling, so this path
                        // sees it only as the ?? fallback for a missing node, and the button keeps
                        // its own description.
                        return currButton;
                    }
            }
        }

        /// <summary>
        /// Returns Unmapped, the remap target, or currButton for buttons that have no hardware
        /// remap entry. Like the mapping readers, this treats Main.XBElite and each button node
        /// as optional, and a missing one leaves currButton unremapped.
        /// </summary>
        private GamepadButtonDescription GetRemappedXBEliteDescription(GamepadButtonDescription currButton, reWASD controllerConfig)
        {
            // Only the face buttons, D-pad, shoulders, stick clicks and the four paddles have
            // cases. Each reads the HardwareConfig of the matching Main.XBElite node.
            switch (currButton.Button)
            {
                case GamepadButton.BUTTON_1:
                    {
                        // Traced for A, there are three outcomes. A HardwareConfig of
                        // REWASD_UNMAPPED returns Unmapped, and REWASD_Y returns BUTTON_4's
                        // description. With the node absent, the ?. chain is null, the lifted ==
                        // comparison is false, ?? passes REWASD_UNMAPPED, and the default case
                        // returns currButton.
                        if (controllerConfig.Config.Main?.XBElite?.A?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.A?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_2:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.B?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.B?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_3:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.X?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.X?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_4:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.Y?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.Y?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                // D-pad directions read their remap from DPad_Up to DPad_Right under Main.XBElite.
                // Their keys come from Main.Common in GetXMLButtonMapping.
                case GamepadButton.BTN_DPAD_UP:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.DPad_Up?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.DPad_Up?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_DPAD_DOWN:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.DPad_Down?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.DPad_Down?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_DPAD_LEFT:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.DPad_Left?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.DPad_Left?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_DPAD_RIGHT:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.DPad_Right?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.DPad_Right?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                // BUTTON_5 and BUTTON_6 read their remap from LeftShoulder and RightShoulder.
                // These are separate nodes from the Button_5 and Button_6 nodes that hold their
                // keys.
                case GamepadButton.BUTTON_5:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.LeftShoulder?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.LeftShoulder?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_6:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.RightShoulder?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.RightShoulder?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_9:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.LeftStickButton?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.LeftStickButton?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BUTTON_10:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.RightStickButton?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.RightStickButton?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                // A paddle remapped this way keeps its own key list from GetXMLButtonMapping.
                // ReadBindings passes both the paddle's description and this remap target to
                // XBBinding.
                case GamepadButton.BTN_LEFT_UPPER_PADDLE:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.LeftUpperPaddle?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.LeftUpperPaddle?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.RightUpperPaddle?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.RightUpperPaddle?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_LEFT_LOWER_PADDLE:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.LeftLowerPaddle?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.LeftLowerPaddle?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
                    {
                        if (controllerConfig.Config.Main?.XBElite?.RightLowerPaddle?.HardwareConfig == MappingHardwareEnum.REWASD_UNMAPPED) return GamepadButtonDescription.Unmapped;
                        else return GetXBEliteMappedDescription(currButton, controllerConfig.Config.Main?.XBElite?.RightLowerPaddle?.HardwareConfig ?? MappingHardwareEnum.REWASD_UNMAPPED);
                    }
                // BUTTON_7, BUTTON_8, the analog triggers, the stick directions and all zone
                // buttons fall here and are never treated as remapped.
                default:
                    {
                        return currButton;
                    }
            }
        }

        /// <summary>
        /// Returns true once any button has a key in the Main layer or a hardware remap.
        /// Shift-layer keys do not affect the result.
        /// </summary>
        private bool ReadBindings(reWASD reWASDConfig, MainXBBindingCollection bindings)
        {
            // Starts false and is only ever set to true inside the button loop. A file with no
            // Main-layer key and no hardware remap therefore returns false, even when it sets
            // zones, curves or mouse sensitivity.
            bool profileHasButtonMappings = false;
            // Holds 18 slots. Slots 0–11 are the four zone groups at the offsets in
            // THRESHOLD_DESCRIPTIONS. Slots 12–17 are copies of the stick slots for the Y axis.
            ushort[] convertedTriggers = GeneratorUtils.CreateInitializedArray<ushort>(18);

            // Only the loaded file is read here. The defaults set by the constructor are not
            // applied to it.

            bindings.LeftStickDirectionalGroup.XSensitivity = 13573;
            // All four stick sensitivities are set to 13573 before the file is read, and no later
            // step changes them. Every profile loaded here gets that value whatever the file
            // holds.
            bindings.LeftStickDirectionalGroup.YSensitivity = 13573;
            bindings.RightStickDirectionalGroup.XSensitivity = 13573;
            bindings.RightStickDirectionalGroup.YSensitivity = 13573;

            // Makes one pass per zone group, each filling the three slots that start at that
            // group's Offset. The loop covers slots 0 to 11 and leaves 12 to 17 for the Y copies
            // made after it.
            for (int i = 0; i< THRESHOLD_DESCRIPTIONS.Length;i++)
            {
                // Each group may have zero or three limits, and the padding loop below needs to
                // know how many slots were written.
                int thresholdCounter = 0;
                List<ushort> thresholdList = new List<ushort>(3);
                // Each case adds either nothing, when the group node is absent, or exactly three
                // values, one each from Low, Med and High.
                switch (THRESHOLD_DESCRIPTIONS[i].Description)
                {
                    case "LeftStickZones":
                        // The group node is reached through Config?., so a file without this node
                        // leaves the group's slots at 0 instead of throwing.
                        if (reWASDConfig.Config?.LeftStickZones != null)
                        {
                            // Convert.ToUInt16 returns 0 for a null string and throws on text that
                            // is not a number or is above 65535. One bad limit therefore stops the
                            // whole load.
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftStickZones.Low));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftStickZones.Med));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftStickZones.High));
                        }
                        break;
                    case "RightStickZones":
                        if (reWASDConfig.Config?.RightStickZones != null)
                        {

                            // Parsed the same way as the left stick, so each of the three strings
                            // must hold a whole number from 0 to 65535.
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightStickZones.Low));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightStickZones.Med));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightStickZones.High));
                        }
                        break;
                    case "LeftTriggerZones":
                        if (reWASDConfig.Config?.LeftTriggerZones != null)
                        {
                            // Trigger limits are parsed exactly like stick limits, so at this step
                            // only the ushort bounds of 0 to 65535 apply to them.
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftTriggerZones.Low));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftTriggerZones.Med));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.LeftTriggerZones.High));
                        }
                        break;
                    case "RightTriggerZones":
                        if (reWASDConfig.Config?.RightTriggerZones != null)
                        {
                            // Right trigger values land at offset 9. For example, Low 30, Med 361
                            // and High 692 fill slots 9, 10 and 11.
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightTriggerZones.Low));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightTriggerZones.Med));
                            thresholdList.Add(Convert.ToUInt16(reWASDConfig.Config.RightTriggerZones.High));
                        }
                        break;
                }
                if (thresholdList.Count > 3)
                {
                    throw new Exception("Too many zone limits specified for key " + THRESHOLD_DESCRIPTIONS[i].Description);
                }
                // Sorting keeps low ≤ med ≤ high even if the file lists them out of order. For
                // example, 900, 30, 400 is stored as 30, 400, 900.
                thresholdList.Sort();
                // Writes the sorted values from the group's Offset upward. The right stick at
                // offset 3 with 8689, 16715 and 24741 fills slots 3, 4 and 5, and thresholdCounter
                // ends at 3, so the padding loop below does nothing.
                foreach (var thresholdValue in thresholdList)
                {
                    convertedTriggers[THRESHOLD_DESCRIPTIONS[i].Offset + thresholdCounter] = thresholdValue;
                    thresholdCounter++;
                }
                //the rest of the threshold value decriptions
                for (; thresholdCounter < 3; thresholdCounter++)
                {
                    // Slot 0 is never padded. When the group node is missing, nothing is added, so
                    // all three slots stay 0. Otherwise each missing slot copies the one before
                    // it.
                    if (thresholdCounter > 0)
                    {
                        convertedTriggers[THRESHOLD_DESCRIPTIONS[i].Offset + thresholdCounter] = convertedTriggers[THRESHOLD_DESCRIPTIONS[i].Offset + thresholdCounter - 1];
                    }
                }

            }

            //fill new range triggers
            convertedTriggers[12] = convertedTriggers[0];
            // The Y axis gets the same stick limits as X. These copies must run before
            // ConvertTriggerThresholdsToNewRange so that the Y slots are converted too.
            convertedTriggers[13] = convertedTriggers[1];
            convertedTriggers[14] = convertedTriggers[2];
            // Slots 15 to 17 copy the right stick X limits from slots 3 to 5. The trigger slots 6
            // to 11 get no Y copy.
            convertedTriggers[15] = convertedTriggers[3];
            convertedTriggers[16] = convertedTriggers[4];
            convertedTriggers[17] = convertedTriggers[5];

            //fill in remaps from xml config file
            foreach (GamepadButton button in Enum.GetValues(typeof(GamepadButton)))
            {
                // BTN_EMPTY is skipped, as is any button with no entry in
                // GAMEPAD_BUTTON_DESCRIPTIONS.
                if (button != GamepadButton.BTN_EMPTY)
                {
                    // Looks the description up once for each enum value. An enum value with no
                    // table entry yields null and is skipped by the check below.
                    var buttonDescription = Array.Find(GamepadButtonDescription.GAMEPAD_BUTTON_DESCRIPTIONS, item => item.Button == button);
                    // Descriptions are matched by Button alone. If the table held two entries for
                    // one button, Array.Find would return the first of them.
                    if (buttonDescription != null)
                    {
                        // Holds at most four keys per button. Key names past the fourth are
                        // dropped, and a name missing from SCAN_CODE_TABLE stores whatever
                        // GetIndex returns for a null entry.
                        byte[] scanCodes = new byte[4];
                        //get mapping
                        BUTTON_MAPPING_NODE[] buttonMapping = new BUTTON_MAPPING_NODE[5];
                        // All five layers start with empty lists, so Count is always safe to read
                        // even when the file has no node for a layer.
                        for (int i = 0; i < 5; i++)
                        {
                            buttonMapping[i].mappings = new List<MappingKeyEnum>();
                        }

                        // Stick lists get the same empty start, because the loop below reads
                        // stickMapping[0].mappings.Count whenever GetXMLStickMapping returns true.
                        BUTTON_STICK_NODE[] stickMapping = new BUTTON_STICK_NODE[5];
                        for (int i = 0; i < 5; i++)
                        {
                            stickMapping[i].mappings = new List<MappingKeyEnumWithAxis>();
                        }

                        // Face, shoulder, stick-click, D-pad, paddle and zone buttons take this
                        // branch. For them GetXMLStickMapping returns false next, so the codes
                        // written here remain.
                        if (GetXMLButtonMapping(reWASDConfig, buttonDescription, ref buttonMapping))
                        {
                            // Only the Main layer (index 0) feeds the scan codes.
                            for (int i = 0; i < buttonMapping[0].mappings.Count; i++)
                            {
                                // Codes are stored in list order, so the first key name always
                                // lands in scanCodes[0]. The mapping test and the shift scan both
                                // start from that slot.
                                if (i < 4)
                                {
                                    //Look up each XML key name in the scan code table
                                    scanCodes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == buttonMapping[0].mappings[i].ToString() || item.AltDescription == buttonMapping[0].mappings[i].ToString()));
                                }
                            }
                        }
                        // The button and stick readers cover different buttons, so at most one of
                        // them fills scanCodes for a given button.
                        if (GetXMLStickMapping(reWASDConfig, buttonDescription, ref stickMapping))
                        {
                            // Stick directions and analog triggers fill scanCodes here from their
                            // Main list, using the same lookup and the same four-slot limit as the
                            // button branch.
                            for (int i = 0; i < stickMapping[0].mappings.Count; i++)
                            {
                                if (i < 4)
                                {
                                    //Look up each XML key name in the scan code table
                                    scanCodes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, item => item.Description == stickMapping[0].mappings[i].ToString() || item.AltDescription == stickMapping[0].mappings[i].ToString()));
                                }
                            }
                        }

                        //handle remaps on xb elite buttons
                        var remapDescription = GetRemappedXBEliteDescription(buttonDescription, reWASDConfig);
                        // A remap counts as a mapping even when no key is bound.
                        if ((scanCodes[0] != 0) || (!buttonDescription.Equals(remapDescription)))
                        {
                            // GetRemappedXBEliteDescription returns buttonDescription itself for
                            // buttons without a hardware case. A paddle with no Main keys but a
                            // HardwareConfig of REWASD_A gets BUTTON_1's description instead,
                            // which differs from its own and marks the profile as mapped.
                            profileHasButtonMappings = true;
                        }

                        //Let's take all scancodes and check for shift bindings
                        byte shiftKeyByte = scanCodes[0];
                        // Codes 240–247 form the modifier range. shiftKeyByte ends as follows.
                        // With one plain key, for example {30}, it is that key. With a modifier
                        // then a plain key, for example {242, 30}, it is the plain key. With only
                        // a modifier, for example {242}, it is the modifier. With two plain keys,
                        // for example {30, 31}, it is 0.
                        for (int i = 1; i < 4; i++)
                        {
                            // Zeros are skipped rather than ending the scan. A gap such as {30, 0,
                            // 31} still reaches 31 and ends with shiftKeyByte 0.
                            if (scanCodes[i] != 0)
                            {
                                //These bindings are not allowed to be custom shift range
                                if (((scanCodes[i] < 240) || (scanCodes[i] > 247)))
                                {
                                    //if the first value was a modifier, capture this value
                                    if ((shiftKeyByte >= 240) && (shiftKeyByte <= 247))
                                    {
                                        // A modifier in slot 0 followed by a plain key hands the
                                        // shift slot to that plain key. A modifier after the first
                                        // plain key, as in {30, 242}, is passed over and leaves
                                        // shiftKeyByte at 30.
                                        shiftKeyByte = scanCodes[i];
                                    }
                                    else //a second plain key is not allowed here
                                    {
                                        // Trace for {242, 30, 31}: index 1 turns shiftKeyByte from
                                        // 242 into 30, then index 2 finds a second plain key and
                                        // sets it to 0.
                                        shiftKeyByte = 0;
                                        break;
                                    }
                                }
                            }
                        }

                        // Stays null when shiftKeyByte is a modifier, so a modifier-only binding
                        // carries no macro.
                        MacroSequence keyBindings = null;
                        //If there is a shift key in here, then we don't need this as part of the macro sequence
                        if ((shiftKeyByte < 240) || (shiftKeyByte > 247))
                        {
                            // A sequence is built for every result outside the modifier range,
                            // including 0 from a button with no keys. Such a button still gets an
                            // empty MacroSequence rather than null.
                            keyBindings = new MacroSequence(button, MacroSequenceType.HoldUntilRelease, ActivatorType.Single) { KeyDelaySilentChange = 10 };
                            // All four slots are visited even past a zero, matching how the shift
                            // scan above treats gaps.
                            for (int i = 0; i < 4; i++)
                            {
                                // Keys are added only when shiftKeyByte is 0, which is the
                                // two-plain-key case. In that case {30, 31} becomes a Down for 30
                                // and a Down for 31. For a single key, the key goes only through
                                // the shift-key argument below.
                                if ((scanCodes[i] != 0) && (shiftKeyByte == 0))
                                {
                                    // Modifier codes are left out of the macro. For {242, 30, 31}
                                    // the sequence holds Down 30 and Down 31, and 242 is dropped.
                                    if ((scanCodes[i] < 240) || (scanCodes[i] > 247))
                                    {
                                        // Only Down entries are added to the sequence, which the
                                        // constructor above sets up as HoldUntilRelease with a
                                        // Single activator.
                                        keyBindings.Add(new MacroKeyBinding(scanCodes[i], MacroKeyType.Down));
                                        if (i > 0)
                                        {
                                            keyBindings.MacroSequenceType = MacroSequenceType.HoldUntilRelease;
                                        }
                                    }
                                }
                            }
                        }

                        // Replaces any binding already stored for this button, so a collection
                        // that is reused keeps nothing from before for the buttons handled here.
                        bindings[button] = new XBBinding(bindings, buttonDescription, remapDescription)
                        {
                            ActivatorXBBindingDictionary =
                                {
                                    [ActivatorType.Single] = new ActivatorXBBinding(buttonDescription.Button, ActivatorType.Single, keyBindings, KeyScanCodeV2.GetKeyScanCodeByIndex(shiftKeyByte),"")
                                }
                        };
                    }
                }
            }
            //Now deal with the changes in the limits
            if (reWASDConfig.Config.Main?.XBElite?.LeftStick?.HardwareConfig != null)
            {
                // Replaces the group's Sensitivity only when the left stick node in the file has a
                // HardwareConfig. Otherwise the collection keeps whatever curve it already held.
                bindings.LeftStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(reWASDConfig.Config.Main.XBElite.LeftStick.HardwareConfig.ResponseCurves));
                // The Invert_Y_Axis test sits inside the HardwareConfig test, so inversion can
                // only come from a node that also supplies a curve.
                if (reWASDConfig.Config.Main.XBElite.LeftStick.HardwareConfig.Invert_Y_Axis)
                {
                    // Y inversion swaps the up and down remap targets instead of changing the
                    // curve.
                    bindings.LeftStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickDown;
                    // When Invert_Y_Axis is false nothing is written, so RemapedTo values already
                    // on a reused collection stay as they were.
                    bindings.LeftStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.LeftStickUp;
                }
            }
            if (reWASDConfig.Config.Main?.XBElite?.RightStick?.HardwareConfig != null)
            {
                // The right stick is handled like the left: its curve comes from ResponseCurves,
                // and Y inversion swaps the up and down remap targets.
                bindings.RightStickDirectionalGroup.Sensitivity = new JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE(GetStickDeflection(reWASDConfig.Config.Main.XBElite.RightStick.HardwareConfig.ResponseCurves));
                if (reWASDConfig.Config.Main.XBElite.RightStick.HardwareConfig.Invert_Y_Axis)
                {
                    bindings.RightStickDirectionalGroup.UpDirectionValue.RemapedTo = GamepadButtonDescription.RightStickDown;
                    bindings.RightStickDirectionalGroup.DownDirectionValue.RemapedTo = GamepadButtonDescription.RightStickUp;
                }
            }
            // Mouse itself is reached without ?., so this test guards only the Sensitivity text.
            if (reWASDConfig.Config.Mouse.Sensitivity != null)
            {
                // Convert.ToUInt16 also throws for negative text such as "-1" and for text that is
                // not a number. Those stop the load rather than falling back to 4.
                ushort mouseSens = Convert.ToUInt16(reWASDConfig.Config.Mouse.Sensitivity);
                // Only 1 to 16 is kept. Anything else, including 0, becomes 4. A value above 65535
                // throws in Convert.ToUInt16 before this check runs.
                if ((mouseSens > 0) && (mouseSens <= 16))
                {
                    // Values from 1 to 16 are stored as parsed, so "7" becomes 7.
                    bindings.MouseSensitivity = mouseSens;
                }
                else
                {
                    // For example, "0" and "20" both parse but fail the 1 to 16 test and become 4,
                    // while "16" is kept.
                    bindings.MouseSensitivity = 4;
                }
            }
            else //default to 4
            {
                bindings.MouseSensitivity = 4;
            }
            if (reWASDConfig.Config.AppName != null)
            {
                // AppName, Comment and Author are written only when present. A reused collection
                // keeps its earlier values for any of them the file lacks, unlike ProcessNames,
                // which is always cleared.
                bindings.AppName = reWASDConfig.Config.AppName;
            }
            // The list is cleared so that, after loading, it holds only the process named in this
            // file, or nothing at all.
            if (bindings.ProcessNames == null)
            {
                // Creating the list when it is null lets the Clear and Add below run on a
                // collection whose ProcessNames was never set.
                bindings.ProcessNames = new List<string>();
            }
            bindings.ProcessNames.Clear();
            if (reWASDConfig.Config.ProcessName != null)
            {
                // At most one process name is added, because the file holds a single ProcessName
                // string.
                bindings.ProcessNames.Add(reWASDConfig.Config.ProcessName);
            }
            if (reWASDConfig.Config.Comment != null)
            {
                bindings.Comment = reWASDConfig.Config.Comment;
            }
            if (reWASDConfig.Config.Author != null)
            {
                bindings.Author = reWASDConfig.Config.Author;
            }

            //Profiles etc all completed loading, all that's left is to push the final thresholds into there if needed
            XBUtils.ConvertTriggerThresholdsToNewRange(ref convertedTriggers);
            // These reads come after the ref call, so they see the array as
            // ConvertTriggerThresholdsToNewRange left it, whether it was changed in place or
            // replaced. Slots 0 to 2 hold the left stick X limits and slots 12 to 14 their Y
            // copies.
            bindings.LeftStickDirectionalGroup.XLow = convertedTriggers[0];
            bindings.LeftStickDirectionalGroup.XMed = convertedTriggers[1];
            bindings.LeftStickDirectionalGroup.XHigh = convertedTriggers[2];
            bindings.LeftStickDirectionalGroup.YLow = convertedTriggers[12];
            bindings.LeftStickDirectionalGroup.YMed = convertedTriggers[13];
            bindings.LeftStickDirectionalGroup.YHigh = convertedTriggers[14];

            // Right stick X uses slots 3 to 5, and Y uses 15 to 17, the copies made before the
            // conversion.
            bindings.RightStickDirectionalGroup.XLow = convertedTriggers[3];
            bindings.RightStickDirectionalGroup.XMed = convertedTriggers[4];
            bindings.RightStickDirectionalGroup.XHigh = convertedTriggers[5];
            bindings.RightStickDirectionalGroup.YLow = convertedTriggers[15];
            bindings.RightStickDirectionalGroup.YMed = convertedTriggers[16];
            bindings.RightStickDirectionalGroup.YHigh = convertedTriggers[17];

            // Only the low limit of each trigger is passed to the bindings. Slots 7, 8, 10 and 11
            // are filled but not read here.
            bindings.LeftTrigger.Low = convertedTriggers[6];
            // Offset 9 is the first slot of RightTriggerZones in THRESHOLD_DESCRIPTIONS, just as
            // offset 6 starts LeftTriggerZones.
            bindings.RightTrigger.Low = convertedTriggers[9];

            // The result reflects only the key mappings and hardware remaps found in the button
            // loop. The limits, curves and metadata written after that loop never change it.
            return profileHasButtonMappings;
        }
    }
}
