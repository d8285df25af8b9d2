/*
 * Turns a JSON object back into the concrete macro class named by its DataType string, so values
 * typed as BaseMacro keep each element's real type. ReadJson picks the class from a fixed set of
 * names, creates an empty instance and lets the serializer fill its properties. Unknown names
 * yield null. Writing is left to Json.NET's default handling because CanWrite is false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;

namespace reWASDCommon.Infrastructure.KeyBindingsModel.MacroBinding
{
    internal class BaseMacroJsonConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes a null macro without reading further.
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Loading the whole object consumes the reader, which is why the fields are later read
            // through a new reader over jObject.
            JObject jObject = JObject.Load(reader);

            // Names must match exactly, including case: "MacroPause" maps to MacroPause, while
            // "macroPause" falls to the default and returns null.
            string type = jObject["DataType"].Value<string>();
            object macro;
            switch (type)
            {
                case "MacroBreak":
                    {
                        macro = new MacroBreak();
                        break;
                    }
                case "MacroCrutchHoldUntillRelease":
                    {
                        macro = new MacroCrutchHoldUntillRelease();
                        break;
                    }
                case "MacroGamepadBinding":
                    {
                        macro = new MacroGamepadBinding();
                        break;
                    }
                case "MacroGamepadStick":
                    {
                        macro = new MacroGamepadStick();
                        break;
                    }
                case "MacroGamepadStickCompensation":
                    {
                        macro = new MacroGamepadStickCompensation();
                        break;
                    }
                case "MacroKeyBinding":
                    {
                        macro = new MacroKeyBinding();
                        break;
                    }
                case "MacroPause":
                    {
                        macro = new MacroPause();
                        break;
                    }
                case "MacroRumble":
                    {
                        macro = new MacroRumble();
                        break;
                    }
                case "MacroTouchSwipe":
                    {
                        macro = new MacroTouchSwipe();
                        break;
                    }
                case "MacroTouchZoom":
                    {
                        macro = new MacroTouchZoom();
                        break;
                    }

                default: return null;
            }

            // Populate fills the instance already created, so this converter is not asked again
            // for the root object.
            serializer.Populate(jObject.CreateReader(), macro);
            return macro;
        }


        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Json.NET does not call this while CanWrite is false.
            JToken t = JObject.FromObject(value);
            t.WriteTo(writer);
        }

        public override bool CanConvert(Type objectType)
        {
            // Covers BaseMacro and every type derived from it.
            return typeof(BaseMacro).IsAssignableFrom(objectType);
        }
    }

}
