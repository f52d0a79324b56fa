/*
 * Records the types, local types and members found in the source, then rewrites lines of code
 * against those records. Types are filed both by namespace scope and by simple name, and members
 * both by scope and by name, in dictionaries inherited from EntityRegistryBase that every method
 * here shares. The Add methods fill these lookups while declarations are read. The Replace methods
 * then walk a line and let each matching TypeNameInfo or MemberNameInfo rewrite its own
 * references, mostly choosing candidates by CurrentFileInfo.Instance.CurrentScope. Reset clears
 * the three lists declared here and calls ClearAll, and every caller goes through the single
 * Instance.
 */
using System.Collections.Generic;

namespace LorriVik.Java_to_CSharp
{
    /// <summary>
    /// Only the static Instance can be created, since the constructor is private, so all registry
    /// state is shared by every caller.
    /// </summary>
    internal sealed class EntityRegistry : EntityRegistryBase
    {
        /// <summary>
        /// Holds, per scope, the names of accessors that became properties whose names are also
        /// known type names. AddMethod fills it and ExpandPropertyNamesMatchingTypes reads it, so a
        /// name is only expanded if AddMethod already ran for that scope.
        /// </summary>
        private readonly Dictionary<string, List<string>> _PropertyNamesMatchingTypesByScope = new Dictionary<string, List<string>>();
        /// <summary>
        /// Filled by AddExcludedName and searched linearly by IsExcludedName; duplicates are kept.
        /// </summary>
        private readonly List<string> _ExcludedNames = new List<string>();
        /// <summary>
        /// AddNamespaceForUsingDirective keeps this list ordered from longest name to shortest.
        /// MoveNamespaceQualifiersToUsings relies on that order. With "a.b.c" ahead of "a.b", the
        /// qualifier in "a.b.c.X" is stripped to "X". The other order would strip "a.b." first and
        /// leave "c.X".
        /// </summary>
        private readonly List<string> _NamespacesForUsingDirectives = new List<string>();

        private EntityRegistry()
        {
        }

        /// <summary>
        /// Registers a type that has no declaration in the converted source, under scopeName in the
        /// by-namespace lookup and under typeName in the by-name lookup. An empty type name
        /// registers nothing. If a type is already filed under the scope, this name is also added
        /// to it as a nested type name.
        /// </summary>
        public void AddExternalType(string typeName, string parentName, string scopeName)
        {
            if (typeName.Length == 0)
                return;

            // The bool result is not checked; convertedName is whatever value the out parameter is
            // left with.
            NameConversion.TryGetConvertedTypeName(typeName, out string convertedName);

            TypeDetails scopeType = FindTypeByScope(scopeName, 0);
            if (scopeType != null)
                scopeType.AddNestedTypeName(typeName, false, AppOptionCodeFileType.UserCode, false);

            TypeNameInfo info = new TypeNameInfo(typeName, true, parentName, scopeName, false, false, scopeName, NameConflictType.None, convertedName, 0, true, true, "", "", scopeName, "");

            // Same add-or-create pattern as below: append to the existing list for the key, or
            // start a one-item list.
            if (_TypesByNamespace.TryGetValue(scopeName, out var typesInNamespace))
                typesInNamespace.Add(info);
            else
                _TypesByNamespace.Add(scopeName, new List<TypeNameInfo> { info });

            if (_TypesByName.TryGetValue(typeName, out var typesWithName))
                typesWithName.Add(info);
            else
                _TypesByName.Add(typeName, new List<TypeNameInfo> { info });
        }

        /// <summary>
        /// A new list is built on every read, walking all entries in _EntityData. When
        /// ConvertEnumsToClasses is off, the condition is true for every type and all of them are
        /// returned; when it is on, only those flagged IsValueType are returned.
        /// </summary>
        public IReadOnlyList<TypeDetails> ValueTypeCandidates
        {
            get
            {
                List<TypeDetails> types = new List<TypeDetails>();
                foreach (string typeName in _EntityData.Keys)
                {
                    foreach (TypeDetails info in _EntityData[typeName])
                    {
                        if (info.IsValueType || !Options.ConfigOptions.ConvertEnumsToClasses)
                            types.Add(info);
                    }
                }
                return types;
            }
        }

