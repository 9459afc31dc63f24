// Replaces the author's LR library for this program: page layout and the page header and footer.
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace LR.Tools.Printing
    {
    /// <summary>
    /// The page (A4), its margins in points, and the header and footer texts.
    /// </summary>
    public class DocumentParameters
        {
        #region public

        public Rectangle PageArea { get; } = PageSize.A4;

        public float MarginLeft { get; set; }
        public float MarginRight { get; set; }
        public float MarginTop { get; set; }
        public float MarginBottom { get; set; }

        // The margins the document is created with.
        public float PrintPageMarginLeft => MarginLeft;
        public float PrintPageMarginRight => MarginRight;
        public float PrintPageMarginTop => MarginTop;
        public float PrintPageMarginBottom => MarginBottom;

        // x of the printable area's left and right edges.
        public float PrintPageLeft => MarginLeft;
        public float PrintPageRight => PageArea.Width - MarginRight;

        public bool PrintCoverPage { get; set; }

        public string TextHeaderLeft { get; set; }
        public string TextHeaderCenter { get; set; }
        public string TextHeaderRight { get; set; }
        public string TextFooterLeft { get; set; }

        public DocWriter Writer { get; set; }

        // 72 points an inch, 2.54 cm an inch.
        public float CmToPoint (double cm)
            {
            return (float) (cm * 72 / 2.54);
            }

        #endregion
        }

    /// <summary>
    /// Writes the header texts inside the top margin and the footer text inside the bottom margin
    /// of every page.
    /// </summary>
    public class PdfPageEventWatchdog : PdfPageEventHelper
        {
        #region page event

        readonly DocumentParameters parameters;

        public PdfPageEventWatchdog (DocumentParameters parameters)
            {
            this.parameters = parameters;
            }

        public override void OnEndPage (PdfWriter writer, Document document)
            {
            Font  font   = new Font (BaseFont.CreateFont ("Helvetica", BaseFont.CP1252, false), 9);
            float top    = parameters.PageArea.Height - parameters.MarginTop / 2;
            float bottom = parameters.MarginBottom / 2;

            // The writer is read back from the parameters, which each caller sets before Open.
            PdfContentByte cb = ((PdfWriter) parameters.Writer).DirectContent;

            Show (cb, Element.ALIGN_LEFT, parameters.TextHeaderLeft, font, parameters.PrintPageLeft, top);
            Show (cb, Element.ALIGN_CENTER, parameters.TextHeaderCenter, font, parameters.PageArea.Width / 2, top);
            Show (cb, Element.ALIGN_RIGHT, parameters.TextHeaderRight, font, parameters.PrintPageRight, top);
            Show (cb, Element.ALIGN_LEFT, parameters.TextFooterLeft, font, parameters.PrintPageLeft, bottom);
            }

        static void Show (PdfContentByte cb, int align, string text, Font font, float x, float y)
            {
            if (text != null)
                ColumnText.ShowTextAligned (cb, align, new Phrase (text, font), x, y, 0);
            }

        #endregion
        }
}
