using System;
using System.Diagnostics;
using System.IO;

internal static class App
{
    public const string ProductName = "JavaToCSharpConsole";

    public const string sSourceFileType = "Java";

    public const string sSourceFileExt = ".java";

    // Java source has no web page or script mode.
    public static bool IsWebSourceMode => false;

    public static bool IsScriptSourceMode => false;

    /// <summary>
    /// Conversion stays off while the licence check requires the program to exit.
    /// </summary>
    public static bool IsConversionDisabled => ConversionState.ExitRequired;

    public static bool CancellationRequested { get; set; }

    /// <summary>
    /// Runs the licence check; error stays empty unless start-up itself fails.
    /// </summary>
    public static void Initialize(out string error)
    {
        error = "";
        ConversionState.ExitRequired = !LicenceServer.IsLicensed();
    }

    public static void ProcessActivationInput()
    {
        ConversionState.ExitRequired = !LicenceServer.Activate();
    }
}

/// <summary>
/// Loads the program settings and the conversion options into SettingsStore from files beside
/// the program; keys that no file sets keep their defaults.
/// </summary>
internal static class AppInitializer
{
    private const string SettingsFileName = "JavaToCSharpConsole.settings";

    private const string OptionsFileName = "JavaToCSharpConsole.opt";

    public static void LoadSettings()
    {
        SettingsStore.Clear();
        LoadIfFound(Path.Combine(AppContext.BaseDirectory, SettingsFileName));
    }

    /// <summary>
    /// Loads the named options file, or the default one.
    /// </summary>
    public static void LoadOptions(string optionsFile = null)
    {
        LoadIfFound(optionsFile ?? Path.Combine(AppContext.BaseDirectory, OptionsFileName));
    }

    private static void LoadIfFound(string path)
    {
        if (FileChecker.FileExists(path))
        {
            SettingsStore.Load(path);
        }
    }
}

internal static class ProgramTrace
{
    public static bool Enabled { get; set; }

    /// <summary>
    /// A line for the trace listeners; nothing is written to the console.
    /// </summary>
    public static void Write(string text)
    {
        Trace.WriteLine(text);
    }
}

internal static class FileChecker
{
    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }
}
