/*
 * Converts a Notes calendar document into an Aspose MapiCalendar, copying its body, location,
 * subject, times, reminder, sequence, UID, organizer, attendees and attached files. Most field
 * reads sit in their own try block, so a missing or unparsable item leaves that property at its
 * default and the rest still run. If the direct start-time read fails, repeating entries are
 * resolved through the shared CalendarIdTable, which counts how often each series has been seen.
 * Dates are converted to UTC once every read is done, and attachments pass through temporary files
 * before being copied in.
 */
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
            MapiCalendar calendar = new MapiCalendar();
            try
            {
                calendar.Body = Mail.GetFirstItem("Body").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                calendar.Location = DisplayString(Mail.GetItemValue("Location"));
            }
            catch (Exception)
            {
            }

            try
            {
                calendar.Subject = ConvertToUnicode(Mail.GetFirstItem("Subject").Text, "UTF-8");
            }
            catch (Exception)
            {
            }

            try
            {
                calendar.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text);
            }
            catch (Exception)
            {
            }

            try
            {
                calendar.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text);
                // The submit flag is set only when EndDateTime parses, because an exception on the
                // line above skips it.
                calendar.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
            }
            catch (Exception)
            {
            }

            // A still-default StartDate means the first item text did not parse, so the item
            // values are read instead; this block has no try, so its failures reach the caller.
            if (calendar.StartDate == default(DateTime))
            {
                string CalendarID = "";
                object[] dates = (object[])Mail.GetItemValue("RepeatInstanceDates");
                if (DisplayString(Mail.GetItemValue("Repeats")) == "1")
                {
                    foreach (var date in dates)
                    {
                        // Concatenating every instance date, then prefixing the subject, gives a
                        // key that identifies one repeating series.
                        CalendarID += date.ToString();
                    }
                    // The first document of a series stores 1 and uses the plain DisplayString
                    // values; the next one with the same key reads index 1 and stores 2, so
                    // successive documents take successive values.
                    if (CalendarIdTable.Contains(calendar.Subject + CalendarID))
                    {
                        calendar.StartDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[calendar.Subject + CalendarID]));
                        calendar.EndDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[calendar.Subject + CalendarID]));
                        CalendarIdTable[calendar.Subject + CalendarID] = (int)CalendarIdTable[calendar.Subject + CalendarID] + 1;
                    }
                    else
                    {
                        CalendarIdTable.Add(calendar.Subject + CalendarID, 1);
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

            bool reminder = false;
            // ReminderSet is true when $Alarm holds 1, as Notes stores it, or parses as a boolean
            // true; an empty or other value leaves it false.
            calendar.ReminderSet = DisplayString(Mail.GetItemValue("$Alarm")) == "1" || bool.TryParse(DisplayString(Mail.GetItemValue("$Alarm")), out reminder) && reminder;
            if (calendar.ReminderSet)
            {
                try
                {
                    // If the offset fails to parse, the sound parameter is skipped as well.
                    calendar.ReminderDelta = int.Parse(DisplayString(Mail.GetItemValue("$AlarmOffset")));
                    calendar.ReminderFileParameter = DisplayString(Mail.GetItemValue("$AlarmSound"));
                }
                catch (Exception)
                {
                }
            }
            try
            {
                calendar.Sequence = int.Parse(DisplayString(Mail.GetItemValue("SequenceNum")));
            }
            catch (Exception)
            {
            }

            try
            {
                calendar.Uid = DisplayString(Mail.GetItemValue("ApptUNID"));
            }
            catch (Exception)
            {
            }

            string strAttendees = "";
            string strPrincipal = DisplayString(Mail.GetItemValue("Principal"));
            // Distinguished names are flattened, e.g. "CN=Name/OU=Unit/O=Org" becomes
            // "Name/Unit/Org".
            if (strPrincipal.Contains("CN="))
            {
                strPrincipal = strPrincipal.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
            }
            // The organizer is appended even when Principal is empty.
            calendar.Subject = calendar.Subject + " ( Organizer :" + strPrincipal + " )";
            // Both dates are converted to UTC here, after every path that sets them, including the
            // repeating-series lookup.
            calendar.StartDate = calendar.StartDate.ToUniversalTime();
            calendar.EndDate = calendar.EndDate.ToUniversalTime();
            try
            {
                object[] Attendees = (object[])Mail.GetItemValue("INetRequiredNames");
                foreach (var Attendee in Attendees)
                {
                    try
                    {
                        // Each attendee is followed by ";", so a non-empty list ends with a
                        // semicolon.
                        strAttendees = strAttendees + Attendee.ToString() + ";";
                    }
                    catch (Exception)
                    {
                    }
                }

                strAttendees = strAttendees.Replace("CN=", "").Replace("/O=", "/");
                // Attendees are prepended to the body so they sit above the original text.
                calendar.Body = "Attendees : " + strAttendees + "\n\n" + calendar.Body;
            }
            catch (Exception)
            {
            }

            // Each value of a $FILE item names one attachment; it is extracted to a temp path,
            // read into memory, then deleted, so the delete must come after the read.
            if (Mail.HasEmbedded)
            {
                object[] items = (object[])Mail.Items;
                for (var i = 0; i < items.Length; i++)
                {
                    NotesItem item = (NotesItem)items[i];
                    if (item.Name.Equals("$FILE"))
                    {
                        object[] files = (object[])item.Values;
                        for (var j = 0; j < files.Length; j++)
                        {
                            string attachmentName = Mail.GetAttachment(files[j].ToString()).Name;
                            string tempFile = TempAttachmentPath(attachmentName);
                            Mail.GetAttachment(files[j].ToString()).ExtractFile(tempFile);
                            calendar.Attachments.Add(attachmentName, System.IO.File.ReadAllBytes(tempFile));
                            System.IO.File.Delete(tempFile);
                        }
                    }
                }
            }
            return calendar;
        }
    }
}
