/*
 * Exports mail, contacts, calendars, notes and tasks from Notes databases into PST, MSG, EML, RTF,
 * MHTML, MBOX, vCard or iCalendar files, while a small dialog shows progress and offers Abort and
 * Pause. The constructor stores the options, and Load starts StartExportingThread on a worker
 * thread, which branches on Option and then on Format. Recursive walkers over the NSFTreeNode tree
 * open each view and pass its documents to converters such as ToMapiMessage. The converters build
 * Aspose messages that go into PST folders or become files. The walkers share state through fields
 * such as folderName, folderId, NSFDatabase, Folder and CalendarIdTable, and reach the controls
 * only through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Domino;
using TreeksLicensingLibrary2.EasyIntegration;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using Aspose.Email.Outlook.Pst;
using Attachment = Aspose.Email.Mail.Attachment;
using Image = System.Drawing.Image;

namespace VelleRen
{
    [global::System.Reflection.Obfuscation(Feature = "Apply to member ExportPst when method: renaming", Exclude = true)]
    [global::System.Reflection.Obfuscation(Feature = "Apply to member ExportAllPst when method: renaming", Exclude = true)]
    public class ExportProgress : Form
    {
        /// <summary>
        /// Copies the export choices into fields that the worker thread reads later, so it must
        /// finish before Load starts that thread. Option picks contacts, calendars, selected or
        /// all, and Format picks pst, msg, eml, rtf, mbox or mhtml. SizeUnit is only compared with
        /// "MB", so any other text makes the split size count in gigabytes. The Notes session is
        /// created and initialized once here and reused by every GetDatabase call that follows. The
        /// output subfolder is created at once, even when logging is off. LogFilePath only gets a
        /// value when logs are wanted.
        /// </summary>
        public ExportProgress(List<string> nsffilepaths, TreeView tree, string nameconvention, string path, string option, string format, bool splitoption, decimal splitsize, string sizeunit, bool single, bool demo, bool datefilter, DateTime from, DateTime to, bool excludeall, bool logs)
        {
            InitializeComponent();
            session = new Domino.NotesSession();
            session.Initialize("");
            PstTree = tree;
            NSFFilePaths = nsffilepaths;
            this.NamingConvention = nameconvention;
            this.DestinationPath = path;
            this.Option = option;
            this.Format = format;
            this.SplitOption = splitoption;
            this.SplitSize = splitsize;
            this.SizeUnit = sizeunit;
            this.SinglePST = single;
            this.Demo = demo;
            this.DateFilter = datefilter;
            this.DateFrom = from;
            this.DateTo = to;
            this.ExcludeAll = excludeall;
            this.CreateLogs = logs;
            // Directory.CreateDirectory returns the existing directory without error when it is
            // already present, so running a second export into the same destination reuses the
            // folder. Its FullName is also the directory that holds the log file.
            DirectoryInfo logpath = Directory.CreateDirectory(DestinationPath + "/NordeLix");

            if (this.CreateLogs)
            { 
                // The log name carries the time of day with ':' and '/' removed, so a long time
                // string of 14:05:09 gives "logs (140509 ).log". Its exact shape follows the
                // machine culture's long time format. Two exports started in the same second would
                // share one file. Every writer opens it with append set to true, so their lines
                // would interleave rather than replace each other.
                this.LogFilePath = logpath.FullName+"/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            
            }
            
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private List<string> NSFFilePaths { get; set; }
        /// <summary>
        /// Holds the size in bytes of the temporary PST, read just before a split. Its only use is
        /// to derive SplitCount, and each split branch overwrites it, so it carries nothing from
        /// one database to the next.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private long FileSize = 0;
        /// <summary>
        /// The result slot for the IsNodeSelected recursion. That recursion only ever sets it to
        /// true, so every caller resets it to false before testing a new top-level node; without
        /// the reset, one checked database would make every later database look selected.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public bool IsNodesSelected { get; private set; }
        /// <summary>
        /// Stays null unless CreateLogs is true, and every StreamWriter that uses it sits behind a
        /// CreateLogs check. Each writer opens the file, appends one line and closes it again, so
        /// the file is not held open between writes, and a write happens on whichever thread logs
        /// it.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public string LogFilePath { get; set; }
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        TLLInterface tlli = new TLLInterface(Properties.Resources.NSFtoPSTConverter, "LICENSE_KEY_PLACEHOLDER");

        /// <summary>
        /// When true, the per-view loops stop after twenty items, the progress bar maximum is fixed
        /// at twenty, and any split request ends in RefuseSplit instead of an export.
        /// </summary>
        bool Demo = false;
        /// <summary>
        /// The estimated chunk count for a split, file size divided by chunk size and rounded by
        /// Convert.ToInt32, which rounds halves to the even number. For a 250 MB temporary PST and
        /// a split size of 100 MB, 2.5 becomes 2, so PstSplit_OnStorageProcessed steps the bar by
        /// 100 / 2 = 50. A file under half the chunk size gives 0, and the handler then does not
        /// step the bar at all.
        /// </summary>
        int SplitCount = 1;


        PersonalStorage PST;
        /// <summary>
        /// The database opened most recently by a walker. ExportPst, SplitPst, ExportAllPst and the
        /// file walkers reopen it from Node.Tag before reading a view, so its value between calls
        /// is just whatever the last node used.
        /// </summary>
        Domino.NotesDatabase NSFDatabase;
        /// <summary>
        /// The tree supplied by the caller. Top-level nodes stand for databases, and their
        /// descendants are views or folder containers read for Text, Title, Name, Tag and Checked.
        /// The worker thread reads it directly, not through Invoke, so the tree must stay unchanged
        /// while an export runs.
        /// </summary>
        TreeView PstTree;
        /// <summary>
        /// The worker that runs StartExportingThread. The Abort button calls Abort on it, so it
        /// must be assigned in Load before the user can click.
        /// </summary>
        Thread ExportingThread;
        /// <summary>
        /// The title of the node being processed. Walkers set it and SearchFolder, ExtractFolder
        /// and the label delegates read it, so it must be set before those run. Recursion
        /// overwrites it: after a child returns, it holds the child's title, not the parent's.
        /// </summary>
        string folderName;
        /// <summary>
        /// The view name passed to NotesDatabase.GetView, taken from Node.Name. ExportPst and
        /// SplitPst set it to null for nodes without a Tag, and that null is what tells them to
        /// create a folder without reading any items.
        /// </summary>
        string folderId;
        /// <summary>
        /// The output slot of SearchFolder. Creation failures in the PST walkers read it as the
        /// fallback folder. Nothing clears it before a search, so a search that finds no match
        /// leaves the value from an earlier search in place.
        /// </summary>
        Aspose.Email.Outlook.Pst.FolderInfo Folder;
        string DestinationPath;
        string Format;
        string NSFFilePath;
        bool SinglePST;
        bool DateFilter;
        DateTime DateFrom;
        DateTime DateTo;
        /// <summary>
        /// When true, any node titled "All" is neither created as a folder nor read for items, in
        /// every walker and in ExtractFolder.
        /// </summary>
        bool ExcludeAll;
        bool CreateLogs;
        /// <summary>
        /// Chooses which file-name pattern ExtractFolder uses. A value that matches no case falls
        /// back to subject plus the culture's short date.
        /// </summary>
        string NamingConvention;
        /// <summary>
        /// Counts how many documents of one repeating calendar series have been seen. The key is
        /// subject plus the joined instance dates, so the nth document of a series takes the nth
        /// start and end values. Every view loop clears it when it finishes, so counts never cross
        /// into another view.
        /// </summary>
        Hashtable CalendarIdTable = new Hashtable();
        /// <summary>
        /// Each of these characters is replaced by '-' in subjects before they become file names,
        /// in ExtractFolder and SaveCalendar.
        /// </summary>
        internal static char[] invalidFileNameChars = new char[16] { '\\', '/', ':', '*', '?', '\"', '<', '>', '|', '[', ']', '^', '`', '~', '?', '#' };
        /// <summary>
        /// Used with TrimEnd, which removes any trailing run of these characters rather than a
        /// fixed suffix. "mail.nsf" becomes "mail", but a base name ending in s, n or f loses those
        /// letters too, as in "names.nsf" becoming "name".
        /// </summary>
        char[] nsf = new char[7] { '.', 'n', 's', 'f', 'N', 'S', 'F' };
        string Option;
        bool SplitOption;
        decimal SplitSize;
        string SizeUnit;
        /// <summary>
        /// The single Notes session for the dialog's lifetime, used to open every database and, in
        /// ToMapiMessage, to create the DXL exporter and toggle ConvertMime.
        /// </summary>
        NotesSession session;

        private System.Windows.Forms.ProgressBar ProgressExport;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Button btnPause;
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Starts the export as soon as the form loads. A new Thread is a foreground thread by
        /// default, so the process stays alive until the export returns or is aborted, even if the
        /// dialog is already gone. The form itself stays responsive because all work happens off
        /// the UI thread.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportProgress_Load(object sender, EventArgs e)
        {
            ExportingThread = new Thread(StartExportingThread);
            ExportingThread.Start();
        }

        /// <summary>
        /// Stops the worker, writes an "Aborted" line when logging is on, then closes the dialog
        /// without setting DialogResult.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void btnAbort_Click(object sender, EventArgs e)
        {
            // Abort raises ThreadAbortException inside the worker. The finally blocks of any using
            // statements it is in still run, so an open PST is disposed. The exception is raised
            // again at the end of every catch block, so the empty catches in the walkers cannot
            // stop it.
            ExportingThread.Abort();
            if (this.CreateLogs)
            {
                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                {
                    sw.WriteLine(DateTime.Now + ":: Error: Aborted by User!");
                }
            }
            this.Close();
        }
        /// <summary>The demo's refusal to split a PST: nothing is exported, and the export ends here as Abort ends it.</summary>
        private void RefuseSplit()
        {
            // Invoke blocks the worker until the UI thread has shown the message and the user has
            // pressed OK, so the message always appears before the dialog closes.
            this.Invoke(new MethodInvoker(delegate()
            {
                MessageBox.Show("To Use This Feature Please Puchase A Valid License!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }));
            // Aborting the current thread means no statement after a RefuseSplit call ever runs,
            // so callers need no return after it. The completion code in StartExportingThread is
            // skipped because the abort is raised again past each catch.
            Thread.CurrentThread.Abort();
        }

        /// <summary>A failed export: the error is logged and shown, and the export ends here without success, as Abort ends it.</summary>
        private void ExportFailed(System.Exception error)
        {
            if (this.CreateLogs)
            {
                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                {
                    sw.WriteLine(DateTime.Now + "::Error: " + error.Message);
                }
            }
            // The message box runs on the UI thread and holds the worker until it is dismissed.
            // Only then is the thread aborted, so the log line, the message and the close always
            // happen in that order.
            this.Invoke(new MethodInvoker(delegate()
            {
                MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }));
            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// Chooses the export job by Option and runs all of it on the worker thread. "contacts" and
        /// "calendars" scan the whole tree for matching nodes and write vCard or iCalendar files.
        /// "selected" and "all" hand off to ExportSelected or ExportAll and then report completion.
        /// Any other Option skips straight to that completion report. Every control change goes
        /// through Invoke because this method never runs on the UI thread.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void StartExportingThread()
        {
            int counter = 0;

            if (this.Option == "contacts")
            {
                int contactNsfs = 0;
                if (this.CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + ":: Exporting Contacts...");
                    }
                }
                if (!Directory.Exists(this.DestinationPath + "/NordeLix"))
                {
                    Directory.CreateDirectory(this.DestinationPath + "/NordeLix");
                }

                // Only top-level nodes are tested, and only those whose text, after ".nsf" is
                // removed, contains "names". The test is case sensitive, so a database shown as
                // "Names.nsf" is not treated as a contact store.
                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    if (Node.Text.Replace(".nsf","").Contains("names"))
                    {
                        // Each contact database gets its own directory, named from the node text
                        // with the trailing nsf characters trimmed, under the output subfolder.
                        string contactPath = this.DestinationPath + "/NordeLix/" + Node.Text.TrimEnd(nsf);
                        if (!Directory.Exists(contactPath))
                        {
                            Directory.CreateDirectory(contactPath);
                        }

                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            // The database node itself is not exported; each of its children
                            // starts a separate ExportContacts recursion rooted in the database
                            // directory.
                            this.ExportContacts(ChildNode, contactPath);
                        }
                        contactNsfs++;
                    }
                }

                // No contact database was found. The dialog shows a warning, sets DialogResult to
                // None and closes, so the caller can tell this apart from a finished export.
                if (contactNsfs <= 0)
                {
                    // Invoke throws when the form has already been closed, for instance by Abort.
                    // That exception is swallowed so the worker can still end quietly.
                    try
                    {
                        if (this.CreateLogs)
                        {
                            using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                            {
                                sw.WriteLine(DateTime.Now + "::Error: No NSF with contacts added to the application!");
                            }
                        }
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            MessageBox.Show("No NSF with contacts added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.DialogResult = DialogResult.None;
                            this.Close();
                        }));
                    }
                    catch(System.Exception ex) { }

                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::Exporting Contacts Finished!");
                        }
                    }
                }
                else
                {
                    // On a form shown modally, setting DialogResult closes it, so this line both
                    // reports success and dismisses the dialog.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.DialogResult = DialogResult.OK;
                    }));
                }
            }

            else if (this.Option == "calendars")
            {
                int calendarNsfs = 0;
                if (this.CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + ":: Exporting Calendar...");
                    }
                }
                if (!Directory.Exists(this.DestinationPath + "/NordeLix"))
                {
                    Directory.CreateDirectory(this.DestinationPath + "/NordeLix");
                }

                // Unlike the contacts branch, every top-level node is scanned, and any child whose
                // Text contains "Calendar" counts, whatever the database is called.
                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    string calendarPath = this.DestinationPath + "/NordeLix/";

                    foreach (NSFTreeNode childnode in Node.Nodes)
                    {
                        if (childnode.Text.Contains("Calendar"))
                        {                                                    
                            // The directory is named from the child's Tag without its extension,
                            // so a Tag of "C:\data\box1.nsf" gives "box1" under the output
                            // subfolder. Calendars from different databases therefore land in
                            // separate directories.
                            string calendarFolder = calendarPath + Path.GetFileNameWithoutExtension(childnode.Tag.ToString());
                            
                            if (!Directory.Exists(calendarFolder))
                            {
                                Directory.CreateDirectory(calendarFolder);
                            }                           
                            
                            // ExportCalendar recurses from this node and writes one .ics file per
                            // entry. calendarNsfs counts calendar nodes found, not databases.
                            this.ExportCalendar(childnode, calendarFolder);
                            calendarNsfs++;
                        }
                    }
                }
                // No calendar node was found in any database, so the warning is shown and the
                // dialog closes with DialogResult None.
                if (calendarNsfs <= 0)
                {
                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::Error: No NSF with Calendar added to the application!");
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        MessageBox.Show("No NSF with Calendar added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.DialogResult = DialogResult.None;
                        this.Close();
                    }));
                }
                else
                {
                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::Exporting Calendar Finished!");
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.DialogResult = DialogResult.OK;
                    }));
                }
            }
            else
            {
                // ExportSelected and ExportAll do the whole export and may end the thread early
                // through RefuseSplit or ExportFailed, in which case the completion block below
                // never runs.
                if (Option == "selected")
                {
                    this.ExportSelected();
                }
                else if (this.Option == "all")
                {

                    ExportAll();

                }
                // ExportAll closes the form itself before it returns. The log line here is still
                // written, but the Invoke then throws on the closed form, and that exception is
                // caught so the worker ends quietly.
                try
                {
                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::[ Export Completed! ]");
                        }
                    }
                    // Fills the bar, shows completion, sets DialogResult to OK and closes. The
                    // order matters only in that the label is set before the close.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Export Completed! ]";
                        this.ProgressExport.Value = this.ProgressExport.Maximum;
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }));
                }
                catch (System.Exception ex)
                {

                }
            }
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void GetFolder(string folderid)
        {
            this.Folder = null;
            NotesView view = NSFDatabase.GetView(folderid);
            NotesViewEntryCollection Mails = view.AllEntries;

            for (int i = 1; i <= Mails.Count; i++)
            {
                try
                {
                    NotesDocument Mail = Mails.GetNthEntry(i).Document;
                    this.Folder.AddMessage(ToMapiMessage(Mail));
                }
                catch (System.Exception ex) { }
            }
        }

        /// <summary>
        /// Exports only the checked parts of the tree. For pst, SinglePST puts every selected
        /// database into one store, or else each selected database gets a store of its own.
        /// SplitOption builds the store in the temp folder first and then splits it into chunks in
        /// the output subfolder. msg and any other Format write one file per message through
        /// ExportMsg. Databases with nothing checked are skipped, because IsNodeSelected is tested
        /// before any output is created.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]

        private void ExportSelected()
        {
            // The trailing slash makes ExportMsg's own "/" produce a double separator, which
            // Windows path handling accepts.
            string Dpath = DestinationPath + "/NordeLix/";
            if (this.CreateLogs)
            {
                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                {
                    sw.WriteLine(DateTime.Now + "::Exporting selected folders!");
                }
            }
            this.Invoke(new MethodInvoker(delegate()
            {
                this.ProgressExport.Value = 1;
                this.labelProgress.Text = "[ Starting Export ....]";
            }));

            switch (Format)
            {
                case "pst":
                    if (SinglePST)
                    {
                        if (SplitOption)
                        {
                            if (Demo)
                            {
                                RefuseSplit();
                            }
                            else
                            {
                                if (!Directory.Exists(DestinationPath + "/NordeLix"))
                                {
                                    Directory.CreateDirectory(DestinationPath + "/NordeLix");
                                }
                                // The temporary store lives in the temp folder, and only its
                                // chunks reach the destination. GetTempPath already ends in a
                                // separator, so "/" adds a second one, which file APIs accept. The
                                // name embeds the time of day, as in "Selected Folders (140509
                                // ).pst".
                                string name = Path.GetTempPath() + "/Selected Folders (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                                System.Exception splitError = null;

                                // The using statement disposes the store before File.Delete runs
                                // below, because the file cannot be deleted while the store holds
                                // it open.
                                using (PersonalStorage pst = PersonalStorage.Create(name, FileFormatVersion.Unicode))
                                {
                                    pst.Store.ChangeDisplayName("Selected Folders");
                                    if (this.CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + "::Creating PST File!");
                                        }
                                    }

                                    // For each database the flag is reset and the subtree tested,
                                    // and only a database with at least one checked node is
                                    // walked. This keeps unselected databases from adding empty
                                    // folders.
                                    foreach (NSFTreeNode Node in this.PstTree.Nodes)
                                    {
                                        this.IsNodesSelected = false;
                                        IsNodeSelected(Node);
                                        if (this.IsNodesSelected)
                                        {
                                            // SplitPst starts at the database node itself, so a
                                            // checked database node becomes a top folder.
                                            // Unchecked nodes pass the root down, so their checked
                                            // descendants attach directly to the root. Unlike
                                            // ExportPst, SplitPst applies no date filter and
                                            // writes no per-item log lines.
                                            this.SplitPst(pst, Node, pst.RootFolder);
                                        }
                                    }
                                    if (this.CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + "::Splitting PST File!");
                                        }
                                    }
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        this.ProgressExport.Maximum = 100;
                                        this.ProgressExport.Value = 0;
                                        this.labelProgress.Text = "[ Splitting PST File... ]";
                                    }));
                                    try
                                    {
                                        // The chunk size in bytes is SplitSize times 1024 twice
                                        // for MB, so 2.5 gives 2,621,440 bytes. Any other unit
                                        // multiplies by 1024 a third time. The two event handlers
                                        // are attached before SplitInto so they see every chunk
                                        // and moved item.
                                        if (SizeUnit == "MB")
                                        {
                                            this.FileSize = new FileInfo(name).Length;

                                            this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024));
                                            pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                            pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                            pst.SplitInto((long)(SplitSize * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                        }
                                        else
                                        {
                                            this.FileSize = new FileInfo(name).Length;
                                            this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024 * 1024));
                                            pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                            pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                            pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                        }
                                    }
                                    catch (System.Exception ec)
                                    {
                                        // The error is kept, not acted on here, so the using block
                                        // can dispose the store and the temporary file can be
                                        // deleted before ExportFailed aborts the thread.
                                        splitError = ec;
                                    }
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        this.ProgressExport.Value = this.ProgressExport.Maximum;
                                    }));
                                }
                                // Runs after the store is disposed. ExportFailed then logs, shows
                                // the message and aborts, so an error here ends the thread without
                                // the completion message.
                                File.Delete(name);
                                if (splitError != null)
                                    ExportFailed(splitError);
                                
                            }
                        }
                        else
                        {
                            if (!Directory.Exists(DestinationPath + "/NordeLix"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/NordeLix");
                            }
                            // Without splitting, the store is written straight to the output
                            // subfolder. This name has no space or parentheses around the time, so
                            // it reads like "Selected Folders140509.pst".
                            using (PersonalStorage pst = PersonalStorage.Create(this.DestinationPath + "/NordeLix/Selected Folders" + (DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "")) + ".pst", FileFormatVersion.Unicode))
                            {                                    
                                pst.Store.ChangeDisplayName("Selected Folders");
                                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                                {
                                    this.IsNodesSelected = false;
                                    IsNodeSelected(Node);
                                    if (this.IsNodesSelected)
                                    {
                                        // ExportPst is the selected-only walker with logging and
                                        // the date filter; it creates a folder for each checked
                                        // node and passes unchecked nodes straight through.
                                        this.ExportPst(pst, Node, pst.RootFolder);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Each selected database gets its own store, built under its own name, so
                        // the split chunks are named per database.
                        if (SplitOption)
                        {
                            if (Demo)
                            {
                                RefuseSplit();
                            }
                            else
                            {
                                // name keeps the path of the most recent temporary store. It stays
                                // empty when no database was selected, which is what the check
                                // after the loop tests before deleting.
                                string name = "";
                                System.Exception splitError = null;
                                if (!Directory.Exists(DestinationPath + "/NordeLix"))
                                {
                                    Directory.CreateDirectory(DestinationPath + "/NordeLix");
                                }
                                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                                {
                                    // A top-level node counts as a database only if its Text ends
                                    // with ".nsf". The test is case sensitive, so ".NSF" nodes are
                                    // passed over.
                                    if (Node.Text.EndsWith(".nsf"))
                                    {
                                        this.IsNodesSelected = false;
                                        IsNodeSelected(Node);
                                        if (this.IsNodesSelected)
                                        {
                                            // The temporary name comes from the node Title with
                                            // the nsf characters trimmed and the time of day
                                            // appended, inside the temp folder.
                                            name = Path.GetTempPath() + "/" + Node.Title.TrimEnd(nsf) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";

                                            using (PersonalStorage pst = Aspose.Email.Outlook.Pst.PersonalStorage.Create(name, Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode))
                                            {

                                                pst.Store.ChangeDisplayName(Node.Title.TrimEnd(nsf));
                                                foreach (NSFTreeNode ChildNode in Node.Nodes)
                                                {
                                                    // The database node itself is not turned into a
                                                    // folder here: each child is walked against the
                                                    // store's root folder.
                                                    this.ExportPst(pst, ChildNode, pst.RootFolder);
                                                }
                                                if (this.CreateLogs)
                                                {
                                                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                                    {
                                                        sw.WriteLine(DateTime.Now + "::Splitting PST File!");
                                                    }
                                                }
                                                this.Invoke(new MethodInvoker(delegate()
                                                {
                                                    this.ProgressExport.Maximum = 100;
                                                    this.ProgressExport.Value = 0;
                                                    this.labelProgress.Text = "[ Splitting PST File... ]";
                                                }));
                                                try
                                                {
                                                    if (SizeUnit == "MB")
                                                    {
                                                        this.FileSize = new FileInfo(name).Length;

                                                        this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024));
                                                        pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                        pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                        pst.SplitInto((long)(SplitSize * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                                    }
                                                    else
                                                    {
                                                        this.FileSize = new FileInfo(name).Length;
                                                        this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024 * 1024));
                                                        pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                        pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                        pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                                    }
                                                }
                                                catch (System.Exception ec)
                                                {
                                                    // A split failure does not stop the loop; later
                                                    // databases are still exported, and only the most
                                                    // recent error is kept for the report after the
                                                    // loop.
                                                    splitError = ec;
                                                }
                                                this.Invoke(new MethodInvoker(delegate()
                                                {
                                                    // The bar is reset for the next database, whose
                                                    // folders set their own maximum again.
                                                    this.ProgressExport.Value = 0;
                                                }));
                                                
                                            }
                                        }
                                    }
                                    if (name != "")
                                    {
                                        File.Delete(name);
                                    }
                                    // Reports only after every database has been tried, and
                                    // ExportFailed then aborts the thread.
                                    if (splitError != null)
                                        ExportFailed(splitError);
                                }
                            }
                        }
                        else
                        {
                            // No split: each selected database is written straight to the output
                            // subfolder as "<title> (<time> ).pst".
                            if (!Directory.Exists(DestinationPath + "/NordeLix"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/NordeLix");
                            }
                            foreach (NSFTreeNode Node in this.PstTree.Nodes)
                            {
                                if (Node.Text.EndsWith(".nsf"))
                                {
                                    this.IsNodesSelected = false;
                                    IsNodeSelected(Node);
                                    if (this.IsNodesSelected)
                                    {
                                        using (PersonalStorage pst = PersonalStorage.Create(DestinationPath + "/NordeLix/" + Node.Title.TrimEnd(nsf) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                                        {
                                            pst.Store.ChangeDisplayName(Node.Title.TrimEnd(nsf));
                                            foreach (NSFTreeNode ChildNode in Node.Nodes)
                                            {
                                                this.ExportPst(pst, ChildNode, pst.RootFolder);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // The msg format writes a directory tree with one .msg file per message, mirroring
                // the checked nodes.
                case "msg":
                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::[ Starting Export to MSG ....]");
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = 1;
                        this.labelProgress.Text = "[ Starting Export to MSG ....]";
                    }));
                    // ExportMsg is given the database node, so its title becomes the first
                    // directory level under the output subfolder. Only databases with a checked
                    // node are walked.
                    foreach (NSFTreeNode Node in this.PstTree.Nodes)
                    {
                        this.IsNodesSelected = false;
                        IsNodeSelected(Node);
                        if (this.IsNodesSelected)
                        {
                            this.ExportMsg(Node, Dpath);
                        }
                    }
                    break;
                // Any other Format is handled like msg, without the start log line, and ExportMsg
                // always asks ExtractFolder for "msg" files.
                default:
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = 1;
                        this.labelProgress.Text = "[ Starting Export to MSG ....]";
                    }));
                    foreach (NSFTreeNode Node in this.PstTree.Nodes)
                    {
                        this.IsNodesSelected = false;
                        IsNodeSelected(Node);
                        if (this.IsNodesSelected)
                        {
                            this.ExportMsg(Node, Dpath);
                        }
                    }
                    break;


            }
        }

        /// <summary>
        /// Exports the whole tree whatever the check marks are, except in the per-database split
        /// branch, which still tests IsNodeSelected. pst covers a single store or one store per
        /// database, with or without splitting, just as ExportSelected does. msg, eml, rtf and
        /// mhtml write file trees; mbox builds a temporary store and converts it into one mailbox
        /// file. At the end the dialog is closed with DialogResult OK from inside this method.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportAll()
        {

            if (Format == "pst")
            {
                if (this.CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + "::[ Starting Export to PST ...]");
                    }
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Starting Export to PST ...]";
                }));
                // The nesting here tests SplitOption before SinglePST, the reverse of
                // ExportSelected, but covers the same four combinations.
                if (SplitOption)
                {
                    if (SinglePST)
                    {
                        if (Demo)
                        {
                            RefuseSplit();
                        }
                        else
                        {
                            if (!Directory.Exists(DestinationPath + "/NordeLix"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/NordeLix");
                            }
                            // The single store is built in the temp folder and named "Converted
                            // PST (<time> ).pst", and only its chunks reach the output subfolder.
                            string name = Path.GetTempPath() + "/Converted PST (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                            System.Exception splitError = null;
                            using (PersonalStorage pst = PersonalStorage.Create(name, FileFormatVersion.Unicode))
                            {
                                if (this.CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + "::Creating PST File!");
                                    }
                                }
                                // The store display name is fixed here, while the per-database
                                // branches use each database title.
                                pst.Store.ChangeDisplayName("NordeLix");
                                // ExportAllPst ignores Checked, so every top-level node and every
                                // descendant becomes a folder, except nodes titled "All" when
                                // ExcludeAll is set.
                                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                                {
                                    this.ExportAllPst(pst, Node, pst.RootFolder);

                                }
                                if (this.CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + "::[ Splitting PST File...]");
                                    }
                                }
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    this.ProgressExport.Maximum = 100;
                                    this.ProgressExport.Value = 0;
                                    this.labelProgress.Text = "[ Splitting PST File... ]";
                                }));
                                try
                                {
                                    if (SizeUnit == "MB")
                                    {
                                        this.FileSize = new FileInfo(name).Length;
                                       
                                        this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024));
                                        pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024),this.DestinationPath + "/NordeLix/");
                                    }
                                    else
                                    {
                                        this.FileSize = new FileInfo(name).Length;
                                        this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024 * 1024));
                                        pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                    }
                                }
                                catch (System.Exception ec)
                                {
                                    splitError = ec;
                                }
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    this.ProgressExport.Value = this.ProgressExport.Maximum;
                                }));
                            }
                            // Deletes the temporary store after disposal. A stored split error
                            // then ends the thread through ExportFailed.
                            File.Delete(name);
                            if (splitError != null)
                                ExportFailed(splitError);
                        }
                    }
                    else
                    {
                        // Per-database split in "all" mode still skips databases with nothing
                        // checked, because IsNodeSelected is tested below.
                        if (Demo)
                        {
                            RefuseSplit();
                        }
                        else
                        {
                            string tempPst = "";
                            System.Exception splitError = null;
                            if (!Directory.Exists(DestinationPath + "/NordeLix"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/NordeLix");
                            }
                            foreach (NSFTreeNode Node in this.PstTree.Nodes)
                            {
                                if (Node.Text.EndsWith(".nsf"))
                                {
                                    this.IsNodesSelected = false;
                                    IsNodeSelected(Node);
                                    if (this.IsNodesSelected)
                                    {
                                        // tempPst is overwritten for each selected database, and
                                        // the check after the loop deletes the path it last held.
                                        tempPst = Path.GetTempPath() + "/" + Node.Title.TrimEnd(nsf) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                                        using (PersonalStorage pst = PersonalStorage.Create(tempPst, FileFormatVersion.Unicode))
                                        {
                                            if (this.CreateLogs)
                                            {
                                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                                {
                                                    sw.WriteLine(DateTime.Now + "::Creating PST File!");
                                                }
                                            }
                                            pst.Store.ChangeDisplayName(Node.Title.TrimEnd(nsf));
                                            foreach (NSFTreeNode ChildNode in Node.Nodes)
                                            {
                                                // Every child of the database is exported whatever
                                                // its check state, because ExportAllPst does not
                                                // test Checked.
                                                this.ExportAllPst(pst, ChildNode, pst.RootFolder);
                                            }
                                            if (this.CreateLogs)
                                            {
                                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                                {
                                                    sw.WriteLine(DateTime.Now + "::[ Splitting PST File...]");
                                                }
                                            }
                                            this.Invoke(new MethodInvoker(delegate()
                                            {
                                                this.ProgressExport.Maximum = 100;
                                                this.ProgressExport.Value = 0;
                                                this.labelProgress.Text = "[ Splitting PST File... ]";
                                            }));
                                            try
                                            {
                                                if (SizeUnit == "MB")
                                                {
                                                    this.FileSize = new FileInfo(tempPst).Length;
                                                   
                                                    this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024));
                                                    pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                                }
                                                else
                                                {
                                                    this.FileSize = new FileInfo(tempPst).Length;
                                                    this.SplitCount = Convert.ToInt32((decimal)this.FileSize / (this.SplitSize * 1024 * 1024 * 1024));
                                                    pst.StorageProcessed += new StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), this.DestinationPath + "/NordeLix/");
                                                }
                                            }
                                            catch (System.Exception ec)
                                            {
                                                splitError = ec;
                                            }
                                            this.Invoke(new MethodInvoker(delegate()
                                            {
                                                this.ProgressExport.Value = 0;
                                            }));
                                           
                                        }
                                    }
                                }
                                // tempPst stays empty when no database was selected, so nothing is
                                // deleted in that case.
                                if (tempPst != "")
                                {
                                    File.Delete(tempPst);
                                }
                                if (splitError != null)
                                    ExportFailed(splitError);
                            }
                        }
                    }
                }
                else
                {
                    // Without splitting, the store is written straight to the output subfolder.
                    if (SinglePST)
                    {
                        if (!Directory.Exists(DestinationPath + "/NordeLix"))
                        {
                            Directory.CreateDirectory(DestinationPath + "/NordeLix");
                        }
                        using (PersonalStorage pst = PersonalStorage.Create(DestinationPath + "/NordeLix/" + "Converted PST (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                        {
                            pst.Store.ChangeDisplayName("NordeLix");
                            foreach (NSFTreeNode Node in this.PstTree.Nodes)
                            {
                                // Every top-level node is walked, so every database becomes a top
                                // folder under the root of the single store.
                                this.ExportAllPst(pst, Node, pst.RootFolder);
                            }
                        }
                    }
                    else
                    {
                        if (!Directory.Exists(DestinationPath + "/NordeLix"))
                        {
                            Directory.CreateDirectory(DestinationPath + "/NordeLix");
                        }
                        // Only nodes whose Text ends with ".nsf" are exported; others are skipped
                        // without descending.
                        foreach (NSFTreeNode Node in this.PstTree.Nodes)
                        {
                            if (Node.Text.EndsWith(".nsf"))
                            {
                                // The file name uses Title as it stands, while the display name
                                // below has the trailing nsf characters trimmed.
                                using (PersonalStorage pst = PersonalStorage.Create(this.DestinationPath + "/NordeLix/" + Node.Title + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                                {
                                    pst.Store.ChangeDisplayName(Node.Title.TrimEnd(nsf));
                                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                                    {
                                        this.ExportAllPst(pst, ChildNode, pst.RootFolder);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (Format == "msg")
            {
                if (this.CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + "::[ Starting Export to MSG ...]");
                    }
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Starting Export to MSG ....]";
                }));
                string path = this.DestinationPath + "/NordeLix";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    // ExportMsg still tests Checked on every node, so in "all" mode only checked
                    // nodes produce files. Unchecked ones only pass their path down to their
                    // children.
                    this.ExportMsg(Node, path);
                }                
                // DialogResult is set here, and the closing Invoke at the end of the method closes
                // the form.
                this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = this.ProgressExport.Maximum;
                        this.labelProgress.Text = "[ Export Completed.. ]";
                        this.DialogResult = DialogResult.OK;
                    }));
            }
            else if (Format == "eml")
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Starting Export to EML ....]";
                }));
                string path = DestinationPath + "/NordeLix";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    this.ExportEml(Node, path);
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = this.ProgressExport.Maximum;
                    this.labelProgress.Text = "[ Export Completed.. ]";
                    this.DialogResult = DialogResult.OK;
                }));
            }
            else if (Format == "rtf")
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Starting Export to RTF ....]";
                }));
                string path = DestinationPath + "/NordeLix";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    this.ExportRtf(Node, path);
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = this.ProgressExport.Maximum;
                    this.labelProgress.Text = "[ Export Completed.. ]";
                    this.DialogResult = DialogResult.OK;
                }));
            }

            else if (Format == "mbox")
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Exporting : " + System.IO.Path.GetFileNameWithoutExtension(this.NSFFilePath) + ".nsf into " + System.IO.Path.GetFileNameWithoutExtension(this.NSFFilePath) + ".mbox ]";
                }));
                string tempPst = System.IO.Path.GetTempPath() + "/Converted PST (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                try
                {
                    // ExportAllPst fills the store exactly as the single-store PST export does, so
                    // the mailbox holds every exported folder.
                    using (PersonalStorage pst = PersonalStorage.Create(tempPst, FileFormatVersion.Unicode))
                    {
                        pst.Store.ChangeDisplayName("NordeLix");
                        foreach (NSFTreeNode Node in this.PstTree.Nodes)
                        {
                            this.ExportAllPst(pst, Node, pst.RootFolder);

                        }
                        using (Aspose.Email.Formats.Mbox.MboxStorageWriter writer = new Aspose.Email.Formats.Mbox.MboxrdStorageWriter(this.DestinationPath + "/Mailbox.mbox", false))
                        {
                            // The conversion reads the still-open store, so it must happen inside
                            // the using block before the store is disposed.
                            Aspose.Email.Mail.MailboxConverter.ConvertPersonalStorageToMbox(pst, writer, null);
                        }
                    }
                    // The temporary store is deleted only after its using block has disposed it.
                    System.IO.File.Delete(tempPst);
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = this.ProgressExport.Maximum;                       
                    }));
                }
                catch (System.Exception ex)
                {
                    // On any failure the temporary file is removed first, and ExportFailed then
                    // logs, shows the error and aborts the thread.
                    System.IO.File.Delete(tempPst);
                    ExportFailed(ex);
                }
            }
            else if (Format == "mhtml")
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 1;
                    this.labelProgress.Text = "[ Starting Export to MHTML ....]";
                }));
                string path = DestinationPath + "/NordeLix";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                foreach (NSFTreeNode Node in this.PstTree.Nodes)
                {
                    this.ExportMhtml(Node, path);
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = this.ProgressExport.Maximum;
                    this.labelProgress.Text = "[ Export Completed.. ]";
                    this.DialogResult = DialogResult.OK;
                }));
            }

            // Closes the dialog for every Format, including one that matched no branch. Invoke
            // throws if Abort or ExportFailed already closed the form, and that is swallowed.
            try
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }));
            }
            catch (System.Exception ex) { }
            
        }

        /// <summary>
        /// Writes each contact in a view as a vCard file, recursing through the tree from one
        /// database child. Every node gets a directory named from its Title under the parent's
        /// directory, even nodes that are skipped for export. Nodes titled "Folders" or "To do's"
        /// and nodes with no Tag only recurse. Others open their database from Tag and their view
        /// from Name, convert each entry with ToMapiContact and save it with SaveContacts.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportContacts(NSFTreeNode Node, string path)
        {
            int mailCounter = 0;
            string folderName = Node.Title;
            // FPath is the directory for this node and becomes the parent path for every child in
            // the recursion below.
            string FPath = path + "/" + folderName;

            if (!Directory.Exists(FPath))
            {
                Directory.CreateDirectory(FPath);
            }

            if ((!folderName.Equals("Folders")) && (!folderName.Equals("To do's")) && (Node.Tag != null))
            {
                // GetDatabase is given an empty server name and the database file path held in
                // Tag, with its last argument false so no database is created when the path is
                // missing.
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString(), false);
                NotesView view = database.GetView(Node.Name);

                // The maximum is twenty in demo mode, or the view's entry count otherwise. The
                // Invoke inside the count check below adds the count again, so for 30 entries the
                // maximum becomes 60 (50 in demo).
                this.Invoke(new MethodInvoker(delegate()
                {
                    if (this.Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = view.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                if (view.EntryCount > 0)
                {
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Maximum += view.EntryCount;
                    }));
                    NotesViewEntryCollection mails = view.AllEntries;

                    // Notes view entry collections are indexed from 1, so the loop runs from 1 to
                    // Count inclusive.
                    for (int counter = 1; counter <= mails.Count; ++counter)
                    {
                        try
                        {
                            // mailCounter grows only after a contact is saved, so the demo limit
                            // counts saved contacts; entries that fail are not counted.
                            if (Demo && mailCounter >= 20)
                            {
                                break;
                            }
                            else
                            {
                                // ToMapiContact fills the fields it can read, and any failure
                                // inside it or in SaveContacts lands in the empty catch, so that
                                // one entry is skipped.
                                Aspose.Email.Outlook.MapiMessage msg = ToMapiContact(mails.GetNthEntry(counter).Document);
                                SaveContacts(msg, FPath + "/");
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    // The guard keeps Value from passing Maximum, which
                                    // ProgressBar would reject with an exception.
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                                mailCounter++;
                            }
                        }
                        catch (System.Exception ex)
                        { }
                    }
                    mailCounter = 0;                   
                }
            }
            // Every child is exported once, whether this node is a view or a container.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode ChildNode in Node.Nodes)
                {
                    this.ExportContacts(ChildNode, FPath);

                }
            }
        }

        /// <summary>
        /// Writes each entry of a calendar view as an .ics file and recurses through the node's
        /// children, using the same directory and skip rules as ExportContacts. Entries are
        /// converted by ToCalendar and saved by SaveCalendar, which applies the date filter to the
        /// end date. Failures are logged per entry when logging is on.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportCalendar(NSFTreeNode Node, string path)
        {
            int mailCounter = 0;
            string folderName = Node.Title;
            string FPath = path + "/" + folderName;

            if (!Directory.Exists(FPath))
            {
                Directory.CreateDirectory(FPath);
            }

            if ((!folderName.Equals("Folders")) && (!folderName.Equals("To do's")) && (Node.Tag != null))
            {
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString(), false);

                NotesView view = database.GetView(Node.Name);

                this.Invoke(new MethodInvoker(delegate()
                {
                    if (this.Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = view.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                if (view.EntryCount > 0)
                {
                    NotesViewEntryCollection mails = view.AllEntries;
                    // msg is declared outside the loop so the catch block can log a subject. After
                    // a failed conversion it still holds the previous entry's calendar, so the
                    // logged subject may belong to that entry.
                    Aspose.Email.Outlook.MapiCalendar msg = new Aspose.Email.Outlook.MapiCalendar();
                    for (int counter = 1; counter <= mails.Count; ++counter)
                    {
                        try
                        {
                            if (Demo && mailCounter >= 20)
                            {
                                break;
                            }
                            else
                            {
                                // A document without a Subject item fails here and is only logged,
                                // so it produces no file.
                                string subject = mails.GetNthEntry(counter).Document.GetFirstItem("Subject").Text;
                                // ToCalendar reads the same document again through a second
                                // GetNthEntry call. It relies on CalendarIdTable to place
                                // repeating entries, which is why the table is cleared after the
                                // loop.
                                msg = ToCalendar(mails.GetNthEntry(counter).Document);
                                SaveCalendar(msg, FPath + "/", ".ics", subject);
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));

                                mailCounter++;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            if (this.CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + msg.Subject + ", Message Index : " + mailCounter + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    mailCounter = 0;
                    // Clearing here keeps repeat counters from one view from shifting instance
                    // dates in the next view.
                    CalendarIdTable.Clear();
                }
            }
            // Every child is exported once, whether this node is a view or a container.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode ChildNode in Node.Nodes)
                {
                    this.ExportCalendar(ChildNode, FPath);

                }
            }
        }

        /// <summary>
        /// Writes one file per entry of a view into the given directory, for ExportMsg, ExportEml,
        /// ExportRtf and ExportMhtml. The item type is chosen from the node's Tag, Text and Name,
        /// and each entry is converted with the matching To... method. Calendar views are saved as
        /// .ics through SaveCalendar. Other items pass through the Aspose interpretor into a
        /// MailMessage and then to SaveAs under a name built from NamingConvention. It reads
        /// this.folderName, so the caller must set it to this node's title first.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExtractFolder(NotesView view, NSFTreeNode Node, string format, string path)
        {
            if (view != null)
            {
                // folderName is the field the caller just set, so a node titled "All" is skipped
                // entirely when ExcludeAll is true.
                if (!ExcludeAll || folderName != "All")
                {
                int mailCounter = 0;
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                }));
                // CreateDirectory does nothing when the directory already exists, so a view whose
                // node had no Tag reuses the directory the caller made.
                Directory.CreateDirectory(path);
                if (view.EntryCount > 0)
                {
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        if (this.Demo)
                        {
                            this.ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            this.ProgressExport.Maximum = view.EntryCount;
                        }
                        this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    NotesViewEntryCollection mails = view.AllEntries;
                    // Both are declared outside the loop so the catch block can log something.
                    // After a failure they still hold the previous entry's values.
                    Aspose.Email.Mail.MailMessage msg = new Aspose.Email.Mail.MailMessage();
                    Aspose.Email.Outlook.MapiCalendar calendar = new Aspose.Email.Outlook.MapiCalendar();

                    for (int counter = 1; counter <= mails.Count; ++counter)
                    {
                        try
                        {
                            // Here the demo limit counts positions in the view, including entries
                            // that failed, so exactly the first twenty entries are tried; the PST
                            // walkers count differently.
                            if (Demo && counter > 20)
                            {
                                break;
                            }
                            else
                            {
                                NotesDocument Mail = mails.GetNthEntry(counter).Document;
                                Aspose.Email.Outlook.MapiMessage mapimsg = new Aspose.Email.Outlook.MapiMessage();

                                // The checks run in order and the first match wins. A names
                                // database gives contacts, a node whose Text contains "Calendar"
                                // gives calendars, a notebook database gives notes, a view named
                                // "To do's" gives tasks, and anything else is treated as mail.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    mapimsg = ToMapiContact(Mail);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    calendar = ToCalendar(Mail);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    mapimsg = ToMapiNote(Mail);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    mapimsg = ToMapiTask(Mail);
                                }                               
                                else
                                {
                                    mapimsg = ToMapiMessage(Mail);
                                }

                                // Calendar views skip the interpretor because they are saved from
                                // the MapiCalendar. For every other view the interpretor picked by
                                // MessageClass turns the MapiMessage into the MailMessage that
                                // SaveAs needs.
                                if (!view.IsCalendar)
                                {
                                    Aspose.Email.Outlook.MailMessageInterpretor interpretor = Aspose.Email.Outlook.MailMessageInterpretorFactory.Instance.GetIntepretor(mapimsg.MessageClass);
                                    msg = interpretor.Interpret(mapimsg);
                                }
                                string subject = mapimsg.Subject;

                                // An empty or missing subject becomes "(no subject)". Otherwise
                                // each listed character is swapped for '-', so "Re: Q3?" becomes
                                // "Re- Q3-".
                                if (subject == "" || subject == null)
                                {
                                    subject = "(no subject)";
                                }
                                else
                                {
                                    foreach (char i in invalidFileNameChars)
                                    {
                                        subject = subject.Replace(i, '-');
                                    }
                                }
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    this.labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]";
                                }));
                                // View.IsCalendar, not the node text, decides whether the entry
                                // goes out as .ics. Those files ignore the requested format, and
                                // SaveCalendar applies its own date test to the end date.
                                if (view.IsCalendar)
                                {
                                    SaveCalendar(calendar, path + "/", ".ics", Mail.GetFirstItem("Subject").Text);
                                }
                                else
                                {
                                    if (DateFilter)
                                    {
                                        // The filter compares whole dates on DeliveryTime and
                                        // includes both ends, so an item delivered on DateTo late
                                        // in the evening is kept.
                                        if (mapimsg.DeliveryTime.Date >= DateFrom.Date && mapimsg.DeliveryTime.Date <= DateTo.Date)
                                        {

                                            // The "s" pattern is the sortable year-month-day form,
                                            // so its first ten characters give the YYYY-MM-DD
                                            // part. The "d" pattern is the machine culture's short
                                            // date with '/' turned into '-', so the "DD-MM-YYYY"
                                            // cases follow the culture, not that fixed order.
                                            // Every ':' in the built name becomes '-'.
                                            switch (NamingConvention)
                                            {
                                                case "Subject":
                                                    SaveAs(msg, path + "/" + subject, format);
                                                    break;
                                                case "Subject+Date(YYYY-MM-DD)":
                                                    this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), format);
                                                    break;
                                                case "Subject+Date(DD-MM-YYYY)":
                                                    this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                    break;
                                                case "Date(YYYY-MM-DD)+Subject":
                                                    // These date-first names begin with " (", so the
                                                    // file name starts with a space.
                                                    this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ") " + subject).Replace(":", "-"), format);
                                                    break;
                                                case "From+Subject+Date(DD-MM-YYYY)":
                                                    this.SaveAs(msg, path + "/" + (mapimsg.SenderEmailAddress + "-" + subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                    break;
                                                case "From+Subject+Date(YYYY-MM-DD)":
                                                    this.SaveAs(msg, path + "/" + (mapimsg.SenderEmailAddress + "-" + subject + " (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), format);
                                                    break;
                                                case "Date(DD-MM-YYYY)+From+Subject":
                                                    this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ") " + mapimsg.SenderEmailAddress + "-" + subject).Replace(":", "-"), format);
                                                    break;
                                                case "Date(YYYY-MM-DD)+From+Subject":
                                                    // In this pattern the sender address and subject are
                                                    // joined with nothing between them, unlike the
                                                    // "Date(DD-MM-YYYY)+From+Subject" case, which puts
                                                    // '-' there.
                                                    this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ") " + mapimsg.SenderEmailAddress + subject).Replace(":", "-"), format);
                                                    break;
                                                default:
                                                    this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The same names as the filtered branch, applied to every
                                        // item when DateFilter is off.
                                        switch (NamingConvention)
                                        {
                                            case "Subject":
                                                SaveAs(msg, path + "/" + subject, format);
                                                break;
                                            case "Subject+Date(YYYY-MM-DD)":
                                                this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), format);
                                                break;
                                            case "Subject+Date(DD-MM-YYYY)":
                                                this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                break;
                                            case "Date(YYYY-MM-DD)+Subject":
                                                this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ") " + subject).Replace(":", "-"), format);
                                                break;
                                            case "From+Subject+Date(DD-MM-YYYY)":
                                                this.SaveAs(msg, path + "/" + (mapimsg.SenderEmailAddress + "-" + subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                break;
                                            case "From+Subject+Date(YYYY-MM-DD)":
                                                this.SaveAs(msg, path + "/" + (mapimsg.SenderEmailAddress + "-" + subject + " (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), format);
                                                break;
                                            case "Date(DD-MM-YYYY)+From+Subject":
                                                this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ") " + mapimsg.SenderEmailAddress + "-" + subject).Replace(":", "-"), format);
                                                break;
                                            case "Date(YYYY-MM-DD)+From+Subject":
                                                this.SaveAs(msg, path + "/" + (" (" + mapimsg.DeliveryTime.ToString("s").Substring(0, 10) + ") " + mapimsg.SenderEmailAddress + subject).Replace(":", "-"), format);
                                                break;
                                            default:
                                                this.SaveAs(msg, path + "/" + (subject + " (" + mapimsg.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), format);
                                                break;
                                        }     
                                    }
                                }
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                            }
                            // mailCounter only grows after an entry is handled without an
                            // exception, so the index in a log line counts earlier successes, not
                            // the view position.
                            mailCounter++;
                        }
                        catch (System.Exception ex)
                        {
                            if (this.CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + msg.Subject + ", Message Index : " + mailCounter + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    // Clearing the table and resetting the bar prepares for the next view, which
                    // sets its own maximum.
                    mailCounter = 0;
                    this.CalendarIdTable.Clear();
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = 0;
                    }));
                    }
                }
            }
        }

        /// <summary>
        /// Saves a MailMessage under path plus the extension for the format, after
        /// AppendFileNumberIfExists has made the name unique and cut long names. msg, eml, html and
        /// mhtml use Aspose's default save options. rtf writes only the Body text through a
        /// StreamWriter, with no RTF markup added, and any other format is saved as msg.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void SaveAs(Aspose.Email.Mail.MailMessage Msg, string path, string format)
        {

            switch (format)
            {
                case "msg":
                    Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.Mail.SaveOptions.DefaultMsg);
                    break;
                case "eml":
                    Msg.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    break;
                case "html":
                    Msg.Save(AppendFileNumberIfExists(path + ".html", ".html"), Aspose.Email.Mail.SaveOptions.DefaultHtml);
                    break;
                case "mhtml":
                    Msg.Save(AppendFileNumberIfExists(path + ".mhtml", ".mhtml"), Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                    break;
                case "rtf":
                    // FileMode.Create would replace an existing file, but the name has already
                    // been made unique, so earlier output is kept.
                    using (FileStream fs = new FileStream(AppendFileNumberIfExists(path + ".rtf", ".rtf"), FileMode.Create))
                    using (TextWriter w = new StreamWriter(fs))
                    {
                        w.Write(Msg.Body);
                        w.Flush();
                    }
                    break;
                default:
                    Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.Mail.SaveOptions.DefaultMsg);
                    break;
            }
        }

        /// <summary>
        /// Turns the MapiMessage produced by ToMapiContact back into a MapiContact and writes it as
        /// a vCard. The file is named from the display name with '|' removed and is not passed
        /// through AppendFileNumberIfExists. Any other character that Windows rejects in file names
        /// makes the save throw, and ExportContacts swallows that failure.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void SaveContacts(Aspose.Email.Outlook.MapiMessage message, string path)
        {
            Aspose.Email.Outlook.MapiContact contact = (Aspose.Email.Outlook.MapiContact)message.ToMapiMessageItem();
            contact.Save(path + contact.NameInfo.DisplayName.Replace("|", "") + ".vcf", Aspose.Email.Outlook.ContactSaveFormat.VCard);
        }

        /// <summary>
        /// Saves a calendar as an .ics file named from the cleaned subject. The unique name is
        /// chosen before the date filter runs, so an entry outside the range writes nothing. The
        /// filter uses EndDate, not the start date, and includes both DateFrom and DateTo.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void SaveCalendar(Aspose.Email.Outlook.MapiCalendar calendar, string path, string format, string subject)
        {
            if (subject == ""||subject==null)
            {
                subject = "(no subject)";
            }
            else
            {
                foreach (char i in invalidFileNameChars)
                {
                    subject = subject.Replace(i, '-');
                }
            }

            // path already ends in '/', so a subject of "Team sync" gives ".../Team sync.ics", and
            // when that exists, ".../Team sync (1).ics".
            string Name = AppendFileNumberIfExists(path + subject + format, format);
            if (DateFilter)
            {
                if (calendar.EndDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                {
                    calendar.Save(Name, Aspose.Email.Mail.AppointmentSaveFormat.Ics);
                }
            }
            else
            {
                calendar.Save(Name, Aspose.Email.Mail.AppointmentSaveFormat.Ics);
            }
        }

        /// <summary>
        /// Copies checked nodes into a PST, recursively. A checked node becomes a folder under
        /// parentFolder and, when it has a Tag, its view's items are added to it. An unchecked node
        /// creates nothing and passes parentFolder down, so its checked descendants attach to the
        /// nearest checked ancestor or to the root. The outer catch swallows any failure, which
        /// also skips the rest of that node's subtree.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportPst(PersonalStorage pst, NSFTreeNode Node, Aspose.Email.Outlook.Pst.FolderInfo parentFolder)
        {
            // fold starts as a fresh FolderInfo, which is what it still holds when the node is an
            // excluded "All" folder. The node's children then get that value as their parent.
            Aspose.Email.Outlook.Pst.FolderInfo fold = new Aspose.Email.Outlook.Pst.FolderInfo();
            try
            {
                int mailCounter = 0;
                if (Node.Checked)
                {
                    folderName = Node.Title;
                    // Only nodes with a Tag (the database path) are read for items. The others are
                    // containers that only get a folder.
                    if (Node.Tag != null)
                    {
                        folderId = Node.Name;
                    }
                    else
                    {
                        folderId = null;
                    }
                    if (this.CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + "::[ Creating Folder : " + folderName + " ]");
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    try
                    {
                        // A node titled "Calendar" becomes the store's predefined calendar folder,
                        // not a subfolder of parentFolder, so its position in the tree is not
                        // kept.
                        if (this.folderName == "Calendar")
                        {
                            fold = pst.CreatePredefinedFolder(this.folderName, Aspose.Email.Outlook.Pst.StandardIpmFolder.Calendar);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                fold = parentFolder.AddSubFolder(folderName);
                            }
                            
                        }
                    }
                    catch (System.Exception ex1)
                    {
                        // Creating the folder failed. A "Deleted Items" node then reuses the
                        // existing subfolder of that name under the parent, and any other title is
                        // looked up by name across the whole store through SearchFolder.
                        if (folderName == "Deleted Items")
                        {
                            fold = parentFolder.GetSubFolder(this.folderName);
                        }
                        else
                        {
                            // SearchFolder matches on folderName and keeps the last hit. When
                            // nothing matches, fold gets whatever an earlier search left in
                            // Folder.
                            SearchFolder(pst.RootFolder);
                            fold = this.Folder;
                        }
                    }
                    if (folderId != null)
                    {
                        if (!ExcludeAll || folderName != "All")
                        {


                            // The database is reopened from this node's Tag, so NSFDatabase always
                            // matches the node whose view is read.
                            this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                            NotesView view = NSFDatabase.GetView(folderId);
                            NotesViewEntryCollection Mails = view.AllEntries;
                            // The bar is scaled to this view alone and reset to zero after it, so
                            // it shows progress per folder, not for the whole export.
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                if (this.Demo)
                                {
                                    this.ProgressExport.Maximum = 20;
                                }
                                else
                                {
                                    this.ProgressExport.Maximum = Mails.Count;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + this.folderName + " ]";
                            }));
                            for (int i = 1; i <= Mails.Count; i++)
                            {
                                try
                                {
                                    Aspose.Email.Outlook.MapiMessage msg = new Aspose.Email.Outlook.MapiMessage();
                                    NotesDocument Mail = Mails.GetNthEntry(i).Document;

                                    // The same type rules as ExtractFolder, except that calendar
                                    // nodes use ToMapiCalendar, which returns a MapiMessage that a
                                    // PST folder can take.
                                    if (Node.Tag.ToString().Contains("names"))
                                    {
                                        msg = ToMapiContact(Mail);
                                    }
                                    else if (Node.Text.Contains("Calendar"))
                                    {
                                        msg = ToMapiCalendar(Mail);
                                    }

                                    else if (Node.Tag.ToString().Contains("notebook"))
                                    {
                                        msg = ToMapiNote(Mail);
                                    }
                                    else if (Node.Name.Contains("To do's"))
                                    {
                                        msg = ToMapiTask(Mail);
                                    }                                   
                                    else
                                    {
                                        msg = ToMapiMessage(Mail);
                                    }
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        this.labelProgress.Text = "[ Exporting : " + this.folderName + " / " + msg.Subject + " ]";
                                    }));
                                    // The test comes after conversion, so in demo mode a
                                    // twenty-first document is converted before the loop stops.
                                    if (Demo && mailCounter >= 20)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (DateFilter)
                                            {
                                                // An inclusive whole-date test on DeliveryTime;
                                                // items outside the range are converted but not
                                                // added.
                                                if (msg.DeliveryTime.Date >= DateFrom.Date && msg.DeliveryTime.Date <= DateTo.Date)
                                                {
                                                    fold.AddMessage(msg);
                                                }
                                            }
                                            else
                                            {
                                                fold.AddMessage(msg);
                                            }
                                            this.Invoke(new MethodInvoker(delegate()
                                            {
                                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                                {
                                                    this.ProgressExport.Value++;
                                                }
                                            }));
                                        }
                                        catch (System.Exception ex2)
                                        {
                                            if (this.CreateLogs)
                                            {
                                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                                {
                                                    sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + msg.Subject + ", Message Index : " + mailCounter + ", Error : " + ex2.Message);
                                                }
                                            }
                                        }
                                    }
                                    // mailCounter also counts items that were filtered out or
                                    // failed to add, so it is the number of documents reached,
                                    // which the demo limit uses.
                                    mailCounter++;
                                }
                                catch (System.Exception ex)
                                {
                                    // Conversion failures land here and are logged without a
                                    // subject, because msg may not have been filled.
                                    if (this.CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Index : " + mailCounter + ", Error : " + ex.Message);
                                        }
                                    }
                                }
                            }
                            // Clearing after each view keeps repeat counters for calendar series
                            // from leaking into the next view.
                            this.CalendarIdTable.Clear();
                        }
                    }
                    mailCounter = 0;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = 0;
                    }));

                    // Children are walked with this node's folder as their parent, which
                    // reproduces the tree's nesting in the store.
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportPst(pst, ChildNode, fold);

                        }
                    }
                }
                else
                {
                    // An unchecked node adds no folder, so its children hang from the same parent
                    // this node was given.
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportPst(pst, ChildNode, parentFolder);

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {

            }

        }

        /// <summary>
        /// Fills the temporary store for a split of the selected folders. It follows the same rules
        /// as ExportPst: checked nodes become folders, unchecked nodes pass their parent down, and
        /// the same special names and fallbacks apply. The differences are that it applies no date
        /// filter and writes no log lines, and that add and conversion failures are swallowed
        /// silently.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void SplitPst(PersonalStorage pst, NSFTreeNode Node, Aspose.Email.Outlook.Pst.FolderInfo parentFolder)
        {
            Aspose.Email.Outlook.Pst.FolderInfo fold = new FolderInfo();

            try
            {
                int mailCounter = 0;
                if (Node.Checked)
                {
                    folderName = Node.Title;
                    if (Node.Tag != null)
                    {
                        folderId = Node.Name;
                    }
                    else
                    {
                        folderId = null;
                    }
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    try
                    {
                        if (this.folderName == "Calendar")
                        {
                            fold = pst.CreatePredefinedFolder(this.folderName, StandardIpmFolder.Calendar);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                fold = parentFolder.AddSubFolder(this.folderName);
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        if (folderName == "Deleted Items")
                        {
                            fold = parentFolder.GetSubFolder(this.folderName);
                        }
                        else
                        {
                            SearchFolder(pst.RootFolder);
                            fold = this.Folder;
                        }
                    }
                    if (folderId != null)
                    {
                        if (!ExcludeAll || folderName != "All")
                        {

                            this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                            NotesView view = NSFDatabase.GetView(folderId);
                            NotesViewEntryCollection Mails = view.AllEntries;
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                if (this.Demo)
                                {
                                    this.ProgressExport.Maximum = 20;
                                }
                                else
                                {
                                    this.ProgressExport.Maximum = Mails.Count;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + this.folderName + " ]";
                            }));
                            for (int i = 1; i <= Mails.Count; i++)
                            {
                                try
                                {
                                    Aspose.Email.Outlook.MapiMessage msg = new Aspose.Email.Outlook.MapiMessage();
                                    NotesDocument Mail = Mails.GetNthEntry(i).Document;

                                    if (Node.Tag.ToString().Contains("names"))
                                    {
                                        msg = ToMapiContact(Mail);
                                    }
                                    else if (Node.Text.Contains("Calendar"))
                                    {
                                        msg = ToMapiCalendar(Mail);
                                    }

                                    else if (Node.Tag.ToString().Contains("notebook"))
                                    {
                                        msg = ToMapiNote(Mail);
                                    }
                                    else if (Node.Name.Contains("To do's"))
                                    {
                                        msg = ToMapiTask(Mail);
                                    }                                   
                                    else
                                    {
                                        msg = ToMapiMessage(Mail);
                                    }
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        this.labelProgress.Text = "[ Exporting : " + this.folderName + " / " + msg.Subject + " ]";
                                    }));
                                    if (Demo && mailCounter >= 20)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Every converted item is added, whatever its delivery
                                            // date, until the demo limit stops the loop.
                                            fold.AddMessage(msg);
                                            this.Invoke(new MethodInvoker(delegate()
                                            {
                                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                                {
                                                    this.ProgressExport.Value++;
                                                }
                                            }));
                                        }
                                        catch (System.Exception ex2)
                                        {
                                        }
                                    }
                                    mailCounter++;
                                }
                                catch (System.Exception ex)
                                {

                                }
                            }
                            this.CalendarIdTable.Clear();
                        }
                    }
                    mailCounter = 0;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.ProgressExport.Value = 0;
                    }));

                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.SplitPst(pst, ChildNode, fold);

                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.SplitPst(pst, ChildNode, parentFolder);

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {

            }

        }

        /// <summary>
        /// Copies a node and its whole subtree into a PST whatever the check marks are. Each node
        /// becomes a folder under parentFolder, except nodes titled "All" when ExcludeAll is set.
        /// "Calendar" again maps to the predefined calendar folder. Nodes with a non-empty Name and
        /// a Tag also have their view's items added, under the same type rules, date filter and
        /// demo limit as ExportPst.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportAllPst(PersonalStorage pst, NSFTreeNode Node, Aspose.Email.Outlook.Pst.FolderInfo parentFolder)
        {
            Aspose.Email.Outlook.Pst.FolderInfo fold = new FolderInfo();


            try
            {
                int mailCounter = 0;
                // Every node sets folderName and folderId, including the database node itself when
                // it is passed in, which then becomes a folder named after the database.
                folderName = Node.Title;
                folderId = Node.Name;
                if (this.CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + "::[ Creating Folder : " + folderName + " ]");
                    }
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                }));
                try
                {
                    if (this.folderName == "Calendar")
                    {
                        fold = pst.CreatePredefinedFolder(this.folderName, Aspose.Email.Outlook.Pst.StandardIpmFolder.Calendar);
                    }                    
                    else
                    {
                        if (!ExcludeAll || folderName != "All")
                        {
                            fold = parentFolder.AddSubFolder(this.folderName);
                        }
                    }
                }
                catch (System.Exception ex1)
                {
                    // No "Deleted Items" special case here: every creation failure falls back to a
                    // search of the store by folderName.
                    SearchFolder(pst.RootFolder);
                    fold = this.Folder;
                }
                // Nodes whose Name is empty or whose Tag is null are treated as plain containers
                // and get a folder but no items.
                if ((folderId != null) && (folderId != "") && (Node.Tag != null))
                {
                    if (!ExcludeAll || folderName != "All")
                    {


                        this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                        NotesView view = NSFDatabase.GetView(folderId);
                        NotesViewEntryCollection Mails = view.AllEntries;
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            if (this.Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = Mails.Count;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + this.folderName + " ]";
                        }));
                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                NotesDocument Mail = Mails.GetNthEntry(i).Document;
                                Aspose.Email.Outlook.MapiMessage msg = new Aspose.Email.Outlook.MapiMessage();

                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    msg = ToMapiContact(Mail);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    msg = ToMapiCalendar(Mail);
                                }

                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    msg = ToMapiNote(Mail);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    msg = ToMapiTask(Mail);
                                }                               
                                else
                                {
                                    msg = ToMapiMessage(Mail);
                                }
                                this.Invoke(new MethodInvoker(delegate()
                                {
                                    this.labelProgress.Text = "[ Exporting : " + this.folderName + " / " + msg.Subject + " ]";
                                }));
                                if (Demo && mailCounter >= 20)
                                {
                                    break;
                                }
                                else
                                {
                                    try
                                    {
                                        if (DateFilter)
                                        {
                                            if (msg.DeliveryTime.Date >= DateFrom.Date && msg.DeliveryTime.Date <= DateTo.Date)
                                            {
                                                fold.AddMessage(msg);
                                            }
                                        }
                                        else
                                        {
                                            fold.AddMessage(msg);
                                        }
                                        this.Invoke(new MethodInvoker(delegate()
                                        {
                                            if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                            {
                                                this.ProgressExport.Value++;
                                            }
                                        }));
                                    }
                                    catch (System.Exception ex2)
                                    {
                                        if (this.CreateLogs)
                                        {
                                            using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                            {
                                                sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + msg.Subject + ", Message Index : " + mailCounter + ", Error : " + ex2.Message);
                                            }
                                        }
                                    }
                                }
                                mailCounter++;
                            }
                            catch (System.Exception ex)
                            {

                            }
                        }
                        this.CalendarIdTable.Clear();
                    }
                }
                mailCounter = 0;
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.ProgressExport.Value = 0;
                }));

                // Children always go under this node's folder. When creation failed and no search
                // hit was found, fold may be an earlier folder or the initial placeholder.
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                    {
                        this.ExportAllPst(pst, ChildNode, fold);

                    }
                }
            }
            catch (System.Exception ex)
            {

            }

        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportSelectedPst(PersonalStorage pst, NSFTreeNode Node, Aspose.Email.Outlook.Pst.FolderInfo parentFolder)
        {
            if (Node.Checked)
            {

                if (!ExcludeAll || folderName != "All")
                {
                Aspose.Email.Outlook.Pst.FolderInfo fold = new FolderInfo();

                try
                {
                    int mailCounter = 0;

                    folderName = Node.Title;
                    folderId = Node.Name;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    try
                    {
                        if (this.folderName == "Calendar")
                        {
                            fold = pst.CreatePredefinedFolder(this.folderName, StandardIpmFolder.Calendar);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                fold = parentFolder.AddSubFolder(this.folderName);
                            }
                        }

                    }
                    catch (System.Exception ex1)
                    {
                        SearchFolder(pst.RootFolder);
                        fold = this.Folder;
                    }
                    if (folderId != null)
                    {
                        if (!ExcludeAll || folderName != "All")
                        {


                            NotesView view = NSFDatabase.GetView(folderId);
                            NotesViewEntryCollection Mails = view.AllEntries;
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                if (this.Demo)
                                {
                                    this.ProgressExport.Maximum = 20;
                                }
                                else
                                {
                                    this.ProgressExport.Maximum = Mails.Count;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + this.folderName + " ]";
                            }));
                            for (int i = 1; i <= Mails.Count; i++)
                            {
                                try
                                {
                                    NotesDocument Mail = Mails.GetNthEntry(i).Document;
                                    Aspose.Email.Outlook.MapiMessage msg = ToMapiMessage(Mail);
                                    this.Invoke(new MethodInvoker(delegate()
                                    {
                                        this.labelProgress.Text = "[ Exporting : " + this.folderName + " / " + msg.Subject + " ]";
                                    }));
                                    if (Demo && mailCounter >= 20)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            if (DateFilter)
                                            {
                                                if (msg.DeliveryTime.Date >= DateFrom && msg.DeliveryTime.Date <= DateTo)
                                                {
                                                    fold.AddMessage(msg);
                                                }
                                            }
                                            else
                                            {
                                                fold.AddMessage(msg);
                                            }
                                            this.Invoke(new MethodInvoker(delegate()
                                            {
                                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                                {
                                                    this.ProgressExport.Value++;
                                                }
                                            }));
                                        }
                                        catch (System.Exception ex2)
                                        {
                                            if (this.CreateLogs)
                                            {
                                                using (StreamWriter sw = new StreamWriter(this.LogFilePath, true))
                                                {
                                                    sw.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + msg.Subject + ", Message Index : " + mailCounter + ", Error : " + ex2.Message);
                                                }
                                            }
                                        }
                                    }
                                    mailCounter++;

                                }
                                catch (System.Exception ex)
                                {

                                }
                            }
                            mailCounter = 0;
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                this.ProgressExport.Value = 0;
                            }));

                            if (Node.Nodes.Count > 0)
                            {
                                foreach (NSFTreeNode ChildNode in Node.Nodes)
                                {
                                    this.ExportSelectedPst(pst, ChildNode, fold);

                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {

                }
                }
            }
        }

        /// <summary>
        /// Writes checked views as directories of .msg files that mirror the tree. A checked node
        /// that is not an excluded "All" gets a directory under path: container nodes make it here,
        /// and nodes with a Tag and Name are written by ExtractFolder, which makes its own
        /// directory. Children of a checked node go under its directory. Children of an unchecked
        /// node stay under the same path, so no directory appears for it.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportMsg(NSFTreeNode Node, string path)
        {
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                folderName = Node.Title;
                string FPath = path + "/" + this.folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != (object)"")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    // Only containers create their directory here; ExtractFolder creates it for
                    // nodes that hold a view.
                    if (!System.IO.Directory.Exists(FPath))
                    {
                        System.IO.Directory.CreateDirectory(FPath);
                    }
                }
                // The "All" test repeats the one above, so in practice this branch is decided by
                // whether folderId was set.
                if ((folderId != null) && (folderId != "") && (!ExcludeAll || folderName != "All"))
                {


                    this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                    // ExtractFolder reads this.folderName for labels and the "All" test, so it
                    // must run before any child call overwrites that field.
                    this.ExtractFolder(NSFDatabase.GetView(this.folderId), Node, "msg", FPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportMsg(ChildNode, FPath);

                        }
                    }
                }
                else
                {
                    // A container's children are written beneath its directory even though it
                    // holds no items itself.
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportMsg(ChildNode, FPath);

                        }
                    }
                }
            }
            else
            {
                // An unchecked node only passes the unchanged path down, so checked descendants
                // attach to the nearest checked ancestor's directory.
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                    {
                        this.ExportMsg(ChildNode, path);

                    }
                }
            }
        }

        /// <summary>
        /// The ExportMsg walk with ExtractFolder asked for "eml", so each item is saved as an .eml
        /// file in the mirrored directory tree.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportEml(NSFTreeNode Node, string path)
        {
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                this.folderName = Node.Title;
                string FPath = path + "/" + this.folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != (object)"")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    if (!System.IO.Directory.Exists(FPath))
                    {
                        System.IO.Directory.CreateDirectory(FPath);
                    }
                }
                if ((folderId != null) && (folderId != "") && (!ExcludeAll || folderName != "All"))
                {


                    this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                    this.ExtractFolder(NSFDatabase.GetView(this.folderId), Node, "eml", FPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportEml(ChildNode, FPath);

                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportEml(ChildNode, FPath);

                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                    {
                        this.ExportEml(ChildNode, path);

                    }
                }
            }
        }

        /// <summary>
        /// The ExportMsg walk with ExtractFolder asked for "rtf". SaveAs writes only the message
        /// body text into each .rtf file.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportRtf(NSFTreeNode Node, string path)
        {
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                this.folderName = Node.Title;
                string FPath = path + "/" + this.folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != (object)"")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    if (!System.IO.Directory.Exists(FPath))
                    {
                        System.IO.Directory.CreateDirectory(FPath);
                    }
                }
                if ((folderId != null) && (folderId != "") && (!ExcludeAll || folderName != "All"))
                {


                    this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                    this.ExtractFolder(NSFDatabase.GetView(this.folderId), Node, "rtf", FPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportRtf(ChildNode, FPath);

                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportRtf(ChildNode, FPath);

                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                    {
                        this.ExportRtf(ChildNode, path);

                    }
                }
            }
        }

        /// <summary>
        /// The ExportMsg walk with ExtractFolder asked for "mhtml", producing one .mhtml file per
        /// item.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ExportMhtml(NSFTreeNode Node, string path)
        {
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                this.folderName = Node.Title;
                string FPath = path + "/" + this.folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != (object)"")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        this.labelProgress.Text = "[ Creating Folder : " + this.folderName + " ]";
                    }));
                    if (!System.IO.Directory.Exists(FPath))
                    {
                        System.IO.Directory.CreateDirectory(FPath);
                    }
                }
                if ((folderId != null) && (folderId != "") && (!ExcludeAll || folderName != "All"))
                {


                    this.NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                    this.ExtractFolder(NSFDatabase.GetView(folderId), Node, "mhtml", FPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportMhtml(ChildNode, FPath);

                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode ChildNode in Node.Nodes)
                        {
                            this.ExportMhtml(ChildNode, FPath);

                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode ChildNode in Node.Nodes)
                    {
                        this.ExportMhtml(ChildNode, path);

                    }
                }
            }
        }

        /// <summary>
        /// Turns escape pairs of the form "=XX=XX" (uppercase hex only) into text by decoding the
        /// two bytes with the named encoding. Afterwards one fixed escape is given the replacement
        /// text shown, and every remaining single "=XX" is deleted. ToMapiMessage calls it on the
        /// body when the MIME text was not decoded by Notes.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private static string ReplaceCharCodes(string str, string encoding)
        {

            Encoding enc = System.Text.Encoding.GetEncoding(encoding);

            // Only two escapes in a row are decoded together, so a character whose encoding needs
            // three bytes leaves its third escape to the deletion pass below.
            Regex rx = new Regex("=[0-9A-F][0-9A-F]=[0-9A-F][0-9A-F]");
            string[] codeList;
            byte[] bytes = new byte[2];

            Match m = rx.Match(str);
            while (m.Success)
            {
                codeList = m.Value.Split(new char[] { '=' });
                bytes[0] = (byte)Convert.ToInt32(codeList[1], 16);
                bytes[1] = (byte)Convert.ToInt32(codeList[2], 16);
                string charCode = enc.GetString(bytes);
                // String.Replace rewrites every occurrence of the matched text at once. The match
                // sequence still walks the original input, so a later match of the same text finds
                // nothing left to replace.
                str = str.Replace(m.Value, charCode);
                m = m.NextMatch();
            }

            str = str.Replace("=C3", " à");
            // The second pass deletes any single escape still present, including lone bytes that
            // could not be paired, so the text loses those characters instead of showing raw
            // escapes.
            rx = new Regex("=[0-9A-F][0-9A-F]");
            m = rx.Match(str);
            while (m.Success)
            {
                str = str.Replace(m.Value, "");
                m = m.NextMatch();
            }
            return str;

        }

        /// <summary>
        /// Parses decoded MIME text for inline images. Each "--=_related" section gives a content
        /// type, a Content-ID and the base64 data that runs up to the section's closing boundary.
        /// Any out-of-range substring ends the scan, and the images collected so far are returned,
        /// so malformed input gives a shorter list instead of an error.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private List<NotesCIDImage> GetCIDImages(string body)
        {
            List<NotesCIDImage> images =
                new List<NotesCIDImage>();
            int start = body.IndexOf("--=_related");
            while (start > -1)
            {
                try
                {
                    //We get the the part to scan
                    body = body.Substring(start);
                    // The boundary is taken to run up to the first "_=", and appending "_=--"
                    // gives the closing marker that ends the image data below.
                    int end = body.IndexOf("_=");
                    string boundary = body.Substring(0, end) + "_=--";
                    body = body.Substring(end);
                    //We extract the image type
                    start = body.IndexOf("Content-Type:",
                        body.IndexOf("Content-Transfer-Encoding:"));
                    end = body.IndexOf("Content-ID:");
                    // The type is the text between the Content-Type header that follows the
                    // transfer encoding and the Content-ID header, with line breaks and the header
                    // name removed, so it ends up as something like "image/gif".
                    string type = body.Substring(start, end - start).Replace("\r\n", "").Replace("Content-Type: ", "");
                    //Next we extract the CID
                    body = body.Substring(end);
                    // The CID is the text between the first '<' and the first '>' in what follows
                    // the Content-ID header.
                    string cid = body.Substring(body.IndexOf('<') + 1, body.IndexOf('>') - body.IndexOf('<') - 1);
                    //Lastly we extract the base64 image code
                    start = body.IndexOf('>') + 5;
                    end = body.IndexOf(boundary);
                    String imgBase64 = body.Substring(start, end - start);
                    body = body.Substring(start);
                    // Cutting after the last '=' drops anything that follows base64 padding. Data
                    // without padding is kept whole.
                    int imgEndIndex = imgBase64.LastIndexOf("=");
                    if (imgEndIndex > -1)
                        imgBase64 = imgBase64.Substring(0, imgEndIndex + 1);
                    //We register the image
                    images.Add(new NotesCIDImage(type, cid, imgBase64, null, null));
                    // The rest of the text starts six characters past the closing marker, and the
                    // search then looks for the next related section.
                    body = body.Substring(body.IndexOf("_=--") + 6);
                    start = body.IndexOf("--=_related");
                }
                catch (System.Exception ex)
                {
                    break;
                }
            }
            return images;
        }

        /// <summary>
        /// Builds a MAPI mail message from a Notes document. The body comes from the document's DXL
        /// when it has attachment references or pictures: those become img tags with generated CIDs
        /// and the paragraphs are joined into HTML. Otherwise it comes from the MIME entities of
        /// the Body item, or from the item's plain text, with quoted-printable escapes cleaned.
        /// Recipients, subject, sender, dates and file attachments are then copied onto an Aspose
        /// MailMessage. That message is converted with FromMailMessage, so each section that fails,
        /// and each one is caught on its own, only leaves its fields empty.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiMessage ToMapiMessage(Domino.NotesDocument Mail)
        {
            // Waits here while Pause is on, so pausing takes effect between documents and the
            // current document finishes first.
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiMessage outMailMessage = new Aspose.Email.Outlook.MapiMessage();

            


            using (Aspose.Email.Mail.MailMessage m = new Aspose.Email.Mail.MailMessage())
            {
                // With ConvertMime off, Notes leaves MIME bodies as MIME, so GetMIMEEntity below
                // returns entities instead of rich text. It is switched back on once the body is
                // built, before the address items are read.
                session.ConvertMime = false;

                Domino.NotesItem body = Mail.GetFirstItem("Body");
                String concatenatedBody = "";
                String plainBody = "";
                // flag is "html" once an HTML part sets the body and "" for plain text. Only plain
                // text later has line breaks turned into <br> and URLs into links.
                String flag = "";
                // decodedMime stays false unless the body comes from MIME that Notes has decoded.
                // While it is false, the escape cleanup and ReplaceCharCodes run on the finished
                // body.
                bool decodedMime = false;

                // Exporting bitmaps as GIF gives the DXL picture elements image data that can be
                // attached as linked resources, and dropping the DOCTYPE lets XmlDocument load the
                // text without resolving a DTD.
                Domino.NotesDXLExporter Exporter = session.CreateDXLExporter();
                Exporter.ConvertNotesbitmapsToGIF = true;
                Exporter.OutputDOCTYPE = false;

                //With this method we get the xml
                //that represents the lotus document
                String xml = Exporter.Export(Mail);
                //We open the the xml to read its nodes
                System.Xml.XmlDocument dom =
                    new System.Xml.XmlDocument();
                dom.InnerXml = xml;

                //We create a collection where we will hold the CIDs
                //and their respective image in base64
                List<NotesCIDImage> cidImages =
                    new List<NotesCIDImage>();
                //we get the pictures in the document
                System.Xml.XmlNodeList pictures =
                    dom.GetElementsByTagName("picture");
                //We get all the attachment references
                System.Xml.XmlNodeList attachmentRefs =
                    dom.GetElementsByTagName("attachmentref");

                //We need a flag that determines if the document
                //contains images in the DXL
                bool containsImages = false;

                // Attachment references that carry image data are rewritten as HTML img tags.
                // Their attributes come from the reference's first child, and the alt text from
                // its display name.
                if (attachmentRefs.Count > 0)
                {
                    int counter = 0;
                    //We scan the images
                    foreach (System.Xml.XmlNode n in attachmentRefs)
                    {
                        try
                        {
                            String attributes = "";
                            String cid = "";
                            //We get access to its parameters nodes
                            // as they contain its height/width
                            System.Xml.XmlNode node = n.FirstChild;

                            //This allows to process the imaages config
                            // so that they do mimic the default ones
                            // when converted to HTML
                            foreach (System.Xml.XmlNode attribute in node.Attributes)
                            {
                                attributes += " " + attribute.Name + "=\"" + attribute.Value + "\"";
                            }
                            attributes += " alt=\"" + n.Attributes.GetNamedItem("displayname").Value + "\" style=\"margin:4px 4px 0px;\"";

                            // The data element is the second child of the reference's first child,
                            // and captions are skipped. Each CID is the document's universal ID
                            // plus a running number, so the first two images get suffixes 0 and 1.
                            if (node.FirstChild.NextSibling != null && node.FirstChild.NextSibling.Name != "caption")
                            {
                                //We process each XmlNode
                                // Generate su unique CID
                                cid = Mail.UniversalID + (counter++);
                                //Remove the new lines from the base64 image code
                                node.FirstChild.NextSibling.InnerText = node.FirstChild.NextSibling.InnerText.Trim(new char[] { '\n' });
                                //Save the image info so that we can edit the
                                //HTML and add the generated CID so that it can
                                //be built as an embbeged image
                                cidImages.Add(new NotesCIDImage(
                                    node.FirstChild.NextSibling.Name,
                                    cid,
                                    node.FirstChild.NextSibling.InnerText,
                                    n, attributes));
                                //Set the flag
                                containsImages = true;
                            }
                        }
                        catch (System.Exception ex) { }
                    }

                    //We check that the document contains any image
                    if (containsImages)
                    {
                        //We process the images
                        foreach (NotesCIDImage img in cidImages)
                        {
                            //We replace the DXL code with HTML code
                            String htmlImage = "<img src=\"cid:" + img.CID + "\"" + img.Attributes + "/>";
                            // Replacing the reference's inner XML with the img tag puts the image
                            // exactly where the reference stood in its paragraph.
                            img.XmlNode.InnerXml = htmlImage;
                        }

                        //Then we process local configuration

                        System.Xml.XmlNodeList runs;
                        //All runs are represented in lotus as font configurations
                        runs = dom.GetElementsByTagName("run");
                        //We process each run and make it look just like they
                        // do when converted to pure HTML
                        foreach (System.Xml.XmlNode n in runs)
                        {
                            String font = "";
                            try
                            {

                                // Turning the self-closing font element into an open tag and
                                // appending a closing tag wraps the run's text inside it.
                                // n.FirstChild then holds the text, and its InnerText gives the
                                // run's visible words.
                                n.InnerXml = n.InnerXml.Replace("/>", ">") + " </font>";

                                foreach (System.Xml.XmlNode attribute in n.FirstChild.Attributes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "name":
                                            font += " face=\"" + attribute.Value + "\"";
                                            break;
                                        case "size":
                                            // Notes point sizes are divided by four with integer
                                            // division, so 10pt gives size 2 and 12pt gives 3.
                                            font += " size=\"" + (Convert.ToInt32(attribute.Value.Replace("pt", "")) / 4) + "\"";
                                            break;
                                        case "color":
                                            font += " color=\"" + (attribute.Value == "system" ? "#000000" : attribute.Value) + "\"";
                                            break;
                                    }
                                }
                                // Only bold, italic and underline are mapped; a run with any other
                                // style keeps the wrapped form built above.
                                if (n.FirstChild.Attributes.GetNamedItem("style") != null)
                                {
                                    switch (n.FirstChild.Attributes.GetNamedItem("style").Value)
                                    {
                                        case "bold":
                                            n.InnerXml = "<font" + font + "><b>" + n.FirstChild.InnerText + "</b></font>";
                                            break;
                                        case "italic":
                                            n.InnerXml = "<font" + font + "><i>" + n.FirstChild.InnerText + "</i></font>";
                                            break;
                                        case "underline":
                                            n.InnerXml = "<font" + font + "><u>" + n.FirstChild.InnerText + "</u></font>";
                                            break;
                                    }
                                }
                                else
                                {
                                    n.InnerXml = "<font" + font + ">" + n.FirstChild.InnerText + "</font>";
                                }

                            }
                            catch (System.Exception ex) { }
                        }


                        //We extract all paragraphs which contain runs (the body of the mail)
                        System.Xml.XmlNodeList paragraphs;
                        // Every paragraph is appended with a <br/>, so an empty paragraph still
                        // gives a blank line.
                        paragraphs = dom.GetElementsByTagName("par");

                        //And concatenate them all
                        foreach (System.Xml.XmlNode n in paragraphs)
                        {
                            concatenatedBody += n.InnerXml + "<br/>";
                        }

                        //We need to process urlLinks so that when converted to HTML
                        // they generate Clickable Urls
                        System.Xml.XmlNodeList urlLinks = dom.GetElementsByTagName("urllink");
                        foreach (System.Xml.XmlNode n in urlLinks)
                        {
                            // Renaming the urllink element to "a" keeps its attributes, so the
                            // link target becomes an ordinary HTML link.
                            concatenatedBody = concatenatedBody.Replace(n.OuterXml, n.OuterXml.Replace("urllink", "a"));
                        }

                        //And clear the XMLNS atribute of the document
                        concatenatedBody = concatenatedBody.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");
                    }
                }
                // Pictures are handled the same way as attachment references, but the picture's
                // parent element is the one replaced. Every image collected so far, including
                // those from attachment references, is rewritten again before the paragraphs are
                // rebuilt.
                if (pictures.Count > 0)
                {
                    try
                    {

                        //The CIDs go on after those of the attachment references
                        int counter = cidImages.Count;

                        //We scan the big pictures
                        foreach (System.Xml.XmlNode n in pictures)
                        {
                            String attributes = "";
                            String cid = Mail.UniversalID + (counter++);

                            //This allows to process the imaages config
                            // so that they do mimic the default ones
                            // when converted to HTML
                            foreach (System.Xml.XmlNode attribute in n.Attributes)
                            {
                                attributes += " " + attribute.Name + "=\"" + attribute.Value + "\"";
                            }
                            attributes += " style=\"margin:4px 4px 0px;\"";

                            // The image type is the name of the picture's first child, such as
                            // gif, and becomes the "image/..." media type of the linked resource
                            // later.
                            cidImages.Add(new NotesCIDImage(
                                n.FirstChild.Name,
                                cid,
                                n.FirstChild.InnerText.Trim(new char[] { '\n' }),
                                n.ParentNode, attributes));
                        }

                        //We process the images
                        foreach (NotesCIDImage img in cidImages)
                        {
                            //We replace the DXL code with HTML code
                            String htmlImage = "<img src=\"cid:" + img.CID + "\"" + img.Attributes + "/>";
                            img.XmlNode.InnerXml = htmlImage;
                        }

                        //Then we process local configuration

                        System.Xml.XmlNodeList runs;
                        //All runs are represented in lotus as font configurations
                        runs = dom.GetElementsByTagName("run");
                        //We process each run and make it look just like they
                        // do when converted to pure HTML
                        foreach (System.Xml.XmlNode n in runs)
                        {
                            String font = "";
                            try
                            {

                                n.InnerXml = n.InnerXml.Replace("/>", ">") + " </font>";

                                foreach (System.Xml.XmlNode attribute in n.FirstChild.Attributes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "name":
                                            font += " face=\"" + attribute.Value + "\"";
                                            break;
                                        case "size":
                                            font += " size=\"" + (Convert.ToInt32(attribute.Value.Replace("pt", "")) / 4) + "\"";
                                            break;
                                        case "color":
                                            font += " color=\"" + (attribute.Value == "system" ? "#000000" : attribute.Value) + "\"";
                                            break;
                                    }
                                }
                                if (n.FirstChild.Attributes.GetNamedItem("style") != null)
                                {
                                    switch (n.FirstChild.Attributes.GetNamedItem("style").Value)
                                    {
                                        case "bold":
                                            n.InnerXml = "<font" + font + "><b>" + n.FirstChild.InnerText + "</b></font>";
                                            break;
                                        case "italic":
                                            n.InnerXml = "<font" + font + "><i>" + n.FirstChild.InnerText + "</i></font>";
                                            break;
                                        case "underline":
                                            n.InnerXml = "<font" + font + "><u>" + n.FirstChild.InnerText + "</u></font>";
                                            break;
                                    }
                                }
                                else
                                {
                                    n.InnerXml = "<font" + font + ">" + n.FirstChild.InnerText + "</font>";
                                }

                            }
                            catch (System.Exception ex) { }
                        }
                        //We extract all paragraphs which contain runs (the body of the mail)
                        System.Xml.XmlNodeList paragraphs;
                        paragraphs = dom.GetElementsByTagName("par");

                        //And concatenate them all, in place of the body built before
                        concatenatedBody = "";
                        foreach (System.Xml.XmlNode n in paragraphs)
                        {
                            concatenatedBody += n.InnerXml + "<br/>";
                        }

                        //We need to process urlLinks so that when converted to HTML
                        // they generate Clickable Urls
                        System.Xml.XmlNodeList urlLinks = dom.GetElementsByTagName("urllink");
                        foreach (System.Xml.XmlNode n in urlLinks)
                        {
                            concatenatedBody = concatenatedBody.Replace(n.OuterXml, n.OuterXml.Replace("urllink", "a"));
                        }

                        //And clear the XMLNS atribute of the document
                        concatenatedBody = concatenatedBody.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");
                    }
                    catch (System.Exception ex) { }
                }
                else
                {
                    // No DXL pictures, so the body comes from MIME or, failing that, from the Body
                    // item's text. For a rich-text body GetMIMEEntity returns nothing, and an
                    // earlier attachment-reference body is then cleaned below.
                    if (body != null)
                    {
                        Domino.NotesMIMEEntity entity = body.GetMIMEEntity();
                        if (entity != null)
                        {
                            //Decoded MIME text holds no escapes, unless a part is read raw below
                            decodedMime = true;
                            // Multipart bodies are walked depth first: first child, then next
                            // sibling, then the parent's next sibling. The climb goes up one level
                            // only, so the walk ends when that parent has no further sibling.
                            if (entity.ContentType.ToString().Equals("multipart"))
                            {
                                Domino.NotesMIMEEntity eChild = entity.GetFirstChildEntity();

                                while (eChild != null)
                                {
                                    // Base64 parts are decoded here as UTF-8 text. HTML parts add
                                    // to the body, and plain parts add to plainBody with line
                                    // breaks turned into <br>.
                                    if (eChild.Encoding.ToString().Equals("ENC_BASE64"))
                                    {
                                        if (eChild.ContentSubType.ToString().Equals("html"))
                                        {
                                            string txt = eChild.ContentAsText;

                                            txt = Base64Decode(txt);
                                            txt = txt.Replace("=3D", "=");
                                            txt = txt.Replace("=" + Environment.NewLine, "");

                                            concatenatedBody += txt;

                                            flag = "html";
                                        }
                                        else if (eChild.ContentSubType.ToString().Equals("plain"))
                                        {
                                            string txt = eChild.ContentAsText;
                                            plainBody += Base64Decode(txt).Replace("\r\n", "<br>");

                                            // flag ends up set by the last base64 part seen, so a
                                            // plain part after an HTML part marks the body as
                                            // plain.
                                            flag = "";
                                        }
                                    }
                                    else if (eChild.ContentSubType.ToString().Equals("html"))
                                    {
                                        // An HTML part read without decoding keeps its
                                        // quoted-printable escapes, so decodedMime is cleared and
                                        // the cleanup and ReplaceCharCodes run later.
                                        decodedMime = decodedMime && eChild.Encoding.ToString() != "ENC_QUOTED_PRINTABLE";
                                        string txt = eChild.ContentAsText;

                                        txt = txt.Replace("=3D", "=");
                                        txt = txt.Replace("=" + Environment.NewLine, "");

                                        concatenatedBody += txt;

                                        flag = "html";
                                    }
                                    else if (eChild.ContentSubType.ToString().Equals("plain"))
                                    {
                                        // Other plain parts are decoded by Notes before their text
                                        // is taken, so they carry no escapes.
                                        eChild.DecodeContent();
                                        plainBody += eChild.ContentAsText;
                                    }
                                    Domino.NotesMIMEEntity nextChild = eChild.GetFirstChildEntity();
                                    if (nextChild == null)
                                    {
                                        nextChild = eChild.GetNextSibling();
                                        if (nextChild == null)
                                        {
                                            nextChild = eChild.GetParentEntity();
                                            if (nextChild != null)
                                            {
                                                nextChild = nextChild.GetNextSibling();
                                            }
                                        }
                                    }
                                    eChild = nextChild;
                                }
                                //With no html part the plain text is the body
                                if (concatenatedBody == "")
                                {
                                    concatenatedBody = plainBody;
                                }
                            }
                            else
                            {
                                // A single-part body is handled in one step: base64 by hand as in
                                // the multipart walk, anything else through DecodeContent.
                                if (entity.Encoding.ToString().Equals("ENC_BASE64"))
                                {
                                    try
                                    {
                                        if (entity.ContentSubType.Equals("html"))
                                        {
                                            string txt = entity.ContentAsText;

                                            txt = Base64Decode(txt);
                                            txt = txt.Replace("=3D", "=");
                                            // The soft line break removed here is "=" plus a bare
                                            // newline, while the multipart branch removes "=" plus
                                            // Environment.NewLine.
                                            txt = txt.Replace("=\n", "");

                                            concatenatedBody += txt;

                                            flag = "html";
                                        }
                                        else if (entity.ContentSubType.Equals("plain"))
                                        {
                                            string txt = entity.ContentAsText;

                                            plainBody += Base64Decode(txt);

                                            flag = "";
                                        }

                                    }
                                    catch (System.Exception ex) { }
                                }
                                else
                                {
                                    try
                                    {
                                        //The content is decoded, so no escapes are left in it
                                        entity.DecodeContent();
                                        if (entity.ContentSubType.Equals("html"))
                                        {
                                            // A decoded single HTML part replaces the body instead
                                            // of adding to it.
                                            concatenatedBody = entity.ContentAsText;

                                            flag = "html";
                                        }
                                        else if (entity.ContentSubType.Equals("plain"))
                                        {
                                            plainBody += entity.ContentAsText;

                                            flag = "";
                                        }
                                    }
                                    catch (System.Exception ex) { }
                                }
                                try
                                {
                                    // When no HTML text was found, the plain text becomes the
                                    // body.
                                    if (concatenatedBody == null || concatenatedBody == "")
                                    {
                                        concatenatedBody = plainBody;
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    concatenatedBody = DisplayString(Mail.GetItemValue("Body"));

                                }
                            }
                        }
                        try
                        {
                            // A non-empty body is cleaned. An empty one falls back to the Body
                            // item's text below.
                            if (concatenatedBody != null && concatenatedBody != "")
                            {
                                //Escapes left by a quoted-printable part are removed
                                if (!decodedMime)
                                {
                                    concatenatedBody = concatenatedBody.Replace("=A0", "");
                                    concatenatedBody = concatenatedBody.Replace("=09", "");
                                    concatenatedBody = concatenatedBody.Replace("=3D", "");
                                    concatenatedBody = concatenatedBody.Replace("=0D", "");
                                    concatenatedBody = concatenatedBody.Replace("=0A", "");
                                    concatenatedBody = concatenatedBody.Replace("=2E", ".");
                                    concatenatedBody = concatenatedBody.Replace("=C2", "");
                                    concatenatedBody = concatenatedBody.Replace("=E2", "");
                                    concatenatedBody = concatenatedBody.Replace("=80", "");
                                    concatenatedBody = concatenatedBody.Replace("=99", "");
                                    concatenatedBody = concatenatedBody.Replace("=20", "");
                                    concatenatedBody = concatenatedBody.Replace("=5F", "");
                                    concatenatedBody = concatenatedBody.Replace("=3F", "");
                                    concatenatedBody = concatenatedBody.Replace("=E8", "");
                                    concatenatedBody = concatenatedBody.Replace("=3F", "");
                                    concatenatedBody = concatenatedBody.Replace("=E8", "");
                                    concatenatedBody = concatenatedBody.Replace("=E9", "");
                                    concatenatedBody = concatenatedBody.Replace("=EA", "");
                                    concatenatedBody = concatenatedBody.Replace("=EB", "");
                                    concatenatedBody = concatenatedBody.Replace("=EC", "");
                                    concatenatedBody = concatenatedBody.Replace("=F0", "");
                                    concatenatedBody = concatenatedBody.Replace("=9C", "");
                                    concatenatedBody = concatenatedBody.Replace("=9D", "");
                                    // Soft line breaks written with CRLF become a space. Since
                                    // Environment.NewLine is CRLF on Windows, the line after this
                                    // rarely finds anything left.
                                    concatenatedBody = concatenatedBody.Replace("=\r\n", " ");
                                    concatenatedBody = concatenatedBody.Replace("=" + Environment.NewLine, "");
                                }

                                // Plain bodies get <br> for line breaks and anchors for URLs so
                                // they read correctly once assigned as HTML.
                                if (flag == "")
                                {
                                    concatenatedBody = ConvertUrlsToLinks(concatenatedBody.Replace("\r\n", "<br>"));
                                }
                            }
                            else
                            {
                                // Nothing came from DXL or MIME, so the Body item's plain text is
                                // used, with the same escape cleanup plus one more code, then <br>
                                // and links.
                                if (body != null)
                                {
                                    plainBody = body.Text;

                                    if (plainBody != null && plainBody != "")
                                    {
                                        plainBody = plainBody.Replace("=A0", "");
                                        plainBody = plainBody.Replace("=09", "");
                                        plainBody = plainBody.Replace("=3D", "");
                                        plainBody = plainBody.Replace("=0D", "");
                                        plainBody = plainBody.Replace("=0A", "");
                                        plainBody = plainBody.Replace("=2E", ".");
                                        plainBody = plainBody.Replace("=C2", "");
                                        plainBody = plainBody.Replace("=E2", "");
                                        plainBody = plainBody.Replace("=80", "");
                                        plainBody = plainBody.Replace("=99", "");
                                        plainBody = plainBody.Replace("=20", "");
                                        plainBody = plainBody.Replace("=5F", "");
                                        plainBody = plainBody.Replace("=3F", "");
                                        plainBody = plainBody.Replace("=E8", "");
                                        plainBody = plainBody.Replace("=3F", "");
                                        plainBody = plainBody.Replace("=E8", "");
                                        plainBody = plainBody.Replace("=E9", "");
                                        plainBody = plainBody.Replace("=EA", "");
                                        plainBody = plainBody.Replace("=EB", "");
                                        plainBody = plainBody.Replace("=EC", "");
                                        plainBody = plainBody.Replace("=F0", "");
                                        plainBody = plainBody.Replace("=F1", "");
                                        plainBody = plainBody.Replace("=9C", "");
                                        plainBody = plainBody.Replace("=9D", "");
                                        plainBody = plainBody.Replace("=\r\n", " ");
                                        plainBody = plainBody.Replace("=" + Environment.NewLine, "");

                                        concatenatedBody = ConvertUrlsToLinks(plainBody.Replace("\r\n", "<br>"));
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex) { }
                    }
                }
                // Each collected image is attached as a linked resource whose ContentId equals the
                // CID in its img tag, so mail clients show it inline. An image whose data is not
                // valid base64 is skipped.
                if (concatenatedBody.Contains("<img src=\"cid:"))
                {
                    foreach (NotesCIDImage img in cidImages)
                    {
                        try
                        {
                            byte[] imageBytes = Convert.FromBase64String(img.Image);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
                            Aspose.Email.Mail.LinkedResource res =
                                new Aspose.Email.Mail.LinkedResource(ms, "image/" + img.Type);
                            //Set Content-ID
                            res.ContentId = img.CID;
                            m.LinkedResources.Add(res);
                        }
                        catch (System.Exception ex) { }
                    }
                }

                // Img tags without quotes come from Notes MIME HTML. The related image parts are
                // found by decoding the Body item of the DXL and scanning it with GetCIDImages.
                if (concatenatedBody.Contains("<img src=cid:"))
                {
                    string decodedBody = "";
                    //we get the notes body node
                    System.Xml.XmlNodeList nodes = dom.GetElementsByTagName("item");
                    foreach (System.Xml.XmlNode n in nodes)
                    {
                        if (n.Attributes.GetNamedItem("name").InnerText == "Body")
                        {
                            //we decode and concatenate the base64 code
                            decodedBody += Base64Decode(n.FirstChild.InnerXml + "\n");
                        }
                    }
                    //we scan the base64 code looking for the
                    //images and their CIDS
                    cidImages = GetCIDImages(decodedBody);
                    //then we add them as attachments
                    foreach (NotesCIDImage img in cidImages)
                    {
                        try
                        {
                            byte[] imageBytes = Convert.FromBase64String(img.Image);
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(imageBytes);
                            Aspose.Email.Mail.LinkedResource res =
                                new Aspose.Email.Mail.LinkedResource(ms, "image/" + img.Type);
                            //Set Content-ID
                            res.ContentId = img.CID;
                            m.LinkedResources.Add(res);
                        }
                        catch (System.Exception ex) { }
                    }
                }
                // ReplaceCharCodes runs only when the body may still hold escapes; decoded MIME
                // text is used as it stands.
                m.HtmlBody = decodedMime ? concatenatedBody : ReplaceCharCodes(concatenatedBody, "UTF-8");
                // Restored before the recipient items are read, so later documents and calls start
                // from the session's usual setting.
                session.ConvertMime = true;


                try
                {
                    // Internet-style BCC addresses are read first. Each canonical Notes name is
                    // rewritten: "CN=Sales Desk/O=Example" becomes "Sales Desk/Example", and with
                    // no '@' present, "Sales Desk@Example".
                    String joinedBlindCopyTo = "";
                    String CN = "";
                    Object[] blindCopyTo = null;
                    if (Mail.GetItemValue("BlindCopyTo") != null)
                    {
                        blindCopyTo = (Object[])Mail.GetItemValue("iNetBlindCopyTo");
                        foreach (String cc in blindCopyTo)
                        {
                            if (cc.StartsWith("CN="))
                            {
                                CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                if (CN.IndexOf('@') < 0)
                                {
                                    CN = CN.Replace("/", "@");
                                }
                                joinedBlindCopyTo += "," + CN;
                            }
                            else
                            {
                                joinedBlindCopyTo += "," + cc;
                            }
                        }
                        // Every entry was added with a leading comma, so trimming removes that
                        // comma at the start along with stray dots or commas at the end.
                        joinedBlindCopyTo = joinedBlindCopyTo.TrimEnd(new char[] { '.', ',' });
                        joinedBlindCopyTo = joinedBlindCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    // The Notes-format BlindCopyTo item is used instead when the internet list
                    // gave nothing, or when it has more entries than the joined text has parts
                    // plus one.
                    if (joinedBlindCopyTo == "" || (blindCopyTo.Length) > (joinedBlindCopyTo.Split(',').Length + 1))
                    {
                        joinedBlindCopyTo = "";
                        blindCopyTo = (Object[])Mail.GetItemValue("BlindCopyTo");
                        foreach (String cc in blindCopyTo)
                        {
                            if (cc.StartsWith("CN="))
                            {
                                CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                if (CN.IndexOf('@') < 0)
                                {
                                    CN = CN.Replace("/", "@");
                                }
                                joinedBlindCopyTo += "," + CN;
                            }
                            else
                            {
                                joinedBlindCopyTo += "," + cc;
                            }
                        }
                        joinedBlindCopyTo = joinedBlindCopyTo.TrimEnd(new char[] { '.', ',' });
                        joinedBlindCopyTo = joinedBlindCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    // The last fallback is the item's text, with the same canonical-name rewrite
                    // applied to its start only.
                    if (joinedBlindCopyTo == "")
                    {
                        joinedBlindCopyTo = Mail.GetFirstItem("BlindCopyTo").Text;

                        if (joinedBlindCopyTo.StartsWith("CN="))
                        {
                            joinedBlindCopyTo = joinedBlindCopyTo.Replace("CN=", "").Replace("/O=", "/");
                            if (joinedBlindCopyTo.IndexOf('@') < 0)
                            {
                                joinedBlindCopyTo = joinedBlindCopyTo.Replace("/", "@");
                            }
                        }

                    }
                    // The cast parses the comma-separated text into addresses. If it throws, the
                    // catch leaves Bcc empty and the other fields are still filled.
                    m.Bcc = (Aspose.Email.Mail.MailAddressCollection)joinedBlindCopyTo;

                }
                catch (System.Exception ex)
                {

                }
                try
                {
                    // CC is built exactly like BCC: internet addresses first, then the CopyTo
                    // item, then the item text, with the same canonical-name rewrite.
                    String joinedCopyTo = "";
                    String CN = "";
                    Object[] copyTo = null;
                    if (Mail.GetItemValue("CopyTo") != null)
                    {
                        copyTo = (Object[])Mail.GetItemValue("iNetCopyTo");
                        foreach (String cc in copyTo)
                        {
                            if (cc.StartsWith("CN="))
                            {
                                CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                if (CN.IndexOf('@') < 0)
                                {
                                    CN = CN.Replace("/", "@");
                                }
                                joinedCopyTo += "," + CN;
                            }
                            else
                            {
                                joinedCopyTo += "," + cc;
                            }
                        }
                        joinedCopyTo = joinedCopyTo.TrimEnd(new char[] { '.', ',' });
                        joinedCopyTo = joinedCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    if (joinedCopyTo == "" || (copyTo.Length) > (joinedCopyTo.Split(',').Length + 1))
                    {
                        joinedCopyTo = "";
                        copyTo = (Object[])Mail.GetItemValue("CopyTo");
                        foreach (String cc in copyTo)
                        {
                            if (cc.StartsWith("CN="))
                            {
                                CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                if (CN.IndexOf('@') < 0)
                                {
                                    CN = CN.Replace("/", "@");
                                }
                                joinedCopyTo += "," + CN;
                            }
                            else
                            {
                                joinedCopyTo += "," + cc;
                            }
                        }
                        joinedCopyTo = joinedCopyTo.TrimEnd(new char[] { '.', ',' });
                        joinedCopyTo = joinedCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    if (joinedCopyTo == "")
                    {
                        joinedCopyTo = Mail.GetFirstItem("CopyTo").Text;

                        if (joinedCopyTo.StartsWith("CN="))
                        {
                            joinedCopyTo = joinedCopyTo.Replace("CN=", "").Replace("/O=", "/");
                            if (joinedCopyTo.IndexOf('@') < 0)
                            {
                                joinedCopyTo = joinedCopyTo.Replace("/", "@");
                            }
                        }

                    }
                    m.CC = (Aspose.Email.Mail.MailAddressCollection)joinedCopyTo;

                }
                catch (System.Exception ex)
                {

                }
                try
                {
                    if (Mail.GetFirstItem("subject") != null)
                    {
                        // The subject is the first value of the item. When it is absent the
                        // subject is set to an empty string, not left unset.
                        m.Subject = this.DisplayString(Mail.GetItemValue("subject"));
                    }
                    else
                    {
                        m.Subject = "";
                    }
                }
                catch (System.Exception ex) { }
                try
                {
                    String joinedFrom = "";

                    if (Mail.GetItemValue("From") != null)
                    {
                        joinedFrom = this.DisplayString(Mail.GetItemValue("From"));
                        // A sender stored as a canonical Notes name is replaced by the internet
                        // address in iNetFrom.
                        if (joinedFrom.StartsWith("CN="))
                        {
                            joinedFrom = this.DisplayString(Mail.GetItemValue("iNetFrom"));
                        }
                    }

                    if (joinedFrom == "")
                    {
                        joinedFrom = Mail.GetFirstItem("From").Text;

                        if (joinedFrom.StartsWith("CN="))
                        {
                            // In this fallback "/O=" becomes '@' directly, so "CN=Desk/O=Example"
                            // gives "Desk@Example".
                            joinedFrom = joinedFrom.Replace("CN=", "").Replace("/O=", "@");
                        }
                    }

                    m.From = (Aspose.Email.Mail.MailAddress)joinedFrom;

                }
                catch (System.Exception ex) { }

                try
                {

                    // The To list follows the BCC and CC rules, and the message date is set in the
                    // same try block.
                    String joinedSendTo = "";
                    String CN = "";
                    Object[] sendTo = null;
                    if (Mail.GetItemValue("Sendto") != null)
                    {    
                        sendTo = (Object[])Mail.GetItemValue("iNetSendto");
                        foreach (String cc in sendTo)
                        {
                            if (cc.StartsWith("CN="))
                            {
                                CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                if (CN.IndexOf('@') < 0)
                                {
                                    CN = CN.Replace("/", "@");
                                }
                                joinedSendTo += "," + CN;
                            }
                            else
                            {
                                joinedSendTo += "," + cc;
                            }
                        }
                        joinedSendTo = joinedSendTo.TrimEnd(new char[] { '.', ',' });
                        joinedSendTo = joinedSendTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                        string[] to = joinedSendTo.Split(',');
                        if ((joinedSendTo == "") || ((sendTo.Length) > (to.Length + 1)))
                        {
                            joinedSendTo = "";
                            sendTo = (Object[])Mail.GetItemValue("Sendto");
                            foreach (String cc in sendTo)
                            {
                                if (cc.StartsWith("CN="))
                                {
                                    CN = cc.Replace("CN=", "").Replace("/O=", "/");
                                    if (CN.IndexOf('@') < 0)
                                    {
                                        CN = CN.Replace("/", "@");
                                    }
                                    joinedSendTo += "," + CN;
                                }
                                else
                                {
                                    joinedSendTo += "," + cc;
                                }
                            }
                            joinedSendTo = joinedSendTo.TrimEnd(new char[] { '.', ',' });
                            joinedSendTo = joinedSendTo.TrimStart(new char[] { '.', ',', ';' });
                        }

                        if (joinedSendTo == "")
                        {

                            joinedSendTo = Mail.GetFirstItem("Sendto").Text;

                            if (joinedSendTo.StartsWith("CN="))
                            {
                                joinedSendTo = joinedSendTo.Replace("CN=", "").Replace("/O=", "/");
                                if (joinedSendTo.IndexOf('@') < 0)
                                {
                                    joinedSendTo = joinedSendTo.Replace("/", "@");
                                }
                            }


                        }
                    
                    m.To = (Aspose.Email.Mail.MailAddressCollection)joinedSendTo;
                    try
                    {
                        // DisplayString returns the text "null" for a missing item, so
                        // Convert.ToDateTime throws and the delivered date is used instead.
                        m.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (System.Exception ex)
                    {
                        m.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }
                }
                catch (System.Exception ex) { }
                try
                {
                    // PostedDate is tried once more on its own. Failing here keeps whichever date
                    // the block above set.
                    m.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                }
                catch (System.Exception ex) { }
                try
                {
                    // Each name in a $FILE item is an attachment. It is extracted to the temp
                    // folder under its file name and attached by path, so two attachments with the
                    // same name share one temp path.
                    if (Mail.HasEmbedded == true)
                    {

                        object[] notesItems = (object[])Mail.Items;
                        String outPath = "";
                        for (int i = 0; i < notesItems.Length; i++)
                        {
                            Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                            if (notesItem.Name.Equals("$FILE"))
                            {
                                object[] file_names = (object[])notesItem.Values;
                                for (int j = 0; j < file_names.Length; j++)
                                {
                                    outPath = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                                    Mail.GetAttachment(file_names[j].ToString()).ExtractFile(outPath);
                                    m.AddAttachment(new Attachment(outPath));
                                }
                            }
                        }
                    }

                    // Conversion happens only after every field is set, and a failure here leaves
                    // the empty message created at the start as the result.
                    outMailMessage = Aspose.Email.Outlook.MapiMessage.FromMailMessage(m);

                    if (m.Attachments.Count > 0)
                    {
                        outMailMessage.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                        outMailMessage.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_HASATTACH);
                    }
                    else
                    {
                        outMailMessage.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                    }

                    try
                    {

                        // DeliveryTime is what the date filters and the file-name patterns read.
                        // It falls back to the delivered date when there is no posted date.
                        outMailMessage.DeliveryTime = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (System.Exception ex)
                    {
                        outMailMessage.DeliveryTime = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }
                    try
                    {

                        outMailMessage.ClientSubmitTime = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (System.Exception ex)
                    {

                    }

                }
                catch (System.Exception ex) { }
            }

            return outMailMessage;
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiMessage ToMapiContact(Domino.NotesDocument Mail)
        {
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiContact msg = new Aspose.Email.Outlook.MapiContact();
            try
            {
                msg.Body = this.DisplayString(Mail.GetItemValue("Body"));
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.Nickname = (Mail.GetFirstItem("ShortName").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ProfessionalInfo.CompanyName = (Mail.GetFirstItem("CompanyName").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ProfessionalInfo.Title = (Mail.GetFirstItem("JobTitle").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ProfessionalInfo.DepartmentName = (Mail.GetFirstItem("Department").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PersonalInfo.Location = (Mail.GetFirstItem("Location").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PersonalInfo.Notes = (Mail.GetFirstItem("Comment").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ProfessionalInfo.Assistant = (Mail.GetFirstItem("Assistant").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ProfessionalInfo.ManagerName = Mail.GetFirstItem("Manager").Text;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PersonalInfo.SpouseName = (Mail.GetFirstItem("Spouse").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.BusinessTelephoneNumber = (Mail.GetFirstItem("OfficePhoneNumber").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.PrimaryTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.BusinessFax.FaxNumber = (Mail.GetFirstItem("OfficeFAXPhoneNumber").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.MobileTelephoneNumber = (Mail.GetFirstItem("CellPhoneNumber").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.HomeTelephoneNumber = (Mail.GetFirstItem("PhoneNumber").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.HomeFax.FaxNumber = (Mail.GetFirstItem("HomeFAXPhoneNumber").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PersonalInfo.PersonalHomePage = (Mail.GetFirstItem("WebSite").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.PostalCode = (Mail.GetFirstItem("OfficeZIP").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Country = (Mail.GetFirstItem("OfficeCountry").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.PostalCode = (Mail.GetFirstItem("Zip").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Country = (Mail.GetFirstItem("country").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Events.Birthday = Convert.ToDateTime(Mail.GetFirstItem("Birthday").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.DisplayName = (Mail.GetFirstItem("FullName").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.OtherTelephoneNumber = (Mail.GetFirstItem("MiscPhone1").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.PagerTelephoneNumber = (Mail.GetFirstItem("PersPager").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Events.WeddingAnniversary = Convert.ToDateTime(Mail.GetFirstItem("Anniversary").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.Nickname = (Mail.GetFirstItem("AltFullNameSort").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.Generation = (Mail.GetFirstItem("Suffix").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Street = (Mail.GetFirstItem("OfficeStreetAddress").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.City = (Mail.GetFirstItem("OfficeCity").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.StateOrProvince = (Mail.GetFirstItem("OfficeState").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Street = (Mail.GetFirstItem("StreetAddress").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.City = (Mail.GetFirstItem("City").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.StateOrProvince = (Mail.GetFirstItem("State").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.GivenName = (Mail.GetFirstItem("FirstName").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.Initials = (Mail.GetFirstItem("MiddleInitial").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.NameInfo.Surname = (Mail.GetFirstItem("LastName").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.DefaultEmailAddress.EmailAddress = (Mail.GetFirstItem("MailAddress").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.Email1.EmailAddress = (Mail.GetFirstItem("MailAddress").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.Email2.EmailAddress = (Mail.GetFirstItem("MailAddress").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.Email3.EmailAddress = Mail.GetFirstItem("miscPhone2").Text;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.AssistantTelephoneNumber = (Mail.GetFirstItem("PhoneNumber_8").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.Telephones.Home2TelephoneNumber = (Mail.GetFirstItem("PhoneNumber_10").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Address = msg.PhysicalAddresses.WorkAddress.Street;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Address += ", " + msg.PhysicalAddresses.WorkAddress.City;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Address += ", " + msg.PhysicalAddresses.WorkAddress.StateOrProvince;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Address += "-" + msg.PhysicalAddresses.WorkAddress.PostalCode;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.WorkAddress.Address += ", " + msg.PhysicalAddresses.WorkAddress.Country;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Address = msg.PhysicalAddresses.HomeAddress.Street;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Address += ", " + msg.PhysicalAddresses.HomeAddress.City;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Address += ", " + msg.PhysicalAddresses.HomeAddress.StateOrProvince;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Address += "-" + msg.PhysicalAddresses.HomeAddress.PostalCode;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.PhysicalAddresses.HomeAddress.Address += ", " + msg.PhysicalAddresses.HomeAddress.Country;
            }
            catch (System.Exception ex) { }
            try
            {
                msg.ElectronicAddresses.UseAutocomplete = true;
            }
            catch (System.Exception ex) { }

            if (Mail.HasEmbedded == true)
            {

                object[] notesItems = (object[])Mail.Items;



                for (int i = 0; i < notesItems.Length; i++)
                {
                    Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        object[] file_names = (object[])notesItem.Values;
                        for (int j = 0; j < file_names.Length; j++)
                        {
                            string tempFile = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                            Mail.GetAttachment(file_names[j].ToString()).ExtractFile(tempFile);
                            msg.Attachments.Add(Mail.GetAttachment(file_names[j].ToString()).Name, File.ReadAllBytes(tempFile));
                            File.Delete(tempFile);
                        }
                    }
                }
            }
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            msg.Save(stream, Aspose.Email.Outlook.ContactSaveFormat.Unicode);
            return Aspose.Email.Outlook.MapiMessage.FromStream(stream);

        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiMessage ToMapiCalendar(Domino.NotesDocument Mail)
        {
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiRecipientCollection recp = new Aspose.Email.Outlook.MapiRecipientCollection();

            try
            {
                Object[] required_attendees = (Object[])Mail.GetItemValue("RequiredAttendees");

                foreach (Object attendee in required_attendees)
                {

                    try
                    {
                        recp.Add(attendee.ToString(), "", Aspose.Email.Outlook.MapiRecipientType.MAPI_TO);
                    }
                    catch (System.Exception ex) { }

                }
            }
            catch (System.Exception ex) { }

            string Org = DisplayString(Mail.GetItemValue("Principal"));

            if (Org.Contains("CN="))
            {
                Org = Org.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
            }
            using (Aspose.Email.Outlook.MapiCalendar calendar = new Aspose.Email.Outlook.MapiCalendar("", "", "", new DateTime(), new DateTime(), Org, recp))
            {
                try
                {
                    calendar.Body = Mail.GetFirstItem("Body").Text;
                }
                catch (System.Exception ex) { }
                try
                {
                    calendar.Location = DisplayString(Mail.GetItemValue("Location"));
                }
                catch (System.Exception ex) { }
                try
                {
                    calendar.Subject = Mail.GetFirstItem("Subject").Text;
                }
                catch (System.Exception ex) { }
                try
                {
                    calendar.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text);
                }
                catch (System.Exception ex) { }
                try
                {
                    calendar.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text);
                    calendar.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_SUBMIT);
                }
                catch (System.Exception ex) { }

                if (calendar.StartDate == new System.DateTime())
                {
                    String id = "";
                    Object[] array = (Object[])Mail.GetItemValue("RepeatInstanceDates");
                    string repeats = this.DisplayString(Mail.GetItemValue("Repeats"));
                    
                    if (repeats == "1")
                    {
                        foreach (Object dateInstance in array)
                        {
                            id += dateInstance.ToString();
                        }
                        if (CalendarIdTable.Contains(calendar.Subject + id))
                        {
                            calendar.StartDate = Convert.ToDateTime(this.DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[calendar.Subject + id]));
                            calendar.EndDate = Convert.ToDateTime(this.DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[calendar.Subject + id]));
                            CalendarIdTable[calendar.Subject + id] = (int)CalendarIdTable[calendar.Subject + id] + 1;
                        }
                        else
                        {
                            CalendarIdTable.Add(calendar.Subject + id, 1);
                            calendar.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                            calendar.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                        }
                    }
                    else
                    {
                        calendar.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                        calendar.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                    }
                }

                if (Mail.HasEmbedded == true)
                {

                    object[] notesItems = (object[])Mail.Items;

                    for (int i = 0; i < notesItems.Length; i++)
                    {
                        Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                        if (notesItem.Name.Equals("$FILE"))
                        {
                            object[] file_names = (object[])notesItem.Values;
                            for (int j = 0; j < file_names.Length; j++)
                            {
                                string tempFile = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                                Mail.GetAttachment(file_names[j].ToString()).ExtractFile(tempFile);
                                calendar.Attachments.Add(Mail.GetAttachment(file_names[j].ToString()).Name, File.ReadAllBytes(tempFile));
                                File.Delete(tempFile);
                            }
                        }
                    }
                }
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                calendar.Save(stream, Aspose.Email.Mail.AppointmentSaveFormat.Msg);
                Aspose.Email.Outlook.MapiMessage msg = Aspose.Email.Outlook.MapiMessage.FromStream(stream);
                msg.SenderEmailAddress = Org;
                return msg;
            }
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiCalendar ToCalendar(Domino.NotesDocument Mail)
        {
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiRecipientCollection recp = new Aspose.Email.Outlook.MapiRecipientCollection();

            try
            {
                Object[] required_attendees = (Object[])Mail.GetItemValue("RequiredAttendees");

                foreach (Object attendee in required_attendees)
                {

                    try
                    {
                        recp.Add(attendee.ToString(), "", Aspose.Email.Outlook.MapiRecipientType.MAPI_TO);
                    }
                    catch (System.Exception ex) { }

                }
            }
            catch (System.Exception ex) { }

            string Org = DisplayString(Mail.GetItemValue("Principal"));

            if (Org.Contains("CN="))
            {
                Org = Org.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
            }
            Aspose.Email.Outlook.MapiCalendar calendar = new Aspose.Email.Outlook.MapiCalendar("", "", "", new DateTime(), new DateTime(), Org, recp);


            try
            {
                calendar.Body = Mail.GetFirstItem("Body").Text;
            }
            catch (System.Exception ex) { }
            try
            {
                calendar.Location = DisplayString(Mail.GetItemValue("Location"));
            }
            catch (System.Exception ex) { }
            try
            {
                calendar.Subject = Mail.GetFirstItem("Subject").Text;
            }
            catch (System.Exception ex) { }
            try
            {
                calendar.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text);
            }
            catch (System.Exception ex) { }
            try
            {
                calendar.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text);
                calendar.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_SUBMIT);
            }
            catch (System.Exception ex) { }

            if (calendar.StartDate == new System.DateTime())
            {
                String id = "";
                Object[] array = (Object[])Mail.GetItemValue("RepeatInstanceDates");
                string repeats = this.DisplayString(Mail.GetItemValue("Repeats"));

                if (repeats == "1")
                {
                    foreach (Object dateInstance in array)
                    {
                        id += dateInstance.ToString();
                    }
                    if (CalendarIdTable.Contains(calendar.Subject + id))
                    {
                        calendar.StartDate = Convert.ToDateTime(this.DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[calendar.Subject + id]));
                        calendar.EndDate = Convert.ToDateTime(this.DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[calendar.Subject + id]));
                        CalendarIdTable[calendar.Subject + id] = (int)CalendarIdTable[calendar.Subject + id] + 1;
                    }
                    else
                    {
                        CalendarIdTable.Add(calendar.Subject + id, 1);
                        calendar.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                        calendar.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                    }
                }
                else
                {
                    calendar.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                    calendar.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                }
            }

            if (Mail.HasEmbedded == true)
            {

                object[] notesItems = (object[])Mail.Items;

                for (int i = 0; i < notesItems.Length; i++)
                {
                    Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        object[] file_names = (object[])notesItem.Values;
                        for (int j = 0; j < file_names.Length; j++)
                        {
                            string tempFile = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                            Mail.GetAttachment(file_names[j].ToString()).ExtractFile(tempFile);
                            calendar.Attachments.Add(Mail.GetAttachment(file_names[j].ToString()).Name, File.ReadAllBytes(tempFile));
                            File.Delete(tempFile);
                        }
                    }
                }
            }
            return calendar;
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiMessage ToMapiNote(Domino.NotesDocument Mail)
        {
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiNote note = new Aspose.Email.Outlook.MapiNote();

            object items = Mail.Items;
            System.Array objectArray = (System.Array)items;

            foreach (Domino.NotesItem item in objectArray)
            {
                if (item.Name == "Subject")
                {
                    note.Subject = item.Text;
                }
                if (item.Name == "EntryDateTime")
                {
                    note.CreationDate = Convert.ToDateTime(item.Text);
                }
                if (item.Name == "Body" || item.Name == "Comment")
                {
                    note.Body = item.Text;
                }
                if (item.Name == "Category")
                {
                    note.Categories = new[] { item.Text };
                }
            }

            if (Mail.HasEmbedded == true)
            {

                object[] notesItems = (object[])Mail.Items;

                for (int i = 0; i < notesItems.Length; i++)
                {
                    Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        object[] file_names = (object[])notesItem.Values;
                        for (int j = 0; j < file_names.Length; j++)
                        {
                            string tempFile = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                            Mail.GetAttachment(file_names[j].ToString()).ExtractFile(tempFile);
                            note.Attachments.Add(Mail.GetAttachment(file_names[j].ToString()).Name, File.ReadAllBytes(tempFile));
                            File.Delete(tempFile);
                        }
                    }
                }
            }

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            note.Save(stream, Aspose.Email.Outlook.NoteSaveFormat.Unicode);
            Aspose.Email.Outlook.MapiMessage msg = Aspose.Email.Outlook.MapiMessage.FromStream(stream);
            return msg;
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private Aspose.Email.Outlook.MapiMessage ToMapiTask(Domino.NotesDocument Mail)
        {
            pauseGate.WaitOne();
            Aspose.Email.Outlook.MapiTask task = new Aspose.Email.Outlook.MapiTask();

            object items = Mail.Items;
            System.Array objectArray = (System.Array)items;

            foreach (Domino.NotesItem item in objectArray)
            {
                if (item.Name == "Subject")
                {
                    task.Subject = item.Text;
                }
                if (item.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                {
                    task.StartDate = Convert.ToDateTime(item.Text);
                }
                if (item.Name == "DueDateTime")
                {
                    task.DueDate = Convert.ToDateTime(item.Text);
                }
                if (item.Name == "status")
                {
                    string Status = item.Text;
                    task.Status = Status == "2" ? Aspose.Email.Outlook.MapiTaskStatus.Completed : Status == "0" ? Aspose.Email.Outlook.MapiTaskStatus.NotStarted : Aspose.Email.Outlook.MapiTaskStatus.TaskInProgress;
                }
                if (item.Name == "Body")
                {
                    task.Body = item.Text;
                }
                if (item.Name == "Category")
                {
                    task.Categories = new[] { item.Text };
                }
                if (item.Name == "CompletedDateTime")
                {
                    task.DateCompleted = Convert.ToDateTime(item.Text);
                }
            }
            if (Mail.HasEmbedded == true)
            {

                object[] notesItems = (object[])Mail.Items;

                for (int i = 0; i < notesItems.Length; i++)
                {
                    Domino.NotesItem notesItem = (Domino.NotesItem)notesItems[i];

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        object[] file_names = (object[])notesItem.Values;
                        for (int j = 0; j < file_names.Length; j++)
                        {
                            string tempFile = Path.GetTempPath() + Path.GetFileName(Mail.GetAttachment(file_names[j].ToString()).Name);
                            Mail.GetAttachment(file_names[j].ToString()).ExtractFile(tempFile);
                            task.Attachments.Add(Mail.GetAttachment(file_names[j].ToString()).Name, File.ReadAllBytes(tempFile));
                            File.Delete(tempFile);
                        }
                    }
                }
            }

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            task.Save(stream, Aspose.Email.Outlook.TaskSaveFormat.Unicode);
            Aspose.Email.Outlook.MapiMessage msg = Aspose.Email.Outlook.MapiMessage.FromStream(stream);
            return msg;
        }

        /// <summary>
        /// SplitInto raises this once per finished chunk. The label shows the chunk's file name and
        /// the bar moves by 100 / SplitCount with integer division, so a SplitCount of 4 gives 25
        /// per chunk and 3 gives 33. Nothing moves when SplitCount is 0 or the bar is already full.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public void PstSplit_OnStorageProcessed(object sender, StorageProcessedEventArgs e)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                this.labelProgress.Text = "[ The chunk is processed:" + System.IO.Path.GetFileName(e.FileName) + " ]";

                if (this.ProgressExport.Value < this.ProgressExport.Maximum && this.SplitCount > 0)
                {
                    this.ProgressExport.Value += 100 / (this.SplitCount);
                }
            }));
        }

        /// <summary>
        /// Attached during every split so the library reports moved items, but it does nothing with
        /// them.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public void PstSplit_OnItemMoved(object sender, ItemMovedEventArgs e)
        {

        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        /// <summary>
        /// Ensures that a file name doesn't exist on disk by
        /// appending a number.
        /// </summary>
        /// <param name="file">Full path to the file</param>
        /// <param name="ext">The extension if it differs from the
        /// extension of the file name.</param>
        internal static string AppendFileNumberIfExists(string @file, string ext)
        {
            // The base name is taken without its extension, and ext is appended instead, so
            // "Report.msg" with ".msg" stays "Report.msg".
            string path = Path.GetDirectoryName(file);
            string fileOnly = Path.GetFileNameWithoutExtension(file);
            // Base names longer than 100 characters are cut to their first 100, which keeps long
            // subjects from exceeding path limits.
            fileOnly=(fileOnly.Length>100)?fileOnly.Substring(0, 100):fileOnly;
            file = path + "/" + fileOnly + ext;
            if (File.Exists(file))
            {
                // generate file name with number appended
                string extension = String.Empty;
                if (ext == string.Empty)
                    extension = Path.GetExtension(file);
                else
                    extension = ext;
                int index = 0;
                // A base name that already ends in "(n)" continues from n with no extra space.
                // "Report (3)" becomes "Report " and then "Report (4).msg". A plain "Report" gets
                // a space and starts at 1, giving "Report (1).msg".
                System.Text.RegularExpressions.Regex ex = new System.Text.RegularExpressions.Regex(@"\(([0-9]+)\)$");
                System.Text.RegularExpressions.Match match = ex.Match(fileOnly);
                string space = " ";
                if (match.Success)
                {
                    space = string.Empty;
                    string matchString = match.Groups[1].Captures[0].Value;
                    index = int.Parse(matchString);
                    // Replace removes every "(n)" with that number in the name, not only the
                    // trailing one.
                    fileOnly = fileOnly.Replace("(" + matchString + ")", "");
                }
                // The loop tries higher numbers until a name is free, so the returned path does
                // not exist at the time of the check.
                do
                {
                    ++index;
                    file = Path.Combine(path, string.Format("{0}{3}({1}){2}",
                        fileOnly, index, extension, space));
                }
                while (File.Exists(file));
            }
            return file;
               
        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void ProgressExport_Click(object sender, EventArgs e)
        {

        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void labelProgress_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Depth-first search for a folder whose DisplayName equals folderName. A matching folder
        /// is stored in Folder and not searched further. A later match overwrites an earlier one,
        /// so the last match in traversal order wins. Nothing is reset when no folder matches.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void SearchFolder(Aspose.Email.Outlook.Pst.FolderInfo folderInfo)
        {
            if (folderInfo.HasSubFolders)
            {
                foreach (Aspose.Email.Outlook.Pst.FolderInfo info in folderInfo.GetSubFolders())
                {
                    if (info.DisplayName == folderName)
                    {
                        this.Folder = info;
                    }
                    else
                    {
                        this.SearchFolder(info);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsNodesSelected to true when the node or any descendant is checked. It stops
        /// descending once a checked node is found and never sets the flag back to false, which is
        /// why callers clear it first.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private void IsNodeSelected(TreeNode Node)
        {
            if (Node.Checked)
            {
                this.IsNodesSelected = true;
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (TreeNode node in Node.Nodes)
                    {
                        this.IsNodeSelected(node);
                    }
                }
            }
        }

        /// <summary>
        /// Notes item values arrive as object arrays, and this returns the first value as text. A
        /// missing value gives the literal text "null", which makes Convert.ToDateTime throw in the
        /// callers and so triggers their date fallbacks. An empty array throws.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public string DisplayString(object o)
        {
            if (o == null) return "null";
            return ((object[])o)[0].ToString();
        }

        /// <summary>
        /// The same as DisplayString but for any index. ToMapiCalendar passes the repeat count so
        /// the nth document of a series reads the nth start and end value.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public string DisplayStringByIndex(object o, int i)
        {
            if (o == null) return "null";
            return ((object[])o)[i].ToString();
        }

        /// <summary>
        /// Decodes base64 into UTF-8 text. Input that is not valid base64 throws FormatException,
        /// which the calling code catches.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        public string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);

        }

        [global::System.Reflection.Obfuscation(Feature = "renaming")]
        private string ConvertUrlsToLinks(string msg)
        {
            string regex = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[&#95;.a-z0-9-]+\.[a-z0-9\/&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            return r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }

        /// <summary>
        /// The hover handlers swap the button's blue and white so the flat buttons show when the
        /// pointer is over them.
        /// </summary>
        [global::System.Reflection.Obfuscation(Feature = "renaming")]

        private void btnPause_MouseEnter(object sender, EventArgs e)
        {
            btnPause.BackColor = System.Drawing.Color.FromArgb(67, 130, 197);
            btnPause.ForeColor = System.Drawing.Color.White;
        }
        [global::System.Reflection.Obfuscation(Feature = "renaming")]

        private void btnPause_MouseLeave(object sender, EventArgs e)
        {
            btnPause.BackColor = System.Drawing.Color.White;
            btnPause.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
        }
        [global::System.Reflection.Obfuscation(Feature = "renaming")]

        private void btnAbort_MouseEnter(object sender, EventArgs e)
        {
            btnAbort.BackColor = System.Drawing.Color.FromArgb(67, 130, 197);
            btnAbort.ForeColor = System.Drawing.Color.White;
        }
        [global::System.Reflection.Obfuscation(Feature = "renaming")]

        private void btnAbort_MouseLeave(object sender, EventArgs e)
        {
            btnAbort.BackColor = System.Drawing.Color.White;
            btnAbort.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
        }

        /// <summary>Open unless paused; the export waits at it before each item, never inside a call to the window, so Abort still stops it.</summary>
        private readonly ManualResetEvent pauseGate = new ManualResetEvent(true);

        /// <summary>
        /// The button text doubles as the state. "Pause" closes the gate so the worker blocks at
        /// its next To... call, and "Resume" opens it again. The document being converted when the
        /// button is clicked always finishes first.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Text == "Pause")
            {
                btnPause.Text = "Resume";
                pauseGate.Reset();
            }
            else
            {
                btnPause.Text = "Pause";
                pauseGate.Set();
            }
        }

        /// <summary>
        /// Disposes the designer components. The worker thread and the Notes session are not
        /// touched here, so an export still running is not stopped by disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed-size dialog with the progress bar, status label, Abort and Pause
        /// buttons, and wires Load to ExportProgress_Load, which starts the worker thread.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportProgress));
            this.ProgressExport = new System.Windows.Forms.ProgressBar();
            this.btnAbort = new System.Windows.Forms.Button();
            this.labelProgress = new System.Windows.Forms.Label();
            this.btnPause = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProgressExport
            // 
            this.ProgressExport.Location = new System.Drawing.Point(12, 56);
            this.ProgressExport.Name = "ProgressExport";
            this.ProgressExport.Size = new System.Drawing.Size(491, 23);
            this.ProgressExport.TabIndex = 0;
            this.ProgressExport.Click += new System.EventHandler(this.ProgressExport_Click);
            // 
            // btnAbort
            // 
            this.btnAbort.BackColor = System.Drawing.Color.White;
            this.btnAbort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAbort.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
            this.btnAbort.Location = new System.Drawing.Point(121, 94);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(105, 31);
            this.btnAbort.TabIndex = 17;
            this.btnAbort.Text = "Abort";
            this.btnAbort.UseVisualStyleBackColor = false;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            this.btnAbort.MouseEnter += new System.EventHandler(this.btnAbort_MouseEnter);
            this.btnAbort.MouseLeave += new System.EventHandler(this.btnAbort_MouseLeave);
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgress.Location = new System.Drawing.Point(14, 13);
            this.labelProgress.MaximumSize = new System.Drawing.Size(485, 38);
            this.labelProgress.MinimumSize = new System.Drawing.Size(485, 38);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(485, 38);
            this.labelProgress.TabIndex = 18;
            this.labelProgress.Text = "Exporting...";
            this.labelProgress.Click += new System.EventHandler(this.labelProgress_Click);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.White;
            this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPause.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
            this.btnPause.Location = new System.Drawing.Point(289, 94);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(105, 31);
            this.btnPause.TabIndex = 19;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            this.btnPause.MouseEnter += new System.EventHandler(this.btnPause_MouseEnter);
            this.btnPause.MouseLeave += new System.EventHandler(this.btnPause_MouseLeave);
            // 
            // ExportProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(515, 137);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.ProgressExport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(531, 176);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(531, 176);
            this.Name = "ExportProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Progress";
            this.Load += new System.EventHandler(this.ExportProgress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
