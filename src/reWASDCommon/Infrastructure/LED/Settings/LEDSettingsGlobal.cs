/*
 * Persists one per-device global light setting for each user-available device type. After loading,
 * it adds defaults for missing types, keeps existing entries, and forwards every entry's change
 * event to a single OnLEDSettingsChanged. The default instance gets a fresh entry for each
 * available type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using reWASDCommon.DataModels.GamepadActiveProfiles;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	[Serializable]
	public class LEDSettingsGlobal : AppDataUserImpersonalizedSerializable<LEDSettingsGlobal>
	{
		public event EventHandler OnLEDSettingsChanged;

		public void RaiseOnLEDSettingsChanged()
		{
			this.OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Starts empty. Only this class can replace the dictionary, but the dictionary's contents
		/// can be changed from outside.
		/// </summary>
		public Dictionary<LEDSupportedDevice, LEDSettingsGlobalPerDevice> LEDSettingsGlobalDictionary { get; private set; } = new Dictionary<LEDSupportedDevice, LEDSettingsGlobalPerDevice>();

		public LEDSettingsGlobal()
		{
		}

		public LEDSettingsGlobal(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void OnAfterLoaded()
		{
			base.OnAfterLoaded();
			List<LEDSupportedDevice> userAvailableItems = LEDSupportedDeviceHelper.GetUserAvailableItems();
			if (userAvailableItems.Any(item => !this.LEDSettingsGlobalDictionary.ContainsKey(item)))
			{
				foreach (LEDSupportedDevice item in userAvailableItems)
				{
					if (!this.LEDSettingsGlobalDictionary.ContainsKey(item))
					{
						this.LEDSettingsGlobalDictionary[item] = new LEDSettingsGlobalPerDevice(item);
					}
				}
			}
			// Every entry is subscribed here, so running this again adds duplicate handlers.
			foreach (var (_, lEDSettingsGlobalPerDevice2) in this.LEDSettingsGlobalDictionary)
			{
				lEDSettingsGlobalPerDevice2.OnLEDSettingsChanged += delegate
				{
					this.RaiseOnLEDSettingsChanged();
				};
			}
		}

		/// <summary>
		/// Reading a missing key throws. Setting a key adds or replaces the entry but does not
		/// subscribe to its change event.
		/// </summary>
		public LEDSettingsGlobalPerDevice this[LEDSupportedDevice key]
		{
			get
			{
				return this.LEDSettingsGlobalDictionary[key];
			}
			set
			{
				this.LEDSettingsGlobalDictionary[key] = value;
			}
		}

		protected override LEDSettingsGlobal GenerateDefaultInstance()
		{
			LEDSettingsGlobal lEDSettingsGlobal = new LEDSettingsGlobal();
			foreach (LEDSupportedDevice userAvailableItem in LEDSupportedDeviceHelper.GetUserAvailableItems())
			{
				lEDSettingsGlobal[userAvailableItem] = new LEDSettingsGlobalPerDevice(userAvailableItem);
			}
			return lEDSettingsGlobal;
		}
	}
}
