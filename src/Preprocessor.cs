using System;
using System.Collections.Generic;
using System.Text;

internal static class Preprocessor
{
    /// <summary>
    /// Lays code out for the line-based steps: CRLF line endings; a header or statement that goes
    /// on over a line break joined into one line; each statement on a line of its own; each brace
    /// that opens or closes a header or block on a line of its own, but for a comment or the ")",
    /// ";" or "," that follows a closing brace;
    /// and "@@" for the "@" of each annotation. Literals and comments are left as they are.
    /// topLevelTypeCount is the number of types declared outside any braces.
    /// </summary>
    public static string Convert(string text, out int topLevelTypeCount, bool layoutCode, bool commentsOnly, string fileName, bool isSnippet)
    {
        StringBuilder output = new StringBuilder();
        // The brace depth at each open parenthesis: a ';' directly inside one ends no statement.
        Stack<int> parentheses = new Stack<int>();
        int depth = 0;
        char lastCode = '\0';
        bool lineEndsInComment = false, breakBefore = false;
        topLevelTypeCount = 0;
        text = text.Replace("\r\n", "\n").Replace('\r', '\n');
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            int end = i + 1;
            if (c == '\n' && lastCode != '\0' && !lineEndsInComment && ";{}".IndexOf(lastCode) < 0)
            {
                TrimEnd(output).Append(' ');
                while (i + 1 < text.Length && char.IsWhiteSpace(text[i + 1]))
                {
                    i++;
                }
            }
            else if (c == '\n')
            {
                TrimEnd(output).Append('\n');
                lastCode = '\0';
                lineEndsInComment = breakBefore = false;
            }
            else if (c == ' ' || c == '\t')
            {
                if (!breakBefore)
                {
                    output.Append(c);
                }
            }
            else if (c == '/' && i + 1 < text.Length && (text[i + 1] == '/' || text[i + 1] == '*'))
            {
                end = text.IndexOf(text[i + 1] == '/' ? "\n" : "*/", i + 2, StringComparison.Ordinal);
                end = end < 0 ? text.Length : text[i + 1] == '/' ? end : end + 2;
                output.Append(breakBefore ? " " : "").Append(text, i, end - i);
                lineEndsInComment = true;
                lastCode = text.IndexOf('\n', i, end - i) > -1 ? '\0' : lastCode;
                i = end - 1;
            }
            else
            {
                if (breakBefore && !(lastCode == '}' && ");,".IndexOf(c) > -1))
                {
                    TrimEnd(output).Append('\n');
                }
                breakBefore = lineEndsInComment = false;
                if (c == '"' || c == '\'')
                {
                    end = SourceTextProcessor.SkipLiteral(text, i);
                }
                else if (Identifiers.IsIdentifierChar(c))
                {
                    string word = Identifiers.GetIdentifierAt(text, i);
                    end = i + word.Length;
                    if (depth == 0 && Array.IndexOf(Declarations.TypeKeywords, word) > -1 && (i == 0 || text[i - 1] != '.'))
                    {
                        topLevelTypeCount++;
                    }
                }
                else if (c == '@' && i + 1 < text.Length && Identifiers.IsIdentifierChar(text[i + 1]) && string.CompareOrdinal(text, i + 1, "interface", 0, 9) != 0)
                {
                    output.Append('@');
                }
                else if (c == '(')
                {
                    parentheses.Push(depth);
                }
                else if (c == ')' && parentheses.Count > 0)
                {
                    parentheses.Pop();
                }
                else if (c == '{' && parentheses.Count > 0 && parentheses.Peek() == depth && lastCode != ')' && lastCode != '>')
                {
                    // An array initializer inside parentheses, as in an annotation's arguments, stays
                    // on the line; a lambda or anonymous class body does not.
                    end = i + 2 + Brackets.GetInnerText(text, i).Length;
                }
                else if (c == '{' || c == '}')
                {
                    if (!CurrentLineIsBlank(output))
                    {
                        TrimEnd(output).Append('\n');
                    }
                    depth += c == '{' ? 1 : -1;
                    breakBefore = true;
                }
                else if (c == ';')
                {
                    breakBefore = parentheses.Count == 0 || parentheses.Peek() != depth;
                }
                output.Append(text, i, end - i);
                lastCode = text[end - 1];
                i = end - 1;
            }
        }
        return output.ToString().TrimEnd().Replace("\n", "\r\n");
    }

    private static StringBuilder TrimEnd(StringBuilder text)
    {
        while (text.Length > 0 && (text[text.Length - 1] == ' ' || text[text.Length - 1] == '\t'))
        {
            text.Length--;
        }
        return text;
    }

    private static bool CurrentLineIsBlank(StringBuilder text)
    {
        for (int i = text.Length - 1; i >= 0 && text[i] != '\n'; i--)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                return false;
            }
        }
        return true;
    }
}

internal static class LooseCodeWrapper
{
    private const string ClassName = "ConvertedCode";

    /// <summary>
    /// Wraps code that declares no type in a class, so that the passes find its members.
    /// </summary>
    public static void Wrap(ref string code)
    {
        code = "class " + ClassName + "\r\n{\r\n" + code + "\r\n}";
    }
}
