/*
 * Reads one Win32_PnPEntity management object into read-only fields, all filled in the constructor
 * through Get, which indexes the object by property name. Get turns a ManagementException from an
 * absent property into null. The constructor maps that null to a default for each kind of field:
 * null for strings and arrays, 0 for integers, false for flags and default for the date. Integers
 * and flags go through Convert, while strings and arrays are kept only when the value already has
 * the expected type.
 */
using System;
using System.Management;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// The WMI (Win32_PnPEntity) description of a serial port device, read once when created.
    /// A property the WMI object does not carry keeps its default.
    /// </summary>
    public class SerialPortInfo
    {
        /// <summary>
        /// Each field name doubles as the WMI property name through nameof, so renaming a field
        /// changes which property the constructor reads.
        /// </summary>
        public readonly string Name;
        public readonly string DeviceID;
        public readonly int Availability;
        public readonly string Caption;
        public readonly string ClassGuid;
        public readonly string[] CompatibleID;
        public readonly int ConfigManagerErrorCode;
        public readonly bool ConfigManagerUserConfig;
        public readonly string CreationClassName;
        public readonly string Description;
        public readonly bool ErrorCleared;
        public readonly string ErrorDescription;
        public readonly string[] HardwareID;
        public readonly DateTime InstallDate;
        public readonly int LastErrorCode;
        public readonly string Manufacturer;
        public readonly string PNPClass;
        public readonly string PNPDeviceID;
        public readonly int[] PowerManagementCapabilities;
        public readonly bool PowerManagementSupported;
        public readonly bool Present;
        public readonly string Service;
        public readonly string Status;
        public readonly int StatusInfo;
        public readonly string SystemCreationClassName;
        public readonly string SystemName;

        public SerialPortInfo(ManagementObject property)
        {
            // The as cast gives null for a value of any other type instead of throwing.
            Name = Get(property, nameof(Name)) as string;
            DeviceID = Get(property, nameof(DeviceID)) as string;
            // The ?? supplies 0 before Convert runs, because the value is null when the property
            // is absent or unset; a present value of 3 converts to 3.
            Availability = Convert.ToInt32(Get(property, nameof(Availability)) ?? 0);
            Caption = Get(property, nameof(Caption)) as string;
            ClassGuid = Get(property, nameof(ClassGuid)) as string;
            CompatibleID = Get(property, nameof(CompatibleID)) as string[];
            ConfigManagerErrorCode = Convert.ToInt32(Get(property, nameof(ConfigManagerErrorCode)) ?? 0);
            // Flags follow the same rule, so a missing value becomes false.
            ConfigManagerUserConfig = Convert.ToBoolean(Get(property, nameof(ConfigManagerUserConfig)) ?? false);
            CreationClassName = Get(property, nameof(CreationClassName)) as string;
            Description = Get(property, nameof(Description)) as string;
            ErrorCleared = Convert.ToBoolean(Get(property, nameof(ErrorCleared)) ?? false);
            ErrorDescription = Get(property, nameof(ErrorDescription)) as string;
            HardwareID = Get(property, nameof(HardwareID)) as string[];
            // WMI gives dates in its DMTF text form.
            InstallDate = Get(property, nameof(InstallDate)) is string installDate ? ManagementDateTimeConverter.ToDateTime(installDate) : default;
            LastErrorCode = Convert.ToInt32(Get(property, nameof(LastErrorCode)) ?? 0);
            Manufacturer = Get(property, nameof(Manufacturer)) as string;
            PNPClass = Get(property, nameof(PNPClass)) as string;
            PNPDeviceID = Get(property, nameof(PNPDeviceID)) as string;
            // Here the array must arrive as ushort[], and each entry widens to int, so {2, 3}
            // becomes {2, 3}; a null or any other type leaves the field null.
            PowerManagementCapabilities = Get(property, nameof(PowerManagementCapabilities)) is ushort[] capabilities ? Array.ConvertAll(capabilities, c => (int)c) : null;
            PowerManagementSupported = Convert.ToBoolean(Get(property, nameof(PowerManagementSupported)) ?? false);
            Present = Convert.ToBoolean(Get(property, nameof(Present)) ?? false);
            Service = Get(property, nameof(Service)) as string;
            Status = Get(property, nameof(Status)) as string;
            StatusInfo = Convert.ToInt32(Get(property, nameof(StatusInfo)) ?? 0);
            SystemCreationClassName = Get(property, nameof(SystemCreationClassName)) as string;
            SystemName = Get(property, nameof(SystemName)) as string;
        }

        /// <summary>
        /// Older Windows versions lack some of these properties (PNPClass, Present); they read as
        /// null.
        /// </summary>
        private static object Get(ManagementObject property, string name)
        {
            // Only ManagementException is caught, so any other exception from the indexer leaves
            // the constructor.
            try
            {
                return property[name];
            }
            catch (ManagementException)
            {
                return null;
            }
        }
    }
}
