/*
 * Activator kinds; System.Text.Json reads and writes them through ActivatorTypeConverter.
 */
using System.Text.Json.Serialization;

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
