/*
 * Gives ConfigJSON_3_0 two observable dictionaries keyed by UInt32: one holds single mask
 * conditions, the other holds collections of them.
 */
namespace XBEliteWPF.Infrastructure.JSONModel
{
    using JalraLia.NET.Common.Utils;
    using System;
    using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

    public partial class ConfigJSON_3_0
    {
        private ObservableDictionary<UInt32, MaskItemCondition> _maskItemConditionDictionary;
        private ObservableDictionary<UInt32, MaskItemConditionCollection> _maskItemConditionCollectionDictionary;
    }
}
