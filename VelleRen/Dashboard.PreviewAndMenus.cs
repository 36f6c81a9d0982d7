/*
 * Drives the dashboard's reading pane and menu commands for mail stores opened through
 * Aspose.Email. Folder walks recurse through FolderInfo subfolders and write their results into
 * shared form fields (folder, contentCount, mailCount, unreadCount), so callers set folderName
 * first and read those fields afterwards. Item loading is written to run off the UI thread and
 * marshals its control changes through Invoke. Selecting a row looks the item up in mails by the
 * row's position, and ItemType picks the tab and labels that show it. Menu handlers abort
 * background threads, reset the shared state, open dialogs and check the license before saving.
 */
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;

namespace VelleRen
{
    public partial class Dashboard : Form
    {
        #region Functions

        /// <summary>
        /// Adds one row to listViewAttachments per attachment, with an icon chosen from the file
        /// extension, and keeps the collection in MapiAttachmentList so the save handlers can index
        /// it by row position. It does not clear the list view itself;
        /// mailList_SelectedIndexChanged clears it first. An empty collection changes nothing,
        /// including MapiAttachmentList, which keeps whatever was stored before.
        /// </summary>
        private void ShowAttachments(MapiAttachmentCollection Attachments)
        {
            if (Attachments.Count > 0)
            {
                // Stored before any row is added, so row i of listViewAttachments and item i of
                // this collection always refer to the same attachment.
                MapiAttachmentList = Attachments;
                foreach (MapiAttachment attachment in Attachments)
                {
                    ListViewItem ListItemAttachment = new ListViewItem();
                    // Path.GetExtension keeps the leading dot, so "notes.txt" gives ".txt" and
                    // icon 0, while a name without an extension gives "" and icon 15. The
                    // comparisons below are case-sensitive, so "REPORT.PDF" yields ".PDF" and also
                    // falls through to 15.
                    string fileExtension = Path.GetExtension(attachment.DisplayName);
                    ListItemAttachment.Text = attachment.DisplayName;

                    // Each ImageIndex is a position in the list view's image list; the branches
                    // are tried in order, and the ".acc" branch matches any extension that starts
                    // with it, such as ".accdb".
                    if (fileExtension == ".txt")
                    { ListItemAttachment.ImageIndex = 0; }

                    else if (fileExtension == ".rtf")
                    { ListItemAttachment.ImageIndex = 1; }

                    else if (fileExtension == ".xml")
                    { ListItemAttachment.ImageIndex = 2; }

                    else if (fileExtension == ".html" || fileExtension == ".htm")
                    { ListItemAttachment.ImageIndex = 3; }

                    else if (fileExtension == ".png" || fileExtension == ".jpg" || fileExtension == ".jpeg" || fileExtension == ".gif" || fileExtension == ".tiff" || fileExtension == ".ico" || fileExtension == ".wmf" || fileExtension == ".bmp")
                    { ListItemAttachment.ImageIndex = 4; }

                    else if (fileExtension == ".mp3" || fileExtension == ".wma" || fileExtension == ".m4p" || fileExtension == ".aac")
                    { ListItemAttachment.ImageIndex = 5; }

                    else if (fileExtension == ".webm" || fileExtension == ".mp4" || fileExtension == ".avi" || fileExtension == ".flv" || fileExtension == ".vob" || fileExtension == ".3gp" || fileExtension == ".webm")
                    { ListItemAttachment.ImageIndex = 6; }

                    else if (fileExtension == ".doc" || fileExtension == ".docx")
                    { ListItemAttachment.ImageIndex = 7; }

                    else if (fileExtension == ".xls" || fileExtension == ".xlsx")
                    { ListItemAttachment.ImageIndex = 8; }

                    else if (fileExtension == ".ppt" || fileExtension == ".pptx" || fileExtension == ".pot" || fileExtension == ".pps")
                    { ListItemAttachment.ImageIndex = 9; }

                    else if (fileExtension.StartsWith(".acc"))
                    { ListItemAttachment.ImageIndex = 10; }

                    else if (fileExtension == ".ost" || fileExtension == ".pst" || fileExtension == ".msg" || fileExtension == ".oft")
                    { ListItemAttachment.ImageIndex = 11; }

                    else if (fileExtension == ".pdf")
                    { ListItemAttachment.ImageIndex = 12; }

                    else if (fileExtension == ".zip" || fileExtension == ".gz" || fileExtension == ".tgz")
                    { ListItemAttachment.ImageIndex = 13; }

                    else if (fileExtension == ".rar")
                    { ListItemAttachment.ImageIndex = 14; }

                    else
                    { ListItemAttachment.ImageIndex = 15; }

                    // Rows are appended in collection order; the Save As and double-click handlers
                    // turn the selected row's position back into an attachment index.
                    listViewAttachments.Items.Add(ListItemAttachment);
                }
            }
        }

