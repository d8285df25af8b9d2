/*
 * Stores LED settings per supported device in an observable dictionary keyed by device and
 * persisted as application data. After loading, it adds defaults for user-available devices
 * missing from the stored data. It then relays every device's OnLEDSettingsChanged through its own
 * event. It also reports whether any LED feature is switched on for a given controller or for all
 * available devices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using reWASDCommon.Enums;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.DataModels.GamepadActiveProfiles;
using JalraLia.NET.Common.Utils;



namespace XBEliteWPF.Infrastructure.LED
{
    #region AppSettings.json

    [Serializable]
    public class LEDSettingsGlobal : AppDataUserImpersonalizedSerializable<LEDSettingsGlobal>
    {
        public event EventHandler OnLEDSettingsChanged;
        public void RaiseOnLEDSettingsChanged() => OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);

        public ObservableDictionary<LEDSupportedDevice, LEDSettingsGlobalPerDevice> LEDSettingsGlobalDictionary { get; private set; } = new ObservableDictionary<LEDSupportedDevice, LEDSettingsGlobalPerDevice>();

        public LEDSettingsGlobal()
        {
        }

        public LEDSettingsGlobal(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void OnAfterLoaded()
        {
            base.OnAfterLoaded();

            // Если каких-то девайсов не хватает - добавляем недостающие по умолчанию
            var userItems = reWASDCommon.Enums.LEDSupportedDeviceHelper.GetUserAvailableItems();
            // Each available device is checked by key, so entries for devices no longer available
            // do not stop missing ones being added.
            if (userItems.Any(d => !LEDSettingsGlobalDictionary.ContainsKey(d)))
            {
                // Devices already present keep their stored settings. Entries for devices not in
                // userItems are kept, not removed.
                foreach (var device in userItems)
                {
                    if (!LEDSettingsGlobalDictionary.ContainsKey(device)) // если нет нужного - добавляем (например, при апгрейде после обновления до версии с девайсом, которого не было раньше)
                    {
                        LEDSettingsGlobalDictionary[device] = new LEDSettingsGlobalPerDevice(device);
                    }
                }
            }

            // Runs on every value, including ones just added. Each call to OnAfterLoaded adds one
            // more handler per device.
            LEDSettingsGlobalDictionary.ForEachValue(ledSettings =>
            {
                ledSettings.OnLEDSettingsChanged += (s, e) => RaiseOnLEDSettingsChanged();
            });
        }

        /// <summary>
        /// Reads expect an entry for the device, which OnAfterLoaded and GenerateDefaultInstance
        /// provide for every user-available device.
        /// </summary>
        public LEDSettingsGlobalPerDevice this[LEDSupportedDevice key]
        {
            get => LEDSettingsGlobalDictionary[key];
            set => LEDSettingsGlobalDictionary[key] = value;
        }

        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<LEDSupportedDevice, LEDSettingsGlobalPerDevice>> GetEnumerator()
        {
            return LEDSettingsGlobalDictionary.GetSimpleEnumerator();
        }

        /// <summary>
        /// Builds a fresh instance with one default entry per user-available device. It does not
        /// wire up the event relaying that OnAfterLoaded adds.
        /// </summary>
        protected override LEDSettingsGlobal GenerateDefaultInstance()
        {
            var result = new LEDSettingsGlobal();

            foreach (var device in LEDSupportedDeviceHelper.GetUserAvailableItems())
            {
                result[device] = new LEDSettingsGlobalPerDevice(device);
            }

            return result;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a device qualifies in three cases. The first
        /// is slot and shift color change being allowed and switched on for the controller or the
        /// microphone. The second is player LED indication being allowed with a mode other than
        /// Never. The third is custom player LED indication being allowed. The first device that
        /// qualifies returns true, and a controller with no LED devices returns false.
        /// </summary>
        public bool IsLEDSettingsEnabled(ControllerProfileInfoCollection controllerInfo)
        {
            foreach (var items in controllerInfo.GetLEDSupportedDevicesEnum(controllerInfo))
            {
                if (this[items].IsChangeColorOnSlotAndShiftChangeAllowed == true &&
                    (this[items].IsChangeColorOnSlotAndShiftChange == true ||
                    this[items].IsMicrophoneChangeColorOnSlotAndShiftChange == true) ||
                    (this[items].IsPlayerLEDIndicationAllowed == true &&
                    this[items].PlayerLedMode != PlayerLEDMode.Never) ||
                    this[items].IsPlayerLEDCustomIndicationAllowed == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsLEDSettingsEnabled across every user-available device, except that custom
        /// player LED indication is not checked. A device with only that allowed therefore gives
        /// false here.
        /// </summary>
        public bool IsAnyLEDSettingsEnabled()
        {
            foreach (var items in LEDSupportedDeviceHelper.GetUserAvailableItems())
            {
                if (this[items].IsChangeColorOnSlotAndShiftChangeAllowed == true &&
                    (this[items].IsChangeColorOnSlotAndShiftChange == true ||
                    this[items].IsMicrophoneChangeColorOnSlotAndShiftChange == true) ||
                    (this[items].IsPlayerLEDIndicationAllowed == true &&
                    this[items].PlayerLedMode != PlayerLEDMode.Never))
                    return true;
            }
            return false;
        }

    }

    #endregion
}
