/*
 * Exposes the conversion options as static properties that read SettingsStore again on every
 * access, so a value loaded or set there takes effect on the next read. Every flag defaults to
 * false except NullableForPrimitivesOnly, OnlyPrimitiveTypeArgumentsAreNullable and
 * CopyOtherFiles.
 */
namespace Options;

/// <summary>
/// The conversion options, each read through SettingsStore with its key and default.
/// </summary>
internal static class Instance
{
    public static bool ConvertMembersToPublic => SettingsStore.GetBool("convert_members_to_public", false);

    public static bool UseInParameters => SettingsStore.GetBool("use_in_parameters", false);

    public static bool UseNullableReturnTypes => SettingsStore.GetBool("use_nullable_return_types", false);

    public static bool NullableForPrimitivesOnly => SettingsStore.GetBool("nullable_for_primitives_only", true);

    public static bool UnconstrainedGenericsAreNullable => SettingsStore.GetBool("unconstrained_generics_are_nullable", false);

    public static bool OnlyPrimitiveTypeArgumentsAreNullable => SettingsStore.GetBool("only_primitive_type_arguments_are_nullable", true);

    public static bool UseInternalForGenericPrivateMembers => SettingsStore.GetBool("use_internal_for_generic_private_members", false);

    public static bool SkipLooseCodeWrapping => SettingsStore.GetBool("skip_loose_code_wrapping", false);

    /// <summary>
    /// The note, warning and task prefixes keep their trailing space, so the prefix and the message
    /// read as one phrase.
    /// </summary>
    public static string NotePrefix => SettingsStore.GetString("note_prefix", "NOTE: ");

    public static string WarningPrefix => SettingsStore.GetString("warning_prefix", "WARNING: ");

    public static string TaskPrefix => SettingsStore.GetString("task_prefix", "TODO TASK: ");
}

internal static class FolderConversion
{
    public static bool CopyOtherFiles => SettingsStore.GetBool("copy_other_files", true);
}

internal static class ImportFilters
{
    /// <summary>
    /// The imports whose package or class name starts with one of the comma-separated
    /// excluded_imports names.
    /// </summary>
    public static ImportFilter Excluded => new ImportFilter(SettingsStore.GetString("excluded_imports", ""));

    /// <summary>
    /// Excluded builds its filter again for each line it tests.
    /// </summary>
    public static bool IsExcluded(string importLine)
    {
        return Excluded.Matches(importLine);
    }
}

public enum MultilineStringMode
{
    VerbatimString,
    RawStringLiteral
}
