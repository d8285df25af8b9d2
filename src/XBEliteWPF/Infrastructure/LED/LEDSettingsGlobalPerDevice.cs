/*
 * Holds one device's global LED configuration: slot settings for the main LED and, when the device
 * has one, the microphone LED, plus battery-low, battery-critical and device-connected colour
 * settings, player LED modes and on/off flags. Every capability check is delegated to an extension
 * method on Device. Each flag setter and every nested LEDSettingsBasic's OnSettingsChanged feed
 * into RaiseOnLEDSettingsChanged, so one subscription to OnLEDSettingsChanged reports any change.
 * There are three constructors: a parameterless one, a device-specific one that turns features on
 * by capability, and a deserialization one that fills in missing parts and reads legacy slot
 * entries.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.LED;
using reWASDCommon.Utils;

using XBEliteWPF.Utils.Extensions;
using reWASDCommon.Enums;
using XBEliteWPF.ViewModels.Base;

namespace XBEliteWPF.Infrastructure.LED
{
	[Serializable]
	public class LEDSettingsGlobalPerDevice : BaseSerializable, ISettingsChanger
	{
		#region Fields

		public bool IsExclusiveLEDAccessAllowed => Device.IsExclusiveLEDAccessAllowed();
		
		public bool IsPlayerLEDIndicationAllowed => Device.IsPlayerLEDIndicationAllowed();

		public bool IsPlayerLEDCustomIndicationAllowed => Device.IsPlayerLEDCustomIndicationAllowed();

		public bool IsChangeColorOnSlotAndShiftChangeAllowed => Device.IsChangeColorOnSlotAndShiftChangeAllowed();

		public bool IsBatteryColorIndicationAllowed => Device.IsBatteryColorIndicationAllowed();

		public bool IsBatteryLowIndicationAllowed => Device.IsBatteryLowIndicationAllowed();

		public bool IsBatteryCriticalIndicationAllowed => Device.IsBatteryCriticalIndicationAllowed();

		public bool IsAllowedOnDeviceConnected => Device.IsAllowedOnDeviceConnected();

		/// <summary>
		/// True when any of five home-LED capabilities holds; exclusive access and slot/shift
		/// colour change are not part of this test.
		/// </summary>
		public bool IsAnyHomeLedSettings => Device.IsBatteryColorIndicationAllowed() || Device.IsPlayerLEDCustomIndicationAllowed() || Device.IsAllowedOnDeviceConnected() || Device.IsBatteryLowIndicationAllowed() || Device.IsBatteryCriticalIndicationAllowed();

		private bool _isExclusiveAccess;
		private bool _isChangeColorOnSlotAndShiftChange;
		private bool _isMicrophoneChangeColorOnSlotAndShiftChange;
		private bool _isBatteryLowIndication;
		private bool _isBatteryCriticalIndication;
		private bool _isDeviceConnectedLED;

		private LEDEnableMode _playerLEDEnableMode;
		private PlayerLEDMode _playerLedMode;

		#endregion

		#region Accessors

		/// <summary>
		/// Both slot containers are created by initializers that run before any constructor body,
		/// which is why every constructor can call Init on them immediately.
		/// </summary>
		public LEDSlotsSettings LedSlotSettings { get; set; } = new LEDSlotsSettings();
		public LEDSlotsSettings MicrophoneLedSlotSettings { get; set; } = new LEDSlotsSettings();

		public LEDSettingsBasic BatteryLowLEDSettings { get; set; }
		public LEDSettingsBasic BatteryCriticalLEDSettings { get; set; }
		public LEDSettingsBasic DeviceConnectedLEDSettings { get; set; }

		/// <summary>
		/// Device must be assigned before HasMicrophoneLed or any Is...Allowed property is read,
		/// since they all evaluate against it.
		/// </summary>
		public LEDSupportedDevice Device { get; set; }
		public bool HasMicrophoneLed => Device.HasMicrophoneLed();
        
		/// <summary>
		/// Every flag setter follows the same rule: the change event is raised only when
		/// SetProperty reports that the value changed, so repeated assignment of the same value is
		/// silent.
		/// </summary>
		public bool IsExclusiveAccess
		{
			get => _isExclusiveAccess;
			set
			{
				if (SetProperty(ref _isExclusiveAccess, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public LEDEnableMode PlayerLEDEnableMode
		{
			get => _playerLEDEnableMode;
			set
			{
				if (SetProperty(ref _playerLEDEnableMode, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public PlayerLEDMode PlayerLedMode
		{
			get => _playerLedMode;
			set
			{
				if (SetProperty(ref _playerLedMode, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public bool IsDeviceConnectedLED
		{
			get => _isDeviceConnectedLED;
			set
			{
				if (SetProperty(ref _isDeviceConnectedLED, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public bool IsChangeColorOnSlotAndShiftChange
		{
			get => _isChangeColorOnSlotAndShiftChange;
			set
			{
				if (SetProperty(ref _isChangeColorOnSlotAndShiftChange, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public bool IsMicrophoneChangeColorOnSlotAndShiftChange
		{
			get => _isMicrophoneChangeColorOnSlotAndShiftChange;
			set
			{
				if (SetProperty(ref _isMicrophoneChangeColorOnSlotAndShiftChange, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public bool IsBatteryLowIndication
		{
			get => _isBatteryLowIndication;
			set
			{
				if (SetProperty(ref _isBatteryLowIndication, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		public bool IsBatteryCriticalIndication
		{
			get => _isBatteryCriticalIndication;
			set
			{
				if (SetProperty(ref _isBatteryCriticalIndication, value))
				{
					RaiseOnLEDSettingsChanged();
				}
			}
		}

		#endregion

		#region Ctors

		#region public LEDSettingsGlobalPerDevice() - default ctor for proxy class creation

		/// <summary>
		/// Device is never assigned here, so HasMicrophoneLed and the slot Init calls work with the
		/// enum's default value. DeviceConnectedLEDSettings stays null in this constructor.
		/// </summary>
		public LEDSettingsGlobalPerDevice()
		{
			LedSlotSettings.Init(this, isMicrophone: false);
			if (HasMicrophoneLed)
			{
				MicrophoneLedSlotSettings.Init(this, isMicrophone: true);
			}

			BatteryLowLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryLow, Constants.LEDColorModeBatteryLow);
			BatteryLowLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();

			BatteryCriticalLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryCritical, Constants.LEDColorModeBatteryCritical);
			BatteryCriticalLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();	
			
			// No outside handler can be attached yet, so the change event raised by this
			// assignment reaches no subscribers.
			PlayerLEDEnableMode = LEDEnableMode.DeviceIsConnected;
		}

		#endregion

		#region public LEDSettingsGlobalPerDevice(LEDSupportedDevice ledSupportedDevice)

		public LEDSettingsGlobalPerDevice(LEDSupportedDevice ledSupportedDevice)
		{
			Device = ledSupportedDevice;
			// Device is set first because Init and the HasMicrophoneLed check below both depend on
			// it.
			LedSlotSettings.Init(this, isMicrophone: false, device: Device);
            
			if (HasMicrophoneLed)
			{
				MicrophoneLedSlotSettings.Init(this, isMicrophone: true, device: Device);
            }

			BatteryLowLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryLow, Constants.LEDColorModeBatteryLow, ledSupportedDevice: ledSupportedDevice);
			BatteryLowLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();

			BatteryCriticalLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryCritical, Constants.LEDColorModeBatteryCritical, ledSupportedDevice: ledSupportedDevice);
			BatteryCriticalLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();

			PlayerLEDEnableMode = LEDEnableMode.DeviceIsConnected;
			PlayerLedMode = PlayerLEDMode.ControllerConnected;
            
			// DeviceConnectedLEDSettings is created only for devices that allow it; for other
			// devices it remains null after this constructor.
			if (IsAllowedOnDeviceConnected)
			{
				IsDeviceConnectedLED = true;

				// XBoxOneSX takes the monochrome colour constant, and every other device takes the
				// normal device-connected colour.
				var ledColor = ledSupportedDevice == LEDSupportedDevice.XBoxOneSX
							       ? Constants.LEDMonochromeColorDeviceConnected
							       : Constants.LEDColorDeviceConnected;
				
				LEDColorMode ledColorMode = LEDColorMode.Solid;

				// Mode choice: XBoxElite2, Flydigi, DualShock4 and DualSense get Rainbow,
				// XBoxOneSX gets Shimmer, and any other device keeps Solid.
				switch (ledSupportedDevice)
				{
					case LEDSupportedDevice.XBoxElite2:
					case LEDSupportedDevice.Flydigi:
					case LEDSupportedDevice.DualShock4:
					case LEDSupportedDevice.DualSense:
						ledColorMode = LEDColorMode.Rainbow;
						break;
					case LEDSupportedDevice.XBoxOneSX:
						ledColorMode = LEDColorMode.Shimmer;
						break;
				}

				DeviceConnectedLEDSettings = new LEDSettingsBasic(ledColor, ledColorMode, isCanChangeAlpha: true, ledSupportedDevice: ledSupportedDevice);
				DeviceConnectedLEDSettings.SetLEDColor(ledColor);
				DeviceConnectedLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();
			}

			// Each remaining feature is switched on by default only when the device supports it;
			// unsupported ones keep false.
			if (IsChangeColorOnSlotAndShiftChangeAllowed)
			{
				IsChangeColorOnSlotAndShiftChange = true;
			}

			if (IsBatteryLowIndicationAllowed)
			{
				IsBatteryLowIndication = true;
			}

			if (IsBatteryCriticalIndicationAllowed)
			{
				IsBatteryCriticalIndication = true;
			}

			if (IsExclusiveLEDAccessAllowed)
			{
				IsExclusiveAccess = true;
			}
		}

		#endregion
		
		#region protected LEDSettingsGlobalPerDevice(SerializationInfo info, StreamingContext context)

		/// <summary>
		/// Scans the stored entries for the names Slot1LEDSettings to Slot4LEDSettings and replaces
		/// the matching slot in LedSlotSettings; any other names are ignored. The requested type is
		/// the runtime type of the current Slot1LEDSettings, so Init must have populated it first.
		/// </summary>
		private void GetOldSlotSettings(SerializationInfo info, StreamingContext context)
		{
			SerializationInfoEnumerator enumerator = info.GetEnumerator();

			while (enumerator.MoveNext())
			{
				SerializationEntry entry = enumerator.Current;

				Type type = LedSlotSettings.Slot1LEDSettings.GetType();

				if (entry.Name == "Slot1LEDSettings")
				{
					LedSlotSettings.Slot1LEDSettings = (LEDSettingsPerSlot)info.GetValue(entry.Name, type);
				}
				else if (entry.Name == "Slot2LEDSettings")
				{
					LedSlotSettings.Slot2LEDSettings = (LEDSettingsPerSlot)info.GetValue(entry.Name, type);
				}
				else if (entry.Name == "Slot3LEDSettings")
				{
					LedSlotSettings.Slot3LEDSettings = (LEDSettingsPerSlot)info.GetValue(entry.Name, type);
				}
				else if (entry.Name == "Slot4LEDSettings")
				{
					LedSlotSettings.Slot4LEDSettings = (LEDSettingsPerSlot)info.GetValue(entry.Name, type);
				}
			}
		}

		/// <summary>
		/// The null checks that follow treat each sub-setting missing from the stored data as
		/// absent and rebuild it with defaults. Sub-settings that were restored but have no
		/// SupportedLEDColorModes get that list filled in.
		/// </summary>
		protected LEDSettingsGlobalPerDevice(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			LedSlotSettings.Init(this, false, false, Device);
			if (HasMicrophoneLed)
			{
				MicrophoneLedSlotSettings.Init(this, true, false, Device);
			}

			// This runs after Init so that legacy per-slot entries overwrite the freshly
			// initialized slots rather than being replaced by them.
			GetOldSlotSettings(info, context);

			if (BatteryLowLEDSettings == null)
			{
				BatteryLowLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryLow, Constants.LEDColorModeBatteryLow, isCanChangeAlpha: true);
				if (IsBatteryLowIndicationAllowed)
				{
					IsBatteryLowIndication = true;
				}
			}
			else
			{
				if (BatteryLowLEDSettings.SupportedLEDColorModes == null)
				{
					BatteryLowLEDSettings.SetSupportedLEDColorModes();
				}
			}
			
			// The handler is attached in both branches, so restored and newly created settings
			// alike forward their changes.
			BatteryLowLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();

			if (BatteryCriticalLEDSettings == null)
			{
				BatteryCriticalLEDSettings = new LEDSettingsBasic(Constants.LEDColorBatteryCritical, Constants.LEDColorModeBatteryCritical);
				if (IsBatteryCriticalIndicationAllowed)
				{
					IsBatteryCriticalIndication = true;
				}
			}
			else
			{
				if (BatteryCriticalLEDSettings.SupportedLEDColorModes == null)
				{
					BatteryCriticalLEDSettings.SetSupportedLEDColorModes();
				}
			}
			
			BatteryCriticalLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();

			// Unlike the device constructor, a missing device-connected setting is rebuilt here
			// with Solid mode and the normal colour, and the flag is set to true without checking
			// IsAllowedOnDeviceConnected.
			if (DeviceConnectedLEDSettings == null)
			{
				DeviceConnectedLEDSettings = new LEDSettingsBasic(Constants.LEDColorDeviceConnected,
				                                                  LEDColorMode.Solid,
				                                                  isCanChangeAlpha: true,
				                                                  ledSupportedDevice: Device);
				DeviceConnectedLEDSettings.SetLEDColor(Constants.LEDColorDeviceConnected);

				IsDeviceConnectedLED = true;
			}
			else
			{
				if (DeviceConnectedLEDSettings.SupportedLEDColorModes == null)
				{
					DeviceConnectedLEDSettings.SetSupportedLEDColorModes();
				}
			}

			DeviceConnectedLEDSettings.OnSettingsChanged += (sender, args) => RaiseOnLEDSettingsChanged();
		}

		#endregion

		#endregion

		#region RaiseOnLEDSettingsChanged

		/// <summary>
		/// Raised by every flag setter and forwarded from each nested LEDSettingsBasic whose
		/// handler was attached in a constructor.
		/// </summary>
		public event EventHandler OnLEDSettingsChanged;

		public void RaiseOnLEDSettingsChanged()
		{
			OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
