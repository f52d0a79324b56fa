using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Word-aware search, replace and split. A word only matches where its first and last characters
/// do not run on into identifier characters. With codeOnly, string and char literals and
/// comments are passed over.
/// </summary>
internal static class WordSearch
{
    public static int IndexOfWord(string text, string word, int start, bool codeOnly)
    {
        return Find(text, word, start, codeOnly, true);
    }

    public static int IndexOfKeyword(string text, string keyword, int start, bool codeOnly)
    {
        return Find(text, keyword, start, codeOnly, true);
    }

    /// <summary>
    /// The last match that starts at or before start.
    /// </summary>
    public static int LastIndexOfWord(string text, string word, int start, bool codeOnly)
    {
        int last = -1, index;
        while ((index = Find(text, word, last + 1, codeOnly, true)) > -1 && index <= start)
        {
            last = index;
        }
        return last;
    }

    public static string ReplaceWord(string text, string word, string replacement, bool codeOnly, bool wholeWord)
    {
        int index = 0;
        while ((index = Find(text, word, index, codeOnly, wholeWord)) > -1)
        {
            text = TextSearch.ReplaceRange(text, index, word.Length, replacement);
            index += replacement.Length;
        }
        return text;
    }

    private static int Find(string text, string word, int start, bool codeOnly, bool wholeWord)
    {
        if (word.Length == 0)
        {
            return -1;
        }
        // Literals and comments can only be told apart by scanning from the start of the text.
        for (int i = codeOnly ? 0 : start; i <= text.Length - word.Length; i++)
        {
            if (codeOnly && (text[i] == '"' || text[i] == '\''))
            {
                i = SourceTextProcessor.SkipLiteral(text, i) - 1;
                continue;
            }
            if (codeOnly && text[i] == '/' && i + 1 < text.Length && (text[i + 1] == '/' || text[i + 1] == '*'))
            {
                int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                if (text[i + 1] == '/' || end < 0)
                {
                    return -1;
                }
                i = end + 1;
                continue;
            }
            if (i >= start && string.CompareOrdinal(text, i, word, 0, word.Length) == 0 && (!wholeWord || IsWholeWord(text, i, word.Length)))
            {
                return i;
            }
        }
        return -1;
    }

    private static bool IsWholeWord(string text, int index, int length)
    {
        int end = index + length;
        return (index == 0 || !Identifiers.IsIdentifierChar(text[index]) || !Identifiers.IsIdentifierChar(text[index - 1])) &&
            (end == text.Length || !Identifiers.IsIdentifierChar(text[end - 1]) || !Identifiers.IsIdentifierChar(text[end]));
    }

    /// <summary>
    /// Splits at each separator that is outside brackets and literals.
    /// </summary>
    public static string[] SplitOutsideBrackets(string text, char separator, bool trimParts)
    {
        List<string> parts = new List<string>();
        int depth = 0, partStart = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '"' || c == '\'')
            {
                i = SourceTextProcessor.SkipLiteral(text, i) - 1;
            }
            else if (c == separator && depth == 0)
            {
                parts.Add(text.Substring(partStart, i - partStart));
                partStart = i + 1;
            }
            else if ("([{<".IndexOf(c) > -1)
            {
                depth++;
            }
            else if (")]}>".IndexOf(c) > -1)
            {
                depth--;
            }
        }
        parts.Add(text.Substring(partStart));
        if (trimParts)
        {
            parts = parts.ConvertAll(part => part.Trim());
        }
        return parts.ToArray();
    }

    public static bool IsNextNonSpaceChar(string text, int index, char c, bool skipWhitespace)
    {
        while (skipWhitespace && index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        return index < text.Length && text[index] == c;
    }

    public static void CollapseSpaces(ref string text)
    {
        text = Regex.Replace(text, " {2,}", " ");
    }

    /// <summary>
    /// The word, dotted names included, that starts at the first non-space character from index;
    /// "" when that character cannot start a word.
    /// </summary>
    public static string NextWord(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        int end = index;
        while (end < text.Length && (Identifiers.IsIdentifierChar(text[end]) || text[end] == '.'))
        {
            end++;
        }
        return text.Substring(index, end - index);
    }

    /// <summary>
    /// The word, dotted names included, that ends at the last non-space character before end (-1
    /// for the end of the text).
    /// </summary>
    public static string LastWord(string text, int end)
    {
        if (end < 0)
        {
            end = text.Length;
        }
        while (end > 0 && char.IsWhiteSpace(text[end - 1]))
        {
            end--;
        }
        int start = end;
        while (start > 0 && (Identifiers.IsIdentifierChar(text[start - 1]) || text[start - 1] == '.'))
        {
            start--;
        }
        return text.Substring(start, end - start);
    }

    /// <summary>
    /// The last dotted part of LastWord.
    /// </summary>
    public static string LastSegment(string text, int end)
    {
        string word = LastWord(text, end);
        return word.Substring(word.LastIndexOf('.') + 1);
    }
}

