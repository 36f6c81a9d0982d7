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
                Assert.Equal(DialogResult.None, activate.DialogResult);
                activate.Dispose();

                frmOfflineLicense offline = new frmOfflineLicense();
                Assert.False(offline.Activate("licence.lic"));
                offline.Dispose();
            });
            Assert.Equal(new[] { "MessageBoxForm: The licence key was not accepted.", "MessageBoxForm: The licence file was not accepted." }, Ui.Seen.ToArray());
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
            Assert.Equal(new[] { "ActivateNow: Activate Now" }, Ui.Seen.ToArray());
        }
    }
}
