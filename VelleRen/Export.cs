/*
 * Shows a dialog that collects export choices and passes them to a modal ExportProgress. The
 * constructor stores the database paths, builds the controls, and then fills the checkable tree
 * from SearchMails.BuildFolderTree. Choices builds radio groups whose Tag values Chosen later
 * reads. Checking a tree node copies that state to its children. On Export, the destination is
 * checked first, "all" checks every root node, and the licence state is reduced to a demo flag.
 * All of these settings then go to ExportProgress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TreeksLicensingLibrary2.EasyIntegration;

namespace VelleRen
{
    /// <summary>
    /// The export dialog: the databases' folder tree with check boxes and the choices that ExportProgress
    /// takes; Export starts it.
    /// </summary>
    public class Export : Form
    {
        /// <summary>
        /// Licence object whose MyLicense decides demo mode when Export is clicked.
        /// </summary>
        TLLInterface tlli = new TLLInterface(Properties.Resources.NSFtoPSTConverter, "LICENSE_KEY_PLACEHOLDER");
        private readonly List<string> NSFFilePaths;
        private TreeView treeViewExport;
        private GroupBox groupBoxFormat;
        private GroupBox groupBoxOption;
        private ComboBox comboBoxNaming;
        private TextBox textBoxPath;
        private CheckBox checkBoxSingle;
        private CheckBox checkBoxSplit;
        private NumericUpDown numericSplitSize;
        private ComboBox comboBoxUnit;
        private CheckBox checkBoxDateFilter;
        private DateTimePicker dateTimeFrom;
        private DateTimePicker dateTimeTo;
        private CheckBox checkBoxExcludeAll;
        private CheckBox checkBoxLogs;
        private Button btnBrowse;
        private Button btnExport;
        private Button btnCancel;

        public Export(List<string> nsffilepaths)
        {
            NSFFilePaths = nsffilepaths;
            InitializeComponent();
            // Runs after InitializeComponent, because treeViewExport only exists from then on.
            treeViewExport.Nodes.AddRange(SearchMails.BuildFolderTree(nsffilepaths));
        }

        private void InitializeComponent()
        {
            Theme.Dialog(this, "Export", 760, 470);
            treeViewExport = new TreeView();
            treeViewExport.CheckBoxes = true;
            treeViewExport.Location = new System.Drawing.Point(12, 12);
            treeViewExport.Name = "treeViewExport";
            treeViewExport.Size = new System.Drawing.Size(250, 446);
            treeViewExport.AfterCheck += treeViewExport_AfterCheck;
            groupBoxFormat = Choices("Export To", 12, new[] { "PST", "MSG", "EML", "RTF", "MBOX", "MHTML" }, new[] { "pst", "msg", "eml", "rtf", "mbox", "mhtml" });
            groupBoxOption = Choices("Export", 72, new[] { "All Folders", "Selected Folders", "Contacts (.vcf)", "Calendars (.ics)" }, new[] { "all", "selected", "contacts", "calendars" });
            comboBoxNaming = new ComboBox();
            comboBoxNaming.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxNaming.Items.AddRange(new object[] { "Subject", "Subject+Date(YYYY-MM-DD)", "Subject+Date(DD-MM-YYYY)", "Date(YYYY-MM-DD)+Subject",
                "From+Subject+Date(DD-MM-YYYY)", "From+Subject+Date(YYYY-MM-DD)", "Date(DD-MM-YYYY)+From+Subject", "Date(YYYY-MM-DD)+From+Subject" });
            comboBoxNaming.SelectedIndex = 0;
            comboBoxNaming.Location = new System.Drawing.Point(400, 135);
            comboBoxNaming.Name = "comboBoxNaming";
            comboBoxNaming.Size = new System.Drawing.Size(345, 21);
            textBoxPath = new TextBox();
            textBoxPath.Location = new System.Drawing.Point(400, 170);
            textBoxPath.Name = "textBoxPath";
            textBoxPath.Size = new System.Drawing.Size(230, 20);
            btnBrowse = Theme.Button("Browse...", 640, 165, (sender, e) => Theme.ChooseFolder(textBoxPath));
            checkBoxSingle = new CheckBox { Text = "One PST file for all NSF files", Location = new System.Drawing.Point(280, 210), AutoSize = true, Name = "checkBoxSingle" };
            checkBoxSplit = new CheckBox { Text = "Split PST by size", Location = new System.Drawing.Point(280, 240), AutoSize = true, Name = "checkBoxSplit" };
            numericSplitSize = new NumericUpDown { Location = new System.Drawing.Point(400, 238), Size = new System.Drawing.Size(70, 20), Minimum = 1, Maximum = 50000, Value = 1, Name = "numericSplitSize" };
            comboBoxUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(480, 238), Size = new System.Drawing.Size(60, 21), Name = "comboBoxUnit" };
            comboBoxUnit.Items.AddRange(new object[] { "MB", "GB" });
            comboBoxUnit.SelectedIndex = 0;
            checkBoxDateFilter = new CheckBox { Text = "Date filter", Location = new System.Drawing.Point(280, 275), AutoSize = true, Name = "checkBoxDateFilter" };
            dateTimeFrom = new DateTimePicker { Location = new System.Drawing.Point(400, 273), Size = new System.Drawing.Size(170, 20), Name = "dateTimeFrom" };
            dateTimeTo = new DateTimePicker { Location = new System.Drawing.Point(580, 273), Size = new System.Drawing.Size(165, 20), Name = "dateTimeTo" };
            checkBoxExcludeAll = new CheckBox { Text = "Exclude \"All\" folder", Location = new System.Drawing.Point(280, 310), AutoSize = true, Name = "checkBoxExcludeAll" };
            checkBoxLogs = new CheckBox { Text = "Create logs", Location = new System.Drawing.Point(280, 340), AutoSize = true, Name = "checkBoxLogs" };
            btnExport = Theme.Button("Export", 525, 425, btnExport_Click);
            btnCancel = Theme.Button("Cancel", 640, 425, (sender, e) => DialogResult = DialogResult.Cancel);
            Controls.Add(Theme.Label("File names:", 280, 138));
            Controls.Add(Theme.Label("Destination:", 280, 173));
            Controls.AddRange(new Control[] { treeViewExport, groupBoxFormat, groupBoxOption, comboBoxNaming, textBoxPath, btnBrowse, checkBoxSingle, checkBoxSplit,
                numericSplitSize, comboBoxUnit, checkBoxDateFilter, dateTimeFrom, dateTimeTo, checkBoxExcludeAll, checkBoxLogs, btnExport, btnCancel });
            CancelButton = btnCancel;
        }

        /// <summary>A group of radio buttons, each tagged with the value ExportProgress reads; the first is checked.</summary>
        private GroupBox Choices(string title, int y, string[] texts, string[] values)
        {
            GroupBox group = new GroupBox { Text = title, Location = new System.Drawing.Point(280, y), Size = new System.Drawing.Size(465, 52), Name = "groupBox" + title.Replace(" ", "") };
            for (int i = 0; i < texts.Length; i++)
            {
                // Buttons share 450 pixels by integer division: six formats get 75 each (71 wide,
                // at x = 10, 85, 160…), four options get 112 each (108 wide).
                group.Controls.Add(new RadioButton { Text = texts[i], Tag = values[i], Checked = i == 0, Size = new System.Drawing.Size(450 / texts.Length - 4, 22), Location = new System.Drawing.Point(10 + i * (450 / texts.Length), 20) });
            }
            return group;
        }

        private static string Chosen(GroupBox group)
        {
            // Every child is cast to RadioButton, which holds because Choices adds nothing else;
            // the loop yields the first checked Tag, or null when none is checked.
            foreach (RadioButton radio in group.Controls)
            {
                if (radio.Checked)
                {
                    return (string)radio.Tag;
                }
            }
            return null;
        }

        private void treeViewExport_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked on a child raises AfterCheck for that child in turn, so one click
            // cascades through the whole subtree.
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // A null destination ends the click with nothing exported.
            string path = Theme.Destination(textBoxPath);
            if (path == null)
            {
                return;
            }
            string option = Chosen(groupBoxOption);
            if (option == "all")
            {
                // The exports of MSG, EML, RTF and MHTML take checked folders only.
                foreach (TreeNode node in treeViewExport.Nodes)
                {
                    // Checking only the roots is enough, since treeViewExport_AfterCheck carries
                    // the check down to every descendant.
                    node.Checked = true;
                }
            }
            // Demo mode applies both when no licence is loaded and when the licence is a demo one.
            bool demo = tlli.MyLicense == null || tlli.MyLicense.IsDemo;
            // Format and option arrive as Choices tags such as "pst" and "selected", and the split
            // size as a decimal plus "MB" or "GB"; the using block disposes the dialog after it
            // closes.
            using (ExportProgress progress = new ExportProgress(NSFFilePaths, treeViewExport, (string)comboBoxNaming.SelectedItem, path, option, Chosen(groupBoxFormat),
                checkBoxSplit.Checked, numericSplitSize.Value, (string)comboBoxUnit.SelectedItem, checkBoxSingle.Checked, demo,
                checkBoxDateFilter.Checked, dateTimeFrom.Value, dateTimeTo.Value, checkBoxExcludeAll.Checked, checkBoxLogs.Checked))
            {
                // ExportProgress ends with OK only when the export completed.
                if (progress.ShowDialog() == DialogResult.OK)
                {
                    MessageBox.Show("Export Finished!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
