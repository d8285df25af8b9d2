/*
 * Converts a MacroSequence to and from a JSON object. WriteJson writes the macro items under
 * MacroSequenceCollection only when there is at least one, plus flags, the controller button, enum
 * names and six integer timing values. ReadJson builds the sequence through its constructor from
 * button, sequence type and activator type, then adds any items and sets the timings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;

namespace reWASDCommon.JsonConverters
{
    internal class MacroSequenceConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(MacroSequence);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            MacroSequence macroSequence = (MacroSequence)value;

            JObject res = new JObject();

            // An empty sequence omits the key entirely. ReadJson handles that through the
            // null-conditional read and the null check, giving an empty sequence.
            if (macroSequence.Count > 0)
            {
                res.Add("MacroSequenceCollection", JArray.FromObject(macroSequence.ToArray(), serializer));
            }

            res.Add("IsParentBindingTurbo", macroSequence.IsParentBindingTurbo);
            res.Add("IsParentBindingToggle", macroSequence.IsParentBindingToggle);

            // Uses Json.NET's default serializer, not the passed one, the same way
            // ConfigDataConverter handles its nested settings.
            res.Add("ControllerButton", JObject.FromObject(macroSequence.ControllerButton));
            // Enums are stored by name. ReadJson turns them back with ToObject on the same enum
            // types.
            res.Add("ActivatorType", macroSequence.ActivatorType.ToString());

            res.Add("MacroSequenceType", macroSequence.MacroSequenceType.ToString());

            res.Add("RepeatCount", macroSequence.RepeatCount);
            res.Add("RepeatInterval", macroSequence.RepeatInterval);
            res.Add("TurboDelay", macroSequence.TurboDelay);
            res.Add("KeyDelay", macroSequence.KeyDelay);
            res.Add("MacroCleanThreshold", macroSequence.MacroCleanThreshold);
            res.Add("MacroPauseBetweenItems", macroSequence.MacroPauseBetweenItems);

            res.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            JObject jObject = JObject.Load(reader);
            // Resolves to null when the key is absent; the null check below handles it.
            var macroSequenceCollection = jObject["MacroSequenceCollection"]?.ToObject<System.Collections.Generic.List<BaseMacro>>();

            // The button and both enum values are required here. A missing key makes the indexer
            // return null and the ToObject call throw.
            MacroSequence macroSequence = new MacroSequence(jObject["ControllerButton"].ToObject<AssociatedControllerButton>(),
                jObject["MacroSequenceType"].ToObject<reWASDCommon.Infrastructure.Enums.MacroSequenceType>(), jObject["ActivatorType"].ToObject<reWASDCommon.Enums.ActivatorType>());

            if(macroSequenceCollection != null)
            {
                macroSequence.AddRange(macroSequenceCollection);
            }

            // All six timing values are required. Each must hold a value convertible to int; a
            // missing key throws.
            macroSequence.RepeatCount = jObject["RepeatCount"].ToObject<int>();
            macroSequence.RepeatInterval = jObject["RepeatInterval"].ToObject<int>();
            macroSequence.TurboDelay = jObject["TurboDelay"].ToObject<int>();
            macroSequence.KeyDelay = jObject["KeyDelay"].ToObject<int>();
            macroSequence.MacroCleanThreshold = jObject["MacroCleanThreshold"].ToObject<int>();
            macroSequence.MacroPauseBetweenItems = jObject["MacroPauseBetweenItems"].ToObject<int>();

            return macroSequence;
        }
    }
}
