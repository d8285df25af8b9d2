/*
 * Activator kinds; Newtonsoft.Json reads and writes them through ActivatorTypeConverter.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ActivatorTypeConverter))]
public enum ActivatorType
{
	Single,
	Long,
	Double,
	Triple,
	Release,
	Start
}
