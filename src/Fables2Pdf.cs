/*
 * Turns an XML file of fables into a PDF, one fable per page. CreatePdf fills the shared
 * parameters, then builds its own document and writer and writes every Fable element in document
 * order. The stream is closed in a finally block, so the file is released even when writing fails,
 * and the result is shown only when no exception escaped. Each page carries a right-aligned book
 * reference in Roman numerals, the title, an optional illustration fixed at the bottom right, and
 * the fable's lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

using iTextSharp.text;
using iTextSharp.text.pdf;

using LR.Mathematics.NumberTheory;
using LR.Shared;
using LR.Strings;
using LR.Tools.Printing;
using LR.Windows.Forms;
using LR.Xml;

namespace Xml2Pdf
    {
    public class Fables2Pdf : Generator
        {
        //////////////////////////////////////////////////////////////////////
        #region CTOR

        public Fables2Pdf (string xmlname, string illustrations)
            {
            XmlFile   = xmlname;
            ImagesDir = illustrations;
            }

        #endregion //CTOR

        /// //////////////////////////////////////////////////////////////////////
        #region public

        public override void CreatePdf (string pdfname)
            {
            CreateParameters ();
            iTextSharp.text.Document pdf = CreateDocument (pdfname);
            try
                {
                AddFables (pdf);
                pdf.Close ();
                }
            finally
                {
                PdfStream.Close ();
                }
            ShowPdf (pdfname);
            }

        #endregion

        /// //////////////////////////////////////////////////////////////////////
        #region prives et protege

        iTextSharp.text.Document CreateDocument (string fname)
            {
            // Page size and margins come from the parameters, so CreateParameters must have run
            // first.
            iTextSharp.text.Document pdf = new iTextSharp.text.Document (MyParameters.PageArea,
                                                                         MyParameters.PrintPageMarginLeft,
                                                                         MyParameters.PrintPageMarginRight,
                                                                         MyParameters.PrintPageMarginTop,
                                                                         MyParameters.PrintPageMarginBottom);

            HeaderFooter headerfooter = new HeaderFooter (new Phrase ("  "), new Phrase ("  "));

            pdf.Header = headerfooter;
            pdf.Footer = headerfooter;

            PdfStream = new FileStream (fname, FileMode.Create);
            PdfWriter writer = PdfWriter.GetInstance (pdf, PdfStream);

            // The page event reads the writer back from the parameters; both are set before Open
            // so that the first page already gets it.
            writer.PageEvent = new PdfPageEventWatchdog (MyParameters);
            MyParameters.Writer = writer;
            pdf.Open ();
            return pdf;
            }

        void AddFables (iTextSharp.text.Document pdf)
            {
            pdf.NewPage ();

            BaseFont bfHelvetica = BaseFont.CreateFont ("Helvetica", BaseFont.CP1252, false);

            Font fFable = new Font (bfHelvetica, 12, Font.NORMAL);
            Font fTitre = new Font (bfHelvetica, 14, Font.BOLD, new BaseColor (0x00, 0x00, 0x80));
            Font fRef   = new Font (bfHelvetica, 10, Font.ITALIC, new BaseColor (0x00, 0x00, 0x00));

            XmlDocument doc = XmlLib.LoadFile (XmlFile);

            // Fables are taken from anywhere in the tree. Livre and Numéro are read as ints with 1
            // passed as the fallback, and the book number is cast to RomanNumber, whose string
            // form fills the reference.
            foreach (XmlNode fnode in doc.SelectNodes ("//Fable"))
                {
                pdf.NewPage ();

                string   titre = XmlLib.GetAttr (fnode, "Titre");
                int livre = XmlLib.GetAttr (fnode, "Livre", 1);
                int numéro = XmlLib.GetAttr (fnode, "Numéro", 1);
                RomanNumber rn = (RomanNumber) livre;

                string   s = String.Format ("Livre {0}, Fable {1}", rn, numéro);
                Paragraph p = new Paragraph (s, fRef);

                p.SetAlignment ("Right");
                pdf.Add (p);

                p = new Paragraph (titre, fTitre);
                pdf.Add (p);

                // The image is given an absolute position, so adding it here doesn't push the
                // lines that follow down the page.
                AddImage (pdf, ImagesDir, livre, numéro);

                foreach (XmlNode lnode in fnode.SelectNodes ("Ligne"))
                    {
                    // Each line begins with a space, a line break and ten spaces, so every verse
                    // starts on its own indented line.
                    string   l = String.Format (" \n          {0}", GetText (lnode));
                    Phrase px = new Phrase (l, fFable);

                    pdf.Add (px);
                    }
                }
            }

        void AddImage (iTextSharp.text.Document pdf,
                       string   ipath,
                       int livre,
                       int numéro)
            {
            // Looks first for a zero-padded name such as 03-07.jpg for book 3, fable 7, then for
            // the first file matching 03_07_*.*. If neither is found, the fable gets no image.
            string   iname = String.Format ("{0:00}-{1:00}.jpg", livre, numéro);
            string   fpath = Path.Combine (ipath, iname);

            if (!File.Exists (fpath))
                {
                string   fpattern = String.Format ("{0:00}_{1:00}_*.*", livre, numéro);
                string[] fnames = Directory.GetFiles (ipath, fpattern);

                if ((fnames == null) || (fnames.Length < 1))
                    return;

                iname = fnames [0];
                fpath = Path.Combine (ipath, iname);
                }

            iTextSharp.text.Image img = null;

            try
                {
                img = Image.GetInstance (fpath);
                }
            catch (Exception ex)
                {
                // A file that can't be loaded is reported in an error box, and the fable is
                // printed without an image.
                MsgBox.Error (ex, "Error loading {0}", fpath);
                return ;
                }

            // Dividing both sides by the smaller of the two ratios makes the shorter side exactly
            // 5 cm and keeps the aspect ratio. A 400 x 200 image gets factor 200 / 5 cm, so it is
            // drawn 10 cm wide and 5 cm high.
            float factor = img.Width / MyParameters.CmToPoint (5);
            float h = img.Height / MyParameters.CmToPoint (5);

            if (h < factor)
                factor = h;

            float width  = img.Width / factor;
            float height = img.Height / factor;

            // The right edge sits one point past the right margin line, and the bottom edge 20
            // points above the bottom margin.
            float x = MyParameters.PageArea.Width - MyParameters.MarginRight + 1;   // the right side
            float y = MyParameters.MarginBottom + 20;                        // the bottom side

            x -= width;

            img.SetAbsolutePosition (x, y);
            img.ScaleAbsolute (width, height);

            pdf.Add (img);
            }

        void CreateParameters ()
            {
            // Only the left-footer timestamp uses the fr-FR culture; the title goes in the centre
            // of the header.
            CultureInfo ci = new CultureInfo ("fr-FR");

            MyParameters.PrintCoverPage = false;

            MyParameters.TextHeaderCenter = "Fables de La Fontaine";
            MyParameters.TextFooterLeft = String.Format (ci, "{0}", DateTime.Now);

            MyParameters.MarginBottom = MyParameters.CmToPoint (1.5);
            MyParameters.MarginTop = MyParameters.CmToPoint (1.5);

            MyParameters.MarginLeft = MyParameters.CmToPoint (2.0);
            MyParameters.MarginRight = MyParameters.CmToPoint (2.0);
            }

        #endregion
        }
}
