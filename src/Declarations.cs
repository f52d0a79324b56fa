using System;
using System.Collections.Generic;
using System.Linq;

internal enum ConversionPass
{
    TypesAndStaticMembers,
    BaseClasses,
    Members,
    BaseInterfaceMembers,
    Statements,
    FieldInitializers
}

/// <summary>
/// Recognises declaration headers in preprocessed code, and records what the input declares.
/// </summary>
internal static class Declarations
{
    private static readonly HashSet<string> Modifiers = new HashSet<string> { "public", "protected", "private", "internal", "static", "final",
        "abstract", "synchronized", "native", "strictfp", "transient", "volatile", "default", "sealed" };

    public static readonly string[] TypeKeywords = { "class", "interface", "enum", "record", "@interface" };

    public static bool ContainsTypeDeclaration(string code)
    {
        SourceTextProcessor.Reset();
        return TextUtil.SplitLines(code).Any(line => GetTypeKind(CodeOf(line)).Length > 0);
    }

    /// <summary>
    /// Reads the code (without changing it) and records, for the pass: the declared types with
    /// their kind, finality and type parameters; their base classes; their members.
    /// </summary>
    public static void RunPass(string code, ConversionPass pass, bool containsTypeDeclaration, string fileName, string outerTypeName)
    {
        // The other passes record nothing that a later step reads.
        if (pass != ConversionPass.TypesAndStaticMembers && pass != ConversionPass.BaseClasses && pass != ConversionPass.Members)
        {
            return;
        }
        TypeScope scope = new TypeScope();
        SourceTextProcessor.Reset();
        foreach (string line in TextUtil.SplitLines(code))
        {
            string text = CodeOf(line);
            string kind = GetTypeKind(text);
            string typeName = kind.Length > 0 ? GetDeclaredTypeName(text, kind) : "";
            if (typeName.Length > 0 && pass == ConversionPass.TypesAndStaticMembers)
            {
                int nameIndex = WordSearch.IndexOfWord(text, typeName, 0, true) + typeName.Length;
                string typeParameters = WordSearch.IsNextNonSpaceChar(text, nameIndex, '<', true) ? Brackets.GetInnerText(text, text.IndexOf('<', nameIndex)) : "";
                TypeDatabase.Instance.AddType(typeName, kind, WordSearch.IndexOfWord(text, Keywords.Final, 0, true) > -1, GetTypeParameterNames(typeParameters));
            }
            else if (typeName.Length > 0 && pass == ConversionPass.BaseClasses && kind != "interface")
            {
                int extendsIndex = IndexOfWordOutsideAngleBrackets(text, Keywords.Extends);
                if (extendsIndex > -1)
                {
                    TypeDatabase.Instance.FindType(typeName).BaseClass = WordSearch.NextWord(text, extendsIndex + Keywords.Extends.Length);
                }
            }
            else if (pass == ConversionPass.Members && scope.AtMemberLevel)
            {
                string methodName = GetMethodName(text, scope.CurrentType);
                if (methodName.Length > 0)
                {
                    TypeDatabase.Instance.AddMember(scope.CurrentType, methodName, text);
                }
            }
            scope.Next(text, typeName);
        }
    }

    /// <summary>
    /// The code of a line, trimmed, without its comment and leading annotations.
    /// </summary>
    public static string CodeOf(string line)
    {
        string comment = "";
        SourceTextProcessor.SplitComment(ref line, ref comment);
        return StripAnnotations(line.Trim());
    }

    public static string StripAnnotations(string code)
    {
        while (StringUtil.StartsWith(code, "@@"))
        {
            int end = 2 + WordSearch.NextWord(code, 2).Length;
            if (WordSearch.IsNextNonSpaceChar(code, end, '(', true))
            {
                end = 1 + Brackets.FindClosingParenthesis(code, code.IndexOf('(', end));
            }
            if (end <= 2)
            {
                break;
            }
            code = code.Substring(end).TrimStart();
        }
        return code;
    }

