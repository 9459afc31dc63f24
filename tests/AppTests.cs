/*
 * Two tests of the program's entry and window. The first runs Enter with both console streams
 * captured, to check help and an unknown argument. The second fills the window's boxes, clicks its
 * button and reads the PDF back through ListingTests.Pages. StartedApp overrides Main so Enter can
 * be driven without running the program.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Xml2Pdf.Tests
    {
    public class AppTests
        {
        // App as the program makes it, with its own Main only recorded.
        class StartedApp : App
            {
            /// <summary>
            /// Stays false unless Enter reaches Main.
            /// </summary>
            public bool Ran;

            public AppForm Window ()
                {
                return new AppForm (AppConfig, this);
                }

            protected override int Main ()
                {
                Ran = true;
                return 0;
                }
            }

        [Fact]
        public void HelpPrintsUsageAndUnknownArgumentFails ()
            {
            StartedApp   app = new StartedApp ();
            StringWriter output = new StringWriter ();
            TextWriter   stdout = Console.Out, stderr = Console.Error;

            // Both streams go to one writer, and its text accumulates across both Enter calls.
            Console.SetOut (output);
            Console.SetError (output);

            try
                {
                app.Enter (new[] {"--help"});
                Assert.Contains ("usage:", output.ToString ());
                // The help path returns without setting ExitCode, so it stays at the 0 the finally
                // block restores.
                Assert.Equal (0, Environment.ExitCode);

                app.Enter (new[] {"--bogus"});
                Assert.Contains ("--bogus", output.ToString ());
                Assert.Equal (1, Environment.ExitCode);
                // Neither call reached Main: help returns after printing, and the unknown argument
                // sets 1 and returns.
                Assert.False (app.Ran);
                }
            finally
                {
                Console.SetOut (stdout);
                Console.SetError (stderr);
                // ExitCode is process-wide, so it is reset for the other tests.
                Environment.ExitCode = 0;
                }
            }

        [Fact]
        public void WindowMakesTheChosenListing ()
            {
            ListingTests files = new ListingTests ();
            string xml = files.Write ("bd.xml", "<library><collection name='Tintin' lang='fr'><book><title>Congo</title></book></collection></library>");
            string pdf = Path.Combine (files.Dir, "bd.pdf");

            using (AppForm form = new StartedApp ().Window ())
                {
                form.Show ();

                // In Controls order these are the XML, Images and PDF boxes. Images stays empty
                // because the comics listing does not read it.
                TextBox[] boxes = form.Controls.OfType<TextBox> ().ToArray ();

                boxes [0].Text = xml;
                boxes [2].Text = pdf;
                // OnCreate catches its own errors, so a failure shows up only in the assertion
                // below.
                form.Controls.OfType<Button> ().Single ().PerformClick ();
                }

            // The collection name is followed by its lang in parentheses, as ComicsListing also
            // expects.
            Assert.Contains ("Tintin (fr)", ListingTests.Pages (pdf) [0]);
            }
        }
}
