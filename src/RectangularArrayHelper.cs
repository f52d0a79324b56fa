/// <summary>
/// Collects each element type and rank that needs a rectangular jagged array, and emits a helper
/// class holding one creation method per distinct combination. Register records combinations in a
/// static dictionary until Reset clears it; Code wraps the output of each
/// ArrayTypeInfo.GenerateMethod in a C# static class or a C++ class with a public section, and
/// FileName and ClassName name what is emitted. The language produced follows App.IsJavaToCSharp
/// and App.IsJavaToCpp.
/// </summary>
static class RectangularArrayHelper
{
	private static readonly System.Collections.Generic.Dictionary<string, ArrayTypeInfo> _arrayTypes = new System.Collections.Generic.Dictionary<string, ArrayTypeInfo>();

	public static void Reset()
	{
		_arrayTypes.Clear();
	}

	public static void Register(string typeName, string genericParameter, System.Collections.Generic.IReadOnlyList<string> sizes)
	{
		_g3223._g3230(_g3222._g1834);

		// For int with two sizes the key is int2; List with a type parameter and three sizes gives
		// ListGeneric3. A repeat registration of a key is ignored.
		string key = typeName + (genericParameter.Length > 0 ? "Generic" : "") + sizes.Count.ToString();
		if (!_arrayTypes.ContainsKey(key))
		{
			_arrayTypes.Add(key, new ArrayTypeInfo(typeName, genericParameter, sizes.Count));
		}
	}

	public static string ClassName
	{
		get
		{
			return "RectangularArrays";
		}
	}

	public static string FileName
	{
		get
		{
			// C++ output goes to a fixed header name; other targets take the target file
			// extension.
			if (App.IsJavaToCpp)
			{
				return "helper_rectangular_arrays.h";
			}

			return "HelperRectangularArrays" + App.sTargetFileExt;
		}
	}

	/// <summary>
	/// Dotted names are split, and each part is passed through CodeText._g2312 before the parts are
	/// joined. This keeps the result a valid identifier, for example "Rectangular" + the processed
	/// parts + "Array".
	/// </summary>
	public static string MethodName(string typeName)
	{
		if (typeName.IndexOf('.') > -1)
		{
			string[] parts = CodeText.Split(typeName, '.', false);
			typeName = "";
			for (int i = 0; i < parts.Length; i++)
			{
				typeName += CodeText._g2312(parts[i].Trim());
			}
		}
		else
		{
			typeName = CodeText._g2312(typeName);
		}

		return "Rectangular" + typeName + "Array";
	}

	private static string HeaderComment
	{
		get
		{
			// The last line has no line break; Code adds one before the class declaration.
			return LineComments.Marker + " ----------------------------------------------------------------------------------------\r\n" +
				LineComments.Marker + " Copyright © " + CopyrightInfo.CopyrightYearRange(App.ProductName) + " LorriVik, Inc.\r\n" +
				LineComments.Marker + " This class can be used by anyone provided that the copyright notice remains intact.\r\n" +
				LineComments.Marker + "\r\n" +
				LineComments.Marker + " This class includes methods to convert Java rectangular arrays (jagged arrays\r\n" +
				LineComments.Marker + " with inner arrays of the same length).\r\n" +
				LineComments.Marker + " ----------------------------------------------------------------------------------------";
		}
	}

	public static string Code
	{
		get
		{
			// With nothing registered, no helper class is produced at all.
			if (_arrayTypes.Count > 0)
			{
				string code = "";
				code += HeaderComment;

				if (App.IsJavaToCSharp)
				{
					code += "\r\ninternal static class " + ClassName + "\r\n{";
				}
				else if (App.IsJavaToCpp)
				{
					code += "\r\nclass ";
					code += ClassName + "\r\n{";
					code += "\r\npublic:";
				}

				bool hasMethod = false;

				foreach (string key in _arrayTypes.Keys)
				{
					// The first method follows the opening line after one line break, later ones
					// after a blank line.
					if (hasMethod)
					{
						code += "\r\n";
					}
					else
					{
						hasMethod = true;
					}

					code += "\r\n" + _arrayTypes[key].GenerateMethod();
				}

				if (App.IsJavaToCSharp)
				{
					code += "\r\n}";
				}
				else if (App.IsJavaToCpp)
				{
					code += "\r\n};";
				}

				return code;
			}

			return "";
		}
	}

	private sealed class ArrayTypeInfo
	{
		private readonly string _typeName;
		private readonly string _genericParameter;
		private readonly int _rank;
		private readonly bool _exactPointerDepth;

		public ArrayTypeInfo(string typeName, string genericParameter, int rank)
		{
			_typeName = typeName;
			_genericParameter = genericParameter;
			_rank = rank;
		}

