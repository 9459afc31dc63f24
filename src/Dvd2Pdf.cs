/*
 * Turns an XML list of DVDs into a PDF. CreatePdf loads the file, fills the shared page
 * parameters, has the base class create the document, writes the content, closes both document and
 * stream, and shows the result. The content is a sorted list of all titles, then one section per
 * fixed group; each section opens on a new page with a boxed header. Every DVD is a borderless
 * two-column table with the cover on the left and the title and languages on the right, moved
 * whole to a new page when the writer says it doesn't fit.
 */
using System;
using System.Collections.Generic;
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
    public class Dvd2Pdf : Generator
        {
        //////////////////////////////////////////////////////////////////////
        #region CTOR

        public Dvd2Pdf (string xmlname, string images)
            {
            XmlFile   = xmlname;
            ImagesDir = images;
            }

        #endregion //CTOR

        /// //////////////////////////////////////////////////////////////////////
        #region public

        public override void CreatePdf (string pdfname)
            {
            XmlDocument doc = XmlLib.LoadFile (XmlFile);

            CreateParameters (doc);
            iTextSharp.text.Document pdf = CreateDocument (pdfname, doc);
            AddData (pdf, doc);
            // The document is closed before its stream so iTextSharp can flush the last page
            // through the writer into the still-open file.
            pdf.Close ();
            PdfStream.Close ();
            ShowPdf (pdfname);
            }

        #endregion

        /// //////////////////////////////////////////////////////////////////////
        #region prives et protege

        void AddData (iTextSharp.text.Document pdf, XmlDocument doc)
            {
            AddTOC (  pdf, doc);
            AddEntries (pdf, doc);
            }

        /// <summary>
        /// Each title is a phrase that starts with a newline, so titles land on separate lines in
        /// sorted order. The list covers every dvd element, whatever its type.
        /// </summary>
        void AddTOC (iTextSharp.text.Document pdf, XmlDocument doc)
            {
            BaseFont bfHelvetica = BaseFont.CreateFont ("Helvetica", BaseFont.CP1252, false);
            Font     fLine       = new Font (bfHelvetica, 10, Font.NORMAL);
            List<string>  titles      = new List<string> ();
            Phrase    px ;

            foreach (XmlNode node in doc.SelectNodes ("videothèque/dvd"))
                {
                titles.Add (XmlLib.GetAttr (node, "title"));
                }

            // The default string comparer follows the current culture, so accented titles sort by
            // culture rules rather than by code point.
            titles.Sort ();

            foreach (string s in titles)
                {
                px = new Phrase ();
                px.Add (Chunk.Newline);
                px.Add (new Chunk (s, fLine));

                pdf.Add (px);
                }
            }

        /// <summary>
        /// Groups are written in this fixed order. A dvd whose type matches none of the four names
        /// appears in the title list and in the header count but gets no entry.
        /// </summary>
        void AddEntries (iTextSharp.text.Document pdf, XmlDocument doc)
            {
            AddEntriesForGroup (pdf, doc, "Culture française");
            AddEntriesForGroup (pdf, doc, "Disney");
            AddEntriesForGroup (pdf, doc, "Divers");
            AddEntriesForGroup (pdf, doc, "Enfants");
            }

        void AddEntriesForGroup (iTextSharp.text.Document pdf, XmlDocument doc, string group)
            {
            AddGroupHeader (pdf, doc, group);

            // The group name goes into the XPath between single quotes, so only an exact,
            // case-sensitive match on the type attribute selects a DVD, in document order.
            string  xpath = String.Format ("videothèque/dvd[@type = '{0}']", group);

            foreach (XmlNode node in doc.SelectNodes (xpath))
                {
                AddDvd (pdf, node);
                }
            }

        /// <summary>
        /// Always starts a new page, so a group with no DVDs still gets a header page. The name
        /// sits right-aligned in one full-width cell whose only visible borders are the right and
        /// bottom edges of width 2; empty phrases before and after add vertical space.
        /// </summary>
        void AddGroupHeader (iTextSharp.text.Document pdf, XmlDocument doc, string group)
            {
            pdf.NewPage ();

            BaseFont bfHelvetica = BaseFont.CreateFont ("Helvetica", BaseFont.CP1252, false);
            Font     fGroup      = new Font (bfHelvetica, 16, Font.BOLD, new BaseColor (0x00, 0x00, 0x40));

            Table    table = new Table (1);

            table.Width = 100;
            table.AutoFillEmptyCells = true;
            table.Padding = 0;
            table.Spacing = 0;
            table.BorderWidth = 1;
            table.Cellpadding = 0;
            table.Cellspacing = 0;
            table.DefaultCellBorder = Rectangle.NO_BORDER;
            table.DefaultHorizontalAlignment = Element.ALIGN_RIGHT;
            table.Border = Rectangle.NO_BORDER;
            table.Offset = 0;
            table.TableFitsPage = true;
            table.CellsFitPage = true;

            Phrase  px = new Phrase ();

            px.Add (Chunk.Newline);
            pdf.Add (px);

            Cell cell = new Cell ();

            px = new Phrase ();
            px.Add (new Chunk (group, fGroup));
            px.Add (new Chunk (" ", fGroup));
            px.Add (Chunk.Newline);
            px.Add (new Chunk (" "));

            cell.Add (px);
            cell.BorderWidthBottom = 2f;
            cell.BorderWidthTop = 0;
            cell.BorderWidthRight = 2f;
            cell.BorderWidthLeft = 0;

            table.AddCell (cell);

            pdf.Add (table);

            px = new Phrase ();
            px.Add (Chunk.Newline);
            pdf.Add (px);
            }

        void AddDvd (iTextSharp.text.Document pdf, XmlNode dvd)
            {
            BaseFont bfHelvetica = BaseFont.CreateFont ("Helvetica", BaseFont.CP1252, false);

            Font fLangs = new Font (bfHelvetica, 10, Font.NORMAL);
            Font fTitle = new Font (bfHelvetica, 10, Font.BOLD, new BaseColor (0x00, 0x00, 0x80));

            string   title = XmlLib.GetAttr (dvd, "title");
            string   image = XmlLib.GetAttr (dvd, "image");
            string   langs = XmlLib.GetXpathText (dvd, "langs");

            // The image cell is added before the text cell so the cover lands in the narrow left
            // column.
            Table    table = GetDvdTable (pdf);

            AddImage (table, image);

            Cell cell = new Cell ();
            Phrase px = new Phrase ();
            px.Add (new Chunk (title, fTitle));
            px.Add (Chunk.Newline);
            px.Add (new Chunk (langs, fLangs));
            cell.Add (px);
            table.AddCell (cell);

            // If the writer isn't a PdfWriter, no fit check is made. When the table won't fit on
            // the rest of the page, a new page is started and blank lines are written first, so
            // the table isn't split and begins with some space at the top.
            PdfWriter writer = MyParameters.Writer as PdfWriter;

            if (writer != null)
                if (!writer.FitsPage (table))
                    {
                    pdf.NewPage ();
                    px = new Phrase ();
                    px.Add (Chunk.Newline);
                    px.Add (new Chunk (" "));
                    px.Add (Chunk.Newline);
                    pdf.Add (px);
                    }

            pdf.Add (table);
            }

        Table GetDvdTable (iTextSharp.text.Document pdf)
            {
            Table table = new Table (2);

            table.Width = 100;

            // Column widths are whole percentages of the printable width: 2.7 cm for the image and
            // the rest for text. With all = 480 and img = 76 points they are 100*76/480 = 15.8 and
            // 100*404/480 = 84.2, truncated to 15 and 84.
            float all = MyParameters.PrintPageRight - MyParameters.PrintPageLeft;
            float img = MyParameters.CmToPoint (2.7f);

            int[] widths = new int [] {(int) ( 100 * img / all),
                                       (int) ( 100 * (all - img) / all)
                                      };

            table.SetWidths (widths);
            table.AutoFillEmptyCells = true;
            table.Padding = 0;
            table.Spacing = 0;
            table.BorderWidth = 0;
            table.Border = Rectangle.NO_BORDER;
            table.BorderColor = BaseColor.White;
            table.Cellpadding = 0;
            table.Cellspacing = 0;
            table.DefaultHorizontalAlignment = Element.ALIGN_LEFT;
            table.DefaultCellBorderWidth = 0;
            table.DefaultCellBorder = Rectangle.NO_BORDER;
            table.Offset = 0;
            table.TableFitsPage = true;
            table.CellsFitPage = true;

            return table;
            }

        void AddImage (Table table, string name)
            {
            // Each cover is scaled to 2.5 cm wide with its height kept in proportion; a 200 x 300
            // image gets factor img/200 and a height of 1.5 times img.
            float img   = MyParameters.CmToPoint (2.5);
            Cell  cell  = new Cell ();
            string path  = Path.Combine (ImagesDir, name);

            // A missing or unloadable image still adds an empty cell, which keeps the title in the
            // second column.
            if (!File.Exists (path))
                {
                table.AddCell (cell);
                return ;
                }

            iTextSharp.text.Image image = null;

            try
                {
                image = Image.GetInstance (path);
                }
            catch (Exception ex)
                {
                MsgBox.Error (ex, "Error loading {0}", path);
                table.AddCell (cell);
                return ;
                }

            float factor = img / image.Width;

            image.ScaleAbsolute (img, image.Height * factor);
            cell.Add (image);

            Phrase  px = new Phrase ();
            px.Add (Chunk.Newline);
            px.Add (new Chunk (" "));
            px.Add (Chunk.Newline);
            cell.Add (px);
            table.AddCell (cell);
            }

        void CreateParameters (XmlDocument doc)
            {
            // The fr-FR culture shapes only the timestamp in the left footer. The right header
            // counts every dvd element, not only those in the four groups.
            CultureInfo ci = new CultureInfo ("fr-FR");

            MyParameters.PrintCoverPage = false;

            MyParameters.TextHeaderLeft = "Liste des dvd";
            MyParameters.TextHeaderRight = String.Format ("Total dvd: {0}", doc.SelectNodes ("videothèque/dvd").Count);

            MyParameters.TextFooterLeft = String.Format (ci, "{0}", DateTime.Now);

            // Margins are 1.5 cm at top and bottom and 2 cm at the sides, converted to points by
            // CmToPoint.
            MyParameters.MarginBottom = MyParameters.CmToPoint (1.5);
            MyParameters.MarginTop = MyParameters.CmToPoint (1.5);

            MyParameters.MarginLeft = MyParameters.CmToPoint (2.0);
            MyParameters.MarginRight = MyParameters.CmToPoint (2.0);
            }

        #endregion
        }
}
