/*
 * Runs the folder job on temporary trees and checks the converted tree, the printed progress and
 * summary, the written report, the copying of other files, the message for a folder with no Java
 * files and the refusal of an output folder inside the source.
 */
using System.IO;
using Xunit;

public class FolderJobTests
{
    [Fact]
    public void ConvertsAFolderTree()
    {
        string folderIn = TestSupport.NewFolder(), folderOut = TestSupport.NewFolder();
        // The package path is kept in the output tree, and Map<String, Integer> becomes
        // Dictionary<string, int>.
        TestSupport.WriteFile(folderIn, "com/a/Util.java", "package com.a;\nimport java.util.Map;\npublic class Util {\n    Map<String, Integer> counts;\n}\n");
        TestSupport.WriteFile(folderIn, "com/a/b/Deep.java", "package com.a.b;\nclass Deep { }\n");
        TestSupport.WriteFile(folderIn, "com/a/b/Empty.java", "");
        TestSupport.WriteFile(folderIn, "readme.txt", "notes");
        File.WriteAllBytes(Path.Combine(folderIn, "logo.png"), new byte[] { 1, 0, 2 });
        // logo.png already exists in the output with other bytes and must stay unchanged, while
        // readme.txt, absent there, is copied.
        File.WriteAllBytes(Path.Combine(folderOut, "logo.png"), new byte[] { 9, 0, 9 });

        string output = TestSupport.RunCommand(new[] { folderIn, folderOut });

        // Progress names each file with / separators; the empty Java file is counted as an error,
        // not as converted, and gets no .cs file.
        Assert.Equal("Converting com/a/Util.java...\nConverting com/a/b/Deep.java...\nConverting com/a/b/Empty.java...\n" +
            "Files converted: 2, duplicates: 0, errors: 1. Notes: 0, warnings: 0, tasks: 0.\n", output.Replace("\r", ""));
        Assert.Equal("using System.Collections.Generic;\r\n\r\nnamespace com.a\r\n{\r\n    public class Util\r\n    {\r\n        Dictionary<string, int> counts;\r\n    }\r\n}",
            File.ReadAllText(Path.Combine(folderOut, "com/a/Util.cs")));
        Assert.StartsWith("namespace com.a.b\r\n", File.ReadAllText(Path.Combine(folderOut, "com/a/b/Deep.cs")));
        Assert.False(File.Exists(Path.Combine(folderOut, "com/a/b/Empty.cs")));
        // ConversionReport.txt in the output folder repeats the file counts.
        Assert.Contains("Files converted: 2\r\nDuplicate files: 0\r\nFiles with errors: 1", File.ReadAllText(Path.Combine(folderOut, "ConversionReport.txt")));
        Assert.Equal("notes", File.ReadAllText(Path.Combine(folderOut, "readme.txt")));
        Assert.Equal(new byte[] { 9, 0, 9 }, File.ReadAllBytes(Path.Combine(folderOut, "logo.png")));
    }

    [Fact]
    public void AFolderWithoutJavaFilesIsReported()
    {
        string folderIn = TestSupport.NewFolder(), folderOut = Path.Combine(TestSupport.NewFolder(), "out");
        TestSupport.WriteFile(folderIn, "readme.txt", "notes");

        Assert.Equal("No Java source files were found in the folder specified.", TestSupport.RunCommand(new[] { folderIn, folderOut }).Trim());
        // With no Java file found, the output folder is not created.
        Assert.False(Directory.Exists(folderOut));
    }

    [Fact]
    public void TheOutputFolderCannotBeInTheSourceFolder()
    {
        string folderIn = TestSupport.NewFolder();
        TestSupport.WriteFile(folderIn, "A.java", "class A { }");

        Assert.Equal("The output folder cannot be the source folder or a folder inside it.", TestSupport.RunCommand(new[] { folderIn, folderIn }).Trim());
        Assert.Equal("The output folder cannot be the source folder or a folder inside it.", TestSupport.RunCommand(new[] { folderIn, Path.Combine(folderIn, "out") }).Trim());
        // Neither refused run may create anything in the source folder, which still holds only
        // A.java.
        Assert.Equal(new[] { Path.Combine(folderIn, "A.java") }, Directory.GetFileSystemEntries(folderIn));
    }
}
