/*
 * Pairs a device ID string with its peripheral physical type and keeps these records in a sortable
 * observable collection. The collection finds a record by the controller id's decimal text inside
 * the ID. It also carries a string dictionary through binary serialization on its own.
 */
using JalraLia.NET.Common.Utils.Clases;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using reWASDCommon.ViewModel.Base;

namespace XBEliteWPF.DataModels.PeripheralDevicesCollection;

[Serializable]
public class PeripheralDevice : BaseSerializable
{
    public PeripheralPhysicalType PeripheralPhysicalType { get; set; }

    public string ID { get; set; }

    public PeripheralDevice()
    {
    }

    public PeripheralDevice(string id, PeripheralPhysicalType ppt)
    {
        ID = id;
        PeripheralPhysicalType = ppt;
    }

    protected PeripheralDevice(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}

[Serializable]
public class PeripheralDevices : SortableObservableCollection<PeripheralDevice>
{
    public readonly Dictionary<string, string> AdditionalParameters = new();

    public PeripheralDevices()
    {
    }

    public PeripheralDevices(IEnumerable<PeripheralDevice> col) : this()
    {
        foreach (var peripheralDevice in col)
        {
            Add(peripheralDevice);
        }
    }

    /// <summary>
    /// Returns the first device whose ID contains the decimal text of the id, so 7 matches "17"
    /// too.
    /// </summary>
    public PeripheralDevice FindCompositeForSimple(ulong controllerId)
    {
        return this.FirstOrDefault((cd) =>
        {
            return cd.ID.Contains(controllerId.ToString());
        });
    }

    protected PeripheralDevices(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Reads the dictionary only if an entry with its name is present; otherwise the empty one
        // from the field initializer stays.
        var infoEnumerator = info.GetEnumerator();
        while (infoEnumerator.MoveNext())
        {
            if (infoEnumerator.Current.Name == nameof(AdditionalParameters))
            {
                AdditionalParameters = (Dictionary<string, string>)info.GetValue(nameof(AdditionalParameters), typeof(Dictionary<string, string>));

            }
        }
    }

    /// <summary>
    /// Writes the base data first, then the dictionary under the name the serialization constructor
    /// looks for.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(nameof(AdditionalParameters), AdditionalParameters);
    }
}
