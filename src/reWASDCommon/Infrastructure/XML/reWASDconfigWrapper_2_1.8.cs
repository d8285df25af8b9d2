/*
 * Converts one controller binding's single activator into the 2.1 XML configuration objects, and
 * also writes the trigger, zone and direction entries that carry such activators. WriteMappedZone
 * and WriteMappedDirection check for a description or a virtual mapping, then either set
 * disable_copying or hand the mapping to WriteMappedZoneSingleActivator. That method fills
 * activators.single with a mode, repeat and timing fields, an optional activator-level rumble, a
 * description, and then one ordered XML element per macro item. A running order counter numbers
 * the key, pause, break and rumble elements so their sequence can be rebuilt. WriteMappedTrigger
 * writes button identity and activators through WriteMappedButton and WriteMappedButtonActivators,
 * then records a hardware unmap or remap.
 */
using System;
using System.Linq;
using XBEliteWPF.Infrastructure.XML;
using reWASDCommon.Infrastructure.XML;
using reWASDCommon.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;
using XBEliteWPF.Program.Util.RST;
using reWASDCommon.Infrastructure;
using reWASDCommon.MacroEditor.DataModel.MacroHelpers;
using XBEliteWPF.MacroEditor.Model.KeypressModel;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.ViewModels;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MouseStickBinding.DeviceMouseStick;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MouseStickBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MouseStickBinding.DeviceMouseStick.MouseStickBehavior;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.MacroEditor.Model.MouseMovementModel.Factories;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Managers.FluentBindingManager;
using reWASDCommon.Extensions;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Nohotkeys;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        /// <summary>
        /// Writes binding.SingleActivator into mapping.activators.single. The three flags can each
        /// leave out one block: the activator-level rumble, the description and the macro items.
        /// The zone and direction writers below call it with all three left true.
        /// </summary>
        private void WriteMappedZoneSingleActivator(reWASDConfigXML_2_1.zoneAndDirectionMapping mapping,
            XBBinding binding, bool saveZeroRumble = true, bool saveMacros = true, bool saveDescription = true)
        {
            // With no target mapping or no single activator there is nothing to write, so the XML
            // objects are left as they are.
            if (mapping == null)
                return;

            ActivatorXBBinding activator = binding.SingleActivator;
            if (activator == null)
                return;

            // FixMacroSequenceKeys is called before any macro item is read, so every later check
            // and the item loop work on the sequence as it stands after that call.
            if (activator.MacroSequence.Count > 0)
            {
                activator.MacroSequence.FixMacroSequenceKeys();
            }

            // Position counter shared by every element written below. It goes up by one for each
            // key, pause, break or rumble element that is added, and is left unchanged when a
            // pause is merged into the previous one.
            int order = 0;

            // A virtual mapping or a description needs an activators container. A new container
            // starts with a single activator in "onetime" mode, and a missing single activator on
            // an existing container gets the same default.
            if (activator.IsVirtualMappingPresent || !string.IsNullOrEmpty(activator.Description))
            {
                if (mapping.activators == null)
                {
                    mapping.activators = new reWASDConfigXML_2_1.zoneAndDirectionActivators()
                    {
                        single = new reWASDConfigXML_2_1.activatorSingle() { mode = "onetime" }
                    };
                }
                if (mapping.activators.single == null)
                {
                    mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle() { mode = "onetime" };
                }
            }

            // Macro items or an activator rumble need a mode and timing fields. These are computed
            // before the description and macro blocks, which also read or set the mode.
            if (activator.MacroSequence.Count > 0 || activator.IsRumble)
            {

                if (mapping.activators.single == null)
                {
                    mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                }
                // The mode string is built from the sequence type, the turbo and toggle flags and
                // the repeat count. The macro block can overwrite it later when the sequence is
                // empty and a virtual mapping is present.
                mapping.activators.single.mode = ConvertMacroSequenceType(ActivatorType.Single,
                    activator.MacroSequence.MacroSequenceType,
                    activator.turboFlagForCompiler,
                    activator.toggleFlagForCompiler,
                    activator.MacroSequence.RepeatCount
                    );


                // A "onetime" result is flagged as expert.
                if (mapping.activators.single.mode == "onetime")
                {
                    mapping.activators.single.expert = true;
                }

                // Repeat count and repeat interval are written only for a plain sequence that is
                // neither turbo nor toggle. A turbo activator instead reuses pause1 for its turbo
                // delay.
                if (!activator.turboFlagForCompiler && !activator.toggleFlagForCompiler)
                {
                    if (activator.MacroSequence.IsOnetime && activator.MacroSequence.RepeatCount > 1)
                    {
                        // The repeat count is capped at 9999, so 12000 is written as "9999" and 25
                        // as "25". A count of 1 or less writes no times attribute.
                        mapping.activators.single.times = activator.MacroSequence.RepeatCount <= 9999 ?
                            activator.MacroSequence.RepeatCount.ToString() : 9999.ToString();
                    }
                    if (activator.MacroSequence.IsOnetime && activator.MacroSequence.RepeatInterval > 0)
                    {
                        // The interval is divided by ten with integer division and capped at
                        // byte.MaxValue. For example 1234 becomes "123", 2550 becomes "255", and
                        // 3000 is also written as "255".
                        if (activator.MacroSequence.RepeatInterval <= 2550)
                        {
                            int valueInActivator = activator.MacroSequence.RepeatInterval / 10;
                            mapping.activators.single.pause1 = valueInActivator.ToString();
                        }
                        else
                        {
                            mapping.activators.single.pause1 = byte.MaxValue.ToString();
                        }
                    }
                }
                else if (activator.turboFlagForCompiler
                    && activator.TurboDelay > 0 && activator.TurboDelay <= 60000)
                {
                    // The turbo delay is divided by ten with no byte cap. 60000 is written as
                    // "6000" and 35 as "3". A delay of 0 or above 60000 leaves pause1 unset.
                    uint valueInActivator = activator.TurboDelay / 10;
                    mapping.activators.single.pause1 = valueInActivator.ToString();
                }

                // No key delay is written for a plain virtual key with no macro items unless its
                // key is NoInheritance, nor for a non-empty hold-until-release sequence.
                if ((activator.MacroSequence.Count == 0 && activator.IsVirtualMappingPresent && activator.MappedKey != KeyScanCodeV2.NoInheritance)
                    || (activator.MacroSequence.Count > 0 && activator.MacroSequence.IsHoldUntilRelease))
                {
                    // do not save anything
                }
                else
                {
                    if (activator.MacroSequence.Count <= 0 || !activator.MacroSequence.IsHoldUntilRelease)
                    {
                        if (activator.MacroSequence.KeyDelay > 0 && activator.MacroSequence.KeyDelay <= 500)
                        {
                            // KeyDelay is kept only in the range 1 to 500 and written divided by
                            // ten, so 500 becomes "50" and 45 becomes "4".
                            int valueInActivator = activator.MacroSequence.KeyDelay / 10;
                            mapping.activators.single.delay = valueInActivator.ToString();
                        }
                    }
                }
            }

            // An activator-level rumble is written only when saveZeroRumble is set, IsRumble is
            // true and the duration is above zero.
            if (saveZeroRumble && activator.IsRumble && activator.RumbleDuration > 0)
            {
                uint duration = activator.RumbleDuration / 10;

                // At least one of the four speeds must be in the range 1 to 100. If none is, no
                // rumble element is created, even though the duration is positive.
                if ((0 < activator.RumbleLeftTriggerSpeed && activator.RumbleLeftTriggerSpeed <= 100)
                    || (0 < activator.RumbleRightTriggerSpeed && activator.RumbleRightTriggerSpeed <= 100)
                    || (0 < activator.RumbleLeftMotorSpeed && activator.RumbleLeftMotorSpeed <= 100)
                    || (0 < activator.RumbleRightMotorSpeed && activator.RumbleRightMotorSpeed <= 100))
                {

                    // This rumble takes the fixed order "0", and the counter is raised afterwards,
                    // so macro elements written later start at order 1.
                    reWASDConfigXML_2_1.activatorRumble activatorRumble = new reWASDConfigXML_2_1.activatorRumble()
                    {
                        order = "0",
                    };
                    // Duration is divided by ten and capped at 255, so 4000 becomes "255" and 800
                    // becomes "80".
                    activatorRumble.duration.value = duration > byte.MaxValue ? byte.MaxValue.ToString() : duration.ToString();

                    // Only the amplitudes in range are added, always in the order left trigger,
                    // right trigger, left motor, right motor. Each value is written unchanged as
                    // the percentage.
                    if (activator.RumbleLeftTriggerSpeed > 0 && activator.RumbleLeftTriggerSpeed <= 100)
                    {
                        reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                        {
                            name = reWASDConfigXML_2_1.rumbleAmplitudeName.trigger_left,
                            value = activator.RumbleLeftTriggerSpeed.ToString()
                        };
                        activatorRumble.amplitude.Add(rumbleAmplitude);
                    }
                    if (activator.RumbleRightTriggerSpeed > 0 && activator.RumbleRightTriggerSpeed <= 100)
                    {
                        reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                        {
                            name = reWASDConfigXML_2_1.rumbleAmplitudeName.trigger_right,
                            value = activator.RumbleRightTriggerSpeed.ToString()
                        };
                        activatorRumble.amplitude.Add(rumbleAmplitude);
                    }

                    if (activator.RumbleLeftMotorSpeed > 0 && activator.RumbleLeftMotorSpeed <= 100)
                    {
                        reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                        {
                            name = reWASDConfigXML_2_1.rumbleAmplitudeName.motor_left,
                            value = activator.RumbleLeftMotorSpeed.ToString()
                        };
                        activatorRumble.amplitude.Add(rumbleAmplitude);
                    }
                    if (activator.RumbleRightMotorSpeed > 0 && activator.RumbleRightMotorSpeed <= 100)
                    {
                        reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                        {
                            name = reWASDConfigXML_2_1.rumbleAmplitudeName.motor_right,
                            value = activator.RumbleRightMotorSpeed.ToString()
                        };
                        activatorRumble.amplitude.Add(rumbleAmplitude);
                    }
                    // Makes sure a single activator exists before the rumble is attached to it.
                    if (mapping.activators.single == null)
                    {
                        mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                    }
                    if (mapping.activators.single != null)
                    {
                        mapping.activators.single?.rumble.Add(activatorRumble);
                        order++;
                    }
                }
            }


            // The description goes on the single activator. An empty mode is then set to
            // "hold_until_release", so a description-only activator still has a mode.
            if (saveDescription && !string.IsNullOrEmpty(activator.Description))
            {
                if (mapping.activators.single == null)
                {
                    mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                }

                mapping.activators.single.description = activator.Description;
                if (string.IsNullOrEmpty(mapping.activators.single.mode))
                {
                    mapping.activators.single.mode = "hold_until_release";
                }
            }


            // Writes the item-by-item contents. Each element carries its order so the sequence can
            // be rebuilt in the same order.
            if (saveMacros)
            {

                // A virtual mapping with no macro items is written as one key in
                // hold-until-release form with a repeat count of 1. This overwrites any mode
                // chosen above.
                if ((activator.MacroSequence.Count == 0 && activator.IsVirtualMappingPresent))
                {
                    if (mapping.activators.single == null)
                    {
                        mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                    }
                    mapping.activators.single.mode = ConvertMacroSequenceType(ActivatorType.Single,
                            MacroSequenceType.HoldUntilRelease,
                            activator.turboFlagForCompiler,
                            activator.toggleFlagForCompiler,
                            1
                        );

                    // Turbo delay is written with the same divide-by-ten rule as above.
                    if (activator.turboFlagForCompiler && activator.TurboDelay > 0 && activator.TurboDelay <= 60000)
                    {
                        uint valueInActivator = activator.TurboDelay / 10;
                        mapping.activators.single.pause1 = valueInActivator.ToString();
                    }

                    // NoInheritance is not written as a key. It only sets disable_copying on the
                    // mapping.
                    if (activator.MappedKey == KeyScanCodeV2.NoInheritance)
                    {
                        mapping.disable_copying = true;
                    }
                    else
                    {
                        // If MappedKey is not a KeyScanCodeV2 instance, the cast yields null and
                        // no key is added.
                        KeyScanCodeV2 activatorKeyScanCode = activator.MappedKey as KeyScanCodeV2;
                        if (activatorKeyScanCode != null)
                        {
                            string valueInActivator = "";
                            // The name is looked up in the digital key table first, then the
                            // analog one. A code found in neither adds no key and leaves order
                            // unchanged.
                            bool found = GetDigitalMappingKeyString(activatorKeyScanCode, ref valueInActivator);
                            if (!found)
                            {
                                found = GetAnalogMappingKeyString(activatorKeyScanCode, ref valueInActivator);
                            }

                            if (found)
                            {
                                // A plain virtual key gets an order and a name but no action
                                // attribute.
                                reWASDConfigXML_2_1.activatorKey key = new reWASDConfigXML_2_1.activatorKey()
                                {
                                    order = order.ToString(),
                                    name = valueInActivator,
                                };

                                if (mapping.activators.single != null)
                                {
                                    mapping.activators.single.key.Add(key);
                                    order++;
                                }
                            }
                        }
                    }
                }

                // Walks the macro items in sequence. Each item is checked against every item kind
                // in turn, and only the branches matching its flags write an element.
                for (int i = 0; i < activator.MacroSequence.Count; i++)
                {
                    if (activator.MacroSequence[i].IsKeyBinding)
                    {
                        MacroKeyBinding keyBinding = (MacroKeyBinding)activator.MacroSequence[i];
                        // Invalid scan codes are dropped silently and take no order position.
                        if (KeyScanCodeV2.IsValid(keyBinding.KeyScanCode))
                        {
                            KeyScanCodeV2 keyScanCode = keyBinding.KeyScanCode;

                            // A NoInheritance step sets disable_copying and goes on to the next
                            // item. It adds no key and does not move the counter.
                            if (keyScanCode == KeyScanCodeV2.NoInheritance)
                            {
                                mapping.disable_copying = true;
                                continue;
                            }

                            string valueInActivator = "";
                            bool found = GetDigitalMappingKeyString(keyScanCode, ref valueInActivator);
                            if (!found)
                            {
                                found = GetAnalogMappingKeyString(keyScanCode, ref valueInActivator);
                            }

                            if (found)
                            {
                                if (mapping.activators.single == null)
                                {
                                    mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                                }
                                if (mapping.activators.single != null)
                                {
                                    reWASDConfigXML_2_1.activatorKey key = new reWASDConfigXML_2_1.activatorKey();
                                    // In a hold-until-release sequence only Down steps are
                                    // written, with no action attribute. Up and other step types
                                    // keep an empty order and are skipped by the check below.
                                    if (activator.MacroSequence.MacroSequenceType == MacroSequenceType.HoldUntilRelease)
                                    {
                                        if (keyBinding.MacroKeyType == MacroKeyType.Down)
                                        {
                                            key.order = order.ToString();
                                        }
                                    }
                                    else if (keyBinding.MacroKeyType == MacroKeyType.Down)
                                    {
                                        // Other sequence types keep the step's direction as down,
                                        // single_down or up. Any other MacroKeyType leaves the
                                        // order empty and is not written.
                                        key.action = reWASDConfigXML_2_1.activatorKeyAction.down;
                                        key.order = order.ToString();
                                    }
                                    else if (keyBinding.MacroKeyType == MacroKeyType.SingleDown)
                                    {
                                        key.action = reWASDConfigXML_2_1.activatorKeyAction.single_down;
                                        key.order = order.ToString();
                                    }
                                    else if (keyBinding.MacroKeyType == MacroKeyType.Up)
                                    {
                                        key.action = reWASDConfigXML_2_1.activatorKeyAction.up;
                                        key.order = order.ToString();
                                    }

                                    // The order is set only when a key type was accepted, so it
                                    // doubles as the "write this key" flag.
                                    if (!string.IsNullOrEmpty(key.order))
                                    {
                                        key.name = valueInActivator;
                                        mapping.activators.single.key.Add(key);
                                        order++;
                                    }
                                }
                            }

                        }
                    }

                    if (activator.MacroSequence[i].IsPause)
                    {
                        if (mapping.activators.single == null)
                        {
                            mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                        }
                        if (mapping.activators.single != null)
                        {
                            MacroPause pause = (MacroPause)activator.MacroSequence[i];

                            reWASDConfigXML_2_1.activatorPause activatorPause = new reWASDConfigXML_2_1.activatorPause();

                            // Pauses of zero duration are dropped. Others are divided by ten, with
                            // no cap here.
                            if (pause.Duration > 0)
                            {
                                uint value = pause.Duration / 10;
                                activatorPause.value = value.ToString();
                                activatorPause.order = order.ToString();

                                // Back-to-back pauses are merged into the element just written.
                                // The element is looked up by order-1 and the new value is added
                                // to it. For example 100 then 250 gives one element with value
                                // 10+25 = "35", and the counter is not raised for the second
                                // pause.
                                if (i > 0 && activator.MacroSequence[i - 1].IsPause
                                    && ((MacroPause)activator.MacroSequence[i - 1]).Duration > 0)
                                {
                                    reWASDConfigXML_2_1.activatorPause valueInActivator = GetPauseInActivator(order - 1,
                                            mapping.activators.single.pause);
                                    uint durationValue = Convert.ToUInt32(valueInActivator.value);
                                    durationValue += value;
                                    valueInActivator.value = durationValue.ToString();
                                }
                                else
                                {
                                    mapping.activators.single.pause.Add(activatorPause);
                                    order++;
                                }
                            }
                        }
                    }

                    // For a sequence type other than Onetime or HoldUntilRelease, the first break
                    // ends the whole loop, so no item after it is written.
                    if (activator.MacroSequence[i].IsBreak)
                    {
                        if (activator.MacroSequence.MacroSequenceType != MacroSequenceType.Onetime
                            && activator.MacroSequence.MacroSequenceType != MacroSequenceType.HoldUntilRelease)
                            break;

                        if (mapping.activators.single == null)
                        {
                            mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                        }
                        if (mapping.activators.single != null)
                        {
                            // In onetime and hold-until-release sequences the break is kept as an
                            // ordered element.
                            reWASDConfigXML_2_1.activatorBreak activatorBreak = new reWASDConfigXML_2_1.activatorBreak()
                            {
                                order = order.ToString()
                            };
                            mapping.activators.single.@break.Add(activatorBreak);
                            order++;
                        }
                    }

                    // A rumble item at index 0 is skipped when the activator itself is flagged as
                    // rumble. That is the case where the block above may already have written a
                    // rumble at order 0. Rumble items at later indices are always considered.
                    if ((i == 0 && !activator.IsRumble && activator.MacroSequence[0].IsRumble)
                        || (i > 0 && activator.MacroSequence[i].IsRumble))
                    {
                        if (mapping.activators.single == null)
                        {
                            mapping.activators.single = new reWASDConfigXML_2_1.activatorSingle();
                        }
                        if (mapping.activators.single != null)
                        {
                            MacroRumble macroRumble = (MacroRumble)activator.MacroSequence[i];
                            reWASDConfigXML_2_1.activatorRumble activatorRumble = new reWASDConfigXML_2_1.activatorRumble();

                            // Rumble items with zero duration are dropped. Others use the same
                            // divide-by-ten and 255 cap as the activator-level rumble, so 3000
                            // becomes "255".
                            if (macroRumble.Duration > 0)
                            {
                                uint duration = macroRumble.Duration / 10;
                                if (duration > byte.MaxValue)
                                    duration = byte.MaxValue;

                                if (macroRumble.TriggerLeft > 0 && macroRumble.TriggerLeft <= 100)
                                {
                                    reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                                    {
                                        name = reWASDConfigXML_2_1.rumbleAmplitudeName.trigger_left,
                                        value = macroRumble.TriggerLeft.ToString()
                                    };
                                    activatorRumble.amplitude.Add(rumbleAmplitude);
                                }
                                if (macroRumble.TriggerRight > 0 && macroRumble.TriggerRight <= 100)
                                {
                                    reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                                    {
                                        name = reWASDConfigXML_2_1.rumbleAmplitudeName.trigger_right,
                                        value = macroRumble.TriggerRight.ToString()
                                    };
                                    activatorRumble.amplitude.Add(rumbleAmplitude);
                                }

                                if (macroRumble.MotorLeft > 0 && macroRumble.MotorLeft <= 100)
                                {
                                    reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                                    {
                                        name = reWASDConfigXML_2_1.rumbleAmplitudeName.motor_left,
                                        value = macroRumble.MotorLeft.ToString()
                                    };
                                    activatorRumble.amplitude.Add(rumbleAmplitude);
                                }

                                if (macroRumble.MotorRight > 0 && macroRumble.MotorRight <= 100)
                                {
                                    reWASDConfigXML_2_1.rumbleAmplitude rumbleAmplitude = new reWASDConfigXML_2_1.rumbleAmplitude()
                                    {
                                        name = reWASDConfigXML_2_1.rumbleAmplitudeName.motor_right,
                                        value = macroRumble.MotorRight.ToString()
                                    };
                                    activatorRumble.amplitude.Add(rumbleAmplitude);
                                }

                                // The element is added with its duration even when no amplitude
                                // was in range.
                                activatorRumble.duration.value = duration.ToString();
                                activatorRumble.order = order.ToString();
                                mapping.activators.single.rumble.Add(activatorRumble);
                                order++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills one trigger entry. Activator data is written only when an activator has a
        /// description or a virtual mapping, and the hardware part follows independently of that.
        /// </summary>
        private void WriteMappedTrigger(reWASDConfigXML_2_1.trigger currTrigger, 
            XBBinding binding, bool saveHardware) {
            if (binding.IsAnyActivatorDescriptionPresent ||
                    binding.IsAnyActivatorVirtualMappingPresent)
            {
                // The button id is the numeric value of the GamepadButton enum, written as an
                // unsigned short.
                currTrigger.button.id = ((ushort)binding.GamepadButton).ToString();
                string description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                // An empty description string is treated as having no description, so the
                // attribute is left unset.
                if (description != "")
                    currTrigger.button.description = description;
                // The flag arguments passed here are fixed for triggers. The activators are
                // written by a separate call right after.
                WriteMappedButton(currTrigger.button, binding, false, true, true, true);
                WriteMappedButtonActivators(currTrigger.button, binding);
            }


            //hardware unmap check
            if (object.Equals(binding.RemapedTo, GamepadButtonDescription.Unmapped))
            {
                // object.Equals with RemapedTo also copes with a null RemapedTo, which simply does
                // not match Unmapped. An unmapped trigger gets hardware id "unmap" and its own id
                // and description, even when no activator data was written above.
                currTrigger.button.mapping.hardware.id = "unmap";
                currTrigger.button.id = ((ushort)binding.GamepadButton).ToString();
                string description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                if (description != "")
                    currTrigger.button.description = description;
            }
            else  // hardware remap
            {
                // A hardware remap needs a non-null target, IsRemaped set and saveHardware set.
                // Otherwise nothing about hardware is written.
                if (binding.RemapedTo != null && binding.IsRemaped)
                {
                    if (saveHardware)
                    {
                        // The hardware id is the target button's numeric value, and the trigger's
                        // own id and description are set alongside it.
                        currTrigger.button.mapping.hardware.id = ((ushort)binding.RemapedTo.Button).ToString();
                        string description = XBUtils.GetGamepadButtonDescription(binding.RemapedTo.Button);
                        if (description != "")
                            currTrigger.button.mapping.hardware.description = description;

                        currTrigger.button.id = ((ushort)binding.GamepadButton).ToString();
                        description = XBUtils.GetGamepadButtonDescription(binding.GamepadButton);
                        if (description != "")
                            currTrigger.button.description = description;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a zone's single activator. The description is stored on the mapping itself, and
        /// WriteMappedZoneSingleActivator stores it again on activators.single.
        /// </summary>
        private void WriteMappedZone(reWASDConfigXML_2_1.zone currZone,
            XBBinding binding)
        {

            if (binding.SingleActivator == null)
                return;

            if (binding.SingleActivator.IsDescriptionPresent)
            {
                currZone.mapping.description = binding.SingleActivator.Description;
            }
            if (binding.SingleActivator.IsDescriptionPresent || binding.SingleActivator.IsVirtualMappingPresent)
            {
                // NoInheritance only sets disable_copying. No activator element, description on
                // single or macro is written in that case.
                if (binding.SingleActivator.MappedKey == KeyScanCodeV2.NoInheritance)
                {
                    currZone.mapping.disable_copying = true;
                }
                else
                {
                    // All save flags keep their default of true here, so rumble, description and
                    // macros are all written.
                    WriteMappedZoneSingleActivator(currZone.mapping, binding);
                }
            }
        }

        /// <summary>
        /// Same steps as WriteMappedZone, applied to a direction's mapping: description on the
        /// mapping, then either disable_copying for NoInheritance or the full single-activator
        /// write.
        /// </summary>
        private void WriteMappedDirection(reWASDConfigXML_2_1.direction currDirection,
            XBBinding binding) {

            if (binding.SingleActivator == null)
                return;

            if (binding.SingleActivator.IsDescriptionPresent)
            {
                currDirection.mapping.description = binding.SingleActivator.Description;
            }
            if (binding.SingleActivator.IsDescriptionPresent || binding.SingleActivator.IsVirtualMappingPresent)
            {
                if (binding.SingleActivator.MappedKey == KeyScanCodeV2.NoInheritance)
                {
                    currDirection.mapping.disable_copying = true;
                }
                else
                {
                    WriteMappedZoneSingleActivator(currDirection.mapping, binding);
                }
            }
        }
    }
}
