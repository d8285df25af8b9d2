/*
 * Pairs a peripheral's physical type with its ID string, and opt-out mode makes Newtonsoft.Json
 * serialize both public properties.
 */
using Newtonsoft.Json;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.DataModels.PeripheralDevice
{
	[JsonObject(MemberSerialization.OptOut)]
	public class PeripheralDevice
	{
		public PeripheralPhysicalType PeripheralPhysicalType { get; set; }

		public string ID { get; set; }
	}
}
