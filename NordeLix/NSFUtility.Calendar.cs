using System;
using Domino;
using Aspose.Email.Mapi;

namespace NordeLix
{
    // NordeLix.NSFUtility class contains methods to handle routines of extracting information from an NSF file
    public partial class NSFUtility
    {
        public MapiCalendar ToCalendar(NotesDocument Mail)
        {
            MapiCalendar SendMailTask = new MapiCalendar();
            try
            {
                SendMailTask.Body = Mail.GetFirstItem("Body").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                SendMailTask.Location = DisplayString(Mail.GetItemValue("Location"));
            }
            catch (Exception)
            {
            }

            try
            {
                SendMailTask.Subject = ConvertToUnicode(Mail.GetFirstItem("Subject").Text, "UTF-8");
            }
            catch (Exception)
            {
            }

            try
            {
                SendMailTask.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text);
            }
            catch (Exception)
            {
            }

            try
            {
                SendMailTask.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text);
                SendMailTask.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
            }
            catch (Exception)
            {
            }

            // A StartDate still at DateTime.MinValue means the StartDateTime item failed to parse
            // as one value, so it is read again item by item below.
            if (SendMailTask.StartDate == default(DateTime))
            {
                string CalendarID = "";
                object[] dates = (object[])Mail.GetItemValue("RepeatInstanceDates");
                if (DisplayString(Mail.GetItemValue("Repeats")) == "1")
                {
                    foreach (var date in dates)
                    {
                        CalendarID += date.ToString();
                    }
                    // Key is the subject joined with every repeat instance date, so each call with
                    // the same series takes the next index; the first call uses DisplayString and
                    // stores 1, and later calls use indexes 1, 2 and so on.
                    if (CalendarIdTable.Contains(SendMailTask.Subject + CalendarID))
                    {
                        SendMailTask.StartDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[SendMailTask.Subject + CalendarID]));
                        SendMailTask.EndDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[SendMailTask.Subject + CalendarID]));
                        // Advance the stored index so the next document of this series reads the
                        // next StartDateTime and EndDateTime values.
                        CalendarIdTable[SendMailTask.Subject + CalendarID] = (int)CalendarIdTable[SendMailTask.Subject + CalendarID] + 1;
                    }
                    else
                    {
                        CalendarIdTable.Add(SendMailTask.Subject + CalendarID, 1);
                        SendMailTask.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                        SendMailTask.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                    }
                }
                else
                {
                    SendMailTask.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                    SendMailTask.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                }
            }

            bool trumat = false;
            // ReminderSet is true when $Alarm holds 1, as Notes stores it, or parses as a boolean
            // true; an empty or other value leaves it false.
            SendMailTask.ReminderSet = DisplayString(Mail.GetItemValue("$Alarm")) == "1" || bool.TryParse(DisplayString(Mail.GetItemValue("$Alarm")), out trumat) && trumat;
            if (SendMailTask.ReminderSet)
            {
                try
                {
                    // If the offset does not parse, ReminderFileParameter is skipped too, since
                    // both sit in one try.
                    SendMailTask.ReminderDelta = int.Parse(DisplayString(Mail.GetItemValue("$AlarmOffset")));
                    SendMailTask.ReminderFileParameter = DisplayString(Mail.GetItemValue("$AlarmSound"));
                }
                catch (Exception)
                {
                }
            }
            try
            {
                SendMailTask.Sequence = int.Parse(DisplayString(Mail.GetItemValue("SequenceNum")));
            }
            catch (Exception)
            {
            }

            try
            {
                SendMailTask.Uid = DisplayString(Mail.GetItemValue("ApptUNID"));
            }
            catch (Exception)
            {
            }

            string strAttendees = "";
            string strPrincipal = DisplayString(Mail.GetItemValue("Principal"));
            // Strips the hierarchical name labels, e.g. "CN=Ann Lee/OU=Sales/O=Acme" becomes "Ann
            // Lee/Sales/Acme".
            if (strPrincipal.Contains("CN="))
            {
                strPrincipal = strPrincipal.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
            }
            // Runs even when Principal is empty, so the subject always gets the organizer suffix.
            SendMailTask.Subject = SendMailTask.Subject + " ( Organizer :" + strPrincipal + " )";
            // Dates are converted here after any fallback above, so both paths are shifted to UTC
            // once.
            SendMailTask.StartDate = SendMailTask.StartDate.ToUniversalTime();
            SendMailTask.EndDate = SendMailTask.EndDate.ToUniversalTime();
            try
            {
                object[] Attendees = (object[])Mail.GetItemValue("INetRequiredNames");
                foreach (var Attendee in Attendees)
                {
                    try
                    {
                        // Each attendee ends with ";", so the joined list always ends with a
                        // separator.
                        strAttendees = strAttendees + Attendee.ToString() + ";";
                    }
                    catch (Exception)
                    {
                    }
                }

                strAttendees = strAttendees.Replace("CN=", "").Replace("/O=", "/");
                // Attendees are put ahead of the existing body; if INetRequiredNames is not an
                // array the whole block is skipped and the body stays as it was.
                SendMailTask.Body = "Attendees : " + strAttendees + "\n\n" + SendMailTask.Body;
            }
            catch (Exception)
            {
            }

            if (Mail.HasEmbedded)
            {
                object[] NotesTagValues = (object[])Mail.Items;
                for (var i = 0; i < NotesTagValues.Length; i++)
                {
                    NotesItem NotesTagValue = (NotesItem)NotesTagValues[i];
                    // Only $FILE items list embedded file names; each name is looked up as an
                    // attachment of the document.
                    if (NotesTagValue.Name.Equals("$FILE"))
                    {
                        object[] files = (object[])NotesTagValue.Values;
                        for (var j = 0; j < files.Length; j++)
                        {
                            string attachmentName = Mail.GetAttachment(files[j].ToString()).Name;
                            string tempFile = TempAttachmentPath(attachmentName);
                            Mail.GetAttachment(files[j].ToString()).ExtractFile(tempFile);
                            SendMailTask.Attachments.Add(attachmentName, System.IO.File.ReadAllBytes(tempFile));
                            // The temp copy exists only to get the bytes and is deleted right
                            // after reading.
                            System.IO.File.Delete(tempFile);
                        }
                    }
                }
            }
            return SendMailTask;
        }
    }
}
