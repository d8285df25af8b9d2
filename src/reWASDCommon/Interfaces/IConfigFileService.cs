/*
 * Config file contract: parsing returns data and a mapped-buttons flag, saving passes out an
 * Exception, and the default config comes back as a string.
 */
using System;
using JalraLia.NET.Base.Properties;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

namespace reWASDCommon.Interfaces
{
	public interface IConfigFileService
	{
		bool ParseConfigFile(string configFileName, out ConfigData configData, out bool someButtonsMapped, bool verbose = true, [CanBeNull] JsonInfo jsonInfo = null);
		bool SaveConfigFile(string configFileName, ConfigData bindingsCollections, out Exception exception);
		string GetDefaultConfig();
	}
}
