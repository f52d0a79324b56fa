using System;
using System.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;


    /// <summary>
    /// Static helpers that convert one method header, parameter list or modifier set at a time;
    /// they work on strings and return most results through ref and out parameters.
    /// </summary>
    internal static class MethodDeclarationConversion
    {
        /// <summary>
        /// Splits one parameter's text into name, converted type, type arguments and array
        /// dimension, and returns false when no identifier follows the type. The type argument is a
        /// ref and is rewritten along the way (final removed, trimmed), and ConvertParameterList
        /// relies on that rewritten text when it builds its output. Varargs parameters take a
        /// separate early-return path that sets isSingleArgumentVarArgsParameter and always returns
        /// true.
        /// </summary>
        public static bool ParseParameter(ref string type, out string parameterName, out string typeInFull, out string arrayDimension, out string typeArguments, out string typeWithoutArrayOrTypeArguments, out bool isSingleArgumentVarArgsParameter, out bool isFinalParameter)
        {
            // These defaults make sure every out value is assigned on both return paths;
            // typeArguments stays empty unless angle brackets are found.
            typeArguments = "";
            isSingleArgumentVarArgsParameter = false;
            isFinalParameter = false;
            string objectTypeWithoutArrayInfo;
            bool is0dArray, is1dArray;
            ModifierConversion.ExtractArrayInfo(ref type, out objectTypeWithoutArrayInfo, out is0dArray, out is1dArray);
            // A final modifier is recorded and stripped from type, so later parsing sees only the
            // type and the name.
            if (WordSearch.IndexOfWord(type, Keywords.Final, 0, true) > -1)
            {
                isFinalParameter = true;
                type = WordSearch.ReplaceWord(type, Keywords.Final, "", false, true);
            }
            type = type.Trim();
            // Varargs path: the text before "..." is the element type and the text after it is the
            // parameter name.
            if (type.Contains("..."))
            {
                int varArgsIndex = TextSearch.IndexOfText(type, "...");

                string elementType = type.Substring(0, varArgsIndex).Trim();
                parameterName = type.Substring(varArgsIndex + "...".Length).Trim();
                isSingleArgumentVarArgsParameter = true;

                string elementTypeWithoutBrackets;

                int bracketCharIndex;
                // Example: for "int[]... rows" the element type is "int[]"; with the opening
                // bracket at index 3, bracketsWithCommas is "[]", the base type is "int" and
                // arrayDimension becomes "[][]", where the leading "[]" stands for the varargs
                // array itself.
                if (TextSearch.EndsWithChar(elementType, ']'))
                {
                    int openingBracketIndex = Brackets.FindOpeningSquareBracket(elementType, elementType.Length - 1);
                    string bracketsWithCommas = elementType.Substring(openingBracketIndex);
                    elementTypeWithoutBrackets = elementType.Substring(0, openingBracketIndex).TrimEnd();
                    arrayDimension = "[]" + bracketsWithCommas;
                }
                else
                {
                    // A plain element type gets a single dimension, from the varargs array alone.
                    arrayDimension = "[]";
                    elementTypeWithoutBrackets = elementType;
                }

                // The angle bracket search runs on elementType, which still carries any trailing
                // square brackets; if no closing angle bracket is found, typeArguments stays empty
                // but the base type is still cut at the '<'.
                bracketCharIndex = elementType.IndexOf('<');
                if (bracketCharIndex > -1)
                {
                    typeWithoutArrayOrTypeArguments = elementType.Substring(0, bracketCharIndex).TrimEnd();

                    int closingBracketIndex = Brackets.FindClosingAngleBracket(elementType, bracketCharIndex);
                    if (closingBracketIndex > -1)
                    {
                        typeArguments = elementType.Substring(bracketCharIndex, (1 + closingBracketIndex) - bracketCharIndex);
                    }
                }
                else
                {
                    typeWithoutArrayOrTypeArguments = elementTypeWithoutBrackets;
                }
                // Only the bare type name is converted; type arguments and dimensions are returned
                // separately for the caller to append.
                typeInFull = TypeHandling.ConvertTypeName(typeWithoutArrayOrTypeArguments);
                return true;
            }

            // Non-varargs path: ParseType supplies the type parts, and paramName receives the text
            // left after the type, normally the identifier plus any trailing brackets.
            TypeHandling.ParseType(type, out typeWithoutArrayOrTypeArguments, out typeInFull, out typeArguments, out arrayDimension, out string paramName);
            paramName = paramName.Trim();

            // The name is the identifier at the start of that remainder. An empty result means the
            // text had no parameter name, and the caller then keeps the parameter text unchanged.
            parameterName = Identifiers.GetIdentifierAt(paramName, 0);
            if (parameterName.Length == 0)
            {
                return false;
            }

            // Whatever follows the identifier is checked for brackets placed after the name, as in
            // "int values[]". Those brackets overwrite the dimension reported by ParseType: with
            // the closing bracket at index 1, the remainder "[]" becomes arrayDimension.
            string parameterWithBracketsOrNoBrackets = paramName.Trim().Substring(parameterName.Length);
            if (WordSearch.IsNextNonSpaceChar(parameterWithBracketsOrNoBrackets, 0, '[', true))
            {
                parameterWithBracketsOrNoBrackets = parameterWithBracketsOrNoBrackets.TrimStart();
                int bracketIndex = Brackets.FindClosingSquareBracket(parameterWithBracketsOrNoBrackets, 0);
                if (bracketIndex > -1)
                {
                    arrayDimension = parameterWithBracketsOrNoBrackets.Substring(0, bracketIndex + 1);
                }
            }

            return true;
        }

        /// <summary>
        /// Converts one method or constructor header in place. Modifiers with no C# counterpart are
        /// removed with a warning, the throws clause is cut off, the parameter list is rewritten,
        /// and method type parameters plus any generated wildcard parameters are moved in front of
        /// the opening parenthesis. Access, override and public modifiers are then adjusted. The
        /// out values report whether the method was synchronized, its parent type, its return type
        /// details (null for constructors and void methods), its parameter count and whether it is
        /// a constructor.
        /// </summary>
        public static void ConvertMethodDeclaration(ref string perFileMethodOrConstructor, string methodName, bool isInterface, bool hasOverrideAnnotation, out bool isSynchronized, List<string> methodParameterTypes, out string parentType, out ReturnTypeInfo returnTypeInfo, bool renameParameters, out int parameterCount, out bool isConstructor)
        {
            parentType = Declarations.GetParentTypeName(perFileMethodOrConstructor);
            returnTypeInfo = null;
            parameterCount = 0;
            // strictfp has no C# equivalent, so it is dropped and a conversion note is recorded.
            if (WordSearch.IndexOfWord(perFileMethodOrConstructor, "strictfp ", 0, true) > -1)
            {
                perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, "strictfp ", "", false, true);
                ConversionNotes.Add(Warnings.Strictfp);
            }
            // The presence check uses "synchronized" alone, but the removal uses "synchronized "
            // with its trailing space so that no double space is left; the flag is returned
            // instead of any modifier.
            if (WordSearch.IndexOfWord(perFileMethodOrConstructor, "synchronized", 0, true) > -1)
            {
                perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, "synchronized ", "", false, true);
                isSynchronized = true;
            }
            else
            {
                isSynchronized = false;
            }
            // Everything from throws onward is discarded. A trailing semicolon, as on a bodiless
            // declaration, is remembered first and put back, because the cut would otherwise lose
            // it.
            int throwsIndex = WordSearch.IndexOfKeyword(perFileMethodOrConstructor, Keywords.Throws, 0, true);
            if (throwsIndex > -1)
            {
                bool trail = TextSearch.EndsWithChar(perFileMethodOrConstructor, ';');
                perFileMethodOrConstructor = perFileMethodOrConstructor.Substring(0, throwsIndex).TrimEnd();
                if (trail)
                {
                    perFileMethodOrConstructor = perFileMethodOrConstructor + ";";
                }
                ConversionNotes.Add(Warnings.MethodThrowsClause);
            }
            // Outside interfaces, an entry point declared as static void main is renamed to Main;
            // the later Main check that sets the placeholder-comment flag depends on this rename.
            if (!isInterface && WordSearch.IndexOfKeyword(perFileMethodOrConstructor, Keywords.Static + " " + Keywords.Void + " main", 0, true) > -1)
            {
                perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, "main", "Main", false, true);
            }

            // Captured before the parameter list and type parameters are rewritten; the return
            // type is later taken from this text.
            string methodInfoBeforeParameterList = Declarations.GetTextBeforeParameterList(perFileMethodOrConstructor, out string methodNameID);
            // A constructor is a method whose name equals the parent type name and whose header
            // contains no void word.
            isConstructor = methodName.Length > 0 && methodName == parentType && WordSearch.IndexOfWord(perFileMethodOrConstructor, Keywords.Void, 0, true) == -1;

            // Collects the names of type parameters generated for wildcard arguments, e.g. "T1,
            // T2". It can only become non-empty once a parenthesis pair was found, which keeps the
            // inserts before the parenthesis below at a valid index.
            string outArguments = "";

            int openingParenthesisIndex = perFileMethodOrConstructor.IndexOf('(');
            if (openingParenthesisIndex > -1)
            {
                int closingParenthesisIndex = Brackets.FindClosingParenthesis(perFileMethodOrConstructor, openingParenthesisIndex);
                if (closingParenthesisIndex > -1)
                {
                    string parameterList = Brackets.GetInnerText(perFileMethodOrConstructor, openingParenthesisIndex, closingParenthesisIndex);
                    string newParameterList = ConvertParameterList(parameterList, ref outArguments, methodParameterTypes, renameParameters, isConstructor, false, -1);
                    if (newParameterList.Length > 0)
                    {
                        // Only the text between the parentheses is replaced; an empty converted
                        // list leaves the header as it was and parameterCount at zero.
                        perFileMethodOrConstructor = TextSearch.ReplaceRange(perFileMethodOrConstructor, openingParenthesisIndex + 1, closingParenthesisIndex - openingParenthesisIndex - 1, newParameterList);

                        // Example: "int a, Map<K, V> m", split on commas outside brackets, gives
                        // two entries, so parameterCount is 2.
                        parameterCount = WordSearch.SplitOutsideBrackets(newParameterList, ',', false).Length;
                    }
                }
            }

            int openingAngleIndex = perFileMethodOrConstructor.IndexOf('<');
            // A '<' counts only when it comes before the parameter list, so angle brackets inside
            // parameter types are not taken for a method type parameter list; with no parenthesis
            // the index is -1 and the test fails.
            if (openingAngleIndex > -1 && openingAngleIndex < openingParenthesisIndex)
            {
                int closingAngleIndex = Brackets.FindClosingAngleBracket(perFileMethodOrConstructor, openingAngleIndex);
                if (closingAngleIndex > -1)
                {
                    // When the text before '<' passes this check, the angle bracket list is moved
                    // so that it follows the method name; otherwise it stays in place and only
                    // generated parameters are added.
                    if (Declarations.IsGenericTypeName(perFileMethodOrConstructor.Substring(0, openingAngleIndex).Trim()))
                    {
                        // When a space follows '>' but no space precedes '<', that space is
                        // removed first. Cutting the list out below then leaves the neighbouring
                        // words joined, and the insert below puts exactly one space between them.
                        // The parenthesis index moves back by one to match.
                        if (perFileMethodOrConstructor[closingAngleIndex + 1] == ' ')
                        {
                            if (openingAngleIndex <= 0 || perFileMethodOrConstructor[openingAngleIndex - 1] != ' ')
                            {
                                // remove space
                                perFileMethodOrConstructor = perFileMethodOrConstructor.Remove(closingAngleIndex + 1, 1);
                                openingParenthesisIndex--;
                            }
                        }
                        // Example: "public <T> T get(int i)" copies "<T>" and inserts it before
                        // '(' to give "public <T> T get<T>(int i)". Removing the original at index
                        // 7 gives "public  T get<T>(int i)", and the space check below then yields
                        // "public T get<T>(int i)".
                        string genericTypeParameterList = perFileMethodOrConstructor.Substring(openingAngleIndex, 1 + closingAngleIndex - openingAngleIndex);
                        // With generated parameters they are merged into the same list, so "<T>"
                        // and "T1" become "<T, T1>".
                        if (outArguments.Length > 0)
                        { // -1 removes last > character
                            perFileMethodOrConstructor = perFileMethodOrConstructor.Insert(openingParenthesisIndex, genericTypeParameterList.Substring(0, genericTypeParameterList.Length - 1) + ", " + outArguments + ">");
                        }
                        else
                        {
                            perFileMethodOrConstructor = perFileMethodOrConstructor.Insert(openingParenthesisIndex, genericTypeParameterList);
                        }
                        // The insert must happen before this removal: it is at a later position,
                        // and removing first would shift the parenthesis index that the insert
                        // uses.
                        perFileMethodOrConstructor = perFileMethodOrConstructor.Remove(openingAngleIndex, genericTypeParameterList.Length);
                        if (perFileMethodOrConstructor[openingAngleIndex] == ' ')
                        {
                            perFileMethodOrConstructor = perFileMethodOrConstructor.Remove(openingAngleIndex, 1);
                        }
                        if (openingAngleIndex > 0)
                        {
                            if (perFileMethodOrConstructor[openingAngleIndex - 1] != ' ')
                            {
                                perFileMethodOrConstructor = perFileMethodOrConstructor.Insert(openingAngleIndex, " ");
                            }
                        }
                        WordSearch.CollapseSpaces(ref perFileMethodOrConstructor);

                        // The parenthesis index is recomputed because the moves above shifted it,
                        // and the constructor check below reads it.
                        openingParenthesisIndex = perFileMethodOrConstructor.IndexOf('(');
                    }
                    else if (outArguments.Length > 0)
                    {
                        // With no qualifying type parameter list, the generated parameters alone
                        // form a new list before the parenthesis, so "f(List<T1> a)" becomes
                        // "f<T1>(List<T1> a)".
                        perFileMethodOrConstructor = perFileMethodOrConstructor.Insert(openingParenthesisIndex, "<" + outArguments + ">");
                        openingParenthesisIndex = perFileMethodOrConstructor.IndexOf('(');
                    }
                }
            }
            else if (outArguments.Length > 0)
            {
                perFileMethodOrConstructor = perFileMethodOrConstructor.Insert(openingParenthesisIndex, "<" + outArguments + ">");
                openingParenthesisIndex = perFileMethodOrConstructor.IndexOf('(');
            }

            if (openingParenthesisIndex > -1)
            {
                string methodInfoBeforeParameterListWithoutTypeParameters = perFileMethodOrConstructor.Substring(0, openingParenthesisIndex).Trim();

                bool addConstructorExplicitlyImplemented = false;

                // Counts the words before '(' separated by spaces outside brackets; "public Foo"
                // gives 2.
                int methodInfoBeforeParameterListWithoutTypeParametersCount = WordSearch.SplitOutsideBrackets(methodInfoBeforeParameterListWithoutTypeParameters, ' ', false).Length;

                // When the caller supplied no method name, the header is treated as a constructor
                // declared outside a class, and noted as such, in two cases. One is a single word
                // before the parenthesis. The other is two words where the header is recognised as
                // a constructor declaration or has static before the parenthesis.
                if (methodName.Length == 0 && methodInfoBeforeParameterListWithoutTypeParametersCount <= 2)
                {
                    if (methodInfoBeforeParameterListWithoutTypeParametersCount == 2)
                    {
                        int staticKeywordIndex = WordSearch.IndexOfWord(perFileMethodOrConstructor, Keywords.Static, 0, true);
                        if (Declarations.IsConstructorDeclaration(perFileMethodOrConstructor) || (staticKeywordIndex > -1 && staticKeywordIndex < openingParenthesisIndex))
                        {
                            addConstructorExplicitlyImplemented = true;
                        }
                    }
                    else if (methodInfoBeforeParameterListWithoutTypeParametersCount == 1)
                    {
                        addConstructorExplicitlyImplemented = true;
                    }
                    if (addConstructorExplicitlyImplemented)
                    {
                        ConversionNotes.Add(Warnings.ConstructorOutsideOfClass);
                        isConstructor = true;
                    }
                }
            }

            bool isStaticMethod = WordSearch.IndexOfWord(perFileMethodOrConstructor, Keywords.Static, 0, true) > -1;
            if (!isInterface)
            {
                bool statementHasPlaceholderComment;
                // The flag passed to convertAccessModifier is false for a static void Main and for
                // a static method named after its parent type, and true for everything else.
                if (isStaticMethod && WordSearch.IndexOfWord(perFileMethodOrConstructor, "Main", 0, true) > -1 && WordSearch.IndexOfWord(perFileMethodOrConstructor, Keywords.Void, 0, true) > -1)
                {
                    statementHasPlaceholderComment = false;
                }
                else if (methodName.Length > 0 && methodName == parentType)
                {
                    if (isStaticMethod)
                    {
                        statementHasPlaceholderComment = false;
                    }
                    else
                    {
                        statementHasPlaceholderComment = true;
                    }
                }
                else
                {
                    statementHasPlaceholderComment = true;
                }
                ModifiersAndAnnotationsHelperMethods.convertAccessModifier(ref perFileMethodOrConstructor, statementHasPlaceholderComment);
                // With this option, private becomes internal when the shared conversion state
                // holds method type parameters, unless the method name contains the anonymous
                // marker.
                if (Options.Instance.UseInternalForGenericPrivateMembers)
                {
                    if (ConversionState.Instance.MethodTypeParameters.Length > 0)
                    {
                        if (TextSearch.IndexOfText(methodName, SpecialNames.AnonymousMarker) == -1)
                        {
                            perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, Keywords.Private, Keywords.Internal, false, true);
                        }
                    }
                }
            }

            // Return type details are gathered only for non-constructors whose text before the
            // parameter list is not just void.
            if (!isConstructor && methodInfoBeforeParameterList != Keywords.Void)
            {
                TypeParsing.SplitType(methodInfoBeforeParameterList, out string methodTypeID, out string methodTypeArguments, out string methodTypeArrayDimension);

                string convertedMethodType = TypeHandling.ConvertTypeName(methodTypeID);

                // With nullable return types enabled, a return type without type arguments is
                // rewritten as System.Nullable of its converted name, keeping its array dimension,
                // when the type database reports it as primitive. The same applies to any value
                // type when NullableForPrimitivesOnly is off. For example, a converted name X with
                // "[]" becomes "System.Nullable<X>[]" in the header.
                if (methodTypeArguments.Length == 0 && Options.Instance.UseNullableReturnTypes)
                {
                    if (TypeDatabase.Instance.IsPrimitiveType(methodTypeID) || (!Options.Instance.NullableForPrimitivesOnly && TypeDatabase.Instance.IsValueType(methodTypeID)))
                    {
                        methodTypeArguments = "<" + convertedMethodType + ">";
                        convertedMethodType = "System.Nullable";
                        perFileMethodOrConstructor = TextSearch.ReplaceRange(perFileMethodOrConstructor, WordSearch.IndexOfWord(perFileMethodOrConstructor, methodInfoBeforeParameterList, 0, false), methodInfoBeforeParameterList.Length, convertedMethodType + methodTypeArguments + methodTypeArrayDimension);
                    }
                }

                // After that rewrite the returned info names "System.Nullable", with the original
                // converted name moved into its type arguments.
                returnTypeInfo = new ReturnTypeInfo(convertedMethodType, methodTypeArguments, methodTypeArrayDimension);
            }

            if (hasOverrideAnnotation)
            {
                // The override modifier is inserted only next to an access modifier, since
                // InsertModifier changes nothing when none is present.
                InsertModifier(ref perFileMethodOrConstructor, Keywords.Override);
            }

            // "protected internal" is replaced before plain "internal" so that it becomes public
            // rather than "protected public". Static methods, interface members and headers
            // containing private are left alone.
            if (Options.Instance.ConvertMembersToPublic && !isStaticMethod && !isInterface && WordSearch.IndexOfWord(perFileMethodOrConstructor, Keywords.Private, 0, true) == -1)
            {
                perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, Keywords.Protected + " " + Keywords.Internal, Keywords.Public, false, true);
                perFileMethodOrConstructor = WordSearch.ReplaceWord(perFileMethodOrConstructor, Keywords.Internal, Keywords.Public, false, true);
            }
        }

        /// <summary>
        /// Converts a comma-separated parameter list entry by entry and returns the joined result,
        /// or "" for empty input. Varargs entries become params arrays, and final entries gain in
        /// or a warning. Wildcard markers in type arguments become numbered type parameters T1, T2
        /// and so on across the whole list, and parameter names can be renamed through the type
        /// database. Outside constructors, new names are appended to
        /// outerClassGenericArgumentsNeeded for the caller to declare, and methodParameterTypes,
        /// when given, is updated in place to use them.
        /// </summary>
        public static string ConvertParameterList(string translatedTypeWithAnyMultipleParameters, ref string outerClassGenericArgumentsNeeded, List<string> methodParameterTypes, bool renameParameters, bool isConstructor, bool reinitialized, int typePass)
        {
            if (translatedTypeWithAnyMultipleParameters.Length > 0)
            {
                string[] parameters = WordSearch.SplitOutsideBrackets(translatedTypeWithAnyMultipleParameters, ',', false);

                string convertedMultipleParamters = "";
                // Counts wildcards across all parameters, so each generated name is unique within
                // the list.
                int genericTypeParameterCount = 0;
                for (int p = 0; p < parameters.Length; p++)
                {
                    if (p > 0)
                    {
                        convertedMultipleParamters += ", ";
                    }
                    string parameter = parameters[p].Trim();

                    string parameterName, type, typeArguments, arrayDimension, typeWithoutArrayOrTypeArguments;
                    bool isSingleArgumentVarArgsParameter, isFinalParameter;
                    // An entry that fails to parse skips all rewriting and is appended as trimmed
                    // text.
                    if (ParseParameter(ref parameter, out parameterName, out type, out arrayDimension, out typeArguments, out typeWithoutArrayOrTypeArguments, out isSingleArgumentVarArgsParameter, out isFinalParameter))
                    {
                        // Example: parsed text "int[] ... rows" becomes "params int[] ... rows",
                        // then "params int[] []  rows", then "params int[][]  rows", and
                        // collapsing spaces gives "params int[][] rows".
                        if (isSingleArgumentVarArgsParameter)
                        {
                            parameter = "params " + parameter;
                            parameter = parameter.Replace("...", "[] ");
                            parameter = parameter.Replace("] [", "][");
                            WordSearch.CollapseSpaces(ref parameter);
                        }
                        else
                        {
                            if (typeArguments.Length > 0)
                            {
                                // A non-array System.Type parameter loses its type arguments.
                                if (type == "System.Type" && arrayDimension.Length == 0)
                                {
                                    typeArguments = "";
                                }
                                else
                                {
                                    // Wildcard markers trigger renaming; the current method's full
                                    // declaration is consulted to find where this parameter's
                                    // entries sit in methodParameterTypes.
                                    if (typeArguments.Contains("JavaToCSharpGenericWildcard"))
                                    {
                                        string allParameters = CurrentMethod.Declaration;
                                        int parenthesisOfPerFileMethodIndex = allParameters.IndexOf('(');
                                        string[] declaredParameters = WordSearch.SplitOutsideBrackets(Brackets.GetInnerText(allParameters, parenthesisOfPerFileMethodIndex), ',', false);
                                        // Counts extends words before the declaration's opening
                                        // parenthesis, i.e. in its type parameter bounds, plus
                                        // those in earlier declared parameters. One bound before
                                        // '(' and one earlier parameter using extends give 2, so
                                        // the first wildcard in this parameter maps to index 2.
                                        int precedingExtendsCount = 0;
                                        int extendsIndex = -1;
                                        // Searching from extendsIndex + 1 steps past each match;
                                        // the loop stops at the first match inside or after the
                                        // parameter list.
                                        while ((extendsIndex = WordSearch.IndexOfWord(allParameters, Keywords.Extends, extendsIndex + 1, true)) > -1)
                                        {
                                            if (extendsIndex >= parenthesisOfPerFileMethodIndex)
                                            {
                                                break;
                                            }
                                            precedingExtendsCount++;
                                        }

                                        for (int p2 = 0; p2 < p; p2++)
                                        {
                                            if (WordSearch.IndexOfWord(declaredParameters[p2], Keywords.Extends, 0, true) > -1)
                                            {
                                                precedingExtendsCount++;
                                            }
                                        }

                                        // In a constructor, bounded wildcards lose their extends
                                        // part with a warning. Clearing the local
                                        // methodParameterTypes means this call no longer updates
                                        // that list.
                                        if (isConstructor && TextSearch.IndexOfText(typeArguments, "JavaToCSharpGenericWildcard extends ") > -1)
                                        {
                                            ConversionNotes.Add(Warnings.WildcardGenericsInConstructorParametersSimplified);
                                            methodParameterTypes = null;
                                            typeArguments = typeArguments.Replace("JavaToCSharpGenericWildcard extends ", "");
                                        }

                                        string fullGenericTypeList = "";
                                        int wildcardNumberInParameter = 0;
                                        int genericTypeParameterIndex = -1;
                                        // Each marker gets the next Tn name. With M standing for
                                        // the marker, "List<M> a, Map<M, M> b" in a method gives
                                        // "<T1>" for a and "<T2, T3>" for b, and
                                        // outerClassGenericArgumentsNeeded ends as "T1, T2, T3".
                                        while ((genericTypeParameterIndex = TextSearch.IndexOfText(typeArguments, "JavaToCSharpGenericWildcard", genericTypeParameterIndex + 1)) > -1)
                                        {
                                            wildcardNumberInParameter++;
                                            genericTypeParameterCount++;
                                            string newParameter = "T" + genericTypeParameterCount.ToString();
                                            // The new name is registered in the shared conversion
                                            // state even for constructors, whose names are not
                                            // added to outerClassGenericArgumentsNeeded.
                                            ConversionState.Instance.AddGenericTypeParameter(newParameter);
                                            if (isConstructor)
                                            {
                                                ConversionNotes.Add(Warnings.WildcardGenericsInConstructorParameters);
                                                methodParameterTypes = null;
                                            }
                                            else
                                            {
                                                if (outerClassGenericArgumentsNeeded.Length == 0)
                                                {
                                                    outerClassGenericArgumentsNeeded = newParameter;
                                                }
                                                else
                                                {
                                                    outerClassGenericArgumentsNeeded = outerClassGenericArgumentsNeeded + ", " + newParameter;
                                                }

                                                // The list entry is updated only when the parsed and
                                                // declared parameter counts agree, the declared
                                                // parameter uses extends, and the computed index is
                                                // in range.
                                                if (methodParameterTypes != null && methodParameterTypes.Count > 0 && parameters.Length == declaredParameters.Length && WordSearch.IndexOfWord(declaredParameters[p], Keywords.Extends, 0, true) > -1)
                                                {
                                                    int index = precedingExtendsCount + wildcardNumberInParameter - 1;
                                                    if (methodParameterTypes.Count > index)
                                                    {
                                                        methodParameterTypes[index] = methodParameterTypes[index].Replace("JavaToCSharpGenericWildcard", newParameter);
                                                    }
                                                }
                                            }
                                            if (fullGenericTypeList.Length > 0)
                                            {
                                                fullGenericTypeList += ", ";
                                            }
                                            fullGenericTypeList += newParameter;
                                        }

                                        // The whole type argument text is replaced by the
                                        // generated names, so nothing else between the angle
                                        // brackets is kept.
                                        if (fullGenericTypeList.Length > 0)
                                        {
                                            typeArguments = "<" + fullGenericTypeList + ">";
                                        }
                                    }
                                }
                            }

                            // The parameter is rebuilt as type, type arguments, array dimension
                            // and name, e.g. "Foo<T1>[] items".
                            parameter = type + typeArguments + arrayDimension;
                            parameter += " " + parameterName;
                        }

                        // A final parameter becomes an in parameter when that option is on;
                        // otherwise only a note is recorded.
                        if (isFinalParameter)
                        {
                            if (Options.Instance.UseInParameters)
                            {
                                parameter = "in " + parameter;
                            }
                            else
                            {
                                ConversionNotes.Add(Warnings.FinalParameter);
                            }
                        }

                        // Renaming looks up a match by name and type parts. typePass is passed
                        // only for a reinitialized conversion; otherwise 0 is used.
                        if (renameParameters)
                        {
                            ParameterMatch match = TypeDatabase.Instance.FindParameterMatch(parameterName, type, (reinitialized ? typePass : 0), false, typeArguments, arrayDimension, typeWithoutArrayOrTypeArguments);
                            if (match != null && match.ReplacementName.Length > 0)
                            {
                                // The last whole-word occurrence is replaced, so an equal word
                                // earlier in the type text is left untouched.
                                parameter = TextSearch.ReplaceRange(parameter, WordSearch.LastIndexOfWord(parameter, parameterName, parameter.Length, false), parameterName.Length, match.ReplacementName);
                            }
                        }
                    }
                    convertedMultipleParamters += parameter.Trim();
                }

                return convertedMultipleParamters;
            }
            return "";
        }

        /// <summary>
        /// Decides override, sealed and virtual for the text before a method's parameter list,
        /// taking the parameter count from the current method's declaration. hashCode and toString
        /// with no parameters, equals with one parameter mentioning Object, and any method matching
        /// a non-static, non-hidden base member all count as overrides.
        /// </summary>
        public static void ConvertMethodModifiers(ref string methodInfoBeforeParameterList, string methodName, bool isInterface)
        {
            string parameterList = Declarations.GetParameterList(CurrentMethod.Declaration);

            int parameterCount;
            if (parameterList.Length == 0)
            {
                parameterCount = 0;
            }
            else
            {
                parameterCount = WordSearch.SplitOutsideBrackets(parameterList, ',', false).Length;
            }

            bool isOverride = false;
            // Operator precedence groups each name with its own zero-parameter test, so this means
            // hashCode() or toString().
            if ((methodName == "hashCode") && parameterCount == 0 || (methodName == "toString") && parameterCount == 0)
            {
                isOverride = true;
            }
            else if ((methodName == "equals") && parameterCount == 1 && WordSearch.IndexOfKeyword(parameterList, "Object", 0, true) > -1)
            {
                isOverride = true;
            }
            else if (MatchesBaseTypeMember(CurrentMethod.Declaration, methodName))
            {
                isOverride = true;
            }

            // final outside interfaces: for an override in a final type, final becomes override,
            // or is just removed when override is already present. In other types it becomes
            // sealed override, or sealed next to an existing override. A non-override simply loses
            // final.
            if (!isInterface && WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Final, 0, true) > -1)
            {
                if (isOverride)
                {
                    if (ConversionState.Instance.IsFinalType)
                    {
                        if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Override, 0, true) == -1)
                        {
                            methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Final, Keywords.Override, false, true);
                        }
                        else
                        {
                            methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Final + " ", "", false, true);
                        }
                    }
                    else
                    {
                        if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Override, 0, true) == -1)
                        {
                            methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Final, Keywords.Sealed + " " + Keywords.Override, false, true);
                        }
                        else
                        {
                            methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Final, Keywords.Sealed, false, true);
                        }
                    }
                }
                else
                {
                    methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Final + " ", "", false, true);
                }
            }
            else if (isOverride)
            {
                if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Override, 0, true) == -1)
                {
                    InsertModifier(ref methodInfoBeforeParameterList, Keywords.Override);
                }
            }
            else if (!ConversionState.Instance.IsVirtualSuppressed && !isInterface && !ConversionState.Instance.IsFinalType && WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Private, 0, true) == -1 && WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Override, 0, true) == -1)
            {
                InsertModifier(ref methodInfoBeforeParameterList, Keywords.Virtual);
            }
        }

        /// <summary>
        /// Places the modifier right after the first access modifier found, checking public,
        /// private, protected internal, protected and internal in that order; text with none of
        /// them is returned unchanged. Checking protected internal before protected gives
        /// "protected internal override int f" rather than "protected override internal int f".
        /// </summary>
        private static void InsertModifier(ref string methodInfoBeforeParameterList, string modifier)
        {
            if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Public, 0, true) > -1)
            {
                methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Public, Keywords.Public + " " + modifier, false, true);
            }
            else if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Private, 0, true) > -1)
            {
                methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Private, Keywords.Private + " " + modifier, false, true);
            }
            else if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Protected + " " + Keywords.Internal, 0, true) > -1)
            {
                methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Protected + " " + Keywords.Internal, Keywords.Protected + " " + Keywords.Internal + " " + modifier, false, true);
            }
            else if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Protected, 0, true) > -1)
            {
                methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Protected, Keywords.Protected + " " + modifier, false, true);
            }
            else if (WordSearch.IndexOfWord(methodInfoBeforeParameterList, Keywords.Internal, 0, true) > -1)
            {
                methodInfoBeforeParameterList = WordSearch.ReplaceWord(methodInfoBeforeParameterList, Keywords.Internal, Keywords.Internal + " " + modifier, false, true);
            }
        }

        /// <summary>
        /// True when a base member from the shared state has this name and parameter count, is
        /// neither static nor hidden, and has parameter types matching the signature types computed
        /// from the declaration. False when the base member list is null or empty.
        /// </summary>
        private static bool MatchesBaseTypeMember(string allParameters, string methodName)
        {
            IReadOnlyList<BaseTypeMember> baseList = ConversionState.Instance.BaseTypeMembers;
            if (baseList != null && baseList.Count > 0)
            {
                int parameterCount;
                int genericTypeParameterCount;
                bool isInterface;
                List<SignatureType> nonGenericParameterTypesAndTypeParameters;
                TypeDatabase.Instance.GetSignatureTypes(allParameters, methodName, ConversionState.Instance.CurrentTypeName, out parameterCount, out genericTypeParameterCount, out isInterface, out nonGenericParameterTypesAndTypeParameters);

                foreach (BaseTypeMember baseType in baseList)
                {
                    if (!baseType.Member.IsStatic && !baseType.IsHidden)
                    {
                        if (baseType.Member.Name == methodName && baseType.Member.ParameterCount == parameterCount)
                        {
                            if (TypeDatabase.Instance.SignatureTypesMatch(nonGenericParameterTypesAndTypeParameters, baseType.ParameterTypes))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
/// <summary>
/// Converts one source file's text to C# through a single call to Convert; the result is read from
/// ConvertedCode, which stays "" when the input converts to nothing or cancellation stops the run.
/// </summary>
public sealed class FileConverter
{
    /// <summary>
    /// Source text, the comments-only flag passed to the preprocessor and to final conversion, and
    /// the file name passed to every stage.
    /// </summary>
    private readonly string _text;
    private readonly bool _commentsOnly;
    private readonly string _convertedFileName;

    public string ConvertedCode
    {
        get;
        private set;
    } = "";

    public FileConverter(string text, bool commentsOnly, string convertedFileName)
    {
        _text = text;
        _commentsOnly = commentsOnly;
        _convertedFileName = convertedFileName;
    }

    public void Convert()
    {
        int topLevelTypeCount;
        // The preprocessor runs first, and every later stage works on its output rather than on
        // _text.
        string convertedCode = Preprocessor.Convert(_text, out topLevelTypeCount, true, _commentsOnly, _convertedFileName, false);
        if (App.CancellationRequested)
        {
            return;
        }

        if (convertedCode.Length > 0)
        {
            // Code with no type declaration is wrapped by LooseCodeWrapper unless the option
            // disables it; the passes still receive the flag computed before wrapping.
            bool containsClassDeclaration = Declarations.ContainsTypeDeclaration(convertedCode);

            if (!containsClassDeclaration)
            {
                if (!Options.Instance.SkipLooseCodeWrapping)
                {
                    LooseCodeWrapper.Wrap(ref convertedCode);
                }
            }

            // The passes run in a fixed order over the same text: types and static members, base
            // classes, members, base interface members, statements, field initializers.
            // Cancellation is checked after each stage, and an early return leaves ConvertedCode
            // unset.
            Declarations.RunPass(convertedCode, ConversionPass.TypesAndStaticMembers, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }
            Declarations.RunPass(convertedCode, ConversionPass.BaseClasses, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }
            Declarations.RunPass(convertedCode, ConversionPass.Members, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }
            Declarations.RunPass(convertedCode, ConversionPass.BaseInterfaceMembers, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }

            Declarations.RunPass(convertedCode, ConversionPass.Statements, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }

            Declarations.RunPass(convertedCode, ConversionPass.FieldInitializers, containsClassDeclaration, _convertedFileName, "");
            if (App.CancellationRequested)
            {
                return;
            }

            // Statement conversion and final conversion each produce new text; leading line breaks
            // and trailing whitespace are trimmed before formatting.
            convertedCode = StatementConversion.Convert(convertedCode, false, false, containsClassDeclaration, _convertedFileName);
            if (App.CancellationRequested)
            {
                return;
            }

            convertedCode = FinalConversion.Convert(convertedCode, _convertedFileName, _commentsOnly).TrimStart('\n', '\r').TrimEnd();
            if (App.CancellationRequested)
            {
                return;
            }

            CodeFormatter.Format(ref convertedCode);

            // Assigned only after every stage has completed.
            ConvertedCode = convertedCode;
        }
    }
}
/// <summary>
/// Converts class and interface header lines, returning inheritance details through out parameters
/// and the supplied list.
/// </summary>
internal static class TypeDeclarationConversion
{
    /// <summary>
    /// In this code the Implements keyword is looked up before Extends. The Serializable interface
    /// is dropped and sets isSerializable; other implemented types go into the list, and the
    /// extends part becomes baseClass.
    /// </summary>
    public static void ConvertClassDeclaration(ref string classDeclaration, List<string> inheritsAndImplementsList, out string baseClass, out bool isSerializable, out bool isFinal, out bool isStatic)
    {
        // baseClass stays "" and isSerializable false when no matching clause is found.
        baseClass = "";
        isSerializable = false;
        isStatic = WordSearch.IndexOfWord(classDeclaration, Keywords.Static, 0, true) > -1;

        classDeclaration = WordSearch.ReplaceWord(classDeclaration, "strictfp ", "", false, true);

        // The static word is removed unless the header contains "static partial "; isStatic was
        // read before either change.
        if (isStatic)
        {
            if (WordSearch.IndexOfWord(classDeclaration, "static partial ", 0, true) == -1)
            {
                classDeclaration = WordSearch.ReplaceWord(classDeclaration, Keywords.Static + " ", "", false, true);
            }
        }

        // The implements clause is cut first because it follows extends in the header. "class A
        // extends B implements C, D" adds C and D to the list and leaves "class A extends B", so
        // the extends step then sees only "B".
        int implementsIndex = WordSearch.IndexOfWord(classDeclaration, Keywords.Implements, 0, true);
        if (implementsIndex > -1)
        {
            // An implements word inside angle brackets is ignored, and nothing is cut.
            if (Brackets.IsInside(classDeclaration, implementsIndex, BracketKind.Angle))
            {
                implementsIndex = -1;
            }
            else
            {
                string[] implementedTypes = WordSearch.SplitOutsideBrackets(classDeclaration.Substring(implementsIndex + Keywords.Implements.Length).Trim(), ',', false);

                for (int d = 0; d < implementedTypes.Length; d++)
                {
                    // Serializable, in plain or full form, is not added to the list; every other
                    // type is added trimmed, in order.
                    if (implementedTypes[d].Trim() == "Serializable" || implementedTypes[d].Trim() == "java.io.Serializable")
                    {
                        isSerializable = true;
                    }
                    else
                    {
                        inheritsAndImplementsList.Add(implementedTypes[d].Trim());
                    }
                }
                classDeclaration = classDeclaration.Substring(0, implementsIndex).TrimEnd();
            }
        }

        int extendsIndex = WordSearch.IndexOfWord(classDeclaration, Keywords.Extends, 0, true);
        if (extendsIndex > -1)
        {
            // An extends inside angle brackets, as in the type parameter bound "A<T extends B>",
            // is not treated as a base class.
            if (Brackets.IsInside(classDeclaration, extendsIndex, BracketKind.Angle))
            {
                extendsIndex = -1;
            }
            else
            {
                string extendedType = classDeclaration.Substring(extendsIndex + Keywords.Extends.Length).Trim();

                // The extended type text goes through the type list conversion with no options.
                baseClass = TypeParsing.ConvertTypeList(extendedType, -1, TypeListOptions.None);

                classDeclaration = classDeclaration.Substring(0, extendsIndex).TrimEnd();
            }
        }

        // isFinal is read before final is rewritten to sealed below, and access modifiers are
        // converted between the two steps.
        isFinal = WordSearch.IndexOfWord(classDeclaration, Keywords.Final, 0, true) > -1;
        ModifiersAndAnnotationsHelperMethods.convertAccessModifier(ref classDeclaration, true);
        classDeclaration = WordSearch.ReplaceWord(classDeclaration, Keywords.Final, Keywords.Sealed, false, true);
    }

    /// <summary>
    /// Strips final and static from an interface header, cuts it at extends, and returns the
    /// extends list as raw text without Serializable.
    /// </summary>
    public static void ConvertInterfaceDeclaration(ref string classDeclaration, out string baseInterfaces)
    {
        baseInterfaces = "";

        classDeclaration = WordSearch.ReplaceWord(classDeclaration, Keywords.Final + " ", "", false, true);
        classDeclaration = WordSearch.ReplaceWord(classDeclaration, Keywords.Static + " ", "", false, true);

        int extendsIndex = WordSearch.IndexOfWord(classDeclaration, Keywords.Extends, 0, true);
        if (extendsIndex > -1)
        {
            if (Brackets.IsInside(classDeclaration, extendsIndex, BracketKind.Angle))
            {
                extendsIndex = -1;
            }
            else
            {
                baseInterfaces = classDeclaration.Substring(extendsIndex + Keywords.Extends.Length).Trim();

                classDeclaration = classDeclaration.Substring(0, extendsIndex).TrimEnd();

                // This substring check is only a gate; the exact comparison below decides.
                // "Serializable, Comparable<T>" becomes "Comparable<T>", while a name that merely
                // contains Serializable passes the gate but is kept.
                if (TextSearch.IndexOfText(baseInterfaces, "Serializable") > -1)
                {
                    // remove Serializable
                    string[] interfaceList = WordSearch.SplitOutsideBrackets(baseInterfaces, ',', false);

                    string interfacesWithoutSerializable = "";

                    for (int p = 0; p < interfaceList.Length; p++)
                    {
                        string type = interfaceList[p].Trim();
                        if (type == "Serializable" || type == "java.io.Serializable")
                        {
                            continue;
                        }

                        if (interfacesWithoutSerializable.Length > 0)
                        {
                            interfacesWithoutSerializable += ", ";
                        }
                        interfacesWithoutSerializable += type;
                    }
                    baseInterfaces = interfacesWithoutSerializable;
                }
            }
        }
        // Access modifiers are converted after the extends clause has been removed from the
        // header.
        ModifiersAndAnnotationsHelperMethods.convertAccessModifier(ref classDeclaration, true);
    }
}
