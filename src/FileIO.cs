using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal static class FileIO
{
    // The binary files of the output folder recorded before a folder conversion, by path.
    private static readonly Dictionary<string, byte[]> recordedBinaryFiles = new Dictionary<string, byte[]>();

    /// <summary>
    /// Whether converted files are written with a UTF-8 byte order mark (setting emit_bom).
    /// </summary>
    public static bool EmitBom => SettingsStore.GetBool("emit_bom", false);

    /// <summary>
    /// Reads text in the encoding its byte order mark names, else as UTF-8, else as Latin-1.
    /// </summary>
    public static void ReadAllText(string path, out string text)
    {
        byte[] bytes = File.ReadAllBytes(path);
        try
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), new UTF8Encoding(false, true), true))
            {
                text = reader.ReadToEnd();
            }
        }
        catch (DecoderFallbackException)
        {
            text = Encoding.Latin1.GetString(bytes);
        }
    }

    public static void WriteAllText(string path, string text, Encoding encoding)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text, encoding);
    }

    /// <summary>
    /// The output folder may be neither the source folder, nor inside it, nor a file.
    /// </summary>
    public static bool ValidateOutputFolder(string folderOut, string folderIn, out string error)
    {
        string relativePath = Path.GetRelativePath(folderIn, folderOut);
        if (relativePath == "." || !(relativePath == ".." || relativePath.StartsWith(".." + Path.DirectorySeparatorChar) || Path.IsPathRooted(relativePath)))
        {
            error = "The output folder cannot be the source folder or a folder inside it.";
        }
        else if (File.Exists(folderOut))
        {
            error = "The output folder specified is a file.";
        }
        else
        {
            error = "";
        }
        return error.Length == 0;
    }

    public static void CollectFiles(string folder, string searchPattern, List<string> files)
    {
        files.AddRange(Directory.GetFiles(folder, searchPattern, SearchOption.AllDirectories).OrderBy(file => file, StringComparer.Ordinal));
    }

    /// <summary>
    /// Records each binary file that the output folder already holds where the source folder has
    /// a file of the same name, so that RestoreBinaryFiles can put it back.
    /// </summary>
    public static void CollectBinaryFiles(string rootFolderIn, string rootFolderOut, string folderIn, string folderOut, List<string> binaryFiles)
    {
        foreach (string file in Directory.GetFiles(folderIn))
        {
            string outputFile = Path.Combine(folderOut, Path.GetFileName(file));
            byte[] bytes = File.Exists(outputFile) ? File.ReadAllBytes(outputFile) : new byte[0];
            if (Array.IndexOf(bytes, (byte)0) > -1)
            {
                recordedBinaryFiles[outputFile] = bytes;
                binaryFiles.Add(outputFile);
            }
        }
        foreach (string folder in Directory.GetDirectories(folderIn))
        {
            CollectBinaryFiles(rootFolderIn, rootFolderOut, folder, Path.Combine(folderOut, Path.GetFileName(folder)), binaryFiles);
        }
    }

    public static void RestoreBinaryFiles(string folderOut, List<string> binaryFiles)
    {
        foreach (string file in binaryFiles)
        {
            File.WriteAllBytes(file, recordedBinaryFiles[file]);
            recordedBinaryFiles.Remove(file);
        }
    }

    /// <summary>
    /// Copies the source folder's files other than the converted ones to the same relative paths.
    /// </summary>
    public static void CopyOtherFiles(string folderIn, string folderOut, List<string> convertedFiles)
    {
        foreach (string file in Directory.GetFiles(folderIn, "*", SearchOption.AllDirectories).Except(convertedFiles))
        {
            string outputFile = Path.Combine(folderOut, Path.GetRelativePath(folderIn, file));
            Directory.CreateDirectory(Path.GetDirectoryName(outputFile));
            File.Copy(file, outputFile, true);
        }
    }
}
