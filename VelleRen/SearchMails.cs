using System;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml;
using Domino;
using Aspose.Email;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using TreeksLicensingLibrary2.EasyIntegration;

namespace VelleRen
{
    public partial class SearchMails : Form
    {
        /// <summary>
        /// Its MyLicense decides in saveAsMSGToolStripMenuItem_Click whether a selected result is
        /// written to disk or the ActivateNow dialog opens instead; a null license counts the same
        /// as a demo one.
        /// </summary>
        TLLInterface tlli = new TLLInterface(VelleRen.Properties.Resources.NSFtoPSTConverter, "LICENSE_KEY_PLACEHOLDER");
        /// <summary>
        /// Set by the constructor for each path just before GenerateTree reads it, and set again by
        /// SearchMessages for every ticked folder node, so after a search it holds the database of
        /// the last folder searched.
        /// </summary>
        private NotesDatabase NSFDatabase;
        /// <summary>
        /// GenerateTree clears and refills these three lists for each database. Views whose name
        /// has no "(" go to UserFolders, a fixed set of bracketed names to DefaultFolders, and
        /// every other bracketed name to SystemFolders.
        /// </summary>
        List<NotesView> UserFolders = new List<NotesView>();
        List<NotesView> SystemFolders = new List<NotesView>();
        List<NotesView> DefaultFolders = new List<NotesView>();
        /// <summary>
        /// One session for the whole form, initialised in the constructor and used to open
        /// databases, export DXL and read MIME. ToMapiMessage switches its ConvertMime off while it
        /// reads a body and back on afterwards.
        /// </summary>
        private NotesSession session;
        private FolderInfo RootFolder;
        private string NSFFilePath;
        /// <summary>
        /// Holds the raw view name of the node SearchMessages is working on, or null for a node
        /// that has no Tag.
        /// </summary>
        private string folderId;
        /// <summary>
        /// SearchFolder stores the matching folder here and SearchMail reads it. When no folder
        /// matches, it keeps whatever it held before.
        /// </summary>
        private FolderInfo Folder;
        /// <summary>
        /// Compared by SearchFolder with each folder's DisplayName; SearchMessages sets it from a
        /// node's text with the count suffix trimmed, and SearchMail from its argument.
        /// </summary>
        private string folderName;
        private PersonalStorage PST;
        /// <summary>
        /// Becomes true on the first AfterCheck event, whether that event ticks or unticks a node,
        /// and nothing in the form sets it back to false. buttonSearch_Click refuses to search
        /// until it is true.
        /// </summary>
        bool Selected = false;
        /// <summary>
        /// Holds only the most recently created search thread. Stop, New Search and a repeated
        /// Search click abort this one.
        /// </summary>
        private Thread searchThread;
        /// <summary>
        /// Filled by treeViewSearch_AfterCheck with node captions stripped of their count suffix,
        /// each caption at most once.
        /// </summary>
        private List<string> CheckedNodeList = new List<string>();
        /// <summary>
        /// Kept in step with mailList.Items: BuildList appends a message at the moment its row is
        /// built, so row i shows searchResultList[i]. Search clears it at the start of each run.
        /// </summary>
        private List<MapiMessage> searchResultList = new List<MapiMessage>();
        /// <summary>
        /// TrimEnd with these characters removes a trailing " (n)" count, so "Inbox (12)" becomes
        /// "Inbox". It also removes digits, spaces and brackets that end the name itself, so "Q3
        /// (4)" becomes "Q".
        /// </summary>
        private char[] entryCountChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' '};
        /// <summary>
        /// Paths handed to the constructor, opened one after another. The order decides the order
        /// of the roots in the tree.
        /// </summary>
        private List<string> NSFFilePaths;
        public SearchMails(List<string> nsfpaths)
        {
            // Must run first, because GenerateTree adds nodes to treeViewSearch and clears
            // mailList, and both are created here.
            InitializeComponent();
            // The session must be initialised before GetDatabase or any other call on it.
            // Everything later in the form reuses this one object.
            session = new NotesSession();
            session.Initialize();

            NSFFilePaths = nsfpaths;

            // Each path is handled on its own, so a database that fails to open stops neither the
            // others nor the form.
            foreach(var i in NSFFilePaths)
            {
                try
                {
                    // NSFFilePath must be set before GenerateTree, which uses it for the root's
                    // caption, for every folder's Tag and for the tooltip categories.
                    NSFFilePath = i;
                    NSFDatabase = session.GetDatabase("", i);
                    GenerateTree();
                }
                catch(NullReferenceException nre)
                {
                    // GenerateTree runs again with whatever NSFDatabase now holds. If that is
                    // null, its own "Unable To Open NSF Database!" box appears before this
                    // message.
                    GenerateTree();
                    MessageBox.Show(nre.Message);
                }
                catch (Exception loadnsf)
                {
                    // A file that does not open adds no root to the tree.
                    MessageBox.Show(loadnsf.Message);
                }
            }
        }

        /// <summary>
        /// The folder tree of the databases, built as this dialog builds its own, for the other windows.
        /// </summary>
        internal static TreeNode[] BuildFolderTree(List<string> nsfpaths)
        {
            // Building the form opens every database and shows any error boxes the constructor
            // raises, but the form itself is never shown. The using block disposes it once the
            // nodes have been taken out.
            using (SearchMails search = new SearchMails(nsfpaths))
            {
                // ToArray copies the node references before Clear empties the collection. Clear
                // then detaches the nodes, which is needed because WinForms throws when a node
                // that still belongs to one TreeView is added to another.
                TreeNode[] nodes = search.treeViewSearch.Nodes.Cast<TreeNode>().ToArray();
                search.treeViewSearch.Nodes.Clear();
                return nodes;
            }
        }

        private void SearchMails_Load(object sender, EventArgs e)
        {

        }

