using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal static class JavaSourceHelper
{
    private static readonly string[] AccessModifiers = { Keywords.Public, Keywords.Protected, Keywords.Private, Keywords.Internal };

    public static bool hasAccessModifier(string str)
    {
        return AccessModifiers.Any(modifier => WordSearch.IndexOfWord(str, modifier, 0, true) > -1);
    }

    /// <summary>
    /// mapped is set when the imported class has a .NET counterpart; the namespace of its package,
    /// where it needs one, becomes a using directive.
    /// </summary>
    public static void mapImportedClass(string str, Dictionary<string, string> classMappings, Dictionary<string, string> packageMappings, out bool mapped)
    {
        string qualifiedName = WordSearch.LastWord(str.TrimEnd(';', ' '), -1);
        mapped = classMappings.ContainsKey(qualifiedName);
        if (mapped && packageMappings.TryGetValue(qualifiedName.Substring(0, qualifiedName.LastIndexOf('.')), out string namespaceName))
        {
            UsingDirectives.Add(namespaceName);
        }
    }
}

internal static class LineHelperMethods
{
    public static string commentOut(string str)
    {
        return StringUtil.LeadingWhitespace(str) + SourceTextProcessor.CommentPrefix + str.TrimStart();
    }
}

internal static class CommentsHelperMethods
{
    /// <summary>
    /// Turns Javadoc inline markup into XML documentation markup: {@code x} into &lt;c&gt;x&lt;/c&gt;
    /// and {@link X} into &lt;see cref="X"/&gt;.
    /// </summary>
    public static void convertCommentMarkup(ref string str)
    {
        str = Regex.Replace(str, @"\{@code\s+([^}]*)\}", "<c>$1</c>");
        str = Regex.Replace(str, @"\{@link\s+([^}\s]*)\s*\}", "<see cref=\"$1\"/>");
    }
}

internal static class ConversionHelperMethods
{
    /// <summary>
    /// Drops the commas between modifiers that come before an identifier: "public, static x"
    /// becomes "public static x".
    /// </summary>
    public static string commaSeparatedModifiersBeforeIdentifier(string str)
    {
        return Regex.Replace(str, @"\b(public|protected|private|internal|static|final|abstract)\s*,\s*(?=\w)", "$1 ");
    }
}

/// <summary>
/// Matches import lines by the package or class names that they start with.
/// </summary>
internal sealed class ImportFilter
{
    private readonly string[] prefixes;

    public ImportFilter(string prefixList)
    {
        prefixes = prefixList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public bool Matches(string importLine)
    {
        return prefixes.Any(prefix => TextSearch.IndexOfText(importLine, " " + prefix) > -1);
    }
}
