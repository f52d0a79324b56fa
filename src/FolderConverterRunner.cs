/*
 * Runs the console command once initialization has passed. RunCommand drops a trailing options
 * file from the argument count and loads it. It then takes exactly two remaining arguments as
 * input and output: a directory goes to ConvertFolder and a file goes through SingleFileConverter,
 * with ConvertUnit as the callback that performs the conversion. ConvertFolder validates both
 * folders, resets the shared statistics and session, gathers source files by the configured
 * extension, records binary files and runs the folder worker with console progress. After that it
 * writes a report, optionally copies other files and hands the recorded binary list back to the
 * file helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class FolderConverterRunner
{

    /// <summary>
    /// Returns true only when the worker converted at least one file. A validation failure, an
    /// empty file list or a cancel each prints a message and returns false.
    /// </summary>
    public static bool ConvertFolder(string s_folderIn, string s_folderOut, bool b_Options, bool b_TestFileSettings = false)
    {
        if (s_folderIn.Length == 0)
        {
            Console.WriteLine("Select a folder for the " + App.sSourceFileType + " source files.");
            return false;
        }
        else if (!Directory.Exists(s_folderIn))
        {
            Console.WriteLine("The " + App.sSourceFileType + " source folder specified was not found.");
            return false;
        }
        else
        {
            string s_err;
            if (!FileIO.ValidateOutputFolder(s_folderOut, s_folderIn, out s_err))
            {
                Console.WriteLine(s_err);
                return false;
            }
        }

        // Both resets happen before files are collected, so counts and session state from an
        // earlier run stay out of this report.
        ConversionStatistics.Reset();

        ConversionSession.Reset();

        List<string> a_files = new List<string>();

        FileIO.CollectFiles(s_folderIn, "*" + App.sSourceFileExt, a_files);

        if (a_files.Count == 0)
        {
            Console.WriteLine("No " + App.sSourceFileType + " source files were found in the folder specified.");
            return false;
        }

        List<string> a_binaryFiles = new List<string>();

        // The list is filled before the worker runs and is passed to RestoreBinaryFiles on both
        // the cancelled path and the finished path.
        FileIO.CollectBinaryFiles(s_folderIn, s_folderOut, s_folderIn, s_folderOut, a_binaryFiles);
        FolderConverter worker = new FolderConverter(a_files, s_folderIn, s_folderOut);
        worker.SetProgressHandlers(new Progress<string>(ConsoleCommon.SetPass), null, null, null);
        worker.Run();
        int convertedFileCount = worker.ConvertedFileCount;
        // After a cancel, the recorded binary files are restored, but no report is written and no
        // other files are copied.
        if (App.CancellationRequested)
        {
            FileIO.RestoreBinaryFiles(s_folderOut, a_binaryFiles);
            Console.WriteLine("The folder conversion was cancelled.");
            return false;
        }

        ConversionStatistics.GetCounts(out int ok, out int dup, out int error);
        // The report is written before the optional copy and the restore, using counts gathered
        // since the reset above.
        ReportWriter.WriteReport(s_folderIn, s_folderOut, ok, dup, error);

        if (Options.FolderConversion.CopyOtherFiles)
            FileIO.CopyOtherFiles(s_folderIn, s_folderOut, a_files);
        FileIO.RestoreBinaryFiles(s_folderOut, a_binaryFiles);

        Console.WriteLine(ConversionStatistics.Summary);
        // Example: if three files are found but none converts, the report and summary are still
        // written and the method returns false.
        return convertedFileCount > 0;
    }

    public static void RunCommand(string[] args, bool b_optionsFile)
    {
        // Example: "in out x.opt" gives argsMax 2 and runs as a two-argument command, while three
        // arguments without an options file give 3 and print the error.
        int argsMax = b_optionsFile ? args.Length - 1 : args.Length;
        if (b_optionsFile)
            AppInitializer.LoadOptions(Path.GetFullPath(args[args.Length - 1].Trim()));

        if (argsMax == 2)
        {
            // The directory test comes first, and the output path is only made absolute, not
            // checked, before use.
            if (Directory.Exists(args[0].Trim()))
            {
                string s_folderIn = Path.GetFullPath(args[0].Trim());
                string s_folderOut = Path.GetFullPath(args[1].Trim());
                ConvertFolder(s_folderIn, s_folderOut, false, false);
            }
            else if (File.Exists(args[0].Trim()))
            {
                string s_fileIn = Path.GetFullPath(args[0].Trim());
                string s_fileOut = Path.GetFullPath(args[1].Trim());

                // Records the input file's folder in the shared directory context before the text
                // is read and converted.
                DirectoryContext.InputFolder = Path.GetDirectoryName(s_fileIn);

                string strBuf;
                FileIO.ReadAllText(s_fileIn, out strBuf);

                SingleFileConverter.ConversionResult result = SingleFileConverter.ConvertSource(strBuf, Path.GetFileName(s_fileIn),
                    Path.GetDirectoryName(s_fileIn), ConvertUnit);

                if (result.Message.Length > 0)
                    Console.WriteLine(result.Message);

                // Output that is only whitespace counts as no result, so nothing is saved and no
                // summary is printed.
                if (result.ConvertedCode.Trim().Length == 0)
                {
                    Console.WriteLine("There are no conversion results to save at this time.");
                    return;
                }

                SingleFileConverter.SaveResult(s_fileOut, result.ConvertedCode);

                Console.WriteLine(ConversionStatistics.Summary);
            }
            else
            {
                Console.WriteLine("The first argument should be a folder or a file.");
            }
        }
        else
        {
            Console.WriteLine("Expected 2 or 3 arguments.");
        }
    }

    /// <summary>
    /// Passed as the conversion callback: SingleFileConverter builds the FileConverter, and this
    /// method runs its Convert.
    /// </summary>
    static void ConvertUnit(FileConverter f)
    {
        f.Convert();
    }
}
