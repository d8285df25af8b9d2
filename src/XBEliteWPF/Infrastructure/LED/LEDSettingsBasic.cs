/*
 * Holds one LED configuration (color, color mode, loop flag, device and microphone flag) together
 * with the modes the device supports. It raises OnSettingsChanged when the color, the mode or the
 * loop flag change. Only members marked JsonProperty go into JSON. The color is a zColor whose own
 * PropertyChanged is relayed, so editing the color object in place also notifies listeners.
 * Changes to Device, IsMicrophone and SupportedLEDColorModes raise no OnSettingsChanged.
 */
using System;
using zColor = JalraLia.NET.Base.ColorStuff.zColor;
using System.Collections.ObjectModel;
using reWASDCommon.Enums;
using System.Windows.Media;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Support;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Threading;
using XBEliteWPF.ViewModels.Base;
using System.Runtime.Serialization;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using JalraLia.NET.Common.Utils;
using System.ComponentModel;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure.LED
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class LEDSettingsBasic : BaseSerializable
    {
        private zColor _ledColor;
        private LEDColorMode _ledColorMode;
        private bool _isLoop;
        private LEDSupportedDevice _device;
        private bool _isMicrophone;
        private ObservableCollection<LEDColorMode> _supportedLEDColorModes;

        public event EventHandler OnSettingsChanged;

        /// <summary>
        /// A mode of None means nothing is to be sent to the device.
        /// </summary>
        public bool IsSettingsShouldBeApplied => LEDColorMode != LEDColorMode.None;

        [JsonProperty("LEDColor")]
        public zColor LEDColor
        {
            get { return _ledColor; }
            set
            {
                // The old color is unsubscribed first so that a replaced zColor no longer triggers
                // this object. Assigning the same instance removes the handler and then adds it
                // back, leaving exactly one subscription.
                var original = _ledColor;
                // Убираем обработку старого
                if (original != null)
                {
                    original.PropertyChanged -= OnColorChanged;
                }

                // OnSettingsChanged fires only when SetProperty reports a change, so assigning the
                // same instance raises nothing.
                if (SetProperty(ref _ledColor, value))
                    OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LEDColor)));

                _ledColor = value;

                // Добавляем обработку
                if (_ledColor != null)
                {
                    _ledColor.PropertyChanged += OnColorChanged;
                }
            }
        }

        [JsonProperty("LEDColorMode")]
        public LEDColorMode LEDColorMode
        {
            get { return _ledColorMode; }
            set
            {
                if (SetProperty(ref _ledColorMode, value))
                    OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LEDColorMode)));
            }
        }

        [JsonProperty("LEDColorModeName")]
        public string LEDColorModeName => LEDColorMode.TryGetLocalizedDescription();

        [JsonProperty("Device")]
        public LEDSupportedDevice Device
        {
            get
            {
                return _device;
            }
            set
            {
                SetProperty(ref _device, value);
            }
        }

        [JsonProperty("IsLoop")]
        public bool IsLoop
        {
            get { return _isLoop; }
            set
            {
                if (SetProperty(ref _isLoop, value))
                    OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoop)));
            }
        }

        [JsonProperty("IsMicrophone")]
        public bool IsMicrophone
        {
            get { return _isMicrophone; }
            protected set { SetProperty(ref _isMicrophone, value); }
        }

        [JsonProperty("SupportedLEDColorModes")]
        public ObservableCollection<LEDColorMode> SupportedLEDColorModes
        {
            get { return _supportedLEDColorModes; }
            protected set { SetProperty(ref _supportedLEDColorModes, value); }
        }

        public LEDSettingsBasic()
        {

        }

        /// <summary>
        /// Monochrome devices ignore the color argument and use the device's base color. Device is
        /// assigned before SupportedLEDColorModes because the list is derived from it. The setters
        /// raise OnSettingsChanged, but no handler can be attached yet during construction.
        /// </summary>
        public LEDSettingsBasic(Color color, LEDColorMode ledColorMode = LEDColorMode.None, bool isLoop = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
        {
            LEDColor = device.IsMonochromeColor() ? new zColor(device.GetMonoChromeBaseColor()) : new zColor(color);
            LEDColorMode = ledColorMode;
            IsLoop = isLoop;
            Device = device;
            IsMicrophone = isMicrophone;
            SupportedLEDColorModes = new ObservableCollection<LEDColorMode>(Device.GetSupportedLEDColorModesColor(isMicrophone));
        }

        protected LEDSettingsBasic(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Call this after Device or IsMicrophone changes. A new collection replaces the old
        /// instance, so anyone still holding the old one keeps the stale list.
        /// </summary>
        public void SetSupportedLEDColorModes() => SupportedLEDColorModes = new ObservableCollection<LEDColorMode>(Device.GetSupportedLEDColorModesColor(IsMicrophone));

        public void SetLEDColor(Color color) => LEDColor = new zColor(color);

        /// <summary>
        /// Установить цвет из строки
        /// </summary>
        public void SetColorFromString(string colorString)
        {
            // Blank input is ignored. Text that ColorConverter cannot parse, such as "notacolor",
            // is traced and leaves LEDColor unchanged; "#FF0000" and "Red" both parse.
            if (string.IsNullOrWhiteSpace(colorString))
                return;
            try
            {
                LEDColor = new zColor((Color)ColorConverter.ConvertFromString(colorString));
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, nameof(SetColorFromString));
            }
        }

        /// <summary>
        /// Получить цвет в виде строки
        /// </summary>
        public string GetColorString() => LEDColor.ToString();

        private void OnColorChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LEDColor)));
        }

        // Если все цвета нулевые - возвращаем true, иначе - false
        public bool IsLEDColorZero() => LEDColor.R == 0 && LEDColor.G == 0 && LEDColor.B == 0;

        /// <summary>
        /// Looping returns int.MaxValue, about 24.8 days in milliseconds, while a single run lasts
        /// 5000 ms.
        /// </summary>
        public int GetDurationMS()
        {
            if (IsLoop)
                return int.MaxValue;
            else
                return (int)5000;
        }

        /// <summary>
        /// The color goes through the property, so the target subscribes to the same zColor
        /// instance and in-place edits to it notify both objects. The other values are written
        /// straight to fields and raise no notifications on the target. The supported-modes
        /// collection is shared, not copied.
        /// </summary>
        public void CopyTo(LEDSettingsBasic item)
        {
            item.LEDColor = _ledColor;
            item._ledColorMode = _ledColorMode;
            item._isLoop = _isLoop;
            item._device = _device;
            item._isMicrophone = _isMicrophone;
            item._supportedLEDColorModes = _supportedLEDColorModes;
        }
    }
}
