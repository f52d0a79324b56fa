/*
 * Three line-based passes over preprocessed code. StatementConversion converts each line's
 * imports, annotations, headers, modifiers and type names, and writes attribute lines and pending
 * notes above it. FinalConversion turns the package into a namespace and gathers using directives
 * on top, including those that UsingDirectives has collected. CodeFormatter then indents each line
 * by brace depth. Each pass calls SourceTextProcessor.Reset first, because SplitComment remembers
 * an open block comment across lines.
 */
using System.Collections.Generic;

/// <summary>
/// Converts preprocessed code line by line: imports, annotations, super, instanceof, type and
/// method headers, access modifiers and type names. The notes raised while a line is converted
/// are written as comment lines above it.
/// </summary>
internal static class StatementConversion
{
    public static string Convert(string code, bool commentsOnly, bool reconverting, bool containsTypeDeclaration, string fileName)
    {
        ConversionState.TrackTypes = true;
        TypeScope scope = new TypeScope();
        ParseContext context = new ParseContext();
        List<string> output = new List<string>();
        // Carries an @Override found on an annotation-only line over to the header on the
        // following line.
        bool pendingOverride = false;
        SourceTextProcessor.Reset();
        foreach (string line in TextUtil.SplitLines(code))
        {
            string text = line, comment = "", typeName = "";
            // The trailing comment is set aside so it is not converted, and is put back after the
            // code at the end of the loop.
            SourceTextProcessor.SplitComment(ref text, ref comment);
            text = text.Trim();
            List<string> linesAbove = new List<string>();
            bool removeLine = false;
            // An import can be dropped altogether through removeLine, for example when the filter
            // excludes it.
            if (StringUtil.StartsWith(text, "import "))
            {
                ModifiersAndAnnotationsHelperMethods.convertImport(ref text, LibraryMappings.Classes, LibraryMappings.Packages, Options.ImportFilters.Excluded, out removeLine);
            }
            else if (text.Length > 0 && !StringUtil.StartsWith(text, "package "))
            {
                bool hasOverrideAnnotation = pendingOverride;
                if (StringUtil.StartsWith(text, "@@"))
                {
                    // Converted attributes go into linesAbove, so each one is written on its own
                    // line above the declaration.
                    ModifiersAndAnnotationsHelperMethods.convertAnnotations(ref text, out string attributes, out bool isOverride, out _);
                    if (attributes.Length > 0)
                    {
                        linesAbove.Add(attributes);
                    }
                    hasOverrideAnnotation |= isOverride;
                    text = text.Trim();
                }
                // "@@Override" alone leaves text empty and sets this; the next line, "public void
                // f()", reads it through hasOverrideAnnotation and clears it again.
                pendingOverride = hasOverrideAnnotation && text.Length == 0;
                // The header as it was before keyword conversion; ConvertMethodHeader takes type
                // parameters and CurrentMethod.Declaration from it.
                string javaText = text;
                ModifiersAndAnnotationsHelperMethods.convertKeywords(ref text);
                ModifiersAndAnnotationsHelperMethods.convertInstanceOf(ref text, context);
                string kind = Declarations.GetTypeKind(text);
                if (kind.Length > 0)
                {
                    typeName = Declarations.GetDeclaredTypeName(text, kind);
                    text = ConvertTypeHeader(text, kind, linesAbove);
                }
                else if (scope.AtMemberLevel && text.Length > 0)
                {
                    string methodName = Declarations.GetMethodName(text, scope.CurrentType);
                    if (methodName.Length > 0)
                    {
                        text = ConvertMethodHeader(text, javaText, methodName, scope.CurrentType, hasOverrideAnnotation);
                    }
                    else
                    {
                        // A member-level line that is not a method header only has its access
                        // modifiers converted.
                        ModifiersAndAnnotationsHelperMethods.convertAccessModifier(ref text, false);
                        ModifiersAndAnnotationsHelperMethods.convertNonPublicAccessToPublic(ref text);
                    }
                }
                text = LibraryMappings.ReplaceTypeNames(text);
            }
            // Output order is attribute lines, then notes, then the line itself.
            output.AddRange(linesAbove);
            foreach (Warning note in ConversionNotes.TakePending())
            {
                output.Add(SourceTextProcessor.CommentPrefix + note.PrefixedText);
            }
            // A line that conversion emptied, such as an annotation without attributes, is
            // dropped, but a line that was blank in the input stays.
            if (!removeLine && (text.Length > 0 || comment.Length > 0 || line.Trim().Length == 0))
            {
                output.Add(text + (text.Length > 0 && comment.Length > 0 ? " " : "") + comment);
            }
            // The scope advances on the converted text even when the line was removed; typeName is
            // "" except on type headers.
            scope.Next(text, typeName);
        }
        return string.Join("\r\n", output);
    }

