/*
 * Normal 0 and High 1, the same numbers as Performance.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(VirtualDevicePerformanceTypeConverter))]
public enum VirtualDevicePerformanceType
{
	Normal,
	High
}
