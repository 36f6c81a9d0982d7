using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook.Pst;
using Xunit;
using OutlookMsg = MsgReader.Outlook.Storage.Message;

namespace VelleRen.Tests
{
    /// <summary>The exports, started from the Export dialog as the main window opens it.</summary>
    public class ExportTests
    {
        /// <summary>
        /// Used when a test names no files; Start then loads all three databases into the Export
        /// dialog.
        /// </summary>
        private static readonly string[] AllSamples = { "mail.nsf", "names.nsf", "notebook.nsf" };

        /// <summary>
        /// Compared by exact text against Ui.Seen, so it must match the dialog's wording character
        /// for character.
        /// </summary>
        private const string Refusal = "MessageBoxForm: To Use This Feature Please Puchase A Valid License!";

        /// <summary>Chooses in the dialog, clicks Export and lets ExportProgress run; returns the destination's NordeLix folder.</summary>
        private static string Run(string format, string option, Action<Export> choose = null, params string[] files)
        {
            // Start only drives the dialog; Run adds the check that the export either finished or
            // was refused.
            string folder = Start(format, option, choose, files);
            // The export says it finished unless the demo refused it.
            Assert.NotEqual(Ui.Seen.Contains(Refusal), Ui.Seen.Contains("MessageBoxForm: Export Finished!"));
            return folder;
        }

        /// <summary>Run, for an export that may end without finishing: what it said is in Ui.Seen.</summary>
        private static string Start(string format, string option, Action<Export> choose = null, params string[] files)
        {
            // Each export gets a fresh destination, so files from another test or an earlier run
            // can never match.
            string folder = Samples.NewFolder();
            Ui.Run(() =>
            {
                // An empty params array means all samples; names resolve against Samples.Folder.
                Export export = new Export((files.Length > 0 ? files : AllSamples).Select(Samples.PathOf).ToList());
                export.Show();
                // The radio button is picked by its Tag, not its visible text, so relabelling the
                // dialog does not break these calls.
                Choose(export, "groupBoxExportTo", format);
                Choose(export, "groupBoxExport", option);
                // The path is set before choose runs, so a callback can read textBoxPath to learn
                // the destination.
                Ui.Get<TextBox>(export, "textBoxPath").Text = folder;
                choose?.Invoke(export);
                Ui.Click(export, "btnExport_Click");
                export.Dispose();
            }, form => form is ExportProgress);
            // Per-folder output lands under NordeLix inside the destination; the mbox file is
            // written one level up, beside it.
            return Path.Combine(folder, "NordeLix");
        }

        private static void Choose(Export export, string group, string value)
        {
            // Every control in the group must be a RadioButton with a string Tag, or the cast
            // throws. A value that matches no Tag leaves the whole group unchecked.
            foreach (RadioButton radio in export.Controls[group].Controls)
                radio.Checked = (string)radio.Tag == value;
        }

        private static void Check(Export export, string box) => Ui.Get<CheckBox>(export, box).Checked = true;

        /// <summary>
        /// Names are sorted so that assertions do not depend on the order the file system lists
        /// them.
        /// </summary>
        private static string[] Files(string folder) => Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();

        [Fact]
        public void PstOneFilePerDatabaseOrOneForAll()
        {
            string each = Run("pst", "all");
            // A per-database PST name starts with the database file name and " ("; the rest
            // varies, hence the wildcard.
            string mailPst = Directory.GetFiles(each, "mail.nsf (*.pst").Single();
            using (PersonalStorage pst = PersonalStorage.FromFile(mailPst))
            {
                Assert.Equal(new[] { "Quarterly report", "Team meeting notes" }, pst.RootFolder.GetSubFolder("Inbox").EnumerateMapiMessages().Select(m => m.Subject));
                // Five entries: Design review, Company holiday and three instances of Weekly
                // standup.
                Assert.Equal(5, pst.RootFolder.GetSubFolder("Calendar").ContentCount);
                Assert.Equal("Sprint planning", pst.RootFolder.GetSubFolder("Folders").GetSubFolder("Projects").GetSubFolder("Active").EnumerateMapiMessages().Single().Subject);
            }
            Assert.Single(Directory.GetFiles(each, "names.nsf (*.pst"));

            // With checkBoxSingle all databases go into one "Converted PST (…)" file, each
            // database as a subfolder.
            string single = Run("pst", "all", export => Check(export, "checkBoxSingle"));
            using (PersonalStorage pst = PersonalStorage.FromFile(Directory.GetFiles(single, "Converted PST (*.pst").Single()))
                Assert.Equal(3, pst.RootFolder.GetSubFolder("names.nsf").GetSubFolder("Contacts").ContentCount);
        }

