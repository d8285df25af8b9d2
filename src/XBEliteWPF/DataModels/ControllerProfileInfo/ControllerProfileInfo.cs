/*
 * Holds per-controller capability records and groups them into fixed slot arrays of at least 15
 * entries, where an Id of zero marks an unused slot. A collection pads or resizes its array on
 * construction and whenever JSON assigns it, so readers can index slots without null checks. JSON
 * writes only occupied slots and the controller family. The collection also keeps how many
 * ControllerTypeEnum names existed when it was last updated, to spot saved data from a smaller
 * enum. Further helpers report LED-capable device kinds and gamepads with adaptive triggers.
 */
using JalraLia.NET.Common.Utils.ExtensionMethods;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using XBEliteWPF.Utils.Extensions;
using reWASDCommon.ViewModel.Base;

namespace XBEliteWPF.DataModels.ControllerProfileInfo;

[Serializable]
public class ControllerProfileInfo : BaseSerializable
{
    public ControllerTypeEnum ControllerType { get; set; }

    /// <summary>
    /// Zero marks an empty slot: the collection's JSON getter and the CalculateID helpers skip
    /// entries whose Id is 0.
    /// </summary>
    public ulong Id { get; set; }

    /// <summary>
    /// The service's controller code of the device, as its device list gives it.
    /// </summary>
    public uint ServiceType { get; set; }

    public ushort VendorId { get; set; }

    public ushort ProductId { get; set; }

    public bool AnalogTriggersPresent { get; set; }

    public bool GyroscopePresent { get; set; }

    public bool AccelerometerPresent { get; set; }

    public bool IsPS2 { get; set; }

    public bool TriggerRumbleMotorPresent { get; set; }

    public bool MotorRumbleMotorPresent { get; set; }

    public bool TouchpadPresent { get; set; }

    public bool AdaptiveTriggersPresent { get; set; }

    /// <summary>
    /// Compared with the ContainerId of entries in a full controller list to find a gamepad's
    /// built-in keypad or mouse.
    /// </summary>
    public Guid ContainerId { get; set; }

    public bool RightHandDevice { get; set; }

    public ControllerProfileInfo()
    {

    }

    protected ControllerProfileInfo(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Returns the entry to the empty-slot state, so that with Id set to 0 it drops out of JSON
    /// output and ID strings.
    /// </summary>
    public void ResetToDefault()
    {
        ControllerType = ControllerTypeEnum.Unknown;
        Id = 0;
        VendorId = 0;
        ProductId = 0;
        AnalogTriggersPresent = false;
        GyroscopePresent = false;
        AccelerometerPresent = false;
        IsPS2 = false;
        TriggerRumbleMotorPresent = false;
        MotorRumbleMotorPresent = false;
        TouchpadPresent = false;
        AdaptiveTriggersPresent = false;
        ContainerId = Guid.Empty;
        RightHandDevice = false;
    }
}

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class ControllerProfileInfoCollection : BaseSerializable
{
    /// <summary>
    /// Serialized under the name ControllerProfileInfos; the getter leaves out Id 0 slots, and the
    /// setter runs the padding step, so three saved entries load back as a 15-slot array with 12
    /// empty slots.
    /// </summary>
    [JsonProperty(nameof(ControllerProfileInfos))]
    public ControllerProfileInfo[] JSonControllerProfileInfos
    {
        get
        {
            return ControllerProfileInfos.Where(item => item.Id != 0).ToArray();
        }
        set
        {
            ControllerProfileInfos = value;
            CreateResizeProfileCollection();
        }
    }

    [JsonProperty(nameof(ControllerFamily))]
    [JsonConverter(typeof(StringEnumConverter))]
    public ControllerFamily ControllerFamily { get; set; } = ControllerFamily.Unknown;

    public ControllerProfileInfo[] ControllerProfileInfos { get; set; }

    #region public functions
    public ControllerProfileInfoCollection()
    {
        CreateResizeProfileCollection();
    }

    protected ControllerProfileInfoCollection(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Padding after base deserialization ensures that a record read through this path also
        // ends up with non-null slots.
        CreateResizeProfileCollection();
    }

    #endregion public functions

    #region private method
    /// <summary>
    /// Brings the array to at least 15 slots and replaces each null slot with an empty entry;
    /// longer arrays keep their length.
    /// </summary>
    private void CreateResizeProfileCollection()
    {
        if (ControllerProfileInfos == null)
        {
            ControllerProfileInfos = new ControllerProfileInfo[15];
        }
        else if (ControllerProfileInfos.Length < 15)
        {
            // Array.Resize needs a ref variable, and a property cannot be passed by ref, so the
            // array goes through a local and is then assigned back.
            var tempArray = ControllerProfileInfos;
            Array.Resize(ref tempArray, 15);
            ControllerProfileInfos = tempArray;
        }

        for (var i = 0; i < ControllerProfileInfos.Length; i++)
        {
            if (ControllerProfileInfos[i] == null)
            {
                ControllerProfileInfos[i] = new ControllerProfileInfo();
            }
        }
    }

    private int GetControllerTypeEnumItemsCount()
    {
        return this.GetAdditionalParametersMember<int>("ControllerTypeEnumItemsCount");
    }

    private void SetControllerTypeEnumItemsCount(int value)
    {
        this.SetAdditionalParametersMember("ControllerTypeEnumItemsCount", value);
    }
    #endregion private method

    #region public method
    public void UpdateControllerTypeEnumItemsCount()
    {
        // Records the current count of enum names, so that ShouldRefreshControllerProfileInfos
        // returns false until the enum grows.
        SetControllerTypeEnumItemsCount(Enum.GetNames(typeof(ControllerTypeEnum)).Length);
    }

    public bool ShouldRefreshControllerProfileInfos()
    {
        // True when the stored count is lower than the current one, for example a stored 40
        // against 42 names today.
        return GetControllerTypeEnumItemsCount() < Enum.GetNames(typeof(ControllerTypeEnum)).Length;
    }

    public bool IsAnyLEDDeviceSupportedPresent(ControllerProfileInfoCollection controllerInfo)
    {
        return GetLEDSupportedDevicesEnum(controllerInfo).Any();
    }

    public bool IsAnyGamepadAdaptiveTriggerPresent()
    {
        // Checks every slot, including empty ones, for adaptive triggers on a gamepad-type
        // controller.
        return ControllerProfileInfos.Any(x => x.AdaptiveTriggersPresent && x.ControllerType.IsGamepad());
    }


    /// <summary>
    /// Maps each slot's controller type to an LED device kind, drops types with no mapping, and
    /// keeps each kind once, in the order first seen.
    /// </summary>
    public List<LEDSupportedDevice> GetLEDSupportedDevicesEnum(ControllerProfileInfoCollection controllerInfo)
    {
        var controllerTypes = controllerInfo.ControllerProfileInfos.Select(controllerProfileInfos => controllerProfileInfos.ControllerType);

        var supportedLEDsTypeList = new List<LEDSupportedDevice>();

        foreach (var controllerType in controllerTypes)
        {
            var convertedControllerType = controllerType.ConvertEnumToLEDSupportedType();

            if (!convertedControllerType.HasValue)
            {
                continue;
            }

            supportedLEDsTypeList.AddIfNotContains(convertedControllerType.Value);
        }

        return supportedLEDsTypeList;
    }
    #endregion public method
}
