using System.IO;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LR.Tools;
using LR.Tools.Printing;
using System.Diagnostics;

namespace Xml2Pdf
{
    /// <summary>
    /// Subclasses fill XmlFile and MyParameters, then call CreateDocument, add content, close the
    /// document and PdfStream, and call ShowPdf.
    /// </summary>
    public abstract class Generator
    {
        protected string XmlFile;
        protected string ImagesDir;
        protected DocumentParameters MyParameters = new DocumentParameters();
        // The PDF file; closing the document flushes it but leaves it open.
        protected Stream PdfStream;
        public abstract void CreatePdf(string pdfname);

        protected Document CreateDocument(string fname, XmlDocument doc)
        {
            Document pdf = new Document(MyParameters.PageArea,
                    MyParameters.PrintPageMarginLeft, MyParameters.PrintPageMarginRight,
                    MyParameters.PrintPageMarginTop, MyParameters.PrintPageMarginBottom);
            // The blank phrases only reserve header and footer space; the visible texts come from
            // MyParameters through the page event.
            HeaderFooter hf = new HeaderFooter(new Phrase("  "), new Phrase("  "));
            pdf.Header = hf;
            pdf.Footer = hf;

            PdfStream = new FileStream(fname, FileMode.Create);
            PdfWriter writer = PdfWriter.GetInstance(pdf, PdfStream);
            writer.PageEvent = new LR.Tools.Printing.PdfPageEventWatchdog(MyParameters);
            // The page event reads the writer back from MyParameters, so this must be set before
            // Open.
            MyParameters.Writer = writer;

            pdf.Open();
            return pdf;
        }

        protected void ShowPdf(string fname)
        {
            // Opens the file with whatever the desktop associates with its extension: through
            // xdg-open on Unix, through the shell elsewhere.
            if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
                Process.Start("xdg-open", "\"" + fname + "\"");
            else
                Process.Start(fname);
        }

        protected string GetText(XmlNode line)
        {
            return line.InnerText;
        }
    }
}