        [Fact]
        public void DemoRefusesToSplitAPst()
        {
            string folder = Run("pst", "all", export => Check(export, "checkBoxSplit"));
            Assert.Contains(Refusal, Ui.Seen);
            // After a refused split, no PST at all is left in the destination.
            Assert.Empty(Directory.GetFiles(folder, "*.pst"));
        }

        [Fact]
        public void MsgFilesPerFolder()
        {
            string folder = Run("msg", "all");
            Assert.Equal(new[] { "Quarterly report.msg", "Team meeting notes.msg" }, Files(Path.Combine(folder, "mail.nsf", "Inbox")));
            using (OutlookMsg msg = new OutlookMsg(Path.Combine(folder, "mail.nsf", "Inbox", "Quarterly report.msg"), FileAccess.Read))
            {
                Assert.Equal("ann.lee@acme.example", msg.Sender.Email);
                Assert.Equal("report.txt", msg.Attachments.Cast<MsgReader.Outlook.Storage.Attachment>().Single().FileName);
            }
            Assert.Equal(new[] { "Ann Lee.msg", "Bob Stone.msg", "Carol King.msg" }, Files(Path.Combine(folder, "names.nsf", "Contacts")));
            Assert.Equal(new[] { "Book list.msg", "Wifi codes.msg" }, Files(Path.Combine(folder, "notebook.nsf", "Folders", "Notes")));
            // Calendar entries are written as .ics in their folder, the repeating one numbered.
            Assert.Equal(new[] { "Company holiday.ics", "Design review.ics", "Weekly standup (1).ics", "Weekly standup (2).ics", "Weekly standup.ics" },
                Files(Path.Combine(folder, "mail.nsf", "Calendar")));
        }

        [Fact]
        public void EmlFilesOpenAsMime()
        {
            string folder = Run("eml", "all");
            MimeKit.MimeMessage mail = MimeKit.MimeMessage.Load(Path.Combine(folder, "mail.nsf", "Sent", "Logo proposal.eml"));
            Assert.Equal("Logo proposal", mail.Subject);
            Assert.Equal("ann.lee@acme.example", mail.To.Mailboxes.Single().Address);
            Assert.Contains("Our new logo", mail.HtmlBody);
            // Notes names with no internet form keep their spaces: the user part is quoted.
            MimeKit.MimeMessage draft = MimeKit.MimeMessage.Load(Directory.GetFiles(Path.Combine(folder, "mail.nsf", "Drafts")).Single());
            Assert.Equal("\"Uma Reyes\"@Orbit", draft.From.Mailboxes.Single().Address);
            Assert.Equal("\"Mia Hart\"@Orbit", draft.To.Mailboxes.Single().Address);
            Assert.Equal("\"Otto Vance\"@Orbit", draft.Cc.Mailboxes.Single().Address);
            // A contact and a task carry their own fields, one a line, before their text.
            string contact = MimeKit.MimeMessage.Load(Path.Combine(folder, "names.nsf", "Contacts", "Ann Lee.eml")).TextBody;
            Assert.Contains("NAME : Ann Lee", contact);
            Assert.Contains("MOBILE PHONE : +1 555 0101", contact);
            Assert.Contains("ann.lee@acme.example", contact);
            MimeKit.MimeMessage task = MimeKit.MimeMessage.Load(Path.Combine(folder, "mail.nsf", "To do's", "Tasks", "Prepare slides.eml"));
            Assert.Contains("START : " + When(new DateTime(2024, 3, 11, 9, 0, 0, DateTimeKind.Utc)), task.TextBody);
            Assert.Contains("DUE DATE : " + When(new DateTime(2024, 3, 13, 17, 0, 0, DateTimeKind.Utc)), task.TextBody);
            Assert.Contains("STATUS : TaskInProgress", task.TextBody);
            Assert.Contains("<tr><td>STATUS</td><td>TaskInProgress</td></tr>", task.HtmlBody);
        }

        /// <summary>A time as the viewer shows it.</summary>
        private static string When(DateTime utc) => utc.ToLocalTime().ToLongDateString() + " " + utc.ToLocalTime().ToLongTimeString();

        [Fact]
        public void RtfFilesHoldTheText()
        {
            // Only mail.nsf is loaded, so the tree holds just that database.
            string folder = Run("rtf", "all", null, "mail.nsf");
            Assert.Contains("Kickoff is on Monday.", File.ReadAllText(Path.Combine(folder, "mail.nsf", "Folders", "Projects", "Project kickoff.rtf")));
        }

