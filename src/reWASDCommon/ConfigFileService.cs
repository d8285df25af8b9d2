/*
 * Loads a profile file into a fresh ConfigData and picks a reader first by exact file name, then
 * by the file's first character: '{' goes to the JSON reader and '<' goes to a versioned XML
 * wrapper. XML profiles are read into data with five layers. The original XML file is then renamed
 * to a .bak copy and the data is rewritten as JSON under the .rewasd name, so the next load takes
 * the JSON path. Saving always writes JSON. XML text held in memory goes through the same version
 * dispatch without touching any file, and XMLParseVersion is the shared step that picks the
 * wrapper.
 */
using System.Globalization;
using System.Reflection;
using System.Xml;
using JalraLia.NET.Base.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon;

public class ConfigFileService : Interfaces.IConfigFileService
{
    #region IConfigFileService

    /// <summary>
    /// Returns true when the file was read or needed no reading; someButtonsMapped comes straight
    /// from the reader and only says whether any binding was found. A missing file or an exception
    /// from a reader returns false, and configData is then the empty object made on entry. A failed
    /// JSON rewrite of an XML profile also returns false, with configData as read.
    /// </summary>
    public bool ParseConfigFile(string configFileName, out ConfigData configData, out bool someButtonsMapped, bool verbose = true, JsonInfo jsonInfo = null)
    {
        Tracer.TraceWrite($"ConfigFileService: ParseConfigFile: Processing config file {configFileName}");

        // Created before any check so that both out parameters are set on every return, including
        // the null-name case.
        configData = XBUtils.CreateConfigData(false);
        someButtonsMapped = false;

        var configJson = new Infrastructure.JSONModel.ConfigJSON_3_0();

        if (configFileName == null)
        {
            Tracer.TraceWrite("ConfigFileService: ParseConfigFile: config file name is empty");
            return false;
        }

        // These three names are compared whole and case-sensitively, so they skip the File.Exists
        // check and go straight to the JSON reader; a folder path ending in Default.rewasd does
        // not match and takes the normal route below.
        if (configFileName == "LizardMode.rewasd" ||
            configFileName == "SteamDeckLizardMode.rewasd" ||
            configFileName == "Default.rewasd")
        {
            try
            {
                ParseConfigOutputResult parseResult;
                someButtonsMapped = configJson.ReadBindingsFromFile(configFileName, configData, out parseResult, jsonInfo, true);
            }
            catch (Exception exception)
            {
                Tracer.TraceWrite("ConfigFileService: ParseConfigFile: parsing LizardMode config return exception");
                Tracer.TraceException(exception);
                return false;
            }
            Tracer.TraceWrite("ConfigFileService: ParseConfigFile: parsing LizardMode config success");
            return true;
        }

        if (!File.Exists(configFileName))
        {
            Tracer.TraceWrite("ConfigFileService: ParseConfigFile: config file name is not exist");
            return false;
        }

        // Only names ending in .rewasd are parsed; any other existing file falls through to the
        // success return with configData still empty.
        if (configFileName.EndsWith(".rewasd"))
        {
            Exception exception = null;

            // Only the first character decides the format; a file whose first character matches
            // neither test reads nothing and still reaches the success return.
            if (XBUtils.CheckProfileFirstChar(configFileName, '{'))
            {
                try
                {
                    ParseConfigOutputResult parseResult;
                    someButtonsMapped = configJson.ReadBindingsFromFile(configFileName, configData, out parseResult, jsonInfo, true);
                }
                catch (Exception e)
                {
                    exception = e;
                }
            }
            else if (XBUtils.CheckProfileFirstChar(configFileName, '<'))
            {
                // Five layers are set up before reading, and only the main binding collection of
                // gamepad sub-config 0 is filled, so every XML profile lands in that one
                // collection.
                configData.SetLayersCount(5);

                var version = 0.0;
                // If no rewasd element is found, version stays 0.0, no branch below matches and
                // the method reports success with nothing loaded; malformed XML or a non-numeric
                // version is caught here and held so that the method returns false.
                var verSuccess = false;
                try
                {
                    verSuccess = XMLGetVersion(configFileName, ref version);
                }
                catch (Exception e)
                {
                    exception = e;
                }
                Tracer.TraceWrite(verSuccess ? $"XML version {version}" : "XML unable to get reWASD node in XML");

                var mainBindingsCollection = (configData.FindSubConfigGamepad(0).MainXBBindingCollection);

                // Versions are compared as exact doubles: "1.10" parses to 1.1 and matches, while
                // an unlisted value such as 2.2 loads nothing.
                if (version == 1.0) {
                    var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_0();
                    try
                    {
                        someButtonsMapped = reWASDConfigWrapper.ReadBindingsFromFile(configFileName, mainBindingsCollection);

                        // The older backup is removed first because File.Move throws when the
                        // destination already exists.
                        if (File.Exists(configFileName + ".bak"))
                            File.Delete(configFileName + ".bak");

                        // The original is moved aside before the JSON write because the new file
                        // normally has the same path: Game.rewasd becomes Game.rewasd.bak and the
                        // JSON is written back to Game.rewasd in the same folder. If the write
                        // then fails, the backup is moved back to Game.rewasd.
                        File.Move(configFileName, configFileName + ".bak");
                        // Resetting the attributes to Normal clears flags such as read-only on the
                        // backup, so the next migration can delete it.
                        File.SetAttributes(configFileName + ".bak", FileAttributes.Normal);

                        var newRegCfg = FolderPrefix(configFileName) +
                                        Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";
                        // A failed write moves the original back under its name and reaches the
                        // catch below with the write's exception.
                        WriteJsonOrRestoreXml(configJson, newRegCfg, configData, configFileName);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                }
                else if (version == 1.1) {
                    // Same read, backup and rewrite sequence as the 1.0 branch, differing only in
                    // the wrapper class.
                    var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_1();
                    try
                    {
                        someButtonsMapped = reWASDConfigWrapper.ReadBindingsFromFile(configFileName, mainBindingsCollection);

                        if (File.Exists(configFileName + ".bak"))
                            File.Delete(configFileName + ".bak");

                        File.Move(configFileName, configFileName + ".bak");
                        File.SetAttributes(configFileName + ".bak", FileAttributes.Normal);

                        var newRegCfg = FolderPrefix(configFileName) +
                                        Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";
                        WriteJsonOrRestoreXml(configJson, newRegCfg, configData, configFileName);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                }
                else if (version == 1.2) {
                    var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_2();
                    try
                    {
                        someButtonsMapped = reWASDConfigWrapper.ReadBindingsFromFile(configFileName, mainBindingsCollection);

                        if (File.Exists(configFileName + ".bak"))
                            File.Delete(configFileName + ".bak");

                        File.Move(configFileName, configFileName + ".bak");
                        File.SetAttributes(configFileName + ".bak", FileAttributes.Normal);

                        var newRegCfg = FolderPrefix(configFileName) +
                                        Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";
                        WriteJsonOrRestoreXml(configJson, newRegCfg, configData, configFileName);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                }
                else if (version == 2.0) {
                    var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_2_0();
                    try
                    {
                        someButtonsMapped = reWASDConfigWrapper.ReadBindingsFromFile(configFileName, mainBindingsCollection);

                        if (File.Exists(configFileName + ".bak"))
                            File.Delete(configFileName + ".bak");

                        File.Move(configFileName, configFileName + ".bak");
                        File.SetAttributes(configFileName + ".bak", FileAttributes.Normal);

                        var newRegCfg = FolderPrefix(configFileName) +
                                        Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";
                        WriteJsonOrRestoreXml(configJson, newRegCfg, configData, configFileName);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                }
                else if (version == 2.1) {
                    var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_2_1();
                    try
                    {
                        someButtonsMapped = reWASDConfigWrapper.ReadBindingsFromFile(configFileName, mainBindingsCollection);

                        if (File.Exists(configFileName + ".bak"))
                            File.Delete(configFileName + ".bak");

                        File.Move(configFileName, configFileName + ".bak");
                        File.SetAttributes(configFileName + ".bak", FileAttributes.Normal);

                        var newRegCfg = FolderPrefix(configFileName) +
                                        Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";
                        WriteJsonOrRestoreXml(configJson, newRegCfg, configData, configFileName);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                }
            }

            // Exceptions from any JSON or XML branch are held until here, so they are logged once
            // and turned into a false return.
            if (exception != null)
            {
                Tracer.TraceWrite("ConfigFileService: ParseConfigFile: parsing config file return exception");
                Tracer.TraceException(exception);
                return false;
            }
        }

        Tracer.TraceWrite("ConfigFileService: ParseConfigFile: parsing config file return success");
        return true;
    }

    /// <summary>
    /// The extension is always replaced with .rewasd, so saving Game.xml writes Game.rewasd in the
    /// same folder; access is granted only after a successful write.
    /// </summary>
    public bool SaveConfigFile(string configFileName, ConfigData configData, out Exception exception)
    {
        var fileName = FolderPrefix(configFileName) + Path.GetFileNameWithoutExtension(configFileName) + ".rewasd";

        var configJson = new Infrastructure.JSONModel.ConfigJSON_3_0();

        var result = configJson.WriteBindingsToFile(fileName, configData, out exception);

        if (result)
            DSUtils.GrantAccess(fileName);

        return result;
    }

    /// <summary>
    /// Writes a migrated XML profile as JSON; if the write fails, the XML is moved back from its
    /// .bak under its own name and the write's exception is thrown.
    /// </summary>
    private static void WriteJsonOrRestoreXml(Infrastructure.JSONModel.ConfigJSON_3_0 configJson, string newRegCfg, ConfigData configData, string configFileName)
    {
        if (!configJson.WriteBindingsToFile(newRegCfg, configData, out var writeException))
        {
            File.Move(configFileName + ".bak", configFileName, true);
            throw writeException ?? new IOException($"{newRegCfg} was not written");
        }
    }

    /// <summary>
    /// The folder of a file with a trailing backslash, or an empty string for a bare file name,
    /// so a name joined to it stays in the current folder.
    /// </summary>
    private static string FolderPrefix(string fileName) =>
        Path.GetDirectoryName(fileName) is { Length: > 0 } directory ? directory + "\\" : "";

    /// <summary>
    /// Reads the default profile from a manifest resource of the executing assembly; a missing
    /// resource gives an empty string instead of an exception.
    /// </summary>
    public string GetDefaultConfig()
    {
        var curAssembly = Assembly.GetExecutingAssembly();
        Stream loadedStream = null;
        try
        {
            loadedStream = curAssembly.GetManifestResourceStream("reWASDCommon.Profiles.Default.rewasd");
        }
        catch (Exception)
        {
        }

        if (loadedStream is null)
            return "";

        using StreamReader reader = new StreamReader(loadedStream);
        return reader.ReadToEnd();
    }

#endregion

#region Profile

//        <reWASD version="1.1">

    private static bool XMLParseVersion(string input, ref double version)
    {
        // Scans for the first element named rewasd in any letter case and at any depth, and
        // returns false only when there is none. Whitespace and comments are skipped so they are
        // never taken for nodes.
        StringReader strReader = null;
        try
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            strReader = new StringReader(input);

            var reader = XmlReader.Create(strReader, settings);
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.ToLower() == "rewasd")
                    {
                        if (reader.HasAttributes)
                        {
                            while (reader.MoveToNextAttribute())
                            {
                                // The version attribute is also matched case-insensitively and
                                // parsed with the invariant culture, so "1.1" reads as 1.1 even
                                // where the current culture uses a decimal comma; a non-numeric
                                // value throws FormatException to the caller.
                                if (reader.Name.ToLower() == "version")
                                {
                                    version = double.Parse(reader.Value, CultureInfo.InvariantCulture);
                                    return true;
                                }
                            }
                        }

                        // A rewasd element with no version attribute counts as version 1.0.
                        version = 1.0;
                        return true;
                    }
                }
            }
        }
        finally
        {
            strReader?.Dispose();
        }

        return false;
    }

    /// <summary>
    /// Reads the whole file into memory and hands the text to XMLParseVersion; a missing file
    /// throws from the FileStream constructor because there is no catch here.
    /// </summary>
    public bool XMLGetVersion(string fileName, ref double version)
    {
        FileStream fileStream = null;
        StreamReader strReader = null;
        try
        {
            fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            strReader = new StreamReader(fileStream);

            string rawData = strReader.ReadToEnd();
            strReader.Close();
            fileStream.Close();
            return XMLParseVersion(rawData, ref version);
        }
        finally
        {
            // Disposing after Close is harmless and also covers the path where ReadToEnd throws.
            fileStream?.Dispose();
            strReader?.Dispose();
        }
    }

    #endregion

    /// <summary>
    /// Loads XML profile text without touching the file system, using the same version dispatch as
    /// ParseConfigFile but with no backup or JSON rewrite.
    /// </summary>
    public bool ReadBindingsFromXMLContent(string xmlContent, ConfigData bindingsCollections, out Exception exception)
    {
        exception = null;

        if (string.IsNullOrEmpty(xmlContent))
        {
            Tracer.TraceWrite("ConfigFileService: ReadBindingsFromXMLContent: Error! XmlContent is null or empty");
            return false;
        }

        // The text must start exactly with '<', so leading whitespace fails here.
        if (xmlContent[0] != '<')
        {
            Tracer.TraceWrite("ConfigFileService: ReadBindingsFromXMLContent: Error! XmlContent has invalid first char");
            return false;
        }

        // Version parsing sits inside the try, so malformed XML becomes a false return with
        // exception set.
        try
        {
            var version = 0.0;
            if (!XMLParseVersion(xmlContent, ref version))
            {
                Tracer.TraceWrite("ConfigFileService: ReadBindingsFromXMLContent: Error! XMLParseVersion return false");
                return false;
            }

            // Same five-layer setup and single target collection as the file path.
            bindingsCollections.SetLayersCount(5);
            var mainBindingsCollection = (bindingsCollections.FindSubConfigGamepad(0).MainXBBindingCollection);

            // The wrapper's exception is passed out unchanged but the method still returns true,
            // so callers must check exception as well; an unrecognized version returns true with
            // nothing read.
            if (version == 1.0)
            {
                var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_0();
                reWASDConfigWrapper.ReadBindingsFromXmlContent(xmlContent, mainBindingsCollection, out exception);
            }
            else if (version == 1.1)
            {
                var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_1();
                reWASDConfigWrapper.ReadBindingsFromXmlContent(xmlContent, mainBindingsCollection, out exception);
            }
            else if (version == 1.2)
            {
                var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_1_2();
                reWASDConfigWrapper.ReadBindingsFromXmlContent(xmlContent, mainBindingsCollection, out exception);
            }
            else if (version == 2.0)
            {
                var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_2_0();
                reWASDConfigWrapper.ReadBindingsFromXmlContent(xmlContent, mainBindingsCollection, out exception);
            }
            else if (version == 2.1)
            {
                var reWASDConfigWrapper = new Infrastructure.XML.reWASDconfigWrapper_2_1();
                reWASDConfigWrapper.ReadBindingsFromXmlContent(xmlContent, mainBindingsCollection, out exception);
            }
        }
        catch (Exception e)
        {
            exception = e;
            Tracer.TraceException(e);
            Tracer.TraceWrite($"ConfigFileService: ReadBindingsFromXMLContent: Exception: {e.Message}");
            return false;
        }

        return true;
    }

}
