/*
 * Gives ConfigJSON_3_0 an observable dictionary that maps uint keys to MaskItemCondition values.
 */
using JalraLia.NET.Common.Utils;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace XBEliteWPF.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        private ObservableDictionary<uint, MaskItemCondition> _maskItemConditionDictionary;
    }
}
