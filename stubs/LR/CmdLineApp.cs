// Replaces the author's LR library for this program: the command-line application base and its settings.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using LR.Shared;

namespace LR.App
    {
    /// <summary>
    /// Base of a program started from the command line: Enter parses the arguments and then runs
    /// Main, whose return value becomes the exit code.
    /// </summary>
    public abstract class CmdLineApp
        {
        //////////////////////////////////////////////////////////////////////
        #region CTOR

        // The flag is the Windows Forms text rendering default, set before any window exists.
        protected CmdLineApp (bool compatibleTextRendering)
            {
            Application.SetCompatibleTextRenderingDefault (compatibleTextRendering);
            }

        #endregion //CTOR

        /// //////////////////////////////////////////////////////////////////////
        #region public

        public void Enter (string[] args)
            {
            // -h or --help prints the usage and runs nothing; any other argument is unknown.
            foreach (string arg in args)
                {
                if (arg == "-h" || arg == "--help")
                    {
                    ShowUsage (Console.Out);
                    return;
                    }

                Console.Error.WriteLine ("unknown argument: {0}", arg);
                ShowUsage (Console.Error);
                Environment.ExitCode = 1;
                return;
                }

            Environment.ExitCode = Main ();
            }

        #endregion

        /// //////////////////////////////////////////////////////////////////////
        #region prives et protege

        protected AppConfig AppConfig { get; } = new AppConfig ();

        protected abstract string[] UsageLines { get; }

        protected abstract int Main ();

        protected void SetCulture (string name)
            {
            CultureInfo ci = new CultureInfo (name);

            Thread.CurrentThread.CurrentCulture   = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            }

        void ShowUsage (TextWriter writer)
            {
            foreach (string line in UsageLines)
                {
                writer.WriteLine (line);
                }
            }

        #endregion
        }
}

namespace LR.Shared
    {
    /// <summary>
    /// The program's settings: the appSettings of its own .config file.
    /// </summary>
    public class AppConfig
        {
        public string Get (string key, string defaultValue)
            {
            return ConfigurationManager.AppSettings [key] ?? defaultValue;
            }
        }
}
