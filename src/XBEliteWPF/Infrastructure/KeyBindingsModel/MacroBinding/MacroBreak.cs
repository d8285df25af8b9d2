/*
 * Data-free macro item reporting MacroItemType.Break; Clone returns a fresh instance because there
 * is no state to copy.
 */
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    public class MacroBreak : BaseMacro
    {
        public override MacroItemType MacroItemType { get { return MacroItemType.Break; } }
        public MacroBreak()
        {
        }

        public override BaseMacro Clone()
        {
            return new MacroBreak();
        }
    }
}
