/*
 * Converts a list of source files one by one and keeps the run's counts. FolderConverter.Run reads
 * each file and converts it with SingleFileConverter.ConvertSource. It writes the result under the
 * output folder, then records the file or error in ConversionStatistics. ConversionStatistics is
 * static, so its counts build up across runs until Reset is called. Handlers from
 * SetProgressHandlers must be set before Run, or it reports nothing. ReportWriter writes the
 * counts that the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Converts each file of a folder run into the same relative path of the output folder, with the
/// ".cs" extension; a file that fails counts as an error and the run goes on.
/// </summary>
internal sealed class FolderConverter
{
    private readonly List<string> files;
    private readonly string folderIn;
    private readonly string folderOut;
    /// <summary>
    /// The handlers stay null until SetProgressHandlers is called; Run reports through "?.", so a
    /// run without handlers reports nothing.
    /// </summary>
    private IProgress<string> passHandler;
    private IProgress<string> fileNameHandler;
    private IProgress<int> percentHandler;
    private IProgress<string> errorHandler;

    public FolderConverter(List<string> files, string folderIn, string folderOut)
    {
        this.files = files;
        this.folderIn = folderIn;
        this.folderOut = folderOut;
    }

    /// <summary>
    /// Counts every file written, duplicates included, while ConversionStatistics counts duplicates
    /// apart from converted files.
    /// </summary>
    public int ConvertedFileCount { get; private set; }

    public void SetProgressHandlers(IProgress<string> passHandler, IProgress<string> fileNameHandler, IProgress<int> percentHandler, IProgress<string> errorHandler)
    {
        this.passHandler = passHandler;
        this.fileNameHandler = fileNameHandler;
        this.percentHandler = percentHandler;
        this.errorHandler = errorHandler;
    }

    public void Run()
    {
        // Holds the whole source text of each file already converted, so duplicates are found by
        // content and not by name.
        HashSet<string> convertedSources = new HashSet<string>();
        // Cancellation is checked only before each file, so a file already started is finished and
        // written.
        for (int i = 0; i < files.Count && !App.CancellationRequested; i++)
        {
            string relativePath = Path.GetRelativePath(folderIn, files[i]);
            passHandler?.Report("Converting " + relativePath);
            fileNameHandler?.Report(files[i]);
            // Reported before each file with integer division: 4 files give 0, 25, 50 and 75,
            // never 100.
            percentHandler?.Report(100 * i / files.Count);
            try
            {
                FileIO.ReadAllText(files[i], out string source);
                SingleFileConverter.ConversionResult result = SingleFileConverter.ConvertSource(source, Path.GetFileName(files[i]), Path.GetDirectoryName(files[i]), unit => unit.Convert());
                // Whitespace-only output is thrown as an error, so the catch counts it and reports
                // the conversion's message or the default text.
                if (result.ConvertedCode.Trim().Length == 0)
                {
                    throw new InvalidDataException(result.Message.Length > 0 ? result.Message : "There is no conversion result.");
                }
                // A relativePath of "pkg/A.java" is written to folderOut/pkg/A.cs; WriteAllText
                // creates the missing folders first.
                FileIO.WriteAllText(Path.ChangeExtension(Path.Combine(folderOut, relativePath), ".cs"), result.ConvertedCode, new UTF8Encoding(FileIO.EmitBom));
                ConvertedFileCount++;
                // A file whose source is the same as an earlier one's counts as a duplicate.
                ConversionStatistics.AddFile(!convertedSources.Add(source));
            }
            catch (Exception e)
            {
                ConversionStatistics.AddError();
                errorHandler?.Report(relativePath + ": " + e.Message);
            }
        }
    }
}

/// <summary>
/// The counts of a run: files converted, duplicates and errors, and the notes by kind.
/// </summary>
internal static class ConversionStatistics
{
    private static int converted, duplicates, errors;
    private static readonly Dictionary<WarningLevel, int> notes = new Dictionary<WarningLevel, int>();

    public static void Reset()
    {
        converted = duplicates = errors = 0;
        notes.Clear();
    }

    public static void AddFile(bool isDuplicate)
    {
        if (isDuplicate)
        {
            duplicates++;
        }
        else
        {
            converted++;
        }
    }

    public static void AddError()
    {
        errors++;
    }

    public static void AddNote(Warning note)
    {
        // NoteCount gives 0 for a kind not yet seen, so the first note of a kind stores 1.
        notes[note.Kind] = NoteCount(note.Kind) + 1;
    }

    public static void GetCounts(out int ok, out int dup, out int error)
    {
        ok = converted;
        dup = duplicates;
        error = errors;
    }

    /// <summary>
    /// One line: the file counts, where a folder run counted files, and the notes by kind.
    /// </summary>
    public static string Summary => (converted + duplicates + errors > 0 ? "Files converted: " + converted + ", duplicates: " + duplicates + ", errors: " + errors + ". " : "") +
        "Notes: " + NoteCount(WarningLevel.Note) + ", warnings: " + NoteCount(WarningLevel.Warning) + ", tasks: " + NoteCount(WarningLevel.Task) + ".";

    private static int NoteCount(WarningLevel kind)
    {
        return notes.TryGetValue(kind, out int count) ? count : 0;
    }
}

internal static class ReportWriter
{
    private const string FileName = "ConversionReport.txt";

    public static void WriteReport(string folderIn, string folderOut, int ok, int dup, int error)
    {
        // Writes five lines joined with CRLF, overwriting any earlier report in the output folder.
        FileIO.WriteAllText(Path.Combine(folderOut, FileName), string.Join("\r\n", "Source folder: " + folderIn, "Output folder: " + folderOut,
            "Files converted: " + ok, "Duplicate files: " + dup, "Files with errors: " + error), new UTF8Encoding(FileIO.EmitBom));
    }
}
