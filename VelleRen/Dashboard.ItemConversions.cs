/*
 * Converts Notes documents read through the Domino library into Aspose.Email MAPI messages for
 * contacts, calendar entries, notes and tasks, and fills the dashboard's mail and attachment
 * lists. Each ToMapi method reads named items and copies them onto an Aspose MAPI object. It then
 * copies every "$FILE" attachment through a temporary file, saves the object as MSG into a
 * MemoryStream and reloads it as a MapiMessage, so callers always get one type. The calendar
 * conversion keeps CalendarIdTable across calls to choose which occurrence of a repeating entry to
 * use, so its results depend on the order documents are converted. ShowMails walks subfolders and
 * sends list and progress-bar updates to the form's thread with Invoke. ShowAttachments records
 * each attachment in attachmentList and adds a list-view row whose icon is chosen by file
 * extension.
 */
namespace VelleRen
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;

    using Aspose.Email.Mail;
    using Aspose.Email.Outlook;
    using Aspose.Email.Outlook.Pst;

    using Domino;

    public partial class Dashboard : Form
    {
        /// <summary>
        /// Builds a contact from a person document. Each field is copied in its own try block, so
        /// an item that is missing, unreadable or not convertible leaves only that field unset
        /// while the remaining blocks still run. Later assignments to the same property overwrite
        /// earlier ones, so the order of the blocks decides which item wins.
        /// </summary>
        private MapiMessage ToMapiContact(NotesDocument Mail)
        {
            var contact = new MapiContact();
            try
            {
                // Body goes through DisplayString on the item's value rather than the first item's
                // Text, which every other contact field reads.
                contact.Body = this.DisplayString(Mail.GetItemValue("Body"));
            }
            catch (Exception)
            {
            }

            // The Nickname set here is replaced further down if AltFullNameSort can be read, so
            // ShortName only remains when that later block fails.
            try
            {
                contact.NameInfo.Nickname = Mail.GetFirstItem("ShortName").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ProfessionalInfo.CompanyName = Mail.GetFirstItem("CompanyName").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ProfessionalInfo.Title = Mail.GetFirstItem("JobTitle").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ProfessionalInfo.DepartmentName = Mail.GetFirstItem("Department").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PersonalInfo.Location = Mail.GetFirstItem("Location").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PersonalInfo.Notes = Mail.GetFirstItem("Comment").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ProfessionalInfo.Assistant = Mail.GetFirstItem("Assistant").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ProfessionalInfo.ManagerName = Mail.GetFirstItem("Manager").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PersonalInfo.SpouseName = Mail.GetFirstItem("Spouse").Text;
            }
            catch (Exception)
            {
            }

            // The same OfficePhoneNumber text fills both the business number here and the primary
            // number in the next block.
            try
            {
                contact.Telephones.BusinessTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.PrimaryTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.BusinessFax.FaxNumber = Mail.GetFirstItem("OfficeFAXPhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.MobileTelephoneNumber = Mail.GetFirstItem("CellPhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.HomeTelephoneNumber = Mail.GetFirstItem("PhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.HomeFax.FaxNumber = Mail.GetFirstItem("HomeFAXPhoneNumber").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PersonalInfo.PersonalHomePage = Mail.GetFirstItem("WebSite").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.PostalCode = Mail.GetFirstItem("OfficeZIP").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.Country = Mail.GetFirstItem("OfficeCountry").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.PostalCode = Mail.GetFirstItem("Zip").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Country = Mail.GetFirstItem("country").Text;
            }
            catch (Exception)
            {
            }

            // Convert.ToDateTime parses the item's Text with the current culture; text it cannot
            // parse throws, and the birthday keeps its default value.
            try
            {
                contact.Events.Birthday = Convert.ToDateTime(Mail.GetFirstItem("Birthday").Text);
            }
            catch (Exception)
            {
            }

            try
            {
                contact.NameInfo.DisplayName = Mail.GetFirstItem("FullName").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.OtherTelephoneNumber = Mail.GetFirstItem("MiscPhone1").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.PagerTelephoneNumber = Mail.GetFirstItem("PersPager").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Events.WeddingAnniversary = Convert.ToDateTime(Mail.GetFirstItem("Anniversary").Text);
            }
            catch (Exception)
            {
            }

            // This second write to Nickname overrides the ShortName value set near the top
            // whenever AltFullNameSort can be read.
            try
            {
                contact.NameInfo.Nickname = Mail.GetFirstItem("AltFullNameSort").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.NameInfo.Generation = Mail.GetFirstItem("Suffix").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.Street = Mail.GetFirstItem("OfficeStreetAddress").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.City = Mail.GetFirstItem("OfficeCity").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.StateOrProvince = Mail.GetFirstItem("OfficeState").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Street = Mail.GetFirstItem("StreetAddress").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.City = Mail.GetFirstItem("City").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.StateOrProvince = Mail.GetFirstItem("State").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.NameInfo.GivenName = Mail.GetFirstItem("FirstName").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.NameInfo.Initials = Mail.GetFirstItem("MiddleInitial").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.NameInfo.Surname = Mail.GetFirstItem("LastName").Text;
            }
            catch (Exception)
            {
            }

            // MailAddress is copied into the default address and into Email1 and Email2, so all
            // three hold the same value.
            try
            {
                contact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.Email1.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.Email2.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.Email3.EmailAddress = Mail.GetFirstItem("miscPhone2").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.AssistantTelephoneNumber = Mail.GetFirstItem("PhoneNumber_8").Text;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.Telephones.Home2TelephoneNumber = Mail.GetFirstItem("PhoneNumber_10").Text;
            }
            catch (Exception)
            {
            }

            // The next ten blocks assemble each full address from the parts set above, so they
            // must stay after those parts. With string concatenation a null part adds nothing but
            // its separator stays. Example: Street "1 Main St", City "Springfield", State "IL",
            // PostalCode "62701", Country "US" give "1 Main St, Springfield, IL-62701, US".
            try
            {
                contact.PhysicalAddresses.WorkAddress.Address = contact.PhysicalAddresses.WorkAddress.Street;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.Address = contact.PhysicalAddresses.WorkAddress.Address + ", " + contact.PhysicalAddresses.WorkAddress.City;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.Address = contact.PhysicalAddresses.WorkAddress.Address + ", " + contact.PhysicalAddresses.WorkAddress.StateOrProvince;
            }
            catch (Exception)
            {
            }

            try
            {
                // The postal code is joined with a hyphen instead of a comma, so it attaches
                // directly to the state.
                contact.PhysicalAddresses.WorkAddress.Address = contact.PhysicalAddresses.WorkAddress.Address + "-" + contact.PhysicalAddresses.WorkAddress.PostalCode;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.WorkAddress.Address = contact.PhysicalAddresses.WorkAddress.Address + ", " + contact.PhysicalAddresses.WorkAddress.Country;
            }
            catch (Exception)
            {
            }

            // The home address is built from the home parts in the same order and with the same
            // separators as the work address.
            try
            {
                contact.PhysicalAddresses.HomeAddress.Address = contact.PhysicalAddresses.HomeAddress.Street;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Address = contact.PhysicalAddresses.HomeAddress.Address + ", " + contact.PhysicalAddresses.HomeAddress.City;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Address = contact.PhysicalAddresses.HomeAddress.Address + ", " + contact.PhysicalAddresses.HomeAddress.StateOrProvince;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Address = contact.PhysicalAddresses.HomeAddress.Address + "-" + contact.PhysicalAddresses.HomeAddress.PostalCode;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.PhysicalAddresses.HomeAddress.Address = contact.PhysicalAddresses.HomeAddress.Address + ", " + contact.PhysicalAddresses.HomeAddress.Country;
            }
            catch (Exception)
            {
            }

            try
            {
                contact.ElectronicAddresses.UseAutocomplete = true;
            }
            catch (Exception)
            {
            }

            // Attachments are copied only when the document reports embedded objects. The whole
            // item list is scanned for items named "$FILE", and each of their values is passed as
            // text to GetAttachment.
            if (Mail.HasEmbedded)
            {
                var items = (System.Array)Mail.Items;
                for (var itemIndex = 0; itemIndex < items.Length; itemIndex++)
                {
                    var notesItem = (NotesItem)items.GetValue(itemIndex);

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        // One "$FILE" item can carry several values, and each value is handled as
                        // a separate attachment.
                        var vals = (Array)(notesItem.Values);
                        for (var valIndex = 0; valIndex < vals.Length; valIndex++)
                        {
                            // Each attachment is extracted to a temp file named after it, read
                            // back as bytes into the contact and then deleted. All three steps
                            // rebuild the same path with GetTempFilePath, so attachments that
                            // share a file name reuse one temp file, one after another.
                            Mail.GetAttachment(vals.GetValue(valIndex).ToString()).ExtractFile(
                                GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));

                            contact.Attachments.Add(
                                Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name,
                                File.ReadAllBytes(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name)));

                            // Deleting right after the read keeps the temp folder from collecting
                            // extracted files, but it runs only if the extract and read above did
                            // not throw.
                            File.Delete(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));
                        }
                    }
                }
            }

            // Saving as MSG into memory and reloading from that stream turns the contact into a
            // MapiMessage, the common return type of all four conversions.
            var cstream = new MemoryStream();
            contact.Save(cstream, ContactSaveFormat.Msg);
            return MapiMessage.FromStream(cstream);
        }

        /// <summary>
        /// Builds an appointment from a calendar document. Fields are first read from single items.
        /// When the start date cannot be parsed that way, it falls back to multi-valued date items
        /// and uses CalendarIdTable to choose which value of a repeating entry applies. The subject
        /// gains the organizer, the body gains the required attendees, and the organizer also
        /// becomes the sender address of the returned message.
        /// </summary>
        private MapiMessage ToMapiCalendar(NotesDocument Mail)
        {
            // The using block disposes the calendar object after the MapiMessage has been created
            // from its saved bytes.
            using (var mapiCalendar = new MapiCalendar())
            {
                try
                {
                    mapiCalendar.Body = Mail.GetFirstItem("Body").Text;
                }
                catch (Exception)
                {
                }

                try
                {
                    // Location goes through DisplayString on the item value, while the other
                    // fields in this group read the first item's Text.
                    mapiCalendar.Location = this.DisplayString(Mail.GetItemValue("Location"));
                }
                catch (Exception)
                {
                }

                try
                {
                    mapiCalendar.Subject = Mail.GetFirstItem("Subject").Text;
                }
                catch (Exception)
                {
                }

                try
                {
                    mapiCalendar.StartDate = Convert.ToDateTime(Mail.GetFirstItem("StartDateTime").Text);
                }
                catch (Exception)
                {
                }

                try
                {
                    mapiCalendar.EndDate = Convert.ToDateTime(Mail.GetFirstItem("EndDateTime").Text);
                    // The submit flag shares a try block with the end-date parse, so it is set
                    // only when that parse succeeds.
                    mapiCalendar.SetMessageFlags(MapiMessageFlags.MSGFLAG_SUBMIT);
                }
                catch (Exception)
                {
                }

                // A StartDate still at DateTime's default means the Text parse above failed. This
                // fallback is outside any try block, so an exception here leaves the method.
                if (mapiCalendar.StartDate == default(DateTime))
                {
                    var dtstr = string.Empty;
                    // dt holds the repeat instance dates; their string forms are joined into dtstr
                    // only for repeating entries.
                    var dt = (Array)Mail.GetItemValue("RepeatInstanceDates");
                    var isRecurring = this.DisplayString(Mail.GetItemValue("Repeats"));
                    // Repeats equal to "1" marks a repeating entry. Any other value takes the
                    // first start and end values shown by DisplayString.
                    if (isRecurring == "1")
                    {
                        // The subject plus the concatenated instance dates form the key, so
                        // documents with the same subject and the same instance list share one
                        // counter.
                        foreach (var b in dt)
                        {
                            dtstr += b.ToString();
                        }

                        // The key uses the subject before the organizer suffix is appended further
                        // down, so that append must stay after this block or the keys would
                        // change.
                        if (this.CalendarIdTable.Contains(mapiCalendar.Subject + dtstr))
                        {
                            // A key already seen uses its counter as the index of the start and
                            // end values. Example: three documents with the same key get the first
                            // values (counter stored as 1), then index 1 (counter becomes 2), then
                            // index 2 (counter becomes 3).
                            mapiCalendar.StartDate = Convert.ToDateTime(
                                this.DisplayStringByIndex(Mail.GetItemValue("StartDateTime"), (int)this.CalendarIdTable[mapiCalendar.Subject + dtstr]));
                            mapiCalendar.EndDate = Convert.ToDateTime(
                                this.DisplayStringByIndex(Mail.GetItemValue("EndDateTime"), (int)this.CalendarIdTable[mapiCalendar.Subject + dtstr]));
                            // Incrementing after use makes the next document with this key take
                            // the following value.
                            this.CalendarIdTable[mapiCalendar.Subject + dtstr] = (int)this.CalendarIdTable[mapiCalendar.Subject + dtstr] + 1;
                        }
                        else
                        {
                            // On the first sight of a key, 1 is stored, so the next document with
                            // this key reads index 1.
                            this.CalendarIdTable.Add(mapiCalendar.Subject + dtstr, 1);
                            mapiCalendar.StartDate = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("StartDateTime")));
                            mapiCalendar.EndDate = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("EndDateTime")));
                        }
                    }
                    else
                    {
                        mapiCalendar.StartDate = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("StartDateTime")));
                        mapiCalendar.EndDate = Convert.ToDateTime(this.DisplayString(Mail.GetItemValue("EndDateTime")));
                    }
                }

                var attendees = string.Empty;
                // Principal supplies the organizer. A hierarchical name containing "CN=" has its
                // labels stripped.
                var organizer = this.DisplayString(Mail.GetItemValue("Principal"));
                if (organizer.Contains("CN="))
                {
                    // Example of the replacement order: "CN=A B/OU=Sales/O=Org" becomes "A
                    // B/OU=Sales/Org" after the first two replacements, then "A B/Sales/Org".
                    organizer = organizer.Replace("CN=", string.Empty).Replace("O=", string.Empty).Replace("/OU=", "/");
                }

                // The subject is changed whatever happened above; a null subject concatenates as
                // empty, which leaves only the organizer part.
                mapiCalendar.Subject = mapiCalendar.Subject + " ( Organizer :" + organizer + " )";
                // Any failure while reading or casting RequiredAttendees leaves the body without
                // an attendee line.
                try
                {
                    var requiredAttendees = Mail.GetItemValue("RequiredAttendees");
                    foreach (var attendee in (Array)requiredAttendees)
                    {
                        try
                        {
                            // Each attendee is followed by ";", so the list ends with a trailing
                            // semicolon, e.g. "CN=A/O=Org" ends up as "A/Org;".
                            attendees = attendees + attendee.ToString() + ";";
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Only "CN=" and "/O=" are stripped here, unlike for the organizer, so any
                    // "OU=" labels stay in attendee names.
                    attendees = attendees.Replace("CN=", string.Empty).Replace("/O=", "/");
                    // The attendee line goes before the existing body and is separated from it by
                    // a blank line.
                    mapiCalendar.Body = "Attendees : " + attendees + "\n\n" + mapiCalendar.Body;
                }
                catch (Exception)
                {
                }

                // Attachments are copied as for contacts: extracted to a temp file, read as bytes
                // into the appointment, then deleted.
                if (Mail.HasEmbedded)
                {
                    var items = (Array)Mail.Items;
                    for (var itemIndex = 0; itemIndex < items.Length; itemIndex++)
                    {
                        var notesItem = (NotesItem)items.GetValue(itemIndex);

                        if (notesItem.Name.Equals("$FILE"))
                        {
                            var vals = (Array)(notesItem.Values);
                            for (var valIndex = 0; valIndex < vals.Length; valIndex++)
                            {
                                Mail.GetAttachment(vals.GetValue(valIndex).ToString()).ExtractFile(
                                    GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));

                                mapiCalendar.Attachments.Add(
                                    Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name,
                                    File.ReadAllBytes(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name)));

                                File.Delete(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));
                            }
                        }
                    }
                }

                // The appointment is saved and reloaded before the sender is set, so the organizer
                // address is stored only on the returned message, not on the calendar object.
                var cstream = new MemoryStream();
                mapiCalendar.Save(cstream, AppointmentSaveFormat.Msg);
                var mapiMessageCalendar = MapiMessage.FromStream(cstream);
                mapiMessageCalendar.SenderEmailAddress = organizer;
                return mapiMessageCalendar;
            }
        }

        /// <summary>
        /// Builds a note by scanning every item once with exact, case-sensitive name matches.
        /// Unlike the contact, no item read is guarded, so an EntryDateTime that Convert.ToDateTime
        /// cannot parse throws out of the method.
        /// </summary>
        private MapiMessage ToMapiNote(NotesDocument Mail)
        {
            var mapiNote = new MapiNote();

            var array = (Array)Mail.Items;

            for (var valueIndex = 0; valueIndex < array.Length; valueIndex++)
            {
                var notesItem = (NotesItem)array.GetValue(valueIndex);

                if (notesItem.Name == "Subject")
                {
                    mapiNote.Subject = notesItem.Text;
                }

                if (notesItem.Name == "EntryDateTime")
                {
                    mapiNote.CreationDate = Convert.ToDateTime(notesItem.Text);
                }

                // Both Body and Comment feed the body; when a document has both, whichever comes
                // later in the item order wins.
                if (notesItem.Name == "Body" || notesItem.Name == "Comment")
                {
                    mapiNote.Body = notesItem.Text;
                }

                // Only one category is kept: the item's Text becomes a one-element array, and a
                // later Category item replaces it.
                if (notesItem.Name == "Category")
                {
                    mapiNote.Categories = new[] { notesItem.Text };
                }
            }

            // Attachments are copied through temp files in the same way as in the other
            // conversions.
            if (Mail.HasEmbedded)
            {
                var items = (Array)Mail.Items;
                for (var itemIndex = 0; itemIndex < items.Length; itemIndex++)
                {
                    var notesItem = (NotesItem)items.GetValue(itemIndex);

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        var vals = (Array)(notesItem.Values);
                        for (var valIndex = 0; valIndex < vals.Length; valIndex++)
                        {
                            Mail.GetAttachment(vals.GetValue(valIndex).ToString()).ExtractFile(
                                GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));

                            mapiNote.Attachments.Add(
                                Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name,
                                File.ReadAllBytes(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name)));

                            File.Delete(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));
                        }
                    }
                }
            }

            var cstream = new MemoryStream();
            mapiNote.Save(cstream, NoteSaveFormat.Msg);
            return MapiMessage.FromStream(cstream);
        }

        /// <summary>
        /// Builds a task by scanning the items once. Names match exactly except for the start date,
        /// and the date conversions are unguarded, so text that cannot be parsed throws to the
        /// caller.
        /// </summary>
        private MapiMessage ToMapiTask(NotesDocument Mail)
        {
            var mapiTask = new MapiTask();
            var array = (Array)Mail.Items;

            for (var k = 0; k < array.Length; k++)
            {
                var notesItem = (NotesItem)array.GetValue(k);

                if (notesItem.Name == "Subject")
                {
                    mapiTask.Subject = notesItem.Text;
                }

                // Item names are case-insensitive in Notes, so "STARTDATETIME" matches any casing.
                if (notesItem.Name.Equals("STARTDATETIME", StringComparison.OrdinalIgnoreCase))
                {
                    mapiTask.StartDate = Convert.ToDateTime(notesItem.Text);
                }

                if (notesItem.Name == "DueDateTime")
                {
                    mapiTask.DueDate = Convert.ToDateTime(notesItem.Text);
                }

                // Status text "2" maps to Completed and "0" to NotStarted; any other text,
                // including an empty one, becomes InProgress.
                if (notesItem.Name == "status")
                {
                    var status = notesItem.Text;
                    mapiTask.Status = status == "2" ? MapiTaskStatus.Completed : status == "0" ? MapiTaskStatus.NotStarted : MapiTaskStatus.InProgress;
                }

                if (notesItem.Name == "Body")
                {
                    mapiTask.Body = notesItem.Text;
                }

                if (notesItem.Name == "Category")
                {
                    mapiTask.Categories = new[] { notesItem.Text };
                }

                // CompletedDateTime is read whatever the status is, so a task can carry a
                // completion date without being marked Completed.
                if (notesItem.Name == "CompletedDateTime")
                {
                    mapiTask.DateCompleted = Convert.ToDateTime(notesItem.Text);
                }
            }

            if (Mail.HasEmbedded)
            {
                var items = (Array)Mail.Items;
                for (var itemIndex = 0; itemIndex < items.Length; itemIndex++)
                {
                    var notesItem = (NotesItem)items.GetValue(itemIndex);

                    if (notesItem.Name.Equals("$FILE"))
                    {
                        var vals = (Array)(notesItem.Values);
                        for (var valIndex = 0; valIndex < vals.Length; valIndex++)
                        {
                            Mail.GetAttachment(vals.GetValue(valIndex).ToString()).ExtractFile(
                                GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));

                            mapiTask.Attachments.Add(
                                Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name,
                                File.ReadAllBytes(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name)));

                            File.Delete(GetTempFilePath(Mail.GetAttachment(vals.GetValue(valIndex).ToString()).Name));
                        }
                    }
                }
            }

            // The task is saved as MSG and reloaded, like the other three conversions.
            var cstream = new MemoryStream();
            mapiTask.Save(cstream, TaskSaveFormat.Msg);
            return MapiMessage.FromStream(cstream);
        }

        /// <summary>
        /// Path.GetFileName keeps only the last segment of the name, so an attachment called
        /// "docs\report.pdf" is written as report.pdf directly in the user's temp folder.
        /// </summary>
        private static string GetTempFilePath(string attachmentName)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetFileName(attachmentName));
        }

        /// <summary>
        /// Loads messages into mailList from those subfolders of the given folder whose display
        /// name contains "Inbox" and hands every other subfolder to LoadItems. Control updates go
        /// through Invoke, which runs them on the thread that owns the form. Any exception ends the
        /// walk silently, possibly before the progress bar is reset.
        /// </summary>
        private void ShowMails(FolderInfo folderInfo)
        {
            try
            {
                // folderName is a form field and is set to "Inbox" on every call before it is used
                // for matching.
                this.folderName = "Inbox";
                if (folderInfo.HasSubFolders)
                {
                    foreach (var subFolderInfo in folderInfo.EnumerateFolders())
                    {
                        // Contains is a case-sensitive substring test, so "Inbox Archive" matches
                        // but "inbox" does not.
                        if (subFolderInfo.DisplayName.Contains(this.folderName))
                        {
                            // ContentCount is read before the lambda, so the closure captures a
                            // plain number.
                            var filteredMessages = subFolderInfo.ContentCount;
                            this.Invoke(
                                new MethodInvoker(
                                    () =>
                                        {
                                            this.LoadProgress.Maximum = filteredMessages;
                                        }));

                            // Each message costs one Invoke call, and BuildList runs inside it on
                            // the form's thread.
                            foreach (var message in subFolderInfo.EnumerateMapiMessages())
                            {
                                this.Invoke(
                                    new MethodInvoker(
                                        () =>
                                            {
                                                // The guard stops adding rows once Value reaches
                                                // Maximum, so at most ContentCount rows are added
                                                // for this folder even if the enumeration yields
                                                // more messages.
                                                if (this.LoadProgress.Value < this.LoadProgress.Maximum)
                                                {
                                                    this.mailList.Items.Add(this.BuildList(message));
                                                    this.LoadProgress.Value++;
                                                }
                                            }));
                            }
                            
                            // Resetting to zero lets the next matching subfolder count from the
                            // start; Maximum keeps its old value until that folder sets its own.
                            this.Invoke(
                                new MethodInvoker(
                                    () =>
                                    {
                                        this.LoadProgress.Value = 0;
                                    }));
                        }
                        else
                        {
                            this.LoadItems(subFolderInfo);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows a message's attachments. Each one is appended to attachmentList and gets a
        /// list-view row in the same step, so the two lists grow in matching order.
        /// </summary>
        private void ShowAttachments(MailMessage message)
        {
            if (message.Attachments.Count > 0)
            {
                foreach (var attachment in message.Attachments)
                {
                    this.attachmentList.Add(attachment);
                    var item = new ListViewItem();
                    // Path.GetExtension returns the dot and the suffix, e.g. ".pdf". The
                    // comparisons below are case-sensitive, so ".PDF" falls through to the default
                    // icon.
                    var attachmentExtension = Path.GetExtension(attachment.Name);
                    item.Text = attachment.Name;

                    if (attachmentExtension == ".txt")
                    {
                        // ImageIndex picks an image by its position in the list view's image list.
                        item.ImageIndex = 0;
                    }
                    else if (attachmentExtension == ".rtf")
                    {
                        item.ImageIndex = 1;
                    }
                    else if (attachmentExtension == ".xml")
                    {
                        item.ImageIndex = 2;
                    }
                    else if (attachmentExtension == ".html" || attachmentExtension == ".htm")
                    {
                        item.ImageIndex = 3;
                    }
                    else if (attachmentExtension == ".png" || attachmentExtension == ".jpg" || attachmentExtension == ".jpeg"
                             || attachmentExtension == ".gif" || attachmentExtension == ".tiff" || attachmentExtension == ".ico"
                             || attachmentExtension == ".wmf" || attachmentExtension == ".bmp")
                    {
                        item.ImageIndex = 4;
                    }
                    else if (attachmentExtension == ".mp3" || attachmentExtension == ".wma" || attachmentExtension == ".m4p"
                             || attachmentExtension == ".aac")
                    {
                        item.ImageIndex = 5;
                    }
                    else if (attachmentExtension == ".webm" || attachmentExtension == ".mp4" || attachmentExtension == ".avi"
                             || attachmentExtension == ".flv" || attachmentExtension == ".vob" || attachmentExtension == ".3gp"
                             || attachmentExtension == ".webm")
                    {
                        item.ImageIndex = 6;
                    }
                    else if (attachmentExtension == ".doc" || attachmentExtension == ".docx")
                    {
                        item.ImageIndex = 7;
                    }
                    else if (attachmentExtension == ".xls" || attachmentExtension == ".xlsx")
                    {
                        item.ImageIndex = 8;
                    }
                    else if (attachmentExtension == ".ppt" || attachmentExtension == ".pptx" || attachmentExtension == ".pot"
                             || attachmentExtension == ".pps")
                    {
                        item.ImageIndex = 9;
                    }
                    else if (attachmentExtension.StartsWith(".acc"))
                    {
                        item.ImageIndex = 10;
                    }
                    else if (attachmentExtension == ".ost" || attachmentExtension == ".pst" || attachmentExtension == ".msg"
                             || attachmentExtension == ".oft")
                    {
                        item.ImageIndex = 11;
                    }
                    else if (attachmentExtension == ".pdf")
                    {
                        item.ImageIndex = 12;
                    }
                    else if (attachmentExtension == ".zip" || attachmentExtension == ".gz" || attachmentExtension == ".tgz")
                    {
                        item.ImageIndex = 13;
                    }
                    else if (attachmentExtension == ".rar")
                    {
                        item.ImageIndex = 14;
                    }
                    else
                    {
                        // Extensions not listed above, and names with no extension (an empty
                        // string), use index 15.
                        item.ImageIndex = 15;
                    }

                    this.listViewAttachments.Items.Add(item);
                }
            }
        }
    }
}