        [Fact]
        public void MboxHoldsEveryMessage()
        {
            string folder = Run("mbox", "all", null, "mail.nsf");
            int count = 0;
            // The mbox sits beside NordeLix, not inside it, hence the "..".
            MimeKit.MimeParser parser = new MimeKit.MimeParser(File.OpenRead(Path.Combine(folder, "..", "Mailbox.mbox")), MimeKit.MimeFormat.Mbox);
            while (!parser.IsEndOfStream)
            {
                MimeKit.MimeMessage message = parser.ParseMessage();
                count++;
                Assert.NotNull(message.Subject);
            }
            // Inbox 2, Sent 1, Drafts 1, Calendar 5, All 8, Archive 2, Projects 1, Active 1, Tasks 2.
            Assert.Equal(23, count);
        }

        [Fact]
        public void AnMboxThatCannotBeWrittenSaysWhy()
        {
            // Counted before the export, so the check afterwards shows a failed mbox export leaves
            // no new temporary PST. Comparing counts rather than expecting zero tolerates files
            // left by other runs.
            int temporary = Directory.GetFiles(Path.GetTempPath(), "Converted PST (*").Length;
            // A folder stands where the mbox file would go.
            Start("mbox", "all", export => Directory.CreateDirectory(Path.Combine(Ui.Get<TextBox>(export, "textBoxPath").Text, "Mailbox.mbox")), "mail.nsf");
            // The error must name the file that could not be written.
            Assert.Contains(Ui.Seen, s => s.StartsWith("MessageBoxForm: ") && s.Contains("Mailbox.mbox"));
            Assert.DoesNotContain("MessageBoxForm: Export Finished!", Ui.Seen);
            Assert.Equal(temporary, Directory.GetFiles(Path.GetTempPath(), "Converted PST (*").Length);
        }

        [Fact]
        public void MhtmlIsARelatedHtmlDocument()
        {
            string folder = Run("mhtml", "all", null, "mail.nsf");
            MimeKit.MimeMessage page = MimeKit.MimeMessage.Load(Path.Combine(folder, "mail.nsf", "Inbox", "Team meeting notes.mhtml"));
            Assert.Contains("Agenda", page.HtmlBody);
            // Exactly one "Agenda": rich text with pictures must not repeat its text.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(page.HtmlBody, "Agenda"));
            // The two inline pictures become related parts, each under its own Content-ID.
            Assert.Equal(new[] { "A20000000000000000000000000000020", "A20000000000000000000000000000021" },
                page.BodyParts.Where(p => p.ContentId != null).Select(p => p.ContentId));
        }

        [Fact]
        public void SelectedExportsOnlyTheCheckedFolders()
        {
            // Nodes[0] is the mail.nsf root and Nodes[1] its second folder, Sent; the root itself
            // stays unchecked.
            string folder = Run("msg", "selected", export => ((TreeView)export.Controls["treeViewExport"]).Nodes[0].Nodes[1].Checked = true, "mail.nsf");
            // A checked folder under an unchecked database lands directly in the destination's NordeLix folder.
            Assert.Equal(new[] { "Sent" }, Directory.GetDirectories(folder).Select(Path.GetFileName));
            Assert.Equal(new[] { "Logo proposal.msg" }, Files(Path.Combine(folder, "Sent")));
            // One PST a database holds only the databases with checked folders.
            string pst = Run("pst", "selected", export => ((TreeView)export.Controls["treeViewExport"]).Nodes[0].Nodes[1].Checked = true);
            // All three databases are loaded, but only mail.nsf has a checked folder, so exactly
            // one PST is written.
            Assert.Single(Directory.GetFiles(pst, "*.pst"));
        }

        [Fact]
        public void ContactsBecomeVCards()
        {
            string folder = Run("pst", "contacts");
            // The folder is named after the file with the trailing characters of ".nsf" trimmed: "names" gives "name".
            string[] cards = Files(Path.Combine(folder, "name", "Contacts"));
            Assert.Equal(new[] { "Ann Lee.vcf", "Bob Stone.vcf", "Carol King.vcf" }, cards);
            string ann = File.ReadAllText(Path.Combine(folder, "name", "Contacts", "Ann Lee.vcf"));
            Assert.Contains("BEGIN:VCARD", ann);
            Assert.Contains("FN:Ann Lee", ann);
            Assert.Contains("TEL;TYPE=CELL:+1 555 0101", ann);
            Assert.Equal(new[] { "EMAIL;TYPE=INTERNET:ann.lee@acme.example" }, ann.Split('\n').Where(l => l.StartsWith("EMAIL")).Select(l => l.TrimEnd('\r')));
        }

