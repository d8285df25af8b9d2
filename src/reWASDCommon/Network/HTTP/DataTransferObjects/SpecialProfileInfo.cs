/*
 * Settings for a special profile: external device type, virtual gamepad type, COM port and baud
 * rate. Each JsonProperty fixes the JSON key to the member's current name, so renaming a member in
 * C# leaves the JSON key unchanged.
 */
using System;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[JsonObject(MemberSerialization.OptOut)]
	public class SpecialProfileInfo
	{
		[JsonProperty("ExternalDeviceType")]
		public ExternalDeviceType ExternalDeviceType { get; set; }
		[JsonProperty("VirtualGamepadType")]
		public VirtualGamepadType VirtualGamepadType { get; set; }
		[JsonProperty("ComPort")]
		public string ComPort { get; set; }
		[JsonProperty("BaudRate")]
		public UInt32 BaudRate { get; set; }
	}
}
