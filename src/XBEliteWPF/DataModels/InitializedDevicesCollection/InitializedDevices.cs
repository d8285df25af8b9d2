/*
 * Keeps records of initialized devices in a sortable observable collection, and finds the first
 * record whose composite ID contains a given simple ID. Each device stores its type in the base
 * class's AdditionalParameters dictionary rather than in a property. The collection's own
 * AdditionalParameters goes through binary serialization by hand, in GetObjectData and in the
 * serialization constructor.
 */
using JalraLia.NET.Common.Utils.Clases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace XBEliteWPF.DataModels.InitializedDevicesCollection;

[Serializable]
public class InitializedDevice : ViewModels.Base.BaseSerializable
{
    #region public props

    public string ID { get; set; }

    /// <summary>
    /// Returns an empty string when no type was stored, which also covers construction with a null
    /// or empty type.
    /// </summary>
    public string DeviceType
    {
        get
        {
            if (!AdditionalParameters.TryGetValue(nameof(DeviceType), out var deviceType))
            {
                return "";
            }
            return deviceType;
        }
    }

    #endregion public props

    #region public functions

    public InitializedDevice()
    {
    }
    public InitializedDevice(string id)
    {
        ID = id;
    }

    public InitializedDevice(string id, string deviceType)
    {
        ID = id;
        if (!string.IsNullOrEmpty(deviceType))
        {
            AdditionalParameters[nameof(DeviceType)] = deviceType;
        }
    }

    protected InitializedDevice(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion public functions
}

[Serializable]
public class InitializedDevices : SortableObservableCollection<InitializedDevice>
{
    #region public props

    public readonly Dictionary<string, string> AdditionalParameters = new();

    #endregion public props

    #region public methods

    public InitializedDevices()
    {
    }

    public InitializedDevices(IEnumerable<InitializedDevice> col) : this()
    {
        foreach (var InitializedDevice in col)
        {
            Add(InitializedDevice);
        }
    }

    /// <summary>
    /// Matches by substring, so the first device whose ID contains the given text wins, in
    /// collection order.
    /// </summary>
    public InitializedDevice FindCompositeForSimple(string Id)
    {
        return this.FirstOrDefault((cd) =>
        {
            return cd.ID.Contains(Id);
        });
    }

    /// <summary>
    /// Looks for the decimal text of the id, so 42 matches any ID that contains "42".
    /// </summary>
    public InitializedDevice FindCompositeForSimple(ulong controllerId)
    {
        return this.FirstOrDefault((cd) =>
        {
            return cd.ID.Contains(controllerId.ToString());
        });
    }

    #endregion public methods

    #region protected methods

    protected InitializedDevices(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Scanning the entries avoids SerializationInfo.GetValue, which throws when a name is
        // absent, so data saved without the dictionary still loads with an empty one.
        var infoEnumerator = info.GetEnumerator();
        while (infoEnumerator.MoveNext())
        {
            if (infoEnumerator.Current.Name == nameof(AdditionalParameters))
            {
                AdditionalParameters = (Dictionary<string, string>)info.GetValue(nameof(AdditionalParameters), typeof(Dictionary<string, string>));

            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(nameof(AdditionalParameters), AdditionalParameters);
    }

    #endregion protected methods
}
