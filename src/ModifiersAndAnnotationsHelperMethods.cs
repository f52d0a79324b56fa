/*
 * Static string-rewriting helpers that turn Java declarations, generic argument lists, imports and
 * annotations into C# text, each rewriting the string passed by ref. They rely on shared search
 * utilities (WordSearch, TextSearch, Brackets, TypeParsing) and on global state: Options.Instance
 * flags, TypeDatabase.Instance, the UsingDirectives set, ConversionNotes warnings and
 * App.CancellationRequested. The looping methods poll that cancellation flag and return at once,
 * leaving str partly rewritten. convertKeywords and revertKeywords are inverse passes over one
 * map, and convertAnnotations finishes by running convertInstanceOf on the attribute list it
 * builds, with no parse context.
 */
using System.Collections.Generic;

internal static class ModifiersAndAnnotationsHelperMethods
{
    /// <summary>
    /// Single pair mapping the super keyword to base; convertKeywords and revertKeywords both read
    /// it, so any pair added here is converted and reverted alike.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> KeywordsToReplace = new Dictionary<string, string>
    {
        { Keywords.Super, Keywords.Base }
    };

    public static void convertAccessModifierMemberRestrictions(ref string str)
    {
        // Comment markup is converted first, then the modifier regrouping runs on the result.
        CommentsHelperMethods.convertCommentMarkup(ref str);

        str = ConversionHelperMethods.commaSeparatedModifiersBeforeIdentifier(str);
    }

    /// <summary>
    /// With no access modifier, a method gets internal inserted after its preserved leading
    /// whitespace, e.g. "  void run()" becomes "  internal void run()", while a non-method is left
    /// alone. With a modifier present, every whole-word protected becomes "protected internal".
    /// </summary>
    public static void convertAccessModifier(ref string str, bool forMethod)
    {
        if (!JavaSourceHelper.hasAccessModifier(str))
        {
            if (forMethod)
                str = StringUtil.LeadingWhitespace(str) + Keywords.Internal + " " + str.Trim();
        }
        else
            str = WordSearch.ReplaceWord(str, Keywords.Protected, Keywords.Protected + " " + Keywords.Internal, false, true);
    }

    /// <summary>
    /// Adjusts the word found left of a class or interface keyword and keeps the caller's scan
    /// indices in step with the edited string. An empty word is a no-op; public or internal is
    /// deleted; a word that parses as the modifier in other casing is rewritten to the modifier's
    /// casing.
    /// </summary>
    public static void convertCasingForClassAndInterfaceAccessModifier(ref string str, string modifier, ref string accessModifierLeft, ref int accessModifierIndex, ref int sourceToParseIndex, ref int modifierIndex)
    {
        if (accessModifierLeft.Length == 0)
            return;

        if (accessModifierLeft == Keywords.Public || accessModifierLeft == Keywords.Internal)
        {
            // Removes the word plus the one character after it, e.g. "public" at index 4 removes 7
            // characters, so a modifierIndex of 11 becomes 4 and parsing resumes at index 4.
            str = str.Remove(accessModifierIndex, accessModifierLeft.Length + 1);
            sourceToParseIndex = accessModifierIndex;
            modifierIndex = modifierIndex - (accessModifierLeft.Length + 1);
            accessModifierLeft = "";
            return;
        }

        string typeRight;
        string delimeter;
        string spareDelimeterString;
        // Only a word that differs from the modifier yet whose parsed type equals it ignoring case
        // is rewritten, so an already correct word causes no edit.
        if (accessModifierLeft != modifier && TypeParsing.TryParseType(accessModifierLeft, out typeRight, out delimeter, out spareDelimeterString, false, false) && StringUtil.EqualsIgnoreCase(typeRight, modifier))
        {
            str = TextSearch.ReplaceRange(str, accessModifierIndex, accessModifierLeft.Length, modifier);
            // Shift for later indices; a pure casing change such as "Interface" to "interface"
            // gives 0, so the indices stay as they are.
            int difference = modifier.Length - accessModifierLeft.Length;
            sourceToParseIndex = sourceToParseIndex + difference;
            modifierIndex = modifierIndex + difference;

            accessModifierLeft = modifier;
        }
    }

    public static void convertKeywords(ref string str)
    {
        // Each key is replaced by its value throughout the string; revertKeywords below swaps the
        // direction.
        foreach (string javaKeyword in KeywordsToReplace.Keys)
        {
            str = WordSearch.ReplaceWord(str, javaKeyword, KeywordsToReplace[javaKeyword], true, true);
        }
    }

