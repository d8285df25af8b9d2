/*
 * Fixed colours, effect modes and per-device colour palettes used as lighting defaults. The three
 * shift palettes, ColorCollection, EliteColorCollection and FlydigiColorCollection, each hold 16
 * entries, and GetDefaultColor indexes them by shift number. In each of them, entries 9 to 15
 * repeat entries 1 to 7. Every collection is static and mutable, so a change to one alters the
 * defaults for every later lookup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JalraLia.NET.Base.ColorStuff;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED
{
	public class LedConstants
	{
		/// <summary>
		/// LEDSettingsBasic.GetDurationMS returns its own literal 5000 for non-looping settings.
		/// Changing this constant alone does not change that duration.
		/// </summary>
		public const int ColorDefaultDuration = 5000;

		/// <summary>
		/// The arguments follow ARGB order, so the first value is the alpha.
		/// </summary>
		public static readonly Color ColorDeviceConnected = Color.FromArgb(128, 0, 0, 0xFF);

		public static readonly Color MonochromeColorDeviceConnected = Color.FromArgb(155, 0xFF, 0xFF, 0xFF);

		public static readonly Color ColorBatteryLow = Colors.Red;

		public static readonly LEDColorMode ColorModeBatteryLow = LEDColorMode.Stroboscope;

		public static readonly Color ColorBatteryCritical = Colors.White;

		public static readonly LEDColorMode ColorModeBatteryCritical = LEDColorMode.Stroboscope;

		/// <summary>
		/// Shift defaults built by the shown code read only indices 0 to 11 from this list, one per
		/// shift.
		/// </summary>
		public static readonly ObservableCollection<Color> ColorCollection = new ObservableCollection<Color>
		{
			Color.FromRgb(230, 200, 30),
			Color.FromRgb(240, 100, 20),
			Color.FromRgb(110, 255, 40),
			Color.FromRgb(100, 200, 200),
			Color.FromRgb(255, 130, 210),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153),
			Color.FromRgb(255, 246, 208),
			Color.FromRgb(240, 100, 20),
			Color.FromRgb(110, 255, 40),
			Color.FromRgb(100, 200, 200),
			Color.FromRgb(255, 130, 210),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153)
		};

		public static readonly List<Color> EliteColorCollection = new List<Color>
		{
			Color.FromRgb(200, 255, 100),
			Color.FromRgb(255, 200, 100),
			Color.FromRgb(120, 255, 100),
			Color.FromRgb(80, 200, 255),
			Color.FromRgb(100, 100, 255),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153),
			Color.FromRgb(255, 246, 208),
			Color.FromRgb(255, 200, 100),
			Color.FromRgb(120, 255, 100),
			Color.FromRgb(80, 200, 255),
			Color.FromRgb(100, 100, 255),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153)
		};

		public static readonly List<Color> FlydigiColorCollection = new List<Color>
		{
			Color.FromRgb(255, 150, 55),
			Color.FromRgb(255, 80, 30),
			Color.FromRgb(210, 255, 40),
			Color.FromRgb(100, 100, 100),
			Color.FromRgb(230, 110, 230),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153),
			Color.FromRgb(255, 246, 208),
			Color.FromRgb(255, 80, 30),
			Color.FromRgb(210, 255, 40),
			Color.FromRgb(100, 100, 100),
			Color.FromRgb(230, 110, 230),
			Color.FromRgb(255, 148, 148),
			Color.FromRgb(232, 181, 105),
			Color.FromRgb(238, 250, 153)
		};

		/// <summary>
		/// This palette has 18 entries and is a separate set from the three shift palettes, so
		/// GetDefaultColor never reads it.
		/// </summary>
		public static readonly ObservableCollection<Color> SectorsColorCollection = new ObservableCollection<Color>
		{
			Color.FromRgb(255, 190, 11),
			Color.FromRgb(251, 86, 7),
			Color.FromRgb(255, 0, 110),
			Color.FromRgb(131, 56, 236),
			Color.FromRgb(5, 210, 255),
			Color.FromRgb(41, 79, 255),
			Color.FromRgb(23, 255, 224),
			Color.FromRgb(255, 30, 30),
			Color.FromRgb(255, 229, 117),
			Color.FromRgb(255, 108, 202),
			Color.FromRgb(0, 121, 101),
			Color.FromRgb(210, 157, 43),
			Color.FromRgb(255, 199, 154),
			Color.FromRgb(255, 119, 119),
			Color.FromRgb(178, 66, 0),
			Color.FromRgb(204, 255, 51),
			Color.FromRgb(119, 81, 68),
			Color.FromRgb(90, 90, 90)
		};
	}
}
