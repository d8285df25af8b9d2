/*
 * Supplies System.Text.Json with ready-made metadata so that ExternalDevice records can be written
 * and read without reflection. Each record holds the adapter type, the target console, serial port
 * settings, latency, Bluetooth addresses, an alias and status flags. The context exposes one
 * JsonTypeInfo for each type involved. ExternalDevicePropInit builds the per-property table for
 * ExternalDevice: each entry pairs a JSON key with a typed getter and, only where the value can be
 * restored on load, a setter. Nested values (the two enums and SerialPortInfo) are resolved
 * through the same options instance that is passed into that method.
 */
#pragma warning disable CS8669

namespace reWASDCommon.MacroCompilers
{
    using global::reWASDCommon.Infrastructure.Enums;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    /// <summary>Provides a <see cref="JsonSerializerContext"/> instance that's configured according to the <see cref="JsonSerializerOptions"/> and <see cref="JsonSerializableAttribute"/>s supplied at design time.</summary>
    internal partial class MacroCompilerEnableRemapInputParamsContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Metadata for the console enum that backs TargetConsoleType. That property entry supplies
        /// no converter, so the options decide the format: the value is written as a number unless
        /// the options add a string enum converter.
        /// </summary>
        public JsonTypeInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType> ConsoleType { get; }
        /// <summary>
        /// Metadata for the device-type enum that backs DeviceType. The same rule applies as for
        /// ConsoleType: it is numeric in JSON unless the options register an enum-to-string
        /// converter.
        /// </summary>
        public JsonTypeInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType> ExternalDeviceType { get; }
        /// <summary>
        /// Metadata for the adapter record itself. ExternalDevicePropInit describes its properties,
        /// so any change to what a saved device contains is made in that table.
        /// </summary>
        public JsonTypeInfo<global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice> ExternalDevice { get; }
        /// <summary>
        /// Metadata for the nested serial port description that ExternalDevice exposes through its
        /// SerialPortInfo property (entry 15 of the table).
        /// </summary>
        public JsonTypeInfo<global::XBEliteWPF.Infrastructure.SerialPortInfo> SerialPortInfo { get; }

