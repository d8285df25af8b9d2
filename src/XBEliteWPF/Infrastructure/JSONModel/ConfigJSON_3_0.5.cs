/*
 * Reads the single-press activator of a mapping loaded from JSON into the key-binding model. The
 * activator's mode and its times, pause and delay parameters become a macro sequence type, a
 * single-activator sequence is built for the current button, and the mapping's content is then
 * read against it, with results returned through ref parameters.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using XBEliteWPF.Infrastructure.JSONModel.Mapper;
using XBEliteWPF.Localization;
using static reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.UserControlBuilder;
using XBEliteWPF.Infrastructure.reWASDConfigJSON_3_0;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Device;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {

        #region Single
        private void ReadSingleActivator(
            ref RewasdJson rewasdJson,
            Mapping single,
            GamepadButton currButton,
            ref MacroBinding.MacroSequence macroSequence,
            ref BaseRewasdMapping mappedKey,
            ref bool isTurbo,
            ref bool isToggle,
            ref string mappingDescription
        )
        {
            // A null mapping leaves every ref argument as the caller passed it.
            if (single == null)
                return;

            // Defaults of one activation with zero period and delay, which the conversion receives
            // by reference.
            var currActivation = 1;
            var currPeriod = 0;
            var currDelay = 0;

            // A null or empty description keeps the caller's existing one.
            if (!string.IsNullOrEmpty(single.Description))
            {
                mappingDescription = single.Description;
            }

            // A missing condition, mask, activator or parameter block reaches the conversion as
            // null instead of throwing.
            var sequenceType = ConvertToMacroSequenceType(
                single.Condition?.Mask?.Activator?.Mode,
                single.Condition?.Mask?.Activator?.Params?.times,
                single.Condition?.Mask?.Activator?.Params?.pause,
                single.Condition?.Mask?.Activator?.Params?.delay,
                ref isTurbo,
                ref isToggle,
                ref currActivation,
                ref currPeriod,
                ref currDelay
            );

            macroSequence = new KeyBindingsModel.MacroBinding.MacroSequence(
                currButton,
                sequenceType,
                ActivatorType.Single
            );

            // Receives the sequence just created, so it must come after it.
            ReadSingleActivatorContent(
                ref rewasdJson,
                single,
                macroSequence,
                ref mappedKey,
                ref isTurbo,
                ref isToggle,
                ref mappingDescription
            );
        }
        #endregion
    }
}
