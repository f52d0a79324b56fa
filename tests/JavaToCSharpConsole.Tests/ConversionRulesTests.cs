/*
 * Checks single conversion rules on small Java snippets: the preprocessor's layout and type count,
 * override and virtual modifiers found from base class members, where clauses for generic headers,
 * parameter notes and keyword escaping, untouched literals and comments, wrapping of code with no
 * type, imports, output folder validation and reading sources in their encoding. Most tests go
 * through TestSupport.Convert, which reloads the settings before each conversion, and the expected
 * text has \r\n line ends and no final newline.
 */
using System.IO;
using System.Text;
using Xunit;

public class ConversionRulesTests
{
    [Fact]
    public void ThePreprocessorLaysOutTheCodeAndLeavesLiteralsAndComments()
    {
        // Braces sit in a string, a char literal, a lambda, an array initializer and a trailing
        // comment, and @ appears in code, in a string and in a comment, so the expected text shows
        // which of them the layout touches.
        string code = Preprocessor.Convert("@Override void f(int a,\n    int b) { g(\"{ @x; }\", '{'); h(() -> { i(); }); } // { @y\n" +
            "@SuppressWarnings({\"a\", \"b\"}) int[] a = { 1 }; for (;;) { }", out int typeCount, true, false, "", false);

        // Annotations in code get a doubled @ while the @ in the string and comment stay single,
        // the parameter list broken over two lines is joined, and each brace in code, including
        // the lambda body and the array initializer, gets a line of its own.
        Assert.Equal("@@Override void f(int a, int b)\r\n{\r\ng(\"{ @x; }\", '{');\r\nh(() ->\r\n{\r\ni();\r\n});\r\n} // { @y\r\n" +
            "@@SuppressWarnings({\"a\", \"b\"}) int[] a =\r\n{\r\n1\r\n};\r\nfor (;;)\r\n{\r\n}", code);
        // Four type names appear, one nested and one inside a comment, and the expected count is
        // two.
        Preprocessor.Convert("package p; class A { class B { } } interface C { } // class D", out typeCount, true, false, "", false);
        Assert.Equal(2, typeCount);
    }

    [Fact]
    public void OverridesAreFoundFromTheBaseClassMembers()
    {
        string cs = TestSupport.Convert("""
            class Base<T> {
                void put(T item) { }
                private void hidden() { }
                static void make() { }
            }
            @interface Label {
                String text();
            }
            class Child extends Base<String> {
                void put(String item) { }
                void put(String item, int count) { }
                void hidden() { }
                static void make() { }
            }
            """);

        // put(String) matches Base's put(T) once T is bound to String, so it overrides, while the
        // two-argument overload has no match in Base and starts a new virtual method.
        Assert.Contains("internal virtual void put(T item)", cs);
        Assert.Contains("private void hidden()", cs);
        Assert.Contains("internal override void put(string item)", cs);
        Assert.Contains("internal virtual void put(string item, int count)", cs);
        // The private base method gives Child's hidden nothing to override, so it is virtual;
        // static methods get neither modifier.
        Assert.Contains("internal virtual void hidden()", cs);
        Assert.Contains("internal static void make()", cs);
        // The annotation member becomes a plain string member indented four spaces, with no access
        // modifier.
        Assert.Contains("\r\n    string text();", cs);
    }

    [Fact]
    public void GenericTypeHeadersGetWhereClauses()
    {
        // The bound T extends Number moves into a where clause after the base list, and extends
        // and implements merge into one list after the colon.
        Assert.StartsWith("internal class Box<T> : Base<T>, Comparable<Box<T>> where T : Number\r\n",
            TestSupport.Convert("class Box<T extends Number> extends Base<T> implements Comparable<Box<T>> { }"));
        // A comment inside the base type's arguments must not cut the header short.
        Assert.StartsWith("internal class A : B<", TestSupport.Convert("class A extends B< // of\n T> { }"));
    }

