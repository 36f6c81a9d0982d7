/*
 * Writes a given list of messages into one folder, as a single PST or as one MSG or EML file per
 * message. The constructor shows how many items were handed in. Export checks the destination,
 * keeps only the first 20 messages in demo mode, and then branches on the chosen format. File
 * names come from FileName and are passed through ExportProgress.AppendFileNumberIfExists before
 * being written. Afterwards the count written is reported and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using TreeksLicensingLibrary2.EasyIntegration;

namespace VelleRen
{
    /// <summary>
    /// Exports the messages it is given into a folder, as PST (one folder holding them), MSG or EML files
    /// named after their subjects; without a full licence only the first 20 are written.
    /// </summary>
    public class ExportSelected : Form
    {
        TLLInterface tlli = new TLLInterface(Properties.Resources.NSFtoPSTConverter, "LICENSE_KEY_PLACEHOLDER");
        private readonly List<MapiMessage> messages;
        private TextBox textBoxPath;
        private RadioButton radioPst;
        private RadioButton radioMsg;
        private RadioButton radioEml;
        private Label labelProgress;
        private Button btnBrowse;
        private Button btnExport;
        private Button btnCancel;

        public ExportSelected(List<MapiMessage> messages)
        {
            this.messages = messages;
            InitializeComponent();
            labelProgress.Text = messages.Count + " Item(s) Selected";
        }

        private void InitializeComponent()
        {
            Theme.Dialog(this, "Export Selected Item(s)", 470, 210);
            textBoxPath = new TextBox();
            textBoxPath.Location = new System.Drawing.Point(15, 35);
            textBoxPath.Name = "textBoxPath";
            textBoxPath.Size = new System.Drawing.Size(320, 20);
            btnBrowse = Theme.Button("Browse...", 350, 30, (sender, e) => Theme.ChooseFolder(textBoxPath));
            GroupBox groupBoxFormat = new GroupBox();
            groupBoxFormat.Location = new System.Drawing.Point(15, 70);
            groupBoxFormat.Size = new System.Drawing.Size(440, 50);
            groupBoxFormat.Text = "Save As";
            radioPst = new RadioButton { Text = "PST", Location = new System.Drawing.Point(15, 20), AutoSize = true, Checked = true, Name = "radioPst" };
            radioMsg = new RadioButton { Text = "MSG", Location = new System.Drawing.Point(120, 20), AutoSize = true, Name = "radioMsg" };
            radioEml = new RadioButton { Text = "EML", Location = new System.Drawing.Point(225, 20), AutoSize = true, Name = "radioEml" };
            groupBoxFormat.Controls.AddRange(new Control[] { radioPst, radioMsg, radioEml });
            labelProgress = Theme.Label("", 15, 135);
            labelProgress.Name = "labelProgress";
            btnExport = Theme.Button("Export", 235, 165, btnExport_Click);
            btnCancel = Theme.Button("Cancel", 350, 165, (sender, e) => DialogResult = DialogResult.Cancel);
            Controls.Add(Theme.Label("Destination folder:", 12, 15));
            Controls.AddRange(new Control[] { textBoxPath, btnBrowse, groupBoxFormat, labelProgress, btnExport, btnCancel });
            CancelButton = btnCancel;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string path = Theme.Destination(textBoxPath);
            if (path == null)
            {
                return;
            }
            // As the export of folders does, a missing or demo licence writes the first 20 items only.
            bool demo = tlli.MyLicense == null || tlli.MyLicense.IsDemo;
            // For example, 35 selected messages in demo mode yield 20 written and "20 Item(s)
            // Exported!"; with a full licence the original list is used as is.
            List<MapiMessage> export = demo ? messages.Take(20).ToList() : messages;
            if (radioPst.Checked)
            {
                // Creates a Unicode PST named "Selected Items.pst" through
                // AppendFileNumberIfExists; disposing it at the end of the using block ends the
                // write.
                using (PersonalStorage pst = PersonalStorage.Create(ExportProgress.AppendFileNumberIfExists(path + "/Selected Items.pst", ".pst"), FileFormatVersion.Unicode))
                {
                    // Every message goes into one "Selected Items" subfolder under the root.
                    FolderInfo folder = pst.RootFolder.AddSubFolder("Selected Items");
                    foreach (MapiMessage message in export)
                    {
                        folder.AddMessage(message);
                    }
                }
            }
            else
            {
                // PST is excluded here, so an unchecked MSG button means EML.
                string extension = radioMsg.Checked ? ".msg" : ".eml";
                foreach (MapiMessage message in export)
                {
                    string file = ExportProgress.AppendFileNumberIfExists(path + "/" + FileName(message.Subject) + extension, extension);
                    if (radioMsg.Checked)
                    {
                        message.Save(file);
                    }
                    else
                    {
                        // EML output converts the message to a MailMessage first and saves that
                        // with the default EML options.
                        message.ToMailMessage(new MailConversionOptions()).Save(file, SaveOptions.DefaultEml);
                    }
                }
            }
            MessageBox.Show(export.Count + " Item(s) Exported!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting DialogResult ends the dialog when it was opened modally.
            DialogResult = DialogResult.OK;
        }

        /// <summary>The subject with the characters the export leaves out of file names replaced by '-'.</summary>
        private static string FileName(string subject)
        {
            // A null or empty subject gets "(no subject)" as its name; otherwise each character in
            // ExportProgress.invalidFileNameChars becomes '-'.
            if (string.IsNullOrEmpty(subject))
            {
                return "(no subject)";
            }
            foreach (char i in ExportProgress.invalidFileNameChars)
            {
                subject = subject.Replace(i, '-');
            }
            return subject;
        }
    }
}
