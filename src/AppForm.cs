/*
 * Builds a window with four rows: a drop-down list that picks the listing kind, and text boxes for
 * the XML file, the pictures folder and the PDF path. The create button runs OnCreate, which maps
 * the selected index to a Generator and calls CreatePdf with the PDF path. Any exception from
 * building or writing goes to an error box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LR.App;
using LR.Shared;
using LR.Windows.Forms;

namespace Xml2Pdf
    {
    /// <summary>
    /// Main window: the listing to make, its XML file, its pictures folder and the PDF to write.
    /// </summary>
    public class AppForm : Form
        {
        //////////////////////////////////////////////////////////////////////
        #region CTOR

        public AppForm (AppConfig config, CmdLineApp app)
            {
            Text = "Xml2Pdf";
            // Rows sit 30 pixels apart from y 10, so the fourth row starts at 100 and the button
            // at 130 fits. Controls reach x 110 + 360 = 470, inside the 480 width.
            ClientSize = new Size (480, 165);

            // With DropDownList the user can only pick one of the three items, never type a value.
            kind.DropDownStyle = ComboBoxStyle.DropDownList;
            // OnCreate maps index 0, 1 and 2 to Bd2Pdf, Dvd2Pdf and Fables2Pdf, so reordering
            // these items changes which generator runs.
            kind.Items.AddRange (new object [] {"Bandes dessinées", "DVD", "Fables"});
            kind.SelectedIndex = 0;

            // Each row adds its label and then its control, so the text boxes sit in Controls in
            // row order: XML, Images, PDF. WindowMakesTheChosenListing picks them by that
            // position.
            AddRow (0, "Catalogue", kind);
            AddRow (1, "Fichier XML", xmlFile);
            AddRow (2, "Images", imagesDir);
            AddRow (3, "Fichier PDF", pdfFile);

            Button create = new Button ();

            create.Text = "Créer le PDF";
            create.Location = new Point (110, 130);
            create.Width = 150;
            create.Click += OnCreate;
            Controls.Add (create);
            // Pressing Enter in any box clicks the button.
            AcceptButton = create;
            }

        #endregion //CTOR

        /// //////////////////////////////////////////////////////////////////////
        #region prives et protege

        readonly ComboBox kind      = new ComboBox ();
        readonly TextBox  xmlFile   = new TextBox ();
        readonly TextBox  imagesDir = new TextBox ();
        readonly TextBox  pdfFile   = new TextBox ();

        /// <summary>
        /// The label is placed 3 pixels lower than its control, e.g. row 2 gives label y 73 and
        /// control y 70.
        /// </summary>
        void AddRow (int row, string label, Control control)
            {
            Label l = new Label ();

            l.Text = label;
            l.Location = new Point (10, 13 + 30 * row);
            control.Location = new Point (110, 10 + 30 * row);
            control.Width = 360;
            Controls.Add (l);
            Controls.Add (control);
            }

        void OnCreate (object sender, EventArgs e)
            {
            // An error is shown and the window stays open.
            try
                {
                Generator generator;

                // Comics take only the XML file, so the Images box is ignored for index 0.
                if (kind.SelectedIndex == 0)
                    generator = new Bd2Pdf (xmlFile.Text);
                else if (kind.SelectedIndex == 1)
                    generator = new Dvd2Pdf (xmlFile.Text, imagesDir.Text);
                else
                    generator = new Fables2Pdf (xmlFile.Text, imagesDir.Text);

                // The path is passed as typed, so an empty or invalid one surfaces as an exception
                // in the catch below.
                generator.CreatePdf (pdfFile.Text);
                }
            catch (Exception ex)
                {
                // The text is used as a format string, with the PDF path filling {0}.
                MsgBox.Error (ex, "Error creating {0}", pdfFile.Text);
                }
            }

        #endregion
        }
}
