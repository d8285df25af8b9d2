/*
 * Holds devices keyed by an ID string and keeps each device's type in the inherited
 * AdditionalParameters dictionary rather than in a field of its own. InitializedDevices is a list
 * of these devices with its own parameter dictionary and lookups that match a simple ID as a
 * substring of a composite ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using reWASDCommon.ViewModel.Base;

namespace reWASDCommon.DataModels.InitializedDevicesCollection;

[Serializable]
public class InitializedDevice : BaseSerializable
{
    public string ID { get; set; }

    /// <summary>
    /// Reads back as an empty string when no "DeviceType" entry was stored, for example after the
    /// one-argument constructor.
    /// </summary>
    public string DeviceType => AdditionalParameters.TryGetValue( "DeviceType", out var value ) ? value : "";


    public InitializedDevice()
    {
    }

    public InitializedDevice( string id )
    {
        ID = id;
    }

    public InitializedDevice( string id, string deviceType )
    {
        ID = id;
        // A null or empty type stores no entry, so DeviceType then returns an empty string.
        if (!string.IsNullOrEmpty(deviceType)) AdditionalParameters["DeviceType"] = deviceType;
    }

    protected InitializedDevice( SerializationInfo info, StreamingContext context ) : base( info, context )
    {
    }
}

[Serializable]
public class InitializedDevices : List<InitializedDevice>
{
    /// <summary>
    /// Separate from each device's own parameters, and the copy constructor leaves it empty.
    /// </summary>
    public readonly Dictionary<string, string> AdditionalParameters = new();


    public InitializedDevices()
    {
    }

    public InitializedDevices( IEnumerable<InitializedDevice> col ) : this()
    {
        foreach (var cd in col)
            Add( cd );
    }

    public InitializedDevice FindCompositeForSimple( string Id )
    {
        // The first device whose ID contains Id as a substring wins, or null when none does; for
        // example Id "12" matches the ID "5;123".
        return this.FirstOrDefault( cd => cd.ID.Contains( Id ) );
    }

    public InitializedDevice FindCompositeForSimple(ulong controllerId)
    {
        // Matches on the decimal text of controllerId, so 42 is searched as "42" with the same
        // substring rule.
        return this.FirstOrDefault( cd => cd.ID.Contains( controllerId.ToString() ) );
    }
}
