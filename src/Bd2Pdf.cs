/*
 * Builds a PDF list of books grouped by collection from an XML library file. CreatePdf loads the
 * XML, fills MyParameters with header, footer and margins, then opens the document through the
 * base CreateDocument, which reads MyParameters. AddEntries writes one titled block per collection
 * element, each holding a borderless two-column table of numbered book titles. The document and
 * its file stream are then closed and the file is opened for viewing.
 */
using System;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LR.Tools;
using LR.Tools.Printing;
using System.Globalization;
using LR.Xml;

namespace Xml2Pdf
{
    public class Bd2Pdf : Generator
    {
        public Bd2Pdf(string xmlname)
        {
            XmlFile = xmlname;
        }

        public override void CreatePdf(string pdfname)
        {
            XmlDocument xml = XmlLib.LoadFile(XmlFile);
            // Must run before CreateDocument, because that method builds the page layout and page
            // event handler from MyParameters.
            CreateParameters(xml);
            Document pdf = CreateDocument(pdfname, xml);
            AddEntries(pdf, xml);
            pdf.Close();
            PdfStream.Close();
            // Called only after both closes, so the viewer opens a finished file.
            ShowPdf(pdfname);
        }

        private void AddEntries(Document pdf, XmlDocument doc)
        {
            pdf.NewPage();

            BaseFont f_helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
            Font font = new Font(f_helvetica, 10f, Font.NORMAL);
            Font collis = new Font(f_helvetica, 10f, Font.BOLD, new BaseColor(0, 0, 128));

            // Puts a blank paragraph between collections but not before the first one.
            bool firstime = true;
            foreach (XmlNode b in doc.SelectNodes("library/collection"))
            {
                if (firstime)
                {
                    firstime = false;
                }
                else
                {
                    pdf.Add(new Paragraph("\n"));
                }
                    string name = XmlLib.GetAttr(b, "name");
                    string lang = XmlLib.GetAttr(b, "lang");
                    // For example, name "X" and lang "fr" give the heading "X (fr)".
                    string title = string.Format("{0} ({1})", name, lang);
                    Paragraph paraTitle = new Paragraph(title, collis);

                    // Cells fill left to right, so books appear two per row in document order.
                    Table tab = new Table(2);
                    tab.Width = 100;
                    tab.Padding = 0;
                    tab.Spacing = 0;
                    tab.BorderWidth = 0;
                    tab.Cellpadding = 0;
                    tab.Cellspacing = 0;
                    tab.DefaultCellBorder = iTextSharp.text.Rectangle.NO_BORDER;
                    tab.DefaultHorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    tab.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    tab.Offset = 0;
                    tab.TableFitsPage = false;
                    tab.CellsFitPage = false;

                    foreach (XmlNode book in b.SelectNodes("book"))
                    {
                        string t = XmlLib.GetXpathText(book, "title");
                        string num = XmlLib.GetXpathText(book, "number");

                        Chunk cnum = new Chunk(num, font);
                        // Left-pads the number with spaces until its rendered width reaches 0.5
                        // cm, so the dashes roughly line up. A number already that wide is left
                        // unchanged.
                        while (cnum.GetWidthPoint() < MyParameters.CmToPoint(0.5))
                        {
                            num = " " + num;
                            cnum = new Chunk(num, font);
                        }
                        Chunk dash = new Chunk(" - ", font);
                        Chunk tt = new Chunk(t, font);
                        Phrase p = new Phrase();
                        p.Add(cnum);
                        p.Add(dash);
                        p.Add(tt);
                        tab.AddCell(p);
                    }

                    // The table is nested in the title paragraph, so heading and books are added
                    // to the document as one element.
                    paraTitle.Add(tab);

                    pdf.Add(paraTitle);
            }
        }

        private void CreateParameters(XmlDocument doc)
        {
            CultureInfo MyCulture = new CultureInfo("fr-FR");
            MyParameters.PrintCoverPage = false;
            MyParameters.TextHeaderLeft = "Liste des bandes dessinées";
            // Counts every book across all collections.
            MyParameters.TextHeaderRight = string.Format("Total bd: {0}", doc.SelectNodes("library/collection/book").Count);
            // The footer shows the generation time in French formatting.
            MyParameters.TextFooterLeft = string.Format(MyCulture, "{0}", DateTime.Now);
            MyParameters.MarginBottom = MyParameters.CmToPoint(1.5);
            MyParameters.MarginTop = MyParameters.CmToPoint(1.5);
            MyParameters.MarginLeft = MyParameters.CmToPoint(2);
            MyParameters.MarginRight = MyParameters.CmToPoint(2);
        }
    }
}
