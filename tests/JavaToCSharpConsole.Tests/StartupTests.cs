/*
 * Starts the built program as its own process and checks what it prints for -h, for no arguments
 * and for a conversion stopped at the licence check, each ending with the exit prompt.
 */
using System.IO;
using Xunit;

public class StartupTests
{
    [Fact]
    public void HelpPrintsTheExamples()
    {
        string output = TestSupport.StartProgram("-h");

        Assert.StartsWith("File conversion example:", output);
        Assert.Contains("Folder conversion example with an explicit options file:", output);
        Assert.EndsWith("Press any key to exit ...\n", output);
    }

    [Fact]
    public void NoArgumentsIsReported()
    {
        Assert.Equal("No command line arguments were provided.\nPress any key to exit ...\n", TestSupport.StartProgram());
    }

    [Fact]
    public void TheLicenceCheckStopsAConversion()
    {
        string folder = TestSupport.NewFolder();
        string javaFile = TestSupport.WriteFile(folder, "A.java", "class A { }");

        // Only the expired text and the exit prompt are printed, and no C# file is written.
        string output = TestSupport.StartProgram(javaFile, Path.Combine(folder, "A.cs"));

        Assert.Equal("ExpiredText\nPress any key to exit ...\n", output);
        Assert.False(File.Exists(Path.Combine(folder, "A.cs")));
    }
}
