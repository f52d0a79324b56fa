/*
 * Runs the file job through FolderConverterRunner.RunCommand and checks the saved C# file, the
 * printed counts of notes, warnings and tasks, backups of an existing output file, the refusal to
 * save an empty result and the argument checks. Each test works in a fresh temporary folder, and
 * RunCommand returns what the job printed.
 */
using System.IO;
using Xunit;

public class FileJobTests
{
    /// <summary>
    /// Shapes mixes a package, plain and static imports, an abstract class with an interface, a
    /// final subclass, annotations, a generic interface, a throws clause, a for-each loop,
    /// instanceof, a generic method with a bounded and a wildcard type, a final parameter and
    /// varargs; OptionsTests converts it too.
    /// </summary>
    internal const string Shapes = """
        package com.example.shapes;

        import java.util.List;
        import java.util.ArrayList;
        import static java.lang.Math.*;

        public abstract class Shape implements Serializable {
            protected String name;

            public Shape(String name) {
                this.name = name;
            }

            public abstract double area();

            public String describe() {
                return name + " with area " + area();
            }

            @Override
            public String toString() {
                return describe();
            }
        }

        final class Circle extends Shape {
            private double radius;

            Circle(double radius) {
                super("circle");
                this.radius = radius;
            }

            public double area() {
                return PI * radius * radius;
            }

            @Deprecated
            public String describe() {
                return "round " + super.describe();
            }
        }

        interface Visitor<T> {
            T visit(Shape s);
        }

        class Program {
            public static void main(String[] args) throws Exception {
                List<Shape> shapes = new ArrayList<Shape>();
                for (Shape s : shapes) {
                    if (s instanceof Circle) {
                        System.out.println(s);
                    }
                }
            }

            public static <T extends Comparable<T>> T largest(List<? extends T> items, final boolean strict) {
                return null;
            }

            static void print(String... lines) {
            }
        }
        """;

    [Fact]
    public void ConvertsAJavaFile()
    {
        string folder = TestSupport.NewFolder();
        string javaFile = TestSupport.WriteFile(folder, "Shapes.java", Shapes);
        string csFile = Path.Combine(folder, "Shapes.cs");

        // A Java file as the first argument gives the file job, and the second argument names the
        // C# file it writes.
        string output = TestSupport.RunCommand(new[] { javaFile, csFile });

        Assert.Equal("Notes: 0, warnings: 2, tasks: 1.\n", output.Replace("\r", ""));
        string cs = File.ReadAllText(csFile);
        // The package becomes a namespace wrapping the types, indented four spaces, and the only
        // using is System.Collections.Generic.
        Assert.StartsWith("using System.Collections.Generic;\r\n\r\nnamespace com.example.shapes\r\n{\r\n", cs);
        Assert.EndsWith("\r\n}", cs);
        Assert.DoesNotContain("import java", cs);
        // No @ is left: Serializable in implements becomes an attribute, Deprecated becomes
        // System.Obsolete and Override is carried by the override modifier.
        Assert.DoesNotContain("@", cs);
        // Protected becomes protected internal and package access internal; a method redeclared in
        // a subclass is virtual in the base and override in the subclass, super becomes base, main
        // becomes Main, ArrayList becomes List, and the wildcard in largest becomes a second type
        // parameter T1 bounded by T.
        foreach (string expected in new[]
        {
            "    //TODO TASK: This Java 'import static' statement cannot be converted to C#:\r\n    //import static java.lang.Math.*;\r\n",
            "    [Serializable]\r\n    public abstract class Shape\r\n    {\r\n        protected internal string name;\r\n",
            "        public Shape(string name)\r\n",
            "        public abstract double area();\r\n",
            "        public virtual string describe()\r\n",
            "        public override string toString()\r\n",
            "    internal sealed class Circle : Shape\r\n",
            "        internal Circle(double radius)\r\n        {\r\n            base(\"circle\");\r\n",
            "        public override double area()\r\n        {\r\n            return PI * radius * radius;\r\n",
            "        [System.Obsolete]\r\n        public override string describe()\r\n",
            "return \"round \" + base.describe();",
            "    internal interface Visitor<T>\r\n    {\r\n        T visit(Shape s);\r\n",
            "        //WARNING: Method 'throws' clauses are not available in C#:\r\n        public static void Main(string[] args)\r\n",
            "List<Shape> shapes = new List<Shape>();",
            "if (s is Circle)",
            "        //WARNING: 'final' parameters are ignored unless the option to convert to C# 7.2 'in' parameters is selected:\r\n" +
                "        public static T largest<T, T1>(List<T1> items, bool strict) where T : Comparable<T> where T1 : T\r\n",
            "        internal static void print(params string[] lines)\r\n"
        })
        {
            Assert.Contains(expected, cs);
        }
    }

    [Fact]
    public void AnExistingOutputFileIsKeptAsABackup()
    {
        string folder = TestSupport.NewFolder();
        string javaFile = TestSupport.WriteFile(folder, "A.java", "class A { }");
        string csFile = TestSupport.WriteFile(folder, "A.cs", "old");

        // The first run moves the old file to .bak; on the second .bak is taken, so the first
        // result moves to .bak1, and the new result has the same text.
        TestSupport.RunCommand(new[] { javaFile, csFile });
        TestSupport.RunCommand(new[] { javaFile, csFile });

        Assert.Equal("old", File.ReadAllText(csFile + ".bak"));
        Assert.Equal("internal class A\r\n{\r\n}", File.ReadAllText(csFile + ".bak1"));
        Assert.Equal(File.ReadAllText(csFile + ".bak1"), File.ReadAllText(csFile));
    }

    [Fact]
    public void AnEmptyResultIsNotSaved()
    {
        string folder = TestSupport.NewFolder();
        string javaFile = TestSupport.WriteFile(folder, "Empty.java", "\r\n");

        string output = TestSupport.RunCommand(new[] { javaFile, Path.Combine(folder, "Empty.cs") });

        // Source of only a line break gives no code, so the job prints a message and writes no
        // file.
        Assert.Equal("There are no conversion results to save at this time.\n", output.Replace("\r", ""));
        Assert.False(File.Exists(Path.Combine(folder, "Empty.cs")));
    }

    [Fact]
    public void TheArgumentsAreChecked()
    {
        string folder = TestSupport.NewFolder();

        // A missing input file is reported as such, and a single argument is refused for its count
        // even though it names a folder.
        Assert.Equal("The first argument should be a folder or a file.", TestSupport.RunCommand(new[] { Path.Combine(folder, "none.java"), "out.cs" }).Trim());
        Assert.Equal("Expected 2 or 3 arguments.", TestSupport.RunCommand(new[] { folder }).Trim());
    }
}
