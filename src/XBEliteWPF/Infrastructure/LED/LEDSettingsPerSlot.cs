/*
 * Holds the LED settings for one slot as a main collection plus four shift collections, each a
 * LEDSettingsPerCollection. Both constructors fill those collections through
 * SetDefaultLEDSettingsPerCollections and then call AttachOnSettingsChanged. After that, the slot
 * constructor applies a colour mode chosen by slot. Subscribers to OnLEDSettingsChanged get
 * notified through RaiseOnLEDSettingsChanged.
 */
using System;
using System.Runtime.Serialization;

using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.LED;
using reWASDCommon.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.ViewModels.Base;

using Newtonsoft.Json;
using SerializableAttribute = System.SerializableAttribute;


namespace XBEliteWPF.Infrastructure.LED
{
	[Serializable]
	public class LEDSettingsPerSlot : BaseSerializable, ILEDSettingsPerCollectionContainer, ISettingsChanger
	{
		#region Accessors

		public Slot Slot { get; set; }

		public LEDSettingsPerCollection MainLEDSettings { get; set; }
		public LEDSettingsPerCollection Shift1LEDSettings { get; set; }
		public LEDSettingsPerCollection Shift2LEDSettings { get; set; }
		public LEDSettingsPerCollection Shift3LEDSettings { get; set; }
		public LEDSettingsPerCollection Shift4LEDSettings { get; set; }

		#endregion

		#region Ctors

		public LEDSettingsPerSlot(Slot slot, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
		{
			Slot = slot;

			// The collections have to exist before AttachOnSettingsChanged runs and before the
			// mode assignments below touch them, so this call comes first.
			this.SetDefaultLEDSettingsPerCollections(true, device, isMicrophone);
			this.AttachOnSettingsChanged();

			// For a microphone LED only the main collection gets a mode, always the Slot1 mode
			// whatever the slot, and the shift collections are left as created.
			if (isMicrophone)
			{
				MainLEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
				return;
			}

			// Every collection in a slot gets that slot's mode constant. For example, Slot3 sets
			// LEDSlot3ColorMode on Main and Shift1 to Shift4. Any other Slot value throws
			// ArgumentOutOfRangeException.
			switch (slot)
			{
				case Slot.Slot1:
					MainLEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
					Shift1LEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
					Shift2LEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
					Shift3LEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
					Shift4LEDSettings.LEDColorMode = Constants.LEDSlot1ColorMode;
					break;
				case Slot.Slot2:
					MainLEDSettings.LEDColorMode = Constants.LEDSlot2ColorMode;
					Shift1LEDSettings.LEDColorMode = Constants.LEDSlot2ColorMode;
					Shift2LEDSettings.LEDColorMode = Constants.LEDSlot2ColorMode;
					Shift3LEDSettings.LEDColorMode = Constants.LEDSlot2ColorMode;
					Shift4LEDSettings.LEDColorMode = Constants.LEDSlot2ColorMode;
					break;
				case Slot.Slot3:
					MainLEDSettings.LEDColorMode = Constants.LEDSlot3ColorMode;
					Shift1LEDSettings.LEDColorMode = Constants.LEDSlot3ColorMode;
					Shift2LEDSettings.LEDColorMode = Constants.LEDSlot3ColorMode;
					Shift3LEDSettings.LEDColorMode = Constants.LEDSlot3ColorMode;
					Shift4LEDSettings.LEDColorMode = Constants.LEDSlot3ColorMode;
					break;
				case Slot.Slot4:
					MainLEDSettings.LEDColorMode = Constants.LEDSlot4ColorMode;
					Shift1LEDSettings.LEDColorMode = Constants.LEDSlot4ColorMode;
					Shift2LEDSettings.LEDColorMode = Constants.LEDSlot4ColorMode;
					Shift3LEDSettings.LEDColorMode = Constants.LEDSlot4ColorMode;
					Shift4LEDSettings.LEDColorMode = Constants.LEDSlot4ColorMode;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(slot), slot, null);
			}
		}

		/// <summary>
		/// Deserialization uses the device-independent, non-microphone setup with false as the
		/// first argument and applies no slot-specific colour modes.
		/// </summary>
		protected LEDSettingsPerSlot(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.SetDefaultLEDSettingsPerCollections(false, LEDSupportedDevice.DeviceIndependant, false);
			this.AttachOnSettingsChanged();
		}

		#endregion
		
		#region RaiseOnLEDSettingsChanged

		/// <summary>
		/// Raised when the collections report changes through the handlers hooked up by
		/// AttachOnSettingsChanged, or when a caller invokes RaiseOnLEDSettingsChanged directly.
		/// </summary>
		public event EventHandler OnLEDSettingsChanged;

		public void RaiseOnLEDSettingsChanged()
		{
			OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

	}
}
