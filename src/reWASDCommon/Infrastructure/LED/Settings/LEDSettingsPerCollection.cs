/*
 * Holds one colour entry inside a slot, tied through ShiftIndex to a position in
 * LedConstants.ColorCollection. That position supplies the default colour that IsDefault compares
 * against and that ResetToDefaults restores, so ShiftIndex must stay within the collection's
 * range. Because JSON serialization is opt-in, this class writes only ShiftIndex and IsDefault, in
 * addition to whatever the base class marks.
 */
using System;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using JalraLia.NET.Base.ColorStuff;
using System.Runtime.Serialization;

namespace reWASDCommon.Infrastructure.LED.Settings;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class LEDSettingsPerCollection : LEDSettingsBasic
{
    public LEDSettingsPerCollection(int shiftIndex, Color color, LEDSupportedDevice ledSupportedDevice = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false) : base(color, LEDColorMode.None, true, ledSupportedDevice, isMicrophone)
    {
        ShiftIndex = shiftIndex;
    }

    protected LEDSettingsPerCollection(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [JsonProperty("ShiftIndex")]
    public int ShiftIndex { get; set; }
    /// <summary>
    /// Default means the same A, R, G and B values as ColorCollection[ShiftIndex], mode None and
    /// IsLoop on. For example, an entry that is reset to defaults and then set to Solid reads
    /// false. An out-of-range index throws, including when the JSON serializer reads this property.
    /// </summary>
    [JsonProperty("IsDefault")]
    public bool IsDefault => (ShiftIndex >= 0 && ShiftIndex < LedConstants.ColorCollection.Count) 
        ? LEDColor.A == LedConstants.ColorCollection[ShiftIndex].A 
                  && LEDColor.R == LedConstants.ColorCollection[ShiftIndex].R 
                  && LEDColor.G == LedConstants.ColorCollection[ShiftIndex].G 
                  && LEDColor.B == LedConstants.ColorCollection[ShiftIndex].B 
                  && LEDColorMode == LEDColorMode.None
                  && IsLoop
        : throw new ArgumentOutOfRangeException();

    private object _collectionBrush;
    /// <summary>
    /// Compared by reference, so a notification is sent only when a different object is assigned.
    /// It has no JSON attribute, so it is not written.
    /// </summary>
    public object CollectionBrush
    {
        get
        {
            return _collectionBrush;
        }
        set
        {
            if (value != _collectionBrush)
            {
                _collectionBrush = value;
                OnPropertyChanged(nameof(CollectionBrush));
            }
        }
    }
    private object _collectionDrawing;
    /// <summary>
    /// Follows the same rules as CollectionBrush: compared by reference, notified only when a
    /// different object is assigned, and not written to JSON.
    /// </summary>
    public object CollectionDrawing
    {
        get
        {
            return _collectionDrawing;
        }
        set
        {
            if (value != _collectionDrawing)
            {
                _collectionDrawing = value;
                OnPropertyChanged(nameof(CollectionDrawing));
            }
        }
    }
    private void ResetToDefaultsByIndex(int index)
    {
        LEDColor = new zColor(LedConstants.ColorCollection[index]);
        LEDColorMode = LEDColorMode.None;
        IsLoop = true;
    }

    public void ResetToDefaults()
    {
        // The range is checked here because the private reset indexes the collection directly.
        if (ShiftIndex < 0 || ShiftIndex >= LedConstants.ColorCollection.Count)
            throw new ArgumentOutOfRangeException();
        
        ResetToDefaultsByIndex(ShiftIndex);
    }

    /// <summary>
    /// ShiftIndex is copied first, and then the base copies the shared light values.
    /// </summary>
    public void CopyTo(LEDSettingsPerCollection item)
    {
        item.ShiftIndex = ShiftIndex;
        base.CopyTo(item);
    }
}
