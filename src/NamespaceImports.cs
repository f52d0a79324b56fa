/// <summary>
/// Tracks which namespaces a converted file needs: ProcessLine strips known namespace qualifiers
/// from each line and marks the matching entries used, and Directives or GetMissingDirectives then
/// turn the used entries into using or Imports lines. The constructor picks the namespace list, and
/// the type names each may qualify, from the App target flags. Linq is tracked apart through a
/// static flag set by RequireLinq; it is shared by every instance and reset whenever one is
/// constructed, so construction must precede the RequireLinq calls for a file.
/// </summary>
sealed class NamespaceImports
{
	private readonly System.Collections.Generic.List<NamespaceEntry> _namespaces;
	/// <summary>
	/// Static, unlike the entry list, so RequireLinq needs no instance.
	/// </summary>
	private static bool _linqRequired;
	
	public NamespaceImports()
    {
		// Clears a Linq requirement left by any earlier instance.
		_linqRequired = false;
		
		if (App._g3)
        {
			_namespaces = new System.Collections.Generic.List<NamespaceEntry>
			{
				new NamespaceEntry("System", new System.Collections.Generic.List<string> { "Array", "Convert", "DateTime", "Math", "MathF", "StringComparison", "Nullable" }),
				new NamespaceEntry("System.Windows.Forms", new System.Collections.Generic.List<string> { "MessageBox", "DialogResult" })
			};
        }
		else if (App._g4)
        {
			_namespaces = new System.Collections.Generic.List<NamespaceEntry>
			{
				new NamespaceEntry("System", new System.Collections.Generic.List<string> { "DateTime", "Environment", "Math", "MathF", "Nullable" }),
				new NamespaceEntry("Microsoft.VisualBasic", new System.Collections.Generic.List<string> { "Constants", "ControlChars", "Strings" })
			};
        }
		else if (App.IsJavaToCSharp)
        {
			_namespaces = new System.Collections.Generic.List<NamespaceEntry>();
			_namespaces.Add(new NamespaceEntry("System", new System.Collections.Generic.List<string>{"Array", "Console", "Convert", "DateTime", "DayOfWeek", "Enum", "Environment", "Exception",
				"ICloneable", "IComparable", "Math", "MidpointRounding", "NonSerialized", "Obsolete", "Random", "Serializable", "StringComparer", "StringComparison", "TimeSpan", "Type"}));
			_namespaces.Add(new NamespaceEntry("System.Collections", new System.Collections.Generic.List<string>{"ArrayList", "BitArray", "DictionaryEntry", "Hashtable"}));
			_namespaces.Add(new NamespaceEntry("System.Collections.Concurrent", new System.Collections.Generic.List<string>{"ConcurrentDictionary"}));
			_namespaces.Add(new NamespaceEntry("System.Collections.Generic", new System.Collections.Generic.List<string>{"Comparer", "Dictionary", "HashSet", "ICollection", "IComparer", "IDictionary",
				"IEnumerable", "IEnumerator", "IList", "ISet", "KeyValuePair", "LinkedList", "List", "SortedDictionary", "SortedSet", "Stack"}));
			_namespaces.Add(new NamespaceEntry("System.Diagnostics", new System.Collections.Generic.List<string>{"Debug"}));
			_namespaces.Add(new NamespaceEntry("System.Globalization", new System.Collections.Generic.List<string>{"UnicodeCategory"}));
			_namespaces.Add(new NamespaceEntry("System.IO", new System.Collections.Generic.List<string>{"Directory", "File", "FileAccess", "FileMode", "FileStream", "MemoryStream", "Path", "Stream", "StreamReader", "StreamWriter", "FileStream_Output", "FileStream_Input", "MemoryStream_Output", "MemoryStream_Input", "Stream_Output", "Stream_Input", "StreamWriter_BufferedWriter", "StreamWriter_OutputStreamWriter", "StreamWriter_FileWriter", "StreamReader_BufferedReader", "StreamReader_OutputStreamReader", "StreamReader_FileReader"}));
			_namespaces.Add(new NamespaceEntry("System.Linq", new System.Collections.Generic.List<string>{"Enumerable"}));
			_namespaces.Add(new NamespaceEntry("System.Numerics", new System.Collections.Generic.List<string>{"BigInteger"}));
			_namespaces.Add(new NamespaceEntry("System.Reflection", new System.Collections.Generic.List<string>{"BindingFlags"}));
			// With no type names, this entry lets RemoveQualifier strip any
			// System.Runtime.InteropServices. prefix, whatever type follows it.
			_namespaces.Add(new NamespaceEntry("System.Runtime.InteropServices", new System.Collections.Generic.List<string>{}));
			_namespaces.Add(new NamespaceEntry("System.Text", new System.Collections.Generic.List<string>{"Encoding", "StringBuilder"}));
			_namespaces.Add(new NamespaceEntry("System.Threading", new System.Collections.Generic.List<string>{"Monitor", "Thread", "ThreadStart"}));
        }
		else if (App._g8)
        {
			_namespaces = new System.Collections.Generic.List<NamespaceEntry>
			{
				new NamespaceEntry("System", new System.Collections.Generic.List<string> { "Action", "Array", "Byte", "CharEnumerator", "Console", "Convert",
					"Func", "IntPtr", "Math", "MathF", "MidpointRounding", "Nullable", "StringComparison", "Tuple", "UIntPtr" }),
				new NamespaceEntry("System.Collections.Generic", new System.Collections.Generic.List<string> { "List", "SortedDictionary",
					"Dictionary", "LinkedList", "Stack", "Queue", "SortedSet", "HashSet", "IReadOnlyList", "IReadOnlyDictionary" }),
				new NamespaceEntry("System.Diagnostics", new System.Collections.Generic.List<string> { "Debug" }),
				new NamespaceEntry("System.Diagnostics.Contracts", new System.Collections.Generic.List<string> { "Contract" }),
				new NamespaceEntry("System.Numerics", new System.Collections.Generic.List<string> { "Complex" })
			};
        }
    }

