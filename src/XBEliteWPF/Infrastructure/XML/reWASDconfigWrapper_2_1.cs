/*
 * Reads the single-press activator of one zone-and-direction mapping from a version 2.1 config
 * into the binding for one gamepad button. ReadSingleActivator fills the key code, macro sequence,
 * turbo and toggle flags and description through ref parameters. A Single activator binding is
 * stored only when a key or a valid macro was found, and then gets its turbo, toggle and repeat
 * settings. The description is applied last, to whatever Single entry the button holds.
 */
using JalraLia.NET.Common;
using reWASDCommon.Infrastructure;
using System;
using System.Linq;
using System.Windows;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Infrastructure.reWASDMapping.MouseScrollCodes;

namespace XBEliteWPF.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {

        void ReadZoneSingleActivator(ref BaseXBBindingCollection bindings, reWASDConfigXML_2_1.zoneAndDirectionMapping mapping,
            reWASDCommon.Infrastructure.Enums.GamepadButton button, GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription, string mappingDescription)
        {
            // Zero stands for "no key", as the check below treats it.
            byte keycode = 0;
            MacroBinding.MacroSequence keyMacroSequence = null;
            bool turbo = false;
            bool toggle = false;

            // With no activators element, null is passed as the single activator.
            ReadSingleActivator(mapping.activators?.single, button, ref keyMacroSequence, ref keycode, ref turbo, ref toggle, ref mappingDescription);

            keyMacroSequence?.FixMacroSequenceKeys();
            // Example: a key code of 0 with a null macro builds nothing and skips to the
            // description step.
            if (keycode != 0 || (keyMacroSequence != null && keyMacroSequence.IsMacroSequenceValid(false)))
            {
                var xboxButtonActivatorXbBinding = bindings[button];
                var singleActivatorXbBinding = new ActivatorXB.ActivatorXBBinding(
                    curButtonDescription.Button,
                    reWASDCommon.Enums.ActivatorType.Single,
                    keyMacroSequence,
                    KeyScanCodeV2.GetKeyScanCodeByIndex(keycode),
                    mappingDescription);
                xboxButtonActivatorXbBinding.ActivatorXBBindingDictionary[reWASDCommon.Enums.ActivatorType.Single] = singleActivatorXbBinding;
                // Only a key with an empty, non-null macro sequence is set to HoldUntilRelease; a
                // null or non-empty sequence keeps its type.
                if (keycode != 0 && keyMacroSequence?.Count == 0)
                    xboxButtonActivatorXbBinding.ActivatorXBBindingDictionary[reWASDCommon.Enums.ActivatorType.Single].MacroSequence.MacroSequenceType =
                        reWASDCommon.Infrastructure.Enums.MacroSequenceType.HoldUntilRelease;
                xboxButtonActivatorXbBinding.SingleActivator.SetIsTurboLocal(turbo);
                xboxButtonActivatorXbBinding.SingleActivator.SetIsToggleLocal(toggle);
                // The compiler flags are set to the same values as the local flags.
                xboxButtonActivatorXbBinding.SingleActivator.turboFlagForCompiler = turbo;
                xboxButtonActivatorXbBinding.SingleActivator.toggleFlagForCompiler = toggle;
                if (turbo || toggle)
                {
                    if (turbo && keyMacroSequence != null)
                        xboxButtonActivatorXbBinding.SingleActivator.TurboDelay = (uint)keyMacroSequence.TurboDelay;

                    // With turbo or toggle, the macro runs once with no repeat interval.
                    xboxButtonActivatorXbBinding.SingleActivator.MacroSequence.RepeatCount = 1;
                    xboxButtonActivatorXbBinding.SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            if (!string.IsNullOrEmpty(mappingDescription))
            {
                bindings[button].ActivatorXBBindingDictionary[reWASDCommon.Enums.ActivatorType.Single].Description = mappingDescription;
            }
        }
    }
}
