using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The main layer (layer 0) of one device: its bindings, the device-wide settings (mouse,
    /// keyboard repeat, trigger and analog button zones, vibration) and its shift layers. Shift
    /// layer n (1-based) is ShiftXBBindingCollections[n - 1]; every sub config of a profile holds
    /// as many shift layers as the profile has layers after the main one.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MainXBBindingCollection : BaseXBBindingCollection
    {
        public MainXBBindingCollection()
        {
            ShiftXBBindingCollections = new List<ShiftXBBindingCollection>();
        }

        #region Layers

        [JsonProperty("ShiftXBBindingCollections")]
        public List<ShiftXBBindingCollection> ShiftXBBindingCollections { get; set; }

        /// <summary>
        /// Layer 0 is this collection, layer n the n-th shift layer; null for any other number.
        /// </summary>
        public BaseXBBindingCollection GetCollectionByLayer(int layer)
        {
            if (layer == 0)
            {
                return this;
            }

            if (layer > 0 && layer <= ShiftXBBindingCollections.Count)
            {
                return ShiftXBBindingCollections[layer - 1];
            }

            return null;
        }

        /// <summary>
        /// Adds an empty shift layer that takes layer number shiftModificatorNum, moving the layers
        /// from there on up by one; -1 (or any number past the last layer) appends it.
        /// </summary>
        public void AddShift(ShiftType shiftType, int shiftModificatorNum)
        {
            var shiftCollection = new ShiftXBBindingCollection(this, 0, shiftType);

            if (shiftModificatorNum >= 1 && shiftModificatorNum <= ShiftXBBindingCollections.Count)
            {
                ShiftXBBindingCollections.Insert(shiftModificatorNum - 1, shiftCollection);
            }
            else
            {
                ShiftXBBindingCollections.Add(shiftCollection);
            }

            for (var i = 0; i < ShiftXBBindingCollections.Count; i++)
            {
                ShiftXBBindingCollections[i].ShiftModificatorNum = i + 1;
            }
        }

        /// <summary>
        /// Appends common shift layers until there is one per profile layer after the main one.
        /// Needs SubConfigData and its ConfigData.
        /// </summary>
        public void SyncShiftCount()
        {
            while (ShiftXBBindingCollections.Count < SubConfigData.ConfigData.LayersCount - 1)
            {
                AddShift(ShiftType.Common, -1);
            }
        }

        public VirtualDeviceSettings VirtualDeviceSettings => SubConfigData?.ConfigData?.GetShiftVirtualSticks(0);

        /// <summary>
        /// The profile's main-layer masks, shared by every sub config.
        /// </summary>
        public override MaskItemCollection MaskBindingCollection
        {
            get => SubConfigData?.ConfigData?.GetShiftMaskBindingCollection(0) ?? base.MaskBindingCollection;
            set => base.MaskBindingCollection = value;
        }

        /// <summary>
        /// Holding the left Windows key switches to layer (a hold shift): its single press jumps
        /// there and its release in that layer jumps back to the main layer.
        /// </summary>
        public void CreateLWinJumpToLayer(int layer)
        {
            var lWin = new AssociatedControllerButton { KeyScanCode = KeyScanCodeV2.LWin };

            var mainBinding = XB.XBBinding.FindBinding(this, lWin, true);
            mainBinding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Single);
            mainBinding.ActivatorXBBindingDictionary[ActivatorType.Single].JumpToShift = layer;

            var shiftBinding = XB.XBBinding.FindBinding(GetCollectionByLayer(layer), lWin, true);
            if (shiftBinding != null && shiftBinding != mainBinding)
            {
                shiftBinding.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
                shiftBinding.ActivatorXBBindingDictionary[ActivatorType.Release].JumpToShift = 0;
            }
        }

        #endregion

        #region Device settings

        [JsonProperty("HidePhysicalGamepad")]
        public bool HidePhysicalGamepad { get; set; }

        [JsonProperty("MouseSensitivity")]
        public ushort MouseSensitivity { get; set; } = 4;

        [JsonProperty("MouseDeflection")]
        public ushort MouseDeflection { get; set; } = 8;

        [JsonProperty("MouseAcceleration")]
        public ushort MouseAcceleration { get; set; } = 8;

        [JsonProperty("WheelDeflection")]
        public ushort WheelDeflection { get; set; } = 13;

        [JsonProperty("VirtualKeyboardRepeatRate")]
        [JsonConverter(typeof(StringEnumConverter))]
        public KeyboardRepeatType VirtualKeyboardRepeatRate { get; set; } = KeyboardRepeatType.Native;

        [JsonProperty("VirtualKeyboardRepeatValue")]
        public ushort VirtualKeyboardRepeatValue { get; set; } = 10;

        [JsonProperty("IsHardwareDeadzoneLeftTrigger")]
        public bool IsHardwareDeadzoneLeftTrigger { get; set; }

        [JsonProperty("IsHardwareDeadzoneRightTrigger")]
        public bool IsHardwareDeadzoneRightTrigger { get; set; }

        /// <summary>
        /// Trigger zones run over 0 to 32768, the analog button zones below over 0 to 255.
        /// </summary>
        [JsonProperty("LeftTrigger")]
        public ZoneValues LeftTrigger { get; } = new ZoneValues(32768, 960);

        [JsonProperty("RightTrigger")]
        public ZoneValues RightTrigger { get; } = new ZoneValues(32768, 960);

        [JsonProperty("LeftBumper")]
        public ZoneValues LeftBumper { get; } = new ZoneValues(255);

        [JsonProperty("RightBumper")]
        public ZoneValues RightBumper { get; } = new ZoneValues(255);

        [JsonProperty("DS3CrossAnalog")]
        public ZoneValues DS3CrossAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3CircleAnalog")]
        public ZoneValues DS3CircleAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3SquareAnalog")]
        public ZoneValues DS3SquareAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3TriangleAnalog")]
        public ZoneValues DS3TriangleAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3DPADUpAnalog")]
        public ZoneValues DS3DPADUpAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3DPADDownAnalog")]
        public ZoneValues DS3DPADDownAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3DPADLeftAnalog")]
        public ZoneValues DS3DPADLeftAnalog { get; } = new ZoneValues(255);

        [JsonProperty("DS3DPADRightAnalog")]
        public ZoneValues DS3DPADRightAnalog { get; } = new ZoneValues(255);

        [JsonProperty("GamepadVibrationMainLeft")]
        public VibrationSettings GamepadVibrationMainLeft { get; } = new VibrationSettings();

        [JsonProperty("GamepadVibrationMainRight")]
        public VibrationSettings GamepadVibrationMainRight { get; } = new VibrationSettings();

        [JsonProperty("GamepadVibrationTriggerLeft")]
        public VibrationSettings GamepadVibrationTriggerLeft { get; } = new VibrationSettings();

        [JsonProperty("GamepadVibrationTriggerRight")]
        public VibrationSettings GamepadVibrationTriggerRight { get; } = new VibrationSettings();

        public bool IsVibrationSettingsSet => !GamepadVibrationMainLeft.IsDefault() || !GamepadVibrationMainRight.IsDefault() ||
                                              !GamepadVibrationTriggerLeft.IsDefault() || !GamepadVibrationTriggerRight.IsDefault();

        #endregion

        #region Adaptive triggers

        public bool IsMainAdaptiveLeftTriggerSettingsPresent()
        {
            return AdaptiveLeftTriggerSettings != null && AdaptiveLeftTriggerSettings.AdaptiveTriggerSettingsNonDefault();
        }

        public bool IsMainAdaptiveRightTriggerSettingsPresent()
        {
            return AdaptiveRightTriggerSettings != null && AdaptiveRightTriggerSettings.AdaptiveTriggerSettingsNonDefault();
        }

        /// <summary>
        /// A shift layer counts when it has its own effect or switches the main one off; one that
        /// inherits does not.
        /// </summary>
        public bool IsAnyShiftAdaptiveLeftTriggerSettingsPresent()
        {
            return ShiftXBBindingCollections.Any(s => IsShiftAdaptiveTriggerSettingsPresent(s.AdaptiveLeftTriggerSettings));
        }

        public bool IsAnyShiftAdaptiveRightTriggerSettingsPresent()
        {
            return ShiftXBBindingCollections.Any(s => IsShiftAdaptiveTriggerSettingsPresent(s.AdaptiveRightTriggerSettings));
        }

        private static bool IsShiftAdaptiveTriggerSettingsPresent(AdaptiveTriggerSettings settings)
        {
            return settings != null && !settings.IsInherited && settings.AdaptiveTriggerSettingsNonDefault();
        }

        public bool IsAnyAdaptiveLeftTriggerSettingsPresent()
        {
            return IsMainAdaptiveLeftTriggerSettingsPresent() || IsAnyShiftAdaptiveLeftTriggerSettingsPresent();
        }

        public bool IsAnyAdaptiveRightTriggerSettingsPresent()
        {
            return IsMainAdaptiveRightTriggerSettingsPresent() || IsAnyShiftAdaptiveRightTriggerSettingsPresent();
        }

        public bool IsAnyAdaptiveTriggerSettingsPresent()
        {
            return IsAnyAdaptiveLeftTriggerSettingsPresent() || IsAnyAdaptiveRightTriggerSettingsPresent();
        }

        #endregion

        /// <summary>
        /// Disposes the shift layers with this one.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            ShiftXBBindingCollections.ForEach(shiftCollection => shiftCollection.Dispose());
            ShiftXBBindingCollections.Clear();
        }
    }
}
