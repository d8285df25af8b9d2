/*
 * Player-indicator number for one device type. Opt-out serialization writes every public member,
 * including the LedNumber field.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.ViewModel.Base;

namespace reWASDCommon.Infrastructure.LED.Settings
{
	[JsonObject(MemberSerialization.OptOut)]
	public class PlayerLedSettings : BaseSerializable
	{
		public const int DefaultLedNuber = 1;

		public LEDSupportedDevice SupportedDeviceType { get; set; }

		public string DisplayName { get; set; }

		/// <summary>
		/// Starts at 1, equal to DefaultLedNuber but not tied to it.
		/// </summary>
		public int LedNumber = 1;
	}
}