    public static void revertKeywords(ref string str)
    {
        foreach (KeyValuePair<string, string> keyword in KeywordsToReplace)
        {
            str = WordSearch.ReplaceWord(str, keyword.Value, keyword.Key, true, true);
        }
    }

    /// <summary>
    /// Scans right to left for whole-word instanceof and turns each into is. Going backward means
    /// the shorter replacement only shifts text that has already been handled, so the indices still
    /// to visit stay valid.
    /// </summary>
    public static void convertInstanceOf(ref string str, ParseContext javaInstance)
    {
        int nextIndex = str.Length;
        // Each search starts one before the last hit; the loop ends when nothing is found or index
        // 0 is reached.
        while (nextIndex > 0 && (nextIndex = WordSearch.LastIndexOfWord(str, "instanceof", nextIndex - 1, true)) > -1)
        {
            if (App.CancellationRequested) return;
            int instanceofIndex = nextIndex;

            int startOfType = nextIndex + "instanceof".Length;

            // Reads the type after the keyword; if none can be read the keyword is left unchanged
            // and the scan moves further left.
            string type = TypeParsing.ReadType(str, startOfType, TypeListOptions.None).Trim();

            if (type.Length > 0)
            {
                // End of the type text, found by searching for the trimmed type from just after
                // the keyword; a value below str.Length means a word may follow.
                int endOfType = TextSearch.IndexOfText(str, type, startOfType) + type.Length;

                if (endOfType < str.Length && javaInstance != null)
                {
                    string afterInstance = WordSearch.NextWord(str, endOfType);

                    // A following non-keyword word, such as f in "o instanceof Foo f", is
                    // registered in the type database as a variable of the converted type, indexed
                    // by the context's current variable count.
                    if (afterInstance.Length > 0 && !Keywords.IsCSharpKeyword(afterInstance))
                    {
                        string typeName, genericArguments, arraySuffix;
                        TypeParsing.SplitType(type, out typeName, out genericArguments, out arraySuffix);
                        string convertedTypeName = TypeHandling.ConvertTypeName(typeName);
                        TypeDatabase.Instance.AddVariable(afterInstance, convertedTypeName, javaInstance.Variables.Count, false, genericArguments, arraySuffix, typeName);

                        if (ProgramTrace.Enabled)
                        {
                            ProgramTrace.Write(convertedTypeName);
                        }
                    }
                }
                else
                {
                    if (ProgramTrace.Enabled)
                    {
                        ProgramTrace.Write(type);
                    }
                }

                // Replaced by position: 10 characters become 2.
                str = TextSearch.ReplaceRange(str, instanceofIndex, "instanceof".Length, "is");
            }
        }
    }

