/*
 * Holds the shared lookup state for conversion as static fields: string-keyed dictionaries that
 * map text to a TokenKind or a ConversionInfo, ordered lists of names, and hash sets for
 * membership tests. Because every field is static readonly, it can be assigned only during type
 * initialization and is then shared by all callers.
 */
using System.Collections.Generic;

static partial class ConversionTables
{
    /// <summary>
    /// With no initializer here, this stays false unless the static constructor sets it.
    /// </summary>
    private static readonly bool enabled;

    private static readonly Dictionary<string, TokenKind> javaKeywords;

    private static readonly Dictionary<string, TokenKind> csharpKeywords;

    private static readonly Dictionary<string, TokenKind> csharpContextualKeywords;
    private static readonly Dictionary<string, TokenKind> csharpPreprocessorKeywords;

    /// <summary>
    /// Dictionary keys are unique, so each text maps to at most one TokenKind.
    /// </summary>
    private static readonly Dictionary<string, TokenKind> csharpKeywordsByText;

    private static readonly Dictionary<string, TokenKind> csharpTypeKeywordsByText;

    private static readonly Dictionary<string, TokenKind> csharpPreprocessorKeywordsByText;

    private static readonly Dictionary<string, TokenKind> csharpContextualKeywordsByText;

    private static readonly List<string> namespaceNames;
    private static readonly List<ReplacementEntry> replacementEntries;
    private static readonly List<string> packageNames;
    private static readonly List<string> secondaryPackageNames;
    private static readonly List<string> replacementNames;

    /// <summary>
    /// A get-only auto-property, so it can be set only in the static constructor, and its
    /// IReadOnlyList type keeps callers from changing the list through this reference.
    /// </summary>
    public static IReadOnlyList<string> TargetNames { get; }

    private static readonly List<string> typeNames;
    private static readonly List<string> operatorTexts;
    /// <summary>
    /// Hash sets give fast membership checks and hold each name once, while the lists above keep
    /// insertion order and repeats.
    /// </summary>
    private static readonly HashSet<string> methodNames;
    private static readonly HashSet<string> skippedMethodNames;
    private static readonly HashSet<string> fileNames;
    private static readonly HashSet<string> memberNames;
    private static readonly HashSet<string> simpleNames;
    private static readonly HashSet<string> excludedNames;
    private static readonly Dictionary<string, TokenKind> memberTokenKinds;
    private static readonly Dictionary<string, ConversionInfo> methodConversions;
    private static readonly Dictionary<string, ConversionInfo> messageConversions;
    private static readonly Dictionary<string, ConversionInfo> castConversions;
    private static readonly Dictionary<string, ConversionInfo> equalsConversions;
    private static readonly Dictionary<string, TokenKind> simpleNameTokenKinds;
    /// <summary>
    /// These eleven lists are typed as read-only, so callers cannot change them through these
    /// references.
    /// </summary>
    private static readonly IReadOnlyList<string> filterWords1;
    private static readonly IReadOnlyList<string> filterWords2;
    private static readonly IReadOnlyList<string> filterWords3;
    private static readonly IReadOnlyList<string> filterWords4;
    private static readonly IReadOnlyList<string> filterWords5;
    private static readonly IReadOnlyList<string> filterWords6;
    private static readonly IReadOnlyList<string> filterWords7;
    private static readonly IReadOnlyList<string> filterWords8;
    private static readonly IReadOnlyList<string> filterWords9;
    private static readonly IReadOnlyList<string> filterWords10;
    private static readonly IReadOnlyList<string> filterWords11;
    private static readonly IReadOnlyList<char> separatorChars;
}
