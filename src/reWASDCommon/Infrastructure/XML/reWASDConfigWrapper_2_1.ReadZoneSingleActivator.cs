/*
 * Turns the single-press activator of one zone or direction mapping into the Single entry of the
 * given button's bindings. ReadSingleActivator fills the sequence, key index, turbo and toggle
 * flags and description through ref parameters. A binding is stored only when a key or a valid
 * sequence results, and the description is applied afterwards.
 */
using System;
using System.Linq;
using reWASDCommon.Enums;
using reWASDConfigXML_2_1;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF;

namespace reWASDCommon.Infrastructure.XML
{
    public partial class reWASDconfigWrapper_2_1
    {
        #region GamepadButton methods

        private void ReadZoneSingleActivator(ref BaseXBBindingCollection bindings, zoneAndDirectionMapping mapping,
            GamepadButton button,
            GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription,
            string mappingDescription)
        {
            // Zero means no key was read, and the checks below use it that way.
            byte keyScanCode = 0;
            MacroBinding.MacroSequence Seq = null;

            bool turboFlag = false;
            bool toggleFlag = false;

            // If the mapping has no activators, null is passed and the locals keep their defaults
            // unless ReadSingleActivator changes them.
            ReadSingleActivator(mapping.activators?.single, button, ref Seq, ref keyScanCode, ref turboFlag, ref toggleFlag, ref mappingDescription);

            // Keys are fixed before the validity check, so the check sees the fixed sequence.
            if (Seq != null)
                Seq.FixMacroSequenceKeys();

            // Example: scan code 0 with a null or invalid sequence stores no binding, but the
            // description step below still runs.
            if (keyScanCode != 0 || ((Seq != null) && (Seq.IsMacroSequenceValid(false))))
            {
                bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single] = new ActivatorXBBinding(
                    curButtonDescription.Button, ActivatorType.Single, Seq, KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCode),
                    mappingDescription);

                // heuristics for the new keyboard emulation feature
                if ((keyScanCode != 0) && (Seq != null))
                    if (Seq.Count == 0)
                        bindings[button].ActivatorXBBindingDictionary[ActivatorType.Single].MacroSequence.MacroSequenceType = MacroSequenceType.HoldUntilRelease;

                // The local setters and the compiler fields get the same flag values.
                bindings[button].SingleActivator.SetIsTurboLocal(turboFlag);
                bindings[button].SingleActivator.SetIsToggleLocal(toggleFlag);

                bindings[button].SingleActivator.turboFlagForCompiler = turboFlag;
                bindings[button].SingleActivator.toggleFlagForCompiler = toggleFlag;
                if ((turboFlag) || (toggleFlag))
                {
                    // The turbo delay is copied only when a sequence exists.
                    if ((turboFlag) && (Seq != null))
                    {
                        bindings[button].SingleActivator.TurboDelay = (uint)(Seq.TurboDelay);
                    }

                    // With turbo or toggle on, the sequence is limited to one repeat with zero
                    // interval.
                    bindings[button].SingleActivator.MacroSequence.RepeatCount = 1;
                    bindings[button].SingleActivator.MacroSequence.RepeatInterval = 0;
                }
            }

            // DC-5094
            // always set description if exists
            if (!string.IsNullOrEmpty(mappingDescription))
            {
                // This also runs when no binding was created above, so it targets whatever Single
                // entry the button already holds.
                bindings[button]
                    .ActivatorXBBindingDictionary[ActivatorType.Single].Description = mappingDescription;
            }
        }
        
        #endregion
    }
}
