/*
 * Builds the table that maps each Warnings key to the Warning (message text, level and a flag)
 * that the converter reports for it. The one method first lets Utility add its entries, then adds
 * its own entries with one Add call each. The dictionary passed in must not already hold any of
 * these keys, or filling stops part way with an exception.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no state of its own; all work happens on the dictionary passed in, so calling the method
/// twice on the same dictionary throws at the first repeated key.
/// </summary>
internal static class Dictionaries
{
	/// <summary>
	/// Fills the warning table with the entries each converter component contributes, then the
	/// entries owned by this file. Dictionary.Add throws on a duplicate key, so a Warnings value
	/// must be registered exactly once across Utility and this list.
	/// </summary>
	public static void AddEnum_warningsDictionaryItems(Dictionary<Warnings, Warning> warningsDictionary)
	{
		// Utility adds its own entries first. Any key it registers must not
		// be repeated below, or the call throws part way through filling the table.
		Utility.AddEnum_warningsDictionaryItems(warningsDictionary);
		// Every message here ends with a colon. App.ProductName is concatenated into the text at
		// the moment the table is filled, so entries already added keep whatever value it had
		// then.
		warningsDictionary.Add(Warnings.EnumMemberValueSpecificClassBody, new Warning("Enum value-specific class bodies are not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.EnumMemberLambdaInConstructorCall, new Warning("Enum value constructions containing lambdas are not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		// Level is Note rather than Task: by its text, the block is still converted to a static
		// constructor, and the message only flags that no enclosing class exists.
		warningsDictionary.Add(Warnings.StaticInitializerButNoClass, new Warning("This static initializer block is converted to a static constructor, but there is no current class:", WarningLevel.Note, false));
		warningsDictionary.Add(Warnings.RecordCompactConstructor, new Warning("The following record 'compact constructor' is not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.MembersCannotBeNamedSameAsEnclosingType, new Warning("Members cannot have the same name as their enclosing type:", WarningLevel.Note, false));
		warningsDictionary.Add(Warnings.FieldNameConflictsWithMethodName, new Warning("Field name conflicts with a method name of the current type:", WarningLevel.Note, false));
		warningsDictionary.Add(Warnings.MethodNameConflictsWithOtherMethodName, new Warning("Method name conflics with another method's changed name:", WarningLevel.Note, false));
		// Level is Warning with the flag set to true, and the text names the option under which
		// the construct would be converted instead of ignored.
		warningsDictionary.Add(Warnings.FinalParameter, new Warning("'final' parameters are ignored unless the option to convert to C# 7.2 'in' parameters is selected:", WarningLevel.Warning, true));
		warningsDictionary.Add(Warnings.SwitchExpressionNotConverted, new Warning("The following 'switch expression' cannot be converted by " + App.ProductName + ":", WarningLevel.Task, false));
		// The three interface-method entries share one message pattern and differ only in the
		// member kind. They still need separate keys, because each key is added on its own.
		warningsDictionary.Add(Warnings.NoEquivalentToInterfaceDefaultMethods, new Warning("There is no equivalent in C# to Java default interface methods unless the C# 2019 extended interface option is selected:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NoEquivalentToInterfacePrivateMethods, new Warning("There is no equivalent in C# to Java private interface methods unless the C# 2019 extended interface option is selected:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NoEquivalentToInterfaceStaticMethods, new Warning("There is no equivalent in C# to Java static interface methods unless the C# 2019 extended interface option is selected:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.ConstructorOutsideOfClass, new Warning("The following constructor is declared outside of its associated class:", WarningLevel.Warning, true));
		// Task level: the text asks the user to replace a placeholder name in the generated
		// output.
		warningsDictionary.Add(Warnings.ReplaceUnknownWithAppropriateDLLName, new Warning("Replace 'unknown' with the appropriate dll name:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.JavaImportStaticCouldNotBeConverted, new Warning("This Java 'import static' statement cannot be converted to C#:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.LocalClass, new Warning("Local classes are not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.LocalRecord, new Warning("Local records are not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.LibraryIsSpecifiedInDllImportAttribute, new Warning("The library is specified in the 'DllImport' attribute for C#:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.BaseClassFinalizer, new Warning("The base class finalizer method is automatically called in C#:", WarningLevel.Note, false));
		warningsDictionary.Add(Warnings.IteratorContext, new Warning("Java iterators are only converted within the context of 'while' and 'for' loops:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.MethodReferenceConstructorSyntax, new Warning("Method reference constructor syntax is not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.MethodReferenceArbitraryObjectSyntax, new Warning("Method reference arbitrary object instance method syntax is not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		// The message embeds the helper class name from ConverterHelper, so changing that constant
		// changes the text users see for this warning.
		warningsDictionary.Add(Warnings.RectangularArrayInitialization, new Warning("The following call to the '" + ConverterHelper.JAVA_TO_CSHARP_CONSOLE_UTILITY_CLASS_NAME + "' helper class reproduces the rectangular array initialization that is automatic in Java:", WarningLevel.Note, true));
		warningsDictionary.Add(Warnings.WildcardGenericsInConstructorParameters, new Warning("Wildcard generics in constructor parameters are not converted. Move the generic type parameter and constraint to the class header:", WarningLevel.Task, true));
		warningsDictionary.Add(Warnings.WildcardGenericsInConstructorParametersSimplified, new Warning("Wildcard generics in method parameters are not converted:", WarningLevel.Task, true));
		// These three enum entries each name the option to convert complex enums to classes as the
		// way to get the construct converted.
		warningsDictionary.Add(Warnings.EnumField, new Warning("Enum fields are not converted by " + App.ProductName + " unless you choose the option to convert complex enums to classes:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.EnumMethod, new Warning("Enum methods are not converted by " + App.ProductName + " unless you choose the option to convert complex enums to classes:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NonOrdinalEnumValueConstruction, new Warning("Non-ordinal enum value constructions are not converted by " + App.ProductName + " unless you choose the option to convert complex enums to classes:", WarningLevel.Task, false));
		// From here on, most entries concern Java library calls with no one-to-one .NET
		// counterpart rather than language constructs.
		warningsDictionary.Add(Warnings.CannotDetermineWhichOverloadOfRemoveMethodIsUsed, new Warning("The overload of the 'remove' method cannot be determined:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.JavaStreamCollectors, new Warning("Most Java stream collectors are not converted by " + App.ProductName + ":", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.MultiCatch, new Warning("The following Java 'multi-catch' could not be converted to a C# exception filter:", WarningLevel.Task, false));
		// Unlike the Task entries around it, this one is a Warning: its text says the .NET call
		// exists but may not give the same result as the Java one.
		warningsDictionary.Add(Warnings.ListEqualsNotIdenticalToSequenceEqual, new Warning("LINQ 'SequenceEqual' is not always identical to Java AbstractList 'equals':", WarningLevel.Warning, true));
		warningsDictionary.Add(Warnings.WildcardGenerics, new Warning("Java wildcard generics have no direct equivalent in C#:", WarningLevel.Warning, true));
		warningsDictionary.Add(Warnings.MostJavaAnnotationsWillNotHaveDirectEquivalents, new Warning("Most Java annotations will not have direct .NET equivalent attributes:", WarningLevel.Task, true));
		// This entry and the next differ only in the Java method named, Class.getName versus
		// Class.getCanonicalName. Both are Warning level with the flag set to false.
		warningsDictionary.Add(Warnings.TypeFullNameNotEquivalentToJavaClassName, new Warning("The .NET Type.FullName property will not always yield results identical to the Java Class.getName method:", WarningLevel.Warning, false));
		warningsDictionary.Add(Warnings.TypeFullNameNotEquivalentToJavaClassCanonicalName, new Warning("The .NET Type.FullName property will not always yield results identical to the Java Class.getCanonicalName method:", WarningLevel.Warning, false));
		warningsDictionary.Add(Warnings.EnumeratorsInDotNetDontAllowAlteringCollection, new Warning("Unlike Java's ListIterator, enumerators in .NET do not allow altering the collection:", WarningLevel.Warning, false));
		warningsDictionary.Add(Warnings.JavaFormatSpecifierCannotBeConverted, new Warning("The following line has a Java format specifier which cannot be directly translated to .NET:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.DotNetDoesNotAllowSettingFormatSpecifierMaximumStringWidth, new Warning(".NET does not allow setting maximum string width in format specifiers:", WarningLevel.Task, true));
		warningsDictionary.Add(Warnings.NoDoNetStringBuilderReverse, new Warning("There is no .NET StringBuilder equivalent to the Java 'reverse' method:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NoDoNetLinkedListRemoveMethod, new Warning("There is no .NET LinkedList equivalent to the Java 'remove' method:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NoDoNetLinkedListTwoParameterAddMethod, new Warning("There is no .NET LinkedList equivalent to the 2-parameter Java 'add' method:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.StackIndexing, new Warning("There is no direct .NET Stack equivalent to Java Stack methods based on internal indexing:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.NoDoNetDictionaryContainsValueMethod, new Warning("There is no .NET Dictionary equivalent to the Java ConcurrentHashMap 'containsValue' method:", WarningLevel.Task, false));
		warningsDictionary.Add(Warnings.IteratorRemove, new Warning(".NET enumerators are read-only:", WarningLevel.Task, false));
		// Last entry added. Any new Warnings value registered after it must still avoid every key
		// that Utility has already added.
		warningsDictionary.Add(Warnings.MethodThrowsClause, new Warning("Method 'throws' clauses are not available in C#:", WarningLevel.Warning, true));
	}
}
