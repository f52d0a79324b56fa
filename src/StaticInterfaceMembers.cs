internal static class Copyright_LorriVik_g3081
{
	public static void _g53()
	{
		staticMembers.Clear();
		staticFields.Clear();
	}

	private static string FieldsClassName(string interfaceName)
	{
		return interfaceName + "_fields";
	}

	public static void _g3103(ref string code, System.Collections.Generic.Dictionary<string, string> firstDictionary, System.Collections.Generic.Dictionary<string, string> secondDictionary, _g799 importKind, bool isFirstReference, string fileInScopeName)
	{
		foreach (Copyright_LorriVik_g3081.StaticInterfaceMember e in staticMembers)
			e.ReplaceReferences(ref code, firstDictionary, secondDictionary, importKind, isFirstReference, fileInScopeName);
	}

	public static string _g3104 => "StaticInterfaceFieldsClass";

	public static void _g3105(ref string code, bool isFirstReference, string fileInScopeName, bool isAsteriskImport)
	{
		foreach (Copyright_LorriVik_g3081.StaticInterfaceField e in staticFields)
			e.ReplaceReferences(ref code, isFirstReference, fileInScopeName, isAsteriskImport);
	}

	public static void Copyright_LorriVik_g3106(ref string code)
	{
		Copyright_LorriVik_g3256._g3257._g2208(true, "");

		System.Collections.Generic.List<string> li = new System.Collections.Generic.List<string>(_g2277._g2302(code));
		_g405 state = new _g405();

		bool inMethod = false;
		int parenDepth = 0;

		bool inInterface = false;
		string interfaceName = "";
		string intfRemtString = "";
		int curlyBraceDepth = 0;
		System.Collections.Generic.List<string> staticInitializerStatements = null;
		System.Collections.Generic.List<string> staticFieldDeclarations = null;
		bool inEnum = false;
		bool staticStatementsWereConverted = false;
		bool lambdaInvocationWasConverted = false;

		// The index is advanced at the top of the loop so that "continue" and the jumps that set n
		// to the end of a block both move on correctly; lines are inserted into li during the
		// loop, so the bound is re-read each pass.
		for (int n = -1; n < li.Count - 1;)
		{
			if (App.Copyright_LorriVik_g46)
				return;

			n++;
			string line = li[n].TrimEnd('\r');
			// Lines marked "ignore" were already consumed by an earlier step and are dropped when
			// the output is rebuilt.
			if (line == "ignore" || _g2277._g2305(line, 0, _g107._g109, true, true) || line.Trim().Length == 0)
				continue;

			string lineComment;
			_g107.Copyright_LorriVik_g116(ref line, out lineComment);

			string extracted;
			bool found1;
			bool found2;
			bool found3;

			_g1735._g1743(ref line, false, inEnum, out extracted, out found1, out found2, out found3);

			string trimmed = line.Trim();
			// A lone opening brace opens a scope for whichever trackers are active; the depth
			// counters only count within a method or interface.
			if (trimmed == "{")
			{
				state.Copyright_LorriVik_g411();
				if (inMethod)
					parenDepth++;
				if (inInterface)
					curlyBraceDepth++;

				continue;
			}

			if (_g2253._g2257(trimmed, '}'))
			{
				if (inEnum)
					inEnum = false;
				state._g412();

				if (state._g414 == 0)
				{
					state._g410();
					Copyright_LorriVik_g3256._g3257._g2182();
				}

				if (inMethod)
				{
					parenDepth--;
					if (parenDepth == 0)
						inMethod = false;
				}

				if (inInterface)
				{
					curlyBraceDepth--;
					// Closing the interface's outer brace emits the collected declarations right
					// after this line: a blank line, the fields class with its declarations, then
					// the initializer statements. addCount keeps each insert after the previous
					// one.
					if (curlyBraceDepth == 0)
					{
						inInterface = false;
						Copyright_LorriVik_g3256._g3257._g2182();
						int addCount = 0;

						if (staticFieldDeclarations != null && staticFieldDeclarations.Count > 0)
						{
							staticStatementsWereConverted = true;

							string lineIndentation = _g2277._g2298(line);
							addCount++;
							li.Insert(n + addCount, "");
							addCount++;
							li.Insert(n + addCount, lineIndentation + "public class " + FieldsClassName(interfaceName) + " //" + _g3104);
							addCount++;
							li.Insert(n + addCount, lineIndentation + "{");

							for (int k = 0; k < staticFieldDeclarations.Count; k++)
							{
								addCount++;
								li.Insert(n + addCount, staticFieldDeclarations[k]);
							}

							addCount++;
							li.Insert(n + addCount, lineIndentation + "}");

							staticFieldDeclarations.Clear();
						}

						if (staticInitializerStatements != null && staticInitializerStatements.Count > 0)
						{
							staticStatementsWereConverted = true;

							for (int k = 0; k < staticInitializerStatements.Count; k++)
							{
								addCount++;
								// Statements carrying the marker prefix are inserted without it.
								if (_g2253._g2258(staticInitializerStatements[k], Copyright_LorriVik_g3001._g3012))
									li.Insert(n + addCount, staticInitializerStatements[k].Substring(Copyright_LorriVik_g3001._g3012.Length));
								else
									li.Insert(n + addCount, staticInitializerStatements[k]);
							}
							staticInitializerStatements.Clear();
						}

						interfaceName = "";
						intfRemtString = "";
					}
				}
			}
			else if (!inMethod && line.Trim() == _g467._g335 && _g415._g420(line, li, n))
			{
				int localMethodTo = _g415.Copyright_LorriVik_g421(li, n);
				if (localMethodTo > -1)
					n = localMethodTo;
			}
			else if (!(inEnum || inMethod))
			{
				if (inInterface)
				{
					var hasAssociatedStatement = _g415._g420(line, li, n);
					_g1750 interfaceMemberTypeModifier = _g1752._g1767(line, hasAssociatedStatement, "");

					if (interfaceMemberTypeModifier == _g1750.MethodHeader)
					{
						int interfaceMethodTo = _g415.Copyright_LorriVik_g421(li, n);
						if (interfaceMethodTo > -1)
							n = interfaceMethodTo;
					}
					else if (interfaceMemberTypeModifier == _g1750.FieldDeclaration)
					{
						// Field declarations are only moved into the fields class when this option
						// is off; otherwise the line is left where it is.
						if (!Options._g3288._g3298)
						{
							var remtString = _g1752.Copyright_LorriVik_g1781(line);
							// The modifier is added only when missing, placed after any leading
							// access text when one was found.
							if (_g2277._g2328(line, _g467._g335, 0, true) == -1)
							{
								if (remtString.Length == 0)
									line = _g2277._g2298(line) + _g467._g335 + " " + line.TrimStart();
								else
									line = _g2277._g2322(line, remtString, remtString + " " + _g467._g335, false, true);
							}
							if (_g2277._g2328(line, _g467._g485, 0, true) == -1)
								line = _g2277._g2322(line, _g467._g335, _g467._g335 + " " + _g467._g485, false, true);

							if (remtString.Length == 0)
								line = _g2277._g2298(line) + _g467._g505 + " " + line.TrimStart();

							if (staticFieldDeclarations == null)
								staticFieldDeclarations = new System.Collections.Generic.List<string>();

							string fieldName = _g1752.Copyright_LorriVik_g1761(line);
							if (fieldName.Length > 0)
							{
								string nameWithStaticInterfacePrepended;
								string ns = Copyright_LorriVik_g3256._g3257.Copyright_LorriVik_g2196;
								if (ns.Length > 0) // not the default package
									nameWithStaticInterfacePrepended = ns + "." + fieldName; // add to package
								else
									nameWithStaticInterfacePrepended = fieldName;

								Copyright_LorriVik_g3081.StaticInterfaceField rf = new Copyright_LorriVik_g3081.StaticInterfaceField(interfaceName, fieldName, nameWithStaticInterfacePrepended);
								staticFields.Add(rf);

								// The original line is blanked (with a preceding blank line) so
								// the declaration appears once, inside the generated fields class.
								li[n] = "ignore";
								if (n > 0 && li[n - 1].Trim().Length == 0)
									li[n - 1] = "ignore";

								// Only the first member from the same interface qualifies the
								// line, before it is stored; the loop stops there.
								foreach (Copyright_LorriVik_g3081.StaticInterfaceMember l in staticMembers)
								{
									if (l.QualifyIfSameInterface(ref line, interfaceName))
										break;
								}

								if (_g2253.Copyright_LorriVik_g2261(line, "->")) // lambda
								{
									// For a lambda whose body is a braced block on following
									// lines, the whole block is gathered into one declaration and
									// its source lines are blanked.
									int lambdaFrom = _g2444._g2494(li, n + 1);
									if (lambdaFrom > -1 && _g2277._g2305(li[lambdaFrom], 0, '{', true))
									{
										int lambdaTo = _g415.Copyright_LorriVik_g421(li, lambdaFrom);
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

								// Initializer statements gathered earlier are rewritten to use the
								// field's new qualified name.
								if (staticInitializerStatements != null)
								{
									for (int k = 0; k < staticInitializerStatements.Count; k++)
									{
										string s = staticInitializerStatements[k];
										if (s.Length > 0)
										{
											s = _g2277._g2322(s, fieldName, rf.QualifiedFieldName, true, true);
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

						// A line that starts an anonymous class or lambda invocation is commented
						// out and flagged instead of being moved.
						if (_g772._g778(line, li, n, out methodString, out _, out anonClassFrom, out braceCount, out parenCount))
						{
							li[n] = _g107._g118(li[n]);
							_g415._g419(li, n);
							lambdaInvocationWasConverted = true;
							Copyright_LorriVik_g1986.Copyright_LorriVik_g2011(li, n, _g355.AnonymousInnerClassCouldNotBeConverted);
						}
						else
						{
							string memberName;

							if (_g1752.Copyright_LorriVik_g1796(line, interfaceMemberTypeModifier, out memberName))
							{
								if (staticInitializerStatements == null)
									staticInitializerStatements = new System.Collections.Generic.List<string>();

								// The interface's own leading modifier text replaces the member's,
								// so moved members keep the interface's visibility.
								if (intfRemtString.Length > 0)
								{
									string typeWithRemt = _g1752.Copyright_LorriVik_g1781(line);
									if (typeWithRemt.Length == 0)
										line = _g2277._g2298(line) + intfRemtString + " " + line.TrimStart();
									else
										line = _g2277._g2322(line, typeWithRemt, intfRemtString, false, true);
								}

								System.Collections.Generic.List<string> statement = new System.Collections.Generic.List<string>();
								// The statement list starts with an empty line that becomes a
								// separator when the statements are inserted after the interface.
								statement.Add("");
								_g415._g428(ref line, li, n, statement);
								li[n] = "ignore";
								if (n > 0 && li[n - 1].Trim().Length == 0)
									li[n - 1] = "ignore";

								string ns = Copyright_LorriVik_g3256._g3257.Copyright_LorriVik_g2196;
								string nameWithStaticInterfacePrepended;
								if (ns.Length > 0) // not the default package
									nameWithStaticInterfacePrepended = ns + "." + memberName; // add to package
								else
									nameWithStaticInterfacePrepended = memberName;

								Copyright_LorriVik_g3081.StaticInterfaceMember sis = new Copyright_LorriVik_g3081.StaticInterfaceMember(interfaceName, memberName, nameWithStaticInterfacePrepended);
								sis.PrepareStatements(statement);

								// Fields already recorded for this interface are qualified in the
								// new statements before they are stored.
								foreach (Copyright_LorriVik_g3081.StaticInterfaceField rf in staticFields)
									rf.QualifyStatements(statement, interfaceName);

								staticMembers.Add(sis);
								staticInitializerStatements.AddRange(statement);

								// Every known member of this interface requalifies the accumulated
								// statements, so earlier statements see members declared later.
								foreach (Copyright_LorriVik_g3081.StaticInterfaceMember sis2 in staticMembers)
									sis2.QualifyStatements(staticInitializerStatements, interfaceName);

								// Field declarations already collected that mention this member
								// are qualified with the interface name; comment lines are left
								// alone.
								if (staticFieldDeclarations != null)
								{
									for (int k = 0; k < staticFieldDeclarations.Count; k++)
									{
										string s = staticFieldDeclarations[k];
										if (s.Length > 0 && !_g2277._g2305(s, 0, _g107._g109, true, true))
										{
											s = _g2277._g2322(s, memberName, interfaceName + "." + memberName, true, true);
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
					bool fieldOrMethodHasAssociatedStmtWithSameIndent = _g415._g420(line, li, n);
					_g1750 typeModifier = _g1752._g1767(line, fieldOrMethodHasAssociatedStmtWithSameIndent, Copyright_LorriVik_g3256._g3257._g2187());

					switch (typeModifier)
					{
						case _g1750.MethodHeader:
							inMethod = true;
							parenDepth = 0;
							break;

						case _g1750.InterfaceHeader:
							// The interface header is registered with its type parameters and
							// constraints, but only when a name could be read.
							inInterface = true;
							interfaceName = _g1752._g1779(line);
							intfRemtString = _g1752.Copyright_LorriVik_g1781(line);

							if (interfaceName.Length > 0)
							{
								System.Collections.Generic.List<string> typeParameters;
								System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraintsDictionary;
								_g1752.Copyright_LorriVik_g1801(line, out typeParameters, out constraintsDictionary);
								Copyright_LorriVik_g3256._g3257._g2218(interfaceName, typeParameters, constraintsDictionary, _g197.InterfaceType);
							}
							break;

						case _g1750.ClassHeader:
							state._g409();
							string className = _g1752._g1777(line);
							if (className.Length > 0)
							{
								System.Collections.Generic.List<string> typeParameters;
								System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> constraintsDictionary;
								_g1752.Copyright_LorriVik_g1801(line, out typeParameters, out constraintsDictionary);
								Copyright_LorriVik_g3256._g3257._g2218(className, typeParameters, constraintsDictionary, _g197.ClassType);
							}
							break;

						case _g1750.EnumHeader:
							inEnum = true;
							break;

						case _g1750.PackageStatement:
							string packageName = _g1752._g1788(line);
							Copyright_LorriVik_g3256._g3257._g2184(packageName);
							break;
					}
				}
			}
		}

		// The text is rebuilt only when something changed, joining the remaining lines with CRLF
		// and dropping every "ignore" line.
		if (staticStatementsWereConverted || lambdaInvocationWasConverted)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			for (int n = -1; n < li.Count - 1;)
			{
				if (App.Copyright_LorriVik_g46)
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

	static readonly System.Collections.Generic.List<Copyright_LorriVik_g3081.StaticInterfaceField> staticFields = new System.Collections.Generic.List<Copyright_LorriVik_g3081.StaticInterfaceField>();

	static readonly System.Collections.Generic.List<Copyright_LorriVik_g3081.StaticInterfaceMember> staticMembers = new System.Collections.Generic.List<Copyright_LorriVik_g3081.StaticInterfaceMember>();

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

			// The replacement keeps any package prefix and swaps "Interface.Member" for the
			// flattened name; e.g. qualifiedName "p.I.M" with interface "I" and member "M" yields
			// "p.I_M".
			if (_g2253.Copyright_LorriVik_g2261(this.qualifiedName, "." + this.interfaceName + "." + this.memberName))
				replacementName = this.qualifiedName.Substring(0, this.qualifiedName.Length - 1 - this.interfaceName.Length - 1 - this.memberName.Length) + "." + FlattenedName;
			else
				replacementName = FlattenedName;
		}

		private string FlattenedName => interfaceName + "_" + memberName;

		private string ReplacementWithoutPackage
		{
			get
			{
				if (_g2253._g2258(replacementName, Copyright_LorriVik_g3256._g3257._g2192() + "."))
					return replacementName.Substring(Copyright_LorriVik_g3256._g3257._g2192().Length + 1);

				return replacementName;
			}
		}

		public bool QualifyIfSameInterface(ref string line, string currentInterfaceName)
		{
			if (interfaceName == currentInterfaceName)
			{
				line = _g2277._g2322(line, memberName, currentInterfaceName + "." + memberName, true, true);
				return true;
			}

			return false;
		}

		public void PrepareStatements(System.Collections.Generic.List<string> statements)
		{
			for (int n = 0; n < statements.Count; n++)
			{
				string s = statements[n];

				if (s.Length > 0 && !_g2277._g2305(s, 0, _g107._g109, true, true))
				{
					// remove existing static
					s = _g2277._g2322(s, _g467._g503 + " ", "", true, true);

					// prepend all references, including declarations, with the static interface class name
					s = _g2277._g2322(s, memberName + "(", FlattenedName + "(", true, true);
					// The blanket rename above also hits constructor calls, so "new" expressions
					// are put back to the short member name here, leaving only declarations and
					// plain calls renamed.
					s = _g2277._g2322(s, "new " + FlattenedName + "(", "new " + memberName + "(", true, true);
					s = _g2277._g2322(s, "class " + memberName, "class " + FlattenedName, true, true);
					s = _g2277._g2322(s, "interface " + memberName, "interface " + FlattenedName, true, true);
					s = _g2277._g2322(s, "enum " + memberName, "enum " + FlattenedName, true, true);

					// Runs last so the earlier renames are in place; every remaining occurrence of
					// the member name is qualified with the interface name.
					s = _g2277._g2322(s, memberName, interfaceName + "." + memberName, true, true);

					statements[n] = s;
				}
			}
		}

		public void QualifyStatements(System.Collections.Generic.List<string> statements, string currentInterfaceName)
		{
			if (interfaceName == currentInterfaceName)
			{
				for (int n = 0; n < statements.Count; n++)
				{
					string s = statements[n];

					if (s.Length > 0 && !_g2277._g2305(s, 0, _g107._g109, true, true))
					{
						// Nested type declarations for this member are skipped whole, so their
						// bodies are not requalified; the loop resumes after the block's closing
						// line.
						if (_g2277._g2328(s, "class " + memberName, 0, true) > -1 ||
							_g2277._g2328(s, "interface " + memberName, 0, true) > -1 ||
							_g2277._g2328(s, "enum " + memberName, 0, true) > -1)
						{
							int localTypeTo = _g415.Copyright_LorriVik_g421(statements, n);
							if (localTypeTo > -1)
							{
								n = localTypeTo;
								continue;
							}
						}

						s = _g2277._g2322(s, memberName, currentInterfaceName + "." + memberName, true, true);

						statements[n] = s;
					}
				}
			}
		}

		public void ReplaceReferences(ref string code, System.Collections.Generic.Dictionary<string, string> firstDictionary, System.Collections.Generic.Dictionary<string, string> secondDictionary, _g799 importKind, bool isFirstReference, string fileInScopeName)
		{
			int position = -1;

			while ((position = _g2277.Copyright_LorriVik_g2326(code, memberName, position + 1, true)) > -1)
			{
				if (App.Copyright_LorriVik_g46)
					return;

				string beforeReferenceStr = code.Substring(0, position).TrimEnd();

				// A name preceded by one of these keywords is taken as a local declaration and
				// left alone.
				if (_g2277.Copyright_LorriVik_g2306(beforeReferenceStr, beforeReferenceStr.Length - 1, _g467._g474, false, true) ||
					_g2277.Copyright_LorriVik_g2306(beforeReferenceStr, beforeReferenceStr.Length - 1, _g467._g493, false, true) ||
					_g2277.Copyright_LorriVik_g2306(beforeReferenceStr, beforeReferenceStr.Length - 1, _g467.Copyright_LorriVik_g481, false, true))
				{
					// ignore these, since they are likely part of local code
					continue;
				}
				else if (Copyright_LorriVik_g1706._g1714(code, position)) // confirm precedes: "."
				{
					// The start position skips the dot and the character before the name, so the
					// qualifier ending just before ".member" is read back.
					string staticInterfaceWithOrWithoutPackage = Copyright_LorriVik_g1706._g1713(code, position - 1 - 1/* precedes: "." */);

					// confirm staticInterfaceWithOrWithoutPackage obtained references the target static interface
					if (_g2747._g2850(staticInterfaceWithOrWithoutPackage + "." + memberName, qualifiedName))
					{
						// The import conversion runs on a copy; its output is discarded.
						if (_g2277._g2305(code, 0, "import", true, true))
						{
							// in case import is not used
							string s = code;
							_g3277.Copyright_LorriVik_g3286(ref s, firstDictionary, secondDictionary, importKind, out _);
						}

						if (staticInterfaceWithOrWithoutPackage == interfaceName || _g2253.Copyright_LorriVik_g2261(staticInterfaceWithOrWithoutPackage, "." + interfaceName))
						{
							// rename references to the static interface class and its package and to the field
							int fromIdx = _g2253.Copyright_LorriVik_g2266(code, staticInterfaceWithOrWithoutPackage, position);

							// The package part is whatever precedes the interface name, including
							// its trailing dot; e.g. "p.I" gives "p.".
							string packageOfStaticInterface = staticInterfaceWithOrWithoutPackage.Substring(0, staticInterfaceWithOrWithoutPackage.Length - interfaceName.Length);
							string fromString = staticInterfaceWithOrWithoutPackage + "." + memberName;
							string toString = packageOfStaticInterface + FlattenedName;

							// Occurrences that the check flags are kept as written.
							if (!_g2747._g2864(code, fromIdx, fromString, false))
								code = _g2253._g2255(code, fromIdx, fromString.Length, toString);
						}
					}
				}
				else if (isFirstReference && fileInScopeName == interfaceName) // if first reference to the conversion group file reference of just the field name (without static interface class name) is found
				{
					if (!_g2747._g2864(code, position, memberName, false))
						code = _g2253._g2255(code, position, memberName.Length, FlattenedName);
				}
				else if (_g2747._g2850(memberName, qualifiedName) && !_g3710._g3257._g2375(memberName))
				{
					if (!_g2747._g2864(code, position, memberName, false))
						code = _g2253._g2255(code, position, memberName.Length, ReplacementWithoutPackage);
				}
			}
		}
	}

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

			// Same shape as for members, but the field moves under the fields class; e.g. "p.I.F"
			// yields "p.I_fields.F", and a bare "F" yields "I_fields.F".
			if (_g2253.Copyright_LorriVik_g2261(this.qualifiedName, "." + this.interfaceName + "." + this.fieldName))
				replacementName = this.qualifiedName.Substring(0, this.qualifiedName.Length - 1 - this.interfaceName.Length - 1 - this.fieldName.Length) + "." + Copyright_LorriVik_g3081.FieldsClassName(this.interfaceName) + "." + this.fieldName;
			else
				replacementName = Copyright_LorriVik_g3081.FieldsClassName(this.interfaceName) + "." + this.fieldName;
		}

		public string QualifiedFieldName => Copyright_LorriVik_g3081.FieldsClassName(interfaceName) + "." + fieldName;

		private string ReplacementWithoutPackage
		{
			get
			{
				if (_g2253._g2258(replacementName, Copyright_LorriVik_g3256._g3257._g2192() + "."))
					return replacementName.Substring(Copyright_LorriVik_g3256._g3257._g2192().Length + 1);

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

					if (s.Length > 0 && !_g2277._g2305(s, 0, _g107._g109, true, true))
					{
						// prepend all references, including declarations, with the static interface fields class name
						s = _g2277._g2322(s, fieldName, QualifiedFieldName, true, true);

						statements[n] = s;
					}
				}
			}
		}

		public void ReplaceReferences(ref string code, bool isFirstReference, string fileInScopeName, bool isAsteriskImport)
		{
			// Fields matched by this check are never rewritten in other code.
			if (_g3710._g3257._g2400(fieldName))
				return;

			int position = -1;

			while ((position = _g2277.Copyright_LorriVik_g2326(code, fieldName, position + 1, true)) > -1)
			{
				if (App.Copyright_LorriVik_g46)
					return;

				if (Copyright_LorriVik_g1706._g1714(code, position)) // confirm precedes: "."
				{
					string staticInterfaceWithOrWithoutPackage = Copyright_LorriVik_g1706._g1713(code, position - 1 - 1/* precedes: "." */);

					// confirm staticInterfaceWithOrWithoutPackage obtained references the target static interface
					if (_g2747._g2850(staticInterfaceWithOrWithoutPackage + "." + fieldName, qualifiedName) &&
					    (staticInterfaceWithOrWithoutPackage == interfaceName ||
					     _g2253.Copyright_LorriVik_g2261(staticInterfaceWithOrWithoutPackage, "." + interfaceName)))
					{
						// rename references to the static interface and to the field
						int dotToReferenceIdx = position - 1 /* count "." */ - interfaceName.Length;

						code = _g2253._g2255(code, dotToReferenceIdx, interfaceName.Length + 1 + fieldName.Length, QualifiedFieldName);
					}
				}
				else if (isFirstReference && fileInScopeName == interfaceName) /* this is the first reference of the file-in-scope
																			conversion group file's reference of just the field name
																			(without static interface class name) */
				{
					code = _g2253._g2255(code, position, fieldName.Length, QualifiedFieldName);
				}
				else if (isAsteriskImport || /* in asterisk import conversions, change all references generally */
				         _g2277._g2342(code, position + fieldName.Length) != '=' /* otherwise do not convert if assigning to a static reference */)
				{
					if (_g2747._g2850(fieldName, qualifiedName))
						code = _g2253._g2255(code, position, fieldName.Length, ReplacementWithoutPackage);
				}
			}
		}
	}
}
