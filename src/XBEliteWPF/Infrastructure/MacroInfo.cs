/*
 * Describes macro limits: per-kind maximum lengths for three fixed macro types, plus activator
 * length caps and shift-jump counts, and reports whether any macro length is set.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace XBEliteWPF.Infrastructure
{
    public class MacroInfo
    {
        private Collection<MacroTypeInfo> _macroTypes;

        public MacroInfo()
        {
            // The list always starts with the KM, Xbox360 and Mixed entries in that order, all
            // lengths zero until set.
            _macroTypes = new Collection<MacroTypeInfo>
            {
                new MacroTypeInfo("KM"),
                new MacroTypeInfo("Xbox360"),
                new MacroTypeInfo("Mixed")
            };
        }

        public Collection<MacroTypeInfo> MacroTypes { get { return _macroTypes; } }

        public int LongMacroAmount { get; set; }
        public int LongActivatorMaxLength { get; set; }
        public int DoubleActivatorMaxLength { get; set; }
        public int TripleActivatorMaxLength { get; set; }
        public int StartActivatorMaxLength { get; set; }
        public int ReleaseActivatorMaxLength { get; set; }

        public int JumpToShiftToggle { get; set; }
        public int JumpToShiftHold { get; set; }
        public int JumpToShiftCustom { get; set; }

        /// <summary>
        /// True when any type has a hold, repeat, toggle or turbo length of at least 1, or a
        /// one-time length above 1; a lone MaxOnetimeLength of 1 gives false, 2 gives true.
        /// </summary>
        public bool IsMacroPresent
        {
            get
            {
                return MacroTypes.Any(x => x.MaxHoldUntilReleaseLength >= 1 || x.MaxRepeatLength >= 1 || x.MaxToggleLength >= 1 || x.MaxTurboLength >= 1 || x.MaxOnetimeLength > 1);

            }
        }

        #region Inner Classes

        public class MacroTypeInfo
        {
            public MacroTypeInfo(string typeName)
            {
                Name = typeName;
            }

            public string Name { get; set; }

            public int MaxHoldUntilReleaseLength { get; set; }

            public int MaxOnetimeLength { get; set; }

            public int MaxToggleLength { get; set; }

            public int MaxTurboLength { get; set; }

            public int MaxRepeatLength { get; set; }
        }

        #endregion
    }
}
