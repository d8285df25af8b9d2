/*
 * Builds the 12-entry per-shift settings list, chooses each default colour from the device's
 * palette, and forwards item change events to the container. SetDefaultLEDSettingsPerCollections
 * and AddDefaultLEDSettingsPerCollectionsIfNeeded create items without hooking their events, so
 * AttachOnSettingsChanged must run afterwards. Each call of AttachOnSettingsChanged adds another
 * handler to every item, so calling it twice raises the container event twice per change.
 */
using System.Collections.Generic;
using JalraLia.NET.Base.ColorStuff;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	public static class ILEDSettingsPerCollectionContainerExtensions
	{
		/// <summary>
		/// There is no bounds check: an index outside the list throws, and a null list throws as
		/// well.
		/// </summary>
		public static LEDSettingsPerCollection GetShiftSettings(this ILEDSettingsPerCollectionContainer instance, int shiftIndex)
		{
			return instance.LEDSettings[shiftIndex];
		}

		public static void SetDefaultLEDSettingsPerCollections(this ILEDSettingsPerCollectionContainer instance, bool forceRecreate = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
		{
			// With the default forceRecreate of true, the existing list is always replaced. With
			// false, a list is built only when none exists.
			if (forceRecreate || instance.LEDSettings == null)
			{
				instance.LEDSettings = new List<LEDSettingsPerCollection>();
				for (int i = 0; i < 12; i++)
				{
					instance.LEDSettings.Add(new LEDSettingsPerCollection(i, GetDefaultColor(i, device), device, isMicrophone));
				}
			}
		}

		public static void AddDefaultLEDSettingsPerCollectionsIfNeeded(this ILEDSettingsPerCollectionContainer instance, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
		{
			if (instance.LEDSettings == null)
			{
				return;
			}
			// The list is filled from its current count up to 12. For example, a count of 9 adds
			// shifts 9, 10 and 11, and a list of 12 or more is left untouched.
			for (int i = instance.LEDSettings.Count; i < 12; i++)
			{
				instance.LEDSettings.Add(new LEDSettingsPerCollection(i, GetDefaultColor(i, device), device, isMicrophone));
			}
		}

		public static void AddLEDSettings(this ILEDSettingsPerCollectionContainer instance, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant, bool isMicrophone = false)
		{
			// The new item takes the next index. Once the count reaches 16, the palette lookup
			// throws because each palette has only 16 entries.
			LEDSettingsPerCollection lEDSettingsPerCollection = new LEDSettingsPerCollection(instance.LEDSettings.Count, GetDefaultColor(instance.LEDSettings.Count, device), device, isMicrophone);
			lEDSettingsPerCollection.OnSettingsChanged += delegate
			{
				instance.RaiseOnLEDSettingsChanged();
			};
			instance.LEDSettings.Add(lEDSettingsPerCollection);
		}

		/// <summary>
		/// Valid shift values are 0 to 15. Any device other than XBoxElite2 or Flydigi uses the
		/// common palette.
		/// </summary>
		public static Color GetDefaultColor(int shift, LEDSupportedDevice device)
		{
			return device switch
			{
				LEDSupportedDevice.XBoxElite2 => LedConstants.EliteColorCollection[shift], 
				LEDSupportedDevice.Flydigi => LedConstants.FlydigiColorCollection[shift], 
				_ => LedConstants.ColorCollection[shift], 
			};
		}

		public static void AttachOnSettingsChanged(this ILEDSettingsPerCollectionContainer instance)
		{
			instance.LEDSettings.ForEach(delegate(LEDSettingsPerCollection item)
			{
				item.OnSettingsChanged += delegate
				{
					instance.RaiseOnLEDSettingsChanged();
				};
			});
		}
	}
}
