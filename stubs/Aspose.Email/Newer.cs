// Replacement for the Aspose.Email mail library, written for this project: the names of the newer API
// generation that the library part uses (Aspose.Email, .Mapi, .Calendar, .Clients.Exchange.WebService).
// Each is a thin type over the implementation above. The Aspose.Email classes are internal (seen by the
// library part only) because the program imports Aspose.Email and Aspose.Email.Mail side by side.
using System;
using System.IO;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NordeLix")]

namespace Aspose.Email
{
    internal class MailMessage : Aspose.Email.Mail.MailMessage
    {
        public static new MailMessage Load(Stream stream)
        {
            return Load(new MailMessage(), stream);
        }
    }

    internal class Attachment : Aspose.Email.Mail.Attachment
    {
        public Attachment(string fileName) : base(fileName)
        {
        }

        public Attachment(Stream contentStream, string name) : base(contentStream, name)
        {
        }
    }

    internal class LinkedResource : Aspose.Email.Mail.LinkedResource
    {
        public LinkedResource(Stream contentStream, string mediaType) : base(contentStream, mediaType)
        {
        }
    }

    internal class MailAddress : Aspose.Email.Mail.MailAddress
    {
        private MailAddress(Aspose.Email.Mail.MailAddress address) : base(address.Address, address.DisplayName)
        {
        }

        public static explicit operator MailAddress(string address)
        {
            return new MailAddress(Parse(address));
        }
    }

    internal class MailAddressCollection : Aspose.Email.Mail.MailAddressCollection
    {
        public static explicit operator MailAddressCollection(string addresses)
        {
            return Parse(new MailAddressCollection(), addresses);
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Msg = Aspose.Email.Mail.AppointmentSaveFormat.Msg,
        Ics = Aspose.Email.Mail.AppointmentSaveFormat.Ics
    }
}

namespace Aspose.Email.Mapi
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = Outlook.MapiMessageFlags.MSGFLAG_READ,
        MSGFLAG_SUBMIT = Outlook.MapiMessageFlags.MSGFLAG_SUBMIT,
        MSGFLAG_HASATTACH = Outlook.MapiMessageFlags.MSGFLAG_HASATTACH,
        MSGFLAG_EVERREAD = Outlook.MapiMessageFlags.MSGFLAG_EVERREAD,
        MSGFLAG_ORIGIN_INTERNET = Outlook.MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET
    }

    public enum MapiRecipientType
    {
        MAPI_TO = Outlook.MapiRecipientType.MAPI_TO,
        MAPI_CC = Outlook.MapiRecipientType.MAPI_CC,
        MAPI_BCC = Outlook.MapiRecipientType.MAPI_BCC
    }

    public enum MapiTaskStatus
    {
        NotStarted = Outlook.MapiTaskStatus.NotStarted,
        InProgress = Outlook.MapiTaskStatus.InProgress,
        Completed = Outlook.MapiTaskStatus.Completed,
        WaitingOnOthers = Outlook.MapiTaskStatus.WaitingOnOthers,
        Deferred = Outlook.MapiTaskStatus.Deferred
    }

    public enum ContactSaveFormat
    {
        Msg = Outlook.ContactSaveFormat.Msg,
        VCard = Outlook.ContactSaveFormat.VCard
    }

    public enum NoteSaveFormat
    {
        Msg = Outlook.NoteSaveFormat.Msg
    }

    public enum TaskSaveFormat
    {
        Msg = Outlook.TaskSaveFormat.Msg
    }

    public class MapiMessage : Outlook.MapiMessage
    {
        public static new MapiMessage FromMailMessage(Aspose.Email.Mail.MailMessage message)
        {
            return Fill(new MapiMessage(), message);
        }

        public static new MapiMessage FromStream(Stream stream)
        {
            return Outlook.MsgFile.Load<MapiMessage>(stream);
        }
    }

    /// <summary>An attachment; every item holds attachments of this type, so both API generations can enumerate them.</summary>
    public class MapiAttachment : Outlook.MapiAttachment
    {
    }

    public class MapiRecipientCollection : Outlook.MapiRecipientCollection
    {
    }

    public class MapiContact : Outlook.MapiContact
    {
        public void Save(Stream stream, ContactSaveFormat format)
        {
            Save(stream, (Outlook.ContactSaveFormat)format);
        }
    }

    public class MapiCalendar : Outlook.MapiCalendar
    {
        public MapiCalendar()
        {
        }

        public MapiCalendar(string location, string summary, string description, DateTime startDate, DateTime endDate)
            : base(location, summary, description, startDate, endDate)
        {
        }

        public MapiCalendar(string location, string summary, string description, DateTime startDate, DateTime endDate, string organizer, MapiRecipientCollection attendees)
            : base(location, summary, description, startDate, endDate, organizer, attendees)
        {
        }

        public void Save(Stream stream, Aspose.Email.Calendar.AppointmentSaveFormat format)
        {
            Save(stream, (Aspose.Email.Mail.AppointmentSaveFormat)format);
        }
    }

    public class MapiNote : Outlook.MapiNote
    {
        public void Save(Stream stream, NoteSaveFormat format)
        {
            Save(stream);
        }
    }

    public class MapiTask : Outlook.MapiTask
    {
        public new MapiTaskStatus Status
        {
            get => (MapiTaskStatus)base.Status;
            set => base.Status = (Outlook.MapiTaskStatus)value;
        }

        public void Save(Stream stream, TaskSaveFormat format)
        {
            Save(stream);
        }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public enum ExchangeTaskStatus
    {
        NotStarted,
        InProgress,
        Completed,
        WaitingOnOthers,
        Deferred
    }

    /// <summary>A task as an Exchange server holds it.</summary>
    public class ExchangeTask
    {
        public string Subject { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public ExchangeTaskStatus Status { get; set; }
        public string Body { get; set; }
        public DateTime CompleteDate { get; set; }
        public Aspose.Email.Mail.AttachmentCollection Attachments { get; } = new Aspose.Email.Mail.AttachmentCollection();
    }
}