        /// <summary>
        /// Follows the base type and then each interface recursively, returning true as soon as an
        /// interface named "Serializable" or "java.io.Serializable" appears anywhere up the chain.
        /// For example, if A extends B and B implements Serializable, the call for A recurses into
        /// B and finds the interface there. An unknown type, or a cancel request, gives false.
        /// </summary>
        public bool IsSerializable(string typeName, int typeIndex)
        {
            TypeDetails type = FindType(typeName, typeIndex);
            if (type != null)
            {
                if (type.BaseType != null)
                {
                    if (App.CancelRequested)
                        return false;

                    // The FullName comparison skips a base type that is the type itself, so the
                    // recursion cannot call straight back into the same type.
                    if (type.BaseType.FullName != type.FullName && IsSerializable(type.BaseType.LookupName, type.BaseType.LookupIndex))
                        return true;
                }

                if (type.Interfaces != null)
                {
                    foreach (TypeReference implemented in type.Interfaces)
                    {
                        if (implemented.Name == "Serializable" || implemented.Name == "java.io.Serializable")
                            return true;

                        // The name test above still runs for every interface. Only the recursive
                        // descent is skipped when the interface carries the queried name.
                        if (implemented.Name != typeName)
                        {
                            if (App.CancelRequested)
                                return false;

                            if (implemented.FullName != type.FullName && IsSerializable(implemented.LookupName, implemented.LookupIndex))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks the name up with index 0. A name with no registered type counts as not a value
        /// type.
        /// </summary>
        public bool IsValueType(string typeName)
        {
            TypeDetails type = FindType(typeName, 0);
            return type != null && type.IsValueType;
        }

        /// <summary>
        /// Walks the current package name from its last dot leftward. Each segment that follows a
        /// dot is prefixed with "BelmeVex." wherever "segment." in the line starts a known
        /// qualified type. For package "a.b.c", the searches run from index 3 with segment "c",
        /// then from index 1 with segment "b", and then stop, so the first segment is never
        /// handled. A package with no dot changes nothing.
        /// </summary>
        public void QualifyPackageSegmentsWithGlobalScope(ref string line)
        {
            string packageName = CurrentFileInfo.Instance.PackageName;
            if (packageName.Length > 0)
            {
                int dotIndex = packageName.Length;
                while ((dotIndex = packageName.LastIndexOf('.', dotIndex - 1)) > 0)
                {
                    string segment = IdentifierUtility.GetIdentifierAt(packageName.Substring(dotIndex + 1), 0);
                    int position = -1;
                    while ((position = CodeSearch.IndexOfCode(line, segment + ".", position + 1, true)) > -1)
                    {
                        // The qualified identifier after "segment." is joined back onto the
                        // segment, and the occurrence is rewritten only if that full name is a
                        // known type.
                        string qualifiedName = IdentifierUtility.GetQualifiedIdentifierAt(line, position + (segment + ".").Length);
                        if (qualifiedName.Length > 0 && IsKnownType(segment + "." + qualifiedName))
                        {
                            line = TextUtility.ReplaceAt(line, position, segment.Length, "BelmeVex." + segment);
                            // Moving past the inserted prefix keeps the next search from finding
                            // the same occurrence and prefixing it twice.
                            position += ("BelmeVex." + segment).Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list holding the members of the current scope that are flagged
        /// RequiresImplementation. If the scope has no entry, the list is empty.
        /// </summary>
        public IReadOnlyList<MemberNameInfo> GetMembersRequiringImplementation()
        {
            List<MemberNameInfo> members = new List<MemberNameInfo>();
            if (_MembersByScope.ContainsKey(CurrentFileInfo.Instance.CurrentScope))
            {
                List<MemberNameInfo> scopeMembers = _MembersByScope[CurrentFileInfo.Instance.CurrentScope];
                if (scopeMembers != null)
                {
                    foreach (MemberNameInfo member in scopeMembers)
                    {
                        if (member.RequiresImplementation)
                            members.Add(member);
                    }
                }
            }
            return members;
        }

        /// <summary>
        /// For each base type name that resolves to a known type with recorded members, copies that
        /// type's members into the current scope unless a member with the same name and matching
        /// parameter lists is already there. Each copy is marked inherited and added to the current
        /// type, the by-scope lookup and the by-name lookup.
        /// </summary>
        public void AddInheritedMembers(List<string> baseTypeNames)
        {
            // When the scope already has a list, currentMembers is that same list, so copies added
            // below are seen by the duplicate check for later base types. When the scope had no
            // list on entry, it stays null and no duplicate check is made during this call.
            List<MemberNameInfo> currentMembers;
            if (_MembersByScope.ContainsKey(CurrentFileInfo.Instance.CurrentScope))
                currentMembers = _MembersByScope[CurrentFileInfo.Instance.CurrentScope];
            else
                currentMembers = null;

            foreach (string baseTypeName in baseTypeNames)
            {
                if (IsKnownType(baseTypeName, out TypeDetails baseType) && _MembersByScope.ContainsKey(baseType.ScopeName))
                {
                    foreach (MemberNameInfo inheritedMember in _MembersByScope[baseType.ScopeName])
                    {
                        bool alreadyDeclared = false;
                        if (currentMembers != null)
                        {
                            foreach (MemberNameInfo member in currentMembers)
                            {
                                // A match needs both the same signature name and parameter lists
                                // that ParameterListsMatch accepts. Name alone is not enough, so
                                // overloads are still inherited.
                                if (member.Signature.Name == inheritedMember.Signature.Name && ParameterListsMatch(member.Parameters, inheritedMember.Parameters))
                                {
                                    alreadyDeclared = true;
                                    break;
                                }
                            }
                        }

                        if (!alreadyDeclared)
                        {
                            // The inherited mark is set on the Copy result, not on inheritedMember
                            // itself.
                            MemberNameInfo copy = inheritedMember.Copy;
                            copy.MarkAsInherited();
                            TypeDetails currentType = CurrentType;
                            if (currentType != null)
                                currentType.AddMember(copy);

                            string scope = CurrentFileInfo.Instance.CurrentScope;
                            if (!_MembersByScope.ContainsKey(scope))
                                _MembersByScope.Add(scope, new List<MemberNameInfo>());
                            _MembersByScope[scope].Add(copy);

                            if (_MembersByName.TryGetValue(copy.Signature.Name, out var membersWithName))
                                membersWithName.Add(copy);
                            else
                                _MembersByName.Add(copy.Signature.Name, new List<MemberNameInfo> { copy });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a type declared inside a method body at the given line index. It returns null
        /// and changes nothing if a local type of that name already exists. Otherwise it returns
        /// the new entry.
        /// </summary>
        public TypeNameInfo AddLocalType(string typeName, string declaringScope, int lineIndex, bool isStatic, string typeParameters, string inheritanceList, string containerName)
        {
            if (LocalTypeExists(typeName))
                return null;

            string convertedName = NameConversion.GetLocalTypeName(typeName, isStatic);
            // When the conflict check asks to keep the original name, the converted name is
            // blanked, and NamingOptions then decides the final name from the original one.
            ConflictDetection.CheckLocalTypeName(typeName, convertedName, out NameConflictType conflict, out bool keepOriginalName);
            if (keepOriginalName)
                convertedName = "";

            string finalName = Options.NamingOptions.GetLocalTypeName(typeName, convertedName, conflict != NameConflictType.None);
            // Only the three conflict kinds handled in AddConflictNote produce a note; other kinds
            // add nothing.
            if (conflict != NameConflictType.None)
                AddConflictNote(typeName, conflict);

            TypeNameInfo info = new TypeNameInfo(typeName, false, "", "", false, false, declaringScope, conflict, finalName, lineIndex, isStatic, false, typeParameters, inheritanceList, containerName, "");
            if (LocalTypeExists(typeName))
                LocalTypeUtility.RemoveByName(typeName, _LocalTypes);

            _LocalTypes.Add(info);
            return info;
        }

        /// <summary>
        /// Registers a declared type and returns its entry. An alias skips name conversion and the
        /// conflict check entirely, so conflict stays None. Anonymous types are filed only by
        /// namespace, never by simple name, so by-name lookups never find them.
        /// </summary>
        public TypeNameInfo AddType(string typeName, bool isAnonymous, bool isInterface, string parentName, string declaringScope, bool isStatic, bool isFinal, string typeParameters, string inheritanceList, string containerName, bool isNested, string aliasName)
        {
            string scope = CurrentFileInfo.Instance.CurrentScope;
            NameConflictType conflict = NameConflictType.None;
            string convertedName;
            if (aliasName.Length > 0)
            {
                convertedName = "";
            }
            else
            {
                convertedName = NameConversion.GetTypeName(typeName, isStatic, isAnonymous);
                ConflictDetection.CheckTypeName(typeName, convertedName, isAnonymous, out conflict, out bool keepOriginalName);
                if (keepOriginalName)
                    convertedName = "";
            }

            string finalName = Options.NamingOptions.GetTypeName(typeName, convertedName, isAnonymous, conflict != NameConflictType.None);
            // The entry is built with the current scope before any nesting is applied. A nested
            // type therefore carries the outer scope, while being filed under the extended one
            // below.
            TypeNameInfo info = new TypeNameInfo(typeName, true, parentName, scope, isAnonymous, isInterface, declaringScope, conflict, finalName, 0, isStatic, isFinal, typeParameters, inheritanceList, containerName, aliasName);

            // A nested type is filed under the scope extended by its parent name. With scope "pkg"
            // and parent "Outer" the key is "pkg.Outer"; with an empty scope it is just "Outer".
            if (isNested)
            {
                if (scope.Length > 0)
                    scope = scope + "." + parentName;
                else
                    scope = parentName;
            }

            if (_TypesByNamespace.TryGetValue(scope, out var typesInNamespace))
                typesInNamespace.Add(info);
            else
                _TypesByNamespace.Add(scope, new List<TypeNameInfo> { info });

            if (!isAnonymous)
            {
                if (_TypesByName.TryGetValue(typeName, out var typesWithName))
                    typesWithName.Add(info);
                else
                    _TypesByName.Add(typeName, new List<TypeNameInfo> { info });
            }
            return info;
        }

        /// <summary>
        /// Parses one method, field or property declaration line and records it as a
        /// MemberNameInfo. The steps are: decide whether it is a constructor, read and possibly
        /// wrap the return type, parse the parameters, resolve accessor-to-property pairing, pick
        /// the converted name, then file the member by scope and, except for fields, by name.
        /// </summary>
        public void AddMethod(string line, string methodName, string typeName, bool isField, bool isStatic, bool isAbstract, bool isNested, bool isProperty, bool isInterfaceMember, bool isOverride, bool isGenerated)
        {
            // A line ending in ']' is not recorded at all.
            if (TextUtility.EndsWith(line, ']'))
                return;

            // Any "void" found in the code of the line marks it void. Properties are never treated
            // as void.
            bool isVoid = !isProperty && CodeSearch.IndexOfCode(line, Keywords.Void, 0, true) > -1;
            bool isConstructor = false;
            if (!isVoid && !isProperty)
            {
                // With a type name given, a constructor is a method named like the type. Without
                // one, the line must start with its own access modifier, or with "protected",
                // followed by the name and "(".
                if (typeName.Length > 0)
                {
                    isConstructor = methodName == typeName;
                }
                else
                {
                    string accessModifier = MethodParsing.GetAccessModifier(line);
                    if (CodeSearch.StartsWithCode(line, 0, accessModifier + " " + methodName + "(", true, true) || CodeSearch.StartsWithCode(line, 0, Keywords.Protected + " " + methodName + "(", true, true))
                        isConstructor = true;
                }
            }

            bool hasReturnType = !isConstructor && !isVoid;
            string returnTypeName, convertedReturnTypeName, genericArguments, arraySuffix;
            if (hasReturnType)
            {
                TypeParsing.SplitType(MethodParsing.GetReturnType(line, out string remainder), out returnTypeName, out genericArguments, out arraySuffix);
                convertedReturnTypeName = TypeMapping.GetConvertedTypeName(returnTypeName);
                // With ConvertWrapperTypesToNullable on, a non-generic value type, or an enum
                // while enums are not converted to classes, becomes System.Nullable. For example,
                // an enum return type Color gives genericArguments "<Color>" and both type names
                // "System.Nullable".
                if (Options.ConfigOptions.ConvertWrapperTypesToNullable && genericArguments.Length == 0 && (IsValueType(returnTypeName) || !Options.ConfigOptions.ConvertEnumsToClasses && IsEnumType(returnTypeName)))
                {
                    genericArguments = "<" + returnTypeName + ">";
                    returnTypeName = "System.Nullable";
                    convertedReturnTypeName = "System.Nullable";
                }
            }
            else
            {
                returnTypeName = "";
                convertedReturnTypeName = "";
                genericArguments = "";
                arraySuffix = "";
            }

            string scope = CurrentFileInfo.Instance.CurrentScope;
            // Nested members are filed under the scope extended by the type name, the same way
            // AddType extends by the parent name.
            if (isNested)
            {
                if (scope.Length > 0)
                    scope = scope + "." + typeName;
                else
                    scope = typeName;
            }

            int parameterCount = 0;
            int paramsIndex = 0;
            bool hasParamsArray = false;
            List<ParameterInfo> parameters = null;
            // An empty line leaves parameters null and both counts at 0.
            if (line.Length > 0)
                ParseParameters(line, methodName, typeName, out parameterCount, out paramsIndex, out hasParamsArray, out parameters);

            string propertyName = "";
            if (isProperty)
            {
                propertyName = methodName;
            }
            else
            {
                // When the method is a getter or setter, any existing property in this scope with
                // the same property name is checked for type agreement. For a setter, the stored
                // member's return type is compared with this setter's first parameter type. For a
                // getter, this getter's converted return type is compared with the stored member's
                // first parameter type.
                if (AccessorUtility.IsAccessor(line, methodName, out AccessorKind accessorKind))
                {
                    propertyName = AccessorUtility.GetPropertyName(methodName, accessorKind);
                    bool convertToProperty = true;
                    if (_MembersByScope.ContainsKey(scope))
                    {
                        foreach (MemberNameInfo member in _MembersByScope[scope])
                        {
                            if (member.IsProperty && member.PropertyName == propertyName)
                            {
                                if (accessorKind == AccessorKind.Set)
                                {
                                    if (member.ReturnType != null)
                                    {
                                        // Agreement is an exact match, or
                                        // QualifiedNames.IsCompatible accepting the shorter name
                                        // against the longer one, checked in both length
                                        // directions. Any other case cancels conversion on both
                                        // the stored member and this accessor.
                                        if (member.ReturnType.TypeName == parameters[0].TypeName || member.ReturnType.TypeName.Length < parameters[0].TypeName.Length && QualifiedNames.IsCompatible(member.ReturnType.TypeName, parameters[0].TypeName))
                                            break;

                                        if (member.ReturnType.TypeName.Length > parameters[0].TypeName.Length && QualifiedNames.IsCompatible(parameters[0].TypeName, member.ReturnType.TypeName))
                                            break;

                                        convertToProperty = false;
                                        member.CancelPropertyConversion();
                                        break;
                                    }
                                    // A stored property with no return type always cancels the
                                    // pairing for a setter.
                                    convertToProperty = false;
                                    member.CancelPropertyConversion();
                                    break;
                                }

                                // For a getter, a stored member with no parameters breaks nothing,
                                // and the loop goes on to the next member with the same property
                                // name.
                                if (member.Parameters != null)
                                {
                                    if (member.Parameters[0].TypeName == convertedReturnTypeName || convertedReturnTypeName.Length < member.Parameters[0].TypeName.Length && QualifiedNames.IsCompatible(convertedReturnTypeName, member.Parameters[0].TypeName))
                                        break;

                                    if (convertedReturnTypeName.Length > member.Parameters[0].TypeName.Length && QualifiedNames.IsCompatible(member.Parameters[0].TypeName, convertedReturnTypeName))
                                        break;

                                    convertToProperty = false;
                                    member.CancelPropertyConversion();
                                    break;
                                }
                            }
                        }
                    }

                    if (convertToProperty)
                    {
                        // A property whose name is also a known type is remembered so that
                        // ExpandPropertyNamesMatchingTypes can qualify it later.
                        if (propertyName.Length > 0 && IsKnownType(propertyName))
                        {
                            if (!_PropertyNamesMatchingTypesByScope.ContainsKey(scope))
                                _PropertyNamesMatchingTypesByScope.Add(scope, new List<string>());
                            _PropertyNamesMatchingTypesByScope[scope].Add(propertyName);
                        }
                    }
                    else
                    {
                        propertyName = "";
                    }
                }
            }

            // Non-public means the word "public" does not appear anywhere in the line's code.
            // Fields and interface members never count as non-public or as public static.
            bool isNonPublic = !isField && !isInterfaceMember && CodeSearch.IndexOfCode(line, Keywords.Public, 0, true) == -1;
            bool isPublicStatic = !isField && !isInterfaceMember && !isNonPublic && CodeSearch.IndexOfCode(line, Keywords.Static, 0, true) > -1;
            bool implementsInterfaceMember = !isField && !isConstructor && !isNonPublic && ConflictDetection.ImplementsInterfaceMember(methodName, parameters, isInterfaceMember);
            NameConflictType conflict = NameConflictType.None;
            string convertedName;
            // Constructors, properties, reserved names, and accessors that become properties while
            // ConvertAccessorsToProperties is on get no converted name and skip the conflict
            // check. The reserved-name test applies whatever the option is.
            if (isConstructor || isProperty || (Options.ConfigOptions.ConvertAccessorsToProperties && propertyName.Length > 0 || ReservedNames.IsReserved(methodName)))
            {
                convertedName = "";
            }
            else
            {
                convertedName = NameConversion.GetMethodName(methodName, isField);
                ConflictDetection.CheckMethodName(methodName, convertedName, isField, implementsInterfaceMember, isNonPublic, isPublicStatic, isOverride, parameters, out conflict, out bool keepOriginalName);
                if (keepOriginalName)
                    convertedName = "";
            }

            string finalName = Options.NamingOptions.GetMethodName(methodName, convertedName, isField, conflict != NameConflictType.None);
            // The member records the unextended current scope, even when it is filed under the
            // nested scope computed above.
            MemberNameInfo method = new MemberNameInfo(methodName, propertyName, typeName, CurrentFileInfo.Instance.CurrentScope, isField, isStatic, convertedReturnTypeName, genericArguments, arraySuffix, hasReturnType, isConstructor, isAbstract, parameterCount, paramsIndex, parameters, hasParamsArray, returnTypeName, conflict, finalName, implementsInterfaceMember, isNonPublic, isPublicStatic, isProperty, isGenerated);

            TypeDetails currentType = CurrentType;
            if (currentType != null)
                currentType.AddMember(method);

            // Registration happens before the method is added to its scope list, so the lists
            // passed in do not yet hold this method.
            OverloadTracker.Register(method, _MembersByScope);

            if (!_MembersByScope.ContainsKey(scope))
                _MembersByScope.Add(scope, new List<MemberNameInfo>());
            _MembersByScope[scope].Add(method);

            // Fields stay out of the by-name lookup, so qualified member rewriting and base
            // constructor matching never see them.
            if (!isField)
            {
                if (_MembersByName.TryGetValue(methodName, out var membersWithName))
                    membersWithName.Add(method);
                else
                    _MembersByName.Add(methodName, new List<MemberNameInfo> { method });
            }
        }

        /// <summary>
        /// Splits the parenthesized list after the first "(" into ParameterInfo entries.
        /// paramsIndex equals the parameter count unless a params array is found, in which case it
        /// is that parameter's position. With no "(" or an empty list, parameters stays null and
        /// both counts stay 0.
        /// </summary>
        public void ParseParameters(string line, string methodName, string typeName, out int parameterCount, out int paramsIndex, out bool hasParamsArray, out List<ParameterInfo> parameters)
        {
            parameterCount = 0;
            paramsIndex = 0;
            hasParamsArray = false;
            parameters = null;

            int openParenIndex = line.IndexOf('(');
            if (openParenIndex > -1)
            {
                string parameterList = BracketUtility.GetParenthesesContents(line, openParenIndex);
                // A constructor of an inner class gets an outer-instance parameter placed in
                // front. For "Inner(int x)" the list becomes the modifiers, the outer class name
                // and the generated parameter, then ", int x", which gives a count of 2.
                if (methodName == typeName)
                {
                    string plainTypeName = QualifiedNames.RemoveGenericArguments(typeName, 0);
                    TypeDetails type = FindType(plainTypeName);
                    if (type != null && type.IsInnerClass)
                    {
                        string outerClassName = CurrentFileInfo.Instance.OuterClassName;
                        parameterList = CurrentFileInfo.Instance.ParameterModifiers + outerClassName + " " + GeneratedNames.OuterInstanceParameter + (parameterList.Length > 0 ? ", " + parameterList : "");
                    }
                }

                if (parameterList.Length > 0)
                {
                    // Splitting outside brackets keeps generic argument commas together. "Map<K,
                    // V> m, int n" yields two declarations, not three.
                    string[] declarations = CodeSearch.SplitOutsideBrackets(parameterList, ',', false);
                    parameterCount = declarations.Length;
                    paramsIndex = parameterCount;
                    parameters = new List<ParameterInfo>();
                    for (int i = 0; i < declarations.Length; i++)
                    {
                        string declaration = declarations[i].Trim();
                        ParameterParsing.Parse(ref declaration, out string parameterType, out string parameterName, out string parameterGenericArguments, out string parameterArraySuffix, out string modifiers, out bool isParamsArray, out bool isFinal);
                        if (isParamsArray)
                        {
                            hasParamsArray = true;
                            paramsIndex = i;
                        }
                        parameters.Add(new ParameterInfo(parameterType, parameterName, parameterGenericArguments, parameterArraySuffix, isParamsArray));
                    }
                }
            }
        }

        /// <summary>
        /// Drops every local type still marked with line index -1. Stepping i back after a removal
        /// keeps the element that slid into slot i from being skipped.
        /// </summary>
        public void RemoveUnplacedLocalTypes()
        {
            for (int i = 0; i < _LocalTypes.Count; i++)
            {
                if (_LocalTypes[i].LineIndex == -1)
                {
                    _LocalTypes.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Shifts the recorded line index of every local type by offset, so the indexes stay valid
        /// after lines are inserted or removed above them.
        /// </summary>
        public void ShiftLineIndexes(int offset)
        {
            LineIndexUtility.ShiftLineIndexes(offset, _LocalTypes);
        }

        public void ClearLocalTypes()
        {
            _LocalTypes.Clear();
        }

        /// <summary>
        /// Empties the three lists declared in this class and then calls ClearAll for the inherited
        /// lookups.
        /// </summary>
        public void Reset()
        {
            _PropertyNamesMatchingTypesByScope.Clear();
            _ExcludedNames.Clear();
            _NamespacesForUsingDirectives.Clear();
            ClearAll();
        }

        /// <summary>
        /// Strips qualifiers of each registered namespace from the line and adds a matching using
        /// directive to the set, which removes duplicates. A mapped namespace is used in the
        /// directive when one exists. Namespace declarations, and lines that are already using
        /// directives ending in ';', are left alone.
        /// </summary>
        public void MoveNamespaceQualifiersToUsings(ref string line, HashSet<string> usingDirectives)
        {
            if (Options.ConfigOptions.MoveQualifiersToUsingDirectives && !CodeSearch.StartsWithCode(line, 0, "namespace ", true, true))
            {
                if (!TextUtility.EndsWith(line, ';') || !CodeSearch.StartsWithCode(line, 0, "using ", true, true))
                {
                    foreach (string namespaceName in _NamespacesForUsingDirectives)
                    {
                        if (CodeSearch.IndexOfCode(line, namespaceName + ".", 0, true) > -1)
                        {
                            if (NameConversion.TryGetMappedNamespace(namespaceName, out string mappedNamespace))
                                usingDirectives.Add("using " + mappedNamespace + ";");
                            else
                                usingDirectives.Add("using " + namespaceName + ";");

                            // All occurrences are removed, not only the one that was found.
                            line = CodeSearch.ReplaceCode(line, namespaceName + ".", "", true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the name before the first entry that is shorter, so the list stays ordered
        /// longest first, and ignores a name already present. Names of equal length keep their
        /// arrival order. For example, adding "pq.r" to ["a.b.c", "x.y"] inserts it at index 1.
        /// </summary>
        public void AddNamespaceForUsingDirective(string namespaceName)
        {
            if (!_NamespacesForUsingDirectives.Contains(namespaceName))
            {
                if (_NamespacesForUsingDirectives.Count == 0)
                {
                    _NamespacesForUsingDirectives.Add(namespaceName);
                    return;
                }

                for (int i = 0; i < _NamespacesForUsingDirectives.Count; i++)
                {
                    if (namespaceName.Length > _NamespacesForUsingDirectives[i].Length)
                    {
                        _NamespacesForUsingDirectives.Insert(i, namespaceName);
                        return;
                    }
                    if (i == _NamespacesForUsingDirectives.Count - 1)
                    {
                        _NamespacesForUsingDirectives.Add(namespaceName);
                        return;
                    }
                }
            }
        }

        public void AddExcludedName(string name)
        {
            _ExcludedNames.Add(name);
        }

        public bool IsExcludedName(string name)
        {
            return _ExcludedNames.Contains(name);
        }

        /// <summary>
        /// Lets every type filed under the current scope rewrite its own references in the code.
        /// Nothing happens if no types are registered or the scope has no entry.
        /// </summary>
        public void ReplaceTypeReferences(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_TypesByNamespace.Count == 0)
                return;

            if (_TypesByNamespace.TryGetValue(CurrentFileInfo.Instance.CurrentScope, out var types))
            {
                foreach (TypeNameInfo type in types)
                    type.ReplaceTypeReferences(ref code, enclosingTypeName, isStaticContext);
            }
        }

        /// <summary>
        /// Only the ConversionHelper type takes part. Its qualifier is inserted at position before
        /// the type rewrites the code. If that qualifier is still at position afterwards, it is
        /// removed again and the method returns. Otherwise the loop ends and the rewritten code is
        /// kept.
        /// </summary>
        public void ReplaceTypeReferencesAt(ref string code, int position, string enclosingTypeName, bool isStaticContext)
        {
            if (_TypesByNamespace.Count == 0)
                return;

            if (_TypesByNamespace.TryGetValue(CurrentFileInfo.Instance.CurrentScope, out var types))
            {
                foreach (TypeNameInfo type in types)
                {
                    if (type.Name == SpecialNames.ConversionHelper)
                    {
                        code = code.Insert(position, SpecialNames.ConversionHelper + ".");
                        type.ReplaceTypeReferences(ref code, enclosingTypeName, isStaticContext);
                        if (position >= code.Length || !CodeSearch.StartsWithCode(code, position, SpecialNames.ConversionHelper + ".", false, true))
                            break;

                        code = code.Remove(position, (SpecialNames.ConversionHelper + ".").Length);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the file namespace contains a dot. Each entry of
        /// FileNamespaceAndUpFolders is tried in order, with depth counting from 1 for the first,
        /// and the depth is passed on to each type's rewrite.
        /// </summary>
        public void ReplaceTypeReferencesFromParentNamespaces(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_TypesByNamespace.Count == 0)
                return;

            if (CurrentFileInfo.Instance.FileNamespace.IndexOf('.') > -1)
            {
                int depth = 0;
                foreach (string namespaceString in CurrentFileInfo.Instance.FileNamespaceAndUpFolders)
                {
                    depth++;
                    if (_TypesByNamespace.TryGetValue(namespaceString, out var types))
                    {
                        foreach (TypeNameInfo type in types)
                            type.ReplaceTypeReferencesFromParentNamespaces(ref code, enclosingTypeName, namespaceString, depth, isStaticContext);
                    }
                }
            }
        }

        /// <summary>
        /// Every local type is given the code to rewrite, whatever its scope.
        /// </summary>
        public void ReplaceLocalTypeReferences(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            foreach (TypeNameInfo type in _LocalTypes)
                type.ReplaceLocalTypeReferences(ref code, enclosingTypeName, isStaticContext);
        }

        /// <summary>
        /// Visits each dot in the code and looks up the identifier after it by simple name; types
        /// of the current scope are skipped. When a type reports a rewrite, it has moved
        /// identifierStart by ref, and the scan resumes from there so the rewritten text is not
        /// visited again.
        /// </summary>
        public void ReplaceQualifiedTypeReferences(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_TypesByName.Count == 0)
                return;

            int dotIndex = -1;
            while ((dotIndex = CodeSearch.IndexOfCharInCode(code, '.', dotIndex + 1)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int identifierStart = dotIndex + 1;
                string identifier = IdentifierUtility.GetIdentifierAt(code, identifierStart);
                if (identifier.Length != 0 && _TypesByName.TryGetValue(identifier, out var types))
                {
                    foreach (TypeNameInfo type in types)
                    {
                        if (type.Namespace != CurrentFileInfo.Instance.CurrentScope && type.ReplaceQualifiedReference(ref code, enclosingTypeName, ref identifierStart, isStaticContext))
                        {
                            dotIndex = identifierStart;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constructors are excluded here; ReplaceConstructorCalls handles them.
        /// </summary>
        public void ReplaceMemberReferences(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_MembersByScope.Count == 0)
                return;

            if (_MembersByScope.TryGetValue(CurrentFileInfo.Instance.CurrentScope, out var members))
            {
                foreach (MemberNameInfo member in members)
                {
                    if (!member.Signature.IsConstructor)
                        member.ReplaceMemberReferences(ref code, enclosingTypeName, isStaticContext);
                }
            }
        }

        /// <summary>
        /// Same walk as ReplaceTypeReferencesFromParentNamespaces, applied to members filed under
        /// each namespace.
        /// </summary>
        public void ReplaceMemberReferencesFromParentNamespaces(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_MembersByScope.Count == 0)
                return;

            if (CurrentFileInfo.Instance.FileNamespace.IndexOf('.') > -1)
            {
                int depth = 0;
                foreach (string namespaceString in CurrentFileInfo.Instance.FileNamespaceAndUpFolders)
                {
                    depth++;
                    if (_MembersByScope.TryGetValue(namespaceString, out var members))
                    {
                        foreach (MemberNameInfo member in members)
                            member.ReplaceMemberReferencesFromParentNamespaces(ref code, enclosingTypeName, namespaceString, depth, isStaticContext);
                    }
                }
            }
        }

        /// <summary>
        /// Runs three passes. First, the first "this(" call is matched against constructors of the
        /// current scope. Next, the first "super(" call is matched against members named after the
        /// base class. Last, every "new" expression is matched against constructors from all
        /// scopes. Each pass stops at the first member that reports a rewrite.
        /// </summary>
        public void ReplaceConstructorCalls(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_MembersByScope.Count > 0)
            {
                int thisCallIndex = CodeSearch.IndexOfCode(code, Keywords.This + "(", 0, true);
                if (thisCallIndex > -1 && _MembersByScope.TryGetValue(CurrentFileInfo.Instance.CurrentScope, out var members))
                {
                    foreach (MemberNameInfo member in members)
                    {
                        if (member.Signature.IsConstructor && member.ReplaceThisConstructorCall(ref code, thisCallIndex, enclosingTypeName, isStaticContext))
                            break;
                    }
                }
            }

            if (_MembersByName.Count > 0)
            {
                string baseClassName = CurrentFileInfo.Instance.BaseClassName;
                if (baseClassName.Length > 0)
                {
                    int superCallIndex = CodeSearch.IndexOfCode(code, Keywords.Super + "(", 0, true);
                    // Base constructors are found through the by-name lookup because a
                    // constructor's signature name is the class name.
                    if (superCallIndex > -1 && _MembersByName.TryGetValue(baseClassName, out var baseConstructors))
                    {
                        foreach (MemberNameInfo member in baseConstructors)
                        {
                            if (member.Signature.IsConstructor && member.ReplaceBaseConstructorCall(ref code, enclosingTypeName, CurrentFileInfo.Instance.BaseClassNamespace, isStaticContext, superCallIndex))
                                break;
                        }
                    }
                }
            }

            int newIndex = -1;
            while ((newIndex = CodeSearch.IndexOfCode(code, Keywords.New, newIndex + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int typeStart = newIndex + Keywords.New.Length;
                string createdType = IdentifierUtility.GetQualifiedIdentifierAt(code, typeStart);
                if (createdType.Length > 0)
                {
                    string createdTypeName = null;
                    // A private constructor only matches inside its own scope. The base type name
                    // is computed once per new expression, and scope compatibility once per scope,
                    // on first need.
                    foreach (string memberScope in _MembersByScope.Keys)
                    {
                        bool? scopeMatches = null;
                        bool replaced = false;
                        foreach (MemberNameInfo member in _MembersByScope[memberScope])
                        {
                            if (member.Signature.IsConstructor)
                            {
                                if (!member.IsPrivate || memberScope == CurrentFileInfo.Instance.CurrentScope)
                                {
                                    if (createdTypeName == null)
                                        createdTypeName = TypeParsing.GetBaseTypeName(createdType);

                                    if (createdTypeName == member.Signature.Name)
                                    {
                                        if (!scopeMatches.HasValue)
                                            scopeMatches = QualifiedNames.IsCompatible(createdType, memberScope);

                                        if (scopeMatches.Value && member.ReplaceObjectCreation(ref code, enclosingTypeName, createdTypeName, typeStart, isStaticContext))
                                        {
                                            replaced = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (replaced)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Works like ReplaceQualifiedTypeReferences, but over members by name; members of the
        /// current scope are skipped.
        /// </summary>
        public void ReplaceQualifiedMemberReferences(ref string code, string enclosingTypeName, bool isStaticContext)
        {
            if (_MembersByName.Count == 0)
                return;

            int dotIndex = -1;
            while ((dotIndex = CodeSearch.IndexOfCharInCode(code, '.', dotIndex + 1)) > -1)
            {
                if (App.CancelRequested)
                    return;

                int identifierStart = dotIndex + 1;
                string identifier = IdentifierUtility.GetIdentifierAt(code, identifierStart);
                if (identifier.Length != 0 && _MembersByName.TryGetValue(identifier, out var members))
                {
                    foreach (MemberNameInfo member in members)
                    {
                        if (member.Namespace != CurrentFileInfo.Instance.CurrentScope && member.ReplaceQualifiedReference(ref code, enclosingTypeName, ref identifierStart, isStaticContext))
                        {
                            dotIndex = identifierStart;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the base lookup for the current scope.
        /// </summary>
        public IReadOnlyList<string> GetNamesInNamespace()
        {
            return _GetNamesInNamespace(CurrentFileInfo.Instance.CurrentScope);
        }

        public IReadOnlyList<string> GetOutsideFilesNamesInNamespace()
        {
            return _GetOutsideFilesNamesInNamespace(CurrentFileInfo.Instance.CurrentScope);
        }

        /// <summary>
        /// Adds one conversion note for each of the three named conflict kinds; any other kind,
        /// None included, adds nothing.
        /// </summary>
        public void AddConflictNote(string name, NameConflictType conflict)
        {
            switch (conflict)
            {
                case NameConflictType.MemberSameNameAsEnclosingType:
                    ConversionNotes.Add(ConversionNote.MembersCannotBeNamedSameAsEnclosingType);
                    return;
                case NameConflictType.FieldSameNameAsClassMethod:
                    ConversionNotes.Add(ConversionNote.FieldNameConflictsWithMethodName);
                    return;
                case NameConflictType.MethodSameNameAsChangedMethodName:
                    ConversionNotes.Add(ConversionNote.MethodNameConflictsWithOtherMethodName);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Qualifies a recorded property name that shares its name with a type. The name is
        /// replaced by the type's longer scope name, but only where the identifier after "name." is
        /// a member of that type. For example, with scope "app.Config", "Config.load()" becomes
        /// "app.Config.load()" when the type has a member named load. Lines with no dot are
        /// skipped.
        /// </summary>
        public void ExpandPropertyNamesMatchingTypes(ref string line)
        {
            if (line.IndexOf('.') == -1)
                return;

            string scope = CurrentFileInfo.Instance.CurrentScope;
            if (_PropertyNamesMatchingTypesByScope.ContainsKey(scope))
            {
                foreach (string propertyName in _PropertyNamesMatchingTypesByScope[scope])
                {
                    TypeDetails type = null;
                    int position = -1;
                    while ((position = CodeSearch.IndexOfCode(line, propertyName + ".", position + 1, true)) > -1)
                    {
                        // The resolved type is cached across occurrences of the same property
                        // name, so IsKnownType runs at most once per name that resolves.
                        if (type != null || IsKnownType(propertyName, out type))
                        {
                            if (type.ScopeName.Length > propertyName.Length)
                            {
                                string memberName = IdentifierUtility.GetIdentifierAt(line, position + (propertyName + ".").Length);
                                if (memberName.Length > 0 && type.HasMember(memberName))
                                {
                                    line = TextUtility.ReplaceAt(line, position, propertyName.Length, type.ScopeName);
                                    // The search goes on after the inserted scope name, which ends
                                    // with the property name itself.
                                    position += type.ScopeName.Length - 1;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Discards the extra details and returns only whether the name is a registered enum.
        /// </summary>
        public bool IsEnumType(string typeName)
        {
            return IsEnumType(typeName, out bool hasCustomValues, out bool hasMembers);
        }

        /// <summary>
        /// A type counts as an enum only when it is flagged IsEnum and also has EnumDetails. In
        /// every other case, both out values are false.
        /// </summary>
        public bool IsEnumType(string typeName, out bool hasCustomValues, out bool hasMembers)
        {
            TypeDetails type = FindType(typeName, 0);
            if (type != null && type.IsEnum && type.EnumDetails != null)
            {
                hasCustomValues = type.EnumDetails.HasCustomValues;
                hasMembers = type.EnumDetails.HasMembers;
                return true;
            }

            hasCustomValues = false;
            hasMembers = false;
            return false;
        }

        /// <summary>
        /// Created once when the class is initialized and shared for the whole run; Reset clears it
        /// between uses.
        /// </summary>
        public static EntityRegistry Instance { get; } = new EntityRegistry();
    }
}
