/*
 * Holds the list of colour entries for one profile slot and reports changes to them through
 * OnLEDSettingsChanged. The normal constructor fills the list with defaults, hooks the entries and
 * then assigns modes. The loading constructor calls the same default fill with device colours off
 * and no specific device, and it assigns no per-slot modes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.ViewModel.Base;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Settings;

[Serializable]
public class LEDSettingsPerSlot : BaseSerializable, ILEDSettingsPerCollectionContainer, ISettingsChanger
{
    public Slot Slot { get; set; }
    public List<LEDSettingsPerCollection> LEDSettings { get; set; }

    public event EventHandler OnLEDSettingsChanged;

    public void RaiseOnLEDSettingsChanged()
    {
        OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A microphone slot sets Solid on its first entry only and skips the per-slot mode. Otherwise
    /// every entry gets the slot's mode; for example, Slot3 sets Heartbeat on all of its entries.
    /// </summary>
    public LEDSettingsPerSlot(Slot slot, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
    {
        Slot = slot;
        this.SetDefaultLEDSettingsPerCollections(forceRecreate: true, device, isMicrophone);
        this.AttachOnSettingsChanged();

        if (isMicrophone)
        {
            LEDSettings[0].LEDColorMode = LEDColorMode.Solid;
            return;
        }

        LEDColorMode ledColorMode;

        switch (slot)
        {
            case Slot.Slot1:
                ledColorMode = LEDColorMode.Solid;
                break;
            case Slot.Slot2:
                ledColorMode = LEDColorMode.Shimmer;
                break;
            case Slot.Slot3:
                ledColorMode = LEDColorMode.Heartbeat;
                break;
            case Slot.Slot4:
                ledColorMode = LEDColorMode.Breath;
                break;
            // Any other Slot value throws, after the default entries have already been built and
            // hooked.
            default:
                throw new ArgumentOutOfRangeException(nameof(slot), slot, null);
        }

        // The null-conditional call skips the loop if the default fill left the list null.
        LEDSettings?.ForEach(item => { item.LEDColorMode = ledColorMode; });
    }

    protected LEDSettingsPerSlot(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        this.SetDefaultLEDSettingsPerCollections(false, LEDSupportedDevice.DeviceIndependant, false);
        this.AttachOnSettingsChanged();
    }
}
