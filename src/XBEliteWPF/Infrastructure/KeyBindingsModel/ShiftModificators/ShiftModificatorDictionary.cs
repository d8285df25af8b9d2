/*
 * Maps modificator numbers to modificators and adds a single-argument lookup that returns null for
 * a missing key instead of throwing.
 */
using System.Collections.Generic;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators
{
    public class ShiftModificatorDictionary: Dictionary<ShiftModificatorNum, ShiftModificator>
    {
        /// <summary>
        /// This overloads the dictionary's out-parameter TryGetValue, and a caller must null-check
        /// the result.
        /// </summary>
        public ShiftModificator TryGetValue(ShiftModificatorNum key)
        {
            if (!this.ContainsKey(key))
            {
                return null;
            }
            return this[key];
        }
    }
}
