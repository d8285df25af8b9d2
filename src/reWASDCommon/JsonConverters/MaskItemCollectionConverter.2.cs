/*
 * Converts a MaskItemCollection to and from a JSON object holding ShiftModificatorNum and a
 * MaskItems array. ReadJson does not create a collection: it fills the existingValue passed by the
 * caller, as ConfigDataConverter does for each of its five mask collections, and returns that same
 * instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace reWASDCommon.JsonConverters
{
    internal class MaskItemCollectionConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(MaskItemCollection);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            MaskItemCollection maskItemsCollection = (MaskItemCollection)value;

            // A null ShiftModificatorNum gives a null string here, so the stored value is a JSON
            // null token and not a missing key.
            JObject res = new JObject
            {
                { "ShiftModificatorNum", maskItemsCollection.ShiftModificatorNum?.ToString() },
                { "MaskItems", JArray.FromObject(new List<MaskItem>(maskItemsCollection), serializer) }
            };
            res.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject jObject = JObject.Load(reader);
            List<MaskItem> items = jObject["MaskItems"].ToObject<List<MaskItem>>();
            // existingValue must be a non-null MaskItemCollection, or setting ShiftModificatorNum
            // below throws.
            MaskItemCollection maskItemsCollection = (MaskItemCollection)existingValue;
            JToken jSfhiftNum = jObject["ShiftModificatorNum"];
            // The C# null branch is taken only when the key is absent. A stored JSON null reaches
            // the else branch, and ToObject<ShiftModificatorNum?> turns it into null as well.
            if (jSfhiftNum == null)
            {
                maskItemsCollection.ShiftModificatorNum = null;
            }
            else
            {
                maskItemsCollection.ShiftModificatorNum = jSfhiftNum.ToObject<ShiftModificatorNum?>();
            }


            // Each item is initialised against the target collection before it is added.
            items.ForEach(maskItem =>
            {
                maskItem.Init(maskItemsCollection, null);
            });

            // Items are appended, so entries already in existingValue are kept in front of the
            // loaded ones.
            maskItemsCollection.AddRange(items);
            // HostCollection is set for every item in the collection, including any that were
            // there before the load.
            maskItemsCollection.ForEach(maskItem =>
            {
                maskItem.HostCollection = maskItemsCollection;
            });
            return maskItemsCollection;
        }

    }
}
