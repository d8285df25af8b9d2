/*
 * Reads one single-press mapping from a JSON config and returns the results through ref
 * parameters. The activator's mode, times, pause and delay become a macro sequence type, and the
 * turbo and toggle flags are set along the way. A sequence is then built for the current button,
 * and the mapping's content is read into it.
 */
using System.Linq;
using System.Windows;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        private void ReadSingleActivator(
            ref reWASDConfigJSON_3_0.RewasdJson rewasdJson,
            reWASDConfigJSON_3_0.Mapping single,
            GamepadButton currButton,
            ref MacroBinding.MacroSequence macroSequence,
            ref BaseRewasdMapping mappedKey,
            ref reWASDConfigJSON_3_0.JumpToLayer jumpToLayer,
            ref bool isTurbo, ref bool isToggle, ref string mappingDescription)
        {
            // A null mapping leaves every ref output as the caller passed it, including
            // macroSequence.
            if (single == null)
            {
                return;
            }

            // These defaults go by ref to the converter, which may overwrite them.
            var times = 1;
            var delay = 0;
            var pause = 0;

            // An empty or null description keeps the caller's existing text.
            if (!string.IsNullOrEmpty(single.Description))
            {
                mappingDescription = single.Description;
            }

            // The null-conditional chain passes null whenever the condition, mask, activator or
            // params level is missing.
            var macroSequenceType = ConvertToMacroSequenceType(
                single.Condition?.Mask?.Activator?.Mode,
                single.Condition?.Mask?.Activator?.Params?.times,
                single.Condition?.Mask?.Activator?.Params?.pause,
                single.Condition?.Mask?.Activator?.Params?.delay,
                ref isTurbo, ref isToggle, ref times, ref delay, ref pause
                );

            // The sequence must be created before the content reader runs, because that reader
            // receives it to fill.
            macroSequence = new MacroBinding.MacroSequence(currButton, macroSequenceType, ActivatorType.Single);
            ReadSingleActivatorContent(ref rewasdJson, single, macroSequence, ref mappedKey, ref jumpToLayer, ref isTurbo, ref isToggle, ref mappingDescription);
        }
    }
}