    [Fact]
    public void ParametersAreConvertedWithTheirNotes()
    {
        string cs = TestSupport.Convert("class A { void f(final int a, final String object) { } void g(Boolean bool, String... string) { } }");

        // Two final parameters give one warning line above the method; the names object, bool and
        // string are escaped with @, Boolean becomes bool and String... becomes params string[].
        Assert.Equal("internal class A\r\n{\r\n    //WARNING: 'final' parameters are ignored unless the option to convert to C# 7.2 'in' parameters is selected:\r\n" +
            "    internal virtual void f(int a, string @object)\r\n    {\r\n    }\r\n    internal virtual void g(bool @bool, params string[] @string)\r\n    {\r\n    }\r\n}", cs);
    }

    [Fact]
    public void LiteralsAndCommentsAreNotConverted()
    {
        string cs = TestSupport.Convert("""
            /* class Fake {
               String super; */
            class Real {
                void f(Object o) {
                    String s = "String o instanceof Real {"; // String o instanceof Real
                    boolean b = o instanceof Real;
                }
            }
            """);

        // Inside the block comment the second line loses its leading spaces but keeps its words;
        // only the code line changes instanceof to is.
        Assert.Equal("""
            /* class Fake {
            String super; */
            internal class Real
            {
                internal virtual void f(object o)
                {
                    string s = "String o instanceof Real {"; // String o instanceof Real
                    bool b = o is Real;
                }
            }
            """.Replace("\n", "\r\n"), cs);
    }

    [Fact]
    public void CodeWithoutATypeIsWrapped()
    {
        // A method with no enclosing type is wrapped in a class named ConvertedCode and gets the
        // usual internal virtual modifiers.
        Assert.Equal("internal class ConvertedCode\r\n{\r\n    internal virtual int twice(int x)\r\n    {\r\n        return 2 * x;\r\n    }\r\n}",
            TestSupport.Convert("int twice(int x) { return 2 * x; }"));
    }

    [Fact]
    public void ImportsBecomeUsingDirectives()
    {
        string cs = TestSupport.Convert("""
            import java.util.*;
            import com.other.Thing;
            import com.here.A;
            import static java.util.Collections.sort;
            import java.util.HashMap;
            class A { }
            """);

        // The wildcard import becomes a namespace using, com.other.Thing gets an alias, com.here.A
        // becomes a using of its package with no alias, and import static keeps its form with a
        // using of its class added; no using names HashMap, and the list ends with
        // System.Collections.Generic.
        Assert.Equal("using java.util;\r\nusing Thing = com.other.Thing;\r\nusing com.here;\r\nusing static java.util.Collections.sort;\r\n" +
            "using java.util.Collections;\r\nusing System.Collections.Generic;\r\n\r\ninternal class A\r\n{\r\n}", cs);
    }

    [Fact]
    public void TheOutputFolderIsValidated()
    {
        string folder = TestSupport.NewFolder();

        // A new path beside the source folder is accepted with an empty error; a path inside the
        // source folder is refused, and an existing file is refused with a message of its own.
        Assert.True(FileIO.ValidateOutputFolder(folder + "-out", folder, out string error));
        Assert.Equal("", error);
        Assert.False(FileIO.ValidateOutputFolder(Path.Combine(folder, "a", "b"), folder, out error));
        Assert.False(FileIO.ValidateOutputFolder(TestSupport.WriteFile(folder + "-other", "file", ""), folder, out error));
        Assert.Equal("The output folder specified is a file.", error);
    }

    [Fact]
    public void SourceFilesAreReadInTheirEncoding()
    {
        string folder = TestSupport.NewFolder();
        // One file is UTF-16 with a byte order mark and the other Latin-1 bytes with no mark, so
        // the Ä survives only if ReadAllText tells the two encodings apart.
        File.WriteAllText(Path.Combine(folder, "utf16.java"), "class \u00C4 { }", Encoding.Unicode);
        File.WriteAllBytes(Path.Combine(folder, "latin1.java"), Encoding.Latin1.GetBytes("class \u00C4 { }"));

        FileIO.ReadAllText(Path.Combine(folder, "utf16.java"), out string utf16);
        FileIO.ReadAllText(Path.Combine(folder, "latin1.java"), out string latin1);

        Assert.Equal("class \u00C4 { }", utf16);
        Assert.Equal("class \u00C4 { }", latin1);
    }
}
