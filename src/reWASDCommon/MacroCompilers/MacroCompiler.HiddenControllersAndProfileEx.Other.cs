/*
 * Prepares a controller profile structure for the background service and picks profile sets out of
 * a collection. FillHiddenControllersMask sets per-slot bits in the hidden and exclusive masks.
 * The private helpers fill four stick deflection points per gamepad slot, copy a main macro entry
 * into the next free slot with new trigger buttons, and inspect mouse bindings or controller
 * pairs. ParseConfigFile reads bindings from a config file into a ConfigData, and the lookups
 * match profile sets by an id string or by the external device they carry. The profile passed by
 * ref and macroCounter are the shared state, and each macro copy advances both the counter and
 * NumMacroButtons.
 */
using BelsaZo;
using reWASDCommon.DataModels.ControllerProfileInfo;
using reWASDCommon.Infrastructure.JSONModel;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.Wrappers;
using XBEliteWPF.Utils.XBUtilModel;
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Returns false for a null name, a missing file or any exception. Otherwise it returns
        /// true, including for names not ending in .rewasd, where nothing is read and the outputs
        /// keep their defaults. It also returns true when the file was reverted to default.
        /// </summary>
        public static bool ParseConfigFile(string configFileName, ConfigData configData, out bool someButtonsMapped, out ParseConfigOutputResult parseConfigOutputResult, JsonInfo jsonInfo = null)
        {
            parseConfigOutputResult = new ParseConfigOutputResult();
            someButtonsMapped = false;
            var configJson = new ConfigJSON_3_0();
            if (configFileName == null)
            {
                JalraLia.NET.Base.Utils.Tracer.TraceWrite("ParseConfigFile: config file name is empty", false);
                return false;
            }

            try
            {
                // The three built-in names skip the file existence check and go on to the reader
                // as they are.
                if (configFileName != "LizardMode.rewasd" && configFileName != "SteamDeckLizardMode.rewasd" && configFileName != "Default.rewasd" && !File.Exists(configFileName))
                {
                    JalraLia.NET.Base.Utils.Tracer.TraceWrite("ParseConfigFile: config file name is not exist", false);
                    return false;
                }

                if (configFileName.EndsWith(".rewasd"))
                {
                    // A file not starting with '{' is not read as JSON. It goes to
                    // RevertCorruptedConfigToDefault with a new exception, and that revert still
                    // ends in a true return.
                    if (XBUtils.CheckProfileFirstChar(configFileName, '{'))
                    {
                        ParseConfigOutputResult readResult;
                        someButtonsMapped = configJson.ReadBindingsFromFile(configFileName, configData, out readResult, jsonInfo, true);
                        parseConfigOutputResult = readResult;
                    }
                    else
                    {
                        reWASDCommon.Utils.UtilsCommon.RevertCorruptedConfigToDefault(configFileName, ref parseConfigOutputResult, new Exception("Error. Config file is not valid"));
                    }
                }
            }
            catch (Exception ex)
            {
                JalraLia.NET.Base.Utils.Tracer.TraceException(ex, "ParseConfigFile");
                // The caught exception is kept in the result, so callers can tell a failure from
                // an empty read.
                parseConfigOutputResult.exception = ex;
                return false;
            }

            return true;
        }
    }
}