    public NamespaceImports Clone
    {
	    get
	    {
		    // MemberwiseClone is shallow: the clone shares this _namespaces list and its entries,
		    // so Used flags set through either copy show in both.
		    return (NamespaceImports)MemberwiseClone();
	    }
    }

    public static void RequireLinq()
    {
        _linqRequired = true;
    }

    /// <summary>
    /// Does nothing unless App.IsJavaToCSharp is set; only that target's list contains this namespace.
    /// </summary>
    public void UseCollectionsGeneric()
    {
        if (App.IsJavaToCSharp)
        {
	        foreach (NamespaceEntry entry in _namespaces)
	        {
		        if (entry.Name == "System.Collections.Generic")
		        {
			        entry.Used = true;
			        return;
		        }
	        }
        }
    }

    /// <summary>
    /// Like UseCollectionsGeneric, acts only for the Java-to-C# list and marks the first entry with
    /// this name.
    /// </summary>
    public void UseInteropServices()
    {
        if (App.IsJavaToCSharp)
        {
	        foreach (NamespaceEntry entry in _namespaces)
	        {
		        if (entry.Name == "System.Runtime.InteropServices")
		        {
			        entry.Used = true;
			        return;
		        }
	        }
        }
    }

    public void ProcessLine(ref string line)
    {
	    // Existing Imports lines keep their qualified names, so a directive isn't rewritten into a
	    // shorter one.
	    if (App.IsVisualBasicTarget && StringUtil.StartsWith(line, "Imports "))
        {
	        return;
        }

	    foreach (NamespaceEntry entry in _namespaces)
	    {
		    // Every entry is tried on every line in list order, and an entry, once marked used,
		    // stays used.
		    if (RemoveQualifier(ref line, entry))
		    {
			    entry.Used = true;
		    }
	    }
    }

    private bool RemoveQualifier(ref string line, NamespaceEntry entry)
    {
	    // A line with no dot can hold no qualifier, so the search is skipped.
	    if (line.IndexOf('.') == -1)
	    {
		    return false;
	    }

	    bool removed = false;
	    int position = -1;
	    // After a removal, position points at the start of the former type name, and the search
	    // resumes one character further on.
	    while ((position = CodeText.IndexOfWord(line, entry.Name, position + 1, true)) > -1)
	    {
		    // On cancellation the method stops and reports false, so this call marks nothing used.
		    if (App.CancellationRequested)
            {
		        return false;
            }

		    // A name not followed by a dot is not a qualifier and is left in place.
		    if (CodeText.NextNonSpaceChar(line, position + entry.Name.Length) == '.')
		    {
			    bool canRemove = false;

			    int typeStart = position + entry.Name.Length + 1;
			    // With type names, the identifier after the dot must be one of them and none of
			    // the five _g3710.Instance checks may hold for it; with an empty list any
			    // qualifier of this name is removed.
			    if (entry.TypeNames.Count > 0)
			    {
				    string typeName = IdentifierUtility.GetIdentifierAt(line, typeStart);
				    if (typeName.Length > 0)
				    {
					    foreach (string knownType in entry.TypeNames)
					    {
						    if (typeName == knownType && !_g3710.Instance._g2394(knownType) && !_g3710.Instance._g2412(knownType) && !_g3710.Instance._g2400(knownType) && !_g3710.Instance._g2415(knownType) && !_g3710.Instance._g2404(knownType))
						    {
							    canRemove = true;
							    break;
						    }
					    }
				    }
			    }
			    else
			    {
				    canRemove = true;
			    }

				if (canRemove)
				{
					// Removes the namespace and the dot after it: with the System entry listing
					// Math, and Math passing the checks, System.Math.Abs(x) becomes Math.Abs(x).
					line = line.Remove(position, entry.Name.Length + 1);
					removed = true;
				}
		    }
	    }

	    return removed;
    }
    
