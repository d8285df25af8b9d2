/*
 * Holds LED settings for four slots and exposes them by Slot key, both typed and through the
 * object-based GetValueByKey. Init first creates slot objects, either all of them or only the
 * missing ones. It then subscribes to each slot's OnLEDSettingsChanged, so any change is forwarded
 * as a RaiseOnLEDSettingsChanged call on the given settings changer. The order matters:
 * subscribing dereferences all four slots, so they must exist before AttachOnSettingsChanged runs.
 */
using Newtonsoft.Json;
using JalraLia.NET.Base.Interfaces;
using reWASDCommon.Enums;
using System;
using XBEliteWPF.Infrastructure.LED;
using XBEliteWPF.ViewModels.Base;

namespace reWASDCommon.Infrastructure.LED
{
    public class LEDSlotsSettings : IIndexable<LEDSettingsPerSlot, Slot>, IIndexable
    {
        public LEDSettingsPerSlot Slot1LEDSettings
        {
            get;
            set;
        }

        public LEDSettingsPerSlot Slot2LEDSettings
        {
            get;
            set;
        }

        public LEDSettingsPerSlot Slot3LEDSettings
        {
            get;
            set;
        }

        public LEDSettingsPerSlot Slot4LEDSettings
        {
            get;
            set;
        }

        public object GetValueByKey(object key)
        {
            // Keys that are not Slot return null, while a Slot outside Slot1 to Slot4 still throws
            // from the indexer.
            if(key is Slot)
            {
                Slot k = (Slot)key;
                return this[k];
            }
            return null;
        }

        public LEDSettingsPerSlot this[Slot key]
        {
            get
            {
                // Each Slot value maps to one property; values beyond the four cases throw
                // ArgumentOutOfRangeException instead of returning null.
                switch(key)
                {
                    case Slot.Slot1:
                        {
                            return this.Slot1LEDSettings;
                        }
                    case Slot.Slot2:
                        {
                            return this.Slot2LEDSettings;
                        }
                    case Slot.Slot3:
                        {
                            return this.Slot3LEDSettings;
                        }
                    case Slot.Slot4:
                        {
                            return this.Slot4LEDSettings;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException("key", key, null);
                        }                       
                }
            }
            set
            {
                // Assigning here only stores the object; it is not subscribed until
                // AttachOnSettingsChanged runs for it.
                switch (key)
                {
                    case Slot.Slot1:
                        {
                            Slot1LEDSettings = value;
                            break;
                        }
                    case Slot.Slot2:
                        {
                            Slot2LEDSettings = value;
                            break;
                        }
                    case Slot.Slot3:
                        {
                            Slot3LEDSettings = value;
                            break;
                        }
                    case Slot.Slot4:
                        {
                            Slot4LEDSettings = value;
                            break;
                        }
                    default:
                        {
                            throw new ArgumentOutOfRangeException("key", key, null);
                        }
                }
            }
        }

        /// <summary>
        /// forceRecreate defaults to true, which replaces all four slots; passing false keeps any
        /// slot already set and only fills the null ones.
        /// </summary>
        public void Init(ISettingsChanger settingsChanger, bool isMicrophone, bool forceRecreate = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant)
        {
            CreateSlots(isMicrophone, forceRecreate, device);
            AttachOnSettingsChanged(settingsChanger);
        }

        private void CreateSlots(bool isMicrophone, bool forceRecreate, LEDSupportedDevice device)
        {
            // Each slot gets its own Slot key plus the shared device kind and microphone flag.
            if (forceRecreate || Slot1LEDSettings == null)
            {
                this.Slot1LEDSettings = new LEDSettingsPerSlot(Slot.Slot1, device, isMicrophone);
            }
            if (forceRecreate || Slot2LEDSettings == null)
            {
                this.Slot2LEDSettings = new LEDSettingsPerSlot(Slot.Slot2, device, isMicrophone);
            }
            if (forceRecreate || Slot3LEDSettings == null)
            {
                this.Slot3LEDSettings = new LEDSettingsPerSlot(Slot.Slot3, device, isMicrophone);
            }
            if (forceRecreate || Slot4LEDSettings == null)
            {
                this.Slot4LEDSettings = new LEDSettingsPerSlot(Slot.Slot4, device, isMicrophone);
            }
        }

        /// <summary>
        /// Each call adds another handler to the current slot objects, so calling Init again with
        /// forceRecreate false raises the changer twice per change. The handlers ignore sender and
        /// args, so the changer is not told which slot changed.
        /// </summary>
        private void AttachOnSettingsChanged(ISettingsChanger settingsChanger)
        {
            this.Slot1LEDSettings.OnLEDSettingsChanged += (sender, args) => { settingsChanger.RaiseOnLEDSettingsChanged(); };
            this.Slot2LEDSettings.OnLEDSettingsChanged += (sender, args) => { settingsChanger.RaiseOnLEDSettingsChanged(); };
            this.Slot3LEDSettings.OnLEDSettingsChanged += (sender, args) => { settingsChanger.RaiseOnLEDSettingsChanged(); };
            this.Slot4LEDSettings.OnLEDSettingsChanged += (sender, args) => { settingsChanger.RaiseOnLEDSettingsChanged(); };
        }

    }
}