    /// <summary>
    /// Type parameters first (their bounds become where clauses), then the header; the base
    /// class and interfaces follow " : ", and a Serializable class gets [Serializable] above it.
    /// </summary>
    private static string ConvertTypeHeader(string header, string kind, List<string> linesAbove)
    {
        List<string> constraints = new List<string>();
        List<string> baseTypes = new List<string>();
        // Type parameters are converted first; their bounds come back as where clauses in
        // constraints.
        ModifiersAndAnnotationsHelperMethods.convertAngleBrackets(ref header, constraints);
        if (Declarations.IsInterfaceKind(kind))
        {
            TypeDeclarationConversion.ConvertInterfaceDeclaration(ref header, out string baseInterfaces);
            baseTypes.Add(baseInterfaces);
        }
        else
        {
            TypeDeclarationConversion.ConvertClassDeclaration(ref header, baseTypes, out string baseClass, out bool isSerializable, out _, out _);
            // The base class goes first, as C# requires it before any interfaces.
            baseTypes.Insert(0, baseClass);
            if (isSerializable)
            {
                linesAbove.Add("[Serializable]");
            }
        }
        // Empty entries are removed, for example when there is no base class or no base interface.
        baseTypes.RemoveAll(baseType => baseType.Length == 0);
        // For example, "class Foo" with base class "Bar", interface "IBaz" and one clause c gives
        // "class Foo : Bar, IBaz c".
        return header + (baseTypes.Count > 0 ? " : " + string.Join(", ", baseTypes) : "") + (constraints.Count > 0 ? " " + string.Join(" ", constraints) : "");
    }

    /// <summary>
    /// Type parameters, then the header through ConvertMethodDeclaration and its modifiers through
    /// ConvertMethodModifiers; the where clauses follow the parameter list.
    /// </summary>
    private static string ConvertMethodHeader(string header, string javaHeader, string methodName, string typeName, bool hasOverrideAnnotation)
    {
        // Fills the shared ConversionState and CurrentMethod with the enclosing type and this
        // header before the conversion calls below. A type missing from TypeDatabase counts as
        // neither interface nor final.
        ConversionState state = ConversionState.Instance;
        TypeRecord type = TypeDatabase.Instance.FindType(typeName);
        bool isInterface = type != null && Declarations.IsInterfaceKind(type.Kind);
        state.CurrentTypeName = typeName;
        state.IsFinalType = type != null && type.IsFinal;
        state.BaseTypeMembers = TypeDatabase.Instance.GetBaseTypeMembers(typeName);
        state.MethodTypeParameters = Declarations.GetMethodTypeParameters(javaHeader);
        CurrentMethod.Declaration = javaHeader;

        List<string> constraints = new List<string>();
        ModifiersAndAnnotationsHelperMethods.convertAngleBrackets(ref header, constraints);
        MethodDeclarationConversion.ConvertMethodDeclaration(ref header, methodName, isInterface, hasOverrideAnnotation, out _, constraints, out _, out _, true, out _, out bool isConstructor);
        // The header is split at its first '(' so that modifiers are converted only in front of
        // the parameter list.
        int parenthesisIndex = header.IndexOf('(');
        string beforeParameterList = header.Substring(0, parenthesisIndex);
        // Constructors and static or abstract methods are marked as not virtual.
        state.IsVirtualSuppressed = isConstructor || WordSearch.IndexOfWord(beforeParameterList, Keywords.Static, 0, true) > -1 || WordSearch.IndexOfWord(beforeParameterList, "abstract", 0, true) > -1;
        MethodDeclarationConversion.ConvertMethodModifiers(ref beforeParameterList, methodName, isInterface);
        header = beforeParameterList + header.Substring(parenthesisIndex);
        if (constraints.Count > 0)
        {
            // Where clauses go before a trailing ';': "void f<T>(T t);" with clause "where T : X"
            // becomes "void f<T>(T t) where T : X;".
            header = header.Insert(TextSearch.EndsWithChar(header, ';') ? header.Length - 1 : header.Length, " " + string.Join(" ", constraints));
        }
        return header;
    }
}

