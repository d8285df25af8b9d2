/*
 * Serializes ConfigData, a list of sub-configs plus settings, as one JSON object, and rebuilds it
 * with its object links restored. Writing first copies the bindings of each main and shift
 * collection into its JsonBindingCollection so they travel through that property, then adds the
 * sub-configs and settings under fixed keys. Reading deserializes the sub-configs, settings and
 * additional data, then walks the result to restore back-references: the owning ConfigData,
 * SubConfigData, parent collections, and each binding's host collection and host dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace reWASDCommon.JsonConverters
{
    public class ConfigDataConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ConfigData);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var configData = (ConfigData)value;
            var jsonObject = new JObject();

            configData.ForEach(subConfig =>
            {
                // A snapshot of the collection's current items; ReadJson moves it back with
                // AddRange, and InitCollection then clears it.
                subConfig.MainXBBindingCollection.JsonBindingCollection = subConfig.MainXBBindingCollection.ToList();
                subConfig.MainXBBindingCollection.ShiftXBBindingCollections.ForEach(shiftCollection =>
                {
                    shiftCollection.JsonBindingCollection = shiftCollection.ToList();
                });
            });

            // Sub-configs are sorted by ControllerFamily then Index, so the output doesn't depend
            // on list order; for example, family A index 1 is written before family B index 0.
            jsonObject.Add("SubConfigs", JArray.FromObject(configData.OrderBy(c => c.ControllerFamily).ThenBy(c => c.Index).ToArray(), serializer));
            jsonObject.Add("VirtualGamepadType", configData.VirtualGamepadType.ToString());
            jsonObject.Add("IsExternal", configData.IsExternal);
            jsonObject.Add("IsUdpPresent", configData.IsUdpPresent);
            // AdditionalData and OverlayMenu are converted with a default serializer rather than
            // the one passed in, so its settings don't apply to them.
            jsonObject.Add("AdditionalData", JArray.FromObject(configData.AdditionalData));
            jsonObject.Add("IsConfigShouldBeApplied", configData.IsConfigShouldBeApplied);
            jsonObject.Add("IsBoundToGamepad", configData.IsBoundToGamepad);
            jsonObject.Add("VirtualDevicePerformance", configData.VirtualDevicePerformance.ToString());
            jsonObject.Add("IsVirtualUsbHubPresent", configData.IsVirtualUsbHubPresent);
            jsonObject.Add("OverlayMenu", JObject.FromObject(configData.OverlayMenu));
            jsonObject.Add("IsApplyToPhysicalPriority", configData.IsApplyToPhysicalPriority);


            jsonObject.WriteTo(writer);
        }

        /// <summary>
        /// Relinks one collection after its items are restored. It drops the JSON snapshot and
        /// points every binding, whether held directly, through ControllerBindings or through
        /// MaskBindingCollection, at this collection. It also points each activator entry at the
        /// dictionary that holds it. It must run after AddRange, since it only walks current
        /// contents.
        /// </summary>
        private void InitCollection(BaseXBBindingCollection collection)
        {
            collection.JsonBindingCollection = null;
            collection.ForEach(xb =>
            {
                xb.HostCollection = collection;
                foreach (var xba in xb.ActivatorXBBindingDictionary)
                    xba.Value.HostDictionary = xb.ActivatorXBBindingDictionary;
            });
            collection.ControllerBindings.ForEach(cb =>
            {
                cb.XBBinding.HostCollection = collection;
                foreach (var xba in cb.XBBinding.ActivatorXBBindingDictionary)
                    xba.Value.HostDictionary = cb.XBBinding.ActivatorXBBindingDictionary;
            });
            collection.MaskBindingCollection.ForEach(mask =>
            {
                mask.XBBinding.HostCollection = collection;
                foreach (var xba in mask.XBBinding.ActivatorXBBindingDictionary)
                    xba.Value.HostDictionary = mask.XBBinding.ActivatorXBBindingDictionary;
            });
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jsonObject = JObject.Load(reader);
            // A missing key leaves a null token, and calling ToObject on it throws, so each key
            // read here must be present; a JSON null under AdditionalData is allowed, as the
            // null-conditional below handles it.
            var subConfigCollection = jsonObject["SubConfigs"].ToObject<List<SubConfigData>>();

            var configData = new ConfigData();

            configData.AddRange(subConfigCollection);
            // Enums were written by name with ToString, and ToObject parses those names back.
            configData.VirtualGamepadType = jsonObject["VirtualGamepadType"].ToObject<VirtualGamepadType>();
            configData.IsBoundToGamepad = jsonObject["IsBoundToGamepad"].ToObject<bool>();
            configData.IsExternal = jsonObject["IsExternal"].ToObject<bool>();
            configData.IsUdpPresent = jsonObject["IsUdpPresent"].ToObject<bool>();
            configData.VirtualDevicePerformance = jsonObject["VirtualDevicePerformance"].ToObject<Performance>();
            configData.IsVirtualUsbHubPresent = jsonObject["IsVirtualUsbHubPresent"].ToObject<bool>();
            configData.IsApplyToPhysicalPriority = jsonObject["IsApplyToPhysicalPriority"].ToObject<bool>();

            configData.AdditionalData = jsonObject["AdditionalData"].ToObject<List<ConfigData.AdditionalDataItem>>();
            configData.AdditionalData?.ForEach(additionalItem =>
            {
                // Each additional item's mask collection gets the owning ConfigData, and each mask
                // item is initialised against that collection.
                additionalItem.MaskBindingCollection.ConfigData = configData;
                additionalItem.MaskBindingCollection.ForEach(maskItem =>
                {
                    maskItem.Init(additionalItem.MaskBindingCollection);
                });
            });

            configData.ForEach(subConfig =>
            {
                subConfig.ConfigData = configData;
                subConfig.MainXBBindingCollection.SubConfigData = subConfig;
                // A null snapshot means no items are added. The main collection is still relinked,
                // while a shift collection with no snapshot is left untouched.
                if (subConfig.MainXBBindingCollection.JsonBindingCollection != null)
                {
                    subConfig.MainXBBindingCollection.AddRange(subConfig.MainXBBindingCollection.JsonBindingCollection);
                }
                InitCollection(subConfig.MainXBBindingCollection);
                subConfig.MainXBBindingCollection.ShiftXBBindingCollections.ForEach(shiftCollection =>
                {
                    shiftCollection.ParentBindingCollection = subConfig.MainXBBindingCollection;
                    if (shiftCollection.JsonBindingCollection != null)
                    {
                        shiftCollection.AddRange(shiftCollection.JsonBindingCollection);
                        InitCollection(shiftCollection);
                    }
                });
            });



            configData.OverlayMenu = jsonObject["OverlayMenu"].ToObject<OverlayMenuVM>();

            return configData;
        }
    }
}
