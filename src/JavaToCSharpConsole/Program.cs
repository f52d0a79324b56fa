/*
 * Entry point of the console converter. With no arguments it prints a notice. A lone help switch
 * prints usage examples for a file run, a folder run and a run with an options file. Any other
 * input goes through InitializeConsoleApp and, unless that requests an exit, on to RunCommand
 * together with the options-file flag it returned.
 */
using System;

namespace JavaToCSharpConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            ProgramTrace.Write("+ Main method");

            if (args.Length == 0)
            {
                Console.WriteLine("No command line arguments were provided.");
            }
            else
            {
                // Help is recognized only as the sole argument and matched case-sensitively, so
                // "--HELP" or "-h" plus other arguments goes on to initialization.
                if (args.Length == 1 && (args[0] == "-h" || args[0] == "--help" ||
                        args[0] == "help" || args[0] == "/?"))
                {
                    Console.WriteLine("File conversion example:");
                    Console.WriteLine("<converter Program Files path>\\JavatoCSharpConsole \"C:\\Java Source" +
                        " Files\\testfile.java\" \"C:\\C# Converted Files\\testfile.cs\"");
                    Console.WriteLine("Folder conversion example:");
                    Console.WriteLine("<converter Program Files path>\\JavatoCSharpConsole \"C:\\Java Source" +
                        " Files\" \"C:\\C# Converted Files\"");
                    Console.WriteLine("Folder conversion example with an explicit options file:");
                    Console.WriteLine("<converter Program Files path>\\JavatoCSharpConsole \"C:\\Java Source" +
                        " Files\" \"C:\\C# Converted Files\" \"C:\\Options\\Java to C# Converter.opt\"");
                }
                else
                {
                    // ct_exit is set by a startup error, an exit requirement, a ".dat" last
                    // argument or a missing options file, and any of these skips the command.
                    bool ct_exit, b_optionsFile;
                    ConsoleCommon.InitializeConsoleApp(args, out ct_exit, out b_optionsFile);
                    if (!ct_exit)
                    {
                        FolderConverterRunner.RunCommand(args, b_optionsFile);
                    }
                }
            }

            ProgramTrace.Write("- Main method");

            // Every path ends here, so the console window stays open until a key is pressed.
            // With input redirected there is no key to read, so the program ends at once.
            Console.WriteLine("Press any key to exit ...");
            if (!Console.IsInputRedirected)
                Console.ReadKey(true);
        }
    }
}
