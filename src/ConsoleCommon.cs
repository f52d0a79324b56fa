/*
 * Sets up a console run before any conversion starts: it marks console mode, loads settings and
 * options, initializes the application and then checks the last command-line argument. Results go
 * back through two out flags. The caller must stop when ct_exit is true. b_optionsFile tells it
 * that the last argument names an options file, which is loaded later and left out of the argument
 * count. SetPass and SetFileName only print to the console.
 */
using System;
using System.IO;
using System.Text;

internal static class ConsoleCommon
{

    /// <summary>
    /// Used as the folder worker's progress handler, so each pass label is printed with a trailing
    /// ellipsis.
    /// </summary>
    public static void SetPass(string s)
    {
        Console.WriteLine(s + "...");
    }

    public static void SetFileName(string fileName)
    {
        Console.WriteLine(fileName);
    }

    public static void InitializeConsoleApp(string[] args, out bool ct_exit, out bool b_optionsFile)
    {
        ProgramTrace.Write("+ InitializeConsoleApp");
        ct_exit = false;
        b_optionsFile = false;
        ConversionState.IsConsoleMode = true;

        AppInitializer.LoadSettings();
        AppInitializer.LoadOptions();

        string s_err;
        App.Initialize(out s_err);
        if (s_err.Length > 0)
        {
            Console.WriteLine(Messages.StartupErrorText() + " (" + s_err + "). " + Messages.ExitText() + ".");
            ct_exit = true;
            return;
        }

        if (ConversionState.ExitRequired)
        {
            Console.WriteLine(Messages.ExpiredText());
            ct_exit = true;
            return;
        }

        // Registers the legacy code-page encodings that .NET Core does not include by default, so
        // later reads and writes can use them.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // Only runs with two or more arguments. The last argument is lower-cased first, so "X.OPT"
        // counts as an options file, and any other extension leaves both flags false.
        if (args.Length > 1)
        {
            if (StringUtil.EndsWith(args[args.Length - 1].ToLower(), ".dat"))
            {
                Console.WriteLine("Command line conversion now only accepts the options file ('.opt' extension). You can generate this from the converter File menu in UI mode.");
                ct_exit = true;
                return;
            }
            else if (StringUtil.EndsWith(args[args.Length - 1].ToLower(), ".opt"))
            {
                b_optionsFile = true;
                string s_optionsFile = Path.GetFullPath(args[args.Length - 1].Trim());
                // A missing options file stops the run, but b_optionsFile stays true.
                if (!FileChecker.FileExists(s_optionsFile))
                {
                    Console.WriteLine("The file " + s_optionsFile + " was not found.");
                    ct_exit = true;
                }
            }
        }

        ProgramTrace.Write("- InitializeConsoleApp");
    }
}
