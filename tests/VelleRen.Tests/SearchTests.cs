/*
 * Opens the SearchMails form on sample databases, ticks folders in its tree, fills criteria and
 * reads back the listed subjects and the searchResultList field, then checks the tree layout and
 * the export of results to PST, EML and MSG through ExportSelected. Controls and private handlers
 * are reached by name through the Ui helper, so renaming a control or handler breaks these tests.
 * Search must be called after the criteria are set: it clicks Search, waits for searchThread and
 * only then reads the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using Xunit;
using OutlookMsg = MsgReader.Outlook.Storage.Message;

namespace VelleRen.Tests
{
    /// <summary>The search dialog and the export of checked items.</summary>
    public class SearchTests
    {
        private static SearchMails Open(params string[] files)
        {
            SearchMails search = new SearchMails(files.Select(Samples.PathOf).ToList());
            search.Show();
            return search;
        }

        private static TreeNode Folder(SearchMails search, string text)
        {
            // Walks the tree depth-first, parent before children, so First returns the topmost
            // node with the given label.
            IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
            return All(Ui.Get<TreeView>(search, "treeViewSearch").Nodes).First(n => n.Text == text);
        }

        /// <summary>Clicks Search and waits for the search thread; returns the subjects listed.</summary>
        private static string[] Search(SearchMails search)
        {
            Ui.Click(search, "buttonSearch_Click");
            Ui.WaitForThread(search, "searchThread");
            // Column 3 of each list row holds the subject; the array keeps the list's order.
            return Ui.Get<ListView>(search, "mailList").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
        }

        [Fact]
        public void SearchByTextListsTheMatchingItems()
        {
            Ui.Run(() =>
            {
                SearchMails search = Open("mail.nsf");
                Folder(search, "Inbox (2)").Checked = true;
                Ui.Get<TextBox>(search, "TO").Text = "eve";
                // A second click while the first search runs replaces that search.
                Ui.Click(search, "buttonSearch_Click");
                Assert.Equal(new[] { "Team meeting notes" }, Search(search));
                // searchResultList holds the same single message as the list view, not one per
                // search started.
                Assert.Single(Ui.Get<List<MapiMessage>>(search, "searchResultList"));
                search.Dispose();
            });
            // Ui.Seen is checked after Run returns, so it still holds the message boxes raised
            // during the run.
            Assert.Contains("MessageBoxForm: 1 Messages Found!", Ui.Seen);
        }

        [Fact]
        public void EachKindOfCriterion()
        {
            Ui.Run(() =>
            {
                SearchMails search = Open("mail.nsf");
                Folder(search, "Inbox (2)").Checked = true;
                Folder(search, "Sent (1)").Checked = true;
                // No text and no other criterion: the search asks for one.
                Assert.Empty(Search(search));
                Assert.Contains("MessageBoxForm: Please Select A Search Criteria!", Ui.Seen);

                // Criteria are radio buttons, so checking one replaces the previous criterion.
                Ui.Get<RadioButton>(search, "receivedBefore").Checked = true;
                Ui.Get<DateTimePicker>(search, "dateTimeBefore").Value = new DateTime(2024, 2, 1);
                // Only one mail of the checked folders is dated before the cut-off.
                Assert.Equal(new[] { "Quarterly report" }, Search(search));

                // "Newsletter March" has a delivered date, no posted date and no recipients.
                Folder(search, "Archive (2)").Checked = true;
                Ui.Get<RadioButton>(search, "receivedAfter").Checked = true;
                Ui.Get<DateTimePicker>(search, "dateTimeAfter").Value = new DateTime(2024, 3, 1);
                // The expected subjects are in list order, Archive now being among the checked
                // folders.
                Assert.Equal(new[] { "Turkish greetings", "Newsletter March" }, Search(search));

                Ui.Get<RadioButton>(search, "hasAttachments").Checked = true;
                // Checking hasAttachments replaces the date criterion, so only the mail with a
                // file is listed.
                Assert.Equal(new[] { "Quarterly report" }, Search(search));

                Ui.Get<RadioButton>(search, "radioButtonSubject").Checked = true;
                Ui.Get<TextBox>(search, "Subject").Text = "LOGO";
                // The subject match ignores case: upper-case text finds the mixed-case subject.
                Assert.Equal(new[] { "Logo proposal" }, Search(search));
                search.Dispose();
            });
        }

        [Fact]
        public void ResultsKeepTheMailBodies()
        {
            // Results are taken out before the form is disposed and checked after Run returns.
            List<MapiMessage> results = null;
            Ui.Run(() =>
            {
                SearchMails search = Open("mail.nsf", "notebook.nsf");
                // A note with a category is found.
                Folder(search, "Notes (2)").Checked = true;
                Ui.Get<RadioButton>(search, "radioButtonSubject").Checked = true;
                Ui.Get<TextBox>(search, "Subject").Text = "wifi";
                Assert.Equal(new[] { "Wifi codes" }, Search(search));
                // The Notes folder is unticked and the subject cleared before the From search, so
                // the next run uses only the newly ticked folders and the From criterion.
                Folder(search, "Notes (2)").Checked = false;
                Ui.Get<TextBox>(search, "Subject").Text = "";
                Folder(search, "Inbox (2)").Checked = true;
                Folder(search, "Archive (2)").Checked = true;
                Ui.Get<RadioButton>(search, "radioButtonFrom").Checked = true;
                Ui.Get<TextBox>(search, "From").Text = "acme";
                // The listed subjects are not checked here; only the result list is kept.
                Search(search);
                results = Ui.Get<List<MapiMessage>>(search, "searchResultList");
                search.Dispose();
            });
            // A quoted-printable HTML part is decoded: attributes keep their "=", and UTF-8 letters stay.
            string news = results.Single(m => m.Subject == "Newsletter March").BodyHtml;
            Assert.Contains("<p style=\"color:navy\">", news);
            Assert.Contains("the caf\u00e9 opens, don\u2019t miss it.", news);
            // Rich text with two pictures: the text once, every "pt" word whole, each picture its own id.
            MapiMessage rich = results.Single(m => m.Subject == "Team meeting notes");
            // Exactly one match of Agenda means the text is not repeated around each picture.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(rich.BodyHtml, "Agenda"));
            Assert.Contains("Budget review in September", rich.BodyHtml);
            // ToMailMessage turns inline pictures into linked resources with the same content ids
            // the HTML points at.
            Assert.Equal(new[] { "A20000000000000000000000000000020", "A20000000000000000000000000000021" },
                rich.ToMailMessage(new MailConversionOptions()).LinkedResources.Select(r => r.ContentId));
        }

        [Fact]
        public void AFileThatDoesNotOpenAddsNoRoot()
        {
            // The broken file lives in a fresh temporary folder, so it never sits among the
            // samples.
            string broken = Path.Combine(Samples.NewFolder(), "broken.nsf");
            File.WriteAllText(broken, "not a database");
            Ui.Run(() =>
            {
                SearchMails search = new SearchMails(new List<string> { Samples.PathOf("mail.nsf"), broken });
                // The constructor alone fills the tree; only the database that opens gets a root
                // node.
                Assert.Equal(new[] { "mail.nsf" }, Ui.Get<TreeView>(search, "treeViewSearch").Nodes.Cast<TreeNode>().Select(n => n.Text));
                search.Dispose();
            });
            // No success message is expected when the list given holds a file that fails to open.
            Assert.DoesNotContain("MessageBoxForm: NSF File Loaded Successfully!", Ui.Seen);
        }

        [Fact]
        public void TreeSortsViewsIntoDefaultUserAndToDoFolders()
        {
            Ui.Run(() =>
            {
                SearchMails search = Open("mail.nsf", "names.nsf");
                TreeNodeCollection roots = Ui.Get<TreeView>(search, "treeViewSearch").Nodes;
                Assert.Equal(new[] { "mail.nsf", "names.nsf" }, roots.Cast<TreeNode>().Select(n => n.Text));
                TreeNode mail = roots[0];
                // Default views come first in fixed order, then All, then the Folders and To do's
                // containers; the number in brackets is the entry count of each view.
                Assert.Equal(new[] { "Inbox (2)", "Sent (1)", "Drafts (1)", "Calendar (5)", "All (8)", "Folders", "To do's" }, mail.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // User folders are sorted by name and nested by their backslash parts.
                Assert.Equal(new[] { "Archive (2)", "Projects (1)" }, mail.Nodes[5].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // A nested folder is reached through its parent's node: Projects at index 1, then
                // its first child.
                NSFTreeNode active = (NSFTreeNode)mail.Nodes[5].Nodes[1].Nodes[0];
                Assert.Equal("Active (1)", active.Text);
                // Name keeps the full view path with its backslash, while Text shows only the last
                // part and its count.
                Assert.Equal("Projects\\Active", active.Name);
                NSFTreeNode tasks = (NSFTreeNode)mail.Nodes[6].Nodes[0];
                Assert.Equal("Tasks (2)", tasks.Text);
                Assert.Equal("Task", tasks.ToolTipText);
                NSFTreeNode inbox = (NSFTreeNode)mail.Nodes[0];
                Assert.Equal("($Inbox)", inbox.Name);
                // Tag holds the full database path given to the form.
                Assert.Equal(Samples.PathOf("mail.nsf"), inbox.Tag);
                // ToolTipText names the kind of item the view holds.
                Assert.Equal("Calendar", mail.Nodes[3].ToolTipText);
                // Left-out views (Groups) do not show; contacts are labelled as such.
                Assert.Equal(new[] { "Contacts (3)", "Folders", "To do's" }, roots[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Contacts", roots[1].Nodes[0].ToolTipText);
                search.Dispose();
            });
        }

        /// <summary>Searches the Inbox for every mail and exports the results through ExportSelected.</summary>
        private static string ExportResults(string format, int copies)
        {
            string folder = Samples.NewFolder();
            Ui.Run(() =>
            {
                SearchMails search = Open("mail.nsf");
                Folder(search, "Inbox (2)").Checked = true;
                Ui.Get<TextBox>(search, "TO").Text = "acme";
                Search(search);
                List<MapiMessage> results = Ui.Get<List<MapiMessage>>(search, "searchResultList");
                // Example: 2 results and copies 13 give 26 messages, the same objects repeated.
                List<MapiMessage> messages = Enumerable.Range(0, copies).SelectMany(n => results).ToList();
                ExportSelected export = new ExportSelected(messages);
                export.Show();
                Ui.Get<TextBox>(export, "textBoxPath").Text = folder;
                // The radio button name is built from format, so format must be exactly Pst, Eml
                // or Msg.
                Ui.Get<RadioButton>(export, "radio" + format).Checked = true;
                Ui.Click(export, "btnExport_Click");
                export.Dispose();
                search.Dispose();
            });
            // Returned after Run ends, so the export has finished writing when the caller reads
            // the folder.
            return folder;
        }

        [Fact]
        public void ExportSelectedWritesPst()
        {
            string folder = ExportResults("Pst", 1);
            // All items go into one file named Selected Items.pst, inside a folder of the same
            // name.
            using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(folder, "Selected Items.pst")))
            {
                FolderInfo items = pst.RootFolder.GetSubFolder("Selected Items");
                Assert.Equal(new[] { "Quarterly report", "Team meeting notes" }, items.EnumerateMapiMessages().Select(m => m.Subject));
            }
            Assert.Contains("MessageBoxForm: 2 Item(s) Exported!", Ui.Seen);
        }

        [Fact]
        public void ExportSelectedWritesEml()
        {
            string folder = ExportResults("Eml", 1);
            // Each EML file is named after its subject.
            MimeKit.MimeMessage mail = MimeKit.MimeMessage.Load(Path.Combine(folder, "Quarterly report.eml"));
            Assert.Equal("ann.lee@acme.example", mail.From.Mailboxes.Single().Address);
            Assert.Equal("report.txt", mail.Attachments.Single().ContentDisposition.FileName);
            Assert.True(File.Exists(Path.Combine(folder, "Team meeting notes.eml")));
        }

        [Fact]
        public void ExportSelectedWritesMsgNumberedAndAtMost20WithoutLicence()
        {
            // 13 copies of the 2 results give 26 messages, yet 20 files remain; repeated subjects
            // get " (n)" suffixes, and a name up to (9) means ten files for that subject.
            string folder = ExportResults("Msg", 13);
            string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(20, files.Length);
            Assert.Contains("Quarterly report.msg", files);
            Assert.Contains("Quarterly report (1).msg", files);
            Assert.Contains("Team meeting notes (9).msg", files);
            using (OutlookMsg msg = new OutlookMsg(Path.Combine(folder, "Team meeting notes.msg"), FileAccess.Read))
                Assert.Equal("Team meeting notes", msg.Subject);
        }
    }
}
