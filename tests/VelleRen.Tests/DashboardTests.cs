using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using Domino;
using Xunit;

namespace VelleRen.Tests
{
    /// <summary>The main window's jobs, through the window as the program starts it.</summary>
    public class DashboardTests
    {
        /// <summary>Opens the window and the sample databases as a user does: Search, then the file dialog.</summary>
        internal static Dashboard Open(params string[] files)
        {
            Dashboard dashboard = new Dashboard();
            dashboard.Show();
            Ui.Answer = form =>
            {
                if (!(form is BrowseDialog browse))
                    return false;
                foreach (string file in files)
                    browse.AddFile(Samples.PathOf(file));
                browse.DialogResult = DialogResult.OK;
                return true;
            };
            Ui.Click(dashboard, "toolStripSearch_Click");
            Ui.WaitForThread(dashboard, "GenerateTreeThread");
            Ui.WaitForThread(dashboard, "MailsThread");
            return dashboard;
        }

        private static NSFTreeNode Node(Dashboard dashboard, string title)
        {
            return Ui.Get<TreeView>(dashboard, "treeViewMail").Nodes.Cast<TreeNode>()
                .SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()).Concat(n.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>())))
                .Cast<NSFTreeNode>().First(n => n.Title == title);
        }

        /// <summary>Selects a folder as a click does and waits until its items are listed.</summary>
        internal static ListView Select(Dashboard dashboard, string folder)
        {
            Ui.Get<TreeView>(dashboard, "treeViewMail").SelectedNode = Node(dashboard, folder);
            Ui.WaitForThread(dashboard, "LoadingThread");
            return Ui.Get<ListView>(dashboard, "mailList");
        }

        private static string Text(Dashboard dashboard, string control) => Ui.Get<Control>(dashboard, control).Text;

        private static string[] Subjects(ListView list) => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();

        [Fact]
        public void OpeningTheSamplesShowsFoldersWithCountsAndTheInbox()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf", "names.nsf", "notebook.nsf");
                TreeView tree = Ui.Get<TreeView>(dashboard, "treeViewMail");
                Assert.Equal(new[] { "mail.nsf (0)", "names.nsf (0)", "notebook.nsf (0)" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Inbox (2)", "Sent (1)", "Drafts (1)", "Calendar (5)", "All (8)", "Folders (0)", "To do's (0)" },
                    tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Archive (2)", "Projects (1)" }, tree.Nodes[0].Nodes[5].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Active (1)", tree.Nodes[0].Nodes[5].Nodes[1].Nodes[0].Text);
                Assert.Equal(new[] { "Quarterly report", "Team meeting notes" }, Subjects(Ui.Get<ListView>(dashboard, "mailList")));
                Assert.Equal("ITEMS : 2", ((ToolStripItem)Ui.Get<object>(dashboard, "StatusItems")).Text);
                Assert.Contains("Please Select An NSF File!", Ui.Seen.First());
                dashboard.Dispose();
            });
        }

        [Fact]
        public void SelectingAFolderListsItsItemsWithTheCount()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("names.nsf");
                ListView list = Select(dashboard, "Contacts");
                Assert.Equal(new[] { "Ann Lee", "Bob Stone", "Carol King" }, Subjects(list));
                Assert.Equal("ITEMS : 3", ((ToolStripItem)Ui.Get<object>(dashboard, "StatusItems")).Text);
                dashboard.Dispose();
            });
        }

        [Fact]
        public void SelectingAnItemPreviewsEachKind()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf", "names.nsf", "notebook.nsf");
                TabControl tabs = Ui.Get<TabControl>(dashboard, "tabControlNSF");
                void Preview(string folder, int row, int tab)
                {
                    ListView list = Select(dashboard, folder);
                    list.Items[row].Selected = true;
                    Application.DoEvents();
                    Assert.Equal(tab, tabs.SelectedIndex);
                }

                Preview("Inbox", 0, 0);
                Assert.Equal("FROM : Ann Lee <ann.lee@acme.example>", Text(dashboard, "labelFrom"));
                Assert.Equal("TO : bob.stone@acme.example", Text(dashboard, "labelTo"));
                Assert.Equal("SUBJECT : Quarterly report", Text(dashboard, "labelSubject"));
                Assert.Equal(new[] { "report.txt" }, Ui.Get<ListView>(dashboard, "listViewAttachments").Items.Cast<ListViewItem>().Select(i => i.Text));

                Preview("Calendar", 0, 1);
                Assert.Equal("LOCATION : Room 4", Text(dashboard, "labelLocation"));
                Assert.StartsWith("START DATE : " + new DateTime(2024, 3, 12, 14, 0, 0).ToLongDateString(), Text(dashboard, "labelStartDate"));

                Preview("Contacts", 0, 2);
                Assert.Equal(" NAME : Ann Lee", Text(dashboard, "labelName"));
                Assert.Equal("MOBILE PHONE : +1 555 0101", Text(dashboard, "labelMobilePhone"));
                Assert.Equal("HOME ADDRESS : 1 Main St, Springfield, IL-62701, USA", Text(dashboard, "labelHomeAddress"));
                Assert.Equal("E-Mails : ann.lee@acme.example;ann.lee@acme.example;ann.lee@acme.example;", Text(dashboard, "labelEmails"));
                Assert.Equal("Met at the 2023 trade fair.", Text(dashboard, "EMails"));

                Preview("Tasks", 1, 3);
                Assert.Equal("SUBJECT : Book venue", Text(dashboard, "labelSubject"));
                Assert.StartsWith("DUE DATE : " + new DateTime(2024, 3, 20).ToLongDateString(), Text(dashboard, "labelDueDate"));
                Assert.StartsWith("START : " + new DateTime(2024, 3, 15).ToLongDateString(), Text(dashboard, "labelStart"));
                Assert.Equal("STATUS : Completed", Text(dashboard, "labelStatus"));

                Preview("Notes", 1, 4);
                Assert.Equal("SUBJECT : Wifi codes", Text(dashboard, "labelSubject"));
                Assert.Equal(new[] { "wifi.txt" }, Ui.Get<ListView>(dashboard, "listViewAttachments").Items.Cast<ListViewItem>().Select(i => i.Text));
                dashboard.Dispose();
            });
        }

        [Fact]
        public void SearchStopsALoaderThatWaitsOnTheWindow()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf");
                // The loader of "All" starts and waits in Invoke, since this thread handles no messages meanwhile.
                Ui.Get<TreeView>(dashboard, "treeViewMail").SelectedNode = Node(dashboard, "All");
                System.Threading.Thread loader = Ui.Get<System.Threading.Thread>(dashboard, "LoadingThread");
                System.Threading.Thread.Sleep(500);
                Ui.Click(dashboard, "toolStripSearch_Click");
                // The loader was stopped before the dialog opened: it ends and lists nothing of "All".
                Assert.True(loader.Join(5000));
                Assert.DoesNotContain("Project kickoff", Subjects(Ui.Get<ListView>(dashboard, "mailList")));
                dashboard.Dispose();
            });
            Assert.Contains(Ui.Seen, s => s.StartsWith("SearchMails"));
        }

        [Fact]
        public void DoubleClickOpensTheViewer()
        {
            Mail viewer = null;
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf");
                Select(dashboard, "Calendar").Items[0].Selected = true;
                Ui.Answer = form =>
                {
                    viewer = form as Mail;
                    return false;
                };
                Ui.Click(dashboard, "mailList_MouseDoubleClick");
                dashboard.Dispose();
            });
            Assert.Contains("SUBJECT : Design review ( Organizer :Ann Lee/Sales/Acme )", viewer.Fields);
            Assert.Contains("LOCATION : Room 4", viewer.Fields);
        }

        [Fact]
        public void GatedSavesOpenTheActivationDialogAndWriteNothing()
        {
            string folder = Samples.NewFolder();
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf");
                Select(dashboard, "Inbox").Items[0].Selected = true;
                Ui.Get<ListView>(dashboard, "listViewAttachments").Items[0].Selected = true;
                Ui.Get<SaveFileDialog>(dashboard, "saveFileDialog").InitialDirectory = folder;
                foreach (string save in new[] { "saveAsMSGToolStripMenuItem_Click", "saveAsEMLToolStripMenuItem_Click", "saveAsCalendaricsToolStripMenuItem_Click",
                    "saveAsContactvcfToolStripMenuItem_Click", "toolStripMenuItemSaveAs_Click", "toolStripActivate_Click" })
                    Ui.Click(dashboard, save);
                dashboard.Dispose();
            });
            Assert.Equal(6, Ui.Seen.Count(s => s.StartsWith("ActivateNow")));
            Assert.DoesNotContain(Ui.Seen, s => s.Contains("FileDialog"));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void CloseClearsEverythingAndExitAsksFirst()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = Open("mail.nsf");
                Ui.Click(dashboard, "toolStripClose_Click");
                Assert.Empty(Ui.Get<TreeView>(dashboard, "treeViewMail").Nodes);
                Assert.Empty(Ui.Get<ListView>(dashboard, "mailList").Items);
                Assert.Equal("ITEMS : ", ((ToolStripItem)Ui.Get<object>(dashboard, "StatusItems")).Text);
                // Closing the window asks; a dismissed question keeps it open.
                dashboard.Close();
                Assert.False(dashboard.IsDisposed);
                Assert.Contains("MessageBoxForm: Are You Sure! You Want Close This Application.", Ui.Seen);
                dashboard.Dispose();
            });
        }

        [Fact]
        public void MailBodyPathsAndAddressFallbacks()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = new Dashboard();
                NotesSession session = Ui.Get<NotesSession>(dashboard, "session");
                MapiMessage Convert(string view, int n) => (MapiMessage)Ui.Call(dashboard, "ToMapiMessage", Samples.Document(session, "mail.nsf", view, n));

                // MIME body: the base64 HTML part is decoded; PostedDate gives the date.
                MapiMessage mime = Convert("($Inbox)", 1);
                Assert.Contains("<b>quarterly report</b>", mime.BodyHtml);
                // Text that was never quoted-printable keeps "=20" and the like.
                Assert.Contains("reports?year=2024", mime.BodyHtml);
                Assert.Equal(new DateTime(2024, 1, 15, 9, 30, 0), mime.DeliveryTime.ToUniversalTime());
                // MIME body with an unquoted cid image: the image is found in the raw MIME and linked by its id.
                MapiMessage related = Convert("($Sent)", 1);
                Assert.Contains("<img src=cid:logo@acme.example>", related.BodyHtml);
                Aspose.Email.Mail.LinkedResource logo = related.ToMailMessage(new MailConversionOptions()).LinkedResources.Single();
                Assert.Equal("logo@acme.example", logo.ContentId);
                // The image data has no '=' padding and is kept whole.
                Assert.Equal(42, logo.ContentStream.Length);
                // A multipart body with only a plain part shows that text.
                Assert.Contains("sprint?week=2012", Convert("Projects\\Active", 1).BodyHtml);
                // Rich text with an attachment reference's picture and a picture: the DXL path turns runs into
                // font tags and both pictures into cid images; the text is there once, every "pt" word whole.
                MapiMessage rich = Convert("($Inbox)", 2);
                Assert.Contains("<font size=\"2\" face=\"Arial\" ><b>Agenda", rich.BodyHtml);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(rich.BodyHtml, "Agenda"));
                Assert.Contains("Budget review in September", rich.BodyHtml);
                Assert.Contains("<img src=\"cid:A20000000000000000000000000000020\"", rich.BodyHtml);
                Assert.Contains("<img src=\"cid:A20000000000000000000000000000021\"", rich.BodyHtml);
                Assert.Equal(new[] { "A20000000000000000000000000000020", "A20000000000000000000000000000021" },
                    rich.ToMailMessage(new MailConversionOptions()).LinkedResources.Select(r => r.ContentId));
                Assert.Equal("fay.lin@acme.example", rich.DisplayBcc);
                Assert.Equal(new DateTime(2024, 2, 10, 14, 15, 0), rich.DeliveryTime.ToUniversalTime());
                // Canonical names without internet forms: CN=gus/O=acme.example becomes gus@acme.example.
                MapiMessage canonical = Convert("Archive", 1);
                Assert.Equal("gus@acme.example", canonical.DisplayTo);
                Assert.Equal("zoe@acme.example", canonical.SenderEmailAddress);
                dashboard.Dispose();
            });
        }

        [Fact]
        public void RepeatingCalendarEntryTakesTheNextInstance()
        {
            Ui.Run(() =>
            {
                Dashboard dashboard = new Dashboard();
                NotesSession session = Ui.Get<NotesSession>(dashboard, "session");
                DateTime[] starts = Enumerable.Range(2, 3)
                    .Select(n => (MapiMessage)Ui.Call(dashboard, "ToMapiCalendar", Samples.Document(session, "mail.nsf", "($Calendar)", n)))
                    .Select(m => ((MapiCalendar)m.ToMapiMessageItem()).StartDate.ToUniversalTime()).ToArray();
                Assert.Equal(new[] { new DateTime(2024, 4, 1, 9, 0, 0), new DateTime(2024, 4, 8, 9, 0, 0), new DateTime(2024, 4, 15, 9, 0, 0) },
                    starts.Select(s => DateTime.SpecifyKind(s, DateTimeKind.Unspecified)));
                dashboard.Dispose();
            });
        }
    }
}