        /// <summary>
        /// Builds a fresh array of 26 property descriptors bound to the given options. The array's
        /// order is the order in which keys are written. Every getter and setter is a static lambda
        /// that casts the incoming object to ExternalDevice, so the table works only for
        /// ExternalDevice instances. Entries with a null setter are written on save, but they are
        /// skipped on load.
        /// </summary>
        private static JsonPropertyInfo[] ExternalDevicePropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled below (indices 0 to 25). Adding a
            // property without enlarging the array throws IndexOutOfRangeException, and enlarging
            // it without filling the new slot leaves a null entry.
            var properties = new JsonPropertyInfo[26];
            // With JsonPropertyName null, the key comes from PropertyName and passes through the
            // options' naming policy, if one is set. With Converter and IgnoreCondition null, the
            // options' converters and default ignore rule apply. The PropertyName text is the key
            // stored in saved files, so renaming it stops older files from restoring this value.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType>(options, new JsonPropertyInfoValues<global::reWASDProtocol.Infrastructure.Enums.ExternalDeviceType> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).DeviceType, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).DeviceType = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "DeviceType", JsonPropertyName = null});
            // A writable enum entry, so TargetConsoleType round-trips. For example, a numeric
            // value written on save is parsed back into ConsoleType and assigned through the
            // setter on load.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::reWASDCommon.Infrastructure.Enums.ConsoleType>(options, new JsonPropertyInfoValues<global::reWASDCommon.Infrastructure.Enums.ConsoleType> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).TargetConsoleType, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).TargetConsoleType = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "TargetConsoleType", JsonPropertyName = null});
            // Setter is null, so IsDummy is read-only for JSON. It appears in saved output, but a
            // loaded object keeps whatever IsDummy reports itself, even if the file holds true.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsDummy, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsDummy", JsonPropertyName = null});
            // A read-only transport flag: it is saved for inspection but never restored, just like
            // IsDummy.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HasBluetoothTransport, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "HasBluetoothTransport", JsonPropertyName = null});
            // A read-only transport flag: written out, ignored on load.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HasUSBTransport, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "HasUSBTransport", JsonPropertyName = null});
            // A writable int, so the sort position round-trips. A SortIndex of 3 is written as 3
            // and assigned back as 3. A JSON value outside the Int32 range fails to read as Int32.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<global::System.Int32>(options, new JsonPropertyInfoValues<global::System.Int32> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SortIndex, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SortIndex = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "SortIndex", JsonPropertyName = null});
            // A read-only string, so the identifier is saved but not taken from the file. If the
            // getter returns null, the output holds a JSON null unless the options' ignore
            // condition drops null values.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).ExternalDeviceId, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "ExternalDeviceId", JsonPropertyName = null});
            // A read-only display text: written for reference, not restored.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).ExternalDeviceFriendlyString, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "ExternalDeviceFriendlyString", JsonPropertyName = null});
            // UInt32 with NumberHandling null, so it is written as a plain JSON number under the
            // options' number rules. A value such as 3000000000 fits, but a negative number in the
            // file fails to read into UInt32.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<global::System.UInt32>(options, new JsonPropertyInfoValues<global::System.UInt32> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).BaudRate, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).BaudRate = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "BaudRate", JsonPropertyName = null});
            // A writable string, so the port name set by the user is restored on load, including a
            // null value.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SerialPort, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SerialPort = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "SerialPort", JsonPropertyName = null});
            // A read-only chip flag: written on save, but the loaded object keeps its own value.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsSerialPortFTDI, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsSerialPortFTDI", JsonPropertyName = null});
            // A read-only chip flag with the same handling as IsSerialPortFTDI.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsSerialPortCH340, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsSerialPortCH340", JsonPropertyName = null});
            // Writable, so only the default latency is restored from a file. LatencySpeed on the
            // next line is not.
            properties[12] = JsonMetadataServices.CreatePropertyInfo<global::System.Int32>(options, new JsonPropertyInfoValues<global::System.Int32> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).DefaultLatencySpeed, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).DefaultLatencySpeed = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "DefaultLatencySpeed", JsonPropertyName = null});
            // Read-only: the current latency is written out, but a value in the file does not
            // change it.
            properties[13] = JsonMetadataServices.CreatePropertyInfo<global::System.Int32>(options, new JsonPropertyInfoValues<global::System.Int32> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).LatencySpeed, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "LatencySpeed", JsonPropertyName = null});
            // A read-only flag: saved, not restored.
            properties[14] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).NeedChangeLatencySpeed, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "NeedChangeLatencySpeed", JsonPropertyName = null});
            // Nested object entry. A null value is written as JSON null. On load, a JSON object is
            // read through SerialPortInfo's own metadata into a new instance, and the setter
            // assigns it, replacing the previous reference.
            properties[15] = JsonMetadataServices.CreatePropertyInfo<global::XBEliteWPF.Infrastructure.SerialPortInfo>(options, new JsonPropertyInfoValues<global::XBEliteWPF.Infrastructure.SerialPortInfo> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SerialPortInfo, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).SerialPortInfo = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "SerialPortInfo", JsonPropertyName = null});
            // A writable string stored exactly as the getter returns it. This table does not check
            // the address format, so any string in the file is assigned on load.
            properties[16] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HardwareDongleBluetoothMacAddress, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HardwareDongleBluetoothMacAddress = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "HardwareDongleBluetoothMacAddress", JsonPropertyName = null});
            // A writable flag, restored on load.
            properties[17] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HardwareDongleLedPresent, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).HardwareDongleLedPresent = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "HardwareDongleLedPresent", JsonPropertyName = null});
            // A read-only flag: saved, ignored when reading.
            properties[18] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsSerialPortExists, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsSerialPortExists", JsonPropertyName = null});
            // A writable user-chosen name that round-trips, including null or empty text.
            properties[19] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).Alias, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).Alias = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "Alias", JsonPropertyName = null});
            // Writable, so whatever the object reports for IsEditing is saved, and it is assigned
            // again when the record is loaded.
            properties[20] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsEditing, Setter = static (obj, value) => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsEditing = value, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsEditing", JsonPropertyName = null});
            // Read-only: the radio address is written, but it is never taken from the file.
            properties[21] = JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, new JsonPropertyInfoValues<global::System.String> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).BluetoothLocalRadioAddress, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "BluetoothLocalRadioAddress", JsonPropertyName = null});
            // A read-only status flag: saved, not restored.
            properties[22] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsOnlineAndCorrect, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsOnlineAndCorrect", JsonPropertyName = null});
            // A read-only status flag: saved, not restored.
            properties[23] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsOffline, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsOffline", JsonPropertyName = null});
            // The key text must stay exactly as written here, because saved files are matched
            // against it. The entry is read-only, so the value is written but not restored.
            properties[24] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsBluetoothSecureSimpleParingIsNotPresent, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsBluetoothSecureSimpleParingIsNotPresent", JsonPropertyName = null});
            // The last, read-only entry, which fills index 25 and so completes the array sized at
            // 26.
            properties[25] = JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, new JsonPropertyInfoValues<global::System.Boolean> {IsProperty = true, IsPublic = true, IsVirtual = false, DeclaringType = typeof(global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice), Converter = null, Getter = static obj => ((global::XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice)obj).IsBluetoothRebootRequired, Setter = null, IgnoreCondition = null, HasJsonInclude = false, IsExtensionData = false, NumberHandling = null, PropertyName = "IsBluetoothRebootRequired", JsonPropertyName = null});
            // The caller receives descriptors whose indices follow the order above. Reordering
            // these assignments changes the key order in new output, but reading still matches
            // keys by name.
            return properties;
        }
    }
}
