/*
 * Collects .nsf files for the caller, who reads them through NSFFiles once the dialog returns OK.
 * Typed paths and files picked in the multi-select picker all pass through AddFile. AddFile
 * requires an existing file ending in .nsf, makes the path absolute and skips a path already
 * listed. OK first adds any path still typed in the box, and it will not close while the list is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VelleRen
{
    /// <summary>Chooses the Notes databases (.nsf files) to open.</summary>
    public class BrowseDialog : Form
    {
        private TextBox textBoxFile;
        private ListBox listBoxFiles;
        private Button btnBrowse;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnOK;
        private Button btnCancel;

        public BrowseDialog()
        {
            InitializeComponent();
        }

        /// <summary>The chosen files, full paths.</summary>
        public List<string> NSFFiles => listBoxFiles.Items.Cast<string>().ToList();

        private void InitializeComponent()
        {
            Theme.Dialog(this, "Select NSF File(s)", 560, 300);
            textBoxFile = new TextBox();
            textBoxFile.Location = new System.Drawing.Point(15, 35);
            textBoxFile.Name = "textBoxFile";
            textBoxFile.Size = new System.Drawing.Size(305, 20);
            listBoxFiles = new ListBox();
            listBoxFiles.Location = new System.Drawing.Point(15, 75);
            listBoxFiles.Name = "listBoxFiles";
            listBoxFiles.Size = new System.Drawing.Size(415, 160);
            btnBrowse = Theme.Button("Browse...", 325, 30, btnBrowse_Click);
            btnAdd = Theme.Button("Add", 440, 30, (sender, e) => AddFile(textBoxFile.Text));
            btnRemove = Theme.Button("Remove", 440, 75, (sender, e) => { if (listBoxFiles.SelectedItem != null) listBoxFiles.Items.Remove(listBoxFiles.SelectedItem); });
            btnOK = Theme.Button("OK", 325, 255, btnOK_Click);
            btnCancel = Theme.Button("Cancel", 440, 255, (sender, e) => DialogResult = DialogResult.Cancel);
            Controls.Add(Theme.Label("NSF file:", 12, 15));
            Controls.AddRange(new Control[] { textBoxFile, listBoxFiles, btnBrowse, btnAdd, btnRemove, btnOK, btnCancel });
            AcceptButton = btnAdd;
            CancelButton = btnCancel;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Lotus Notes Database (*.nsf)|*.nsf";
                dialog.Multiselect = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (string file in dialog.FileNames)
                    {
                        AddFile(file);
                    }
                }
            }
        }

        /// <summary>Adds an existing .nsf file once.</summary>
        public void AddFile(string file)
        {
            // Spaces are trimmed before quotes, so a pasted ` "C:\a.nsf" ` becomes C:\a.nsf.
            file = file.Trim().Trim('"');
            if (!File.Exists(file) || !file.EndsWith(".nsf", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("Please Select An NSF File!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Resolving to a full path means a relative and an absolute spelling of one file give
            // the same string for the duplicate check.
            file = Path.GetFullPath(file);
            if (!listBoxFiles.Items.Contains(file))
            {
                listBoxFiles.Items.Add(file);
            }
            // The box is cleared only after an accepted path, so a rejected one stays in the box
            // for editing.
            textBoxFile.Clear();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(textBoxFile.Text))
            {
                AddFile(textBoxFile.Text);
            }
            if (listBoxFiles.Items.Count == 0)
            {
                MessageBox.Show("Please Select An NSF File!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
