/*
 * Holds one light setting: colour, effect mode, loop flag, device, microphone flag and allowed
 * modes. JSON serialization is opt-in, so only members marked JsonProperty are written, including
 * the computed LEDColorModeName. All setters go through SetProperty. Changes to the colour, mode
 * or loop flag also raise OnSettingsChanged, while changes to the device, microphone flag or mode
 * list do not. The current colour object's own PropertyChanged is forwarded, so editing a
 * component of the colour also raises OnSettingsChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using JalraLia.NET.Base.ColorStuff;
using JalraLia.NET.Base.ViewModel.BindableBase;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils.EnumLocalization;
using reWASDCommon.ViewModel.Base;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.Infrastructure.LED.Settings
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

		/// <summary>
		/// False only when the mode is None.
		/// </summary>
		public bool IsSettingsShouldBeApplied => !Equals(LEDColorMode, LEDColorMode.None);

		[JsonProperty("LEDColor")]
		public zColor LEDColor
		{
			get
			{
				return this._ledColor;
			}
			set
			{
				// The old colour is detached first, so it no longer raises this object's event
				// once it is replaced. A null colour is accepted and simply left unwatched.
				zColor ledColor = this._ledColor;
				if (ledColor != null)
				{
					((ZBindableBase)ledColor).PropertyChanged -= OnColorChanged;
				}
				if (this.SetProperty<zColor>(ref this._ledColor, value, "LEDColor"))
				{
					this.OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs("LEDColor"));
				}
				this._ledColor = value;
				zColor ledColor2 = this._ledColor;
				if (ledColor2 != null)
				{
					((ZBindableBase)ledColor2).PropertyChanged += OnColorChanged;
				}
			}
		}

		[JsonProperty("LEDColorMode")]
		public LEDColorMode LEDColorMode
		{
			get
			{
				return this._ledColorMode;
			}
			set
			{
				if (this.SetProperty<LEDColorMode>(ref this._ledColorMode, value, "LEDColorMode"))
				{
					this.OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs("LEDColorMode"));
				}
			}
		}

		[JsonProperty("LEDColorModeName")]
		public string LEDColorModeName => LEDColorModeLocalization.LocalizedDescription(this.LEDColorMode);

		[JsonProperty("Device")]
		public LEDSupportedDevice Device
		{
			get
			{
				return this._device;
			}
			set
			{
				this.SetProperty<LEDSupportedDevice>(ref this._device, value, "Device");
			}
		}

		[JsonProperty("IsLoop")]
		public bool IsLoop
		{
			get
			{
				return this._isLoop;
			}
			set
			{
				if (this.SetProperty<bool>(ref this._isLoop, value, "IsLoop"))
				{
					this.OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs("IsLoop"));
				}
			}
		}

		[JsonProperty("IsMicrophone")]
		public bool IsMicrophone
		{
			get
			{
				return this._isMicrophone;
			}
			protected set
			{
				this.SetProperty<bool>(ref this._isMicrophone, value, "IsMicrophone");
			}
		}

		[JsonProperty("SupportedLEDColorModes")]
		public ObservableCollection<LEDColorMode> SupportedLEDColorModes
		{
			get
			{
				return this._supportedLEDColorModes;
			}
			protected set
			{
				this.SetProperty<ObservableCollection<LEDColorMode>>(ref this._supportedLEDColorModes, value, "SupportedLEDColorModes");
			}
		}

		public event EventHandler OnSettingsChanged;

		public LEDSettingsBasic()
		{
		}

		public LEDSettingsBasic(Color color, LEDColorMode ledColorMode = LEDColorMode.None, bool isLoop = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
		{
			this.LEDColor = (device.IsMonochromeColor() ? new zColor(device.GetMonoChromeBaseColor()) : new zColor(color));
			this.LEDColorMode = ledColorMode;
			this.IsLoop = isLoop;
			this.Device = device;
			this.IsMicrophone = isMicrophone;
			this.SupportedLEDColorModes = new ObservableCollection<LEDColorMode>(this.Device.GetSupportedLEDColorModesColor(isMicrophone));
		}

		protected LEDSettingsBasic(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Recomputes the allowed modes from the current device and microphone flag, for example
		/// after they are loaded or changed.
		/// </summary>
		public void SetSupportedLEDColorModes()
		{
			this.SupportedLEDColorModes = new ObservableCollection<LEDColorMode>(this.Device.GetSupportedLEDColorModesColor(this.IsMicrophone));
		}

		/// <summary>
		/// Always creates a new colour object, which detaches any watcher on the previous one.
		/// </summary>
		public void SetLEDColor(Color color)
		{
			this.LEDColor = new zColor(color);
		}

		/// <summary>
		/// Throws if LEDColor is null.
		/// </summary>
		public string GetColorString()
		{
			return this.LEDColor.ToString();
		}

		private void OnColorChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			this.OnSettingsChanged?.Invoke(this, new PropertyChangedEventArgs("LEDColor"));
		}

		/// <summary>
		/// Only red, green and blue are compared and alpha is ignored, so an opaque black counts as
		/// zero.
		/// </summary>
		public bool IsLEDColorZero()
		{
			if (this.LEDColor.R == 0 && this.LEDColor.G == 0)
			{
				return this.LEDColor.B == 0;
			}
			return false;
		}

		/// <summary>
		/// A looping setting reports int.MaxValue as an unbounded duration. Otherwise it reports
		/// 5000 ms.
		/// </summary>
		public int GetDurationMS()
		{
			if (this.IsLoop)
			{
				return int.MaxValue;
			}
			return 5000;
		}

		/// <summary>
		/// The colour goes through the property, so the target watches the same colour instance and
		/// both objects react to edits of it. The remaining fields are written directly, without
		/// change notifications, and the mode collection is shared by reference.
		/// </summary>
		public void CopyTo(LEDSettingsBasic item)
		{
			item.LEDColor = this._ledColor;
			item._ledColorMode = this._ledColorMode;
			item._isLoop = this._isLoop;
			item._device = this._device;
			item._isMicrophone = this._isMicrophone;
			item._supportedLEDColorModes = this._supportedLEDColorModes;
		}
	}
}