    /// <summary>
    /// The order follows _namespaces, and System.Linq comes last unless its entry was used; it is
    /// listed once. When neither
    /// output-language flag is set, no per-entry directives are added, but a Linq requirement still
    /// yields an Imports line.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> Directives
    {
	    get
	    {
		    // Built on each read, so it reflects entries marked used after an earlier read.
		    System.Collections.Generic.List<string> directives = new System.Collections.Generic.List<string>();
		    foreach (NamespaceEntry entry in _namespaces)
		    {
			    if (entry.Used)
			    {
				    if (App.IsCSharpTarget)
				    {
					    directives.Add("using " + entry.Name + ";");
				    }
				    else if (App.IsVisualBasicTarget)
				    {
					    directives.Add("Imports " + entry.Name);
				    }
			    }
		    }

		    if (_linqRequired && !directives.Contains(LinqDirective))
		    {
			    directives.Add(LinqDirective);
		    }

		    return directives;
	    }
    }

	/// <summary>
	/// Any target other than C# gets the Imports form.
	/// </summary>
	private static string LinqDirective => App.IsCSharpTarget ? "using System.Linq;" : "Imports System.Linq";

	/// <summary>
	/// Only directives not already present in code are returned, joined by CRLF. The Linq directive
	/// is appended when neither the code nor the directives before it hold it.
	/// </summary>
	public string GetMissingDirectives(System.Text.StringBuilder code)
	{
		string result = "";
		foreach (NamespaceEntry entry in _namespaces)
		{
			if (entry.Used)
			{
				if (App.IsCSharpTarget)
				{
					string usingDirective = "using " + entry.Name + ";";
					// A directive already found anywhere in the code is left out of the result.
					if (CodeText.IndexOfCode(code.ToString(), usingDirective, 0, true) == -1)
					{
						if (result.Length > 0)
						{
							result += "\r\n";
						}

						result += usingDirective;
					}
				}
				else if (App.IsVisualBasicTarget)
				{
					string importsDirective = "Imports " + entry.Name;
					// Appending the line end keeps Imports System from matching inside Imports
					// System.Text, where the name runs on past the match.
					if (CodeText.IndexOfCode(code.ToString(), importsDirective + "\r\n", 0, true) == -1)
					{
						if (result.Length > 0)
						{
							result += "\r\n";
						}

						result += importsDirective;
					}
				}
			}
		}

		// As with the entries, an Imports directive is matched with its line end.
		if (_linqRequired && CodeText.IndexOfCode(code.ToString() + "\r\n" + result + "\r\n", LinqDirective + (App.IsCSharpTarget ? "" : "\r\n"), 0, true) == -1)
		{
			if (result.Length > 0)
			{
				result += "\r\n";
			}

			result += LinqDirective;
		}

		return result;
	}

    /// <summary>
    /// One namespace with the type names it may be stripped from; Used is set by ProcessLine or the
    /// Use methods and read when directives are built.
    /// </summary>
    sealed class NamespaceEntry
	{
		public bool Used;
		public string Name { get; }
		public System.Collections.Generic.List<string> TypeNames { get; } = new System.Collections.Generic.List<string>();
		public bool IsSystem { get; }

		public NamespaceEntry(string name, System.Collections.Generic.IReadOnlyList<string> typeNames)
		{
			Name = name;
			IsSystem = name == "System";

			foreach (string typeName in typeNames)
			{
				// Names for which _g3710.Instance._g2375(name, 0) holds are dropped; if every name
				// is dropped, the entry ends with an empty list and then removes any qualifier of
				// its name.
				if (!_g3710.Instance._g2375(typeName, 0))
				{
					TypeNames.Add(typeName);
				}
			}
		}
	}
}