        [Fact]
        public void CalendarsBecomeICalendarFiles()
        {
            string folder = Run("pst", "calendars", null, "mail.nsf");
            // "mail.nsf" trims to "mail": 'l' is not among the characters of ".nsf", so trimming
            // stops there.
            string calendar = Path.Combine(folder, "mail", "Calendar");
            Assert.Equal(5, Directory.GetFiles(calendar, "*.ics").Length);
            string[] starts = new[] { "Weekly standup.ics", "Weekly standup (1).ics", "Weekly standup (2).ics" }
                .Select(f => File.ReadAllLines(Path.Combine(calendar, f)).Single(l => l.StartsWith("DTSTART"))).ToArray();
            // Each instance has its own DTSTART, one week apart and in UTC.
            Assert.Equal(new[] { "DTSTART:20240401T090000Z", "DTSTART:20240408T090000Z", "DTSTART:20240415T090000Z" }, starts);
            Assert.Contains("LOCATION:Room 4", File.ReadAllText(Path.Combine(calendar, "Design review.ics")));
        }

        [Fact]
        public void NamingDateFilterExcludeAllAndLog()
        {
            // This naming appends the item's date in parentheses after the subject.
            string folder = Run("eml", "all", export =>
            {
                ((ComboBox)export.Controls["comboBoxNaming"]).SelectedItem = "Subject+Date(YYYY-MM-DD)";
                Check(export, "checkBoxDateFilter");
                Ui.Get<DateTimePicker>(export, "dateTimeFrom").Value = new DateTime(2024, 1, 15);
                Ui.Get<DateTimePicker>(export, "dateTimeTo").Value = new DateTime(2024, 2, 10);
                Check(export, "checkBoxExcludeAll");
                Check(export, "checkBoxLogs");
            }, "mail.nsf");
            // Both bounds are kept: 15 January and 10 February; 20 February falls outside.
            Assert.Equal(new[] { "Quarterly report (2024-01-15).eml", "Team meeting notes (2024-02-10).eml" }, Files(Path.Combine(folder, "mail.nsf", "Inbox")));
            // Sent's only mail falls outside the range, but its folder is still created, empty.
            Assert.Empty(Files(Path.Combine(folder, "mail.nsf", "Sent")));
            // Exclude All leaves out the All view entirely, without even an empty folder.
            Assert.False(Directory.Exists(Path.Combine(folder, "mail.nsf", "All")));
            // With checkBoxLogs a single .log file is written in the NordeLix folder.
            Assert.Contains("::[ Export Completed! ]", File.ReadAllText(Directory.GetFiles(folder, "*.log").Single()));
        }

        [Fact]
        public void AbortStopsTheExport()
        {
            string folder = Samples.NewFolder();
            Ui.Run(() =>
            {
                // The Export dialog is built only for its tree; every root is checked, so
                // everything is exported.
                TreeView tree = (TreeView)new Export(AllSamples.Select(Samples.PathOf).ToList()).Controls["treeViewExport"];
                foreach (TreeNode node in tree.Nodes)
                    node.Checked = true;
                // Built directly rather than from the dialog, so the test holds the progress form
                // and can reach its thread.
                ExportProgress progress = new ExportProgress(AllSamples.Select(Samples.PathOf).ToList(), tree, "Subject", folder, "all", "msg",
                    false, 1, "MB", false, true, false, DateTime.Now, DateTime.Now, false, true);
                progress.Show();
                // The worker thread is read from the form's ExportingThread field.
                System.Threading.Thread export = Ui.Get<System.Threading.Thread>(progress, "ExportingThread");
                // Pause holds the export before its next item, Resume lets it go on, and Abort stops a paused export.
                Ui.Click(progress, "btnPause_Click");
                Ui.Click(progress, "btnPause_Click");
                Ui.Click(progress, "btnPause_Click");
                // Abort is clicked only after the thread is blocked, that is, actually paused.
                Ui.WaitFor(() => (export.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0);
                Assert.True(export.IsAlive);
                Ui.Click(progress, "btnAbort_Click");
                Ui.WaitFor(() => !export.IsAlive);
                // Aborting closes and disposes the progress form.
                Assert.True(progress.IsDisposed);
            });
            // The abort is written to the log as an error.
            Assert.Contains(":: Error: Aborted by User!", File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "NordeLix"), "*.log").Single()));
        }
    }
}