        //Double clicking a mail in listview shows the mail in proper format
        private void mailList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Nothing happens unless a row is selected; MultiSelect is off, so SelectedItems holds
            // at most one row.
            if (mailList.SelectedItems.Count > 0)
            {
                // The row's position in mailList is also its message's position in
                // searchResultList, because BuildList appends to that list as each row is made.
                var mailIndex = mailList.Items.IndexOf(mailList.SelectedItems[0]);
                // Guards against a row with no message behind it, for example when the two lists
                // have drifted apart, so the indexer below cannot run past the end.
                if(mailIndex < searchResultList.Count)
                {
                    // The Mail dialog shows one MapiMessage. It is disposed as soon as the modal
                    // dialog closes.
                    Mail m = new Mail(searchResultList[mailIndex]);
                    m.ShowDialog();
                    m.Dispose();
                }
            }
            else
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Adds one root for the current NSFDatabase and NSFFilePath. Under it go the default
        /// folders, then a "Folders" node with the user views nested by their backslash paths, then
        /// a "To do's" node.
        /// </summary>
        private void GenerateTree()
        {
            // Only the per-database lists and the result rows are cleared here. The tree is not,
            // so each call adds another root beside the roots of earlier databases.
            DefaultFolders.Clear();
            SystemFolders.Clear();
            UserFolders.Clear();
            mailList.Items.Clear();

            if (NSFDatabase != null)
            {
                // The root has no Tag and no Name, so SearchMessages searches no view for it and
                // only goes down into its children. Title is set because Find matches on Title.
                NSFTreeNode node = new NSFTreeNode(Path.GetFileName(NSFFilePath));
                node.ImageIndex = 3;
                node.SelectedImageIndex = 3;
                node.Title = Path.GetFileName(NSFFilePath);
                treeViewSearch.Nodes.Add(node);

                // Views comes back from the COM interface as an object array; each element is cast
                // to NotesView below.
                var views = NSFDatabase.Views as object[];
                foreach (var v in views)
                {
                    NotesView view = v as NotesView;
                    NSFTreeNode tNode = new NSFTreeNode();
                    tNode.ImageIndex = 2;
                    tNode.SelectedImageIndex = 1;
                    try
                    {
                        // Views with these exact names are left out of every list, so they appear
                        // nowhere in the tree and can't be searched.
                        if (
                        view.Name != "Birthdays & Anniversaries" &&
                        view.Name != "Contacts E-Mail" &&
                        view.Name != "Adva_nced" &&
                        view.Name != "Adva_nced\\International MIME Settings" &&
                        view.Name != "Adva_nced\\Accounts" &&
                        view.Name != "Adva_nced\\Locations" &&
                        view.Name != "Adva_nced\\Certificates" &&
                        view.Name != "Adva_nced\\Connections" &&
                        view.Name != "By Category" &&
                        view.Name != "Groups")
                        {
                            // A name with no "(" counts as a user folder, including nested ones
                            // such as "Projects\Archive".
                            if (view.Name.IndexOf("(") == -1)
                            {
                                UserFolders.Add(view);
                            }
                            else
                            {
                                // Only these bracketed names become default folders shown directly
                                // under the root. Any other bracketed name goes to SystemFolders,
                                // and only the "To do's" entries among those reach the tree.
                                if (
                               view.Name == "($Drafts)" ||
                               view.Name == "($Contacts)" ||
                               view.Name == "($Calendar)" ||
                               view.Name == "($JunkMail)" ||
                               view.Name == "($Inbox)" ||
                               view.Name == "($Trash)" ||
                               view.Name == "($Follow-Up)" ||
                               view.Name == "($All)" ||
                               view.Name == "($Journal)" ||
                               view.Name == "($Sent)" ||
                               view.Name == "($Alarms)" ||
                               view.Name == "($Meetings By Category)")
                                {
                                    DefaultFolders.Add(view);
                                }
                                else
                                {
                                    SystemFolders.Add(view);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A view whose Name can't be read is skipped, and the rest of the views
                        // are still sorted into the lists.
                        continue;
                    }

                }

                // Default folders are added directly under the root, in the order the database
                // returned them.
                foreach (var df in DefaultFolders)
                {
                    NSFTreeNode tn = new NSFTreeNode();
                    tn.ImageIndex = 2;
                    tn.SelectedImageIndex = 1;
                    // Brackets and "$" are stripped for display, so "($Inbox)" with 42 entries
                    // gets the Title "Inbox" and the Text "Inbox (42)".
                    tn.Title = df.Name.Replace("(", "").Replace(")", "").Replace("$", "");
                    tn.Text = tn.Title + " (" + df.EntryCount + ")";
                    // Name keeps the raw view name because SearchMessages passes it to GetView.
                    // Tag holds the database path, which SearchMessages uses to reopen the file
                    // and also treats as the mark of a searchable node.
                    tn.Name = df.Name;
                    tn.Tag = NSFFilePath;
                    // The tooltip category is chosen in this order: a database file name
                    // containing "names" gives Contacts, then a Calendar name, then a To do's or
                    // Alarms name, then a file named exactly "notebook", else Message.
                    // SearchMessages picks its converter by its own tests, not by this tooltip.
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names"))
                    {
                        tn.ToolTipText = "Contacts";
                    }
                    else
                    {
                        if (df.Name.Contains("Calendar"))
                        {
                            tn.ToolTipText = "Calendar";
                        }
                        else
                        {
                            if (df.Name.Contains("To do's") || df.Name.Contains("Alarms"))
                            {
                                tn.ToolTipText = "Task";
                            }
                            else
                            {
                                if (Path.GetFileNameWithoutExtension(NSFFilePath) == "notebook")
                                {
                                    tn.ToolTipText = "Note";
                                }
                                else
                                {
                                    tn.ToolTipText = "Message";
                                }
                            }
                        }
                    }
                    node.Nodes.Add(tn);
                }
                // "Folders" gets no Tag or Name, so it is never searched itself. It only groups
                // the user views nested below it.
                NSFTreeNode foldersNode = new NSFTreeNode("Folders");
                foldersNode.ImageIndex = 2;
                foldersNode.SelectedImageIndex = 1;
                foldersNode.Title = "Folders";
                string tempCount = "";
                // The nesting below looks for parents only among nodes already added, so "A\B\C"
                // lands under "A\B" only if "A\B" was added first. The order comes from
                // NotesViewComparer.
                UserFolders.Sort(new NotesViewComparer());
                foreach (var uf in UserFolders)
                {
                    NSFTreeNode tn = new NSFTreeNode();
                    // The count suffix is kept apart so that a nested view can show its last path
                    // segment with the same " (n)".
                    tempCount = " (" + uf.EntryCount + ")";
                    tn.ImageIndex = 2;
                    tn.SelectedImageIndex = 1;
                    tn.Title = uf.Name.Replace("(", "").Replace(")", "").Replace("$", "");
                    tn.Text = tn.Title + " (" + uf.EntryCount + ")";
                    tn.Name = uf.Name;
                    tn.Tag = NSFFilePath;
                    // The same category rules as the default folders, except that a calendar is
                    // found through IsCalendar and "notebook" is tested before "To do's".
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names"))
                    {
                        tn.ToolTipText = "Contacts";
                    }
                    else
                    {
                        if (uf.IsCalendar == true)
                        {
                            tn.ToolTipText = "Calendar";
                        }
                        else
                        {
                            if (Path.GetFileNameWithoutExtension(NSFFilePath) == "notebook")
                            {
                                tn.ToolTipText = "Note";
                            }
                            else
                            {
                                if(uf.Name.Contains("To do's"))
                                {
                                    tn.ToolTipText = "Task";
                                }
                                else
                                {
                                    tn.ToolTipText = "Message";
                                }
                            }
                        }
                    }

                    // A nested view name such as "A\B\C" splits into its path segments; a name
                    // without a backslash gives one segment and goes straight under "Folders".
                    var tNames = tn.Name.Split(new char[] { '\\' });
                    if (tNames.Length > 1)
                    {
                        // The first segment needs a node under "Folders". If no view of that name
                        // was added earlier, a placeholder with a Title but no Tag or Name is
                        // made, and it is never searched itself.
                        var topFolder = Find(foldersNode.Nodes, tNames[0]);

                        if (topFolder == null)
                        {
                            topFolder = new NSFTreeNode();
                            topFolder.Text = tNames[0];
                            topFolder.ImageIndex = 2;
                            topFolder.SelectedImageIndex = 1;
                            topFolder.Title = tNames[0];
                            foldersNode.Nodes.Add(topFolder);
                        }
                    }

                    if (tNames.Length > 1)
                    {
                        // Walks down one segment at a time. When a segment has no matching child,
                        // the walk stays at the current parent, so for "A\B\C" with no "B" node
                        // the view is placed under "A".
                        NSFTreeNode child = null;
                        NSFTreeNode parent = foldersNode;
                        for (int i = 0; i < tNames.Length - 1; i++)
                        {
                            child = Find(parent.Nodes, tNames[i]);
                            if (child != null)
                                parent = child;

                        }
                        // Only the caption and Title shorten to the last segment, e.g. "C (5)".
                        // Name still holds the full "A\B\C" that GetView needs.
                        tn.Text = tNames[tNames.Length - 1] + tempCount;
                        tn.Title = tNames[tNames.Length - 1];
                        parent.Nodes.Add(tn);
                    }
                    else
                    {
                        foldersNode.Nodes.Add(tn);
                    }
                }

                NSFTreeNode toDosNode = new NSFTreeNode("To do's");
                toDosNode.ImageIndex = 2;
                toDosNode.SelectedImageIndex = 1;
                toDosNode.Title = "To do's";
                foreach (var sf in SystemFolders)
                {
                    // Only system views whose names contain "To do's" are shown. The title is the
                    // part after the first backslash once brackets and "$" are removed, so each
                    // such name must contain a backslash or this line throws.
                    if (sf.Name.Contains("To do's"))
                    {
                        NSFTreeNode tn = new NSFTreeNode();
                        tn.ImageIndex = 2;
                        tn.SelectedImageIndex = 1;
                        tn.Title = sf.Name.Replace("(", "").Replace(")", "").Replace("$", "").Split(new char[] { '\\' })[1];
                        tn.Text = tn.Title + " (" + sf.EntryCount + ")";
                        tn.Name = sf.Name;
                        tn.ToolTipText = "Task";
                        // The Tag makes these task views searchable. SearchMessages routes them to
                        // ToMapiTask because their Name contains "To do's".
                        tn.Tag = NSFFilePath;
                        toDosNode.Nodes.Add(tn);
                    }
                }

                // "Folders" and "To do's" are always added after the default folders, even when
                // they have no children.
                node.Nodes.Add(foldersNode);
                node.Nodes.Add(toDosNode);

            }
            else
            {
                MessageBox.Show("Unable To Open NSF Database!", "Failed To Open NSF Database", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Only the first root is expanded, and this runs again after each database, so later
            // roots stay collapsed.
            if (treeViewSearch.Nodes.Count > 0)
            {
                treeViewSearch.Nodes[0].Expand();
            }
        }
        /// <summary>
        /// Returns the first node whose Title is Name, so "Work" does not match "Homework". Every
        /// node in Nodes must be an NSFTreeNode, because the foreach casts each one and throws
        /// otherwise.
        /// </summary>
        private NSFTreeNode Find(TreeNodeCollection Nodes, string Name)
        {
            NSFTreeNode matchNode = null;
            foreach (NSFTreeNode n in Nodes)
            {
                if (n.Title == Name)
                {
                    matchNode = n;
                    break;
                }
            }
            return matchNode;
        }
        //Search Button Click
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // The button is disabled while this handler runs and re-enabled on every path through
            // it.
            buttonSearch.Enabled = false;
            // A search still running is stopped, as Stop does, before a new Thread is created.
            // searchThread keeps only the latest one, and Stop and New Search abort only that one.
            if (searchThread != null && searchThread.IsAlive)
                searchThread.Abort();
            // The thread is created before the checks below, so when a check fails the field holds
            // a thread that is never started.
            searchThread = new Thread(Search);
            if (Selected)
            {      
                // Stop is enabled before the criteria are checked, so it stays enabled even when
                // the criteria message is shown.
                buttonStop.Enabled = true;
                // This passes when any of the three text boxes holds text or any of the four date
                // and attachment buttons is checked; it does not look at which of TO, FROM or
                // SUBJECT is chosen. A search text that is left empty then matches every item,
                // since Contains with an empty string is true.
                if (TO.Text == "" && From.Text == "" && Subject.Text == "" && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    MessageBox.Show("Please Select A Search Criteria!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonSearch.Enabled = true;
                }
                else
                {
                    // Search runs on the new thread and touches the form only through Invoke. The
                    // button is enabled again at once, so another click can start a new search.
                    searchThread.Start();
                    buttonSearch.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show("Please Select A Location In The TreeView Shown In Left Pane To Search!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                buttonSearch.Enabled = true;
            }
        }
        /// <summary>
        /// Runs on searchThread. Each Invoke waits until the UI thread has run the delegate, so the
        /// steps below happen in the order written.
        /// </summary>
        public void Search()
        {
            try
            {
                // The rows are cleared and the busy picture shown on the UI thread before any
                // match can be added.
                this.Invoke((MethodInvoker)(() =>
                {
                    mailList.Items.Clear();
                    SearchImage.Visible = true;
                }));
                // The result list is emptied only after the rows are gone, so both start the run
                // empty and BuildList keeps them in step.
                searchResultList.Clear();
                // Every root is handed to SearchMessages, which decides from each node's check
                // state and Tag whether to search it or only its children.
                foreach (var a in treeViewSearch.Nodes)
                {
                    var Node = a as TreeNode;

                    SearchMessages(Node);
                }
                // The total comes from searchResultList, which holds one entry per row added
                // during this run.
                this.Invoke((MethodInvoker)(() =>
                {
                    SearchImage.Visible = false;
                    if (searchResultList.Count > 0)
                    {
                        MessageBox.Show(searchResultList.Count + " Messages Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("No Results Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }));
                // Stop is disabled only after the result box is closed, because the Invoke above
                // waits for the modal box.
                this.Invoke((MethodInvoker)(() =>
                {
                    buttonStop.Enabled = false;
                }));
            }
            catch (Exception se)
            {

            }
        }

        /// <summary>
        /// Recursive. A ticked node with a Tag has its view searched, then its children are
        /// visited; an unticked node only passes the walk on to its children. Because ticking a
        /// node ticks its whole subtree, every view under a ticked node is searched once.
        /// </summary>
        private void SearchMessages(TreeNode Node)
        {
            try
            {
                int totalCount = 0;
                if (Node.Checked)
                {
                    // folderName is shared with SearchFolder; here it is set to the node's caption
                    // with the " (n)" count removed.
                    folderName = Node.Text.TrimEnd(entryCountChars);
                    // Only nodes made from a view carry a Tag. Roots, "Folders", "To do's" and
                    // placeholder nodes get a null folderId and are only walked through.
                    if (Node.Tag != null)
                        folderId = Node.Name;
                    else
                    {
                        folderId = null;
                    }
                    if (folderId != null)
                    {
                        // The database is reopened from the node's own path for each ticked
                        // folder, so folders of different roots are read from the right file. This
                        // also replaces the shared NSFDatabase field.
                        NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                        // GetView is given the raw view name kept in Name, e.g. "($Inbox)" rather
                        // than "Inbox".
                        var view = NSFDatabase.GetView(folderId);
                        var viewEntry = view.AllEntries;

                        // Notes entry collections are numbered from 1, so the loop runs from 1 to
                        // Count inclusive.
                        for (int i = 1; i <= viewEntry.Count; i++)
                        {
                            try
                            {
                                // This empty message is only a starting value; one of the
                                // converters below always replaces it.
                                MapiMessage mapiMessage = new MapiMessage();

                                // Each entry is turned into a MapiMessage first, and the active
                                // criterion is then tested on that message.
                                var m = viewEntry.GetNthEntry(i).Document;
                                // The converter is chosen in this order: a path containing "names"
                                // gives a contact, then a caption containing "Calendar" gives an
                                // appointment, then a path containing "notebook" a note, then a
                                // Name containing "To do's" a task, else a mail. The path is
                                // tested first, so a Calendar view in a database whose path
                                // contains "names" is still read as contacts.
                                if (Node.Tag.ToString().Contains("names"))
                                    mapiMessage = ToMapiContact(m);
                                else if (Node.Text.Contains("Calendar"))
                                    mapiMessage = ToMapiCalendar(m);
                                else if (Node.Tag.ToString().Contains("notebook"))
                                    mapiMessage = ToMapiNote(m);
                                else if (Node.Name.Contains("To do's"))
                                    mapiMessage = ToMapiTask(m);
                                else
                                    mapiMessage = ToMapiMessage(m);

                                try
                                {
                                    // The seven choices are radio buttons in one group box, so
                                    // WinForms lets at most one be checked and each long condition
                                    // amounts to "this one button is checked". With none checked,
                                    // no branch runs and nothing is listed.
                                    if (radioButtonTo.Checked == true && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        // A case-insensitive substring match against the display
                                        // list of recipients.
                                        if (mapiMessage.DisplayTo.ToLower().Contains(TO.Text.ToLower()))
                                        {
                                            // Invoke runs BuildList on the UI thread, so the
                                            // message is appended to searchResultList and its row
                                            // added to mailList in the same step.
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == true && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        // The sender name is used whenever it is not null, even if
                                        // it is empty. Only a null name falls back to the sender's
                                        // address.
                                        if (mapiMessage.SenderName != null ? mapiMessage.SenderName.ToLower().Contains(From.Text.ToLower()) : mapiMessage.SenderEmailAddress.ToLower().Contains(From.Text.ToLower()))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == true && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (mapiMessage.Subject.ToLower().Contains(Subject.Text.ToLower()))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == true && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        // DateTimePicker.Value includes a time of day, so this is
                                        // a strict comparison of full timestamps. With the picker
                                        // at 14:30 on some day, a message at 09:00 that same day
                                        // counts as received before it.
                                        if (mapiMessage.DeliveryTime < dateTimeBefore.Value)
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == true && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        // Strictly later than the picked date and time; a message
                                        // at exactly that moment is not listed.
                                        if (mapiMessage.DeliveryTime > dateTimeAfter.Value)
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == true && hasAttachments.Checked == false)
                                    {
                                        // Both sides are formatted as long dates in the current
                                        // culture, so only the calendar day is compared and the
                                        // time of day is ignored.
                                        if (mapiMessage.DeliveryTime.ToLongDateString() == dateTimeOn.Value.ToLongDateString())
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == true)
                                    {
                                        // The flag checked here is the one the converters set;
                                        // ToMapiMessage sets it when the document had at least one
                                        // extracted attachment.
                                        if (mapiMessage.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(mapiMessage));
                                            }));
                                        }
                                    }
                                }
                                catch (Exception es)
                                {
                                }
                                totalCount++;
                            }
                            catch (Exception ed)
                            {
                                // An entry whose document can't be read or converted is skipped,
                                // and the loop goes on with the next entry.
                                continue;
                            }
                        }
                    }
                    totalCount = 0;
                    // Children are searched after the node's own view, so a folder's results are
                    // listed before those of its subfolders.
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode node in Node.Nodes)
                        {
                            SearchMessages(node);
                        }
                    }
                }
                else
                {
                    // Unticked nodes are still walked, because a child can be ticked under an
                    // unticked parent.
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (TreeNode node in Node.Nodes)
                        {
                            SearchMessages(node);
                        }
                    }
                }
            }catch(Exception e)
            {

            }
        }
        /// <summary>
        /// Called inside the Invoke delegates of SearchMessages and SearchMail, so the append below
        /// and the caller's row add happen together on the UI thread. This pairing is what lets a
        /// row index stand for a searchResultList index.
        /// </summary>
        public ListViewItem BuildList(MapiMessage mail)
        {
            searchResultList.Add(mail);
            return BuildRow(mail);
        }

        /// <summary>
        /// The list row of a message: its read and attachment icon, then FROM, TO, SUBJECT and DATE/TIME.
        /// </summary>
        internal static ListViewItem BuildRow(MapiMessage mail)
        {
            // The item's own text fills the unnamed first column, which shows only the icon; the
            // four sub-items fill FROM, TO, SUBJECT and DATE/TIME in that order.
            ListViewItem s = new ListViewItem();
            try
            {
                // The icon index comes from two flags: read without attachment gives 0, read with
                // attachment 1, unread without attachment 2, and unread with attachment 3. The
                // index points into the list's SmallImageList.
                if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && !mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    s.ImageIndex = 0;
                }
                else if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    s.ImageIndex = 1;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && !mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    s.ImageIndex = 2;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    s.ImageIndex = 3;
                }
                // The FROM cell is the sender name followed by the address in angle brackets, with
                // no space between them.
                s.SubItems.Add(mail.SenderName + "<" + mail.SenderEmailAddress + ">");
                s.SubItems.Add(mail.DisplayTo);
                s.SubItems.Add(mail.Subject);
                // Date and time are written in the current culture's long formats.
                s.SubItems.Add(mail.DeliveryTime.ToLongDateString() + " " + mail.DeliveryTime.ToLongTimeString());
            }
            catch (Exception exc)
            {
            }
            // If a property throws partway through, the row is returned with only the cells added
            // so far, so it can have fewer than five columns.
            return s;
        }
        /// <summary>
        /// Decodes pairs of quoted-printable escapes with the given encoding, then deletes any
        /// escape still left. With UTF-8, "=C3=A9" becomes "é".
        /// </summary>
        internal static string ReplaceCharCodes(string str, string encoding)
        {
            Encoding enc = Encoding.GetEncoding(encoding);

            //Replace all =A0=A0 etc.
            Regex reg = new Regex("=[0-9A-F][0-9A-F]=[0-9A-F][0-9A-F]");
            string[] charCodes;
            byte[] bytes = new byte[2];
            string charCode;
            // The match sequence comes from the string as it was when matching began, so replacing
            // text inside str does not disturb the loop. Each Replace changes every copy of that
            // pair at once.
            for (Match m = reg.Match(str); m.Success; m = m.NextMatch())
            {
                charCodes = m.Value.Split(new char[] { '=' });
                // Each pair is read as two hexadecimal bytes, which are then decoded together as
                // one two-byte sequence.
                bytes[0] = (byte)Convert.ToInt32(charCodes[1], 16);
                bytes[1] = (byte)Convert.ToInt32(charCodes[2], 16);
                charCode = enc.GetString(bytes);
                str = str.Replace(m.Value, charCode);
            }
            // A "=C3" still present after the pairs are decoded is replaced with a space and "à".
            str = str.Replace("=C3", " à");

            //Remove all remaining =A0 etc.
            reg = new Regex("=[0-9A-F][0-9A-F]");
            // Every remaining single escape such as "=20" is deleted, not decoded.
            for (Match m = reg.Match(str); m.Success; m = m.NextMatch())
            {
                str = str.Replace(m.Value, "");
            }
            return str;
        }
        /// <summary>
        /// Scans MIME text for "--=_related" sections and returns, for each section, its content
        /// type, Content-ID and base64 image data. Parsing stops at the first section that does not
        /// fit the expected layout, and the images found before it are kept.
        /// </summary>
        internal static List<NotesCIDImage> GetCIDImages(string body)
        {
            List<NotesCIDImage> ret = new List<NotesCIDImage>();

            int imageStart = body.IndexOf("--=_related");

            while (imageStart > -1)
            {
                try
                {
                    body = body.Substring(imageStart);
                    // The boundary ends at the first "_=". The closing marker searched for later
                    // is that boundary with "_=--" appended.
                    int identifierEnd = body.IndexOf("_=");
                    string identifier = body.Substring(0, identifierEnd) + "_=--";

                    body = body.Substring(identifierEnd);
                    // The content type is the Content-Type header found after the
                    // Content-Transfer-Encoding header, up to Content-ID, with line breaks and the
                    // header name removed.
                    imageStart = body.IndexOf("Content-Type:", body.IndexOf("Content-Transfer-Encoding:"));
                    int contentTypeEnd = body.IndexOf("Content-ID:");
                    string contentType = body.Substring(imageStart, contentTypeEnd - imageStart).Replace("\r\n", "").Replace("Content-Type: ", "");

                    body = body.Substring(contentTypeEnd);
                    // The ID is the text between the first '<' and the first '>', without the
                    // brackets, matching the "cid:" value used in the HTML.
                    string contentId = body.Substring(body.IndexOf('<') + 1, body.IndexOf('>') - body.IndexOf('<') - 1);

                    // The data starts five characters after '>', which skips the bracket and the
                    // four characters that follow it, such as two CRLF pairs.
                    imageStart = body.IndexOf('>') + 5;
                    int imageEnd = body.IndexOf(identifier);
                    string image = body.Substring(imageStart, imageEnd - imageStart);

                    body = body.Substring(imageStart);
                    // Cuts the data after its last '=', which is the base64 padding. Data
                    // containing no '=' is kept whole.
                    imageEnd = image.LastIndexOf("=");
                    if (imageEnd > -1)
                        image = image.Substring(0, imageEnd + 1);

                    ret.Add(new NotesCIDImage(contentType, contentId, image, null, null));
                    // Moves past "_=--" and the two characters after it, so the next search begins
                    // after this section's closing marker.
                    body = body.Substring(body.IndexOf("_=--") + 6);
                    imageStart = body.IndexOf("--=_related");
                }
                catch (Exception e)
                {
                    // A missing marker makes a Substring call throw on a negative length or start
                    // index; the loop ends and the images parsed so far are returned.
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Builds an Aspose MailMessage from a Notes mail and converts it to a MapiMessage. The
        /// HTML body comes from the DXL export when the document holds embedded images, else from
        /// its MIME parts, else from the Body item's plain text. Addresses, subject, date and
        /// attachments are added in separate try blocks.
        /// </summary>
        private MapiMessage ToMapiMessage(NotesDocument Mail)
        {
            MapiMessage mapiMessage = new MapiMessage();

            // Every field is set on this MailMessage first; FromMailMessage near the end turns it
            // into the returned MapiMessage.
            using (MailMessage mailMessage = new MailMessage())
            {
                // With ConvertMime off, MIME items stay as MIME so GetMIMEEntity below can read
                // them. It is switched back on once the body is built.
                session.ConvertMime = false;

                var NotesBody = Mail.GetFirstItem("Body");
                // body holds the HTML or final text, and body2 collects plain-text parts. convType
                // is "html" while body holds HTML, and decodedMime records whether body is free of
                // quoted-printable escapes.
                string body = "";
                string body2 = "";
                string convType = "";
                bool decodedMime = false;

                // The DXL export gives the document as XML. The rich-text body is rebuilt from it,
                // with Notes bitmaps turned into GIFs.
                NotesDXLExporter dxlExport = session.CreateDXLExporter();
                dxlExport.ConvertNotesbitmapsToGIF = true;
                dxlExport.OutputDOCTYPE = false;
                string strDxl = dxlExport.Export(Mail);

                XmlDocument document = new XmlDocument();
                document.InnerXml = strDxl;

                List<NotesCIDImage> cidImages = new List<NotesCIDImage>();

                XmlNodeList pictures = document.GetElementsByTagName("picture");
                XmlNodeList AttachmentRef = document.GetElementsByTagName("attachmentref");
                bool embeddedImages = false;

                if (AttachmentRef.Count > 0)
                {
                    // j numbers the content IDs within this document, so they read as the
                    // UniversalID followed by 0, 1, 2 and so on.
                    int j = 0;
                    foreach (XmlNode node in AttachmentRef)
                    {
                        try
                        {
                        string attributes = "";
                        string cid = "";
                        // The image element is taken to be the first child of the attachment
                        // reference; all its attributes are copied onto the img tag made later.
                        XmlNode image = node.FirstChild;
                        foreach (XmlNode tempNode in image.Attributes)
                        {
                            attributes += " " + tempNode.Name + "=\"" + tempNode.Value + "\"";
                        }
                        // The reference's displayname becomes the alt text, and a small margin is
                        // added to every image.
                        attributes += " alt=\"" + node.Attributes.GetNamedItem("displayname").Value + "\" style=\"margin:4px 4px 0px;\"";
                        
                        // The image element's second child, unless it is a caption, is taken as
                        // the image data. Its element name, for example "gif", becomes the type
                        // used later in the "image/" MIME type.
                        if (image.FirstChild.NextSibling !=null && image.FirstChild.NextSibling.Name != "caption")
                        {
                            cid = Mail.UniversalID + j++;
                            image.FirstChild.NextSibling.InnerText = image.FirstChild.NextSibling.InnerText.Trim(new char[] { '\n' });
                            // The attachment reference node is kept so that its contents can be
                            // swapped for an img tag once every image has been collected.
                            cidImages.Add(new NotesCIDImage(image.FirstChild.NextSibling.Name, cid, image.FirstChild.NextSibling.InnerText, node, attributes));
                            embeddedImages = true;
                        }
                        }
                        catch(Exception e)
                        {

                        }
                    }
                    // The body is built from the DXL here only when at least one image was found.
                    // Otherwise body stays empty and is filled by a later branch.
                    if (embeddedImages == true)
                    {
                        foreach (NotesCIDImage tempCid in cidImages)
                        {
                            // The whole contents of the reference are replaced by an img tag that
                            // points at its content ID, so the HTML and the linked resource share
                            // that ID.
                            string replaceText = "<img src=\"cid:" + tempCid.CID + "\"" + tempCid.Attributes + "/>";
                            tempCid.XmlNode.InnerXml = replaceText;
                        }

                        XmlNodeList runs = document.GetElementsByTagName("run");
                        foreach (XmlNode node in runs)
                        {
                            string font = "";
                            try
                            {
                                // Turning the self-closed font element into an opening tag and
                                // appending </font> makes the rest of the run a child of that font
                                // element. That is why node.FirstChild.InnerText below yields the
                                // whole run's text.
                                node.InnerXml = node.InnerXml.Replace("/>", ">") + " </font>";
                                foreach (XmlNode tempNode in node.FirstChild.Attributes)
                                {
                                    switch (tempNode.Name)
                                    {
                                        // Each font attribute becomes an HTML font attribute: name
                                        // gives face, size gives size and color gives color.
                                        case "name":
                                            font = font + " face=\"" + tempNode.Value + "\"";
                                            break;
                                        case "size":
                                            // Sizes such as "10pt" are divided by four with integer
                                            // division to give an HTML font size: 10 gives 2, 12
                                            // gives 3, 14 gives 3. A value that is not a whole number
                                            // throws, and the run keeps the markup from the rewrite
                                            // above.
                                            font = font + " size=\"" + (Convert.ToInt32(tempNode.Value.Replace("pt", "")) / 4).ToString() + "\"";
                                            break;
                                        case "color":
                                            // A "system" colour is written as black.
                                            font = font + " color=\"" + (tempNode.Value == "system" ? "#000000" : tempNode.Value) + "\"";
                                            break;
                                    }
                                }
                                // Only one style is handled per run. A style value other than
                                // bold, italic or underline matches no case, and the run keeps the
                                // markup from the rewrite above.
                                if (node.FirstChild.Attributes.GetNamedItem("style") != null)
                                {
                                    switch (node.FirstChild.Attributes.GetNamedItem("style").Value)
                                    {
                                        case "bold":
                                            // The font element then holds just the run's text
                                            // inside the style tag; InnerText drops any other
                                            // markup that was in the run.
                                            node.InnerXml = "<font" + font + "><b>" + node.FirstChild.InnerText + "</b></font>";
                                            break;
                                        case "italic":
                                            node.InnerXml = "<font" + font + "><i>" + node.FirstChild.InnerText + "</i></font>";
                                            break;
                                        case "underline":
                                            node.InnerXml = "<font" + font + "><u>" + node.FirstChild.InnerText + "</u></font>";
                                            break;
                                    }
                                }
                                else
                                {
                                    node.InnerXml = "<font" + font + ">" + node.FirstChild.InnerText + "</font>";
                                }
                            }
                            catch (Exception e)
                            {

                            }
                        }

                        // The body is the inner XML of every paragraph in document order, each
                        // followed by a line break.
                        XmlNodeList paragraphs = document.GetElementsByTagName("par");
                        foreach (XmlNode node in paragraphs)
                        {
                            body += node.InnerXml + "<br/>";
                        }
                        // Links are turned into anchors by renaming the tag text inside each
                        // link's serialized XML, which keeps its attributes; any "urllink" text
                        // inside those attributes is renamed too.
                        XmlNodeList urls = document.GetElementsByTagName("urllink");
                        foreach (XmlNode node in urls)
                        {
                            body = body.Replace(node.OuterXml, node.OuterXml.Replace("urllink", "a"));
                        }
                        // The DXL namespace attribute that serializing adds to each element is
                        // removed from the HTML.
                        body = body.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");

                    }
                }            

                // Runs whenever the export contains picture elements, whether or not the branch
                // above produced a body. The body is built again from every paragraph.
                if (pictures.Count > 0)
                {
                    try
                    {
                        // Picture IDs go on after those of the attachment references.
                        int tempCounter = cidImages.Count;
                        foreach (XmlNode picXml in pictures)
                        {
                            string attributes = "";
                            // Each picture gets the next free ID, so IDs from pictures never clash
                            // with those from attachment references.
                            string cid = Mail.UniversalID + tempCounter++;
                            foreach (XmlNode tempNode in picXml.Attributes)
                            {
                                attributes += " " + tempNode.Name + "=\"" + tempNode.Value + "\"";
                            }
                            attributes += " style=\"margin:4px 4px 0px;\"";
                            // The element replaced later is the picture's parent, not the picture,
                            // so everything else inside that parent is replaced by the img tag as
                            // well.
                            cidImages.Add(new NotesCIDImage(picXml.FirstChild.Name, cid, picXml.FirstChild.InnerText.Trim(new char[] { '\n' }), picXml.ParentNode, attributes));
                        }
                        // This loop covers the attachment-reference images too. Their nodes were
                        // already replaced, and setting them again gives the same markup.
                        foreach (NotesCIDImage tempCid in cidImages)
                        {
                            string replaceText = "<img src=\"cid:" + tempCid.CID + "\"" + tempCid.Attributes + "/>";
                            tempCid.XmlNode.InnerXml = replaceText;
                        }

                        XmlNodeList runs = document.GetElementsByTagName("run");
                        foreach (XmlNode node in runs)
                        {
                            string font = "";
                            try
                            {
                                // This is the same rewrite as in the attachment-reference branch.
                                // The font element now wraps the rest of the run.
                                node.InnerXml = node.InnerXml.Replace("/>", ">") + " </font>";
                                foreach (XmlNode tempNode in node.FirstChild.Attributes)
                                {
                                    switch (tempNode.Name)
                                    {
                                        case "name":
                                            font = font + " face=\"" + tempNode.Value + "\"";
                                            break;
                                        case "size":
                                            font = font + " size=\"" + (Convert.ToInt32(tempNode.Value.Replace("pt", "")) / 4).ToString() + "\"";
                                            break;
                                        case "color":
                                            font = font + " color=\"" + (tempNode.Value == "system" ? "#000000" : tempNode.Value) + "\"";
                                            break;
                                    }
                                }
                                if (node.FirstChild.Attributes.GetNamedItem("style") != null)
                                {
                                    switch (node.FirstChild.Attributes.GetNamedItem("style").Value)
                                    {
                                        case "bold":
                                            node.InnerXml = "<font" + font + "><b>" + node.FirstChild.InnerText + "</b></font>";
                                            break;
                                        case "italic":
                                            node.InnerXml = "<font" + font + "><i>" + node.FirstChild.InnerText + "</i></font>";
                                            break;
                                        case "underline":
                                            node.InnerXml = "<font" + font + "><u>" + node.FirstChild.InnerText + "</u></font>";
                                            break;
                                    }
                                }
                                else
                                {
                                    node.InnerXml = "<font" + font + ">" + node.FirstChild.InnerText + "</font>";
                                }
                            }catch(Exception e)
                            {

                            }
                        }                     

                        // body is emptied first, so any body from the attachment-reference branch
                        // is dropped and the whole body is built again from the paragraphs.
                        body = "";
                        XmlNodeList paragraphs = document.GetElementsByTagName("par");
                        foreach (XmlNode node in paragraphs)
                        {
                            body += node.InnerXml + "<br/>";
                        }
                        XmlNodeList urls = document.GetElementsByTagName("urllink");
                        foreach (XmlNode node in urls)
                        {
                            body = body.Replace(node.OuterXml, node.OuterXml.Replace("urllink", "a"));
                        }
                        body = body.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");
                    }
                    catch (Exception de)
                    {
                    }
                }               
                else
                {
                    // Documents with no pictures get their body from MIME when Body is a MIME
                    // item. If it is not, body stays empty and the plain-text path further down is
                    // used.
                    if (NotesBody != null)
                    {
                        NotesMIMEEntity mimeEntity = NotesBody.GetMIMEEntity();
                        if (mimeEntity != null)
                        {
                            // Decoded MIME text holds no escapes, unless a part is read raw below.
                            decodedMime = true;
                            // A multipart entity is walked through its children; a single-part
                            // entity is read directly in the else branch.
                            if (mimeEntity.ContentType.ToString() == "multipart")
                            {
                                NotesMIMEEntity nextEntity;
                                for (NotesMIMEEntity childEntity = mimeEntity.GetFirstChildEntity();
                                    childEntity != null; childEntity = nextEntity)
                                {
                                    // Base64 HTML is decoded as UTF-8 and then stripped of "=3D"
                                    // and soft line breaks, as if it were quoted-printable.
                                    if (childEntity.Encoding.ToString() == "ENC_BASE64")
                                    {
                                        if (childEntity.ContentSubType.ToString() == "html")
                                        {
                                            string temps = childEntity.ContentAsText;
                                            temps = Base64Decode(temps);
                                            temps = temps.Replace("=3D", "=");
                                            temps = temps.Replace("=" + System.Environment.NewLine, "");
                                            body += temps;
                                            convType = "html";
                                        }
                                        else if (childEntity.ContentSubType.ToString() == "plain")
                                        {
                                            string temps = childEntity.ContentAsText;
                                            // Plain parts are collected apart from HTML, with CRLF
                                            // turned into <br>. Setting convType here means the
                                            // last text part seen decides whether body is treated
                                            // as plain text later.
                                            body2 += Base64Decode(temps).Replace("\r\n", "<br>");
                                            convType = "";
                                        }
                                    }
                                    else
                                    {
                                        if (childEntity.ContentSubType.ToString() == "html")
                                        {
                                            // A quoted-printable HTML part read as raw text still
                                            // holds its escapes, so decodedMime is cleared.
                                            // ReplaceCharCodes then decodes "=C3=A9" and the like
                                            // at the end.
                                            decodedMime = decodedMime && childEntity.Encoding.ToString() != "ENC_QUOTED_PRINTABLE";
                                            string temps = childEntity.ContentAsText;
                                            temps = temps.Replace("=3D", "=");
                                            temps = temps.Replace("=" + System.Environment.NewLine, "");
                                            body += temps;
                                            convType = "html";
                                        }
                                        else if (childEntity.ContentSubType.ToString() == "plain")
                                        {
                                            // DecodeContent turns a quoted-printable or 7-bit
                                            // plain part into decoded text before it is read.
                                            childEntity.DecodeContent();
                                            body2 += childEntity.ContentAsText;
                                        }
                                    }
                                    // Depth-first walk: go to the first child, else the next
                                    // sibling, else the parent's next sibling. For mixed >
                                    // alternative > (plain, html) followed by an attachment part,
                                    // the step after html climbs to alternative and moves on to
                                    // the attachment. A part with no sibling whose parent also has
                                    // none ends the walk.
                                    nextEntity = childEntity.GetFirstChildEntity();
                                    if (nextEntity == null)
                                    {
                                        nextEntity = childEntity.GetNextSibling();
                                        if (nextEntity == null)
                                        {
                                            nextEntity = childEntity.GetParentEntity();
                                            if (nextEntity != null)
                                                nextEntity = nextEntity.GetNextSibling();
                                        }
                                    }
                                }
                                // With no HTML part, the plain text becomes the body.
                                if (body == "")
                                {
                                    body = body2;
                                }
                            }
                            else
                            {
                                // A single-part body: base64 content is decoded here. Any other
                                // encoding is decoded by DecodeContent in the else branch.
                                if (mimeEntity.Encoding.ToString() == "ENC_BASE64")
                                {
                                    try
                                    {
                                        if (mimeEntity.ContentSubType.ToString() == "html")
                                        {
                                            string temps = mimeEntity.ContentAsText;
                                            temps = Base64Decode(temps);
                                            temps = temps.Replace("=3D", "=");
                                            // This branch removes only "=" followed by a bare
                                            // "\n", whereas the multipart branch removes "="
                                            // followed by Environment.NewLine.
                                            temps = temps.Replace("=\n", "");

                                            body += temps;
                                            convType = "html";
                                        }
                                        else if (mimeEntity.ContentSubType.ToString() == "plain")
                                        {
                                            string temps = mimeEntity.ContentAsText;
                                            body2 += Base64Decode(temps);
                                            convType = "";
                                        }
                                    }
                                    catch (Exception bex)
                                    {

                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // The content is decoded, so no escapes are left in it.
                                        mimeEntity.DecodeContent();
                                        if (mimeEntity.ContentSubType.ToString() == "html")
                                        {
                                            // HTML replaces body here instead of being appended to
                                            // it.
                                            body = mimeEntity.ContentAsText;
                                            convType = "html";
                                        }
                                        else if (mimeEntity.ContentSubType.ToString() == "plain")
                                        {
                                            body2 += mimeEntity.ContentAsText;
                                            convType = "";
                                        }
                                    }catch(Exception e)
                                    {

                                    }
                                }
                                // An empty HTML body falls back to the plain text, as it does
                                // for a multipart body above.
                                try
                                {
                                    if (body == null || body == "")
                                    {
                                        body = body2;
                                    }
                                }
                                catch (Exception ec)
                                {
                                    body = DisplayString(Mail.GetItemValue("Body"));
                                }
                            }
                        }
                        try
                        {
                            if (body != null && body != "")
                            {
                                // Text read from a quoted-printable part has these codes stripped
                                // before ReplaceCharCodes runs at the end, so they are removed
                                // rather than decoded. "=2E" is kept as "." and an "=" before a
                                // CRLF becomes a space.
                                if (!decodedMime)
                                {
                                    body = body.Replace("=A0", "");
                                    body = body.Replace("=09", "");
                                    body = body.Replace("=3D", "");
                                    body = body.Replace("=0D", "");
                                    body = body.Replace("=0A", "");
                                    body = body.Replace("=2E", ".");
                                    body = body.Replace("=C2", "");
                                    body = body.Replace("=E2", "");
                                    body = body.Replace("=80", "");
                                    body = body.Replace("=99", "");
                                    body = body.Replace("=20", "");
                                    body = body.Replace("=5F", "");
                                    body = body.Replace("=3F", "");
                                    body = body.Replace("=E8", "");
                                    body = body.Replace("=3F", "");
                                    body = body.Replace("=E8", "");
                                    body = body.Replace("=E9", "");
                                    body = body.Replace("=EA", "");
                                    body = body.Replace("=EB", "");
                                    body = body.Replace("=EC", "");
                                    body = body.Replace("=F0", "");
                                    body = body.Replace("=9C", "");
                                    body = body.Replace("=9D", "");
                                    body = body.Replace("=\r\n", " ");
                                    body = body.Replace("=" + System.Environment.NewLine, "");
                                }
                                // An empty convType means body is plain text, so line breaks
                                // become <br> and bare URLs become anchors before it is used as
                                // HTML.
                                if (convType == "")
                                {
                                    body = ConvertUrlsToLinks(body.Replace("\r\n", "<br>"));
                                }
                            }
                            else
                            {
                                // With no body from the MIME and DXL paths, the Body item's plain
                                // text is used, with the same escapes stripped, line breaks turned
                                // into <br> and links turned into anchors.
                                body2 = NotesBody.Text;
                                if (body2 != null && body2 != "")
                                {
                                    body2 = body2.Replace("=A0", "");
                                    body2 = body2.Replace("=09", "");
                                    body2 = body2.Replace("=3D", "");
                                    body2 = body2.Replace("=0D", "");
                                    body2 = body2.Replace("=0A", "");
                                    body2 = body2.Replace("=2E", ".");
                                    body2 = body2.Replace("=C2", "");
                                    body2 = body2.Replace("=E2", "");
                                    body2 = body2.Replace("=80", "");
                                    body2 = body2.Replace("=99", "");
                                    body2 = body2.Replace("=20", "");
                                    body2 = body2.Replace("=5F", "");
                                    body2 = body2.Replace("=3F", "");
                                    body2 = body2.Replace("=E8", "");
                                    body2 = body2.Replace("=3F", "");
                                    body2 = body2.Replace("=E8", "");
                                    body2 = body2.Replace("=E9", "");
                                    body2 = body2.Replace("=EA", "");
                                    body2 = body2.Replace("=EB", "");
                                    body2 = body2.Replace("=EC", "");
                                    body2 = body2.Replace("=F0", "");
                                    body2 = body2.Replace("=F1", "");
                                    body2 = body2.Replace("=9C", "");
                                    body2 = body2.Replace("=9D", "");
                                    body2 = body2.Replace("=\r\n", " ");
                                    body2 = body2.Replace("=" + System.Environment.NewLine, "");

                                    body = ConvertUrlsToLinks(body2.Replace("\r\n", "<br>"));
                                }
                            }
                        }
                        catch (Exception ed)
                        {
                        }
                    }
                }
                // The quoted "cid:" form is what the DXL branches write. Each collected image is
                // decoded from base64 and attached under its content ID, so the HTML can show it.
                if (body.Contains("<img src=\"cid:"))
                {
                    foreach (NotesCIDImage temp in cidImages)
                    {
                        try
                        {
                            // Image data that is not valid base64 throws here, and only that image
                            // is left out.
                            byte[] bytes = Convert.FromBase64String(temp.Image);
                            MemoryStream stream = new MemoryStream(bytes);

                            // The MIME type is "image/" plus the stored type, so a "gif" element
                            // gives "image/gif".
                            LinkedResource resource = new LinkedResource(stream, "image/" + temp.Type);
                            resource.ContentId = temp.CID;
                            mailMessage.LinkedResources.Add(resource);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                // An unquoted "cid:" comes from MIME HTML. The raw MIME text is rebuilt by
                // base64-decoding every DXL item named Body, and GetCIDImages takes the images out
                // of it.
                if (body.Contains("<img src=cid:"))
                {
                    string b = "";
                    XmlNodeList items = document.GetElementsByTagName("item");
                    foreach (XmlNode node in items)
                    {
                        if (node.Attributes.GetNamedItem("name").InnerText == "Body")
                            b += Base64Decode(node.FirstChild.InnerXml + "\n");
                    }
                    cidImages = GetCIDImages(b);

                    foreach (NotesCIDImage temp in cidImages)
                    {
                        try
                        {
                            byte[] bytes = Convert.FromBase64String(temp.Image);
                            MemoryStream stream = new MemoryStream(bytes);

                            LinkedResource resource = new LinkedResource(stream, "image/" + temp.Type);
                            resource.ContentId = temp.CID;
                            mailMessage.LinkedResources.Add(resource);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                // Escapes are decoded only when the body may still hold them; text from decoded
                // MIME parts is used as it is.
                mailMessage.HtmlBody = decodedMime ? body : ReplaceCharCodes(body, "UTF-8");
                // Switched back on so that the session behaves as usual for later calls.
                session.ConvertMime = true;

                try
                {
                    string addresses = "";                   
                    string address = "";
                    object[] names = null;
                    // Blind copies come in three steps: the internet-address list first, then the
                    // Notes names if that list is empty or shorter, then the first item's text. In
                    // each step a canonical name of the form "CN=Name/O=Org" becomes "Name@Org".
                    if (Mail.GetItemValue("BlindCopyTo") != null)
                    {
                        names = Mail.GetItemValue("iNetBlindCopyTo") as object[];
                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                // "CN=" and "/O=" are removed first, and a slash is turned into
                                // "@" only when the result has no "@" yet.
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                            {
                                addresses = addresses + "," + name;
                            }
                        }
                        // The names are joined with a leading comma, so trimming turns ",a,b" into
                        // "a,b"; trailing periods are trimmed as well.
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });
                    }

                    // This falls back to the Notes item in two cases. One is when no internet
                    // address was found. The other is when the internet item has more entries than
                    // the addresses produced plus one: 4 entries giving 2 addresses means 4 > 3.
                    // addresses is tested first, so names, still null when the item was absent, is
                    // not read while addresses is empty.
                    if (addresses == "" || names.Length > addresses.Split(new char[] { ',' }).Length + 1)
                    {
                        addresses = "";
                        names = Mail.GetItemValue("BlindCopyTo") as object[];
                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                                addresses = addresses + "," + name;
                        }
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });

                    }

                    // Used when neither list gave an address: the item's text is taken whole,
                    // converted the same way when it starts with "CN=".
                    if (addresses == "")
                    {
                        addresses = Mail.GetFirstItem("BlindCopyTo").Text;
                        if (addresses.StartsWith("CN="))
                        {
                            addresses = addresses.Replace("CN=", "").Replace("/O=", "/");
                            if (addresses.IndexOf('@') < 0)
                                addresses = addresses.Replace("/", "@");
                        }
                    }
                    // Any failure in this block leaves Bcc unset and has no effect on the other
                    // fields.
                    mailMessage.Bcc = addresses;
                }
                catch (Exception eBCC)
                {
                }

                try
                {
                    string addresses = "";                   
                    string address = "";
                    object[] names = null;
                    // Copies follow the same three steps as blind copies, reading iNetCopyTo, then
                    // CopyTo, then the first CopyTo item's text.
                    if (Mail.GetItemValue("CopyTo") != null)
                    {
                        names = Mail.GetItemValue("iNetCopyTo") as object[];
                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                                addresses = addresses + "," + name;
                        }
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });
                    }

                    if (addresses == "" || names.Length > addresses.Split(new char[] { ',' }).Length + 1)
                    {
                        addresses = "";
                        names = Mail.GetItemValue("CopyTo") as object[];
                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                                addresses = addresses + "," + name;
                        }
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });
                    }

                    if (addresses == "")
                    {
                        addresses = Mail.GetFirstItem("CopyTo").Text;
                        if (addresses.StartsWith("CN="))
                        {
                            addresses = addresses.Replace("CN=", "").Replace("/O=", "/");
                            if (addresses.IndexOf('@') < 0)
                                addresses = addresses.Replace("/", "@");
                        }
                    }
                    mailMessage.CC = addresses;
                }
                catch (Exception eCC)
                {
                }

