/*
 * Groups the four profile-slot settings and lets callers reach them by Slot key, through either
 * the typed indexer or the untyped GetValueByKey. Init is the entry point. It creates the slots,
 * then hooks each slot's change event to the given ISettingsChanger so that the owner raises its
 * own notification.
 */
using System;
using JalraLia.NET.Base.Interfaces;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Settings;

public class LEDSlotsSettings : IIndexable<LEDSettingsPerSlot, Slot>
{
    public LEDSettingsPerSlot Slot1LEDSettings { get; set; }
    public LEDSettingsPerSlot Slot2LEDSettings { get; set; }
    public LEDSettingsPerSlot Slot3LEDSettings { get; set; }
    public LEDSettingsPerSlot Slot4LEDSettings { get; set; }

    /// <summary>
    /// Returns null for a key that is not a Slot. A Slot value outside Slot1 to Slot4 throws from
    /// the indexer.
    /// </summary>
    public object GetValueByKey(object key)
    {
        if (key is Slot slot) return this[slot];

        return null;
    }

    /// <summary>
    /// The getter and setter map the same four keys to the four properties, and any other key
    /// throws in both.
    /// </summary>
    public LEDSettingsPerSlot this[Slot key]
    {
        get
        {
            return key switch
            {
                Slot.Slot1 => Slot1LEDSettings,
                Slot.Slot2 => Slot2LEDSettings,
                Slot.Slot3 => Slot3LEDSettings,
                Slot.Slot4 => Slot4LEDSettings,
                _ => throw new ArgumentOutOfRangeException(nameof(key), key, null)
            };
        }
        set
        {
            switch (key)
            {
                case Slot.Slot1:
                    Slot1LEDSettings = value;
                    break;
                case Slot.Slot2:
                    Slot2LEDSettings = value;
                    break;
                case Slot.Slot3:
                    Slot3LEDSettings = value;
                    break;
                case Slot.Slot4:
                    Slot4LEDSettings = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(key), key, null);
            }
        }
    }

    /// <summary>
    /// Creation has to come before attaching, because attaching dereferences all four slots.
    /// </summary>
    public void Init(ISettingsChanger settingsChanger, bool isMicrophone, bool forceRecreate = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant)
    {
        CreateSlots(isMicrophone, forceRecreate, device);
        AttachOnSettingsChanged(settingsChanger);
    }

    /// <summary>
    /// With forceRecreate true, all four slots are replaced. With false, only null slots are filled
    /// and loaded ones are kept, for example when only slot 2 is null.
    /// </summary>
    private void CreateSlots(bool isMicrophone, bool forceRecreate, LEDSupportedDevice device)
    {
        if (forceRecreate || Slot1LEDSettings == null) Slot1LEDSettings = new LEDSettingsPerSlot(Slot.Slot1, device, isMicrophone);
        if (forceRecreate || Slot2LEDSettings == null) Slot2LEDSettings = new LEDSettingsPerSlot(Slot.Slot2, device, isMicrophone);
        if (forceRecreate || Slot3LEDSettings == null) Slot3LEDSettings = new LEDSettingsPerSlot(Slot.Slot3, device, isMicrophone);
        if (forceRecreate || Slot4LEDSettings == null) Slot4LEDSettings = new LEDSettingsPerSlot(Slot.Slot4, device, isMicrophone);
    }

    /// <summary>
    /// Each call adds a new handler. A slot kept across repeated Init calls therefore forwards each
    /// change once per call.
    /// </summary>
    private void AttachOnSettingsChanged(ISettingsChanger settingsChanger)
    {
        Slot1LEDSettings.OnLEDSettingsChanged += delegate { settingsChanger.RaiseOnLEDSettingsChanged(); };
        Slot2LEDSettings.OnLEDSettingsChanged += delegate { settingsChanger.RaiseOnLEDSettingsChanged(); };
        Slot3LEDSettings.OnLEDSettingsChanged += delegate { settingsChanger.RaiseOnLEDSettingsChanged(); };
        Slot4LEDSettings.OnLEDSettingsChanged += delegate { settingsChanger.RaiseOnLEDSettingsChanged(); };
    }
}