        /// <summary>
        /// Sets the shared folderName that Search matches on, then reads the count from the folder
        /// Search stored. If no folder matches, folder still holds whatever an earlier search left
        /// there, and that count is reported.
        /// </summary>
        private void ShowCount(FolderInfo folderInfo, string folderName)
        {
            this.folderName = folderName;
            Search(folderInfo);
            contentCount = folder.ContentCount;
        }

        /// <summary>
        /// Runs Search once per name in mailfolders and adds each found folder's total and unread
        /// counts. mailCount and unreadCount are not reset here, so they must be zeroed beforehand;
        /// the close handlers do this. Example: Inbox with 10 items (2 unread) and Sent with 5 (0
        /// unread) add 15 and 2. A name that finds nothing adds the previously found folder's
        /// counts again.
        /// </summary>
        private void MailCount(FolderInfo folderInfo)
        {

            foreach (string mailFolder in mailfolders)
            {
                folderName = mailFolder;
                Search(folderInfo);
                mailCount += folder.ContentCount;
                unreadCount += folder.ContentUnreadCount;
            }
        }

        /// <summary>
        /// Depth-first walk that stores in folder a subfolder whose name equals folderName and
        /// whose EntryIdString equals the selected tree node's Tag, which tells apart two folders
        /// with the same name. A matched folder's own subfolders are not searched, siblings still
        /// are, and the last match wins. Each recursion level has its own try, so an exception ends
        /// only that level's loop and the parent goes on with its next sibling.
        /// </summary>
        private void Search(FolderInfo folderInfo)
        {
            try
            {
                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo subFolder in folderInfo.EnumerateFolders())
                    {
                        if (subFolder.DisplayName == folderName && treeViewMail.SelectedNode.Tag.ToString() == subFolder.EntryIdString)
                        {
                            folder = subFolder;
                        }
                        else
                        {
                            Search(subFolder);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds to contentCount the ContentCount of every subfolder whose name contains Name, as a
        /// case-sensitive substring, so "Inbox" counts both "Inbox" and "Old Inbox". Matched
        /// folders are not descended into, and contentCount is not reset, so the caller zeroes it
        /// first.
        /// </summary>
        private void SearchCount(FolderInfo folderInfo, string Name)
        {
            try
            {
                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo subFolder in folderInfo.EnumerateFolders())
                    {
                        if (subFolder.DisplayName.Contains(Name))
                        {
                            contentCount += subFolder.ContentCount;
                        }
                        else
                        {
                            SearchCount(subFolder, Name);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Finds every subfolder whose name contains folderName and appends its messages to
        /// mailList, recursing only into folders that do not match. Because of the substring match,
        /// several folders can feed the same list one after another, each with its own progress
        /// run. Any exception ends the walk at that level with no message shown.
        /// </summary>
        private void LoadItems(FolderInfo folderInfo)
        {
            try
            {
                if (folderInfo.HasSubFolders)
                {
                    foreach (FolderInfo subFolder in folderInfo.EnumerateFolders())
                    {
                        if (subFolder.DisplayName.Contains(folderName))
                        {
                            // Read on the calling thread into a local, so the delegate below only
                            // touches the progress bar.
                            int Count = subFolder.ContentCount;
                            this.Invoke((MethodInvoker)delegate
                            {
                                LoadProgress.Maximum = Count;
                            });
                            // Each message is added through its own Invoke, so the UI thread stays
                            // responsive between items and the progress bar advances once per row.
                            foreach (MapiMessage message in subFolder.EnumerateMapiMessages())
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    // Adds a row only while Value is below Maximum; this caps the
                                    // rows at the folder's ContentCount and keeps Value++ from
                                    // going past Maximum, which the ProgressBar rejects with an
                                    // exception. Example: Count 3 gives Values 0, 1 and 2 and
                                    // three rows; a fourth message would be skipped, and a Count
                                    // of 0 adds nothing.
                                    if (LoadProgress.Value < LoadProgress.Maximum)
                                    {
                                        mailList.Items.Add(BuildList(message));
                                        LoadProgress.Value++;
                                    }
                                });
                            }
                            this.Invoke((MethodInvoker)delegate
                            {
                                // Reset so the next matching folder's progress run starts from
                                // zero.
                                LoadProgress.Value = 0;
                            });
                        }
                        else
                        {
                            LoadItems(subFolder);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the progress bar and Stop button, walks the store from its root through ShowMails,
        /// then hides them again; both UI changes go through Invoke because this runs off the UI
        /// thread.
        /// </summary>
        private void LoadMails()
        {
            this.Invoke((MethodInvoker)delegate
            {
                LoadProgress.Visible = true;
                btnStop.Visible = true;
            });
            ShowMails(PST.RootFolder);
            this.Invoke((MethodInvoker)delegate
            {
                LoadProgress.Visible = false;
                btnStop.Visible = false;
            });
        }

        /// <summary>
        /// Clears the rows and mails together so row positions and list indices restart in step,
        /// then loads through LoadItems from the root folder. Selecting the first row afterwards
        /// raises mailList_SelectedIndexChanged, which shows that item in the reading pane.
        /// </summary>
        private void ShowItems()
        {
            this.Invoke((MethodInvoker)delegate
            {
                mailList.Items.Clear();
                mails.Clear();
                LoadProgress.Value = 0;
                LoadProgress.Visible = true;
                btnStop.Visible = true;
            });
            LoadItems(PST.RootFolder);
            this.Invoke((MethodInvoker)delegate
            {
                LoadProgress.Visible = false;
                btnStop.Visible = false;
                // With no rows loaded, nothing is selected and the status labels keep their
                // previous text.
                if (mailList.Items.Count > 0)
                {
                    mailList.Items[0].Selected = true;
                    StatusItems.Text = "ITEMS : " + mailList.Items.Count;
                    StatusUnreadItems.Text = "UNREAD : ";
                }
            });
        }

        /// <summary>
        /// Copies the stream from its current position to the end into memory and returns it as
        /// Base64, which turns every 3 bytes into 4 characters, for example 3 bytes into 4
        /// characters and 4 bytes into 8 with padding. The stream is neither rewound nor disposed
        /// here.
        /// </summary>
        public string ConvertToBase64(Stream stream)
        {
            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Shows the selected row in the reading pane: the row's position indexes mails, and
        /// ItemType decides how the item is cast and which tab opens (0 mail, 1 calendar, 2
        /// contact, 3 task, 4 note, 5 journal). A failed cast or any other exception lands in the
        /// catch block below.
        /// </summary>
        private void mailList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Cleared on every selection change, also when the selection becomes empty, so
                // attachments of the previous item never remain listed.
                listViewAttachments.Items.Clear();
                if (mailList.SelectedItems.Count > 0)
                {
                    // The position in mailList, not the selected index of any other list, is the
                    // key into mails.
                    int Index = mailList.Items.IndexOf(mailList.SelectedItems[0]);
                    if (ItemType == "Contacts")
                    {
                        // If the stored item is not a contact, this cast throws and the catch
                        // block clears the pane.
                        MapiContact addContact = (MapiContact)mails[Index].ToMapiMessageItem();
                        labelDate.Text = addContact.NameInfo.DisplayName;
                        labelSubject.Text = addContact.Telephones.PrimaryTelephoneNumber;
                        labelName.Text = " NAME : " + addContact.NameInfo.DisplayName;
                        labelPrimaryPhone.Text = "PRIMARY PHONE : " + addContact.Telephones.PrimaryTelephoneNumber;
                        labelMobilePhone.Text = "MOBILE PHONE : " + addContact.Telephones.MobileTelephoneNumber;
                        labelHome.Text = "HOME : " + addContact.Telephones.HomeTelephoneNumber;
                        labelBusiness.Text = "BUSINESS : " + addContact.Telephones.BusinessTelephoneNumber;
                        labelHomeAddress.Text = "HOME ADDRESS : " + addContact.PhysicalAddresses.HomeAddress.Address;
                        labelBusinessAddress.Text = "BUSINESS ADDRESS : " + addContact.PhysicalAddresses.WorkAddress.Address;
                        labelOther.Text = "OTHER ADDERSS : " + addContact.PhysicalAddresses.OtherAddress.Address;
                        labelEmails.Text = "E-Mails : " + addContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress;
                        labelEmails.Text += ";" + addContact.ElectronicAddresses.Email1.EmailAddress;
                        labelEmails.Text += ";" + addContact.ElectronicAddresses.Email2.EmailAddress;
                        labelEmails.Text += ";" + addContact.ElectronicAddresses.Email3.EmailAddress;
                        EMails.Text = addContact.PersonalInfo.Notes;
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[2];
                        // In this branch the label and the More link are hidden before the check,
                        // so the attachment label reappears only when the contact has attachments.
                        labelAttachments.Visible = false;
                        labelMore.Visible = false;
                        if (addContact.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(addContact.Attachments);
                        }
                    }
                    else if (ItemType == "Calendar")
                    {
                        // Date label shows the start as long date followed by long time, in the
                        // current culture's formats.
                        MapiCalendar addCalendar = (MapiCalendar)mails[Index].ToMapiMessageItem();
                        labelDate.Text = addCalendar.StartDate.ToLongDateString() + " " + addCalendar.StartDate.ToLongTimeString();
                        labelSubject.Text = "SUBJECT : " + addCalendar.Subject;
                        labelLocation.Text = "LOCATION : " + addCalendar.Location;
                        labelStartDate.Text = "START DATE : " + addCalendar.StartDate.ToLongDateString() + " " + addCalendar.StartDate.ToLongTimeString();
                        labelEndDate.Text = "END DATE : " + addCalendar.EndDate.ToLongDateString() + " " + addCalendar.EndDate.ToLongTimeString();
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[1];
                        if (addCalendar.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(addCalendar.Attachments);
                        }
                    }
                    else if (ItemType == "Note")
                    {
                        // The note body is handed to the notes viewer as document text.
                        MapiNote addNote = (MapiNote)mails[Index].ToMapiMessageItem();
                        labelDate.Text = addNote.CreationDate.ToLongDateString() + " " + addNote.CreationDate.ToLongTimeString();
                        labelSubject.Text = "SUBJECT : " + addNote.Subject;
                        NotesViewer.DocumentText = addNote.Body;
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[4];
                        if (addNote.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(addNote.Attachments);
                        }
                    }
                    else if (ItemType == "Task")
                    {
                        // Start and due dates use the same long date plus long time format as the
                        // date label.
                        MapiTask addTask = (MapiTask)mails[Index].ToMapiMessageItem();
                        labelDate.Text = addTask.StartDate.ToLongDateString() + " " + addTask.StartDate.ToLongTimeString();
                        labelSubject.Text = "SUBJECT : " + addTask.Subject;
                        labelStart.Text = "START : " + addTask.StartDate.ToLongDateString() + " " + addTask.StartDate.ToLongTimeString();
                        labelStatus.Text = "STATUS : " + addTask.Status;
                        labelDueDate.Text = "DUE DATE : " + addTask.DueDate.ToLongDateString() + " " + addTask.DueDate.ToLongTimeString();
                        labelPriority.Text = "PRIORITY : " + addTask.Sensitivity;
                        labelPercentage.Text = "PERCENTAGE COMPLETED : " + addTask.PercentComplete + "%";
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[3];
                        if (addTask.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(addTask.Attachments);
                        }
                    }
                    else if (ItemType == "Journal")
                    {
                        MapiJournal addJournal = (MapiJournal)mails[Index].ToMapiMessageItem();
                        labelDate.Text = addJournal.StartTime.ToLongDateString() + " " + addJournal.StartTime.ToLongTimeString();
                        labelSubject.Text = "SUBJECT : " + addJournal.Subject;
                        labelEntryType.Text = "ENTRY TYPE : " + addJournal;
                        labelStartJournal.Text = "START : " + addJournal.StartTime.ToLongDateString() + " " + addJournal.StartTime.ToLongTimeString();
                        labelEndJournal.Text = "END : " + addJournal.EndTime.ToLongDateString() + " " + addJournal.EndTime.ToLongTimeString();
                        labelDuration.Text = "DURATION : " + addJournal.Duration + " min.";
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[5];
                        if (addJournal.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(addJournal.Attachments);
                        }
                    }
                    else
                    {
                        // Converted to a MailMessage because that form exposes HtmlBody and
                        // LinkedResources, which the inline image step below needs; ConvertAsTnef
                        // = false is passed to ToMailMessage for this conversion.
                        MapiMessage outlookMail = (MapiMessage)mails[Index].ToMapiMessageItem();
                        MailMessage convertMail = outlookMail.ToMailMessage(new MailConversionOptions { ConvertAsTnef = false });
                        labelDate.Text = outlookMail.DeliveryTime.ToLongDateString() + " " + outlookMail.DeliveryTime.ToLongTimeString();
                        labelFrom.Text = "FROM : " + outlookMail.SenderName + " <" + outlookMail.SenderEmailAddress + ">";
                        labelTo.Text = "TO : " + outlookMail.DisplayTo;
                        labelCc.Text = "Cc : " + outlookMail.DisplayCc;
                        labelBcc.Text = "Bcc : " + outlookMail.DisplayBcc;
                        labelSubject.Text = "SUBJECT : " + outlookMail.Subject;
                        string htmlBody = convertMail.HtmlBody;
                        // Inline images referenced as cid: cannot be resolved by the viewer, so
                        // each linked resource is embedded as a data URI. Example: with a PNG
                        // resource whose ContentId is "abc", src="cid:abc" becomes
                        // src="data:image/png;base64,..." and the unquoted src=cid:abc becomes the
                        // same value with quotes added.
                        if (htmlBody.Contains("<img src=\"cid:") || htmlBody.Contains("<img src=cid:"))
                        {
                            string base64Image = "";
                            // Every linked resource is encoded, even one the body never
                            // references; Replace with an absent cid leaves the body unchanged.
                            foreach (LinkedResource img in convertMail.LinkedResources)
                            {
                                base64Image = ConvertToBase64(img.ContentStream);
                                // The choice of replacement text is made from the whole body, not
                                // per image, so a body containing any quoted cid reference uses
                                // the unquoted replacement text for all images.
                                if (htmlBody.Contains("<img src=\"cid:"))
                                {
                                    htmlBody = htmlBody.Replace("cid:" + img.ContentId, "data:" + img.ContentType.MediaType + ";base64," + base64Image);
                                }
                                else
                                {
                                    htmlBody = htmlBody.Replace("cid:" + img.ContentId, "\"data:" + img.ContentType.MediaType + ";base64," + base64Image + "\"");
                                }
                            }
                            MailViewer.DocumentText = htmlBody;
                        }
                        else
                        {
                            // Without cid references the body is taken from the MapiMessage's
                            // BodyHtml rather than the converted message.
                            MailViewer.DocumentText = outlookMail.BodyHtml;
                        }
                        // Attachments come from the converted MailMessage, not from the
                        // MapiMessage.
                        if (convertMail.Attachments.Count > 0)
                        {
                            labelAttachments.Visible = true;
                            attachmentList.Clear();
                            ShowAttachments(convertMail);
                        }
                        // The header panel with From, To, Cc and Bcc is shown only for this mail
                        // branch.
                        panelHeader.Visible = true;
                        tabControlNSF.SelectedTab = tabControlNSF.TabPages[0];
                    }
                }
            }
            catch (Exception)
            {
                // An item that cannot be shown leaves nothing of the item shown before.
                labelDate.Text = "";
                labelSubject.Text = "";
                panelHeader.Visible = false;
                MailViewer.DocumentText = "";
                tabControlNSF.SelectedTab = tabControlNSF.TabPages[0];
            }
        }

        #endregion

        #region Click Events

        /// <summary>
        /// Stops any loading before opening a search. With a tree loaded it opens the search dialog
        /// over the open files; with none it prompts, resets state and offers the browse dialog
        /// instead.
        /// </summary>
        private void toolStripSearch_Click(object sender, EventArgs e)
        {
            if (LoadingThread != null && LoadingThread.IsAlive)
            {
                LoadingThread.Abort();
                LoadProgress.Visible = false;
                btnStop.Visible = false;
            }
            if (MailsThread != null && MailsThread.IsAlive)
            {
                MailsThread.Abort();
                LoadProgress.Visible = false;
                btnStop.Visible = false;
            }
            if (treeViewMail.Nodes.Count > 0)
            {
                SearchMails search = new SearchMails(NSFFilePaths);
                search.ShowDialog();
                search.Dispose();
            }
            else
            {
                MessageBox.Show("Please Select An NSF File!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Counters and tree are reset because a new set of files is about to be read.
                contentCount = 0;
                mailCount = 0;
                treeViewMail.Nodes.Clear();
                if (LoadingThread != null && LoadingThread.IsAlive)
                {
                    LoadingThread.Abort();
                }
                if (MailsThread != null && MailsThread.IsAlive)
                {
                    MailsThread.Abort();
                }
                if (LoadItemsThread != null && LoadItemsThread.IsAlive)
                {
                    LoadItemsThread.Abort();
                }
                BrowseDialog browse = new BrowseDialog();
                if (browse.ShowDialog() == DialogResult.OK)
                {
                    NSFFilePaths = browse.NSFFiles;
                    // The tree is built on a new thread so this handler returns and the UI stays
                    // responsive while the files are read.
                    GenerateTreeThread = new Thread(new ThreadStart(RunGenerateTree));
                    GenerateTreeThread.Start();
                }
                browse.Dispose();
                toolStripClose.Enabled = true;
            }
        }

        /// <summary>
        /// Toggles the extra details panel.
        /// </summary>
        private void labelMore_Click(object sender, EventArgs e)
        {
            if (panelMore.Visible == false)
            {
                panelMore.Visible = true;
            }
            else
            {
                panelMore.Visible = false;
            }
        }

        /// <summary>
        /// Saves the selected row's message as .msg after the license check; a missing or demo
        /// license opens the activation dialog instead. The file name is prefilled with the message
        /// subject.
        /// </summary>
        private void saveAsMSGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow act = new ActivateNow();
                act.ShowDialog();
                act.Dispose();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MapiMessage mail = mails[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                saveFileDialog.Filter = ".msg|*.msg";
                saveFileDialog.FileName = mail.Subject;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mail.Save(saveFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Toggles between the attachments tab (6) and the mail tab (0).
        /// </summary>
        private void labelAttachments_Click(object sender, EventArgs e)
        {
            if (tabControlNSF.SelectedTab != tabControlNSF.TabPages[6])
            {
                tabControlNSF.SelectedTab = tabControlNSF.TabPages[6];
            }
            else
            {
                tabControlNSF.SelectedTab = tabControlNSF.TabPages[0];
            }
        }

        /// <summary>
        /// With nothing loaded it follows the same browse path as the search button. Otherwise
        /// checked rows are exported on their own, and with no checked rows the export dialog gets
        /// the whole file list.
        /// </summary>
        private void toolStripSave_Click(object sender, EventArgs e)
        {
            if (LoadingThread != null && LoadingThread.IsAlive)
            {
                LoadingThread.Abort();
                LoadProgress.Visible = false;
                btnStop.Visible = false;
            }
            if (MailsThread != null && MailsThread.IsAlive)
            {
                MailsThread.Abort();
                LoadProgress.Visible = false;
                btnStop.Visible = false;
            }
            if (treeViewMail.Nodes.Count <= 0)
            {
                MessageBox.Show("Please Select A PST File To Export", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                contentCount = 0;
                mailCount = 0;
                treeViewMail.Nodes.Clear();
                if (LoadingThread != null && LoadingThread.IsAlive)
                {
                    LoadingThread.Abort();
                }
                if (MailsThread != null && MailsThread.IsAlive)
                {
                    MailsThread.Abort();
                }
                if (LoadItemsThread != null && LoadItemsThread.IsAlive)
                {
                    LoadItemsThread.Abort();
                }
                BrowseDialog browse = new BrowseDialog();
                if (browse.ShowDialog() == DialogResult.OK)
                {
                    NSFFilePaths = browse.NSFFiles;
                    GenerateTreeThread = new Thread(new ThreadStart(RunGenerateTree));
                    GenerateTreeThread.Start();
                }
                browse.Dispose();
                toolStripClose.Enabled = true;
            }
            else
            {
                if (mailList.CheckedItems.Count > 0)
                {
                    List<MapiMessage> messageList = new List<MapiMessage>();
                    // CheckedIndices are row positions, which line up with positions in mails.
                    foreach (int index in mailList.CheckedIndices)
                    {
                        messageList.Add(mails[index]);
                    }
                    ExportSelected saveSelected = new ExportSelected(messageList);
                    saveSelected.ShowDialog();
                    saveSelected.Dispose();
                }
                else
                {
                    Form export = new Export(NSFFilePaths);
                    export.ShowDialog();
                    export.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves the selected attachment after the license check. When ItemType is "Message" the
        /// row indexes attachmentList; otherwise it indexes MapiAttachmentList, which
        /// ShowAttachments filled. The filter is built from the extension, so "report.pdf" gives
        /// ".pdf|*.pdf" with "report.pdf" as the suggested name.
        /// </summary>
        private void toolStripMenuItemSaveAs_Click(object sender, EventArgs e)
        {
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow act = new ActivateNow();
                act.ShowDialog();
                act.Dispose();
            }
            else
            {
                if (listViewAttachments.SelectedItems.Count > 0)
                {
                    if (ItemType == "Message")
                    {
                        Attachment saveAttachment = attachmentList[listViewAttachments.Items.IndexOf(listViewAttachments.SelectedItems[0])];
                        saveFileDialog.Filter = Path.GetExtension(saveAttachment.Name) + "|*" + Path.GetExtension(saveAttachment.Name);
                        saveFileDialog.FileName = Path.GetFileName(saveAttachment.Name);
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            saveAttachment.Save(saveFileDialog.FileName);
                        }
                    }
                    else
                    {
                        MapiAttachment saveAttachment = MapiAttachmentList[listViewAttachments.Items.IndexOf(listViewAttachments.SelectedItems[0])];
                        saveFileDialog.Filter = Path.GetExtension(saveAttachment.DisplayName) + "|*" + Path.GetExtension(saveAttachment.DisplayName);
                        saveFileDialog.FileName = Path.GetFileName(saveAttachment.DisplayName);
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            saveAttachment.Save(saveFileDialog.FileName);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Double-clicking an attachment runs the same license check and save steps as Save As.
        /// </summary>
        private void listViewAttachments_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow act = new ActivateNow();
                act.ShowDialog();
                act.Dispose();
            }
            else
            {
                if (listViewAttachments.SelectedItems.Count > 0)
                {
                    if (ItemType == "Message")
                    {
                        Attachment saveAttachment = attachmentList[listViewAttachments.Items.IndexOf(listViewAttachments.SelectedItems[0])];
                        saveFileDialog.Filter = Path.GetExtension(saveAttachment.Name) + "|*" + Path.GetExtension(saveAttachment.Name);
                        saveFileDialog.FileName = Path.GetFileName(saveAttachment.Name);
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            saveAttachment.Save(saveFileDialog.FileName);
                        }
                    }
                    else
                    {
                        MapiAttachment saveAttachment = MapiAttachmentList[listViewAttachments.Items.IndexOf(listViewAttachments.SelectedItems[0])];
                        saveFileDialog.Filter = Path.GetExtension(saveAttachment.DisplayName) + "|*" + Path.GetExtension(saveAttachment.DisplayName);
                        saveFileDialog.FileName = Path.GetFileName(saveAttachment.DisplayName);
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            saveAttachment.Save(saveFileDialog.FileName);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Opens the product web page through the shell's default handler.
        /// </summary>
        private void linkLabelWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.nordelix.example");
        }

        /// <summary>
        /// Saves the selected appointment as an .ics file; it requires a license, a selected row
        /// and ItemType "Calendar", and prefills the name with the subject.
        /// </summary>
        private void saveAsCalendaricsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow act = new ActivateNow();
                act.ShowDialog();
                act.Dispose();
            }
            else if (mailList.SelectedItems.Count == 0 || ItemType != "Calendar")
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MapiCalendar appointment = (MapiCalendar)mails[mailList.Items.IndexOf(mailList.SelectedItems[0])].ToMapiMessageItem();
                saveFileDialog.Filter = ".ics|*.ics";
                saveFileDialog.FileName = appointment.Subject;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog has already given the name the filter's extension.
                    appointment.Save(saveFileDialog.FileName, AppointmentSaveFormat.Ics);
                }
            }
        }

        /// <summary>
        /// Saves the selected contact as a vCard; it requires a license, a selected row and
        /// ItemType "Contacts", and prefills the name with the contact's display name.
        /// </summary>
        private void saveAsContactvcfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow act = new ActivateNow();
                act.ShowDialog();
                act.Dispose();
            }
            else if (mailList.SelectedItems.Count == 0 || ItemType != "Contacts")
            {
                MessageBox.Show("Please Select A File To Save!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MapiContact contact = (MapiContact)mails[mailList.Items.IndexOf(mailList.SelectedItems[0])].ToMapiMessageItem();
                saveFileDialog.Filter = ".vcf|*.vcf";
                saveFileDialog.FileName = contact.NameInfo.DisplayName;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog has already given the name the filter's extension.
                    contact.Save(saveFileDialog.FileName, ContactSaveFormat.VCard);
                }
            }
        }

        /// <summary>
        /// Clears the tree, list, lists and counters and hides the header and details panels;
        /// unlike the toolbar Close, it aborts no threads and leaves the status labels unchanged.
        /// </summary>
        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            treeViewMail.Nodes.Clear();
            mailList.Items.Clear();
            mailCount = 0;
            mails.Clear();
            attachmentList.Clear();
            contentCount = 0;
            unreadCount = 0;
            panelHeader.Visible = false;
            panelMore.Visible = false;
            MailViewer.DocumentText = "";
            tabControlNSF.SelectedTab = tabControlNSF.TabPages[0];
        }

        /// <summary>
        /// Aborts the loading threads before clearing, so a running loader cannot go on adding rows
        /// to the list after it is emptied. Then it resets lists, counters, viewer and status
        /// labels.
        /// </summary>
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (LoadingThread != null && LoadingThread.IsAlive)
            {
                LoadingThread.Abort();
            }
            if (MailsThread != null && MailsThread.IsAlive)
            {
                MailsThread.Abort();
            }
            panelMore.Visible = false;
            LoadProgress.Visible = false;
            btnStop.Visible = false;
            treeViewMail.Nodes.Clear();
            mailList.Items.Clear();
            mailCount = 0;
            mails.Clear();
            attachmentList.Clear();
            contentCount = 0;
            unreadCount = 0;
            MailViewer.DocumentText = "";
            StatusItems.Text = "ITEMS : ";
            StatusUnreadItems.Text = "UNREAD : ";
            tabControlNSF.SelectedTab = tabControlNSF.TabPages[0];
        }

        /// <summary>
        /// Opens the purchase page through the shell's default handler.
        /// </summary>
        private void toolStripBuy_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.nordelix.example/nsf-to-pst-converter/purchase.php");
        }

        /// <summary>
        /// Opens the activation dialog regardless of the current license state.
        /// </summary>
        private void toolStripActivate_Click(object sender, EventArgs e)
        {
            ActivateNow act = new ActivateNow();
            act.ShowDialog();
            act.Dispose();
        }

        /// <summary>
        /// Shows the about dialog modally and disposes it after it closes.
        /// </summary>
        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About_NordeLix aboutDialog = new About_NordeLix();
            aboutDialog.ShowDialog();
            aboutDialog.Dispose();
        }

        /// <summary>
        /// Opens the how-it-works page through the shell's default handler.
        /// </summary>
        private void softwareGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.nordelix.example/nsf-to-pst-converter/how-it-works.php");
        }

        /// <summary>
        /// Aborts every loading thread that has been created and hides the progress controls. Rows
        /// loaded so far stay, and the first one is selected so the pane shows it.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (LoadingThread != null)
            {
                LoadingThread.Abort();
            }
            if (LoadItemsThread != null)
            {
                LoadItemsThread.Abort();
            }
            if (MailsThread != null)
            {
                MailsThread.Abort();
            }
            LoadProgress.Visible = false;
            btnStop.Visible = false;
            if (mailList.Items.Count > 0)
            {
                mailList.Items[0].Selected = true;
            }
        }
        #endregion

        #region Resize

        /// <summary>
        /// Switches between two fixed layouts: Normal recenters the window and uses the smaller
        /// sizes, while any other state, minimized included, uses the wider ones. The details panel
        /// always takes the tab control's width, and the progress bar's left margin moves it right
        /// along the status strip.
        /// </summary>
        private void Dashboard_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                CenterToScreen();
                tabControlNSF.Size = new Size(269, 240);
                labelAttachments.Location = new Point(200, 16);
                tabControlNSF.Location = new Point(0, 110);
                linkLabelWebsite.Location = new Point(650, 24);
                panelMore.Size = new Size(tabControlNSF.Width, 115);
                LoadProgress.Margin = new Padding(300, 1, 3, 1);
            }
            else
            {
                tabControlNSF.Size = new Size(269, 490);
                labelAttachments.Location = new Point(420, 14);
                linkLabelWebsite.Location = new Point(1200, 24);
                panelMore.Size = new Size(tabControlNSF.Width, 115);
                LoadProgress.Margin = new Padding(700, 1, 3, 1);
            }
        }
        #endregion
    }
}
