/*
 * Converts type names from the source language into C# names. ParseType splits a declaration into
 * its type name, generic part, array suffix and remaining text, then converts the name with
 * ConvertTypeName. ConvertTypeName checks the fixed primitive table first, keeps the listed
 * primitives as they are, and otherwise asks LibraryMappings and may record the type it used.
 */
using System.Collections.Generic;

internal static class TypeHandling {

	public static string ReplacePrimitiveTypes(string text) {
		foreach (KeyValuePair<string, string> e in PrimitiveTypeMappings) {
			// Each table entry is applied in turn, so "boolean flag" becomes "bool flag".
			text = WordSearch.ReplaceWord(text, e.Key, e.Value, true, true);
		}

		return text;
	}

	public static bool ParseType(string declaration, out string typeName, out string convertedType, out string genericPart, out string arraySuffix, out string remainder) {
		convertedType = "";
		genericPart = "";
		arraySuffix = "";
		remainder = "";

		typeName = TypeParsing.GetTypeName(declaration, 0);

		if (typeName.Length == 0)
			return false;

		// Example: "List<String> x" gives typeName "List" and remainder "<String> x".
		remainder = declaration.Substring(typeName.Length);

		bool hasGenericPart = false;
		if (WordSearch.IsNextNonSpaceChar(remainder, 0, '<', true)) {
			int start = TextSearch.IndexOfText(remainder, "<", 0);
			if (start > -1) {
				int end = Brackets.FindClosingAngleBracket(remainder, start);
				genericPart = "<" + Brackets.GetInnerText(remainder, start) + ">";
				hasGenericPart = true;
				// A member after the generic part, as in "Map<K,V>.Entry e", gives genericPart
				// "<K,V>.Entry".
				if (remainder.Length > end + 1 && remainder[end + 1] == '.') {
					string member = Identifiers.GetIdentifierAt(remainder, end + 2);
					genericPart = genericPart + "." + member;
					// The later text is removed first, so start and end still point at the angle
					// brackets for the next removal.
					remainder = remainder.Remove(end + 1, member.Length + 1);
				}
				remainder = remainder.Remove(start, 1 + end - start);
			}
		}

		// "int[] a" gives arraySuffix "[]" and remainder " a". Without brackets, text such as
		// "String(" that doesn't go on with a space is rejected.
		if (WordSearch.IsNextNonSpaceChar(remainder, 0, '[', true)) {
			int start = remainder.IndexOf('[');
			int end = Brackets.FindClosingSquareBracket(remainder, start);
			if (end > -1) {
				arraySuffix = remainder.Substring(start, 1 + end - start);
				remainder = remainder.Substring(end + 1);
			}
		}
		else if (!StringUtil.StartsWith(remainder, " "))
			return false;

		convertedType = ConvertTypeName(typeName);

		// Only a type with no generic part is wrapped: "int" becomes System.Nullable with
		// genericPart "<int>".
		if (Options.Instance.UseNullableReturnTypes && !hasGenericPart) {
			if (TypeDatabase.Instance.IsPrimitiveType(typeName) || (!Options.Instance.NullableForPrimitivesOnly && TypeDatabase.Instance.IsValueType(typeName))) {
				genericPart = "<" + convertedType + ">";
				typeName = "System.Nullable";
				convertedType = "System.Nullable";
			}
		}

		return true;
	}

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
			// An empty result means there is no library mapping, so the name is kept.
			string type = LibraryMappings.GetDotNetType(typeName);
			if (type.Length > 0)
				converted = type;
			else
				converted = typeName;

			// Only this branch records types; table entries and the listed primitives are never
			// tracked.
			if (ConversionState.TrackTypes)
				TypeUsageTracker.RecordType(converted);
		}

		return converted;
	}

	public static string ConvertElementType(string elementType) {
		// The "TYPE_" check stops names such as TYPE_USE from being treated as TYPE, so they reach
		// the warning.
		if (StringUtil.StartsWith(elementType, "ElementType.ANNOTATION_TYPE") || (StringUtil.StartsWith(elementType, "ElementType.TYPE") && !StringUtil.StartsWith(elementType, "ElementType.TYPE_")))
			return "AttributeTargets.Class";
		if (StringUtil.StartsWith(elementType, "ElementType.PACKAGE"))
			return "AttributeTargets.Assembly";
		if (StringUtil.StartsWith(elementType, "ElementType.METHOD"))
			return "AttributeTargets.Method";
		if (StringUtil.StartsWith(elementType, "ElementType.CONSTRUCTOR"))
			return "AttributeTargets.Constructor";
		if (StringUtil.StartsWith(elementType, "ElementType.FIELD"))
			return "AttributeTargets.Field";
		if (StringUtil.StartsWith(elementType, "ElementType.PARAMETER"))
			return "AttributeTargets.Parameter";

		// Any constant not matched above adds a task warning and yields the placeholder
		// "<missing>".
		ConversionNotes.Add(new Warning("There is no attribute target in .NET corresponding to " + elementType + ":", WarningLevel.Task, false));
		return "<missing>" ;
	}

}
