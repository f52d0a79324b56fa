using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Program-wide flags, and the state of the file being converted (Instance).
/// </summary>
internal sealed class ConversionState
{
    public static bool IsConsoleMode { get; set; }

    public static bool ExitRequired { get; set; }

    public static bool IsConverting { get; set; }

    /// <summary>
    /// While set, each converted type name is recorded for the using directives it needs.
    /// </summary>
    public static bool TrackTypes { get; set; }

    public static ConversionState Instance { get; private set; } = new ConversionState();

    public static void Reset()
    {
        Instance = new ConversionState();
        TrackTypes = false;
    }

    public string CurrentTypeName { get; set; } = "";

    public bool IsFinalType { get; set; }

    /// <summary>
    /// Set for static, abstract and constructor headers, which never become virtual.
    /// </summary>
    public bool IsVirtualSuppressed { get; set; }

    public IReadOnlyList<BaseTypeMember> BaseTypeMembers { get; set; }

    /// <summary>
    /// The type parameters of the method being converted, with those made for its wildcards.
    /// </summary>
    public string[] MethodTypeParameters { get; set; } = new string[0];

    public void AddGenericTypeParameter(string name)
    {
        MethodTypeParameters = MethodTypeParameters.Append(name).ToArray();
    }
}

internal static class CurrentMethod
{
    /// <summary>
    /// The Java header of the method being converted, as written.
    /// </summary>
    public static string Declaration { get; set; } = "";
}

internal static class ConversionSession
{
    /// <summary>
    /// Clears what one conversion leaves behind; the run's statistics stay.
    /// </summary>
    public static void Reset()
    {
        ConversionState.Reset();
        TypeDatabase.Reset();
        UsingDirectives.Clear();
        ConversionNotes.Reset();
        CurrentMethod.Declaration = "";
    }
}

internal static class SpecialNames
{
    /// <summary>
    /// Marks the names given to members of anonymous classes.
    /// </summary>
    public const string AnonymousMarker = "$anonymous$";
}

internal static class DirectoryContext
{
    public static string InputFolder { get; set; } = "";

    public static string OutputFolder { get; set; } = "";
}

/// <summary>
/// The variables declared so far in the code being converted.
/// </summary>
internal sealed class ParseContext
{
    public List<string> Variables { get; } = new List<string>();
}
