/*
 * Describes to System.Text.Json how to turn external adapter records, gamepad authentication
 * entries and serial port descriptions into JSON, without reflection. Each type gets a cached
 * JsonTypeInfo property that is resolved lazily through Options. A Create_ method builds that
 * metadata unless a converter supplied at run time takes over. A PropInit method lists the
 * per-property getters and setters used by the general read/write path, while a SerializeHandler
 * writes the object straight to a Utf8JsonWriter in a fixed property order. Nested values such as
 * enums and SerialPortInfo are written through the context's own type infos or handlers, so one
 * context serves the whole object graph.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Management;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDevices;

namespace reWASDCommon.MacroCompilers
{
    internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one ExternalDevice as a flat JSON object in a fixed order of 27 properties.
        /// Renaming or reordering lines here changes the output, and the order matches no other
        /// method in this class.
        /// </summary>
        private void ExternalDeviceSerializeHandler(Utf8JsonWriter writer, ExternalDevice value)
        {
            // A null device becomes the JSON literal null rather than an empty object, and nothing
            // else is written for it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_DeviceType);
            // Enum values are not written inline. They are passed to JsonSerializer with the
            // context's ExternalDeviceType and ConsoleType type infos, so any enum converter or
            // naming settings in Options apply to them.
            JsonSerializer.Serialize(writer, value.DeviceType, ExternalDeviceType);
            writer.WritePropertyName(PropName_TargetConsoleType);
            JsonSerializer.Serialize(writer, value.TargetConsoleType, ConsoleType);
            writer.WriteBoolean(PropName_IsDummy, value.IsDummy);
            writer.WriteBoolean(PropName_HasBluetoothTransport, value.HasBluetoothTransport);
            writer.WriteBoolean(PropName_HasUSBTransport, value.HasUSBTransport);
            writer.WriteNumber(PropName_SortIndex, value.SortIndex);
            writer.WriteString(PropName_ExternalDeviceId, value.ExternalDeviceId);
            writer.WriteString(PropName_ExternalDeviceFriendlyString, value.ExternalDeviceFriendlyString);
            writer.WriteNumber(PropName_BaudRate, value.BaudRate);
            writer.WriteString(PropName_SerialPort, value.SerialPort);
            writer.WriteBoolean(PropName_IsSerialPortFTDI, value.IsSerialPortFTDI);
            writer.WriteBoolean(PropName_IsSerialPortCH340, value.IsSerialPortCH340);
            writer.WriteNumber(PropName_DefaultLatencySpeed, value.DefaultLatencySpeed);
            writer.WriteNumber(PropName_LatencySpeed, value.LatencySpeed);
            writer.WriteBoolean(PropName_NeedChangeLatencySpeed, value.NeedChangeLatencySpeed);
            // The property name is written first because SerialPortInfoSerializeHandler writes
            // only the value, either an object or null. If the name were dropped, the writer would
            // reject a value written inside an object with no name.
            writer.WritePropertyName(PropName_SerialPortInfo);
            SerialPortInfoSerializeHandler(writer, value.SerialPortInfo);
            writer.WriteString(PropName_HardwareDongleBluetoothMacAddress, value.HardwareDongleBluetoothMacAddress);
            writer.WriteBoolean(PropName_HardwareDongleLedPresent, value.HardwareDongleLedPresent);
            writer.WriteBoolean(PropName_IsSerialPortExists, value.IsSerialPortExists);
            writer.WriteString(PropName_Alias, value.Alias);
            writer.WriteBoolean(PropName_IsEditing, value.IsEditing);
            writer.WriteString(PropName_BluetoothLocalRadioAddress, value.BluetoothLocalRadioAddress);
            writer.WriteBoolean(PropName_IsOnlineAndCorrect, value.IsOnlineAndCorrect);
            writer.WriteBoolean(PropName_IsOffline, value.IsOffline);
            writer.WriteBoolean(PropName_IsBluetoothSecureSimpleParingIsNotPresent, value.IsBluetoothSecureSimpleParingIsNotPresent);
            writer.WriteBoolean(PropName_IsBluetoothRebootRequired, value.IsBluetoothRebootRequired);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Returns the metadata for GamepadAuth. The first call asks Options for it and casts the
        /// result, and later calls reuse the value stored in _GamepadAuth.
        /// </summary>
        public JsonTypeInfo<GamepadAuth> GamepadAuth
        {
            get
            {
                return _GamepadAuth ?? (_GamepadAuth = (JsonTypeInfo<GamepadAuth>)Options.GetTypeInfo(typeof(GamepadAuth)));
            }
        }
        /// <summary>
        /// Builds GamepadAuth metadata for the given options. It is created either from a runtime
        /// custom converter or from the object description below.
        /// </summary>
        private JsonTypeInfo<GamepadAuth> Create_GamepadAuth(JsonSerializerOptions options)
        {
            // If the options hold a converter for GamepadAuth,
            // TryGetTypeInfoForRuntimeCustomConverter returns type info built on it. The handler
            // and property list below are then skipped, so that converter alone decides the JSON.
            if (!TryGetTypeInfoForRuntimeCustomConverter<GamepadAuth>(options, out JsonTypeInfo<GamepadAuth> jsonTypeInfo))
            {
                // The parameterless constructor is used when reading. PropertyMetadataInitializer
                // runs GamepadAuthPropInit only when the property list is first needed.
                // SerializeHandler lets writing bypass the property list entirely.
                JsonObjectInfoValues<GamepadAuth> objectInfo = new JsonObjectInfoValues<GamepadAuth>
                {
                    ObjectCreator = () => new GamepadAuth(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => GamepadAuthPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = GamepadAuthSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<GamepadAuth>(options, objectInfo);
                // A null NumberHandling leaves the number handling from options in effect for this
                // type.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set in both branches, so the result is always marked as coming from this context,
            // including when a runtime converter supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Lists the six GamepadAuth properties with typed getters and setters. JsonPropertyName is
        /// null throughout, so each JSON name comes from PropertyName, with any naming policy in
        /// options applied.
        /// </summary>
        private static JsonPropertyInfo[] GamepadAuthPropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of entries filled below. A larger array would leave
            // null slots, and a smaller one would throw on index 5.
            JsonPropertyInfo[] array = new JsonPropertyInfo[6];
            JsonPropertyInfoValues<string> propertyInfo = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).ID,
                Setter = delegate (object obj, string value)
                {
                    ((GamepadAuth)obj).ID = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ID",
                JsonPropertyName = null
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo);
            JsonPropertyInfoValues<string> propertyInfo2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).DisplayName,
                Setter = delegate (object obj, string value)
                {
                    ((GamepadAuth)obj).DisplayName = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisplayName",
                JsonPropertyName = null
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo2);
            // With a null setter, DisplayNameComboBox is written but has nothing to assign on
            // reading, so a value for it in input JSON does not reach the object.
            JsonPropertyInfoValues<string> propertyInfo3 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).DisplayNameComboBox,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisplayNameComboBox",
                JsonPropertyName = null
            };
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo3);
            // ControllerType comes from the reWASDProtocol enums namespace. It is spelled out in
            // full to tell it apart from the context's own ControllerType type info property used
            // in the serialize handler.
            JsonPropertyInfoValues<reWASDProtocol.Infrastructure.Enums.ControllerType> propertyInfo4 = new JsonPropertyInfoValues<reWASDProtocol.Infrastructure.Enums.ControllerType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).ControllerType,
                Setter = delegate (object obj, reWASDProtocol.Infrastructure.Enums.ControllerType value)
                {
                    ((GamepadAuth)obj).ControllerType = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ControllerType",
                JsonPropertyName = null
            };
            array[3] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo4);
            // GamepadAuthStatus, like DisplayNameComboBox, has only a getter here, so it takes
            // part in writing only.
            JsonPropertyInfoValues<string> propertyInfo5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).GamepadAuthStatus,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "GamepadAuthStatus",
                JsonPropertyName = null
            };
            array[4] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo5);
            JsonPropertyInfoValues<bool> propertyInfo6 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GamepadAuth),
                Converter = null,
                Getter = (object obj) => ((GamepadAuth)obj).IsOffline,
                Setter = delegate (object obj, bool value)
                {
                    ((GamepadAuth)obj).IsOffline = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsOffline",
                JsonPropertyName = null
            };
            array[5] = JsonMetadataServices.CreatePropertyInfo(options, propertyInfo6);
            return array;
        }
        /// <summary>
        /// Writes a GamepadAuth with the same six properties, in the same order as
        /// GamepadAuthPropInit. A null value becomes JSON null.
        /// </summary>
        private void GamepadAuthSerializeHandler(Utf8JsonWriter writer, GamepadAuth value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_ID, value.ID);
            writer.WriteString(PropName_DisplayName, value.DisplayName);
            writer.WriteString(PropName_DisplayNameComboBox, value.DisplayNameComboBox);
            writer.WritePropertyName(PropName_ControllerType);
            // The enum goes through the context's ControllerType type info rather than being
            // written as a raw number, so converters in Options decide its form.
            JsonSerializer.Serialize(writer, value.ControllerType, ControllerType);
            writer.WriteString(PropName_GamepadAuthStatus, value.GamepadAuthStatus);
            writer.WriteBoolean(PropName_IsOffline, value.IsOffline);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Cached SerialPortInfo metadata, resolved lazily through Options in the same way as
        /// GamepadAuth.
        /// </summary>
        public JsonTypeInfo<SerialPortInfo> SerialPortInfo
        {
            get
            {
                return _SerialPortInfo ?? (_SerialPortInfo = (JsonTypeInfo<SerialPortInfo>)Options.GetTypeInfo(typeof(SerialPortInfo)));
            }
        }
        /// <summary>
        /// Builds SerialPortInfo metadata. Unlike GamepadAuth, this type is created only through a
        /// constructor that takes arguments.
        /// </summary>
        private JsonTypeInfo<SerialPortInfo> Create_SerialPortInfo(JsonSerializerOptions options)
        {
            // A runtime custom converter for SerialPortInfo, when present in options, replaces
            // everything built inside this block.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SerialPortInfo>(options, out JsonTypeInfo<SerialPortInfo> jsonTypeInfo))
            {
                // ObjectCreator is null, so reading must collect constructor arguments first. The
                // creator casts args[0] to ManagementObject, so the single parameter described by
                // SerialPortInfoCtorParamInit must bind to that type, or the cast throws.
                JsonObjectInfoValues<SerialPortInfo> objectInfo = new JsonObjectInfoValues<SerialPortInfo>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = (object[] args) => new SerialPortInfo((ManagementObject)args[0]),
                    PropertyMetadataInitializer = (JsonSerializerContext _) => SerialPortInfoPropInit(options),
                    ConstructorParameterMetadataInitializer = SerialPortInfoCtorParamInit,
                    SerializeHandler = SerialPortInfoSerializeHandler
                };
                // The result covers both paths: SerialPortInfoSerializeHandler for fast writing,
                // and the property and constructor metadata for the general path.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SerialPortInfo>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // As with GamepadAuth, the originating resolver is set whichever branch produced the
            // type info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
