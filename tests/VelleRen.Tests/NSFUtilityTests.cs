/*
 * Converts documents from the sample Notes databases with NSFUtility into Aspose MAPI objects
 * (mail, contact, calendar, note, task and Exchange task) and checks which fields survive. Most
 * tests save the result to a temporary .msg file with Reopen and read it back with MsgReader, so
 * the check covers what a separate reader sees, not only the in-memory object. Each test instance
 * creates one NotesSession, passes it to NSFUtility and uses it again in every Samples.Document
 * call.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;
using Domino;
using NordeLix;
using Xunit;
using OutlookMsg = MsgReader.Outlook.Storage.Message;

namespace VelleRen.Tests
{
    /// <summary>The library's conversions, on documents of the sample databases.</summary>
    public class NSFUtilityTests
    {
        /// <summary>
        /// The same session opens the sample documents and backs the utility, so both work against
        /// one session.
        /// </summary>
        private readonly NotesSession session = new NotesSession();
        private readonly NSFUtility utility;

        public NSFUtilityTests()
        {
            utility = new NSFUtility(session);
        }

        /// <summary>
        /// Writes into a fresh folder from Samples.NewFolder, so the fixed name item.msg never
        /// clashes between tests, then opens the file read-only; callers dispose the returned
        /// message with using.
        /// </summary>
        private static OutlookMsg Reopen(Aspose.Email.Outlook.MapiMessageItemBase item)
        {
            string file = Path.Combine(Samples.NewFolder(), "item.msg");
            item.Save(file);
            return new OutlookMsg(file, FileAccess.Read);
        }

        [Fact]
        public void MimeMailKeepsHeadersBodyAndAttachment()
        {
            MapiMessage mail = utility.ToMapiMessage(Samples.Document(session, "mail.nsf", "($Inbox)", 1));

            using (OutlookMsg msg = Reopen(mail))
            {
                Assert.Equal("Quarterly report", msg.Subject);
                Assert.Equal("ann.lee@acme.example", msg.Sender.Email);
                Assert.Contains(msg.Recipients, r => r.Email == "bob.stone@acme.example");
                Assert.Contains(msg.Recipients, r => r.Email == "carol.king@acme.example");
                Assert.Contains("<b>quarterly report</b>", msg.BodyHtml);
                var attachment = msg.Attachments.Cast<MsgReader.Outlook.Storage.Attachment>().Single();
                Assert.Equal("report.txt", attachment.FileName);
                Assert.Equal("Revenue: 120\nCosts: 80\n", Encoding.UTF8.GetString(attachment.Data));
            }
            // Checked on the in-memory message: the attachment flag must be set on it, not only an
            // attachment present in the saved file.
            Assert.True(mail.Flags.HasFlag(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_HASATTACH));
            // ToUniversalTime makes the comparison independent of the machine's time zone.
            Assert.Equal(new DateTime(2024, 1, 15, 9, 30, 0, DateTimeKind.Utc), mail.DeliveryTime.ToUniversalTime());
        }

        [Fact]
        public void RichTextMailBecomesHtmlWithInlinePicture()
        {
            MapiMessage mail = utility.ToMapiMessage(Samples.Document(session, "mail.nsf", "($Inbox)", 2));

            Assert.Equal("Team meeting notes", mail.Subject);
            Assert.Contains("<b>Agenda</b>", mail.BodyHtml);
            Assert.Contains("face=\"Arial\"", mail.BodyHtml);
            Assert.Contains("<a href=\"http://intranet.acme.example/minutes\"", mail.BodyHtml);
            Assert.Contains("<table", mail.BodyHtml);
            Assert.Contains("background-color:yellow", mail.BodyHtml);
            // The two expected ids share one prefix and end in 0 and 1, one id per inline picture.
            Assert.Contains("src=\"cid:A2000000000000000000000000000002" + "0\"", mail.BodyHtml);
            Assert.Contains("src=\"cid:A2000000000000000000000000000002" + "1\"", mail.BodyHtml);
            // Several To recipients are joined with "; " in DisplayTo, and the blind copy shows
            // only in DisplayBcc.
            Assert.Equal("bob.stone@acme.example; eve.park@acme.example", mail.DisplayTo);
            Assert.Equal("fay.lin@acme.example", mail.DisplayBcc);
            // No PostedDate: the delivery time falls back to DeliveredDate.
            Assert.Equal(new DateTime(2024, 2, 10, 14, 15, 0, DateTimeKind.Utc), mail.DeliveryTime.ToUniversalTime());
            using (OutlookMsg msg = Reopen(mail))
            {
                var pictures = msg.Attachments.Cast<MsgReader.Outlook.Storage.Attachment>().ToList();
                // The saved attachments carry the same content ids as the cid: references, in
                // picture order, which is how a reader links each image into the HTML.
                Assert.Equal(new[] { "A20000000000000000000000000000020", "A20000000000000000000000000000021" }, pictures.Select(p => p.ContentId));
                // The first six bytes of each picture must be the GIF89a signature, so the image
                // bytes are written as they are, not re-encoded as text.
                Assert.All(pictures, picture => Assert.Equal("GIF89a", Encoding.ASCII.GetString(picture.Data, 0, 6)));
            }
        }

        [Fact]
        public void MailBodyAndAddressRules()
        {
            MapiMessage mail = utility.ToMapiMessage(Samples.Document(session, "mail.nsf", "Archive", 1));

            // Garbled Turkish letters are replaced, a pair of quoted-printable codes is decoded as UTF-8
            // and a lone code is dropped.
            Assert.Contains("Çok teşekkürler ç <br/>", mail.BodyHtml);
            Assert.DoesNotContain("=41", mail.BodyHtml);
            // Canonical names with no internet form: CN=gus/O=acme.example becomes gus@acme.example.
            Assert.Equal("gus@acme.example", mail.DisplayTo);
            Assert.Equal("zoe@acme.example", mail.SenderEmailAddress);
        }

        [Fact]
        public void ContactsKeepNamesPhonesAddressesAndFiles()
        {
            MapiMessage ann = utility.ToMapiContact(Samples.Document(session, "names.nsf", "($Contacts)", 1));
            MapiMessage bob = utility.ToMapiContact(Samples.Document(session, "names.nsf", "($Contacts)", 2));

            using (OutlookMsg msg = Reopen(ann))
            {
                Assert.Equal("Ann Lee", msg.Contact.DisplayName);
                Assert.Equal("Ann", msg.Contact.GivenName);
                Assert.Equal("Lee", msg.Contact.SurName);
                Assert.Equal("+1 555 0100", msg.Contact.BusinessTelephoneNumber);
                Assert.Equal("+1 555 0101", msg.Contact.CellularTelephoneNumber);
                Assert.Equal("Acme", msg.Contact.Company);
                Assert.Equal("ann.lee@acme.example", msg.Contact.Email2EmailAddress);
            }
            // The typed contact exposes the grouped address, event and name properties checked
            // below.
            var contact = (Aspose.Email.Outlook.MapiContact)ann.ToMapiMessageItem();
            // MiscPhone1 is the other telephone number, never an e-mail address.
            Assert.Equal("ann.lee@acme.example", contact.ElectronicAddresses.DefaultEmailAddress.EmailAddress);
            Assert.Equal("Ms.", contact.NameInfo.DisplayNamePrefix);
            // Addresses are flattened to one line: street, city, then state and postal code joined
            // by a hyphen, then country.
            Assert.Equal("1 Main St, Springfield, IL-62701, USA", contact.PhysicalAddresses.HomeAddress.Address);
            Assert.Equal("100 Market St, Chicago, IL-60601, USA", contact.PhysicalAddresses.WorkAddress.Address);
            // Only the date part is compared, so a time of day on the stored birthday does not
            // matter.
            Assert.Equal(new DateTime(1985, 4, 12), contact.Events.Birthday.Date);
            // A contact with no Title still gets its names.
            Assert.Equal("Bob Stone", ((Aspose.Email.Outlook.MapiContact)bob.ToMapiMessageItem()).NameInfo.DisplayName);
            // File attachments of a contact are kept, found here by display name, with their bytes
            // unchanged.
            Assert.Equal("Bob Stone, Engineer\n", Encoding.UTF8.GetString(bob.Attachments.Single(a => a.DisplayName == "bob-card.txt").Content));

            // The item form returns a contact directly, so no ToMapiMessageItem cast is needed to
            // read its groups.
            MapiContact item = utility.ToMapiContactItem(Samples.Document(session, "names.nsf", "($Contacts)", 1));
            // AltFullNameSort is missing, so the nickname stays ShortName.
            Assert.Equal("annie", item.NameInfo.Nickname);
            Assert.Equal("+1 555 0102", item.Telephones.HomeTelephoneNumber);
            Assert.Equal("ann.lee@acme.example", item.ElectronicAddresses.Email1.EmailAddress);
        }

        [Fact]
        public void CalendarEntriesKeepTimesPlaceAndPeople()
        {
            NotesDocument meeting = Samples.Document(session, "mail.nsf", "($Calendar)", 1);

            // The calendar conversion is reopened from disk like the mail, so subject, place and
            // times must survive the .msg round trip.
            using (OutlookMsg msg = Reopen(utility.ToMapiCalendar(meeting)))
            {
                Assert.Equal("Design review", msg.Subject);
                Assert.Equal("Room 4", msg.Appointment.Location);
                Assert.Equal(new DateTime(2024, 3, 12, 14, 0, 0, DateTimeKind.Utc), msg.Appointment.Start.Value.ToUniversalTime());
                Assert.Equal(new DateTime(2024, 3, 12, 15, 0, 0, DateTimeKind.Utc), msg.Appointment.End.Value.ToUniversalTime());
                Assert.Equal(3, msg.Recipients.Count);
            }
            MapiCalendar item = utility.ToMapiCalendarItem(meeting);
            // $Alarm holds the number 1.
            Assert.True(item.ReminderSet);
            Assert.Equal(new[] { "Design", "Review" }, item.Categories);
            // MAPI reminder deltas are in minutes, so the reminder fires 15 minutes before the
            // start.
            Assert.Equal(15, item.ReminderDelta);
            Assert.Equal(2, item.Sequence);
            Assert.Equal("Review of the new design.", item.Body);

            // ToCalendar differs from ToMapiCalendarItem: it folds the organizer into the subject
            // and starts the body with the attendee addresses, each followed by ';'.
            MapiCalendar calendar = utility.ToCalendar(meeting);
            Assert.Equal("Design review ( Organizer :Ann Lee/Sales/Acme )", calendar.Subject);
            Assert.StartsWith("Attendees : bob.stone@acme.example;carol.king@acme.example;", calendar.Body);

            // Entry 5 is an all-day entry; its file attachment must keep its text unchanged.
            MapiCalendar holiday = utility.ToMapiCalendarItem(Samples.Document(session, "mail.nsf", "($Calendar)", 5));
            Assert.True(holiday.IsAllDay);
            Assert.Equal("Office closed.\n", Encoding.UTF8.GetString(holiday.Attachments.Single().Content));
        }

        [Fact]
        public void RepeatingEntryTakesTheNextInstanceEachTime()
        {
            // The view lists the repeating document once per instance; each conversion takes the next one.
            DateTime[] starts = Enumerable.Range(2, 3)
                .Select(n => utility.ToMapiCalendar(Samples.Document(session, "mail.nsf", "($Calendar)", n)))
                .Select(m => ((Aspose.Email.Outlook.MapiCalendar)m.ToMapiMessageItem()).StartDate.ToUniversalTime())
                .ToArray();

            // Entries 2, 3 and 4 of the view give the first three instances, one week apart.
            Assert.Equal(new[] { new DateTime(2024, 4, 1, 9, 0, 0), new DateTime(2024, 4, 8, 9, 0, 0), new DateTime(2024, 4, 15, 9, 0, 0) },
                starts.Select(s => DateTime.SpecifyKind(s, DateTimeKind.Unspecified)).ToArray());
        }

        [Fact]
        public void NotesKeepSubjectBodyDateAndFile()
        {
            NotesDocument wifi = Samples.Document(session, "notebook.nsf", "Notes", 2);

            using (OutlookMsg msg = Reopen(utility.ToMapiNote(wifi)))
            {
                Assert.Equal("Wifi codes", msg.Subject);
                Assert.Equal("Guest network: see the attached file.", msg.BodyText.TrimEnd());
                Assert.Equal("wifi.txt", msg.Attachments.Cast<MsgReader.Outlook.Storage.Attachment>().Single().FileName);
            }
            // DateTime equality ignores the kind, so only the clock time after ToUniversalTime
            // must match this value with no kind.
            Assert.Equal(new DateTime(2024, 1, 20, 8, 15, 0), utility.ToMapiNoteItem(wifi).CreationDate.ToUniversalTime());
            // The note's category list is kept as given.
            Assert.Equal(new[] { "Home" }, utility.ToMapiNoteItem(wifi).Categories);
        }

        [Fact]
        public void TasksKeepDatesAndStatus()
        {
            // The backslash in the view name selects the Tasks view nested under To do's.
            NotesDocument venue = Samples.Document(session, "mail.nsf", "(To do's)\\Tasks", 2);

            using (OutlookMsg msg = Reopen(utility.ToMapiTask(venue)))
            {
                Assert.Equal("Book venue", msg.Subject);
                Assert.Equal(new DateTime(2024, 3, 15, 9, 0, 0), msg.Task.StartDate.Value.ToUniversalTime());
                Assert.Equal(new DateTime(2024, 3, 20, 17, 0, 0), msg.Task.DueDate.Value.ToUniversalTime());
                // The document is a finished task, so its status maps to Complete.
                Assert.Equal(MsgReader.Outlook.TaskStatus.Complete, msg.Task.Status);
            }
            MapiTask item = utility.ToMapiTaskItem(venue);
            // DateCompleted is read from the typed task item, as the reopened .msg is not checked
            // for it.
            Assert.Equal(new DateTime(2024, 3, 18, 12, 0, 0), item.DateCompleted.ToUniversalTime());
            Assert.Equal("Venue for the offsite.", item.Body);
        }

        [Fact]
        public void ExchangeTaskKeepsStatusBodyCompletionAndFiles()
        {
            // Same document as the previous test, so the MAPI task and the Exchange web service
            // task can be compared field by field.
            var task = utility.ToMapiETask(Samples.Document(session, "mail.nsf", "(To do's)\\Tasks", 2));

            Assert.Equal("Book venue", task.Subject);
            Assert.Equal(new DateTime(2024, 3, 15, 9, 0, 0), task.StartDate.ToUniversalTime());
            Assert.Equal(Aspose.Email.Clients.Exchange.WebService.ExchangeTaskStatus.Completed, task.Status);
            Assert.Equal("Venue for the offsite.", task.Body);
            Assert.Equal(new DateTime(2024, 3, 18, 12, 0, 0), task.CompleteDate.ToUniversalTime());
            var file = task.Attachments.Single();
            Assert.Equal("venues.txt", file.Name);
            // StreamReader reads from the stream's current position, so the attachment stream must
            // not be left at its end after conversion.
            Assert.Equal("Hall A\nHall B\n", new StreamReader(file.ContentStream).ReadToEnd());
        }
    }
}
