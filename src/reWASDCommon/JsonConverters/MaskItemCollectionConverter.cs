/*
 * Serializes a MaskItemCollection as its ShiftModificatorNum plus a MaskItems array, and on
 * reading restores each item's HostCollection link.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace reWASDCommon.JsonConverters
{
    class MaskItemCollectionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(MaskItemCollection);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var maskItemCollection = (MaskItemCollection)value;
            // MaskItems holds the items copied into a plain List and is serialized with the
            // serializer passed in.
            var jsonObject = new JObject
            {
                { "ShiftModificatorNum", maskItemCollection.ShiftModificatorNum },
                {
                    "MaskItems",
                    JArray.FromObject(new List<MaskItem>(maskItemCollection), serializer)
                }
            }; 


            jsonObject.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jsonObject = JObject.Load(reader);

            var maskItems = jsonObject["MaskItems"].ToObject<List<MaskItem>>();

            // Json.NET may pass an existing collection when populating. It is reused, and AddRange
            // appends to it, so 2 existing items plus 3 read gives 5.
            var maskItemsCollection = (MaskItemCollection)existingValue ?? new MaskItemCollection();

            maskItemsCollection.ShiftModificatorNum = jsonObject["ShiftModificatorNum"].ToObject<int>();
            maskItemsCollection.AddRange(maskItems);
            // Every item, including any already present, is pointed at this collection.
            maskItemsCollection.ForEach(maskItem =>
            {
                maskItem.HostCollection = maskItemsCollection;
            });

            return maskItemsCollection;
        }
    }
}
