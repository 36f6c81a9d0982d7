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
        public MapiNote ToMapiNoteItem(NotesDocument Mail)
        {
            MapiNote mapiMesssage = new MapiNote();
            object obj = Mail.Items;
            System.Array x = (System.Array)obj;
            for (int i = 0; i < x.Length; i++)
            {
                NotesItem item = (NotesItem)x.GetValue(i);
                if (item.Name == "Subject")
                    mapiMesssage.Subject = item.Text;
                if (item.Name == "EntryDateTime")
                    mapiMesssage.CreationDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "Body" || item.Name == "Comment")
                    mapiMesssage.Body = item.Text;
                if (item.Name == "Category")
                    mapiMesssage.Categories = new[] { item.Text };
            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem Docsubject in (object[])Mail.Items)
                {
                    if (Docsubject.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])Docsubject.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mapiMesssage.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }
            return mapiMesssage;
        }
        public MapiMessage ToMapiNote(NotesDocument Mail)
        {
            MapiNote mapiMesssage = new MapiNote();
            object obj = Mail.Items;
            System.Array x = (System.Array)obj;
            for (int i = 0; i < x.Length; i++)
            {
                NotesItem item = (NotesItem)x.GetValue(i);
                if (item.Name == "Subject")
                    mapiMesssage.Subject = item.Text;
                if (item.Name == "EntryDateTime")
                    mapiMesssage.CreationDate = Convert.ToDateTime(item.Text).ToUniversalTime();
                if (item.Name == "Body" || item.Name == "Comment")
                    mapiMesssage.Body = item.Text;
                if (item.Name == "Category")
                    mapiMesssage.Categories = new[] { item.Text };
            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem Docsubject in (object[])Mail.Items)
                {
                    if (Docsubject.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])Docsubject.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mapiMesssage.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }

            MemoryStream mmoStrMessage = new MemoryStream();
            mapiMesssage.Save(mmoStrMessage, NoteSaveFormat.Msg);
            mmoStrMessage.Position = 0;
            MapiMessage message = MapiMessage.FromStream(mmoStrMessage);
            return message;
        }
        public MapiTask ToMapiTaskItem(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();
            object obj = Mail.Items;
            System.Array x = (System.Array)obj;
            for (int i = 0; i < x.Length; i++)
            {
                NotesItem item = (NotesItem)x.GetValue(i);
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
                foreach (NotesItem Docsubject in (object[])Mail.Items)
                {
                    if (Docsubject.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])Docsubject.Values)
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
        public MapiMessage ToMapiTask(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();
            object obj = Mail.Items;
            System.Array x = (System.Array)obj;
            for (int i = 0; i < x.Length; i++)
            {
                NotesItem item = (NotesItem)x.GetValue(i);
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
                foreach (NotesItem Docsubject in (object[])Mail.Items)
                {
                    if (Docsubject.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])Docsubject.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mpTask.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }
            MemoryStream memoStrMessage = new MemoryStream();
            mpTask.Save(memoStrMessage, TaskSaveFormat.Msg);
            memoStrMessage.Position = 0;
            MapiMessage message = MapiMessage.FromStream(memoStrMessage);
            return message;
        }

        public ExchangeTask ToMapiETask(NotesDocument Mail)
        {
            MapiTask mpTask = new MapiTask();

            object obj = Mail.Items;
            System.Array x = (System.Array)obj;
            for (int i = 0; i < x.Length; i++)
            {
                NotesItem item = (NotesItem)x.GetValue(i);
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
                    mpTask.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
                }

            }
            if (Mail.HasEmbedded)
            {
                foreach (NotesItem Docsubject in (object[])Mail.Items)
                {
                    if (Docsubject.Name.Equals("$FILE"))
                    {
                        foreach (var filename in (object[])Docsubject.Values)
                        {
                            Mail.GetAttachment(filename.ToString()).ExtractFile(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                            mpTask.Attachments.Add(Mail.GetAttachment(filename.ToString()).Name,
                               System.IO.File.ReadAllBytes(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name)));
                            File.Delete(TempAttachmentPath(Mail.GetAttachment(filename.ToString()).Name));
                        }
                    }
                }//for attachments
            }

            ExchangeTask taskToAppend = new ExchangeTask();
            taskToAppend.Subject = mpTask.Subject;
            taskToAppend.StartDate = mpTask.StartDate;
            taskToAppend.DueDate = mpTask.DueDate;
            taskToAppend.Status = (ExchangeTaskStatus)mpTask.Status;
            taskToAppend.Body = mpTask.Body;
            taskToAppend.CompleteDate = mpTask.DateCompleted;

            ExchangeTask message = taskToAppend;
            foreach (MapiAttachment att in mpTask.Attachments)
            {
                message.Attachments.Add(new Aspose.Email.Attachment(new MemoryStream(att.Content), att.DisplayName));
            }
            return message;
        }
        public string DisplayString(object obj)
        {
            if(obj==null)
                return "null";

            else
            {
                Type t = obj.GetType();

                    return ((object[])obj)[0].ToString();

            }
        }

        public string DisplayStringByIndex(object o,int i)
        {
            if (o == null)
                return "null";

            else
            {
                Type t = o.GetType();

                return ((object[])o)[i].ToString();

            }
        }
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
