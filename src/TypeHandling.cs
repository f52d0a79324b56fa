using System.Collections.Generic;

internal static class TypeHandling {

	/// <summary>
	/// Each Java keyword is replaced only as a whole word, so identifiers such as "bytes" or
	/// "booleanValue" are left alone.
	/// </summary>
	public static string ReplacePrimitiveTypes(string text) {
		foreach (KeyValuePair<string, string> e in PrimitiveTypeMappings) {
			text = StringSearch.ReplaceWord(text, e.Key, e.Value, true, true);
		}

		return text;
	}

	/// <summary>
	/// Returns false when no type name starts the declaration, or when the type is followed by
	/// neither generics, brackets nor a space. On true, remainder holds the text after the type
	/// with the generic and array parts cut out.
	/// </summary>
	public static bool ParseType(string declaration, out string typeName, out string convertedType, out string genericPart, out string arraySuffix, out string remainder) {
		convertedType = "";
		genericPart = "";
		arraySuffix = "";
		remainder = "";

		typeName = TypeNameParser.GetTypeName(declaration, 0);

		if (typeName.Length == 0)
			return false;

		remainder = declaration.Substring(typeName.Length);

		bool b = false;
		if (StringSearch.CharIsAt(remainder, 0, '<', true)) {
			int start = StringSearch.IndexOfChar(remainder, '<', 0);
			if (start > -1) {
				int end = BracketMatcher.FindClosingAngle(remainder, start);
				genericPart = "<" + BracketMatcher.GetAngleContents(remainder, start) + ">";
				b = true;
				// A member access right after the closing angle, as in Map<K,V>.Entry, stays with
				// the generic part; it is removed before the brackets so that start and end still
				// point at them.
				if (remainder.Length > end + 1 && remainder[end + 1] == '.') {
					string member = IdentifierParser.GetIdentifierAt(remainder, end + 1, IdentifierScan.UnaryOps);
					genericPart = genericPart + "." + member;
					remainder = remainder.Remove(end + 1, member.Length + 1);
				}
				remainder = remainder.Remove(start, 1 + end - start);
			}
		}

		if (StringSearch.CharIsAt(remainder, 0, '[', true)) {
			int start = remainder.IndexOf('[');
			int end = BracketMatcher.FindClosingSquare(remainder, start);
			if (end > -1) {
				arraySuffix = remainder.Substring(start, 1 + end - start);
				remainder = remainder.Substring(end + 1);
			}
		}
		else if (!StringStart.StartsWithChar(remainder, ' '))
			return false;

		convertedType = ConvertTypeName(typeName);

		// Wrapping in System.Nullable is skipped for generic types, because it would overwrite
		// genericPart.
		if (Options.NullableOptions.UseNullableForWrappers && ! b) {
			if (JavaTypeInfo.Instance.IsWrapperType(typeName) || (!Options.NullableOptions.RestrictNullableWrappers && JavaTypeInfo.Instance.IsOptionalWrapperType(typeName))) {
				genericPart = "<" + typeName + ">";
				typeName = "System.Nullable";
				convertedType = "System.Nullable";
			}
		}

		return true;
	}

	/// <summary>
	/// Java byte is signed, so it maps to sbyte rather than byte.
	/// </summary>
	private static readonly IReadOnlyDictionary<string, string> PrimitiveTypeMappings = new Dictionary<string, string>() {
		{ "boolean", "bool" },
		{ "byte", "sbyte" }
	};

	public static string ConvertTypeName(string typeName) {
		string converted;
		if (PrimitiveTypeMappings.TryGetValue(typeName, out string v))
			converted = v;
		else if (typeName == "int" || typeName == "long" || typeName == "short" || typeName == "double" || typeName == "float" || typeName == "char")
			converted = typeName;
		else {
			string type = LibraryMappings.GetDotNetType(typeName);
			if (type.Length > 0)
				converted = type;
			else
				converted = typeName;

			// The tracked name is the converted one, and primitives are never recorded.
			if (ConversionState.TrackTypes)
				TypeUsageTracker.RecordType(converted);
		}

		return converted;
	}

	public static string ConvertElementType(string elementType) {
		if (StringStart.StartsWithText(elementType, "ElementType.ANNOTATION_TYPE") || StringStart.StartsWithText(elementType, "ElementType.TYPE"))
			return "AttributeTargets.Class";
		if (StringStart.StartsWithText(elementType, "ElementType.PACKAGE"))
			return "AttributeTargets.Assembly";
		if (StringStart.StartsWithText(elementType, "ElementType.METHOD"))
			return "AttributeTargets.Method";
		if (StringStart.StartsWithText(elementType, "ElementType.CONSTRUCTOR"))
			return "AttributeTargets.Constructor";
		if (StringStart.StartsWithText(elementType, "ElementType.FIELD"))
			return "AttributeTargets.Field";
		if (StringStart.StartsWithText(elementType, "ElementType.PARAMETER"))
			return "AttributeTargets.Parameter";

		ConversionLog.Add(LogCategory.Task, "There is no attribute target in .NET corresponding to " + elementType + ":");
		ConversionLog.EndEntry();
		// The placeholder keeps the output going, and the log entry points to the spot that needs
		// handling.
		return "<missing>" ;
	}

}
