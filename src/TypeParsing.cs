internal enum TypeListOptions
{
    None
}

/// <summary>
/// Reads Java type names, with their type arguments and array brackets, out of source text.
/// </summary>
internal static class TypeParsing
{
    /// <summary>
    /// The dotted type name that starts at index, without type arguments or brackets.
    /// </summary>
    public static string GetTypeName(string text, int index)
    {
        int end = index;
        while (end < text.Length && (Identifiers.IsIdentifierChar(text[end]) || (text[end] == '.' && end + 1 < text.Length && Identifiers.IsIdentifierChar(text[end + 1]))))
        {
            end++;
        }
        return text.Substring(index, end - index);
    }

    /// <summary>
    /// The type that starts at the first non-space character from index, with its type arguments
    /// and array brackets, and the white space before it; "" when no type name is there.
    /// </summary>
    public static string ReadType(string text, int index, TypeListOptions options)
    {
        int start = index;
        while (index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        string typeName = GetTypeName(text, index);
        if (typeName.Length == 0)
        {
            return "";
        }
        int end = index + typeName.Length;
        if (WordSearch.IsNextNonSpaceChar(text, end, '<', true))
        {
            end = 1 + Brackets.FindClosingAngleBracket(text, text.IndexOf('<', end));
        }
        int closing;
        while (end > 0 && WordSearch.IsNextNonSpaceChar(text, end, '[', true) && (closing = Brackets.FindClosingSquareBracket(text, text.IndexOf('[', end))) > -1)
        {
            end = closing + 1;
        }
        return end > 0 ? text.Substring(start, end - start) : "";
    }

    public static void SplitType(string type, out string typeName, out string typeArguments, out string arrayDimension)
    {
        type = type.Trim();
        typeName = GetTypeName(type, 0);
        string rest = type.Substring(typeName.Length).Trim();
        typeArguments = "";
        int closing = StringUtil.StartsWith(rest, "<") ? Brackets.FindClosingAngleBracket(rest, 0) : -1;
        if (closing > -1)
        {
            typeArguments = rest.Substring(0, closing + 1);
            rest = rest.Substring(closing + 1).Trim();
        }
        arrayDimension = rest;
    }

    /// <summary>
    /// Converts each type name of a comma-separated list.
    /// </summary>
    public static string ConvertTypeList(string typeList, int typePass, TypeListOptions options)
    {
        string[] types = WordSearch.SplitOutsideBrackets(typeList, ',', true);
        for (int i = 0; i < types.Length; i++)
        {
            SplitType(types[i], out string typeName, out string typeArguments, out string arrayDimension);
            types[i] = TypeHandling.ConvertTypeName(typeName) + typeArguments + arrayDimension;
        }
        return string.Join(", ", types);
    }

    /// <summary>
    /// Reads the type that starts the text; delimiter is the next non-space character and rest the
    /// text after it.
    /// </summary>
    public static bool TryParseType(string text, out string type, out string delimiter, out string rest, bool convertType, bool requireDelimiter)
    {
        string read = ReadType(text, 0, TypeListOptions.None);
        type = read.Trim();
        rest = text.Substring(read.Length).TrimStart();
        delimiter = rest.Length > 0 ? rest.Substring(0, 1) : "";
        rest = rest.Substring(delimiter.Length);
        if (convertType)
        {
            type = TypeHandling.ConvertTypeName(type);
        }
        return type.Length > 0 && (!requireDelimiter || delimiter.Length > 0);
    }
}

internal sealed class ReturnTypeInfo
{
    public ReturnTypeInfo(string type, string typeArguments, string arrayDimension)
    {
        Type = type;
        TypeArguments = typeArguments;
        ArrayDimension = arrayDimension;
    }

    public string Type { get; }

    public string TypeArguments { get; }

    public string ArrayDimension { get; }
}
