/*
 * Drives the activation dialogs through the Ui helper and checks that neither a typed key nor an
 * offline licence file is accepted, and that saving search results as MSG opens the activation
 * dialog. Each test runs its form code inside Ui.Run and then compares Ui.Seen, whose expected
 * entries pair a form type with its text, against the exact sequence of dialogs that appeared.
 */
using System.Linq;
using System.Windows.Forms;
using TreeksLicensingLibrary2.DLLs;
using Xunit;

namespace VelleRen.Tests
{
    /// <summary>The activation dialogs refuse: the licensing library accepts no key or file.</summary>
    public class LicensingTests
    {
        [Fact]
        public void TypedKeyAndOfflineFileAreRefused()
        {
            Ui.Run(() =>
            {
                ActivateNow activate = new ActivateNow();
                activate.Show();
                Ui.Get<TextBox>(activate, "textBoxKey").Text = "ABCD-EFGH-1234";
                Ui.Click(activate, "btnActivate_Click");
                // None means the form was not closed with any result, so the typed key did not
                // activate anything.
                Assert.Equal(DialogResult.None, activate.DialogResult);
                activate.Dispose();

                Dashboard dashboard = new Dashboard();
                Ui.Click(dashboard, "offlineActivationToolStripMenuItem_Click");
                dashboard.Dispose();
            }, form =>
            {
                // Help > Offline Activation: a licence file is chosen and activated.
                if (!(form is frmOfflineLicense offline))
                    return false;
                // BeginInvoke queues the fill, click and close on the form's message loop, so they
                // run once the form is processing messages rather than inside this callback.
                offline.BeginInvoke((MethodInvoker)(() =>
                {
                    Ui.Get<TextBox>(offline, "textBoxFile").Text = "licence.lic";
                    Ui.Get<Button>(offline, "buttonActivate").PerformClick();
                    offline.Close();
                }));
                return true;
            });
            // Order matters here: the key refusal comes first, then the offline dialog's title,
            // then the file refusal raised from inside that dialog.
            Assert.Equal(new[] { "MessageBoxForm: The licence key was not accepted.", "frmOfflineLicense: Offline Activation", "MessageBoxForm: The licence file was not accepted." },
                Ui.Seen.ToArray());
        }

        [Fact]
        public void SearchSaveAsMsgOpensTheActivationDialog()
        {
            Ui.Run(() =>
            {
                SearchMails search = new SearchMails(new[] { Samples.PathOf("mail.nsf") }.ToList());
                Ui.Click(search, "saveAsMSGToolStripMenuItem_Click");
                search.Dispose();
            });
            // Exactly one entry is expected, the activation dialog, with no message box before it.
            Assert.Equal(new[] { "ActivateNow: Activate Now" }, Ui.Seen.ToArray());
        }
    }
}