    /// <summary>
    /// "class", "interface", "enum", "record" or "@interface" when the code is a type header, else "".
    /// </summary>
    public static string GetTypeKind(string code)
    {
        foreach (string word in code.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!Modifiers.Contains(word))
            {
                return TypeKeywords.Contains(word) ? word : "";
            }
        }
        return "";
    }

    /// <summary>
    /// An annotation type counts as an interface: its members are implicitly public and abstract.
    /// </summary>
    public static bool IsInterfaceKind(string kind)
    {
        return kind == "interface" || kind == "@interface";
    }

    public static string GetDeclaredTypeName(string code, string kind)
    {
        return Identifiers.GetIdentifierAt(WordSearch.NextWord(code, WordSearch.IndexOfWord(code, kind, 0, true) + kind.Length), 0);
    }

    /// <summary>
    /// The name of the method or constructor that a member-level line declares, or "": a name
    /// right before the parameter list, after a type (or the type's own name for a constructor),
    /// with no assignment before it.
    /// </summary>
    public static string GetMethodName(string code, string typeName)
    {
        int parenthesisIndex = code.IndexOf('(');
        int assignmentIndex = code.IndexOf('=');
        if (parenthesisIndex < 1 || (assignmentIndex > -1 && assignmentIndex < parenthesisIndex))
        {
            return "";
        }
        string before = code.Substring(0, parenthesisIndex).TrimEnd();
        string name = WordSearch.LastWord(before, -1);
        int words = WordSearch.SplitOutsideBrackets(before, ' ', true).Count(word => word.Length > 0);
        return name.Length > 0 && name.IndexOf('.') < 0 && (words > 1 || name == typeName) ? name : "";
    }

    public static string GetParameterList(string declaration)
    {
        return Brackets.GetInnerText(declaration, declaration.IndexOf('(')).Trim();
    }

    public static string GetParentTypeName(string declaration)
    {
        return ConversionState.Instance.CurrentTypeName;
    }

    /// <summary>
    /// The return type: the last word before the method name, which is the last word before the
    /// parameter list; "" for a constructor.
    /// </summary>
    public static string GetTextBeforeParameterList(string declaration, out string methodName)
    {
        string before = declaration.Substring(0, Math.Max(declaration.IndexOf('('), 0)).TrimEnd();
        methodName = WordSearch.LastWord(before, -1);
        string[] words = WordSearch.SplitOutsideBrackets(before.Substring(0, before.Length - methodName.Length).Trim(), ' ', false);
        return words[words.Length - 1];
    }

    /// <summary>
    /// True when the text before a '<' holds only modifiers, so that the angle brackets are a
    /// method's own type parameter list and not the type arguments of its return type.
    /// </summary>
    public static bool IsGenericTypeName(string textBeforeAngleBracket)
    {
        string lastWord = WordSearch.LastWord(textBeforeAngleBracket, -1);
        return lastWord.Length == 0 || Modifiers.Contains(lastWord);
    }

    public static bool IsConstructorDeclaration(string declaration)
    {
        GetTextBeforeParameterList(declaration, out string methodName);
        return methodName == ConversionState.Instance.CurrentTypeName;
    }

    /// <summary>
    /// The names in a method header's own type parameter list.
    /// </summary>
    public static string[] GetMethodTypeParameters(string declaration)
    {
        int angleIndex = declaration.IndexOf('<');
        if (angleIndex < 0 || angleIndex > declaration.IndexOf('(') || !IsGenericTypeName(declaration.Substring(0, angleIndex)))
        {
            return new string[0];
        }
        return GetTypeParameterNames(Brackets.GetInnerText(declaration, angleIndex));
    }

    private static string[] GetTypeParameterNames(string typeParameters)
    {
        return typeParameters.Length == 0 ? new string[0] : WordSearch.SplitOutsideBrackets(typeParameters, ',', true).Select(parameter => WordSearch.NextWord(parameter, 0)).ToArray();
    }

    private static int IndexOfWordOutsideAngleBrackets(string text, string word)
    {
        int index = WordSearch.IndexOfWord(text, word, 0, true);
        while (index > -1 && Brackets.IsInside(text, index, BracketKind.Angle))
        {
            index = WordSearch.IndexOfWord(text, word, index + 1, true);
        }
        return index;
    }
}

/// <summary>
/// Follows, line by line, the brace depth of code and the types whose bodies are open.
/// </summary>
internal sealed class TypeScope
{
    private readonly Stack<KeyValuePair<string, int>> types = new Stack<KeyValuePair<string, int>>();
    private string pendingType = "";

    public int Depth { get; private set; }

    public string CurrentType => types.Count > 0 ? types.Peek().Key : "";

    /// <summary>
    /// True where members of the current type are declared.
    /// </summary>
    public bool AtMemberLevel => types.Count > 0 && Depth == types.Peek().Value;

    /// <summary>
    /// Takes the code of a line; typeName is the type that it declares, whose body the next
    /// opening brace starts.
    /// </summary>
    public void Next(string code, string typeName)
    {
        if (typeName.Length > 0)
        {
            pendingType = typeName;
        }
        for (int i = 0; i < code.Length; i++)
        {
            if (code[i] == '"' || code[i] == '\'')
            {
                i = SourceTextProcessor.SkipLiteral(code, i) - 1;
            }
            else if (code[i] == '{')
            {
                Depth++;
                if (pendingType.Length > 0)
                {
                    types.Push(new KeyValuePair<string, int>(pendingType, Depth));
                    pendingType = "";
                }
            }
            else if (code[i] == '}')
            {
                if (AtMemberLevel)
                {
                    types.Pop();
                }
                Depth--;
            }
        }
    }
}
