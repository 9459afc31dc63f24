/*
 * Starts a Windows Forms command-line application. Main registers a compiled resource manager with
 * the localizer, builds the app and passes the arguments to the base class through Enter. The
 * protected Main override applies an optional culture from configuration and runs the main form
 * until it closes. Any exception is shown in an error box and gives exit code 1.
 */
using System;
using System.Windows.Forms;

using LR.Shared;
using LR.Strings;
using LR.Windows.Forms;

namespace Xml2Pdf
    {
    public class App : LR.App.CmdLineApp
        {
        //////////////////////////////////////////////////////////////////////
        #region Main

        [STAThread]
        public static void Main (string[] args)
            {
            // ----------------------------------------------------------------------
            #region init 

            Localizer.AddCompiledResourceManager ("Bd2Pdf.MyResources");

            LR.App.CmdLineApp app = new App ();

            app.Enter (args);

            #endregion //init 
            } //Main

        #endregion

        /// //////////////////////////////////////////////////////////////////////
        #region Priveés et protégés 

        protected App ()
            : base (false)
            {
            }

        protected override string[] UsageLines
            {
            get
                {
                return new string [] {"usage: ShowIcons [options]"
                                            };
                }
            }

        /// <summary>
        /// The culture is applied before the form is created. An exception thrown while the form
        /// runs ends in exit code 1 instead of propagating; a normal close returns 0.
        /// </summary>
        protected override int Main ()
            {
            SetBaseOptions ();

            try
                {
                Application.Run (new AppForm (AppConfig, this));
                }

            catch (Exception ex)
                {
                MsgBox.Error (ex, "0_errAbortUnexpectedError");
                return 1;
                }

            return 0;
            }

        private void SetBaseOptions ()
            {
            string culture = AppConfig.Get ("culture", "");

            // An empty or absent setting leaves the current culture unchanged.
            if (!culture.Equals (""))
                {
                SetCulture (culture);
                }
            }

        #endregion
        }
}