    /// <summary>
    /// No list is passed, so extends bounds are still stripped from the arguments but no where
    /// clauses are collected.
    /// </summary>
    public static void convertAngleBrackets(ref string str)
    {
        convertAngleBrackets(ref str, null);
    }
    /// <summary>
    /// Rebuilds each "&lt;...&gt;" group: '?' becomes a placeholder word, the content is split on
    /// commas outside brackets, and each part is checked and trimmed. "T extends A &amp; B" yields
    /// "where T : A, B" in constraints and stays as "T". A part that cannot be converted leaves its
    /// group untouched.
    /// </summary>
    public static void convertAngleBrackets(ref string str, List<string> constraints)
    {
        List<string> constraintTypes;
        // The list exists only when the nullable option is on; every later use is guarded by the
        // same option, so the null is never dereferenced.
        if (Options.Instance.UnconstrainedGenericsAreNullable)
        {
            constraintTypes = new List<string>();
        }
        else
        {
            constraintTypes = null;
        }

        int startingAngleBracketIndex = -1;
        while ((startingAngleBracketIndex = TextSearch.IndexOfText(str, "<", startingAngleBracketIndex + 1)) > -1)
        {
            if (App.CancellationRequested) return;

            // A "<<" operator is skipped whole: the index moves to the second '<' and the next
            // search starts after it.
            if (startingAngleBracketIndex + 1 < str.Length && str[startingAngleBracketIndex + 1] == '<')
            {
                startingAngleBracketIndex++;
                continue;
            }

            int endingAngleBracketIndex;
            // A '<' with no closing bracket, such as a less-than comparison, is left as it is.
            if ((endingAngleBracketIndex = Brackets.FindClosingAngleBracket(str, startingAngleBracketIndex)) > -1)
            {
                string angleBracketsContent = Brackets.GetInnerText(str, startingAngleBracketIndex);

                string newAngleBracketString = "<";

                if (angleBracketsContent.Trim().Length > 0)
                {
                    bool failedConversion = false;
                    // "? extends Number" becomes "JavaToCSharpGenericWildcard extends Number"; the
                    // placeholder is written into str itself before rebuilding.
                    string tempAngleBracketsContent = angleBracketsContent.Replace("?", "JavaToCSharpGenericWildcard");
                    str = TextSearch.ReplaceRange(str, startingAngleBracketIndex + 1, angleBracketsContent.Length, tempAngleBracketsContent);

                    // Each '?' grew the text by 26 characters, so the closing index is found again
                    // before the range is replaced.
                    endingAngleBracketIndex = Brackets.FindClosingAngleBracket(str, startingAngleBracketIndex);

                    string[] genericsParts = WordSearch.SplitOutsideBrackets(tempAngleBracketsContent, ',', false);
                    for (int i = 0; i < genericsParts.Length; i++)
                    {
                        // First word of the part: the type parameter name, a type name or the
                        // placeholder.
                        string wildcardLeftType = WordSearch.NextWord(genericsParts[i], 0);

                        // The super keyword is expected to read base here, as convertKeywords
                        // writes it; such a part is reduced to its first word and a warning is
                        // recorded.
                        if (TextSearch.IndexOfText(genericsParts[i], " " + Keywords.Base) > -1)
                        {
                            ConversionNotes.Add(Warnings.GenericSuperConstraint);
                            genericsParts[i] = wildcardLeftType;
                        }

                        if (ProgramTrace.Enabled)
                        {
                            ProgramTrace.Write(wildcardLeftType);
                        }

                        // A part that is a single word needs no further checks.
                        if (wildcardLeftType != genericsParts[i].Trim())
                        {
                            if (StringUtil.StartsWith(genericsParts[i].Trim(), wildcardLeftType + "["))
                            {
                                int firstLeftBracket = genericsParts[i].IndexOf('[');
                                // An array argument passes only if the first '[' closes at the
                                // last non-space character: "int[]" passes, while "int[] x" aborts
                                // the group.
                                if (Brackets.FindClosingSquareBracket(genericsParts[i], firstLeftBracket) != genericsParts[i].TrimEnd().Length - 1)
                                {
                                    failedConversion = true;
                                    break;
                                }

                            }
                            else
                            {
                                if (WordSearch.IndexOfWord(genericsParts[i], wildcardLeftType + " " + Keywords.Extends, 0, true) > -1)
                                {
                                    int indexOfExtends = WordSearch.IndexOfWord(genericsParts[i], Keywords.Extends, 0, true);
                                    // Bounds are split on '&' outside brackets and joined with
                                    // commas, e.g. "A & B" gives "A, B".
                                    string[] constraintsList = WordSearch.SplitOutsideBrackets(genericsParts[i].Substring(indexOfExtends + Keywords.Extends.Length).Trim(), '&', false);
                                    string constraintsString = "";
                                    for (int j = 0; j < constraintsList.Length; j++)
                                    {
                                        if (j > 0)
                                            constraintsString += ", ";
                                        constraintsString += constraintsList[j].Trim();
                                    }

                                    if (constraints != null)
                                    {
                                        constraints.Add("where " + wildcardLeftType + " : " + constraintsString);
                                    }

                                    // For the placeholder the bound text stays in the argument;
                                    // for a named parameter only the text before extends is kept.
                                    if (wildcardLeftType != "JavaToCSharpGenericWildcard")
                                        genericsParts[i] = genericsParts[i].Substring(0, indexOfExtends).Trim();
                                }
                                else if (!StringUtil.StartsWith(genericsParts[i].Trim(), wildcardLeftType + "<"))
                                {
                                    failedConversion = true;
                                    break;
                                }
                            }
                        }

                        if (i > 0)
                        {
                            newAngleBracketString += ", ";
                        }

                        if (Options.Instance.UnconstrainedGenericsAreNullable)
                        {
                            // Primitive arguments, and value types unless
                            // OnlyPrimitiveTypeArgumentsAreNullable is set, are recorded once each
                            // for the wrapping pass below.
                            if (TypeDatabase.Instance.IsPrimitiveType(genericsParts[i].Trim()) || (!Options.Instance.OnlyPrimitiveTypeArgumentsAreNullable && TypeDatabase.Instance.IsValueType(genericsParts[i].Trim())))
                            {
                                if (!constraintTypes.Contains(genericsParts[i].Trim()))
                                {
                                    constraintTypes.Add(genericsParts[i].Trim());
                                }
                            }
                        }

                        newAngleBracketString += genericsParts[i].Trim();
                    }

                    if (failedConversion)
                    {
                        // The group is not rebuilt; the search resumes just after this '<', so
                        // brackets nested inside are visited next.
                        continue;
                    }

                }

                newAngleBracketString += ">";

                // Replaces from '<' through '>' inclusive, a length of 1 + end - start.
                str = TextSearch.ReplaceRange(str, startingAngleBracketIndex, 1 + endingAngleBracketIndex - startingAngleBracketIndex, newAngleBracketString);
            }
        }

        if (Options.Instance.UnconstrainedGenericsAreNullable && constraintTypes.Count > 0)
        {
            foreach (string constraint in constraintTypes)
            {
                // Wraps every whole-word occurrence of the type in the entire string, not just
                // those inside angle brackets.
                str = WordSearch.ReplaceWord(str, constraint, "System.Nullable<" + constraint + ">", true, true);
            }
        }
    }

