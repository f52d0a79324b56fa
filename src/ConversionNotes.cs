using System.Collections.Generic;
using System.Linq;

public enum Warnings
{
    EnumMemberValueSpecificClassBody,
    EnumMemberLambdaInConstructorCall,
    StaticInitializerButNoClass,
    RecordCompactConstructor,
    MembersCannotBeNamedSameAsEnclosingType,
    FieldNameConflictsWithMethodName,
    MethodNameConflictsWithOtherMethodName,
    FinalParameter,
    SwitchExpressionNotConverted,
    NoEquivalentToInterfaceDefaultMethods,
    NoEquivalentToInterfacePrivateMethods,
    NoEquivalentToInterfaceStaticMethods,
    ConstructorOutsideOfClass,
    ReplaceUnknownWithAppropriateDLLName,
    JavaImportStaticCouldNotBeConverted,
    LocalClass,
    LocalRecord,
    LibraryIsSpecifiedInDllImportAttribute,
    BaseClassFinalizer,
    IteratorContext,
    MethodReferenceConstructorSyntax,
    MethodReferenceArbitraryObjectSyntax,
    RectangularArrayInitialization,
    WildcardGenericsInConstructorParameters,
    WildcardGenericsInConstructorParametersSimplified,
    EnumField,
    EnumMethod,
    NonOrdinalEnumValueConstruction,
    CannotDetermineWhichOverloadOfRemoveMethodIsUsed,
    JavaStreamCollectors,
    MultiCatch,
    ListEqualsNotIdenticalToSequenceEqual,
    WildcardGenerics,
    MostJavaAnnotationsWillNotHaveDirectEquivalents,
    TypeFullNameNotEquivalentToJavaClassName,
    TypeFullNameNotEquivalentToJavaClassCanonicalName,
    EnumeratorsInDotNetDontAllowAlteringCollection,
    JavaFormatSpecifierCannotBeConverted,
    DotNetDoesNotAllowSettingFormatSpecifierMaximumStringWidth,
    NoDoNetStringBuilderReverse,
    NoDoNetLinkedListRemoveMethod,
    NoDoNetLinkedListTwoParameterAddMethod,
    StackIndexing,
    NoDoNetDictionaryContainsValueMethod,
    IteratorRemove,
    MethodThrowsClause,
    Strictfp,
    GenericSuperConstraint
}

/// <summary>
/// The notes raised while code is converted: the statement conversion writes them as comments
/// above the converted line, and the statistics count them.
/// </summary>
internal static class ConversionNotes
{
    /// <summary>
    /// Built on the first Add(Warnings) call from the Dictionaries list, then kept for the rest of
    /// the process.
    /// </summary>
    private static Dictionary<Warnings, Warning> table;
    private static readonly List<Warning> pending = new List<Warning>();

    public static void Add(Warnings kind)
    {
        if (table == null)
        {
            table = new Dictionary<Warnings, Warning>();
            Dictionaries.AddEnum_warningsDictionaryItems(table);
        }
        // A kind that the table does not hold throws KeyNotFoundException.
        Add(table[kind]);
    }

    public static void Add(Warning note)
    {
        // Every raise is counted, but TakePending writes each note once. So a note raised twice
        // for one line is written once and counted twice.
        pending.Add(note);
        ConversionStatistics.AddNote(note);
    }

    /// <summary>
    /// The notes raised since the last call, each once.
    /// </summary>
    public static List<Warning> TakePending()
    {
        // Duplicates are judged by Warning's equality. Distinct keeps the order in which the notes
        // were first raised.
        List<Warning> notes = pending.Distinct().ToList();
        pending.Clear();
        return notes;
    }

    /// <summary>
    /// Only the pending notes are dropped; the table and the statistics stay.
    /// </summary>
    public static void Reset()
    {
        pending.Clear();
    }
}

internal static class Utility
{
    /// <summary>
    /// The notes that the conversion raises and the Dictionaries list does not hold.
    /// </summary>
    public static void AddEnum_warningsDictionaryItems(Dictionary<Warnings, Warning> warningsDictionary)
    {
        // Dictionary.Add throws if a kind is already present, so each kind may be added only once
        // to a table.
        warningsDictionary.Add(Warnings.Strictfp, new Warning("'strictfp' has no equivalent in C# and is removed:", WarningLevel.Note, false));
        warningsDictionary.Add(Warnings.GenericSuperConstraint, new Warning("C# has no equivalent to a Java 'super' generic constraint:", WarningLevel.Task, false));
    }
}

internal static class ConverterHelper
{
    /// <summary>
    /// The name of the helper class for rectangular array initialization.
    /// </summary>
    public const string JAVA_TO_CSHARP_CONSOLE_UTILITY_CLASS_NAME = "RectangularArrays";
}
