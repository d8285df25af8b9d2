/*
 * Builds and keeps the LED state for one device: four profile-slot groups, an optional microphone
 * slot group, three single-purpose lights for low battery, critical battery and device connected,
 * and several mode and on/off flags. The Device value drives the rest. The capability properties
 * ask it what is supported, and the constructors use those answers to decide which parts to create
 * and which flags to switch on. Every child object's change event and every flag setter lead into
 * RaiseOnLEDSettingsChanged, so listeners subscribe to one event for the whole tree. Saved data is
 * loaded through the protected constructor, which fills gaps and upgrades older layouts.
 */
using System;
using System.Runtime.Serialization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.ViewModel.Base;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.Infrastructure.LED.Settings;

/// <summary>
/// Implements ISettingsChanger so that each slot group in LedSlotSettings and
/// MicrophoneLedSlotSettings can forward its changes back to this object's single event.
/// </summary>
[Serializable]
public class LEDSettingsGlobalPerDevice : BaseSerializable, ISettingsChanger
{
    /// <summary>
    /// Backing field for IsExclusiveAccess; only the property setter should change it, so the
    /// change notification is not skipped.
    /// </summary>
    private bool _isExclusiveAccess;

    /// <summary>
    /// Reads slot groups saved under the older top-level names Slot1LEDSettings to Slot4LEDSettings
    /// and places them into LedSlotSettings, replacing the ones Init created. Entries with any
    /// other name are ignored, so saved data without these names leaves the slots from Init
    /// untouched.
    /// </summary>
    private void GetOldSlotSettings(SerializationInfo info, StreamingContext context)
    {
        var iter = info.GetEnumerator();
        while (iter.MoveNext())
        {
            var current = iter.Current;
            // The runtime type of slot 1 is used to read all four entries. Slot1LEDSettings cannot
            // be null here, because Init ran first and creates any slot that is missing.
            var type = LedSlotSettings.Slot1LEDSettings.GetType();

            if (current.Name == nameof(LedSlotSettings.Slot1LEDSettings))
                LedSlotSettings.Slot1LEDSettings = (LEDSettingsPerSlot)info.GetValue(current.Name, type);
            else if (current.Name == nameof(LedSlotSettings.Slot2LEDSettings))
                LedSlotSettings.Slot2LEDSettings = (LEDSettingsPerSlot)info.GetValue(current.Name, type);
            else if (current.Name == nameof(LedSlotSettings.Slot3LEDSettings))
                LedSlotSettings.Slot3LEDSettings = (LEDSettingsPerSlot)info.GetValue(current.Name, type);
            else if (current.Name == nameof(LedSlotSettings.Slot4LEDSettings))
                LedSlotSettings.Slot4LEDSettings = (LEDSettingsPerSlot)info.GetValue(current.Name, type);
        }
    }

    /// <summary>
    /// Runs after the base has read the saved values. Each piece that is absent is created with
    /// defaults, and each piece that is present but lacks its supported colour modes has them
    /// restored.
    /// </summary>
    protected LEDSettingsGlobalPerDevice(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // With forceRecreate false, slots the base already loaded are kept and only null slots are
        // created; all four are then hooked into this object's change event.
        LedSlotSettings.Init(this, isMicrophone: false, forceRecreate: false, Device);
        if (HasMicrophoneLed)
            MicrophoneLedSlotSettings.Init(this, isMicrophone: true, forceRecreate: false, Device);
        // Must come after Init, because it takes the slot type from an existing slot.
        GetOldSlotSettings(info, context);
        // A null value means the saved data has no low-battery light. The new default is switched
        // on only when the device allows it, while existing saved flags are left as they are.
        if (BatteryLowLEDSettings == null)
        {
            BatteryLowLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryLow, LedConstants.ColorModeBatteryLow, true);
            if (IsBatteryLowIndicationAllowed)
                IsBatteryLowIndication = true;
        }
        else if (BatteryLowLEDSettings.SupportedLEDColorModes == null)
        {
            BatteryLowLEDSettings.SetSupportedLEDColorModes();
        }

        // Attached for both a loaded light and one created just above, so edits to it reach
        // OnLEDSettingsChanged.
        BatteryLowLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        if (BatteryCriticalLEDSettings == null)
        {
            BatteryCriticalLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryCritical,
                LedConstants.ColorModeBatteryCritical);

