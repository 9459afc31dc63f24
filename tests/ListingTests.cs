/*
 * Tests each generator on small XML files and blank pictures written to a fresh temporary folder,
 * then search the raw content stream of each page for expected texts. Tests run one at a time, so
 * culture, console and exit-code changes in one test do not overlap another. AppTests reuses
 * Write, Dir and Pages from here.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using iTextSharp.text.pdf;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Xml2Pdf.Tests
    {
    public class ListingTests
        {
        //////////////////////////////////////////////////////////////////////
        #region helpers

        internal readonly string Dir = Directory.CreateDirectory (Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ())).FullName;

        /// <summary>
        /// Returns the full path, overwriting any file of that name.
        /// </summary>
        internal string Write (string name, string text)
            {
            string path = Path.Combine (Dir, name);

            File.WriteAllText (path, text);
            return path;
            }

        void Picture (string name, ImageFormat format)
            {
            // A blank 40 by 60 bitmap. Only the file's name and format matter to the generators.
            using (Bitmap picture = new Bitmap (40, 60))
                picture.Save (Path.Combine (Dir, name), format);
            }

        // Each page's content stream as text, string escapes removed.
        internal static string[] Pages (string pdf)
            {
            PdfReader reader = new PdfReader (pdf);
            // Page numbers start at 1. ISO-8859-1 turns each byte into one character, so "é"
            // stored as byte E9 reads back as "é". Removing backslashes undoes PDF string escapes,
            // e.g. "Tintin \(fr\)" becomes "Tintin (fr)".
            string[]  pages  = Enumerable.Range (1, reader.NumberOfPages)
                .Select (n => Encoding.GetEncoding ("ISO-8859-1").GetString (reader.GetPageContent (n)).Replace ("\\", ""))
                .ToArray ();

            reader.Close ();
            return pages;
            }

        #endregion

        /// //////////////////////////////////////////////////////////////////////
        #region listings

        [Fact]
        public void ComicsListing ()
            {
            // Three books in two collections, which gives "Total bd: 3".
            string xml = Write ("bd.xml", "<library><collection name='Astérix' lang='fr'><book><title>Le Gaulois</title><number>1</number></book>"
                                        + "<book><title>La Serpe d'or</title><number>2</number></book></collection>"
                                        + "<collection name='Tintin' lang='en'><book><title>Congo</title><number>12</number></book></collection></library>");
            string pdf = Path.Combine (Dir, "bd.pdf");

            new Bd2Pdf (xml).CreatePdf (pdf);
            // The file is released, so the listing can be made again.
            new Bd2Pdf (xml).CreatePdf (pdf);

            // Pages are joined because the expected texts may fall on any page.
            string text = String.Concat (Pages (pdf));

            foreach (string s in new[] {"Liste des bandes dessinées", "Total bd: 3", "Astérix (fr)", "Tintin (en)", "La Serpe d'or", "Congo"})
                Assert.Contains (s, text);
            }

        [Fact]
        public void DvdListing ()
            {
            // Titles sort with the current culture: in fr-FR "Ärlig" comes before "Zorro".
            Thread.CurrentThread.CurrentCulture = new CultureInfo ("fr-FR");
            // Only Zorro's cover exists, while amelie.jpg and missing.jpg do not.
            Picture ("zorro.jpg", ImageFormat.Jpeg);

            string xml = Write ("dvd.xml", "<videothèque><dvd title='Zorro' type='Disney' image='zorro.jpg'><langs>fr, en</langs></dvd>"
                                         + "<dvd title='Ärlig' type='Divers' image='missing.jpg'><langs>sv</langs></dvd>"
                                         + "<dvd title='Amélie' type='Western' image='amelie.jpg'><langs>fr</langs></dvd></videothèque>");
            string pdf = Path.Combine (Dir, "dvd.pdf");

            new Dvd2Pdf (xml, Dir).CreatePdf (pdf);

            string[] pages = Pages (pdf);

            // The title list, then one page per group, each with the header and footer.
            Assert.Equal (5, pages.Length);
            Assert.All (pages, p => Assert.Contains ("Liste des dvd", p));
            Assert.All (pages, p => Assert.Contains ("Total dvd: 3", p));
            Assert.All (pages, p => Assert.Contains (DateTime.Now.Year.ToString (), p));

            string toc = pages [0];

            // The expected order is Amélie, Ärlig, Zorro.
            Assert.True (toc.IndexOf ("Amélie") < toc.IndexOf ("Ärlig") && toc.IndexOf ("Ärlig") < toc.IndexOf ("Zorro"));
            // A type outside the four groups is in the title list only.
            Assert.DoesNotContain (pages.Skip (1), p => p.Contains ("Amélie"));
            // The cover is drawn; a missing one leaves its cell empty.
            Assert.Contains ("Zorro", pages [2]);
            // In PDF content, "Do" is the operator that paints an XObject such as an image, so its
            // presence marks a drawn cover.
            Assert.Contains (" Do", pages [2]);
            Assert.Contains ("Ärlig", pages [3]);
            Assert.DoesNotContain (" Do", pages [3]);
            }

        [Fact]
        public void Fables ()
            {
            // Each fable's picture is named from its book and number: 04-02.jpg for Livre 4,
            // Numéro 2.
            Picture ("04-02.jpg", ImageFormat.Jpeg);
            Picture ("01_01_corbeau.png", ImageFormat.Png);

            // One fable sits inside a Livre element and the other directly under Fables, and both
            // are listed.
            string xml = Write ("fables.xml", "<Fables><Livre><Fable Titre='La Cigale et la Fourmi' Livre='4' Numéro='2'>"
                                            + "<Ligne>La Cigale, ayant chanté</Ligne><Ligne>Tout l'été</Ligne></Fable></Livre>"
                                            + "<Fable Titre='Le Corbeau et le Renard'><Ligne>Maître Corbeau</Ligne></Fable></Fables>");
            string pdf = Path.Combine (Dir, "fables.pdf");

            new Fables2Pdf (xml, Dir).CreatePdf (pdf);
            // The second run writes over the same PDF.
            new Fables2Pdf (xml, Dir).CreatePdf (pdf);

            string[] pages = Pages (pdf);

            // One page per fable.
            Assert.Equal (2, pages.Length);
            Assert.All (pages, p => Assert.Contains ("Fables de La Fontaine", p));
            // Each page paints a picture, so both the JPEG and the PNG are found.
            Assert.All (pages, p => Assert.Contains (" Do", p));
            // Book 4 is written as the Roman numeral IV.
            Assert.Contains ("Livre IV, Fable 2", pages [0]);
            Assert.Contains ("Tout l'été", pages [0]);
            // Without Livre and Numéro: book I, fable 1, and the picture 01_01_*.*.
            Assert.Contains ("Livre I, Fable 1", pages [1]);
            Assert.Contains ("Maître Corbeau", pages [1]);
            }

        #endregion
        }
}
