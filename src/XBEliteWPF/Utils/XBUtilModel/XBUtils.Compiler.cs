using System.Collections.Generic;
using System.Linq;
using reWASDCommon.MacroCompilers;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// The helper that rests on the profile compiler's types: the device check of mask
    /// conditions.
    /// </summary>
    public static partial class XBUtils
    {
        /// <summary>
        /// The conditions can be compiled when each one was matched to a connected device: the
        /// device lists hold one type and one device bit mask per condition, and none is unknown
        /// or empty.
        /// </summary>
        public static bool IsMaskItemConditionsValid(this List<MacroCompiler.MaskItemConditionCompiler> maskItemConditions, List<ControllerTypeEnum> controllerTypes, List<int> controllerBitmasks)
        {
            if (maskItemConditions == null || controllerTypes == null || controllerBitmasks == null || maskItemConditions.Count == 0)
            {
                return false;
            }

            if (controllerTypes.Count != maskItemConditions.Count || controllerBitmasks.Count != maskItemConditions.Count)
            {
                return false;
            }

            return !controllerTypes.Any(controllerType => controllerType == ControllerTypeEnum.Unknown) && !controllerBitmasks.Any(bitmask => bitmask == 0);
        }

    }
}
