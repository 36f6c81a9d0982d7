/*
 * Event handlers and helpers for the dashboard form: checking and opening entries in the mail
 * list, confirming close, small string helpers, and exporting a message as EML. The double-click
 * and EML handlers both map the first selected list row to an entry in mails by its position. So
 * mails must stay in the same order as mailList.Items. The EML export is gated on a non-demo
 * license.
 */
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using VelleRen.Properties;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using TreeksLicensingLibrary2.DLLs;

namespace VelleRen
{
    public partial class Dashboard : Form
    {
        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the select-all state onto every row, so unchecking it also clears rows that
            // were checked one by one.
            foreach (ListViewItem lvi in mailList.Items) lvi.Checked = checkBoxSelectAll.Checked;
        }

        private void mailList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (mailList.SelectedItems.Count > 0)
            {
                // The row's position in mailList is used as the index into mails. A mismatch in
                // order between the two would open the wrong item.
                int index = mailList.Items.IndexOf(mailList.SelectedItems[0]);

                // The checks run in order, and the first match picks the mode passed to Mail.
                // Contacts and Calendar match by substring, so a folder named like "Team Calendar"
                // opens in Calendar mode. Notes, Tasks and Journal need an exact name, and any
                // other folder falls through to "Mail".
                if (folderName.Equals("Contacts") || folderName.Contains("Contacts"))
                {
                    Mail mail = new Mail(mails[index], "Contacts");
                    mail.ShowDialog();
                    mail.Dispose();
                }
                else if (folderName.Equals("Calendar") || folderName.Contains("Calendar") || folderName.Contains("Holidays") || folderName.Contains("Birthdays"))
                {
                    Mail mail = new Mail(mails[index], "Calendar");
                    mail.ShowDialog();
                    mail.Dispose();

                }
                else if (folderName.Equals("Notes"))
                {
                    Mail mail = new Mail(mails[index], "Notes");
                    mail.ShowDialog();
                    mail.Dispose();
                }
                else if (folderName.Equals("Tasks"))
                {
                    Mail mail = new Mail(mails[index], "Tasks");
                    mail.ShowDialog();
                    mail.Dispose();
                }
                else if (folderName.Equals("Journal"))
                {
                    Mail mail = new Mail(mails[index], "Journal");
                    mail.ShowDialog();
                    mail.Dispose();
                }


                else
                {
                    Mail mail = new Mail(mails[index], "Mail");
                    mail.ShowDialog();
                    mail.Dispose();
                }
            }
            else
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void Dashboard_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dr = MessageBox.Show("Are You Sure! You Want Close This Application.", "Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

            // Only Yes lets the form close. No, Cancel or closing the dialog box cancels the
            // close.
            if (dr == DialogResult.No || dr == DialogResult.Cancel) e.Cancel = true;
        }


        /// <summary>
        /// Returns the first element's text. A non-null argument must be an object array with at
        /// least one element, or the cast or index throws.
        /// </summary>
        public string DisplayString(object obj)
        {
            if (obj == null) { return "null"; }
            object[] arr = (object[])obj;
            return arr[0].ToString();
        }

        /// <summary>
        /// Same as DisplayString but reads element i, so i must lie within the array's bounds.
        /// </summary>
        public string DisplayStringByIndex(object o, int i)
        {
            if (o == null) { return "null"; }
            object[] arr = (object[])o;
            return arr[i].ToString();
        }
        public string Base64Decode(string base64EncodedData)
        {
            // Throws FormatException for input that is not valid Base64. The decoded bytes are
            // read as UTF-8.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        private string ConvertUrlsToLinks(string msg)
        {
            string regex = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[&#95;.a-z0-9-]+\.[a-z0-9\/&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            return r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }

        private void Dashboard_Load(object sender, EventArgs e)
        {
            tabControlNSF.Size = new System.Drawing.Size(825, 520);
        }

        private void offlineActivationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmOfflineLicense f = new frmOfflineLicense();
            f.ShowDialog();
            f.Dispose();
        }

        private void saveAsEMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no license loaded, validation is asked for first. MyLicense is then read again
            // just below.
            if (tlli.MyLicense == null)
            {
                string message = "";
                bool result = tlli.IsLicenseValid();
            }

            // With no license or a demo license, the activation dialog is shown instead of saving.
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow activeNow = new ActivateNow();
                activeNow.ShowDialog();
                activeNow.Dispose();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MapiMessage oMsg = mails[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                // Converts the stored MAPI message to a MIME message with TNEF conversion turned
                // on, then saves it.
                MailMessage message = oMsg.ToMailMessage(new MailConversionOptions{ConvertAsTnef = true });
                saveFileDialog.Filter = ".eml|*.eml";
                // The subject is offered as the default file name.
                saveFileDialog.FileName = message.Subject;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    message.Save(saveFileDialog.FileName,SaveOptions.DefaultEml);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Follows the designer's dispose pattern: owned components are released only on an
            // explicit Dispose, before the base form cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
