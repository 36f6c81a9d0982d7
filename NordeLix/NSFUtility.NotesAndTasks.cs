/*
 * Converts a Lotus Notes document into Aspose.Email note and task objects: plain MAPI items, MAPI
 * messages rebuilt from MSG bytes, or an Exchange task. Each converter walks the document's items
 * once and copies values into a new MapiNote or MapiTask, choosing the target field by item name.
 * When the document reports embedded objects, it then moves each file named in a $FILE item
 * through a temporary file on disk into the item's attachments. The Msg variants save the result
 * to a memory stream and load it back as a MapiMessage, while the Exchange variant copies chosen
 * fields onto an ExchangeTask; small helpers format Notes values, decode Base64 text and turn URLs
 * into HTML links.
 */
using System;
using System.Text;
using Domino;

using Aspose.Email.Calendar;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using System.Net.Mail;
using System.IO;
using Aspose.Email.Clients;
using System.Text.RegularExpressions;


namespace NordeLix
{
    public partial class NSFUtility
    {
        /// <summary>
        /// Builds a MapiNote from the document. Item names are compared exactly and
        /// case-sensitively. When a name occurs more than once, the last such item wins, and
        /// because Body and Comment both write Body, whichever comes later in item order decides
        /// the note text. Items with other names are ignored, and fields with no matching item keep
        /// their MapiNote defaults.
        /// </summary>
        public MapiNote ToMapiNoteItem(NotesDocument Mail)
        {
            MapiNote mapiNote = new MapiNote();
            System.Array items = (System.Array)Mail.Items;
            for (int i = 0; i < items.Length; i++)
            {
                NotesItem item = (NotesItem)items.GetValue(i);
                if (item.Name == "Subject")
                    mapiNote.Subject = item.Text;
                if (item.Name == "EntryDateTime")
                    mapiNote.CreationDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "Body" || item.Name == "Comment")
                    mapiNote.Body = item.Text;
                if (item.Name == "Category")
                    mapiNote.Categories = new[] { item.Text };
            }
            // Attachments are read only when the document reports embedded objects. File names
            // come from the values of every item named $FILE, so a document with several $FILE
            // items contributes the files of all of them.
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem notesItem in (object[])Mail.Items)
                {
                    if (notesItem.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])notesItem.Values)
                        {
                            // Each file is extracted to the path TempAttachmentPath gives for its
                            // name, read back in full as attachment content under that name, then
                            // deleted; the read has to come after the extract and before the
                            // delete.
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mapiNote.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }
            return mapiNote;
        }
        /// <summary>
        /// Uses the same field and attachment mapping as ToMapiNoteItem, but returns a MapiMessage
        /// built from the note's MSG bytes.
        /// </summary>
        public MapiMessage ToMapiNote(NotesDocument Mail)
        {
            MapiNote mapiNote = new MapiNote();
            System.Array items = (System.Array)Mail.Items;
            for (int i = 0; i < items.Length; i++)
            {
                NotesItem item = (NotesItem)items.GetValue(i);
                if (item.Name == "Subject")
                    mapiNote.Subject = item.Text;
                if (item.Name == "EntryDateTime")
                    mapiNote.CreationDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "Body" || item.Name == "Comment")
                    mapiNote.Body = item.Text;
                if (item.Name == "Category")
                    mapiNote.Categories = new[] { item.Text };
            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem notesItem in (object[])Mail.Items)
                {
                    if (notesItem.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])notesItem.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mapiNote.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }

            MemoryStream stream = new MemoryStream();
            mapiNote.Save(stream, NoteSaveFormat.Msg);
            // Saving leaves the stream at its end, so it is rewound to let FromStream read the
            // saved bytes from the start.
            stream.Position = 0;
            return MapiMessage.FromStream(stream);
        }
        /// <summary>
        /// Builds a MapiTask from the document. Subject, DueDateTime, status, Body, Category and
        /// CompletedDateTime must match exactly in case, while STARTDATETIME matches in any case,
        /// so StartDateTime or startdatetime also set the start date. Unlike the note converters,
        /// this one never reads a Comment item, and again the last item of a repeated name wins.
        /// </summary>
        public MapiTask ToMapiTaskItem(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();
            System.Array items = (System.Array)Mail.Items;
            for (int i = 0; i < items.Length; i++)
            {
                NotesItem item = (NotesItem)items.GetValue(i);
                if (item.Name == "Subject")
                    mpTask.Subject = item.Text;
                if (item.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                    mpTask.StartDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "DueDateTime")
                    mpTask.DueDate = (Convert.ToDateTime(item.Text).ToUniversalTime());
                if (item.Name == "status")
                {
                    string value = item.Text;
                    // Notes status text "2" becomes Completed and "0" becomes NotStarted; every
                    // other value, including "1" or an empty string, becomes InProgress.
                    mpTask.Status = value == "2" ? MapiTaskStatus.Completed : value == "0" ? MapiTaskStatus.NotStarted : MapiTaskStatus.InProgress;
                }
                if (item.Name == "Body")
                    mpTask.Body = item.Text;
                if (item.Name == "Category")
                    mpTask.Categories = new[] { item.Text };

                if (item.Name == "CompletedDateTime")
                    mpTask.DateCompleted = Convert.ToDateTime(item.Text).ToUniversalTime();

            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem notesItem in (object[])Mail.Items)
                {
                    if (notesItem.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])notesItem.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mpTask.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }
            return mpTask;
        }
        /// <summary>
        /// Uses the same field and attachment mapping as ToMapiTaskItem, returned as a MapiMessage
        /// loaded from the task's MSG bytes.
        /// </summary>
        public MapiMessage ToMapiTask(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();
            System.Array items = (System.Array)Mail.Items;
            for (int i = 0; i < items.Length; i++)
            {
                NotesItem item = (NotesItem)items.GetValue(i);
                if (item.Name == "Subject")
                    mpTask.Subject = item.Text;
                if (item.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                    mpTask.StartDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "DueDateTime")
                    mpTask.DueDate = (Convert.ToDateTime(item.Text).ToUniversalTime());
                if (item.Name == "status")
                {
                    string value = item.Text;
                    mpTask.Status = value == "2" ? MapiTaskStatus.Completed : value == "0" ? MapiTaskStatus.NotStarted : MapiTaskStatus.InProgress;
                }
                if (item.Name == "Body")
                    mpTask.Body = item.Text;
                if (item.Name == "Category")
                    mpTask.Categories = new[] { item.Text };

                if (item.Name == "CompletedDateTime")
                    mpTask.DateCompleted = Convert.ToDateTime(item.Text).ToUniversalTime();

            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem notesItem in (object[])Mail.Items)
                {
                    if (notesItem.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])notesItem.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mpTask.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }
            MemoryStream stream = new MemoryStream();
            mpTask.Save(stream, TaskSaveFormat.Msg);
            // Writing leaves the stream at its end, so Position goes back to 0 before the bytes
            // are read back.
            stream.Position = 0;
            return MapiMessage.FromStream(stream);
        }

        /// <summary>
        /// Builds a MapiTask with the same mapping as ToMapiTaskItem, then copies selected fields
        /// onto a new ExchangeTask, which is what the method returns.
        /// </summary>
        public ExchangeTask ToMapiETask(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();

            System.Array items = (System.Array)Mail.Items;
            for (int i = 0; i < items.Length; i++)
            {
                NotesItem item = (NotesItem)items.GetValue(i);
                if (item.Name == "Subject")
                    mpTask.Subject = item.Text;
                if (item.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                    mpTask.StartDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "DueDateTime")
                    mpTask.DueDate = (Convert.ToDateTime(item.Text).ToUniversalTime());
                if (item.Name == "status")
                {
                    string value = item.Text;
                    mpTask.Status = value == "2" ? MapiTaskStatus.Completed : value == "0" ? MapiTaskStatus.NotStarted : MapiTaskStatus.InProgress;
                }
                if (item.Name == "Body")
                    mpTask.Body = item.Text;
                if (item.Name == "Category")
                    mpTask.Categories = new[] { item.Text };

                if (item.Name == "CompletedDateTime")
                {
                    mpTask.DateCompleted = Convert.ToDateTime(item.Text).ToUniversalTime();
                    // A CompletedDateTime item also sets the submit flag on the intermediate
                    // MapiTask. That flag stays on mpTask, because only the properties assigned
                    // below reach the ExchangeTask.
                    mpTask.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
                }

            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem notesItem in (object[])Mail.Items)
                {
                    if (notesItem.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])notesItem.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mpTask.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }

            // Only subject, start, due and completion dates, status and body are transferred;
            // categories are not.
            ExchangeTask taskToAppend = new ExchangeTask();
            taskToAppend.Subject = mpTask.Subject;
            taskToAppend.StartDate = mpTask.StartDate;
            taskToAppend.DueDate = mpTask.DueDate;
            // The status is cast by its underlying numeric value rather than mapped by name.
            taskToAppend.Status = (ExchangeTaskStatus)mpTask.Status;
            taskToAppend.Body = mpTask.Body;
            taskToAppend.CompleteDate = mpTask.DateCompleted;
            foreach (MapiAttachment att in mpTask.Attachments)
            {
                // Each attachment's bytes are wrapped in a new MemoryStream and added under the
                // attachment's display name.
                taskToAppend.Attachments.Add(new Aspose.Email.Attachment(new MemoryStream(att.Content), att.DisplayName));
            }
            return taskToAppend;
        }
        /// <summary>
        /// Returns the text of the first element of a Notes value array, or the literal string
        /// "null" when obj is null. A non-null obj that is not an object[] throws
        /// InvalidCastException, an empty array throws IndexOutOfRangeException, and a null first
        /// element throws NullReferenceException.
        /// </summary>
        public string DisplayString(object obj)
        {
            if(obj==null)
                return "null";

            else
            {
                    return ((object[])obj)[0].ToString();

            }
        }

        /// <summary>
        /// Works like DisplayString but reads the zero-based element i; an i outside the array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public string DisplayStringByIndex(object o,int i)
        {
            if (o == null)
                return "null";

            else
            {
                return ((object[])o)[i].ToString();

            }
        }
        /// <summary>
        /// Decodes Base64 text to bytes and reads them as UTF-8; input that is not valid Base64
        /// throws FormatException. Every four Base64 characters yield up to three bytes.
        /// </summary>
        private string Base64Decode(string base64EncodedData) 
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        string ConvertUrlsToLinks(string msg)
        {
            string regex = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[&#95;.a-z0-9-]+\.[a-z0-9\/&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            return r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }
    }
}
