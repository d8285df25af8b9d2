/*
 * The loader ConfigFileService and the compiler call, and the small helpers the 3.0 reader and
 * writer share: the built-in profile names, the default (unset) shift modificators and the
 * keyboard and mouse groups of the devices section.
 */
using System.IO;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Infrastructure.JSONModel
{
    public partial class ConfigJSON_3_0
    {
        /// <summary>
        /// Profiles the program carries as resources (reWASDCommon.Profiles.{name}); these bare
        /// names are read from there, never from disk.
        /// </summary>
        private static readonly string[] BuiltInProfiles = { "Default.rewasd", "LizardMode.rewasd", "SteamDeckLizardMode.rewasd" };

        /// <summary>
        /// A file that fails the 3.0 schema when checkSchema is set throws InvalidDataException
        /// (also kept in parseResult); the built-in profiles are not checked. A 3.0 profile holds
        /// the main layer and four shift layers, so the data gets five layers before the reader
        /// fills it, masks included. The result is the reader's: true when the profile should be
        /// written again.
        /// </summary>
        public bool ReadBindingsFromFile(string fileName, ConfigData bindingsCollections, out ParseConfigOutputResult parseResult, JsonInfo jsonInfo, bool checkSchema)
        {
            parseResult = new ParseConfigOutputResult();

            if (checkSchema && System.Array.IndexOf(BuiltInProfiles, fileName) < 0 && !SchemaValidateConfig(fileName))
            {
                parseResult.exception = new InvalidDataException($"{fileName} does not match the profile schema 3.0");
                throw parseResult.exception;
            }

            bindingsCollections.SetLayersCount(5);
            return ReadBindingsFromFile(fileName, bindingsCollections, false, jsonInfo);
        }

        /// <summary>
        /// One unset modificator per ShiftModificatorNum value, each pointing back at the
        /// dictionary.
        /// </summary>
        private static ShiftModificatorDictionary CreateDefaultShiftModificatorsCollection()
        {
            var shiftModificators = new ShiftModificatorDictionary();
            foreach (ShiftModificatorNum shiftModKey in System.Enum.GetValues(typeof(ShiftModificatorNum)))
            {
                shiftModificators.Add(shiftModKey, new ShiftModificator(shiftModificators, shiftModKey));
            }

            return shiftModificators;
        }

        /// <summary>
        /// A group of keyboards: the writer names them "keyboard"; a group with no name is taken as
        /// one too.
        /// </summary>
        private static bool CheckEmptyHardwareGroup(reWASDConfigJSON_3_0.HardwareGroup group)
        {
            return group != null && (string.IsNullOrEmpty(group.Name) || group.Name == "keyboard");
        }

        /// <summary>
        /// A group of mice, named "mouse" by the writer.
        /// </summary>
        private static bool CheckEmptyMouseGroup(reWASDConfigJSON_3_0.HardwareGroup group)
        {
            return group?.Name == "mouse";
        }
    }
}
