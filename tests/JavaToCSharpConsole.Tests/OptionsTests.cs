/*
 * Checks that an options file given as third argument changes a run, and that settings keys are
 * read with fallbacks to their defaults. Options live in static state, so a later load overrides
 * what an earlier one set.
 */
using System.IO;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void AnOptionsFileAppliesToItsRun()
    {
        string folderIn = TestSupport.NewFolder(), folderOut = TestSupport.NewFolder();
        TestSupport.WriteFile(folderIn, "Shapes.java", FileJobTests.Shapes);
        TestSupport.WriteFile(folderIn, "Flag.java", "class Flag {\n    int same(int b) {\n        return b;\n    }\n}\n");
        TestSupport.WriteFile(folderIn, "readme.txt", "notes");
        string optionsFile = TestSupport.WriteFile(TestSupport.NewFolder(), "run.opt", "copy_other_files=false\nconvert_members_to_public=true\nuse_in_parameters=true\nuse_nullable_return_types=true\n");

        // The true flag marks the third argument as an options file; with it, value types become
        // System.Nullable, final becomes in and its warning goes, members become public, and
        // readme.txt is not copied.
        TestSupport.RunCommand(new[] { folderIn, folderOut, optionsFile }, true);

        string cs = File.ReadAllText(Path.Combine(folderOut, "Shapes.cs"));
        Assert.Contains("        public Circle(System.Nullable<double> radius)\r\n", cs);
        Assert.Contains("        public string name;\r\n", cs);
        Assert.Contains("        public static T largest<T, T1>(List<T1> items, in System.Nullable<bool> strict)", cs);
        Assert.Contains("public virtual System.Nullable<int> same(System.Nullable<int> b)", File.ReadAllText(Path.Combine(folderOut, "Flag.cs")));
        Assert.DoesNotContain("'final' parameters", cs);
        Assert.False(File.Exists(Path.Combine(folderOut, "readme.txt")));
    }

    [Fact]
    public void TheStoreReadsKeysWithTheirDefaults()
    {
        string folder = TestSupport.NewFolder();
        AppInitializer.LoadSettings();
        Assert.Equal(Options.MultilineStringMode.VerbatimString, Options.MultilineStringConversionSettings.MultilineStringConversion);

        // Spaces around = are accepted, and a line with no = is ignored without error.
        AppInitializer.LoadOptions(TestSupport.WriteFile(folder, "a.opt", "multiline_string_conversion=RawStringLiteral\nuse_target_typed_new = true\nnot a setting\n"));
        Assert.Equal(Options.MultilineStringMode.RawStringLiteral, Options.MultilineStringConversionSettings.MultilineStringConversion);
        Assert.True(Options.MultilineStringConversionSettings.UseTargetTypedNew);

        // A value that does not parse for its key gives that key's default, not the value set
        // before.
        AppInitializer.LoadOptions(TestSupport.WriteFile(folder, "b.opt", "multiline_string_conversion=Other\nuse_target_typed_new=yes\n"));
        Assert.Equal(Options.MultilineStringMode.VerbatimString, Options.MultilineStringConversionSettings.MultilineStringConversion);
        Assert.False(Options.MultilineStringConversionSettings.UseTargetTypedNew);

        // CopyOtherFiles is true after the settings load.
        AppInitializer.LoadSettings();
        Assert.True(Options.FolderConversion.CopyOtherFiles);
    }
}
