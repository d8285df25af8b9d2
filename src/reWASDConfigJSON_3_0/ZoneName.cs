/*
 * Zone names listed alphabetically, so High is 0 here while Zone.High is 2.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ZoneNameConverter))]
public enum ZoneName
{
	High,
	Low,
	Med
}
