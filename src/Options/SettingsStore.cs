using System.Collections.Generic;
using System.IO;

/// <summary>
/// The program settings and conversion options, as key=value text; a key that is not set reads
/// as its default.
/// </summary>
internal static class SettingsStore
{
    private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public static void Clear()
    {
        values.Clear();
    }

    /// <summary>
    /// Sets the keys of a file of key=value lines; other lines are passed over.
    /// </summary>
    public static void Load(string path)
    {
        foreach (string line in File.ReadAllLines(path))
        {
            int equalsIndex = line.IndexOf('=');
            if (equalsIndex > 0)
            {
                values[line.Substring(0, equalsIndex).Trim()] = line.Substring(equalsIndex + 1);
            }
        }
    }

    public static string GetString(string key, string defaultValue)
    {
        return values.TryGetValue(key, out string value) ? value : defaultValue;
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return bool.TryParse(GetString(key, ""), out bool value) ? value : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        values[key] = value ? "true" : "false";
    }

    /// <summary>
    /// The value is looked up by its text in names; text that is not there reads as the default.
    /// </summary>
    public static T GetEnum<T>(string key, string defaultValue, IReadOnlyDictionary<string, T> names)
    {
        return names.TryGetValue(GetString(key, defaultValue).Trim(), out T value) ? value : names[defaultValue];
    }

    public static void SetEnum<T>(string key, T value)
    {
        values[key] = value.ToString();
    }
}