    public static void convertNonPublicAccessToPublic(ref string str)
    {
        if (Options.Instance.ConvertMembersToPublic)
        {
            // protected internal is replaced before internal; in the other order it would become
            // "protected public".
            str = WordSearch.ReplaceWord(str, Keywords.Protected + " " + Keywords.Internal, Keywords.Public, false, true);
            str = WordSearch.ReplaceWord(str, Keywords.Internal, Keywords.Public, false, true);
            str = WordSearch.ReplaceWord(str, Keywords.PrivateProtected, Keywords.Public, false, true);
        }
    }

    /// <summary>
    /// Rewrites one import statement as a using directive or asks the caller to drop the line
    /// through removeLine. Static imports are filtered, register a namespace and become "using
    /// static". A package wildcard becomes a using directive unless already known. A single dotted
    /// import is mapped, rewritten to its package or turned into an alias.
    /// </summary>
    public static void convertImport(ref string str, Dictionary<string, string> classMappings, Dictionary<string, string> packageMappings, ImportFilter importFilter, out bool removeLine)
    {
        removeLine = false;

        if (WordSearch.IndexOfWord(str, Keywords.Static, 0, true) > -1)
        {
            if (importFilter.Matches(str))
            {
                removeLine = true;
                return;
            }

            if (Options.ImportFilters.IsExcluded(str))
            {
                removeLine = true;
                return;
            }

            // A static wildcard import is commented out with a warning instead of being converted.
            if (TextSearch.IndexOfText(str, ".*") > -1)
            {
                ConversionNotes.Add(Warnings.JavaImportStaticCouldNotBeConverted);
                str = LineHelperMethods.commentOut(str);
                return;
            }

            // Last word of the statement without its ';', e.g. "a.b.C.m".
            string importedName = WordSearch.LastWord(str.TrimEnd(';'), -1);
            string namespaceName;
            if (UsingDirectives.TryGetNamespace(importedName, out namespaceName))
            {
                if (namespaceName.Length > 0 && !UsingDirectives.Contains(namespaceName))
                {
                    UsingDirectives.Add(namespaceName);
                }
            }
            else
            {
                // With no known namespace, the text before the last dot ("a.b.C" for "a.b.C.m") is
                // added as a using directive.
                int lastDotIndex = importedName.LastIndexOf('.');
                if (lastDotIndex > -1)
                {
                    string containingName = importedName.Substring(0, lastDotIndex);
                    if (containingName.Length > 0 && !UsingDirectives.Contains(containingName))
                    {
                        UsingDirectives.Add(containingName);
                    }
                }
            }

            str = WordSearch.ReplaceWord(str, "import " + Keywords.Static, Keywords.Using + " " + Keywords.Static, false, true);
            return;
        }

        if (str.Contains(".*"))
        {
            str = WordSearch.ReplaceWord(str, ".*", "", false, true);
            string packageName = WordSearch.LastWord(str.TrimEnd(';'), -1);
            // A package already present in UsingDirectives makes the line a duplicate, so it is
            // dropped; a repeat reported by Add is dropped the same way.
            if (UsingDirectives.Contains(packageName))
            {
                removeLine = true;
                return;
            }

            bool alreadyAdded;
            UsingDirectives.Add(packageName, out alreadyAdded);
            if (alreadyAdded)
            {
                removeLine = true;
                return;
            }
        }
        else if (str.IndexOf('.') > -1)
        {
            bool mapped;
            // A class resolved through the class or package mappings needs no line of its own.
            JavaSourceHelper.mapImportedClass(str, classMappings, packageMappings, out mapped);
            if (mapped)
            {
                removeLine = true;
                return;
            }

            string qualifiedName = WordSearch.LastWord(str.TrimEnd(';', ' '), -1);
            int lastDotIndex = qualifiedName.LastIndexOf('.');
            // A class the type database knows is imported through its package, e.g. "import
            // a.b.C;" becomes "import a.b;" and then "using a.b;".
            if (TypeDatabase.Instance.IsKnownClass(qualifiedName) && lastDotIndex > -1)
            {
                string packageName = qualifiedName.Substring(0, lastDotIndex);
                str = StringUtil.LeadingWhitespace(str) + "import " + packageName + ";";
            }
            else
            {
                // Otherwise an alias is formed from the last segment, e.g. "import C = a.b.C;"; if
                // the alias equals the full name ignoring case the line is dropped.
                string alias = WordSearch.LastSegment(str.TrimEnd(';', ' '), -1);
                if (StringUtil.EqualsIgnoreCase(alias, qualifiedName))
                {
                    removeLine = true;
                    return;
                }

                str = WordSearch.ReplaceWord(str, "import", "import " + alias + " =", false, true);
            }
        }

        // The exclusion filters are checked against the rewritten text before import becomes
        // using.
        if (Options.ImportFilters.IsExcluded(str))
        {
            removeLine = true;
            return;
        }

        str = WordSearch.ReplaceWord(str, "import", Keywords.Using, false, true);
    }

