using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using Domino;
using TreeksLicensingLibrary2.EasyIntegration;

namespace VelleRen
{
    /// <summary>
    /// The main window: the chosen databases are converted into a temporary PST whose folders make the
    /// tree; selecting a folder lists its items, and selecting an item previews it.
    /// </summary>
    public partial class Dashboard : Form
    {
        private NotesSession session = new NotesSession();
        TLLInterface tlli = new TLLInterface(Properties.Resources.NSFtoPSTConverter, "LICENSE_KEY_PLACEHOLDER");
        private PersonalStorage PST;
        private FolderInfo folder;
        private string folderName;
        /// <summary>The kind of the listed items, which the preview switches on: Contacts, Calendar, Note, Task, Journal or Message.</summary>
        private string ItemType = "Message";
        /// <summary>The listed items, in the order of the rows of mailList.</summary>
        private List<MapiMessage> mails = new List<MapiMessage>();
        private List<Attachment> attachmentList = new List<Attachment>();
        private MapiAttachmentCollection MapiAttachmentList;
        /// <summary>The folders whose items the status strip counts.</summary>
        private List<string> mailfolders = new List<string> { "Inbox" };
        private int contentCount;
        private int mailCount;
        private int unreadCount;
        private Hashtable CalendarIdTable = new Hashtable();
        private List<string> NSFFilePaths = new List<string>();
        private Thread LoadingThread;
        private Thread MailsThread;
        private Thread LoadItemsThread;
        private Thread GenerateTreeThread;

        public Dashboard()
        {
            InitializeComponent();
            session.Initialize();
        }

        /// <summary>
        /// Runs on GenerateTreeThread: sorts the views of the chosen databases as the search dialog does,
        /// converts every document into a temporary PST (a folder per view under a folder per database),
        /// fills the tree from those folders, then counts and lists the Inbox.
        /// </summary>
        private void RunGenerateTree()
        {
            TreeNode[] views = null;
            this.Invoke((MethodInvoker)delegate
            {
                treeViewMail.Nodes.Clear();
                mailList.Items.Clear();
                mails.Clear();
                LoadProgress.Visible = true;
                btnStop.Visible = true;
                views = SearchMails.BuildFolderTree(NSFFilePaths);
            });
            if (PST != null)
            {
                PST.Dispose();
            }
            PST = PersonalStorage.Create(Path.Combine(Path.GetTempPath(), "VelleRen " + Guid.NewGuid().ToString("N") + ".pst"), FileFormatVersion.Unicode);
            foreach (NSFTreeNode view in views)
            {
                NSFTreeNode node = AddFolder(view, PST.RootFolder);
                this.Invoke((MethodInvoker)delegate
                {
                    treeViewMail.Nodes.Add(node);
                    node.Expand();
                });
            }
            this.Invoke((MethodInvoker)delegate
            {
                LoadProgress.Visible = false;
                btnStop.Visible = false;
                NSFTreeNode inbox = treeViewMail.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<NSFTreeNode>()).FirstOrDefault(n => n.Title == "Inbox");
                if (inbox != null)
                {
                    // The Inbox is selected without raising AfterSelect: LoadMails lists it below.
                    treeViewMail.AfterSelect -= treeViewMail_AfterSelect;
                    treeViewMail.SelectedNode = inbox;
                    treeViewMail.AfterSelect += treeViewMail_AfterSelect;
                    ItemType = "Message";
                    mailCount = 0;
                    unreadCount = 0;
                    MailCount(PST.RootFolder);
                    StatusItems.Text = "ITEMS : " + mailCount;
                    StatusUnreadItems.Text = "UNREAD : " + unreadCount;
                }
            });
            MailsThread = new Thread(new ThreadStart(LoadMails));
            MailsThread.Start();
        }

        /// <summary>
        /// Makes the PST folder of a tree node and converts the documents of its view into it, choosing the
        /// conversion as the search and the export do; returns the node of the main window's tree.
        /// </summary>
        private NSFTreeNode AddFolder(NSFTreeNode view, FolderInfo parent)
        {
            FolderInfo pstFolder = parent.GetSubFolder(view.Title) ?? parent.AddSubFolder(view.Title);
            if (view.Tag != null)
            {
                NotesViewEntryCollection entries = session.GetDatabase("", view.Tag.ToString()).GetView(view.Name).AllEntries;
                for (int i = 1; i <= entries.Count; i++)
                {
                    try
                    {
                        NotesDocument document = entries.GetNthEntry(i).Document;
                        if (view.Tag.ToString().Contains("names"))
                            pstFolder.AddMessage(ToMapiContact(document));
                        else if (view.Text.Contains("Calendar"))
                            pstFolder.AddMessage(ToMapiCalendar(document));
                        else if (view.Tag.ToString().Contains("notebook"))
                            pstFolder.AddMessage(ToMapiNote(document));
                        else if (view.Name.Contains("To do's"))
                            pstFolder.AddMessage(ToMapiTask(document));
                        else
                            pstFolder.AddMessage(ToMapiMessage(document));
                    }
                    catch (Exception)
                    {
                        // A document that fails to convert is left out of the folder.
                    }
                }
                CalendarIdTable.Clear();
            }
            NSFTreeNode node = new NSFTreeNode(pstFolder.DisplayName + " (" + pstFolder.ContentCount + ")");
            node.Title = pstFolder.DisplayName;
            node.Tag = pstFolder.EntryIdString;
            node.ToolTipText = view.ToolTipText;
            foreach (NSFTreeNode child in view.Nodes)
            {
                node.Nodes.Add(AddFolder(child, pstFolder));
            }
            return node;
        }

        private void treeViewMail_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (LoadingThread != null && LoadingThread.IsAlive)
            {
                LoadingThread.Abort();
            }
            NSFTreeNode node = (NSFTreeNode)e.Node;
            folderName = node.Title;
            ItemType = string.IsNullOrEmpty(node.ToolTipText) ? "Message" : node.ToolTipText;
            contentCount = 0;
            ShowCount(PST.RootFolder, folderName);
            StatusItems.Text = "ITEMS : " + contentCount;
            StatusUnreadItems.Text = "UNREAD : " + folder.ContentUnreadCount;
            LoadingThread = new Thread(new ThreadStart(ShowItems));
            LoadingThread.Start();
        }

        /// <summary>Records the message for its row and returns the row, as the search dialog does for its list.</summary>
        private ListViewItem BuildList(MapiMessage mail)
        {
            mails.Add(mail);
            return SearchMails.BuildRow(mail);
        }

        private static List<NotesCIDImage> GetCIDImages(string body)
        {
            return SearchMails.GetCIDImages(body);
        }

        private static string ReplaceCharCodes(string str, string encoding)
        {
            return SearchMails.ReplaceCharCodes(str, encoding);
        }
    }
}