		public string GenerateMethod()
		{
			// A type parameter makes the element type generic over T; C# appends <T> to the method
			// name, while C++ emits a template line before the method instead.
			string typeParameter = _genericParameter.Length > 0 ? "<T>" : "";
			string elementType = _typeName + typeParameter;
			int rank = _rank;
			string method = "", arrayType = "";

			if (App.IsJavaToCSharp)
			{
				arrayType = elementType + CodeText.Repeat(rank, "[]");
				method = StringConversions.Indent + "public static " + arrayType;
				method += " " + RectangularArrayHelper.MethodName(_typeName) + typeParameter + "(";
			}
			else if (App.IsJavaToCpp)
			{
				// C++ pointer depth is rank plus one unless _exactPointerDepth is set, so for int
				// at rank 2 the return type is int*** with levels new int**[size1] and new
				// int*[size2] {}; with the flag set they are int**, new int*[size1] and new
				// int[size2] {}.
				if (_exactPointerDepth)
				{
					arrayType = elementType + CodeText.Repeat(rank, "*");
				}
				else
				{
					arrayType = elementType + CodeText.Repeat(1 + rank, "*");
				}

				if (typeParameter.Length > 0)
				{
					method = StringConversions.Indent + "template<typename T>\r\n";
				}

				method += StringConversions.Indent + "static " + arrayType + " " + RectangularArrayHelper.MethodName(_typeName) + "(";
			}

			// One int parameter per dimension, named size1, size2 and so on up to the rank.
			for (int dimension = 1; dimension <= rank; dimension++)
			{
				if (dimension > 1)
				{
					method += ", ";
				}

				method += "int size" + dimension;
			}

			method += ")";
			method += "\r\n" + StringConversions.Indent + "{";

			string arrayName = "newArray", indent = "";
			for (int dimension = 1; dimension <= rank; dimension++)
			{
				// Dimensions 1 and 2 each add one indent level; deeper ones add two, one for the
				// if guard and one for the loop it wraps.
				if (dimension == 1 || dimension == 2)
				{
					indent += StringConversions.Indent;
				}
				else
				{
					indent += CodeText.Repeat(2, StringConversions.Indent);
				}

				string indexName = "array" + dimension;
				string sizeName = "size" + dimension;

				if (App.IsJavaToCSharp)
				{
					if (dimension == 1)
					{
						method += "\r\n" + StringConversions.Indent + StringConversions.Indent + arrayType + " " + arrayName;
					}
					else
					{
						string indexer = "";
						for (int outer = 1; outer < dimension; outer++)
						{
							indexer += "[array" + outer + "]";
						}
						method += "\r\n" + indent + StringConversions.Indent + arrayName + indexer;
					}

					// For int at rank 3, dimension 1 emits int[][][] newArray = new
					// int[size1][][]; and dimension 2 emits newArray[array1] = new int[size2][];.
					method += " = new " + elementType + "[" + sizeName + "]" + CodeText.Repeat(rank - dimension, "[]") + ";";
				}
				else if (App.IsJavaToCpp)
				{
					if (dimension == 1)
					{
						method += "\r\n" + StringConversions.Indent + StringConversions.Indent + arrayType + " " + arrayName;
					}
					else
					{
						string indexer = "";
						for (int outer = 1; outer < dimension; outer++)
						{
							indexer += "[array" + outer + "]";
						}
						method += "\r\n" + indent + StringConversions.Indent + arrayName + indexer;
					}

					if (_exactPointerDepth)
					{
						method += " = new " + elementType + CodeText.Repeat(rank - dimension, "*") + "[" + sizeName + "]";
					}
					else
					{
						method += " = new " + elementType + CodeText.Repeat(1 + rank - dimension, "*") + "[" + sizeName + "]";
					}
					// Only the innermost allocation gets {}, which value-initializes its elements.
					if (dimension == rank)
					{
						method += " {}";
					}
					method += ";";
				}

				if (dimension < rank)
				{
					string loopIndent;
					if (dimension + 1 > 2)
					{
						loopIndent = indent + StringConversions.Indent + StringConversions.Indent;
					}
					else
					{
						loopIndent = indent + StringConversions.Indent;
					}

					string nextSizeName = "size" + (dimension + 1);
					// From the third dimension on, the loop filling that level is wrapped in if
					// (sizeN > -1), so at rank 3 a size3 of -1 leaves every newArray[i][j]
					// unallocated while the outer two levels are still built.
					if (dimension + 1 > 2)
					{
						method += "\r\n" + indent + StringConversions.Indent + "if (" + nextSizeName + " > -1)";
						method += "\r\n" + indent + StringConversions.Indent + "{";
					}
					method += "\r\n" + loopIndent + "for (int " + indexName + " = 0; " + indexName + " < " + sizeName + "; " + indexName + "++)";
					method += "\r\n" + loopIndent + "{";
				}
			}

			// Closes the blocks opened above, innermost first, undoing the indentation: dimension
			// 2 strips one level and closes its loop, deeper ones strip two and close both the
			// loop and its if guard.
			for (int dimension = rank; dimension > 1; dimension--)
			{
				if (dimension == 2)
				{
					if (indent.Length >= StringConversions.Indent.Length)
					{
						indent = indent.Substring(StringConversions.Indent.Length);
					}
				}
				else if (indent.Length >= StringConversions.Indent.Length * 2)
				{
					indent = indent.Substring(StringConversions.Indent.Length * 2);
				}

				string closingIndent;
				if (dimension > 2)
				{
					closingIndent = indent + StringConversions.Indent + StringConversions.Indent;
				}
				else
				{
					closingIndent = indent + StringConversions.Indent;
				}
				method += "\r\n" + closingIndent + "}";
				if (dimension > 2)
				{
					method += "\r\n" + indent + StringConversions.Indent + "}";
				}
			}

			method += "\r\n";
			method += "\r\n" + StringConversions.Indent + StringConversions.Indent + "return " + arrayName + ";";

			method += "\r\n" + StringConversions.Indent + "}";

			return method;
		}
	}
}
