/*
 * Converts a MacroSequence to and from a flat JSON object holding its macro items, its controller
 * button, activator and sequence type, and its timing and repeat numbers. Reading builds the
 * sequence through its constructor from the button, sequence type and activator, then appends the
 * items and sets the numeric fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;

namespace reWASDCommon.JsonConverters
{
    class MacroSequenceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(MacroSequence);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var macroSequence = (MacroSequence)value;
            var jsonObject = new JObject();

            // An empty sequence writes no MacroSequenceCollection key at all; the null-conditional
            // read in ReadJson turns that absence into a null list, and the sequence stays empty.
            if (macroSequence.Count > 0)
            {
                jsonObject.Add("MacroSequenceCollection", JArray.FromObject(macroSequence.ToArray(), serializer));
            }

            // ControllerButton is converted with a default serializer, not the one passed in; the
            // two enums are stored by name.
            jsonObject.Add("ControllerButton", JObject.FromObject(macroSequence.ControllerButton));
            jsonObject.Add("ActivatorType", macroSequence.ActivatorType.ToString());
            jsonObject.Add("MacroSequenceType", macroSequence.MacroSequenceType.ToString());
            jsonObject.Add("RepeatCount", macroSequence.RepeatCount);
            jsonObject.Add("RepeatInterval", macroSequence.RepeatInterval);
            jsonObject.Add("TurboDelay", macroSequence.TurboDelay);
            jsonObject.Add("KeyDelay", macroSequence.KeyDelay);
            jsonObject.Add("MacroCleanThreshold", macroSequence.MacroCleanThreshold);
            jsonObject.Add("MacroPauseBetweenItems", macroSequence.MacroPauseBetweenItems);
            jsonObject.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jsonObject = JObject.Load(reader);
            var macroCollection = jsonObject["MacroSequenceCollection"]?.ToObject<List<BaseMacro>>();

            // The constructor takes button, sequence type and activator in that order, which
            // differs from the order the enums are written in.
            var macroSequence = new MacroSequence(
                jsonObject["ControllerButton"].ToObject<AssociatedControllerButton>(),
                jsonObject["MacroSequenceType"].ToObject<MacroSequenceType>(),
                jsonObject["ActivatorType"].ToObject<ActivatorType>());

            if (macroCollection != null)
            {
                macroSequence.AddRange(macroCollection);
            }

            // These six keys are required: a missing one yields a null token, and ToObject on it
            // throws.
            macroSequence.RepeatCount = jsonObject["RepeatCount"].ToObject<int>();
            macroSequence.RepeatInterval = jsonObject["RepeatInterval"].ToObject<int>();
            macroSequence.TurboDelay = jsonObject["TurboDelay"].ToObject<int>();
            macroSequence.KeyDelay = jsonObject["KeyDelay"].ToObject<int>();
            macroSequence.MacroCleanThreshold = jsonObject["MacroCleanThreshold"].ToObject<int>();
            macroSequence.MacroPauseBetweenItems = jsonObject["MacroPauseBetweenItems"].ToObject<int>();

            return macroSequence;
        }
    }
}
