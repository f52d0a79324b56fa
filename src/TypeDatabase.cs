using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the declaration passes recorded of the input, with Java's own primitive and wrapper types.
/// </summary>
internal sealed class TypeDatabase
{
    private static readonly HashSet<string> PrimitiveTypes = new HashSet<string> { "boolean", "byte", "char", "short", "int", "long", "float",
        "double", "Boolean", "Byte", "Character", "Short", "Integer", "Long", "Float", "Double" };

    private readonly Dictionary<string, TypeRecord> types = new Dictionary<string, TypeRecord>();
    private readonly Dictionary<string, string> variables = new Dictionary<string, string>();

    public static TypeDatabase Instance { get; private set; } = new TypeDatabase();

    public static void Reset()
    {
        Instance = new TypeDatabase();
    }

    public void AddType(string name, string kind, bool isFinal, string[] typeParameters)
    {
        types[name] = new TypeRecord { Kind = kind, IsFinal = isFinal, TypeParameters = typeParameters };
    }

    public TypeRecord FindType(string name)
    {
        return types.TryGetValue(name, out TypeRecord type) ? type : null;
    }

    public void AddMember(string typeName, string name, string declaration)
    {
        GetSignatureTypes(declaration, name, typeName, out int parameterCount, out _, out _, out List<SignatureType> parameterTypes);
        string modifiers = declaration.Substring(0, declaration.IndexOf('('));
        FindType(typeName)?.Members.Add(new TypeMember { Name = name, ParameterCount = parameterCount, ParameterTypes = parameterTypes,
            IsStatic = WordSearch.IndexOfWord(modifiers, Keywords.Static, 0, true) > -1, IsPrivate = WordSearch.IndexOfWord(modifiers, Keywords.Private, 0, true) > -1 });
    }

    /// <summary>
    /// The members of the type's base classes, nearest first.
    /// </summary>
    public IReadOnlyList<BaseTypeMember> GetBaseTypeMembers(string typeName)
    {
        List<BaseTypeMember> members = new List<BaseTypeMember>();
        HashSet<string> visited = new HashSet<string>();
        TypeRecord type = FindType(typeName);
        while (type != null && visited.Add(type.BaseClass) && (type = FindType(type.BaseClass)) != null)
        {
            members.AddRange(type.Members.Select(member => new BaseTypeMember(member)));
        }
        return members;
    }

    /// <summary>
    /// Java's primitive types and their wrappers.
    /// </summary>
    public bool IsPrimitiveType(string type)
    {
        return PrimitiveTypes.Contains(type);
    }

    public bool IsValueType(string type)
    {
        return IsPrimitiveType(type) || FindType(type)?.Kind == "enum";
    }

    public bool IsKnownClass(string qualifiedName)
    {
        return types.ContainsKey(qualifiedName.Substring(qualifiedName.LastIndexOf('.') + 1));
    }

    public bool IsKnownAttribute(string annotationName)
    {
        return FindType(annotationName)?.Kind == "@interface";
    }

    public void AddVariable(string name, string type, int scope, bool isField, string typeArguments, string arraySuffix, string javaType)
    {
        variables[name] = type + typeArguments + arraySuffix;
    }

    /// <summary>
    /// A parameter named with a C# keyword is renamed to the keyword's verbatim form.
    /// </summary>
    public ParameterMatch FindParameterMatch(string name, string type, int typePass, bool isField, string typeArguments, string arrayDimension, string typeWithoutArrayOrTypeArguments)
    {
        return Keywords.IsCSharpKeyword(name) ? new ParameterMatch("@" + name) : null;
    }

    /// <summary>
    /// The parameter types of a Java method header, erased to their type names and array brackets;
    /// the method's and the type's own type parameters are marked as such.
    /// </summary>
    public void GetSignatureTypes(string declaration, string methodName, string typeName, out int parameterCount, out int genericTypeParameterCount, out bool isInterface, out List<SignatureType> parameterTypes)
    {
        string[] methodTypeParameters = Declarations.GetMethodTypeParameters(declaration);
        TypeRecord type = FindType(typeName);
        genericTypeParameterCount = methodTypeParameters.Length;
        isInterface = type != null && Declarations.IsInterfaceKind(type.Kind);
        parameterTypes = new List<SignatureType>();
        string parameterList = Declarations.GetParameterList(declaration);
        foreach (string parameter in parameterList.Length == 0 ? new string[0] : WordSearch.SplitOutsideBrackets(parameterList, ',', true))
        {
            string text = WordSearch.ReplaceWord(Declarations.StripAnnotations(parameter), Keywords.Final, "", false, true);
            TypeParsing.SplitType(TypeParsing.ReadType(text, 0, TypeListOptions.None), out string name, out _, out string arrayDimension);
            bool isTypeParameter = methodTypeParameters.Contains(name) || (type != null && type.TypeParameters.Contains(name));
            parameterTypes.Add(new SignatureType(name + arrayDimension + (text.Contains("...") ? "[]" : ""), isTypeParameter));
        }
        parameterCount = parameterTypes.Count;
    }

    /// <summary>
    /// Types match by position: by name, or where either side is a type parameter.
    /// </summary>
    public bool SignatureTypesMatch(List<SignatureType> parameterTypes, List<SignatureType> baseParameterTypes)
    {
        return parameterTypes.Count == baseParameterTypes.Count && parameterTypes.Zip(baseParameterTypes, (a, b) => a.IsTypeParameter || b.IsTypeParameter || a.Name == b.Name).All(match => match);
    }
}

