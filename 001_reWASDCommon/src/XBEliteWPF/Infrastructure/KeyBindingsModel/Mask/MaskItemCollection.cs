using System;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.JsonConverters;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// The button combinations of one layer of a config: the main layer when ShiftModificatorNum
    /// is null, else that shift layer. Saved through MaskItemCollectionConverter.
    /// </summary>
    [JsonConverter(typeof(MaskItemCollectionConverter))]
    public class MaskItemCollection : List<MaskItem>, IDisposable
    {
        public ConfigData ConfigData { get; set; }

        public ShiftModificatorNum? ShiftModificatorNum { get; set; }

        public MaskItemCollection()
        {
        }

        public MaskItemCollection(ConfigData configData, ShiftModificatorNum? shiftModificatorNum = null)
        {
            ConfigData = configData;
            ShiftModificatorNum = shiftModificatorNum;
        }

        /// <summary>
        /// For a layer given by number: 0 is the main layer, 1 the first shift layer.
        /// </summary>
        public MaskItemCollection(ConfigData configData, int layerIndex)
            : this(configData, layerIndex == 0 ? (ShiftModificatorNum?)null : (ShiftModificatorNum)(layerIndex - 1))
        {
        }

        /// <summary>
        /// The binding collection of the layer in the config's first sub-config; the combination
        /// bindings belong to it. Null while the config has no sub-config or layer yet.
        /// </summary>
        internal BaseXBBindingCollection LayerBindingCollection
        {
            get
            {
                MainXBBindingCollection mainCollection = ConfigData?.FirstOrDefault()?.MainXBBindingCollection;
                if (mainCollection == null || ShiftModificatorNum == null)
                {
                    return mainCollection;
                }

                int shiftIndex = (int)ShiftModificatorNum.Value;
                return shiftIndex < mainCollection.ShiftXBBindingCollections.Count ? mainCollection.ShiftXBBindingCollections[shiftIndex] : null;
            }
        }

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

        public void Dispose()
        {
            Clear();
            ConfigData = null;
        }
    }
}
