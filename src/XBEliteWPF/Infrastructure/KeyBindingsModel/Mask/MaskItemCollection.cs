using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.JsonConverters;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// The button combinations of one layer of a config; ShiftModificatorNum numbers the layer, 0
    /// for the main layer and n for the n-th shift layer. Saved through
    /// MaskItemCollectionConverter.
    /// </summary>
    [JsonConverter(typeof(MaskItemCollectionConverter))]
    public class MaskItemCollection : List<MaskItem>, IDisposable
    {
        public ConfigData ConfigData { get; set; }

        public int ShiftModificatorNum { get; set; }

        public MaskItemCollection()
        {
        }

        public MaskItemCollection(ConfigData configData, int shiftModificatorNum)
        {
            ConfigData = configData;
            ShiftModificatorNum = shiftModificatorNum;
        }

        /// <summary>
        /// The layer's binding collection in the config's first sub-config; the combination
        /// bindings belong to it. Null while the config has no sub-config or no such layer yet.
        /// </summary>
        internal BaseXBBindingCollection LayerBindingCollection => ConfigData?.FirstOrDefault()?.MainXBBindingCollection?.GetCollectionByLayer(ShiftModificatorNum);

        /// <summary>
        /// Marks each combination whose inputs an earlier one of the layer already has; only the
        /// first of equal combinations stays valid.
        /// </summary>
        public void ValidateIsDuplicateToAnotherForChildren()
        {
            ForEach(item => item.MaskConditions.RecalculateBitMask());
            for (int i = 0; i < Count; i++)
            {
                MaskItemBitMaskWrapper bitMask = this[i].MaskConditions.MaskItemBitMaskWrapper;
                this[i].IsDuplicateToAnother = this.Take(i).Any(item => item.MaskConditions.MaskItemBitMaskWrapper.Equals(bitMask));
            }
        }

        /// <summary>
        /// The gamepad buttons the combinations of the layer hold, each once; with a
        /// controllerFamilyIndex only those of that gamepad.
        /// </summary>
        public List<GamepadButton> GetAllUniqueGamepadButtons(int controllerFamilyIndex = -1)
        {
            return this.SelectMany(item => item.MaskConditions.GetRelevantItemsCollection())
                .Where(condition => condition.ControllerFamily == ControllerFamily.Gamepad &&
                                    (controllerFamilyIndex < 0 || condition.ControllerFamilyIndex == controllerFamilyIndex))
                .Select(condition => condition.GamepadButton)
                .Distinct()
                .ToList();
        }

        public void Dispose()
        {
            Clear();
            ConfigData = null;
        }
    }
}
