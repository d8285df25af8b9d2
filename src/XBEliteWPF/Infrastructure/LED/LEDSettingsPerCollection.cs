/*
 * Holds LED settings for one shift collection, which is the main collection when
 * ShiftModificatorNum is null or Shift1 to Shift4 otherwise. It extends LEDSettingsBasic with a
 * per-collection default colour, a check and a reset for those defaults, a UI brush and drawing,
 * and copying. Json is opt-in, so only members marked with JsonProperty here, plus any marked in
 * the base class, are written.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

using zColor = JalraLia.NET.Base.ColorStuff.zColor;

using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

using Newtonsoft.Json;
using reWASDCommon.Infrastructure.LED;
using SerializableAttribute = System.SerializableAttribute;

namespace XBEliteWPF.Infrastructure.LED
{
	[Serializable]
	[JsonObject(MemberSerialization.OptIn)]
	public class LEDSettingsPerCollection : LEDSettingsBasic
	{
		/// <summary>
		/// Choose the default colour for this collection, then require an exact ARGB match,
		/// LEDColorMode None and IsLoop true. For example, Shift2 with the Shift2 colour, mode None
		/// and IsLoop true gives true; a changed mode alone gives false. A shift value outside null
		/// and Shift1 to Shift4 throws ArgumentOutOfRangeException.
		/// </summary>
		[JsonProperty("IsDefault")]
		public bool IsDefault
		{
			get
			{
				Color defaultColor;

				switch (ShiftModificatorNum)
				{
					case null:
						defaultColor = Constants.LEDColorMainCollection;
						break;
					case reWASDCommon.Enums.ShiftModificatorNum.Shift1:
						defaultColor = Constants.LEDColorShift1Collection;
						break;
					case reWASDCommon.Enums.ShiftModificatorNum.Shift2:
						defaultColor = Constants.LEDColorShift2Collection;
						break;
					case reWASDCommon.Enums.ShiftModificatorNum.Shift3:
						defaultColor = Constants.LEDColorShift3Collection;
						break;
					case reWASDCommon.Enums.ShiftModificatorNum.Shift4:
						defaultColor = Constants.LEDColorShift4Collection;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				// The channels are compared one by one because LEDColor and the default colour are
				// of different colour types.
				return LEDColor.A == defaultColor.A &&
				       LEDColor.R == defaultColor.R &&
				       LEDColor.G == defaultColor.G &&
				       LEDColor.B == defaultColor.B &&
				       LEDColorMode == LEDColorMode.None &&
				       IsLoop;
			}
		}

		[JsonProperty("ShiftModificatorNum")]
		public ShiftModificatorNum? ShiftModificatorNum { get; set; }

		public Brush CollectionBrush => XBUtils.GetBrushForShiftModificatorNum(ShiftModificatorNum);
		public Drawing CollectionDrawing => XBUtils.GetDrawingShiftModificatorNum(ShiftModificatorNum);

		#region Ctors

		/// <summary>
		/// The colour mode always starts as None; only the colour, device and microphone flag come
		/// from the caller.
		/// </summary>
		public LEDSettingsPerCollection(ShiftModificatorNum? shiftModificatorNum, Color color, LEDSupportedDevice ledSupportedDevice = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
			: base(color, LEDColorMode.None, true, ledSupportedDevice, isMicrophone)
		{
			ShiftModificatorNum = shiftModificatorNum;
		}

		protected LEDSettingsPerCollection(SerializationInfo info, StreamingContext context)
			: base(info, context) 
		{
		}

		#endregion

		/// <summary>
		/// Restores exactly the three things IsDefault checks: the collection's default colour,
		/// mode None and IsLoop true. It throws on the same out-of-range shift values.
		/// </summary>
		public void ResetToDefaults()
		{
			switch (ShiftModificatorNum)
			{
				case null:
					LEDColor = new zColor(Constants.LEDColorMainCollection);
					break;
				case reWASDCommon.Enums.ShiftModificatorNum.Shift1:
					LEDColor = new zColor(Constants.LEDColorShift1Collection);
					break;
				case reWASDCommon.Enums.ShiftModificatorNum.Shift2:
					LEDColor = new zColor(Constants.LEDColorShift2Collection);
					break;
				case reWASDCommon.Enums.ShiftModificatorNum.Shift3:
					LEDColor = new zColor(Constants.LEDColorShift3Collection);
					break;
				case reWASDCommon.Enums.ShiftModificatorNum.Shift4:
					LEDColor = new zColor(Constants.LEDColorShift4Collection);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			LEDColorMode = LEDColorMode.None;
			IsLoop = true;
		}

		/// <summary>
		/// The shift number is copied here because the base CopyTo only handles LEDSettingsBasic
		/// members.
		/// </summary>
		public void CopyTo(LEDSettingsPerCollection item)
		{
			item.ShiftModificatorNum = ShiftModificatorNum;
			base.CopyTo(item);
		}
	}
}
