/*
 * Describes one numbered shift modificator: its number, a description and a toggle flag.
 * Serialization is opt-in, so only the members marked with JsonProperty are written to JSON. Reset
 * clears the toggle after the base class resets the buttons, and Clone makes a shallow copy.
 */
using System;
using Newtonsoft.Json;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ShiftModificator : AssociatedControllerButton, ICloneable
    {

        #region JSON
        [JsonProperty("ShiftModificatorNum")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ShiftModificatorNum ShiftModificatorNum { get; set; }

        /// <summary>
        /// This has no JsonProperty attribute, so under opt-in serialization it is never written to
        /// JSON or read back from it.
        /// </summary>
        public ShiftModificatorDictionary HostCollection { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("IsToggle")]
        public bool IsToggle { get; set; }
        #endregion


        public ShiftModificator(ShiftModificatorDictionary hostCollection, ShiftModificatorNum shiftModificatorNum)
        {
            HostCollection = hostCollection;
            ShiftModificatorNum = shiftModificatorNum;
        }

        public void Reset()
        {
            SetDefaultButtons(false);
            IsToggle = false;
        }

        public object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares the same HostCollection instance and
            // any reference-typed fields of the base class with the original.
            return this.MemberwiseClone();
        }
    }
}