internal sealed class TypeRecord
{
    public string Kind;
    public bool IsFinal;
    public string[] TypeParameters;
    public string BaseClass = "";
    public readonly List<TypeMember> Members = new List<TypeMember>();
}

internal sealed class TypeMember
{
    public string Name;
    public int ParameterCount;
    public bool IsStatic;
    public bool IsPrivate;
    public List<SignatureType> ParameterTypes;
}

/// <summary>
/// A member of a base class as the derived type sees it; a private member is hidden.
/// </summary>
internal sealed class BaseTypeMember
{
    public BaseTypeMember(TypeMember member)
    {
        Member = member;
    }

    public TypeMember Member { get; }

    public bool IsHidden => Member.IsPrivate;

    public List<SignatureType> ParameterTypes => Member.ParameterTypes;
}

internal sealed class SignatureType
{
    public SignatureType(string name, bool isTypeParameter)
    {
        Name = name;
        IsTypeParameter = isTypeParameter;
    }

    public string Name { get; }

    public bool IsTypeParameter { get; }
}

internal sealed class ParameterMatch
{
    public ParameterMatch(string replacementName)
    {
        ReplacementName = replacementName;
    }

    public string ReplacementName { get; }
}

/// <summary>
/// The Java library types that the converter maps to .NET, and the namespaces that they need.
/// </summary>
internal static class LibraryMappings
{
    public static readonly Dictionary<string, string> Classes = new Dictionary<string, string>
    {
        { "java.lang.String", "string" }, { "java.lang.Object", "object" }, { "java.lang.Boolean", "bool" }, { "java.lang.Byte", "sbyte" },
        { "java.lang.Character", "char" }, { "java.lang.Short", "short" }, { "java.lang.Integer", "int" }, { "java.lang.Long", "long" },
        { "java.lang.Float", "float" }, { "java.lang.Double", "double" }, { "java.util.List", "List" }, { "java.util.ArrayList", "List" },
        { "java.util.Map", "Dictionary" }, { "java.util.HashMap", "Dictionary" }, { "java.util.Set", "HashSet" }, { "java.util.HashSet", "HashSet" }
    };

    public static readonly Dictionary<string, string> Packages = new Dictionary<string, string> { { "java.util", "System.Collections.Generic" } };

    /// <summary>
    /// The .NET name of a Java library type given by its simple or qualified name, or "".
    /// </summary>
    public static string GetDotNetType(string javaType)
    {
        return Classes.FirstOrDefault(e => e.Key == javaType || StringUtil.EndsWith(e.Key, "." + javaType)).Value ?? "";
    }

    /// <summary>
    /// The namespace that a mapped .NET type needs, or "".
    /// </summary>
    public static string GetNamespace(string dotNetType)
    {
        foreach (KeyValuePair<string, string> e in Classes)
        {
            if (e.Value == dotNetType && Packages.TryGetValue(e.Key.Substring(0, e.Key.LastIndexOf('.')), out string namespaceName))
            {
                return namespaceName;
            }
        }
        return "";
    }

    /// <summary>
    /// Converts the Java type names of a line of code word by word, as
    /// TypeHandling.ReplacePrimitiveTypes does for the primitive types.
    /// </summary>
    public static string ReplaceTypeNames(string code)
    {
        foreach (string javaType in Classes.Keys)
        {
            string name = javaType.Substring(javaType.LastIndexOf('.') + 1);
            if (WordSearch.IndexOfWord(code, name, 0, true) > -1)
            {
                code = WordSearch.ReplaceWord(code, name, TypeHandling.ConvertTypeName(name), true, true);
            }
        }
        return TypeHandling.ReplacePrimitiveTypes(code);
    }
}

internal static class TypeUsageTracker
{
    /// <summary>
    /// A mapped .NET type that the converted code uses brings in the using directive it needs.
    /// </summary>
    public static void RecordType(string dotNetType)
    {
        string namespaceName = LibraryMappings.GetNamespace(dotNetType);
        if (namespaceName.Length > 0)
        {
            UsingDirectives.Add(namespaceName);
        }
    }
}

/// <summary>
/// The using directives collected while a file is converted.
/// </summary>
internal static class UsingDirectives
{
    private static readonly List<string> names = new List<string>();

    public static IReadOnlyList<string> Names => names;

    public static bool Contains(string name)
    {
        return names.Contains(name);
    }

    public static void Add(string name)
    {
        Add(name, out _);
    }

    public static void Add(string name, out bool alreadyAdded)
    {
        alreadyAdded = names.Contains(name);
        if (!alreadyAdded)
        {
            names.Add(name);
        }
    }

    /// <summary>
    /// For a statically imported member of a mapped library class: the namespace of its .NET
    /// counterpart ("" when it needs none).
    /// </summary>
    public static bool TryGetNamespace(string importedName, out string namespaceName)
    {
        string dotNetType = importedName.LastIndexOf('.') > -1 ? LibraryMappings.GetDotNetType(importedName.Substring(0, importedName.LastIndexOf('.'))) : "";
        namespaceName = LibraryMappings.GetNamespace(dotNetType);
        return dotNetType.Length > 0;
    }

    public static void Clear()
    {
        names.Clear();
    }
}
