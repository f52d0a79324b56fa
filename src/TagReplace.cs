/*
 * Tracks the replace state and tag state for one conversion unit and writes scoper lines into a
 * StringBuilder. When the state is one of the enum-constant blocks and an outer enum type was
 * found, it wraps those lines in inner-enum open and close markers. The constructor resolves that
 * outer type once from the given SourceFile. TestScoper may later set OuterEnumTypeName, rewrite
 * the scoper to read innerEnumValue and record this in DidModifyInnerEnum. Clone returns a
 * memberwise copy so callers can branch the state.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class TagReplace
{
	public ReplaceState CurrentReplaceState { get; private set; }
	public TagState UnitTagState { get; private set; }

	/// <summary>
	/// Stays empty when no outer file is given, and NonscopeTagHandler skips both marker steps
	/// while it is empty.
	/// </summary>
	private readonly string _outerEnumType = "";
	private bool didModifyInnerEnum = false;
	public bool DidModifyInnerEnum { get { return didModifyInnerEnum; } }

	public TagReplace(ReplaceState replaceState, SourceFile outerFile)
	{
		CurrentReplaceState = replaceState;
		UnitTagState = TagState.HeaderState;
		if (outerFile != null)
		{
			SourceFile.GetOuterFile(CurrentReplaceState, outerFile, out _outerEnumType);
		}
	}

	public TagReplace(ReplaceState replaceState, TagState forceState, SourceFile outerFile) : this(replaceState, outerFile)
	{
		UnitTagState = forceState;
	}

	public TagReplace Clone
	{
		get
		{
			// MemberwiseClone copies every field shallowly, including the inner-enum flag and the
			// outer type names found so far.
			return (TagReplace)MemberwiseClone();
		}
	}

	public void SetWaitingForClosingBrace()
	{
		UnitTagState = TagState.WaitingForClosingBrace;
	}

	public void ConvertElseToElseIf()
	{
		if (CurrentReplaceState == ReplaceState.ElseBlock)
		{
			CurrentReplaceState = ReplaceState.ElseIfBlock;
		}
	}

	public void NonscopeTagHandler(string SCOPER, List<string> lines, int row, StringBuilder sb, ref string prevIfEnumDesc, bool scoper)
	{
		if (AddInnerEnumCloseScope(CurrentReplaceState) && _outerEnumType.Length > 0)
		{
			AddCloseScoper(sb, ConversionMarkers.INNER_ENUM_MARKER + _outerEnumType + ParseHelperClass.OPEN_BRACE + ":", true, lines, row);
		}
		if (scoper)
		{
			sb.Append("\r\n" + SCOPER);
		}
		else
		{
			// When scoper is false, TrimEnd removes every trailing semicolon, so "x = 1;;" becomes
			// "x = 1".
			sb.Append("\r\n" + SCOPER.TrimEnd(new char[] { ';' }));
		}

		if (AddInnerEnumCloseScope(CurrentReplaceState) && _outerEnumType.Length > 0)
		{
			AddCloseScoper(sb, _outerEnumType + ParseHelperClass.CLOSE_BRACE + ":", false, lines, row);
		}

		if (prevIfEnumDesc.Length > 0)
		{
			sb.Append(" " + SyntaxConstants.LINE_COMMENT + prevIfEnumDesc);
			// Cleared through ref so that the caller's pending description is appended once only.
			prevIfEnumDesc = "";
		}
	} //NonscopeTagHandler

	public void TestScoper(ref string SCOPER)
	{
		int parenPos = SCOPER.IndexOf('(');
		string type, targs, rest;
		if (parenPos > -1)
		{
			if (ParseInstance.GetNewClassOrRecordType(StringHelper.SubstringFrom(SCOPER, parenPos), out type, out targs, out rest, false, false))
			{
                if (Options.Instance.allowNullableForRightUnaryOperand && type == "System.Nullable" && targs.Length > 0)
                {
                    string typeArg = StringHelper.SubstringFrom(targs, 0);
                    if (KnownTypes.ExtendedEmu.IsKnownType(typeArg))
                    {
                        OuterEnumTypeName = typeArg;
                    }
                }
                else if (KnownTypes.ExtendedEmu.IsKnownType(type))
                {
                    OuterEnumTypeName = type;
                }
                if (OuterEnumTypeName.Length > 0 && Options.Instance.convertComplexEnums && KnownTypes.ExtendedEmu.TypeContainsShadowEnum(OuterEnumTypeName))
                {
                    didModifyInnerEnum = true;
                    // Drops the last character, whatever it is, and appends ".innerEnumValue)".
                    // For example, "f(x)" becomes "f(x.innerEnumValue)".
                    SCOPER = SCOPER.Substring(0, SCOPER.Length - 1) + ".innerEnumValue)";
                }
            }
		}
	} // TestScoper

	public string OuterEnumTypeName { get; private set; } = "";


    private static bool AddInnerEnumCloseScope(ReplaceState readTagState)
	{
		switch (readTagState)
		{
			case ReplaceState.EnumConstantBlock:
			case ReplaceState.EnumConstantIfBlock:
			case ReplaceState.EnumConstantElseBlock:
				return true;
			default:
				return false;
		}
	} // AddInnerEnumCloseScope

	/// <summary>
	/// Appends a semicolon for the opening marker, at the last line, or when the next non-empty,
	/// non-directive line is missing or starts with '}'. In every other case the marker is written
	/// without one.
	/// </summary>
	private static void AddCloseScoper(StringBuilder sb, string scoper, bool addClose, List<string> lines, int row)
	{
		bool NoCloseBrace = false;
		if (addClose)
		{
			NoCloseBrace = true;
		}
		else if (row < lines.Count - 1)
		{
			int nextRow = GeneralUtilities.GetNextNonEmptyOrPreprocessorDirectiveLineIndex(lines, row + 1);
			if (nextRow == -1)
			{
				NoCloseBrace = true;
			}
			else if (CharHelper.IsCharAt(lines[nextRow], 0, '}', true))
			{
				NoCloseBrace = true;
			}
		}
		else
		{
			NoCloseBrace = true;
		}
		sb.Append("\r\n" + scoper + (NoCloseBrace ? ";" : ""));
	} //AddCloseScoper

} // TagReplace
