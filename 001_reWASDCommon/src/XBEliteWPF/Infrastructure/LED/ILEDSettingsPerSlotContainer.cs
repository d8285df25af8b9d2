namespace XBEliteWPF.Infrastructure.LED
{
    /// <summary>
    /// Holds LED settings for the four profile slots and raises one change event for all of them
    /// via ISettingsChanger.
    /// </summary>
    public interface ILEDSettingsPerSlotContainer : ISettingsChanger
    {
        LEDSettingsPerSlot Slot1LEDSettings { get; set; }

        LEDSettingsPerSlot Slot2LEDSettings { get; set; }

        LEDSettingsPerSlot Slot3LEDSettings { get; set; }

        LEDSettingsPerSlot Slot4LEDSettings { get; set; }
    }
}