    /// <summary>
    /// Consumes the leading annotations marked with "@@", builds C# attribute text from them, and
    /// reports Override and FunctionalInterface through flags instead of attributes. The
    /// annotations are cut from str, keeping its leading whitespace.
    /// </summary>
    public static void convertAnnotations(ref string str, out string attributes, out bool isOverride, out bool isFunctionalInterface)
    {
        attributes = "";
        isOverride = false;
        isFunctionalInterface = false;

        if (str.IndexOf('.') > -1 && TextSearch.IndexOfText(str, "java.lang.") > -1)
        {
            str = WordSearch.ReplaceWord(str, "java.lang.annotation.Retention", "Retention", true, true);
            str = WordSearch.ReplaceWord(str, "java.lang.annotation.RetentionPolicy", "RetentionPolicy", true, true);
            str = WordSearch.ReplaceWord(str, "java.lang.annotation.Target", "Target", true, true);
            str = WordSearch.ReplaceWord(str, "java.lang.annotation.Inherited", "Inherited", true, true);
        }

        bool inherited;
        // Inherited is read before the loop because the Target conversion needs it wherever it
        // appears on the line.
        if (str.Contains("@@Inherited"))
        {
            inherited = true;
            if (WordSearch.IndexOfWord(str, "@@Inherited", 0, true) > -1)
            {
                str = StringUtil.LeadingWhitespace(str) + str.Replace("@@Inherited", "").TrimStart();
            }
            else
            {
                str = str.Replace("@@Inherited", "");
            }
        }
        else
        {
            inherited = false;
        }

        bool unsupportedAnnotationFound = false;
        int annotationIndex;
        int position = 0;
        while (position < str.Length && (annotationIndex = TextSearch.IndexOfText(str, "@@", position)) > -1)
        {
            if (App.CancellationRequested) return;

            // A marker inside round brackets, such as one on a parameter, ends the loop; it and
            // everything after it are kept.
            if (Brackets.IsInside(str, annotationIndex, BracketKind.Round))
                break;

            string annotationName = WordSearch.NextWord(str, annotationIndex + "@@".Length);
            int nameIndex = TextSearch.IndexOfText(str, annotationName, annotationIndex);
            string attribute = "";

            if (WordSearch.IsNextNonSpaceChar(str, nameIndex + annotationName.Length, '(', true))
            {
                int openingParenthesisIndex = TextSearch.IndexOfText(str, "(", nameIndex);
                int closingParenthesisIndex = Brackets.FindClosingParenthesis(str, openingParenthesisIndex);
                // Attribute text runs from the name through the matching closing parenthesis.
                attribute = str.Substring(nameIndex, 1 + closingParenthesisIndex - nameIndex).Trim();

                if (annotationName == "Deprecated" || annotationName == "java.lang.Deprecated")
                {
                    // Deprecated keeps its argument list under System.Obsolete.
                    attribute = "System.Obsolete" + str.Substring(openingParenthesisIndex, 1 + closingParenthesisIndex - openingParenthesisIndex);
                }
                else if (attribute.Contains("RetentionPolicy.RUNTIME"))
                {
                    // Any annotation whose text contains RetentionPolicy.RUNTIME is dropped
                    // without a warning.
                    attribute = "";
                }
                else if (annotationName == "Target")
                {
                    // E.g. Target({A, B}) becomes "AttributeUsage(a | b, AllowMultiple = false,
                    // Inherited = false)", where a and b are the converted element types and
                    // Inherited reflects the flag read above.
                    string targets = "";
                    string arguments = Brackets.GetInnerText(str, openingParenthesisIndex);
                    if (StringUtil.StartsWith(arguments, "{"))
                    {
                        string elementTypes = Brackets.GetInnerText(arguments, 0);
                        if (elementTypes.Length > 0)
                        {
                            string[] elementTypeList = WordSearch.SplitOutsideBrackets(elementTypes, ',', false);
                            for (int j = 0; j < elementTypeList.Length; j++)
                            {
                                if (j > 0)
                                    targets += " | ";
                                targets += TypeHandling.ConvertElementType(elementTypeList[j].Trim());
                            }
                        }
                    }
                    else
                    {
                        targets = TypeHandling.ConvertElementType(arguments);
                    }

                    attribute = "AttributeUsage(" + targets + ", ";
                    attribute += "AllowMultiple = false";
                    attribute += ", ";
                    // bool.ToString gives "True" or "False"; lower-casing yields the C# literal.
                    attribute = attribute + "Inherited = " + inherited.ToString().ToLower();
                    attribute += ")";
                }
                else if (TypeDatabase.Instance.IsKnownAttribute(annotationName))
                {
                    // Whole-word "=" becomes ":" in the argument list of a known attribute.
                    attribute = WordSearch.ReplaceWord(attribute, "=", ":", true, true);
                }
                else
                {
                    unsupportedAnnotationFound = true;
                    attribute = "";
                }

                // Parsing resumes after the closing parenthesis, so the arguments are never read
                // as annotations.
                position = closingParenthesisIndex + 1;
            }
            else
            {
                position = nameIndex + annotationName.Length;

                if (annotationName == "Override" || annotationName == "java.lang.Override")
                {
                    isOverride = true;
                }
                else if (annotationName == "FunctionalInterface" || annotationName == "java.lang.FunctionalInterface")
                {
                    isFunctionalInterface = true;
                }
                else if (annotationName == "Deprecated" || annotationName == "java.lang.Deprecated")
                {
                    attribute = "System.Obsolete";
                }
                else if (annotationName == "WebService" || annotationName == "javax.jws.WebService")
                {
                    attribute = "System.Web.Services.WebService";
                }
                else if (annotationName == "WebMethod" || annotationName == "javax.jws.WebMethod")
                {
                    attribute = "System.Web.Services.WebMethod";
                }
                else
                {
                    unsupportedAnnotationFound = true;
                    attribute = "";
                }
            }

            if (attribute.Length > 0)
            {
                if (attributes.Length > 0)
                    attributes = attributes + ", ";
                attributes = attributes + attribute;
            }
        }

        // Everything before position, the consumed annotations, is removed; with no annotations
        // position is 0 and only the leading whitespace is rebuilt.
        str = StringUtil.LeadingWhitespace(str) + str.Substring(position).TrimStart();

        if (unsupportedAnnotationFound)
        {
            // A single warning is recorded however many annotations were dropped.
            ConversionNotes.Add(Warnings.MostJavaAnnotationsWillNotHaveDirectEquivalents);
        }

        if (attributes.Length == 0)
            return;

        attributes = "[" + attributes + "]";

        // Runs with a null context, so instanceof inside the brackets is replaced but no variable
        // is registered.
        convertInstanceOf(ref attributes, null);
    }
}
