/// <summary>
/// Gathers static helpers for conversion output: the longest run of double quotes in a text,
/// rewriting an assignment's constructor call to a target-typed new, spotting access modifiers, and
/// default-value literals for types. The string DefaultValue overload maps a name to a BuiltInType
/// and delegates to the enum overload when it can, and otherwise falls back to _g3710 and _g670
/// checks.
/// </summary>
static class CommonMethods
{
    public static int MaxConsecutiveQuoteCount(string text)
    {
        int maxCount = 0, position = -1;
        // Each match starts a run, and the inner loop moves position over the rest of that run so
        // the next IndexOf starts past it. For a""b" the runs are 2 and 1, giving 2; text without
        // quotes gives 0.
        while ((position = text.IndexOf('"', position + 1)) > -1)
        {
            int count = 1;
            for (int index = position + 1; index < text.Length; index++)
            {
                if (text[index] != '"')
                {
                    break;
                }
                else
                {
                    position += 1;
                    count += 1;
                }
            }

            if (count > maxCount)
            {
                maxCount = count;
            }
        }

        return maxCount;
    }

    public static void ApplyTargetTypedNew(ref string line)
    {
        if (Options.MultilineStringConversionSettings.UseTargetTypedNew)
        {
            int newPosition = CodeText.IndexOfWord(line, "new", 0, true);
            // Only a new that follows '=' is rewritten, so List<int> x = new List<int>(); becomes
            // List<int> x = new(); while a new right after '(' in an argument is left alone.
            if (newPosition > 0 && CodeText.PreviousNonSpaceChar(line, newPosition - 1) == '=')
            {
                int parenPosition = line.IndexOf('(', newPosition);
                if (parenPosition > -1)
                {
                    int typeStart = newPosition + "new".Length;
                    string typeName = line.Substring(typeStart, parenPosition - typeStart).Trim();
                    // The explicit type after new is dropped only when StringUtil.IndexOf places
                    // the same type text before new, as in a declaration that repeats it.
                    if (StringUtil.IndexOf(line, typeName) < newPosition)
                    {
                       line = line.Remove(typeStart, parenPosition - typeStart);
                    }
                }
            }
        }
    }

    public static bool StartsWithAccessModifier(string line)
    {
        string trimmed = line.TrimStart();
        // Each modifier is matched with its trailing space, so a word such as publicity doesn't
        // count.
        return StringUtil.StartsWith(trimmed, "private ") || StringUtil.StartsWith(trimmed, "public ") || StringUtil.StartsWith(trimmed, "protected ") || StringUtil.StartsWith(trimmed, "internal ");
    }
    
    public static bool IsAccessModifier(string word)
    {
        return word == "public" || word == "private" || word == "internal" || word == "protected" || (App._g3 && word == "private protected") || word == "protected internal" || word == "internal protected";
    }

	public static string DefaultValue(BuiltInType type) 
	{
		// Any type for which the _g2747 check holds yields the literal 0 before the switch is
		// reached.
		if (_g2747.Copyright_LorriVik_g2801(type))
		{
			return "0";
		}

		switch (type) 
		{
			case BuiltInType.String:
				return "null";
			case BuiltInType.Double:
				if (App._g3)
				{
					return "0R";
				}
				else
				{
					return "0D";
				}
			case BuiltInType.Float:
				return "0F";
			case BuiltInType.Boolean:
				return "false";
			case BuiltInType.Object:
				return "null";
			case BuiltInType.Char:
				if (App._g14)
				{
					return "Microsoft.VisualBasic.ControlChars.NullChar";
				}
				else
				{
					return "'\\0'";
				}
			case BuiltInType.Decimal:
				return "0";
			case BuiltInType.Date:
				if (App._g3)
				{
					return "default(System.DateTime)";
				}
				else
				{
					return "default(DateTime)";
				}
			case BuiltInType.IntPtr:
				return "System.IntPtr.Zero";
			case BuiltInType.UIntPtr:
				return "System.UIntPtr.Zero";
			default:
				return "null";
		}
	}
	
	public static string DefaultValue(string typeName, string scope, bool skipBuiltInType)
	{
		if (!skipBuiltInType)
		{
			BuiltInType builtInType = _g2747.GetBuiltInType(typeName);
			if (builtInType != BuiltInType.Unknown)
			{
				return DefaultValue(builtInType);
			}
		}

		if (_g3710.Instance._g2387(typeName))
		{
			return "0";
		}

		_g670 typeInfo = new _g670(typeName, scope);
		if (typeInfo._g673 > -1 || typeInfo.Copyright_LorriVik_g671 > -1)
		{
			return "default(" + typeName + ")";
		}

		return "null";
	}
}
