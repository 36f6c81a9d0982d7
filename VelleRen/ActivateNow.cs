/*
 * Shows a key-entry dialog. Activate passes the trimmed key and the product resource to the
 * licensing library, and sets DialogResult.OK only when the library reports a valid licence that
 * is not a demo. Cancel and Escape set DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using TreeksLicensingLibrary2.EasyIntegration;

namespace VelleRen
{
    /// <summary>The activation dialog: the licence key the user enters is checked by the licensing library.</summary>
    public class ActivateNow : Form
    {
        private TextBox textBoxKey;
        private Button btnActivate;
        private Button btnCancel;

        public ActivateNow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Theme.Dialog(this, "Activate Now", 440, 150);
            textBoxKey = new TextBox();
            textBoxKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            textBoxKey.Location = new System.Drawing.Point(15, 45);
            textBoxKey.Name = "textBoxKey";
            textBoxKey.Size = new System.Drawing.Size(410, 26);
            btnActivate = Theme.Button("Activate", 205, 100, btnActivate_Click);
            btnCancel = Theme.Button("Cancel", 320, 100, (sender, e) => DialogResult = DialogResult.Cancel);
            Controls.Add(Theme.Label("This feature needs a licence. Enter your licence key:", 12, 18));
            Controls.Add(textBoxKey);
            Controls.Add(btnActivate);
            Controls.Add(btnCancel);
            AcceptButton = btnActivate;
            CancelButton = btnCancel;
        }

        /// <summary>Asks the licensing library whether the key is valid, as the other windows build the licence.</summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            TLLInterface tlli = new TLLInterface(Properties.Resources.NSFtoPSTConverter, textBoxKey.Text.Trim());
            // The key is refused if the check fails, if no licence object is returned, or if the
            // licence is a demo. The dialog then stays open so the user can try again.
            if (tlli.IsLicenseValid() && tlli.MyLicense != null && !tlli.MyLicense.IsDemo)
            {
                MessageBox.Show("Thank you! The licence is activated.", "Activate Now", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("The licence key was not accepted.", "Activate Now", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
