/*
 * Holds a replaceable LED settings list plus the inherited change event.
 */
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.LED.Settings;

public interface ILEDSettingsPerCollectionContainer : ISettingsChanger
{
	public List<LEDSettingsPerCollection> LEDSettings { get; set; }
}