/// <summary>
/// Plain, case-sensitive text search and ranges.
/// </summary>
internal static class TextSearch
{
    public static int IndexOfText(string text, string value, int start = 0)
    {
        return text.IndexOf(value, start, StringComparison.Ordinal);
    }

    public static bool EndsWithChar(string text, char c)
    {
        return text.Length > 0 && text[text.Length - 1] == c;
    }

    public static string ReplaceRange(string text, int start, int length, string replacement)
    {
        return text.Remove(start, length).Insert(start, replacement);
    }
}

internal static class StringUtil
{
    public static bool StartsWith(string text, string value)
    {
        return text.StartsWith(value, StringComparison.Ordinal);
    }

    public static bool EndsWith(string text, string value)
    {
        return text.EndsWith(value, StringComparison.Ordinal);
    }

    public static int IndexOfIgnoreCase(string text, string value)
    {
        return text.IndexOf(value, StringComparison.OrdinalIgnoreCase);
    }

    public static bool EqualsIgnoreCase(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    public static string LeadingWhitespace(string text)
    {
        return text.Substring(0, text.Length - text.TrimStart().Length);
    }
}

internal static class TextUtil
{
    public static string[] SplitLines(string text)
    {
        return text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
    }

    public static int IndexOf(string text, string value, int start, bool matchCase)
    {
        return text.IndexOf(value, start, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
    }
}

/// <summary>
/// Comments and literals in source lines. A block comment left open at the end of a line carries
/// on into the next call of SplitComment, until Reset.
/// </summary>
internal static class SourceTextProcessor
{
    public const string CommentPrefix = "//";

    private static bool inBlockComment;

    public static void Reset()
    {
        inBlockComment = false;
    }

    /// <summary>
    /// Moves the comment that ends the line into comment; line keeps the code before it, with no
    /// trailing space. A line that starts inside a block comment is all comment.
    /// </summary>
    public static void SplitComment(ref string line, ref string comment)
    {
        int start = inBlockComment ? 0 : CommentStart(line);
        comment = "";
        if (start < 0)
        {
            return;
        }
        comment = line.Substring(start);
        line = line.Substring(0, start).TrimEnd();
        bool open = inBlockComment || StringUtil.StartsWith(comment, "/*");
        int from = inBlockComment ? 0 : 2;
        while (open && (from = TextSearch.IndexOfText(comment, "*/", from)) > -1)
        {
            from = TextSearch.IndexOfText(comment, "/*", from + 2);
            open = from > -1;
            from += 2;
        }
        inBlockComment = open;
    }

    private static int CommentStart(string line)
    {
        for (int i = 0; i < line.Length - 1; i++)
        {
            if (line[i] == '"' || line[i] == '\'')
            {
                i = SkipLiteral(line, i) - 1;
            }
            else if (line[i] == '/' && (line[i + 1] == '/' || line[i + 1] == '*'))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The index just past the string, text block or char literal that starts at index.
    /// </summary>
    public static int SkipLiteral(string text, int index)
    {
        if (string.CompareOrdinal(text, index, "\"\"\"", 0, 3) == 0)
        {
            int end = text.IndexOf("\"\"\"", index + 3, StringComparison.Ordinal);
            return end < 0 ? text.Length : end + 3;
        }
        char quote = text[index];
        for (int i = index + 1; i < text.Length; i++)
        {
            if (text[i] == '\\')
            {
                i++;
            }
            else if (text[i] == quote)
            {
                return i + 1;
            }
            else if (text[i] == '\n')
            {
                return i;
            }
        }
        return text.Length;
    }
}
