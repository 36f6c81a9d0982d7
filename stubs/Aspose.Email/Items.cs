// Replacement for the Aspose.Email mail library, written for this project: contacts, appointments,
// notes, tasks and journal entries over MAPI properties, with their vCard and iCalendar text forms.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
    /// <summary>A group of contact fields, each one a MAPI property of the contact.</summary>
    public abstract class MapiContactPropertySet
    {
        internal MapiPropertyBag Bag;

        protected string Text(uint tag) => Bag.Get<string>(tag) ?? "";
        protected void Text(uint tag, string value) => Bag.Set(tag, value);
        protected DateTime Date(uint tag) => Bag.Get<DateTime>(tag);
        protected void Date(uint tag, DateTime value) => Bag.Set(tag, value);
    }

    public class MapiContactNamePropertySet : MapiContactPropertySet
    {
        /// <summary>The display name; a contact shows it as its subject too.</summary>
        public string DisplayName
        {
            get => Text(Tag.DisplayName);
            set
            {
                Text(Tag.DisplayName, value);
                Text(Tag.Subject, value);
            }
        }

        public string DisplayNamePrefix { get => Text(Tag.DisplayNamePrefix); set => Text(Tag.DisplayNamePrefix, value); }
        public string GivenName { get => Text(Tag.GivenName); set => Text(Tag.GivenName, value); }
        public string MiddleName { get => Text(Tag.MiddleName); set => Text(Tag.MiddleName, value); }
        public string Surname { get => Text(Tag.Surname); set => Text(Tag.Surname, value); }
        public string Initials { get => Text(Tag.Initials); set => Text(Tag.Initials, value); }
        public string Nickname { get => Text(Tag.Nickname); set => Text(Tag.Nickname, value); }
        public string Generation { get => Text(Tag.Generation); set => Text(Tag.Generation, value); }
    }

    public class MapiContactProfessionalPropertySet : MapiContactPropertySet
    {
        public string CompanyName { get => Text(Tag.CompanyName); set => Text(Tag.CompanyName, value); }
        public string Title { get => Text(Tag.Title); set => Text(Tag.Title, value); }
        public string DepartmentName { get => Text(Tag.DepartmentName); set => Text(Tag.DepartmentName, value); }
        public string Assistant { get => Text(Tag.Assistant); set => Text(Tag.Assistant, value); }
        public string ManagerName { get => Text(Tag.ManagerName); set => Text(Tag.ManagerName, value); }
    }

    public class MapiContactPersonalInfoPropertySet : MapiContactPropertySet
    {
        public string Location { get => Text(Tag.Location); set => Text(Tag.Location, value); }
        /// <summary>The contact's notes are its message body.</summary>
        public string Notes { get => Text(Tag.Body); set => Text(Tag.Body, value); }
        public string SpouseName { get => Text(Tag.SpouseName); set => Text(Tag.SpouseName, value); }
        public string PersonalHomePage { get => Text(Tag.PersonalHomePage); set => Text(Tag.PersonalHomePage, value); }
    }

    public class MapiContactTelephonePropertySet : MapiContactPropertySet
    {
        public string BusinessTelephoneNumber { get => Text(Tag.BusinessPhone); set => Text(Tag.BusinessPhone, value); }
        public string PrimaryTelephoneNumber { get => Text(Tag.PrimaryPhone); set => Text(Tag.PrimaryPhone, value); }
        public string MobileTelephoneNumber { get => Text(Tag.MobilePhone); set => Text(Tag.MobilePhone, value); }
        public string HomeTelephoneNumber { get => Text(Tag.HomePhone); set => Text(Tag.HomePhone, value); }
        public string Home2TelephoneNumber { get => Text(Tag.Home2Phone); set => Text(Tag.Home2Phone, value); }
        public string OtherTelephoneNumber { get => Text(Tag.OtherPhone); set => Text(Tag.OtherPhone, value); }
        public string PagerTelephoneNumber { get => Text(Tag.Pager); set => Text(Tag.Pager, value); }
        public string AssistantTelephoneNumber { get => Text(Tag.AssistantPhone); set => Text(Tag.AssistantPhone, value); }
    }

    public class MapiContactEventPropertySet : MapiContactPropertySet
    {
        public DateTime Birthday { get => Date(Tag.Birthday); set => Date(Tag.Birthday, value); }
        public DateTime WeddingAnniversary { get => Date(Tag.WeddingAnniversary); set => Date(Tag.WeddingAnniversary, value); }
    }

    /// <summary>One postal address: its parts and the full address line.</summary>
    public class MapiContactPhysicalAddress : MapiContactPropertySet
    {
        private readonly uint[] tags;

        internal MapiContactPhysicalAddress(MapiPropertyBag bag, params uint[] tags)
        {
            Bag = bag;
            this.tags = tags;
        }

        public string Address { get => Text(tags[0]); set => Text(tags[0], value); }
        public string Street { get => Text(tags[1]); set => Text(tags[1], value); }
        public string City { get => Text(tags[2]); set => Text(tags[2], value); }
        public string StateOrProvince { get => Text(tags[3]); set => Text(tags[3], value); }
        public string PostalCode { get => Text(tags[4]); set => Text(tags[4], value); }
        public string Country { get => Text(tags[5]); set => Text(tags[5], value); }
    }

    public class MapiContactPhysicalAddressPropertySet : MapiContactPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress => new MapiContactPhysicalAddress(Bag, Tag.HomeAddress, Tag.HomeStreet, Tag.HomeCity, Tag.HomeState, Tag.HomePostalCode, Tag.HomeCountry);
        public MapiContactPhysicalAddress WorkAddress => new MapiContactPhysicalAddress(Bag, Tag.WorkAddress, Tag.WorkStreet, Tag.WorkCity, Tag.WorkState, Tag.WorkPostalCode, Tag.WorkCountry);
        public MapiContactPhysicalAddress OtherAddress => new MapiContactPhysicalAddress(Bag, Tag.OtherAddress, Tag.OtherStreet, Tag.OtherCity, Tag.OtherState, Tag.OtherPostalCode, Tag.OtherCountry);
    }

    /// <summary>One e-mail address or fax number of a contact.</summary>
    public class MapiContactElectronicAddress : MapiContactPropertySet
    {
        private readonly uint tag;

        internal MapiContactElectronicAddress(MapiPropertyBag bag, uint tag)
        {
            Bag = bag;
            this.tag = tag;
        }

        public string EmailAddress { get => Text(tag); set => Text(tag, value); }
        public string FaxNumber { get => Text(tag); set => Text(tag, value); }
    }

    public class MapiContactElectronicAddressPropertySet : MapiContactPropertySet
    {
        public MapiContactElectronicAddress DefaultEmailAddress => new MapiContactElectronicAddress(Bag, Tag.EmailAddress);
        public MapiContactElectronicAddress Email1 => new MapiContactElectronicAddress(Bag, Tag.Email1);
        public MapiContactElectronicAddress Email2 => new MapiContactElectronicAddress(Bag, Tag.Email2);
        public MapiContactElectronicAddress Email3 => new MapiContactElectronicAddress(Bag, Tag.Email3);
        public MapiContactElectronicAddress BusinessFax => new MapiContactElectronicAddress(Bag, Tag.BusinessFax);
        public MapiContactElectronicAddress HomeFax => new MapiContactElectronicAddress(Bag, Tag.HomeFax);
        public bool UseAutocomplete { get; set; }
    }

    public class MapiContact : MapiMessageItemBase
    {
        public MapiContact() : base("IPM.Contact")
        {
        }

        private T Set<T>() where T : MapiContactPropertySet, new() => new T { Bag = Properties };

        public MapiContactNamePropertySet NameInfo => Set<MapiContactNamePropertySet>();
        public MapiContactProfessionalPropertySet ProfessionalInfo => Set<MapiContactProfessionalPropertySet>();
        public MapiContactPersonalInfoPropertySet PersonalInfo => Set<MapiContactPersonalInfoPropertySet>();
        public MapiContactTelephonePropertySet Telephones => Set<MapiContactTelephonePropertySet>();
        public MapiContactEventPropertySet Events => Set<MapiContactEventPropertySet>();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses => Set<MapiContactPhysicalAddressPropertySet>();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses => electronicAddresses ?? (electronicAddresses = Set<MapiContactElectronicAddressPropertySet>());
        private MapiContactElectronicAddressPropertySet electronicAddresses;

        public void Save(Stream stream, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.VCard)
                CalendarText.Write(stream, ToVCard());
            else
                Save(stream);
        }

        public void Save(string fileName, ContactSaveFormat format)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream, format);
        }

        /// <summary>The contact as vCard 3.0 text.</summary>
        private string ToVCard()
        {
            StringBuilder card = new StringBuilder();
            CalendarText.Line(card, "BEGIN", "VCARD");
            CalendarText.Line(card, "VERSION", "3.0");
            MapiContactNamePropertySet name = NameInfo;
            CalendarText.Line(card, "FN", name.DisplayName);
            card.Append("N:").Append(string.Join(";", new[] { name.Surname, name.GivenName, name.MiddleName, name.DisplayNamePrefix, name.Generation }.Select(CalendarText.Escape))).Append("\r\n");
            CalendarText.Line(card, "NICKNAME", name.Nickname);
            MapiContactProfessionalPropertySet work = ProfessionalInfo;
            if (work.CompanyName.Length > 0 || work.DepartmentName.Length > 0)
                card.Append("ORG:").Append(CalendarText.Escape(work.CompanyName)).Append(';').Append(CalendarText.Escape(work.DepartmentName)).Append("\r\n");
            CalendarText.Line(card, "TITLE", work.Title);
            MapiContactTelephonePropertySet phones = Telephones;
            CalendarText.Line(card, "TEL;TYPE=WORK,VOICE", phones.BusinessTelephoneNumber);
            CalendarText.Line(card, "TEL;TYPE=CELL", phones.MobileTelephoneNumber);
            CalendarText.Line(card, "TEL;TYPE=HOME,VOICE", phones.HomeTelephoneNumber);
            CalendarText.Line(card, "TEL;TYPE=PAGER", phones.PagerTelephoneNumber);
            CalendarText.Line(card, "TEL;TYPE=VOICE", phones.OtherTelephoneNumber);
            CalendarText.Line(card, "TEL;TYPE=WORK,FAX", ElectronicAddresses.BusinessFax.FaxNumber);
            CalendarText.Line(card, "TEL;TYPE=HOME,FAX", ElectronicAddresses.HomeFax.FaxNumber);
            foreach (var address in new[] { ("HOME", PhysicalAddresses.HomeAddress), ("WORK", PhysicalAddresses.WorkAddress) })
            {
                if (address.Item2.Street.Length + address.Item2.City.Length + address.Item2.Country.Length > 0)
                    card.Append("ADR;TYPE=").Append(address.Item1).Append(":;;").Append(string.Join(";", new[] { address.Item2.Street, address.Item2.City,
                        address.Item2.StateOrProvince, address.Item2.PostalCode, address.Item2.Country }.Select(CalendarText.Escape))).Append("\r\n");
            }
            foreach (string email in new[] { ElectronicAddresses.Email1.EmailAddress, ElectronicAddresses.Email2.EmailAddress, ElectronicAddresses.Email3.EmailAddress }.Where(e => e.Length > 0).Distinct())
                CalendarText.Line(card, "EMAIL;TYPE=INTERNET", email);
            CalendarText.Line(card, "URL", PersonalInfo.PersonalHomePage);
            if (Events.Birthday != default(DateTime))
                CalendarText.Line(card, "BDAY", Events.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            CalendarText.Line(card, "NOTE", Body);
            CalendarText.Line(card, "END", "VCARD");
            return card.ToString();
        }
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        public MapiCalendar() : base("IPM.Appointment")
        {
        }

        public MapiCalendar(string location, string summary, string description, DateTime startDate, DateTime endDate) : this()
        {
            Location = location;
            Subject = summary;
            Body = description;
            StartDate = startDate;
            EndDate = endDate;
        }

        public MapiCalendar(string location, string summary, string description, DateTime startDate, DateTime endDate, string organizer, MapiRecipientCollection attendees)
            : this(location, summary, description, startDate, endDate)
        {
            SenderEmail = organizer;
            Recipients.AddRange(attendees);
        }

        public string Location
        {
            get => Properties.Get<string>(Tag.AppointmentLocation) ?? "";
            set => Properties.Set(Tag.AppointmentLocation, value);
        }

        public DateTime StartDate
        {
            get => Properties.Get<DateTime>(Tag.AppointmentStart);
            set => Properties.Set(Tag.AppointmentStart, value);
        }

        public DateTime EndDate
        {
            get => Properties.Get<DateTime>(Tag.AppointmentEnd);
            set => Properties.Set(Tag.AppointmentEnd, value);
        }

        public bool IsAllDay
        {
            get => Properties.Get<bool>(Tag.AllDay);
            set => Properties.Set(Tag.AllDay, value);
        }

        public bool ReminderSet
        {
            get => Properties.Get<bool>(Tag.ReminderSet);
            set => Properties.Set(Tag.ReminderSet, value);
        }

        public int ReminderDelta
        {
            get => Properties.Get<int>(Tag.ReminderDelta);
            set => Properties.Set(Tag.ReminderDelta, value);
        }

        public string ReminderFileParameter
        {
            get => Properties.Get<string>(Tag.ReminderFile);
            set => Properties.Set(Tag.ReminderFile, value);
        }

        public int Sequence
        {
            get => Properties.Get<int>(Tag.Sequence);
            set => Properties.Set(Tag.Sequence, value);
        }

        /// <summary>The iCalendar UID; kept in memory and written to .ics.</summary>
        public string Uid { get; set; }

        public void Save(Stream stream, AppointmentSaveFormat format)
        {
            if (format == AppointmentSaveFormat.Ics)
                CalendarText.Write(stream, ToICalendar());
            else
                Save(stream);
        }

        public void Save(string fileName, AppointmentSaveFormat format)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream, format);
        }

        /// <summary>The appointment as an iCalendar (RFC 5545) VEVENT.</summary>
        private string ToICalendar()
        {
            StringBuilder ics = new StringBuilder();
            CalendarText.Line(ics, "BEGIN", "VCALENDAR");
            CalendarText.Line(ics, "VERSION", "2.0");
            CalendarText.Line(ics, "PRODID", "-//Aspose.Email replacement//EN");
            CalendarText.Line(ics, "BEGIN", "VEVENT");
            CalendarText.Line(ics, "UID", string.IsNullOrEmpty(Uid) ? Guid.NewGuid().ToString() : Uid);
            ics.Append("DTSTAMP:").Append(CalendarText.Utc(DateTime.Now)).Append("\r\n");
            if (IsAllDay)
            {
                ics.Append("DTSTART;VALUE=DATE:").Append(StartDate.ToString("yyyyMMdd")).Append("\r\n");
                ics.Append("DTEND;VALUE=DATE:").Append(EndDate.ToString("yyyyMMdd")).Append("\r\n");
            }
            else
            {
                ics.Append("DTSTART:").Append(CalendarText.Utc(StartDate)).Append("\r\n");
                ics.Append("DTEND:").Append(CalendarText.Utc(EndDate)).Append("\r\n");
            }
            CalendarText.Line(ics, "SUMMARY", Subject);
            CalendarText.Line(ics, "LOCATION", Location);
            CalendarText.Line(ics, "DESCRIPTION", Body);
            if (Sequence > 0)
                ics.Append("SEQUENCE:").Append(Sequence).Append("\r\n");
            if (Categories != null && Categories.Length > 0)
                ics.Append("CATEGORIES:").Append(string.Join(",", Categories.Select(CalendarText.Escape))).Append("\r\n");
            if (SenderEmail.Length > 0)
                ics.Append("ORGANIZER:mailto:").Append(SenderEmail).Append("\r\n");
            foreach (MapiRecipient attendee in Recipients)
                ics.Append("ATTENDEE;ROLE=").Append(attendee.RecipientType == MapiRecipientType.MAPI_CC ? "OPT-PARTICIPANT" : "REQ-PARTICIPANT")
                    .Append(";CN=\"").Append(attendee.DisplayName.Replace("\"", "")).Append("\":mailto:").Append(attendee.EmailAddress).Append("\r\n");
            if (ReminderSet)
            {
                CalendarText.Line(ics, "BEGIN", "VALARM");
                CalendarText.Line(ics, "ACTION", "DISPLAY");
                ics.Append("TRIGGER:-PT").Append(ReminderDelta).Append("M\r\n");
                CalendarText.Line(ics, "END", "VALARM");
            }
            CalendarText.Line(ics, "END", "VEVENT");
            CalendarText.Line(ics, "END", "VCALENDAR");
            return ics.ToString();
        }
    }

    public class MapiNote : MapiMessageItemBase
    {
        public MapiNote() : base("IPM.StickyNote")
        {
        }

        public DateTime CreationDate
        {
            get => Properties.Get<DateTime>(Tag.CreationTime);
            set => Properties.Set(Tag.CreationTime, value);
        }

        public void Save(Stream stream, NoteSaveFormat format)
        {
            Save(stream);
        }
    }

    public class MapiTask : MapiMessageItemBase
    {
        public MapiTask() : base("IPM.Task")
        {
        }

        public DateTime StartDate
        {
            get => Properties.Get<DateTime>(Tag.TaskStart);
            set => Properties.Set(Tag.TaskStart, value);
        }

        public DateTime DueDate
        {
            get => Properties.Get<DateTime>(Tag.TaskDue);
            set => Properties.Set(Tag.TaskDue, value);
        }

        public DateTime DateCompleted
        {
            get => Properties.Get<DateTime>(Tag.TaskCompleted);
            set => Properties.Set(Tag.TaskCompleted, value);
        }

        public MapiTaskStatus Status
        {
            get => (MapiTaskStatus)Properties.Get<int>(Tag.TaskStatus);
            set => Properties.Set(Tag.TaskStatus, (int)value);
        }

        public double PercentComplete
        {
            get => Properties.Get<double>(Tag.PercentComplete) * 100;
            set => Properties.Set(Tag.PercentComplete, value / 100);
        }

        public void Save(Stream stream, TaskSaveFormat format)
        {
            Save(stream);
        }
    }

    /// <summary>A journal entry, as read from a message of class IPM.Activity.</summary>
    public class MapiJournal : MapiMessageItemBase
    {
        public MapiJournal() : base("IPM.Activity")
        {
        }

        /// <summary>
        /// In this stub these are read-only and the constructor takes no arguments. Aspose's
        /// MapiJournal lets the start and end times be set.
        /// </summary>
        public DateTime StartTime => Properties.Get<DateTime>(Tag.LogStart);
        public DateTime EndTime => Properties.Get<DateTime>(Tag.LogEnd);
        public int Duration => Properties.Get<int>(Tag.LogDuration);
    }

    /// <summary>Text helpers for the vCard and iCalendar forms.</summary>
    internal static class CalendarText
    {
        internal static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        internal static void Line(StringBuilder text, string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            string line = name + ":" + (name == "BEGIN" || name == "END" || name == "VERSION" || name == "PRODID" ? value : Escape(value));
            for (int start = 0; start < line.Length; start += 74)
                text.Append(start == 0 ? "" : " ").Append(line.Substring(start, Math.Min(74, line.Length - start))).Append("\r\n");
        }

        internal static string Utc(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        internal static void Write(Stream stream, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
