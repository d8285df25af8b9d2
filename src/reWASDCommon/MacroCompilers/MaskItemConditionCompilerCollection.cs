/*
 * Wraps a mask condition collection and, on request, copies its relevant conditions into new
 * MaskItemConditionCompiler objects that carry five copied properties. The result is returned as a
 * separate list and is not added to this collection.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils.Clases;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        private class MaskItemConditionCompilerCollection : SortableObservableCollection<MaskItemConditionCompiler>
        {
            private readonly MaskItemConditionCollection _maskItemConditionCollection;

            /// <summary>
            /// The reference is stored without a check, so a null argument fails only when
            /// GetRelevantItemsCollection is first called.
            /// </summary>
            public MaskItemConditionCompilerCollection(MaskItemConditionCollection maskItemConditionCollection)
            {
                _maskItemConditionCollection = maskItemConditionCollection;
            }

            public IEnumerable<MaskItemConditionCompiler> GetRelevantItemsCollection()
            {
                // Each call builds fresh instances, so edits to the returned items do not reach
                // the source conditions, and the final ToList fixes the result when the call is
                // made.
                return _maskItemConditionCollection
                    .GetRelevantItemsCollection()
                    .ToList()
                    .Select(maskItemCondition =>
                        new MaskItemConditionCompiler
                        {
                            ControllerFamily = maskItemCondition.ControllerFamily,
                            ControllerFamilyIndex = maskItemCondition.ControllerFamilyIndex,
                            IsTiltMode = maskItemCondition.IsTiltMode,
                            GamepadButton = maskItemCondition.GamepadButton,
                            KeyScanCode = maskItemCondition.KeyScanCode
                        }).ToList();
            }
        }
    }
}