            if (IsBatteryCriticalIndicationAllowed)
                IsBatteryCriticalIndication = true;
        }
        else if (BatteryCriticalLEDSettings.SupportedLEDColorModes == null)
        {
            BatteryCriticalLEDSettings.SetSupportedLEDColorModes();
        }

        BatteryCriticalLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        // Unlike the two battery lights, the connection light is switched on whenever it had to be
        // created here, without checking IsAllowedOnDeviceConnected.
        if (DeviceConnectedLEDSettings == null)
        {
            DeviceConnectedLEDSettings = new LEDSettingsBasic(LedConstants.ColorDeviceConnected, LEDColorMode.Solid, true,
                Device);

            DeviceConnectedLEDSettings.SetLEDColor(LedConstants.ColorDeviceConnected);
            IsDeviceConnectedLED = true;
        }
        else if (DeviceConnectedLEDSettings.SupportedLEDColorModes == null)
        {
            DeviceConnectedLEDSettings.SetSupportedLEDColorModes();
        }

        DeviceConnectedLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
    }

    public LEDSlotsSettings LedSlotSettings { get; set; } = new();
    public LEDSlotsSettings MicrophoneLedSlotSettings { get; set; } = new();

    public LEDSettingsBasic BatteryLowLEDSettings { get; set; }
    public LEDSettingsBasic BatteryCriticalLEDSettings { get; set; }
    public LEDSettingsBasic DeviceConnectedLEDSettings { get; set; }

    /// <summary>
    /// Each capability check calls an extension method on the current Device value, so the answers
    /// follow Device if it is reassigned later.
    /// </summary>
    public bool IsExclusiveLEDAccessAllowed => Device.IsExclusiveLEDAccessAllowed();
    public bool IsPlayerLEDIndicationAllowed => Device.IsPlayerLEDIndicationAllowed();
    public bool IsPlayerLEDCustomIndicationAllowed => Device.IsPlayerLEDCustomIndicationAllowed();
    public bool IsChangeColorOnSlotAndShiftChangeAllowed => Device.IsChangeColorOnSlotAndShiftChangeAllowed();
    public bool IsBatteryColorIndicationAllowed => Device.IsBatteryColorIndicationAllowed();
    public bool IsBatteryLowIndicationAllowed => Device.IsBatteryLowIndicationAllowed();
    public bool IsBatteryCriticalIndicationAllowed => Device.IsBatteryCriticalIndicationAllowed();
    public bool IsAllowedOnDeviceConnected => Device.IsAllowedOnDeviceConnected();
    /// <summary>
    /// True when at least one of these five capabilities is supported. Exclusive access, the
    /// microphone LED and slot colour change do not count toward it.
    /// </summary>
    public bool IsAnyHomeLedSettings => IsBatteryColorIndicationAllowed || IsPlayerLEDCustomIndicationAllowed
                                                                         || IsAllowedOnDeviceConnected ||
                                                                         IsBatteryLowIndicationAllowed ||
                                                                         IsBatteryCriticalIndicationAllowed;

    public bool HasMicrophoneLed => Device.HasMicrophoneLed();

    /// <summary>
    /// Every capability property reads this value, so it must be set before any of them is used.
    /// </summary>
    public LEDSupportedDevice Device { get; set; }

    /// <summary>
    /// Like the other flag setters below, this raises OnLEDSettingsChanged only when SetProperty
    /// reports a change. Assigning the value the property already holds sends no notification.
    /// </summary>
    public bool IsExclusiveAccess
    {
        get => _isExclusiveAccess;
        set
        {
            if (SetProperty(ref _isExclusiveAccess, value))
                RaiseOnLEDSettingsChanged();
        }
    }

    private CustomPlayerLEDMode _customPlayerLEDMode;


    private bool _isChangeColorOnSlotAndShiftChange;
    private bool _isMicrophoneChangeColorOnSlotAndShiftChange;
    private bool _isBatteryLowIndication;
    private bool _isBatteryCriticalIndication;
    private bool _isDeviceConnectedLED;

    public CustomPlayerLEDMode CustomPlayerLedMode
    {
        get => _customPlayerLEDMode;
        set
        {
            if (SetProperty(ref _customPlayerLEDMode, value))
                RaiseOnLEDSettingsChanged();
        }
    }
    
    private PlayerLEDMode _playerLedMode;

    public PlayerLEDMode PlayerLedMode
    {
        get => _playerLedMode;
        set
        {
            if (SetProperty(ref _playerLedMode, value))
                RaiseOnLEDSettingsChanged();
        }
    }

    public bool IsDeviceConnectedLED
    {
        get => _isDeviceConnectedLED;
        set
        {
            if (SetProperty(ref _isDeviceConnectedLED, value))
                RaiseOnLEDSettingsChanged();
        }
    }

    public bool IsChangeColorOnSlotAndShiftChange
    {
        get => _isChangeColorOnSlotAndShiftChange;
        set
        {
            if (SetProperty(ref _isChangeColorOnSlotAndShiftChange, value))
                RaiseOnLEDSettingsChanged();
        }
    }
    public bool IsMicrophoneChangeColorOnSlotAndShiftChange
    {
        get => _isMicrophoneChangeColorOnSlotAndShiftChange;
        set
        {
            if (SetProperty(ref _isMicrophoneChangeColorOnSlotAndShiftChange, value))
                RaiseOnLEDSettingsChanged();
        }
    }

    public bool IsBatteryLowIndication
    {
        get => _isBatteryLowIndication;
        set
        {
            if (SetProperty(ref _isBatteryLowIndication, value)) RaiseOnLEDSettingsChanged();
        }
    }

    public bool IsBatteryCriticalIndication
    {
        get => _isBatteryCriticalIndication;
        set
        {
            if (SetProperty(ref _isBatteryCriticalIndication, value)) RaiseOnLEDSettingsChanged();
        }
    }

    /// <summary>
    /// The one notification for the whole tree. Flag setters, the three basic lights and all slot
    /// groups raise it.
    /// </summary>
    public event EventHandler OnLEDSettingsChanged;

    /// <summary>
    /// Public so that LEDSlotsSettings can call it through ISettingsChanger. It does nothing while
    /// there are no subscribers, for example during construction.
    /// </summary>
    public void RaiseOnLEDSettingsChanged()
    {
        OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Constructor without a device. Device keeps its default, the slot groups are built with
    /// device-independent settings, and no connection light is created, so
    /// DeviceConnectedLEDSettings stays null. The battery lights are created, but their indication
    /// flags stay false.
    /// </summary>
    public LEDSettingsGlobalPerDevice()
    {
        // forceRecreate defaults to true, so all four slots are built new.
        LedSlotSettings.Init(this, isMicrophone: false);
        if (HasMicrophoneLed)
            MicrophoneLedSlotSettings.Init(this, isMicrophone: true);
        BatteryLowLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryLow, LedConstants.ColorModeBatteryLow);
        BatteryLowLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        BatteryCriticalLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryCritical,
            LedConstants.ColorModeBatteryCritical);

        BatteryCriticalLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        CustomPlayerLedMode = CustomPlayerLEDMode.DeviceIsConnected;
    }



    /// <summary>
    /// Builds fresh defaults for one device. Device is assigned first because HasMicrophoneLed and
    /// every Allowed check below read it.
    /// </summary>
    public LEDSettingsGlobalPerDevice(LEDSupportedDevice ledSupportedDevice)
    {
        Device = ledSupportedDevice;

        LedSlotSettings.Init(this, false, device: Device);

        if (HasMicrophoneLed)
            MicrophoneLedSlotSettings.Init(this, true, device: Device);

        BatteryLowLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryLow, LedConstants.ColorModeBatteryLow,
            false, ledSupportedDevice);

        BatteryLowLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        BatteryCriticalLEDSettings = new LEDSettingsBasic(LedConstants.ColorBatteryCritical,
            LedConstants.ColorModeBatteryCritical, false, ledSupportedDevice);

        BatteryCriticalLEDSettings.OnSettingsChanged += delegate
        {
            RaiseOnLEDSettingsChanged();
        };
        CustomPlayerLedMode = CustomPlayerLEDMode.DeviceIsConnected;
        PlayerLedMode = PlayerLEDMode.ControllerConnected;

        // When the device does not allow a connection light, DeviceConnectedLEDSettings stays null
        // and IsDeviceConnectedLED stays false.
        if (IsAllowedOnDeviceConnected)
        {
            IsDeviceConnectedLED = true;
            // One device value uses the monochrome connection colour; every other device uses the
            // standard connection colour.
            var color = ledSupportedDevice == LEDSupportedDevice.XBoxOneSX
                ? LedConstants.MonochromeColorDeviceConnected
                : LedConstants.ColorDeviceConnected;
            
            // Solid is the fallback, so a device missing from the switch keeps Solid. Four listed
            // devices get Rainbow and one gets Shimmer.
            var ledMode = LEDColorMode.Solid;
            switch (ledSupportedDevice)
            {
                case LEDSupportedDevice.XBoxElite2:
                case LEDSupportedDevice.Flydigi:
                case LEDSupportedDevice.DualShock4:
                case LEDSupportedDevice.DualSense:
                    ledMode = LEDColorMode.Rainbow;
                    break;
                case LEDSupportedDevice.XBoxOneSX:
                    ledMode = LEDColorMode.Shimmer;
                    break;
            }
            
            DeviceConnectedLEDSettings = new LEDSettingsBasic(color, ledMode, true, ledSupportedDevice);
            
            DeviceConnectedLEDSettings.SetLEDColor(color);
            
            DeviceConnectedLEDSettings.OnSettingsChanged += delegate
            {
                RaiseOnLEDSettingsChanged();
            };
        }

        // Each remaining feature is switched on only when the device supports it. An unsupported
        // feature keeps its default of false.
        if (IsChangeColorOnSlotAndShiftChangeAllowed)
            IsChangeColorOnSlotAndShiftChange = true;

        if (IsBatteryLowIndicationAllowed)
            IsBatteryLowIndication = true;

        if (IsBatteryCriticalIndicationAllowed)
            IsBatteryCriticalIndication = true;

        if (IsExclusiveLEDAccessAllowed)
            IsExclusiveAccess = true;
    }
}