                try
                {
                    // The first value of the subject item is used; a document without one gets an
                    // empty subject.
                    if (Mail.GetFirstItem("subject") != null)
                    {
                        mailMessage.Subject = DisplayString(Mail.GetItemValue("subject"));
                    }
                    else mailMessage.Subject = "";
                }
                catch (Exception esubject)
                {
                }

                try
                {
                    string addresses = "";
                    // The From value is used as it is unless it is a canonical "CN=" name. In that
                    // case the internet form in iNetFrom is used instead.
                    if (Mail.GetItemValue("From") != null)
                    {
                        addresses = DisplayString(Mail.GetItemValue("From"));

                        if (addresses.StartsWith("CN="))
                        {
                            addresses = DisplayString(Mail.GetItemValue("iNetFrom"));
                        }
                    }
                    if (addresses == "")
                    {
                        // The last fallback takes the item's text and turns "/O=" straight into
                        // "@", so "CN=Name/O=Org" becomes "Name@Org".
                        addresses = Mail.GetFirstItem("From").Text;
                        if (addresses.StartsWith("CN="))
                        {
                            addresses = addresses.Replace("CN=", "").Replace("/O=", "@");
                        }
                    }
                    mailMessage.From = addresses;
                }
                catch (Exception eFrom)
                {
                }

