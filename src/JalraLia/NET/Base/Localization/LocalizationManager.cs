/*
 * The application's text provider: reads the language file Languages/en.txt beside the program
 * once, on first use. Each line is "id=text" (the text runs to the end of the line, "\n" in it
 * stands for a line break); empty lines and lines starting with '#' are skipped, and so is a line
 * whose id is not a number. IsInitialized is false when the file can't be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JalraLia.NET.Base.Interfaces;
using JalraLia.NET.Common.Utils;

namespace JalraLia.NET.Base.Localization;

public class LocalizationManager : ILocalizationProvider
{
    public static LocalizationManager Instance { get; } = new LocalizationManager();

    private readonly Dictionary<int, string> _texts = new Dictionary<int, string>();

    private LocalizationManager()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Languages", "en.txt");
        try
        {
            foreach (string line in File.ReadLines(file))
            {
                if (line.Length == 0 || line[0] == '#')
                    continue;

                int separator = line.IndexOf('=');
                if (separator > 0 && int.TryParse(line.AsSpan(0, separator), out int id))
                    _texts[id] = line.Substring(separator + 1).Replace("\\n", "\n");
                else
                    Tracer.TraceWrite($"LocalizationManager: skipped line \"{line}\" of {file}");
            }

            IsInitialized = true;
        }
        catch (Exception e)
        {
            Tracer.TraceException(e, nameof(LocalizationManager));
        }
    }

    public bool IsInitialized { get; }

    /// <summary>
    /// The text with this id, or null when the file has none.
    /// </summary>
    public string GetString(int strId)
    {
        return _texts.TryGetValue(strId, out string text) ? text : null;
    }
}
