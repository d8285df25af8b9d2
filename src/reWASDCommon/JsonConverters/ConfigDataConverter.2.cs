/*
 * Converts a ConfigData, a list of sub-configs plus per-layer settings, to and from one JSON
 * object with fixed property names. WriteJson first copies each binding collection's items into
 * its JsonBindingCollection so that the serialized sub-configs carry them, then writes the
 * sub-configs ordered by ControllerFamily and Index, followed by the mask, virtual-stick and LED
 * settings for the main layer and shifts 1 to 4. ReadJson builds a new ConfigData, fills its
 * existing mask collections in place through MaskItemCollectionConverter, and then walks every
 * sub-config to restore back-references and move the staged bindings into the live collections
 * through InitCollection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommon.JsonConverters
{

    /// <summary>
    /// Handles only the exact ConfigData type, so a derived type is not matched by CanConvert.
    /// </summary>
    public class ConfigDataConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ConfigData);
        }

        /// <summary>
        /// Has a side effect on its input: every binding collection's JsonBindingCollection is left
        /// filled after the write, until a ReadJson pass or InitCollection clears it.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ConfigData configData = (ConfigData)value;

            JObject res = new JObject();

            // This staging must run before JArray.FromObject, because the sub-config serialization
            // picks up the bindings from JsonBindingCollection and not from the collection itself.
            configData.ForEach(subConfig =>
            {
                subConfig.MainXBBindingCollection.JsonBindingCollection = new List<XBBinding>(subConfig.MainXBBindingCollection);
                subConfig.MainXBBindingCollection.ShiftXBBindingCollections.ForEach(shiftCollection =>
                {
                    shiftCollection.JsonBindingCollection = new List<XBBinding>(shiftCollection);
                });
            });


            // Sorting makes the array order stable. For example, sub-configs with the same family
            // and indexes 2 and 0 are written as 0 and then 2. ReadJson keeps the order of the
            // array.
            res.Add("SubConfigs", JArray.FromObject(configData.OrderBy(c => c.ControllerFamily).ThenBy(c => c.Index).ToArray(), serializer));
            // The enum is written as its name, which ToObject<VirtualGamepadType> in ReadJson
            // parses back.
            res.Add("VirtualGamepadType", configData.VirtualGamepadType.ToString());
            res.Add("IsExternal", configData.IsExternal);
            res.Add("IsUdpPresent", configData.IsUdpPresent);
            // JObject.FromObject is called without the serializer argument, so this and the later
            // FromObject calls use Json.NET's default serializer, and settings on the passed
            // serializer do not apply to them.
            res.Add("MainMaskBindingCollection", JObject.FromObject(configData.MainMaskBindingCollection));
            res.Add("Shift1MaskBindingCollection", JObject.FromObject(configData.Shift1MaskBindingCollection));
            res.Add("Shift2MaskBindingCollection", JObject.FromObject(configData.Shift2MaskBindingCollection));
            res.Add("Shift3MaskBindingCollection", JObject.FromObject(configData.Shift3MaskBindingCollection));
            res.Add("Shift4MaskBindingCollection", JObject.FromObject(configData.Shift4MaskBindingCollection));
            res.Add("MainVirtualSticks", JObject.FromObject(configData.MainVirtualSticks));
            res.Add("Shift1VirtualSticks", JObject.FromObject(configData.Shift1VirtualSticks));
            res.Add("Shift2VirtualSticks", JObject.FromObject(configData.Shift2VirtualSticks));
            res.Add("Shift3VirtualSticks", JObject.FromObject(configData.Shift3VirtualSticks));
            res.Add("Shift4VirtualSticks", JObject.FromObject(configData.Shift4VirtualSticks));
            res.Add("MainLEDSettings", JObject.FromObject(configData.MainLEDSettings));
            res.Add("Shift1LEDSettings", JObject.FromObject(configData.Shift1LEDSettings));
            res.Add("Shift2LEDSettings", JObject.FromObject(configData.Shift2LEDSettings));
            res.Add("Shift3LEDSettings", JObject.FromObject(configData.Shift3LEDSettings));
            res.Add("Shift4LEDSettings", JObject.FromObject(configData.Shift4LEDSettings));
            res.Add("IsConfigShouldBeApplied", configData.IsConfigShouldBeApplied);
            res.Add("IsVirtualGamepad", configData.IsVirtualGamepad);
            res.Add("IsBoundToGamepad", configData.IsBoundToGamepad);
            // Nothing reaches the writer until the whole object has been built in memory.
            res.WriteTo(writer);
        }

        /// <summary>
        /// Reattaches the object graph after deserialization. Each binding in the collection, in
        /// ControllerBindings and in MaskBindingCollection gets HostCollection set to this
        /// collection, and each activator gets HostDictionary set to the dictionary that holds it.
        /// Call it only after AddRange has moved the staged bindings in, because the loops walk the
        /// collection itself.
        /// </summary>
        private void InitCollection(BaseXBBindingCollection collection)
        {
            // Dropping the staging list here means a later WriteJson has to stage the bindings
            // again.
            collection.JsonBindingCollection = null;

            collection.ForEach(xb =>
            {
                xb.HostCollection = collection;
                foreach (var avb in xb.ActivatorXBBindingDictionary)
                {
                    avb.Value.HostDictionary = xb.ActivatorXBBindingDictionary;
                }
            });

            collection.ControllerBindings.ForEach(cb =>
            {
                cb.XBBinding.HostCollection = collection;
                foreach (var avb in cb.XBBinding.ActivatorXBBindingDictionary)
                {
                    avb.Value.HostDictionary = cb.XBBinding.ActivatorXBBindingDictionary;
                }
            });
            collection.MaskBindingCollection.ForEach(mask =>
            {
                mask.XBBinding.HostCollection = collection;
                foreach (var avb in mask.XBBinding.ActivatorXBBindingDictionary)
                {
                    avb.Value.HostDictionary = mask.XBBinding.ActivatorXBBindingDictionary;
                }
            });
        }

        /// <summary>
        /// Every key except the sub-config staging lists is read unconditionally. A missing key
        /// makes the indexer return null and the ToObject call throw.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null ConfigData, not an empty one.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            JObject jObject = JObject.Load(reader);

            // Deserializes with a default serializer, so each SubConfigData comes back with its
            // bindings still only in JsonBindingCollection. They are moved into the collections
            // later in this method.
            List<SubConfigData> jSubConfigs = jObject["SubConfigs"].ToObject<List<SubConfigData>>();

            ConfigData configData = new ConfigData();
            configData.AddRange(jSubConfigs);

            configData.VirtualGamepadType = jObject["VirtualGamepadType"].ToObject<VirtualGamepadType>();
            configData.IsBoundToGamepad = jObject["IsBoundToGamepad"].ToObject<bool>();
            configData.IsExternal = jObject["IsExternal"].ToObject<bool>();
            configData.IsUdpPresent = jObject["IsUdpPresent"].ToObject<bool>();


            // A single converter instance is reused for all five collections. It fills the
            // collections that ConfigData already holds instead of replacing them, so those
            // collections must exist after new ConfigData().
            MaskItemCollectionConverter maskItemCollectionConverter = new MaskItemCollectionConverter();
            maskItemCollectionConverter.ReadJson(jObject["MainMaskBindingCollection"].CreateReader(), typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection),
                                    configData.MainMaskBindingCollection, serializer);
            maskItemCollectionConverter.ReadJson(jObject["Shift1MaskBindingCollection"].CreateReader(), typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection),
                        configData.Shift1MaskBindingCollection, serializer);
            maskItemCollectionConverter.ReadJson(jObject["Shift2MaskBindingCollection"].CreateReader(), typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection),
                        configData.Shift2MaskBindingCollection, serializer);
            maskItemCollectionConverter.ReadJson(jObject["Shift3MaskBindingCollection"].CreateReader(), typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection),
                        configData.Shift3MaskBindingCollection, serializer);
            maskItemCollectionConverter.ReadJson(jObject["Shift4MaskBindingCollection"].CreateReader(), typeof(XBEliteWPF.Infrastructure.KeyBindingsModel.Mask.MaskItemCollection),
                        configData.Shift4MaskBindingCollection, serializer);

            // Virtual sticks and LED settings, unlike the mask collections, are replaced with
            // newly deserialized objects.
            configData.MainVirtualSticks = jObject["MainVirtualSticks"].ToObject<XBEliteWPF.Infrastructure.VirtualSticks>();
            configData.Shift1VirtualSticks = jObject["Shift1VirtualSticks"].ToObject<XBEliteWPF.Infrastructure.VirtualSticks>();
            configData.Shift2VirtualSticks = jObject["Shift2VirtualSticks"].ToObject<XBEliteWPF.Infrastructure.VirtualSticks>();
            configData.Shift3VirtualSticks = jObject["Shift3VirtualSticks"].ToObject<XBEliteWPF.Infrastructure.VirtualSticks>();
            configData.Shift4VirtualSticks = jObject["Shift4VirtualSticks"].ToObject<XBEliteWPF.Infrastructure.VirtualSticks>();

            configData.MainLEDSettings =
                jObject["MainLEDSettings"].ToObject<XBEliteWPF.Infrastructure.LED.LEDSettingsPerCollection>();
            configData.Shift1LEDSettings =
                jObject["Shift1LEDSettings"].ToObject<XBEliteWPF.Infrastructure.LED.LEDSettingsPerCollection>();
            configData.Shift2LEDSettings =
                jObject["Shift2LEDSettings"].ToObject<XBEliteWPF.Infrastructure.LED.LEDSettingsPerCollection>();
            configData.Shift3LEDSettings =
                jObject["Shift3LEDSettings"].ToObject<XBEliteWPF.Infrastructure.LED.LEDSettingsPerCollection>();
            configData.Shift4LEDSettings =
                jObject["Shift4LEDSettings"].ToObject<XBEliteWPF.Infrastructure.LED.LEDSettingsPerCollection>();

            // Links are restored top-down: sub-config to ConfigData, the main collection to its
            // sub-config, and each shift collection to the main one. Only then are the bindings
            // added and rehosted.
            configData.ForEach(subConfig =>
            {
                subConfig.ConfigData = configData;

                subConfig.MainXBBindingCollection.SubConfigData = subConfig;
                // The main collection's staging list is used without a null check, while each
                // shift collection below is checked first.
                subConfig.MainXBBindingCollection.AddRange(subConfig.MainXBBindingCollection.JsonBindingCollection);
                InitCollection(subConfig.MainXBBindingCollection);

                subConfig.MainXBBindingCollection.ShiftXBBindingCollections.ForEach(shiftCollection =>
                {
                    // The parent link is set even for a shift collection that has no stored
                    // bindings.
                    shiftCollection.ParentBindingCollection = subConfig.MainXBBindingCollection;
                    if (shiftCollection.JsonBindingCollection != null)
                    {
                        shiftCollection.AddRange(shiftCollection.JsonBindingCollection);
                        InitCollection(shiftCollection);
                    }
                });
            });

            return configData;
        }

    }
}
