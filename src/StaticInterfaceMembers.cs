/// <summary>
/// Rewrites line-based source text so that interfaces lose their static fields and static member
/// declarations. Fields move into a companion "&lt;interface&gt;_fields" class, and other members
/// are flattened to "&lt;interface&gt;_&lt;member&gt;" and emitted after the interface's closing
/// brace. Convert tracks brace depth for methods, interfaces, enums and classes, marks removed
/// lines "ignore", and rebuilds the text only when something changed. Each moved name is recorded
/// in two static lists that persist across Convert calls until Reset. ReplaceMemberReferences and
/// ReplaceFieldReferences then use those lists to rewrite references in other code, so they only
/// find names that Convert has already recorded.
/// </summary>
internal static class StaticInterfaceMembers
{
	/// <summary>
	/// Empties both shared lists; without this, names recorded during an earlier run would still be
	/// rewritten by the two Replace methods.
	/// </summary>
	public static void Reset()
	{
		staticMembers.Clear();
		staticFields.Clear();
	}

	private static string FieldsClassName(string interfaceName)
	{
		// Example: interface "Shape" gives "Shape_fields", used both for the generated class
		// header and for every qualified field name.
		return interfaceName + "_fields";
	}

	/// <summary>
	/// Passes the same code to each recorded member in recording order; each edits it in place, so
	/// later members see the edits of earlier ones.
	/// </summary>
	public static void ReplaceMemberReferences(ref string code, System.Collections.Generic.Dictionary<string, string> firstDictionary, System.Collections.Generic.Dictionary<string, string> secondDictionary, ImportKind importKind, bool isFirstReference, string fileInScopeName)
	{
		foreach (StaticInterfaceMember e in staticMembers)
			e.ReplaceReferences(ref code, firstDictionary, secondDictionary, importKind, isFirstReference, fileInScopeName);
	}

	/// <summary>
	/// Appended as a line comment after the generated fields class header so that class can be
	/// recognised later.
	/// </summary>
	public static string FieldsClassMarker => "StaticInterfaceFieldsClass";

	/// <summary>
	/// Same pattern as for members; isAsteriskImport lets fields also replace bare names that are
	/// followed by '='.
	/// </summary>
	public static void ReplaceFieldReferences(ref string code, bool isFirstReference, string fileInScopeName, bool isAsteriskImport)
	{
		foreach (StaticInterfaceField e in staticFields)
			e.ReplaceReferences(ref code, isFirstReference, fileInScopeName, isAsteriskImport);
	}