internal static class FinalConversion
{
    /// <summary>
    /// The package becomes a namespace around the code, and the using directives, those converted
    /// from imports and those collected for mapped types, go on top.
    /// </summary>
    public static string Convert(string code, string fileName, bool commentsOnly)
    {
        List<string> usings = new List<string>();
        List<string> body = new List<string>();
        string namespaceName = "";
        SourceTextProcessor.Reset();
        foreach (string line in TextUtil.SplitLines(code))
        {
            string text = Declarations.CodeOf(line);
            // Only the first package line is used as the namespace.
            if (namespaceName.Length == 0 && StringUtil.StartsWith(text, "package ") && TextSearch.EndsWithChar(text, ';'))
            {
                namespaceName = text.Substring("package ".Length).TrimEnd(';').Trim();
            }
            else if (StringUtil.StartsWith(text, Keywords.Using + " ") && TextSearch.EndsWithChar(text, ';'))
            {
                if (!usings.Contains(text))
                {
                    usings.Add(text);
                }
            }
            else if (body.Count > 0 || line.Trim().Length > 0)
            {
                body.Add(line);
            }
        }
        // Namespaces collected during conversion are added after those written in the code,
        // skipping any that are already there.
        foreach (string name in UsingDirectives.Names)
        {
            if (!usings.Contains(Keywords.Using + " " + name + ";"))
            {
                usings.Add(Keywords.Using + " " + name + ";");
            }
        }
        if (namespaceName.Length > 0)
        {
            // The body is only wrapped here and is not indented; CodeFormatter does that.
            body.Insert(0, "namespace " + namespaceName);
            body.Insert(1, "{");
            body.Add("}");
        }
        if (usings.Count > 0)
        {
            // A blank line separates the usings from the body.
            usings.Add("");
        }
        usings.AddRange(body);
        return string.Join("\r\n", usings);
    }
}

internal static class CodeFormatter
{
    /// <summary>
    /// Indents each line by its brace depth; a line that starts with a closing brace is indented
    /// to the depth it closes.
    /// </summary>
    public static void Format(ref string code)
    {
        TypeScope scope = new TypeScope();
        List<string> lines = new List<string>();
        SourceTextProcessor.Reset();
        foreach (string line in TextUtil.SplitLines(code))
        {
            string text = line.Trim(), comment = "";
            string trimmed = text;
            SourceTextProcessor.SplitComment(ref text, ref comment);
            // Depth is read before the scope moves past this line, so a line that starts with "}"
            // goes one level out: a "}" at depth 2 gets 4 spaces.
            int depth = scope.Depth - (StringUtil.StartsWith(text, "}") ? 1 : 0);
            // A line that starts with "*", as inside a block comment, gets one space more than the
            // code around it.
            lines.Add(trimmed.Length == 0 ? "" : new string(' ', 4 * System.Math.Max(depth, 0)) + (StringUtil.StartsWith(trimmed, "*") ? " " : "") + trimmed);
            // Only the code part moves the scope, so braces inside comments do not change the
            // depth.
            scope.Next(text, "");
        }
        code = string.Join("\r\n", lines);
    }
}
