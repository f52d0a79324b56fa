/*
 * Converts one source text and saves the result. ConvertSource first turns away web or script
 * input that holds a page or script language directive. Then, while the shared state is flagged as
 * converting, it returns early when conversion is disabled or the input equals a special text.
 * Otherwise it builds a FileConverter, hands it to the caller's callback, and returns the code,
 * message and skip flag in a ConversionResult. SaveResult backs up any existing output file and
 * writes the trimmed text as UTF-8 with CRLF line ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class SingleFileConverter {
    public static SingleFileConverter.ConversionResult ConvertSource(string strIn, string strInName, string strInFolder, ConversionCallback conversionCallback) {
        ConversionResult r_Result = new ConversionResult();
        IReadOnlyList<string> a_Lines;
        int i_LineNum;
        string s_Line, s_LineComment = default;
        if (App.IsWebSourceMode || App.IsScriptSourceMode)
        {
            // A quick whole-text search comes first. Only on a hit is each non-blank line that
            // does not start with the comment prefix passed through SplitComment and searched
            // again.
            if (StringUtil.IndexOfIgnoreCase(strIn, "page language") > -1 || StringUtil.IndexOfIgnoreCase(strIn, "script language") > -1)
            {
                SourceTextProcessor.Reset();
                a_Lines = new List<string>(TextUtil.SplitLines(strIn));
                for (i_LineNum = 0; i_LineNum < a_Lines.Count; i_LineNum++)
                {
                    s_Line = a_Lines[i_LineNum].Trim();
                    if (s_Line.Length != 0 && !StringUtil.StartsWith(s_Line, SourceTextProcessor.CommentPrefix))
                    {
                        SourceTextProcessor.SplitComment(ref s_Line, ref s_LineComment);
                        if (TextUtil.IndexOf(s_Line, "page language", 0, false) > -1 || TextUtil.IndexOf(s_Line, "script language", 0, false) > -1)
                        {
                            // Returns before IsConverting is set, with ConvertedCode left empty
                            // and only the message filled.
                            r_Result.Message = "ASP.NET script is not converted by " + App.ProductName + ".";
                            return r_Result;
                        }
                    }
                }
            }
        }
        // The flag is cleared in finally, so it is reset on every early return below and when the
        // callback throws.
        ConversionState.IsConverting = true;
        try
        {
            ConversionSession.Reset();
            if (App.IsConversionDisabled)
            {
                r_Result.ConvertedCode = Messages.EmptyResultText();
                return r_Result;
            }
            // These checks compare the whole input text, not lines, and return the empty-result
            // text instead of converting.
            if (strIn == Messages.ActivationInputText() || strIn == Messages.ActivationInputAltText())
            {
                App.ProcessActivationInput();
                r_Result.Skipped = true;
                r_Result.ConvertedCode = Messages.EmptyResultText();
                return r_Result;
            }
            if (strIn == Messages.IgnoredInputText() || strIn == Messages.IgnoredInputAltText())
            {
                r_Result.ConvertedCode = Messages.EmptyResultText();
                return r_Result;
            }
            FileConverter u_Result = new FileConverter(strIn, false, "");
            conversionCallback(u_Result);
            // The callback does the conversion, so the code is read from the unit only after it
            // returns.
            r_Result.ConvertedCode = u_Result.ConvertedCode;
        }
        finally
        {
            ConversionState.IsConverting = false;
        }

        return r_Result;
    }
    public static void SaveResult(string filename, string strOut)
    {
        if (File.Exists(filename))
        {
            // Example: with out.cs and out.cs.bak both present, the loop tries out.cs.bak1,
            // out.cs.bak2 and so on, then moves the old file to the first free name.
            if (!File.Exists(filename + ".bak"))
            {
                File.Move(filename, filename + ".bak");
            }
            else
            {
                int i = 1;
                while (File.Exists(filename + ".bak" + i))
                    i += 1;

                File.Move(filename, filename + ".bak" + i);
            }
        }

        DirectoryContext.OutputFolder = Path.GetDirectoryName(filename);

        // Text that contains any CRLF is written as it is, bare LFs included. Otherwise every LF
        // becomes CRLF. Both paths trim the text first.
        if (strOut.Contains("\r\n"))
            FileIO.WriteAllText(filename, strOut.Trim(), new UTF8Encoding(FileIO.EmitBom));
        else
            FileIO.WriteAllText(filename, strOut.Trim().Replace('\n'.ToString(), "\r\n"), new UTF8Encoding(FileIO.EmitBom));
    }
    internal class ConversionResult
    {
        public bool Skipped;
        public string ConvertedCode = "";
        public string Message = "";
    }
    public delegate void ConversionCallback(FileConverter unit);
}
