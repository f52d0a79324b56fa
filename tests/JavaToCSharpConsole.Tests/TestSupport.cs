using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The program keeps its settings and conversion state in static classes, and the tests share the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSupport
{
    /// <summary>
    /// Runs a job behind the licence check, as the start does before it: settings and options
    /// loaded, then FolderConverterRunner.RunCommand. Returns what it printed.
    /// </summary>
    public static string RunCommand(string[] args, bool optionsFile = false)
    {
        AppInitializer.LoadSettings();
        AppInitializer.LoadOptions();
        // A run starts a new process, with no counts from an earlier one.
        ConversionStatistics.Reset();
        TextWriter console = Console.Out;
        SynchronizationContext context = SynchronizationContext.Current;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Progress reports are then printed as they are made, not later on the thread pool.
        SynchronizationContext.SetSynchronizationContext(new InlineContext());
        try
        {
            FolderConverterRunner.RunCommand(args, optionsFile);
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Converts Java source as the file job does, with the default options.
    /// </summary>
    public static string Convert(string java)
    {
        AppInitializer.LoadSettings();
        return SingleFileConverter.ConvertSource(java, "Test.java", "", unit => unit.Convert()).ConvertedCode;
    }

    /// <summary>
    /// Starts the program as a user does from a script: its standard input is redirected, so it
    /// ends without waiting for a key, and with success. Returns the standard output.
    /// </summary>
    public static string StartProgram(params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(FolderConverterRunner).Assembly.Location);
        foreach (string arg in args)
        {
            start.ArgumentList.Add(arg);
        }
        using (Process program = Process.Start(start))
        {
            string output = program.StandardOutput.ReadToEnd();
            program.StandardError.ReadToEnd();
            program.WaitForExit();
            Assert.Equal(0, program.ExitCode);
            return output;
        }
    }

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "j2cs-" + Guid.NewGuid().ToString("N"))).FullName;
    }

    public static string WriteFile(string folder, string relativePath, string text)
    {
        string path = Path.Combine(folder, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    private sealed class InlineContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state)
        {
            callback(state);
        }
    }
}
