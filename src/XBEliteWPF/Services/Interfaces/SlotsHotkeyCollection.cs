using System.Collections.ObjectModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace XBEliteWPF.Services.Interfaces
{
    /// <summary>
    /// The hotkeys that switch a controller to each of its four slots: per slot, the buttons that
    /// make up the combination and whether the hotkey is on. A new collection has every slot off
    /// with no buttons.
    /// </summary>
    public class SlotsHotkeyCollection
    {
        public ObservableCollection<AssociatedControllerButton> Slot1AssociatedButtonCollection { get; set; } = new ObservableCollection<AssociatedControllerButton>();

        public ObservableCollection<AssociatedControllerButton> Slot2AssociatedButtonCollection { get; set; } = new ObservableCollection<AssociatedControllerButton>();

        public ObservableCollection<AssociatedControllerButton> Slot3AssociatedButtonCollection { get; set; } = new ObservableCollection<AssociatedControllerButton>();

        public ObservableCollection<AssociatedControllerButton> Slot4AssociatedButtonCollection { get; set; } = new ObservableCollection<AssociatedControllerButton>();

        public bool IsSlot1Enabled { get; set; }

        public bool IsSlot2Enabled { get; set; }

        public bool IsSlot3Enabled { get; set; }

        public bool IsSlot4Enabled { get; set; }
    }
}