                try
                {
                    string addresses = "", address = "";
                    object[] names=null;
                    string[] s;
                    // Recipients follow the same three steps as the copy lists, with iNetSendto,
                    // then Sendto, then the first Sendto item's text.
                    if (Mail.GetItemValue("Sendto") != null)
                    {
                        names = (object[])Mail.GetItemValue("iNetSendto");

                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                                addresses =addresses + "," + name;
                        }
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });
                    }
                    s = addresses.Split(new char[] { ',' });
                    if (addresses == "" || names.Length > s.Length + 1)
                    {
                        addresses = ""; 
                        names = (object[])Mail.GetItemValue("Sendto");
                        foreach (string name in names)
                        {
                            if (name.StartsWith("CN="))
                            {
                                address = name.Replace("CN=", "").Replace("/O=", "/");
                                if (address.IndexOf('@') < 0)
                                    address = address.Replace("/", "@");

                                addresses = addresses + "," + address;
                            }
                            else
                                addresses = addresses + "," + name;
                        }
                        addresses = addresses.TrimEnd(new char[] { '.', ',' });
                        addresses = addresses.TrimStart(new char[] { '.', ',', ';' });

                    }
                    if (addresses == "")
                    {
                        addresses = Mail.GetFirstItem("Sendto").Text;
                        if (addresses.StartsWith("CN="))
                        {
                            addresses = addresses.Replace("CN=", "").Replace("/O=", "/");
                            if (addresses.IndexOf('@') < 0)
                                addresses = addresses.Replace("/", "@");
                        }
                    }
                    mailMessage.To = addresses;
                    try
                    {
                        // The posted date is used when it parses; otherwise the delivered date is
                        // used.
                        mailMessage.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception eDate)
                    {
                        mailMessage.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }
                }
                catch (Exception eTo)
                {
                }

                try
                {
                    // The posted date is set again outside the recipient block, so a message whose
                    // recipients fail before reaching the date step still gets a date when
                    // PostedDate parses.
                    mailMessage.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                }
                catch (Exception eDate)
                {
                }

                //ATTACHMENT
                try
                {
                    // Each value of a $FILE item names an attachment. It is extracted to a
                    // temporary file, added to the message from that file, and the file is
                    // deleted.
                    if (Mail.HasEmbedded)
                    {
                        var embededItems = Mail.Items as object[];
                        string path = "";
                        foreach (NotesItem nItem in embededItems)
                        {
                            if (nItem.Name.Equals("$FILE"))
                            {
                                var nFiles = nItem.Values as object[];
                                foreach (var nf in nFiles)
                                {
                                    // The temporary path uses only the attachment's file name, so
                                    // two attachments with the same name in one document share a
                                    // path one after the other.
                                    path = TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name);
                                    Mail.GetAttachment(nf.ToString()).ExtractFile(path);
                                    mailMessage.AddAttachment(new Aspose.Email.Mail.Attachment(path));
                                    File.Delete(path);
                                }
                            }
                        }
                    }
                    // The conversion happens only after every field is set. If anything in this
                    // block throws before it, the method returns the empty MapiMessage created at
                    // the top, without body or addresses.
                    mapiMessage = MapiMessage.FromMailMessage(mailMessage);
                    if (mailMessage.Attachments.Count > 0)
                    {
                        // Every converted mail is marked as coming from the internet. The
                        // attachment flag, which the search and the icon column read, is added
                        // only when at least one file was attached.
                        mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                        mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_HASATTACH);
                    }
                    else
                    {
                        mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                    }

                    try
                    {
                        // DeliveryTime, which the date filters and the date column read, is parsed
                        // from PostedDate, or from DeliveredDate when PostedDate can't be read.
                        mapiMessage.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception eDelivery)
                    {
                        mapiMessage.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }
                    try
                    {
                        // The submit time is set only when PostedDate parses; unlike DeliveryTime,
                        // it has no fallback.
                        mapiMessage.ClientSubmitTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception eClientSubmitTime)
                    {

                    }
                }
                catch (Exception eAttachment)
                {
                }
            }
            return mapiMessage;
        }
        /// <summary>
        /// Builds an Aspose contact from a Notes person document, field by field, then turns it
        /// into a MapiMessage through the MSG format. Each field has its own try, so an item that
        /// is missing or can't be parsed leaves only that field empty.
        /// </summary>
        private MapiMessage ToMapiContact(NotesDocument Mail)
        {
            MapiContact cItem = new MapiContact();

            try
            {
                cItem.Body = DisplayString(Mail.GetItemValue("Body"));
            }
            catch (Exception eBody)
            {
            }
            try
            {
                // Nickname is set from ShortName here, and then overwritten further down by
                // AltFullNameSort whenever that item can be read.
                cItem.NameInfo.Nickname = Mail.GetFirstItem("ShortName").Text;
            }
            catch (Exception e)
            {

            }
            try
            {
                cItem.ProfessionalInfo.CompanyName = Mail.GetFirstItem("CompanyName").Text;
            }
            catch (Exception eCompany)
            {

            }
            try
            {
                cItem.ProfessionalInfo.Title = Mail.GetFirstItem("JobTitle").Text;
            }
            catch (Exception ejob)
            {

            }
            try
            {
                cItem.ProfessionalInfo.DepartmentName = Mail.GetFirstItem("Department").Text;
            }
            catch (Exception Dep)
            {

            }
            try
            {
                cItem.PersonalInfo.Location = Mail.GetFirstItem("Location").Text;
            }
            catch (Exception eLocation)
            {

            }
            try
            {
                cItem.PersonalInfo.Notes = Mail.GetFirstItem("Comment").Text;
            }
            catch (Exception eNotes)
            {
            }
            try
            {
                cItem.ProfessionalInfo.Assistant = Mail.GetFirstItem("Assistant").Text;
            }
            catch (Exception eAssistant)
            {
            }
            try
            {
                cItem.ProfessionalInfo.ManagerName = Mail.GetFirstItem("Manager").Text;
            }
            catch (Exception eManager)
            {

            }
            try
            {
                cItem.PersonalInfo.SpouseName = Mail.GetFirstItem("Spouse").Text;
            }
            catch (Exception eSpouse)
            {

            }
            try
            {
                cItem.Telephones.BusinessTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch (Exception eOPhoneNumber)
            {

            }
            try
            {
                // The same office number fills both the business and the primary telephone.
                cItem.Telephones.PrimaryTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch (Exception ePrimaryPhone)
            {

            }
            try
            {
                cItem.ElectronicAddresses.BusinessFax.FaxNumber = Mail.GetFirstItem("OfficeFAXPhoneNumber").Text;
            }
            catch (Exception eOFaxNumber)
            {

            }
            try
            {
                cItem.Telephones.MobileTelephoneNumber = Mail.GetFirstItem("CellPhoneNumber").Text;
            }
            catch (Exception eCellNumber)
            {

            }
            try
            {
                cItem.Telephones.HomeTelephoneNumber = Mail.GetFirstItem("PhoneNumber").Text;
            }
            catch (Exception ePhoneNumber)
            {

            }
            try
            {
                cItem.ElectronicAddresses.HomeFax.FaxNumber = Mail.GetFirstItem("HomeFAXPhoneNumber").Text;
            }
            catch (Exception eHFaxNumber)
            {

            }
            try
            {
                cItem.PersonalInfo.PersonalHomePage = Mail.GetFirstItem("WebSite").Text;
            }
            catch (Exception eHPage)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.PostalCode = Mail.GetFirstItem("OfficeZIP").Text;
            }
            catch (Exception eOZip)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Country = Mail.GetFirstItem("OfficeCountry").Text;
            }
            catch (Exception eOCountry)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.PostalCode = Mail.GetFirstItem("Zip").Text;
            }
            catch (Exception eHZip)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Country = Mail.GetFirstItem("country").Text;
            }
            catch (Exception eHCountry)
            {

            }
            try
            {
                cItem.Events.Birthday = Convert.ToDateTime(Mail.GetFirstItem("Birthday").Text);
            }
            catch (Exception eBday)
            {

            }
            try
            {
                cItem.NameInfo.DisplayName = Mail.GetFirstItem("FullName").Text;
            }
            catch (Exception eDisplay)
            {

            }
            try
            {
                cItem.Telephones.OtherTelephoneNumber = Mail.GetFirstItem("MiscPhone1").Text;
            }
            catch (Exception eOther)
            {

            }
            try
            {
                cItem.Telephones.PagerTelephoneNumber = Mail.GetFirstItem("PersPager").Text;
            }
            catch (Exception ePager)
            {

            }
            try
            {
                cItem.Events.WeddingAnniversary = Convert.ToDateTime(Mail.GetFirstItem("Anniversary").Text);
            }
            catch (Exception eAnniv)
            {

            }
            try
            {
                cItem.NameInfo.Nickname = Mail.GetFirstItem("AltFullNameSort").Text;
            }
            catch (Exception eNickName)
            {

            }
            try
            {
                cItem.NameInfo.Generation = Mail.GetFirstItem("Suffix").Text;
            }
            catch (Exception eSuffix)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Street = Mail.GetFirstItem("OfficeStreetAddress").Text;
            }
            catch (Exception eOStreet)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.City = Mail.GetFirstItem("OfficeCity").Text;
            }
            catch (Exception eOCity)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.StateOrProvince = Mail.GetFirstItem("OfficeState").Text;
            }
            catch (Exception eOSoP)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Street = Mail.GetFirstItem("StreetAddress").Text;
            }
            catch (Exception eHStreet)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.City = Mail.GetFirstItem("City").Text;
            }
            catch (Exception eHCity)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.StateOrProvince = Mail.GetFirstItem("State").Text;
            }
            catch (Exception eHSoP)
            {

            }
            try
            {
                cItem.NameInfo.GivenName = Mail.GetFirstItem("FirstName").Text;
            }
            catch (Exception firstName)
            {
            }
            try
            {
                cItem.NameInfo.Initials = Mail.GetFirstItem("MiddleInitial").Text;
            }
            catch (Exception eInitials)
            {
            }
            try
            {
                cItem.NameInfo.Surname = Mail.GetFirstItem("LastName").Text;
            }
            catch (Exception eSurname)
            {
            }
            try
            {
                // The default address and Email1 and Email2 all take the same MailAddress item;
                // Email3 takes the miscPhone2 item.
                cItem.ElectronicAddresses.DefaultEmailAddress.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception eMail)
            {

            }
            try
            {
                cItem.ElectronicAddresses.Email1.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception eMail1)
            {

            }
            try
            {
                cItem.ElectronicAddresses.Email2.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception eMail2)
            {

            }
            try
            {
                cItem.ElectronicAddresses.Email3.EmailAddress = Mail.GetFirstItem("miscPhone2").Text;
            }
            catch (Exception eMail3)
            {

            }
            try
            {
                cItem.Telephones.AssistantTelephoneNumber = Mail.GetFirstItem("PhoneNumber_8").Text;
            }
            catch (Exception eAssistNumber)
            {

            }
            try
            {
                cItem.Telephones.Home2TelephoneNumber = Mail.GetFirstItem("PhoneNumber_10").Text;
            }
            catch (Exception eHome2Number)
            {

            }

            try
            {
                // The work address is built in steps as "street, city, state-postcode, country",
                // e.g. "S, C, P-Z, N". Each step is tried on its own, so a part that throws is
                // left out and the text built so far is kept.
                cItem.PhysicalAddresses.WorkAddress.Address = cItem.PhysicalAddresses.WorkAddress.Street;
            }
            catch (Exception eAddress)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Address += ", " + cItem.PhysicalAddresses.WorkAddress.City;
            }
            catch (Exception eAdress1Do)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Address += ", " + cItem.PhysicalAddresses.WorkAddress.StateOrProvince;
            }
            catch (Exception eAddress2Do)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Address += "-" + cItem.PhysicalAddresses.WorkAddress.PostalCode;
            }
            catch (Exception eAddress3Do)
            {

            }
            try
            {
                cItem.PhysicalAddresses.WorkAddress.Address += ", " + cItem.PhysicalAddresses.WorkAddress.Country;
            }
            catch (Exception eAddress4Do)
            {

            }
            try
            {
                // The home address is built in the same way from the home street, city, state,
                // postcode and country.
                cItem.PhysicalAddresses.HomeAddress.Address = cItem.PhysicalAddresses.HomeAddress.Street;
            }
            catch (Exception eHAddress)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Address += ", " + cItem.PhysicalAddresses.HomeAddress.City;
            }
            catch (Exception eHAddress1)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Address += ", " + cItem.PhysicalAddresses.HomeAddress.StateOrProvince;
            }
            catch (Exception eHAddress2)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Address += "-" + cItem.PhysicalAddresses.HomeAddress.PostalCode;
            }
            catch (Exception eHAddress3)
            {

            }
            try
            {
                cItem.PhysicalAddresses.HomeAddress.Address += ", " + cItem.PhysicalAddresses.HomeAddress.Country;
            }
            catch (Exception eHAddress4)
            {

            }
            try
            {
                cItem.ElectronicAddresses.UseAutocomplete = true;
            }
            catch (Exception eAutoComplete)
            {

            }

            //ATTACHMENT
            if (Mail.HasEmbedded)
            {
                var embededItems = Mail.Items as object[];
                foreach (NotesItem nItem in embededItems)
                {
                    if (nItem.Name.Equals("$FILE"))
                    {
                        var nFiles = nItem.Values as object[];
                        foreach (var nf in nFiles)
                        {
                            (Mail.GetAttachment(nf.ToString())).ExtractFile(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                            cItem.Attachments.Add(Mail.GetAttachment(nf.ToString()).Name, File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                        }
                    }
                }
            }
            // Saving as MSG to memory and reading that back gives a MapiMessage for every item
            // type, so searching and listing handle contacts the same way as mail.
            MemoryStream ms = new MemoryStream();
            cItem.Save(ms, ContactSaveFormat.Msg);
            var mapiMessage = MapiMessage.FromStream(ms);
            return mapiMessage;
        }

        /// <summary>
        /// Builds an appointment from the Body, Location, Subject, STARTDATETIME and ENDDATETIME
        /// items, attaches any files and converts it through the MSG format. The calendar item is
        /// disposed when the using block ends, after the MapiMessage has been read from the stream.
        /// </summary>
        private MapiMessage ToMapiCalendar(NotesDocument Mail)
        {
            using (MapiCalendar cItem = new MapiCalendar())
            {
                try
                {
                    cItem.Body = Mail.GetFirstItem("Body").Text;
                }
                catch (Exception eBody)
                {

                }
                try
                {
                    cItem.Location = DisplayString(Mail.GetItemValue("Location"));
                }
                catch (Exception eLocation)
                {

                }
                try
                {
                    cItem.Subject = Mail.GetFirstItem("Subject").Text;
                }
                catch (Exception eSubject)
                {

                }
                try
                {
                    cItem.StartDate = Convert.ToDateTime(Mail.GetFirstItem("STARTDATETIME").Text);
                }
                catch (Exception eStart)
                {

                }
                try
                {
                    cItem.EndDate = Convert.ToDateTime(Mail.GetFirstItem("ENDDATETIME").Text);
                    // The submit flag is set only when the end date parses.
                    cItem.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
                }
                catch (Exception eEnd)
                {

                }

                //ATTACHMENT
                if (Mail.HasEmbedded)
                {
                    var embededItems = Mail.Items as object[];
                    foreach (NotesItem nItem in embededItems)
                    {
                        if (nItem.Name.Equals("$FILE"))
                        {
                            var nFiles = nItem.Values as object[];
                            foreach (var nf in nFiles)
                            {
                                (Mail.GetAttachment(nf.ToString())).ExtractFile(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                                cItem.Attachments.Add(Mail.GetAttachment(nf.ToString()).Name, File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name)));
                                File.Delete(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                            }
                        }
                    }
                }
                MemoryStream ms = new MemoryStream();
                cItem.Save(ms, AppointmentSaveFormat.Msg);
                var mapiMessage = MapiMessage.FromStream(ms);
                return mapiMessage;
            }
        }

        /// <summary>
        /// Builds a note from the document's items, attaches any files and converts it through the
        /// MSG format. When both Body and Comment exist, whichever comes later among the items
        /// becomes the body.
        /// </summary>
        private MapiMessage ToMapiNote(NotesDocument Mail)
        {
            MapiNote NI = new MapiNote();
            foreach (NotesItem nItem in (Array)Mail.Items)
            {
                if (nItem.Name == "Subject")
                {
                    NI.Subject = nItem.Text;
                }
                if (nItem.Name == "EntryDateTime")
                {
                    // This date parse has no try, so a value that can't be parsed throws out of
                    // the method, and SearchMessages skips the document.
                    NI.CreationDate = Convert.ToDateTime(nItem.Text);
                }
                if (nItem.Name == "Body" || nItem.Name == "Comment")
                {
                    NI.Body = nItem.Text;
                }
                if (nItem.Name == "Category")
                {
                    NI.Categories = new[] { nItem.Text };
                }
            }

            //ATTACHMENT
            if (Mail.HasEmbedded)
            {
                var embededItems = Mail.Items as object[];
                foreach (NotesItem nItem in embededItems)
                {
                    if (nItem.Name.Equals("$FILE"))
                    {
                        var nFiles = nItem.Values as object[];
                        foreach (var nf in nFiles)
                        {
                            (Mail.GetAttachment(nf.ToString())).ExtractFile(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                            NI.Attachments.Add(Mail.GetAttachment(nf.ToString()).Name, File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                        }
                    }
                }
            }

            MemoryStream ms = new MemoryStream();
            NI.Save(ms, NoteSaveFormat.Msg);
            MapiMessage mapiMessage = MapiMessage.FromStream(ms);
            return mapiMessage;
        }

        /// <summary>
        /// Builds a task from the document's items, attaches any files and converts it through the
        /// MSG format. A date that can't be parsed throws out of the method, and SearchMessages
        /// then skips the document.
        /// </summary>
        private MapiMessage ToMapiTask(NotesDocument Mail)
        {
            MapiTask TI = new MapiTask();
            foreach (NotesItem nItem in (Array)Mail.Items)
            {
                if (nItem.Name == "Subject")
                {
                    TI.Subject = nItem.Text;
                }
                // Only this item name is compared ignoring case; every other item name must match
                // exactly.
                if (nItem.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                {
                    TI.StartDate = Convert.ToDateTime(nItem.Text);
                }
                if (nItem.Name == "DueDateTime")
                {
                    TI.DueDate = Convert.ToDateTime(nItem.Text);
                }
                if (nItem.Name == "status")
                {
                    // Status "2" gives Completed and "0" gives NotStarted; any other value, for
                    // example "1", gives InProgress.
                    TI.Status = nItem.Text == "2" ? MapiTaskStatus.Completed : nItem.Text == "0" ? MapiTaskStatus.NotStarted : MapiTaskStatus.InProgress;
                }
                if (nItem.Name == "Body")
                {
                    TI.Body = nItem.Text;
                }
                if (nItem.Name == "Category")
                {
                    TI.Categories = new[] { nItem.Text };
                }
                if (nItem.Name == "CompletedDateTime")
                {
                    TI.DateCompleted = Convert.ToDateTime(nItem.Text);
                }
            }

            //ATTACHMENT
            if (Mail.HasEmbedded)
            {
                var embededItems = Mail.Items as object[];
                foreach (NotesItem nItem in embededItems)
                {
                    if (nItem.Name.Equals("$FILE"))
                    {
                        var nFiles = nItem.Values as object[];
                        foreach (var nf in nFiles)
                        {
                            (Mail.GetAttachment(nf.ToString())).ExtractFile(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                            TI.Attachments.Add(Mail.GetAttachment(nf.ToString()).Name, File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(nf.ToString()).Name));
                        }
                    }
                }
            }

            MemoryStream ms = new MemoryStream();
            TI.Save(ms, TaskSaveFormat.Msg);
            MapiMessage mapiMessage = MapiMessage.FromStream(ms);
            return mapiMessage;
        }
        /// <summary>
        /// Filters the messages of a storage folder by the same single criterion as SearchMessages.
        /// SearchFolder first finds the folder by display name, and only the direct subfolders of
        /// that folder are searched as well.
        /// </summary>
        private void SearchMail(FolderInfo folderInfo, string folder)
        {
            // folderName has to be set before SearchFolder runs, because SearchFolder matches
            // against it.
            folderName = folder;
            SearchFolder(folderInfo);
            try
            {
                if (Folder.ContentCount > 0 && Folder != null)
                {
                    // Messages are read lazily from the folder as the loop advances.
                    IEnumerable<MapiMessage> mapiMessages = Folder.EnumerateMapiMessages();

                    foreach (MapiMessage message in mapiMessages)
                    {
                        if (radioButtonTo.Checked == true && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                        {
                            if (message.DisplayTo.ToLower().Contains(TO.Text.ToLower()))
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == true && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                        {
                            if (message.SenderName != null ? message.SenderName.ToLower().Contains(From.Text.ToLower()) : message.SenderEmailAddress.ToLower().Contains(From.Text.ToLower()))
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == true && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                        {
                            if (message.Subject.ToLower().Contains(Subject.Text.ToLower()))
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == true && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                        {
                            if (message.DeliveryTime < dateTimeBefore.Value)
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == true && receivedOn.Checked == false && hasAttachments.Checked == false)
                        {
                            if (message.DeliveryTime > dateTimeAfter.Value)
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == true && hasAttachments.Checked == false)
                        {
                            if (message.DeliveryTime.ToLongDateString() == dateTimeOn.Value.ToLongDateString())
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                        else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == true)
                        {
                            if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                            {
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    mailList.Items.Add(BuildList(message));
                                }));
                            }
                        }
                    }
                    // Only one level of subfolders is searched; messages in deeper folders are not
                    // read.
                    if (Folder.HasSubFolders)
                    {
                        foreach (FolderInfo tempFolder in Folder.GetSubFolders())
                        {
                            using (var enumerator = tempFolder.EnumerateMapiMessages().GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    var message = enumerator.Current;
                                    if (radioButtonTo.Checked == true && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (message.DisplayTo.ToLower().Contains(TO.Text.ToLower()))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                // The inner Invoke is made from the UI thread the
                                                // outer one has already switched to, so it runs at
                                                // once in the same order.
                                                this.Invoke((MethodInvoker)(() =>
                                                {
                                                    mailList.Items.Add(BuildList(message));
                                                }));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == true && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (message.SenderName != null ? message.SenderName.ToLower().Contains(From.Text.ToLower()) : message.SenderEmailAddress.ToLower().Contains(From.Text.ToLower()))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == true && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (message.Subject.ToLower().Contains(Subject.Text.ToLower()))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == true && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (message.DeliveryTime < dateTimeBefore.Value)
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == true && receivedOn.Checked == false && hasAttachments.Checked == false)
                                    {
                                        if (message.DeliveryTime > dateTimeAfter.Value)
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == true && hasAttachments.Checked == false)
                                    {
                                        if (message.DeliveryTime.ToLongDateString() == dateTimeOn.Value.ToLongDateString())
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                    else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == true)
                                    {
                                        if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                                        {
                                            this.Invoke((MethodInvoker)(() =>
                                            {
                                                mailList.Items.Add(BuildList(message));
                                            }));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception es)
            {
            }
        }

        /// <summary>
        /// Depth-first search of folderInfo's subfolders for the display name in folderName. A
        /// matching folder is stored and its own subfolders are not visited, but the walk goes on,
        /// so the last match visited wins. A failure ends the walk and leaves Folder as it was.
        /// </summary>
        private void SearchFolder(FolderInfo folderInfo)
        {
            try
            {
                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo tempFolder in folderInfo.GetSubFolders())
                    {
                        if (tempFolder.DisplayName == folderName)
                        {
                            Folder = tempFolder;
                        }
                        else
                        {
                            SearchFolder(tempFolder);
                        }
                    }
                }
            }
            catch (Exception sf)
            {

            }
        }
        private void buttonSearch_MouseEnter(object sender, EventArgs e)
        {
            // Hovering fills the button with the accent colour and turns the text white;
            // MouseLeave swaps them back.
            buttonSearch.BackColor = Color.FromArgb(67, 130, 197);
            buttonSearch.ForeColor = Color.White;
        }
        private void buttonSearch_MouseLeave(object sender, EventArgs e)
        {
            buttonSearch.BackColor = Color.White;
            buttonSearch.ForeColor = Color.FromArgb(67, 130, 197);
        }
        private void buttonStop_Click(object sender, EventArgs e)
        {
            // Abort ends the search wherever it is. The total shown counts only the messages
            // listed so far.
            SearchImage.Visible = false;
            if (searchThread != null)
            {
                searchThread.Abort();
            }
            if (searchResultList.Count > 0)
            {
                MessageBox.Show(searchResultList.Count + " Messages Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("No Results Found!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void buttonStop_MouseEnter(object sender, EventArgs e)
        {
            buttonStop.BackColor = Color.FromArgb(67, 130, 197);
            buttonStop.ForeColor = Color.White;
        }
        private void buttonStop_MouseLeave(object sender, EventArgs e)
        {
            buttonStop.BackColor = Color.White;
            buttonStop.ForeColor = Color.FromArgb(67, 130, 197);
        }
        /// <summary>
        /// Clears the inputs and the rows, stops the current search and unticks every root. The
        /// cascade in treeViewSearch_AfterCheck unticks their subtrees as well.
        /// </summary>
        private void buttonNewSearch_Click(object sender, EventArgs e)
        {
            TO.Text = "";
            From.Text = "";
            Subject.Text = "";
            dateTimeBefore.ResetText();
            dateTimeAfter.ResetText();
            dateTimeOn.ResetText();
            // searchResultList is not cleared here; Search clears it when the next run starts.
            mailList.Items.Clear();
            if (searchThread != null)
            {
                searchThread.Abort();
            }
            foreach (TreeNode node in treeViewSearch.Nodes)
            {
                node.Checked = false;
            }
            
        }
        private void buttonNewSearch_MouseEnter(object sender, EventArgs e)
        {
            buttonNewSearch.BackColor = Color.FromArgb(67, 130, 197);
            buttonNewSearch.ForeColor = Color.White;
        }
        private void buttonNewSearch_MouseLeave(object sender, EventArgs e)
        {
            buttonNewSearch.BackColor = Color.White;
            buttonNewSearch.ForeColor = Color.FromArgb(67, 130, 197);
        }
        /// <summary>
        /// Setting Checked on each child raises this event again for that child, so a tick or
        /// untick spreads down the whole subtree.
        /// </summary>
        private void treeViewSearch_AfterCheck(object sender, TreeViewEventArgs e)
        {
            SearchImage.Visible = false;
            Selected = true;

            // TopNode is the node shown at the top of the visible area, so which node is left out
            // of CheckedNodeList depends on how far the tree is scrolled.
            if(e.Node != treeViewSearch.TopNode&&!CheckedNodeList.Contains(e.Node.Text.TrimEnd(entryCountChars)))
            {
                CheckedNodeList.Add(e.Node.Text.TrimEnd(entryCountChars));
            }

            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
        }
        /// <summary>
        /// The radio buttons share one group box, so checking one unchecks the previous one and
        /// raises its handler too. That keeps exactly the chosen criterion's input enabled.
        /// </summary>
        private void radioButtonTo_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonTo.Checked == true)
            {
                TO.Enabled = true;
            }
            else
            {
                TO.Enabled = false;
            }
        }
        /// <summary>
        /// Enables the FROM box only while FROM is the chosen criterion.
        /// </summary>
        private void radioButtonFrom_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFrom.Checked == true)
            {
                From.Enabled = true;
            }
            else
            {
                From.Enabled = false;
            }
        }
        /// <summary>
        /// Enables the SUBJECT box only while SUBJECT is the chosen criterion.
        /// </summary>
        private void radioButtonSubject_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSubject.Checked == true)
            {
                Subject.Enabled = true;
            }
            else
            {
                Subject.Enabled = false;
            }
        }
        /// <summary>
        /// Enables the before-date picker only while that criterion is chosen. Its value is read by
        /// the search either way.
        /// </summary>
        private void receivedBefore_CheckedChanged(object sender, EventArgs e)
        {
            if (receivedBefore.Checked == true)
            {
                dateTimeBefore.Enabled = true;
            }
            else
            {
                dateTimeBefore.Enabled = false;
            }
        }
        /// <summary>
        /// Enables the after-date picker only while that criterion is chosen.
        /// </summary>
        private void receivedAfter_CheckedChanged(object sender, EventArgs e)
        {
            if (receivedAfter.Checked == true)
            {
                dateTimeAfter.Enabled = true;
            }
            else
            {
                dateTimeAfter.Enabled = false;
            }
        }
        /// <summary>
        /// Enables the on-date picker only while that criterion is chosen. Has Attachments has no
        /// input, so it has no handler.
        /// </summary>
        private void receivedOn_CheckedChanged(object sender, EventArgs e)
        {
            if (receivedOn.Checked == true)
            {
                dateTimeOn.Enabled = true;
            }
            else
            {
                dateTimeOn.Enabled = false;
            }
        }
        private void saveAsMSGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a full license, the activation dialog opens and nothing is saved.
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo == true)
            {
                ActivateNow AN = new ActivateNow();
                AN.ShowDialog();
                AN.Dispose();
            }
            else if (mailList.SelectedItems.Count > 0)
            {
                // The selected row's position is the message's position in searchResultList.
                var mapiMessage = searchResultList[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                // The subject becomes the suggested file name, with colons turned into hyphens
                // since file names can't contain them.
                saveFileDialog.FileName = mapiMessage.Subject.Replace(":", "-");
                saveFileDialog.Filter = ".msg|*.msg";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mapiMessage.Save(saveFileDialog.FileName);

                }
            }
        }
        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.FromArgb(67, 130, 197);
            btnCancel.ForeColor = Color.White;
        }
        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.White;
            btnCancel.ForeColor = Color.FromArgb(67, 130, 197);
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns Cancel to
            // the caller.
            this.DialogResult = DialogResult.Cancel;
        }
        private void btnExport_MouseEnter(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.FromArgb(67, 130, 197);
            btnExport.ForeColor = Color.White;
        }
        private void btnExport_MouseLeave(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.White;
            btnExport.ForeColor = Color.FromArgb(67, 130, 197);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while the export dialog is open and enabled again
                // afterwards, even when something inside throws.
                btnExport.Enabled = false;
                if (mailList.CheckedItems.Count > 0)
                {
                    if (searchResultList.Count > 0)
                    {
                        List<MapiMessage> MapiMessages = new List<MapiMessage>();
                        // Ticked row indices index searchResultList directly, so the messages are
                        // exported in row order.
                        foreach (int i in mailList.CheckedIndices)
                        {
                            MapiMessages.Add(searchResultList[i]);
                        }
                        // ExportSelected receives only the ticked messages and is disposed once
                        // its modal dialog closes.
                        ExportSelected ES = new ExportSelected(MapiMessages);
                        ES.ShowDialog();
                        ES.Dispose();
                    }
                    else
                    {
                        MessageBox.Show("No Messages to Export!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Please Select Atleast One Message To Export!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch(Exception ce)
            {

            }
            btnExport.Enabled = true;
        }

        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Every row is given the box's state, so ticking selects every result and unticking
            // clears them all.
            foreach(ListViewItem li in mailList.Items)
            {
                li.Checked = checkBoxSelectAll.Checked;
            }
        }

        /// <summary>
        /// Returns the first value of a Notes item value array. A null value gives the four-letter
        /// text "null", not a null reference, so callers that test for an empty string do not catch
        /// it. A value that is not an object array, or an empty array, throws.
        /// </summary>
        public static string DisplayString(object o)
        {
            if (o == null)
            {
                return "null";
            }
            return ((object[])o)[0].ToString();
        }
        public string Base64Decode(string base64EncodedData)
        {
            // Text that is not valid base64 throws FormatException, which every caller in the form
            // catches. The bytes are always read as UTF-8.
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        private static string TempAttachmentPath(string attachmentName)
        {
            // GetFileName keeps only the last part of the name, so "dir\a.pdf" is written straight
            // into the temp folder as "a.pdf".
            return Path.GetTempPath() + Path.GetFileName(attachmentName);
        }
        private string ConvertUrlsToLinks(string msg)
        {
            string regex = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[&#95;.a-z0-9-]+\.[a-z0-9\/&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            return r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }
    }
}
