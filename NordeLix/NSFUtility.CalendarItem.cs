/*
 * Builds an Aspose MapiCalendar from a Notes calendar document by reading its items one at a time
 * and copying each into the matching calendar property. Most reads sit in their own empty
 * try/catch, so an item that is missing or can't be converted leaves that property at its default
 * and the rest still run. When no start date comes through, the dates are taken from the repeat
 * items instead, using the CalendarIdTable field, which keeps its counts from one call to the
 * next. Attachments are extracted to a temp file that GetCalendarAttachmentTempPath names, read
 * back as bytes and then deleted.
 */
using System;
using Domino;
using System.IO;
using Aspose.Email.Mapi;

namespace NordeLix
{
    //To store utility methods for NSF files
    public partial class NSFUtility
    {
        /// <summary>
        /// To convert the notesdocument to MapiCalendaritem
        /// </summary>
        public MapiCalendar ToMapiCalendarItem(NotesDocument Mail)
        {
            MapiCalendar CalendarObj = new MapiCalendar();
            MapiRecipientCollection Recipients = new MapiRecipientCollection();
            string Organizer, apptType;
            bool Reminder = false;

            // for to
            try
            {
                // Both loops share one outer try, so if this cast throws, the optional-name loop
                // is skipped too. The inner try drops only the one name that fails.
                foreach (string requiredName in (object[])Mail.GetItemValue("INetRequiredNames"))
                {
                    try
                    {
                        if (requiredName != "")
                        {
                            // Only the "CN=" and "/O=" markers are removed, so "CN=Ann/O=Org" is
                            // added as "Ann/Org" with an empty second argument.
                            Recipients.Add(requiredName.Replace("CN=", "").Replace("/O=", "/"), "", MapiRecipientType.MAPI_TO);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                foreach (string optionalName in (object[])Mail.GetItemValue("INetOptionalNames"))
                {
                    try
                    {
                        if (optionalName != "")
                        {
                            Recipients.Add(optionalName.Replace("CN=", "").Replace("/O=", "/"), "", MapiRecipientType.MAPI_CC);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
            // organizer
            Organizer = DisplayString(Mail.GetItemValue("Principal")); // CN=Name/OU=Unit/O=Organization
            if (Organizer.Contains("CN="))
            {
                // Tracing the sample above: "CN=Name/OU=Unit/O=Organization" becomes
                // "Name/OU=Unit/Organization" after the first two replaces, then
                // "Name/Unit/Organization". "OU=" does not contain "O=", so the second replace
                // leaves it alone.
                Organizer = Organizer.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
            }
            // Runs whether or not the name had "CN=", so "Name/Unit/Organization" becomes
            // "Name@Unit@Organization".
            Organizer = Organizer.Replace("/", "@");

            // calendaritemtype
            apptType = DisplayString(Mail.GetItemValue("AppointmentType"));

            // The type string sets the third constructor argument. Any value other than "1" to
            // "4", including an empty one, falls through to "Appointment".
            if (apptType=="1"){
                CalendarObj = new MapiCalendar("", "", "Anniversary", new DateTime(), new DateTime());
            }   
            else if (apptType == "2"){
                CalendarObj = new MapiCalendar("", "", "All Day Event", new DateTime(), new DateTime());
                CalendarObj.IsAllDay = true;
            }   
            else if (apptType == "3"){
                // Only the meeting type receives the organizer and the recipients gathered above.
                // For every other type they are not used.
                CalendarObj = new MapiCalendar("", "", "Meeting", new DateTime(), new DateTime(), Organizer, Recipients);
            }   
            else if (apptType == "4"){
                CalendarObj = new MapiCalendar("", "", "Reminder", new DateTime(), new DateTime());
            }
            else{
                    CalendarObj = new MapiCalendar("", "", "Appointment", new DateTime(), new DateTime());
            }


            // ReminderSet
            Reminder = false;
            // ReminderSet is true when $Alarm holds 1, as Notes stores it, or parses as a boolean
            // true; any other or a missing value leaves the reminder off.
            CalendarObj.ReminderSet = DisplayString(Mail.GetItemValue("$Alarm")) == "1" || bool.TryParse(DisplayString(Mail.GetItemValue("$Alarm")), out Reminder) && Reminder;
            if (CalendarObj.ReminderSet)
            {
                try
                {
                    // If the offset does not parse, the exception skips the sound assignment below
                    // as well.
                    CalendarObj.ReminderDelta = int.Parse(DisplayString(Mail.GetItemValue("$AlarmOffset")));
                    CalendarObj.ReminderFileParameter = DisplayString(Mail.GetItemValue("$AlarmSound"));
                }
                catch (Exception)
                {
                }
            }

            // sequence
            try
            {
                // A missing or non-numeric SequenceNum leaves Sequence at its default.
                CalendarObj.Sequence = int.Parse(DisplayString(Mail.GetItemValue("SequenceNum")));
            }
            catch (Exception)
            {

            }

            // uid
            try
            {
                CalendarObj.Uid = DisplayString(Mail.GetItemValue("ApptUNID"));
            }
            catch (Exception)
            {

            }


            //categories
            try
            {
                // Every value of the Categories item is turned into a string. If the item is
                // absent or its Values aren't an object array, Categories keeps its default.
                CalendarObj.Categories = Array.ConvertAll((object[])Mail.GetFirstItem("Categories").Values, category => category.ToString());
            }
            catch (Exception)
            {

            }

            //body
            try
            {
                CalendarObj.Body = Mail.GetFirstItem("Body").Text;
            }
            catch (Exception)
            {

            }


            //location
            try
            {
                CalendarObj.Location = DisplayString(Mail.GetItemValue("Location"));
            }
            catch (Exception)
            {

            }


            //subject
            try
            {
                // The subject is set before the date section because the repeat logic below uses
                // it as part of its table key.
                CalendarObj.Subject = ConvertToUnicode(Mail.GetFirstItem("Subject").Text,"UTF-8");
            }
            catch (Exception)
            {

            }

            //================== Calendar Date section ===========
            // start date
            try
            {
                // The item text is parsed by Convert.ToDateTime and then converted to UTC with
                // ToUniversalTime.
                CalendarObj.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text).ToUniversalTime();
            }
            catch (Exception)
            {
            }


            // end date
            try
            {
                CalendarObj.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text).ToUniversalTime();
                // The ever-read flag shares this try, so it is set only when the end date parses.
                CalendarObj.SetMessageFlags(MapiMessageFlags.MSGFLAG_EVERREAD);
            }
            catch (Exception)
            {
            }

            // Reached when StartDateTime is missing or its text would not parse. The conversions
            // in this block are outside any try, so a failure here ends the method with an
            // exception.
            if (CalendarObj.StartDate == default(DateTime))
            {
                string RepeatDates = "";
                object[] RepeatsDisplay;
                string Repeats;
                RepeatsDisplay = (object[])Mail.GetItemValue("RepeatInstanceDates");

                Repeats = DisplayString(Mail.GetItemValue("Repeats"));


                // For repeating entries the key is the subject joined to every repeat instance
                // date. Documents of the same series therefore share one counter in
                // CalendarIdTable.
                if (Repeats == "1")
                {
                    foreach (object repDate in RepeatsDisplay)
                    {
                        RepeatDates += repDate.ToString();
                    }

                    if (CalendarIdTable.Contains(CalendarObj.Subject + RepeatDates))
                    {
                        // The stored count is passed as the index into the multi-valued date
                        // items. For three documents with the same key, the first call uses
                        // DisplayString and stores 1, the second uses index 1 and stores 2, and
                        // the third uses index 2. The result therefore depends on the order of the
                        // calls.
                        CalendarObj.StartDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)CalendarIdTable[CalendarObj.Subject + RepeatDates])).ToUniversalTime();
                        CalendarObj.EndDate = Convert.ToDateTime(DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)CalendarIdTable[CalendarObj.Subject + RepeatDates])).ToUniversalTime();
                        CalendarIdTable[CalendarObj.Subject + RepeatDates] = (int)CalendarIdTable[CalendarObj.Subject + RepeatDates] + 1;
                    }
                    else
                    {
                        CalendarIdTable.Add(CalendarObj.Subject + RepeatDates, 1);
                        CalendarObj.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime"))).ToUniversalTime();
                        CalendarObj.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime"))).ToUniversalTime();
                    }

                }
                else
                {
                    // A non-repeating entry takes its dates from the whole StartDateTime and
                    // EndDateTime items, read through DisplayString.
                    CalendarObj.StartDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("StartDateTime"))).ToUniversalTime();
                    CalendarObj.EndDate = Convert.ToDateTime(DisplayString(Mail.GetItemValue("EndDateTime"))).ToUniversalTime();
                }

            }

