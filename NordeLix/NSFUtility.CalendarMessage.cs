/*
 * Converts a Notes calendar document into an Aspose MapiMessage. It collects invitees as To and Cc
 * recipients, builds a sender address from Principal, and picks the entry kind from
 * AppointmentType. It then copies alarm, sequence, UID, categories, body, location, subject and
 * dates, and most of these reads are guarded so that a failed read keeps the default. Repeating
 * entries whose start cannot be parsed take one instance from the shared CalendarIdTable, so the
 * order in which documents are converted decides which instance each one gets. Attachments pass
 * through temp files, and the calendar is saved as MSG and reloaded as a message.
 */
using System;
using System.IO;
using System.Linq;
using Domino;
using Aspose.Email;
using Aspose.Email.Mapi;
namespace NordeLix
{
    public partial class NSFUtility
    {

        
        public MapiMessage ToMapiCalendar(NotesDocument Mail)
        {
            MapiCalendar appt = new MapiCalendar();
            MapiRecipientCollection recipients = new MapiRecipientCollection();
      
            try
            {
                // If INetRequiredNames is missing or fails the cast, the outer try skips both
                // lists, while the inner try skips only one bad name. Names lose CN= and have /O=
                // turned into /, so "CN=user/O=org" becomes "user/org".
                foreach (string str in (object[])Mail.GetItemValue("INetRequiredNames"))
                {
                    try
                    {
                        if (str != "")
                        {
                            recipients.Add(str.Replace("CN=", "").Replace("/O=", "/"), "", Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                        }
                    }
                    catch (Exception e) { }
                }
                foreach (string str in (object[])Mail.GetItemValue("INetOptionalNames"))
                {
                    try
                    {
                        if (str != "")
                        {
                            recipients.Add(str.Replace("CN=", "").Replace("/O=", "/"), "", Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                        }
                    }
                    catch (Exception e) { }
                }

            }
            catch (Exception e) { }

            // CN= and O= are stripped and /OU= becomes /, then every remaining / becomes @, so
            // "CN=user/O=org" ends up as "user@org".
            string sendermail = DisplayString(Mail.GetItemValue("Principal"));
            if (sendermail.Contains("CN="))
            {
                sendermail = sendermail.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
               
            }
            sendermail = sendermail.Replace("/", "@");

            // Codes 1 to 4 choose the kind text passed as the third constructor argument. Only 3
            // passes the sender and recipients, so invitees are attached only to meetings, and
            // only 2 marks the entry all-day. Any other value gives Appointment.
            string apptType = DisplayString(Mail.GetItemValue("AppointmentType"));
            if (apptType == "1")
            {
                appt = new MapiCalendar("", "", "Anniversary", new DateTime(), new DateTime());
            }
            else if (apptType == "2")
            {
                appt = new MapiCalendar("", "", "All Day Event", new DateTime(), new DateTime());
                appt.IsAllDay = true;
            }
            else if (apptType == "3")
            {            
                appt = new MapiCalendar("", "", "Meeting", new DateTime(), new DateTime(),sendermail,recipients);

            }
            else if (apptType == "4")
            {
                appt = new MapiCalendar("", "", "Reminder", new DateTime(), new DateTime());
            }
            else
            {
                appt = new MapiCalendar("", "", "Appointment", new DateTime(), new DateTime());
            }

            bool result=false;
            // A reminder is set when $Alarm holds 1, as Notes stores it, or parses as a boolean true.
            // Anything else leaves ReminderSet false and the offset and sound are not read.
            appt.ReminderSet = DisplayString(Mail.GetItemValue("$Alarm")) == "1" || bool.TryParse(DisplayString(Mail.GetItemValue("$Alarm")), out result) && result;
            if (appt.ReminderSet)
            {
                try
                {
                    // Both reads share one try, so an unparsable offset also leaves the alarm
                    // sound unset.
                    appt.ReminderDelta = int.Parse(DisplayString(Mail.GetItemValue("$AlarmOffset")));
                    appt.ReminderFileParameter = DisplayString(Mail.GetItemValue("$AlarmSound"));
                }
                catch (Exception e) { }
            }
            try
            {
                appt.Sequence = int.Parse(DisplayString(Mail.GetItemValue("SequenceNum")));
            }
            catch (Exception e11) { }
            try
            {
                appt.Uid = DisplayString(Mail.GetItemValue("ApptUNID"));
            }
            catch (Exception e) { }
            try
            {
                appt.Categories = Array.ConvertAll((object[])Mail.GetFirstItem("Categories").Values, category => category.ToString());
            }
            catch (Exception e) { }
            try
            {
                appt.Body = Mail.GetFirstItem("Body").Text;
            }
            catch (Exception e) { }
            try
            {
                appt.Location = DisplayString(Mail.GetItemValue("Location"));
            }
            catch (Exception e2) { }
            try
            {
                appt.Subject = ConvertToUnicode(Mail.GetFirstItem("Subject").Text,"UTF-8");
            }
            catch (Exception e) { }
            try
            {
                // The date text is parsed in local culture and shifted to UTC. A multi-value or
                // missing item throws and leaves StartDate at its default, which the check further
                // down relies on.
                appt.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text).ToUniversalTime();
            }
            catch (Exception e) { }
            try
            {
                appt.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text).ToUniversalTime();
                // The submit flag is set only when the end date parsed.
                appt.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
            }
            catch (Exception e) { }
            // A default StartDate means the start could not be read directly. For repeating
            // entries (Repeats is 1), the key is the subject plus all RepeatInstanceDates joined
            // together. The first document with a key stores 1 and uses the full value. Later ones
            // read the instance at the stored index and then increment it, so a second document
            // with the same key gets index 1 and a third gets index 2. These dates are not shifted
            // to UTC.
            if (appt.StartDate == new DateTime())
            {
                string RepeatValues = "";
                object[] RepeatValue = (object[])Mail.GetItemValue("RepeatInstanceDates");
                string strrepeat = DisplayString(Mail.GetItemValue("Repeats"));
                if (strrepeat == "1")
                {
                    
                    foreach (object value in RepeatValue)
                    {
                        RepeatValues += value.ToString();
                    }
                    if (CalendarIdTable.Contains(appt.Subject + RepeatValues))
                    {
                        appt.StartDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[appt.Subject + RepeatValues]));
                        appt.EndDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[appt.Subject + RepeatValues]));
                        CalendarIdTable[appt.Subject + RepeatValues] = (int)CalendarIdTable[appt.Subject + RepeatValues] + 1;
                    }
                    else
                    {
                        CalendarIdTable.Add(appt.Subject + RepeatValues, 1);
                        appt.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                        appt.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                    }
                    
                }
                else
                {
                    appt.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime")));
                    appt.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime")));
                }

            }
            // Each value of a $FILE item names an attachment. It is extracted to the temp folder
            // under its file name, read back as bytes, then deleted.
            if (Mail.HasEmbedded)
            {
                object[] items = (object[])Mail.Items;
                for (int i = 0; i < items.Length; i++)
                {
                    if (((NotesItem)items[i]).Name.Equals("$FILE"))
                    { 
                        foreach (object value in (object[])((NotesItem)items[i]).Values)
                        {
                            string tempFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(Mail.GetAttachment(value.ToString()).Name));
                            Mail.GetAttachment(value.ToString()).ExtractFile(tempFile);
                            appt.Attachments.Add(Mail.GetAttachment(value.ToString()).Name,System.IO.File.ReadAllBytes(tempFile));
                            System.IO.File.Delete(tempFile);
                       
                        }
                    }
                }
            }
   
            // Saving to MSG and reloading turns the calendar into a MapiMessage. The stream must
            // be rewound before reading. The sender address is set on the reloaded message because
            // the calendar object has no equivalent field.
            MemoryStream stream = new MemoryStream();
            appt.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
            stream.Position = 0;
            MapiMessage message = MapiMessage.FromStream(stream);
  
            message.SenderEmailAddress = sendermail;
            return message;


        }
    }
}