	public static void Convert(ref string code)
	{
		CurrentFileInfo.Instance._g2208(true, "");

		System.Collections.Generic.List<string> li = new System.Collections.Generic.List<string>(CodeText.SplitLines(code));
		NestingCounterStack state = new NestingCounterStack();

		bool inMethod = false;
		int methodBraceDepth = 0;

		bool inInterface = false;
		string interfaceName = "";
		string interfaceAccessModifier = "";
		int curlyBraceDepth = 0;
		System.Collections.Generic.List<string> staticInitializerStatements = null;
		System.Collections.Generic.List<string> staticFieldDeclarations = null;
		bool inEnum = false;
		bool staticStatementsWereConverted = false;
		bool lambdaInvocationWasConverted = false;

		// The index starts at -1 and is incremented at the top, so every continue still advances;
		// lines inserted after n are visited on later passes, by then outside the interface.
		for (int n = -1; n < li.Count - 1;)
		{
			if (App.CancellationRequested)
				return;

			n++;
			string line = li[n].TrimEnd('\r');
			// Lines already marked "ignore", whole-line comments and blank lines take no part in
			// depth tracking.
			if (line == "ignore" || CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true) || line.Trim().Length == 0)
				continue;

			string lineComment;
			// The trailing comment is split off so that keyword and brace tests see only code.
			LineComments.SplitComment(ref line, out lineComment);

			string extracted;
			bool found1;
			bool found2;
			bool found3;

			_g1735._g1743(ref line, false, inEnum, out extracted, out found1, out found2, out found3);

			string trimmed = line.Trim();
			// Only a line that is exactly "{" deepens the counters, so an interface's depth goes
			// from 0 to 1 at its own opening brace and returns to 0 at its closing one.
			if (trimmed == "{")
			{
				state.IncrementCurrent();
				if (inMethod)
					methodBraceDepth++;
				if (inInterface)
					curlyBraceDepth++;

				continue;
			}

			// Any line beginning with '}' closes one level in every active counter and also ends
			// an enum.
			if (StringUtil.StartsWithChar(trimmed, '}'))
			{
				if (inEnum)
					inEnum = false;
				state.DecrementCurrent();

				// A counter reaching zero pops the nesting level that was pushed at a class
				// header.
				if (state.CurrentCount == 0)
				{
					state.PopLevel();
					CurrentFileInfo.Instance._g2182();
				}

				if (inMethod)
				{
					methodBraceDepth--;
					if (methodBraceDepth == 0)
						inMethod = false;
				}

				if (inInterface)
				{
					curlyBraceDepth--;
					// At the interface's closing brace, generated lines are inserted directly
					// after it in this order: a blank line, the fields class header, "{", each
					// stored field, "}", then the flattened member statements. addCount keeps each
					// insert after the previous one. Example: with two fields and the brace at
					// index 10, indices 11 to 16 hold the blank line, header, "{", field, field
					// and "}".
					if (curlyBraceDepth == 0)
					{
						inInterface = false;
						CurrentFileInfo.Instance._g2182();
						int addCount = 0;

						if (staticFieldDeclarations != null && staticFieldDeclarations.Count > 0)
						{
							staticStatementsWereConverted = true;

							string lineIndentation = CodeText.LeadingWhitespace(line);
							addCount++;
							li.Insert(n + addCount, "");
							addCount++;
							li.Insert(n + addCount, lineIndentation + "public class " + FieldsClassName(interfaceName) + " //" + FieldsClassMarker);
							addCount++;
							li.Insert(n + addCount, lineIndentation + "{");

							for (int k = 0; k < staticFieldDeclarations.Count; k++)
							{
								addCount++;
								li.Insert(n + addCount, staticFieldDeclarations[k]);
							}

							addCount++;
							li.Insert(n + addCount, lineIndentation + "}");

							// Both lists are cleared so the next interface in the same text starts
							// empty.
							staticFieldDeclarations.Clear();
						}

						if (staticInitializerStatements != null && staticInitializerStatements.Count > 0)
						{
							staticStatementsWereConverted = true;

							for (int k = 0; k < staticInitializerStatements.Count; k++)
							{
								addCount++;
								// Statements that start with one indent are inserted without it.
								if (StringUtil.StartsWith(staticInitializerStatements[k], StringConversions.Indent))
									li.Insert(n + addCount, staticInitializerStatements[k].Substring(StringConversions.Indent.Length));
								else
									li.Insert(n + addCount, staticInitializerStatements[k]);
							}
							staticInitializerStatements.Clear();
						}

						interfaceName = "";
						interfaceAccessModifier = "";
					}
				}
			}
			else if (!inMethod && line.Trim() == Keywords.Static && CodeBlocks.HasAssociatedStatement(line, li, n))
			{
				// A line holding only the static keyword that has an associated statement is
				// skipped to the end of its block, so nothing inside it is examined.
				int localMethodTo = CodeBlocks.FindBlockEnd(li, n);
				if (localMethodTo > -1)
					n = localMethodTo;
			}
			else if (!(inEnum || inMethod))
			{
				if (inInterface)
				{
					var hasAssociatedStatement = CodeBlocks.HasAssociatedStatement(line, li, n);
					DeclarationKind interfaceMemberTypeModifier = Declarations.GetDeclarationKind(line, hasAssociatedStatement, "");

					// Interface method headers are skipped together with their bodies and are left
					// unchanged.
					if (interfaceMemberTypeModifier == DeclarationKind.MethodHeader)
					{
						int interfaceMethodTo = CodeBlocks.FindBlockEnd(li, n);
						if (interfaceMethodTo > -1)
							n = interfaceMethodTo;
					}
					else if (interfaceMemberTypeModifier == DeclarationKind.FieldDeclaration)
					{
						// Field conversion is skipped entirely when this option flag is set.
						if (!Options._g3288._g3298)
						{
							var accessModifier = Declarations.GetAccessModifier(line);
							// Adds static after the access modifier (or at the start), then final
							// after static, then public if there was no modifier. Example: "int X
							// = 1;" becomes "static int X = 1;", then "static final int X = 1;",
							// then "public static final int X = 1;".
							if (CodeText.IndexOfWord(line, Keywords.Static, 0, true) == -1)
							{
								if (accessModifier.Length == 0)
									line = CodeText.LeadingWhitespace(line) + Keywords.Static + " " + line.TrimStart();
								else
									line = CodeText.ReplaceAllText(line, accessModifier, accessModifier + " " + Keywords.Static, false, true);
							}
							if (CodeText.IndexOfWord(line, Keywords.Final, 0, true) == -1)
								line = CodeText.ReplaceAllText(line, Keywords.Static, Keywords.Static + " " + Keywords.Final, false, true);

							if (accessModifier.Length == 0)
								line = CodeText.LeadingWhitespace(line) + Keywords.Public + " " + line.TrimStart();

							if (staticFieldDeclarations == null)
								staticFieldDeclarations = new System.Collections.Generic.List<string>();

							// A field whose name cannot be found stays in the interface unchanged.
							string fieldName = Declarations.GetFieldName(line);
							if (fieldName.Length > 0)
							{
								string nameWithStaticInterfacePrepended;
								string ns = CurrentFileInfo.Instance.PackageName;
								// The recorded qualified name is "package.field", or the bare
								// field name in the default package.
								if (ns.Length > 0) // not the default package
									nameWithStaticInterfacePrepended = ns + "." + fieldName; // add to package
								else
									nameWithStaticInterfacePrepended = fieldName;

								StaticInterfaceField rf = new StaticInterfaceField(interfaceName, fieldName, nameWithStaticInterfacePrepended);
								staticFields.Add(rf);

								// The original line, and a blank line directly above it, are
								// dropped from the output because the field moves into the fields
								// class.
								li[n] = "ignore";
								if (n > 0 && li[n - 1].Trim().Length == 0)
									li[n - 1] = "ignore";

								// Only the first member from the same interface qualifies the
								// line, before it is stored; the loop stops there.
								foreach (StaticInterfaceMember l in staticMembers)
								{
									if (l.QualifyIfSameInterface(ref line, interfaceName))
										break;
								}

								// A field ending in "->" has a block-bodied lambda. If the next
								// found line starts with '{', that line through its block end are
								// joined with CRLF into one stored entry, and each of those lines
								// is marked "ignore".
								if (StringUtil.EndsWith(line, "->")) // lambda
								{
									int lambdaFrom = _g2444._g2494(li, n + 1);
									if (lambdaFrom > -1 && CodeText.StartsWithAt(li[lambdaFrom], 0, '{', true))
									{
										int lambdaTo = CodeBlocks.FindBlockEnd(li, lambdaFrom);
										if (lambdaTo > -1)
										{
											string lambda = line + "\r\n";
											for (int k = lambdaFrom; k <= lambdaTo; k++)
											{
												lambda = lambda + li[k].TrimEnd() + "\r\n";
												li[k] = "ignore";
											}
											staticFieldDeclarations.Add(lambda);
										}
									}
								}
								else
									staticFieldDeclarations.Add(line);

								// Member statements collected before this field have its bare name
								// qualified, for example "X" becomes "Shape_fields.X".
								if (staticInitializerStatements != null)
								{
									for (int k = 0; k < staticInitializerStatements.Count; k++)
									{
										string s = staticInitializerStatements[k];
										if (s.Length > 0)
										{
											s = CodeText.ReplaceAllText(s, fieldName, rf.QualifiedFieldName, true, true);
											staticInitializerStatements[k] = s;
										}
									}
								}
							}
						}
					}
					else
					{
						string methodString;
						int anonClassFrom;
						int braceCount;
						int parenCount;

						// When this check succeeds, the line is commented out, a warning is added
						// next to it, and the flag forces the text to be rebuilt.
						if (_g772._g778(line, li, n, out methodString, out _, out anonClassFrom, out braceCount, out parenCount))
						{
							li[n] = LineComments.CommentOut(li[n]);
							CodeBlocks._g419(li, n);
							lambdaInvocationWasConverted = true;
							Copyright_LorriVik_g1986.Copyright_LorriVik_g2011(li, n, Warnings.AnonymousInnerClassCouldNotBeConverted);
						}
						else
						{
							string memberName;

							// Only when the declaration test succeeds and yields a member name is
							// the member moved out of the interface.
							if (Declarations.Copyright_LorriVik_g1796(line, interfaceMemberTypeModifier, out memberName))
							{
								if (staticInitializerStatements == null)
									staticInitializerStatements = new System.Collections.Generic.List<string>();

								// The interface's access modifier replaces the member's own
								// modifier, or is prepended to the line when the member has none.
								if (interfaceAccessModifier.Length > 0)
								{
									string memberAccessModifier = Declarations.GetAccessModifier(line);
									if (memberAccessModifier.Length == 0)
										line = CodeText.LeadingWhitespace(line) + interfaceAccessModifier + " " + line.TrimStart();
									else
										line = CodeText.ReplaceAllText(line, memberAccessModifier, interfaceAccessModifier, false, true);
								}

								// The list starts with an empty string so a blank line precedes
								// the moved member; the helper gathers the declaration's lines
								// into it.
								System.Collections.Generic.List<string> statement = new System.Collections.Generic.List<string>();
								statement.Add("");
								CodeBlocks._g428(ref line, li, n, statement);
								li[n] = "ignore";
								if (n > 0 && li[n - 1].Trim().Length == 0)
									li[n - 1] = "ignore";

								string ns = CurrentFileInfo.Instance.PackageName;
								string nameWithStaticInterfacePrepended;
								if (ns.Length > 0) // not the default package
									nameWithStaticInterfacePrepended = ns + "." + memberName; // add to package
								else
									nameWithStaticInterfacePrepended = memberName;

								// Order matters here. The new statements are renamed first, then
								// every recorded field of this interface qualifies them, then all
								// members of the interface requalify the whole accumulated list.
								// Finally, stored field declarations get the member name prefixed
								// with the interface name.
								StaticInterfaceMember sis = new StaticInterfaceMember(interfaceName, memberName, nameWithStaticInterfacePrepended);
								sis.PrepareStatements(statement);

								foreach (StaticInterfaceField rf in staticFields)
									rf.QualifyStatements(statement, interfaceName);

								staticMembers.Add(sis);
								staticInitializerStatements.AddRange(statement);

								foreach (StaticInterfaceMember sis2 in staticMembers)
									sis2.QualifyStatements(staticInitializerStatements, interfaceName);

								if (staticFieldDeclarations != null)
								{
									for (int k = 0; k < staticFieldDeclarations.Count; k++)
									{
										string s = staticFieldDeclarations[k];
										if (s.Length > 0 && !CodeText.StartsWithAt(s, 0, LineComments.Marker, true, true))
										{
											s = CodeText.ReplaceAllText(s, memberName, interfaceName + "." + memberName, true, true);
											staticFieldDeclarations[k] = s;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Outside interfaces, lines are only classified to track methods, types, enums
					// and the package name.
					bool fieldOrMethodHasAssociatedStmtWithSameIndent = CodeBlocks.HasAssociatedStatement(line, li, n);
					DeclarationKind typeModifier = Declarations.GetDeclarationKind(line, fieldOrMethodHasAssociatedStmtWithSameIndent, CurrentFileInfo.Instance._g2187());

					switch (typeModifier)
					{
						case DeclarationKind.MethodHeader:
							// Depth starts at 0; the method's own "{" raises it to 1, and the
							// matching "}" ends the method.
							inMethod = true;
							methodBraceDepth = 0;
							break;

						case DeclarationKind.InterfaceHeader:
							inInterface = true;
							// The interface is registered as a type with its type parameters and
							// constraints only when a name was found.
							interfaceName = Declarations.GetInterfaceName(line);
							interfaceAccessModifier = Declarations.GetAccessModifier(line);

							if (interfaceName.Length > 0)
							{
								System.Collections.Generic.List<string> typeParameters;
								System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraintsDictionary;
								Declarations.GetTypeParameters(line, out typeParameters, out constraintsDictionary);
								CurrentFileInfo.Instance.AddType(interfaceName, typeParameters, constraintsDictionary, DeclaredTypeKind.InterfaceType);
							}
							break;

						case DeclarationKind.ClassHeader:
							// A level is pushed here and popped when its counter returns to zero
							// at a closing brace.
							state.PushLevel();
							string className = Declarations.GetClassName(line);
							if (className.Length > 0)
							{
								System.Collections.Generic.List<string> typeParameters;
								System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraintsDictionary;
								Declarations.GetTypeParameters(line, out typeParameters, out constraintsDictionary);
								CurrentFileInfo.Instance.AddType(className, typeParameters, constraintsDictionary, DeclaredTypeKind.ClassType);
							}
							break;

						case DeclarationKind.EnumHeader:
							inEnum = true;
							break;

						case DeclarationKind.PackageStatement:
							string packageName = Declarations.GetPackageName(line);
							// Qualified names built later read this package, so the package
							// statement must be seen before the interface.
							CurrentFileInfo.Instance.SetPackageName(packageName);
							break;
					}
				}
			}
		}

		// The text is rebuilt only if something was converted; "ignore" lines are dropped and the
		// rest joined with CRLF, with no trailing line break.
		if (staticStatementsWereConverted || lambdaInvocationWasConverted)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			for (int n = -1; n < li.Count - 1;)
			{
				if (App.CancellationRequested)
					return;

				n++;
				string line = li[n].TrimEnd('\r');

				if (line == "ignore")
					continue;

				if (sb.Length == 0)
					sb.Append(line);
				else
					sb.Append("\r\n" + line);
			}

			code = sb.ToString();
		}
	}

	/// <summary>
	/// Shared by every Convert call and read by the Replace methods until Reset clears it.
	/// </summary>
	static readonly System.Collections.Generic.List<StaticInterfaceField> staticFields = new System.Collections.Generic.List<StaticInterfaceField>();

	static readonly System.Collections.Generic.List<StaticInterfaceMember> staticMembers = new System.Collections.Generic.List<StaticInterfaceMember>();

	/// <summary>
	/// Holds one flattened interface member together with the names used to rewrite references to
	/// it.
	/// </summary>
	private sealed class StaticInterfaceMember
	{
		private readonly string interfaceName;
		private readonly string memberName;
		private readonly string qualifiedName;
		private readonly string replacementName;

		public StaticInterfaceMember(string interfaceName, string memberName, string qualifiedName)
		{
			this.interfaceName = interfaceName;
			this.memberName = memberName;
			this.qualifiedName = qualifiedName;

			// Example with interface "Shape" and member "Inner": "geo.Shape.Inner" has length 15,
			// and removing 1 + 5 + 1 + 5 characters leaves "geo", so the result is
			// "geo.Shape_Inner". A qualified name like "geo.Inner" gives just "Shape_Inner".
			if (StringUtil.EndsWith(this.qualifiedName, "." + this.interfaceName + "." + this.memberName))
				replacementName = this.qualifiedName.Substring(0, this.qualifiedName.Length - 1 - this.interfaceName.Length - 1 - this.memberName.Length) + "." + FlattenedName;
			else
				replacementName = FlattenedName;
		}

		private string FlattenedName => interfaceName + "_" + memberName;

		private string ReplacementWithoutPackage
		{
			get
			{
				// Drops the leading part plus its dot when it equals the value given by the
				// current file info.
				if (StringUtil.StartsWith(replacementName, CurrentFileInfo.Instance._g2192() + "."))
					return replacementName.Substring(CurrentFileInfo.Instance._g2192().Length + 1);

				return replacementName;
			}
		}

		public bool QualifyIfSameInterface(ref string line, string currentInterfaceName)
		{
			// Returns true only for the same interface, which stops the caller's loop after one
			// rewrite.
			if (interfaceName == currentInterfaceName)
			{
				line = CodeText.ReplaceAllText(line, memberName, currentInterfaceName + "." + memberName, true, true);
				return true;
			}

			return false;
		}

		public void PrepareStatements(System.Collections.Generic.List<string> statements)
		{
			for (int n = 0; n < statements.Count; n++)
			{
				string s = statements[n];

				if (s.Length > 0 && !CodeText.StartsWithAt(s, 0, LineComments.Marker, true, true))
				{
					// remove existing static
					s = CodeText.ReplaceAllText(s, Keywords._g503 + " ", "", true, true);

					// prepend all references, including declarations, with the static interface class name
					s = CodeText.ReplaceAllText(s, memberName + "(", FlattenedName + "(", true, true);
					// Constructor calls turned into "new Shape_Inner(" by the previous step are
					// restored to "new Inner(".
					s = CodeText.ReplaceAllText(s, "new " + FlattenedName + "(", "new " + memberName + "(", true, true);
					s = CodeText.ReplaceAllText(s, "class " + memberName, "class " + FlattenedName, true, true);
					s = CodeText.ReplaceAllText(s, "interface " + memberName, "interface " + FlattenedName, true, true);
					s = CodeText.ReplaceAllText(s, "enum " + memberName, "enum " + FlattenedName, true, true);

					// Any remaining bare references get the interface name prefixed.
					s = CodeText.ReplaceAllText(s, memberName, interfaceName + "." + memberName, true, true);

					statements[n] = s;
				}
			}
		}

		public void QualifyStatements(System.Collections.Generic.List<string> statements, string currentInterfaceName)
		{
			// Only statements from the member's own interface are rewritten.
			if (interfaceName == currentInterfaceName)
			{
				for (int n = 0; n < statements.Count; n++)
				{
					string s = statements[n];

					if (s.Length > 0 && !CodeText.StartsWithAt(s, 0, LineComments.Marker, true, true))
					{
						if (CodeText.IndexOfWord(s, "class " + memberName, 0, true) > -1 ||
							CodeText.IndexOfWord(s, "interface " + memberName, 0, true) > -1 ||
							CodeText.IndexOfWord(s, "enum " + memberName, 0, true) > -1)
						{
							// The member's own type declaration is skipped through its block end
							// so its body is not rewritten; if no end is found, the line is
							// rewritten like the others.
							int localTypeTo = CodeBlocks.FindBlockEnd(statements, n);
							if (localTypeTo > -1)
							{
								n = localTypeTo;
								continue;
							}
						}

						s = CodeText.ReplaceAllText(s, memberName, currentInterfaceName + "." + memberName, true, true);

						statements[n] = s;
					}
				}
			}
		}

		public void ReplaceReferences(ref string code, System.Collections.Generic.Dictionary<string, string> firstDictionary, System.Collections.Generic.Dictionary<string, string> secondDictionary, ImportKind importKind, bool isFirstReference, string fileInScopeName)
		{
			// Each pass searches from one past the previous match, so text just replaced is
			// scanned again from that point.
			int position = -1;

			while ((position = CodeText.IndexOfCode(code, memberName, position + 1, true)) > -1)
			{
				if (App.CancellationRequested)
					return;

				// The trimmed text before the match is checked against three keywords, and a match
				// on any of them leaves this occurrence unchanged.
				string beforeReferenceStr = code.Substring(0, position).TrimEnd();

				if (CodeText.EndsWithAt(beforeReferenceStr, beforeReferenceStr.Length - 1, Keywords._g474, false, true) ||
					CodeText.EndsWithAt(beforeReferenceStr, beforeReferenceStr.Length - 1, Keywords._g493, false, true) ||
					CodeText.EndsWithAt(beforeReferenceStr, beforeReferenceStr.Length - 1, Keywords.Copyright_LorriVik_g481, false, true))
				{
					// ignore these, since they are likely part of local code
					continue;
				}
				else if (IdentifierUtility.IsPrecededByDot(code, position)) // confirm precedes: "."
				{
					// position - 2 is the last character of the qualifier in front of the dot.
					string staticInterfaceWithOrWithoutPackage = IdentifierUtility.GetQualifiedIdentifierEndingAt(code, position - 1 - 1/* precedes: "." */);

					// confirm staticInterfaceWithOrWithoutPackage obtained references the target static interface
					if (_g2747._g2850(staticInterfaceWithOrWithoutPackage + "." + memberName, qualifiedName))
					{
						if (CodeText.StartsWithAt(code, 0, "import", true, true))
						{
							// in case import is not used
							string s = code;
							_g3277.Copyright_LorriVik_g3286(ref s, firstDictionary, secondDictionary, importKind, out _);
						}

						// Example: qualifier "geo.Shape" and member "Inner" give the package part
						// "geo."; "geo.Shape.Inner" is replaced by "geo.Shape_Inner", starting
						// from the last occurrence of the qualifier before the match.
						if (staticInterfaceWithOrWithoutPackage == interfaceName || StringUtil.EndsWith(staticInterfaceWithOrWithoutPackage, "." + interfaceName))
						{
							// rename references to the static interface class and its package and to the field
							int fromIdx = StringUtil.LastIndexOf(code, staticInterfaceWithOrWithoutPackage, position);

							string packageOfStaticInterface = staticInterfaceWithOrWithoutPackage.Substring(0, staticInterfaceWithOrWithoutPackage.Length - interfaceName.Length);
							string fromString = staticInterfaceWithOrWithoutPackage + "." + memberName;
							string toString = packageOfStaticInterface + FlattenedName;

							if (!_g2747._g2864(code, fromIdx, fromString, false))
								code = StringUtil.ReplaceRange(code, fromIdx, fromString.Length, toString);
						}
					}
				}
				else if (isFirstReference && fileInScopeName == interfaceName) // if first reference to the conversion group file reference of just the field name (without static interface class name) is found
				{
					// In the interface's own file, on the first reference, a bare name becomes the
					// flattened name.
					if (!_g2747._g2864(code, position, memberName, false))
						code = StringUtil.ReplaceRange(code, position, memberName.Length, FlattenedName);
				}
				else if (_g2747._g2850(memberName, qualifiedName) && !_g3710.Instance._g2375(memberName))
				{
					if (!_g2747._g2864(code, position, memberName, false))
						code = StringUtil.ReplaceRange(code, position, memberName.Length, ReplacementWithoutPackage);
				}
			}
		}
	}

	/// <summary>
	/// Holds one field moved into the "&lt;interface&gt;_fields" class and the names used to
	/// rewrite references to it.
	/// </summary>
	private sealed class StaticInterfaceField
	{
		private readonly string interfaceName;
		private readonly string fieldName;
		private readonly string qualifiedName;
		private readonly string replacementName;

		public StaticInterfaceField(string interfaceName, string fieldName, string qualifiedName)
		{
			this.interfaceName = interfaceName;
			this.fieldName = fieldName;
			this.qualifiedName = qualifiedName;

			// Example: "geo.Shape.X" has length 11; removing 1 + 5 + 1 + 1 leaves "geo", giving
			// "geo.Shape_fields.X". Otherwise the result is "Shape_fields.X".
			if (StringUtil.EndsWith(this.qualifiedName, "." + this.interfaceName + "." + this.fieldName))
				replacementName = this.qualifiedName.Substring(0, this.qualifiedName.Length - 1 - this.interfaceName.Length - 1 - this.fieldName.Length) + "." + FieldsClassName(this.interfaceName) + "." + this.fieldName;
			else
				replacementName = FieldsClassName(this.interfaceName) + "." + this.fieldName;
		}

		/// <summary>
		/// Carries no package, for example "Shape_fields.X".
		/// </summary>
		public string QualifiedFieldName => FieldsClassName(interfaceName) + "." + fieldName;

		private string ReplacementWithoutPackage
		{
			get
			{
				if (StringUtil.StartsWith(replacementName, CurrentFileInfo.Instance._g2192() + "."))
					return replacementName.Substring(CurrentFileInfo.Instance._g2192().Length + 1);

				return replacementName;
			}
		}

		public void QualifyStatements(System.Collections.Generic.List<string> statements, string currentInterfaceName)
		{
			if (interfaceName == currentInterfaceName) // if the conversion group file matches the file to be converted
			{
				for (int n = 0; n < statements.Count; n++)
				{
					string s = statements[n];

					if (s.Length > 0 && !CodeText.StartsWithAt(s, 0, LineComments.Marker, true, true))
					{
						// prepend all references, including declarations, with the static interface fields class name
						s = CodeText.ReplaceAllText(s, fieldName, QualifiedFieldName, true, true);

						statements[n] = s;
					}
				}
			}
		}

		public void ReplaceReferences(ref string code, bool isFirstReference, string fileInScopeName, bool isAsteriskImport)
		{
			// Returns before scanning when this check on the field name is true.
			if (_g3710.Instance._g2400(fieldName))
				return;

			int position = -1;

			while ((position = CodeText.IndexOfCode(code, fieldName, position + 1, true)) > -1)
			{
				if (App.CancellationRequested)
					return;

				if (IdentifierUtility.IsPrecededByDot(code, position)) // confirm precedes: "."
				{
					string staticInterfaceWithOrWithoutPackage = IdentifierUtility.GetQualifiedIdentifierEndingAt(code, position - 1 - 1/* precedes: "." */);

					// confirm staticInterfaceWithOrWithoutPackage obtained references the target static interface
					if (_g2747._g2850(staticInterfaceWithOrWithoutPackage + "." + fieldName, qualifiedName) &&
					    (staticInterfaceWithOrWithoutPackage == interfaceName ||
					     StringUtil.EndsWith(staticInterfaceWithOrWithoutPackage, "." + interfaceName)))
					{
						// rename references to the static interface and to the field
						int dotToReferenceIdx = position - 1 /* count "." */ - interfaceName.Length;

						code = StringUtil.ReplaceRange(code, dotToReferenceIdx, interfaceName.Length + 1 + fieldName.Length, QualifiedFieldName);
					}
				}
				else if (isFirstReference && fileInScopeName == interfaceName) /* this is the first reference of the file-in-scope
																			conversion group file's reference of just the field name
																			(without static interface class name) */
				{
					// In the interface's own file, on the first reference, a bare name becomes the
					// fields class name plus the field name.
					code = StringUtil.ReplaceRange(code, position, fieldName.Length, QualifiedFieldName);
				}
				else if (isAsteriskImport || /* in asterisk import conversions, change all references generally */
				         CodeText.NextNonSpaceChar(code, position + fieldName.Length) != '=' /* otherwise do not convert if assigning to a static reference */)
				{
					if (_g2747._g2850(fieldName, qualifiedName))
						code = StringUtil.ReplaceRange(code, position, fieldName.Length, ReplacementWithoutPackage);
				}
			}
		}
	}
}