            //================== Calendar Date section End ===========

            // to extract attachment from Embedded object and add it to Calendar object
            if (Mail.HasEmbedded)
            {
                object[] fileNames;
                object[] items;
                items = (object[])Mail.Items;

                // to loop all items to check for file type
                for (int i = 0; i < items.Length; i++)
                {
                    // Only items named "$FILE" are handled. Their values are the attachment names
                    // that GetAttachment looks up.
                    NotesItem item = (NotesItem)items[i];

                    if (item.Name.Equals("$FILE"))
                    {
                        fileNames = (object[])item.Values;

                        for (int j = 0; j < fileNames.Length; j++)
                        {
                            string AttachmentName = Mail.GetAttachment(fileNames[j].ToString()).Name;
                            string TempFile = GetCalendarAttachmentTempPath(AttachmentName);
                            if (TempFile == null)
                            {
                                // A name the helper rejects is skipped, so that attachment is left
                                // out of the calendar.
                                continue;
                            }

                            Mail.GetAttachment(fileNames[j].ToString()).ExtractFile(TempFile);

                            // The bytes are read before the temp file is deleted on the next line,
                            // so this order must be kept.
                            CalendarObj.Attachments.Add(AttachmentName, File.ReadAllBytes(TempFile));

                            File.Delete(TempFile);
                        }
                    }
                }
            }

            return CalendarObj;
        }

        /// <summary>
        /// Returns a full path inside the system temp folder for the attachment's bare file name,
        /// or null if no such path can be made. Path.GetFileName drops any folder part, so
        /// "docs/report.pdf" becomes "report.pdf" under the temp folder.
        /// </summary>
        private static string GetCalendarAttachmentTempPath(string attachmentName)
        {
            string fileName = Path.GetFileName(attachmentName ?? "");
            if (fileName.Length == 0 || fileName == "." || fileName == "..")
            {
                return null;
            }
            string tempDir = Path.GetFullPath(Path.GetTempPath());
            // A trailing separator is added so that the StartsWith check below matches only paths
            // inside the folder and not a sibling folder whose name begins with the same text.
            if (!tempDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                tempDir += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(tempDir, fileName));
            // The prefix is compared without regard to case. A path that equals the folder itself
            // is rejected because it names no file.
            if (!fullPath.StartsWith(tempDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == tempDir.Length)
            {
                return null;
            }
            return fullPath;
        }
    }
}
