// Replacement for the Aspose.Email mail library, written for this project: the Outlook (MAPI) items.
// Each item keeps its MAPI properties; Save writes a real .msg file and FromStream reads one back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 0x1,
        MSGFLAG_UNMODIFIED = 0x2,
        MSGFLAG_SUBMIT = 0x4,
        MSGFLAG_UNSENT = 0x8,
        MSGFLAG_HASATTACH = 0x10,
        MSGFLAG_FROMME = 0x20,
        MSGFLAG_EVERREAD = 0x400,
        MSGFLAG_ORIGIN_INTERNET = 0x2000
    }

    public enum MapiRecipientType
    {
        MAPI_ORIG = 0,
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3
    }

    public enum MapiTaskStatus
    {
        NotStarted = 0,
        InProgress = 1,
        TaskInProgress = 1,
        Completed = 2,
        WaitingOnOthers = 3,
        Deferred = 4
    }

    public enum MapiSensitivity
    {
        None = 0,
        Personal = 1,
        Private = 2,
        CompanyConfidential = 3
    }

    public enum ContactSaveFormat
    {
        Msg,
        Unicode,
        VCard
    }

    public enum NoteSaveFormat
    {
        Msg,
        Unicode
    }

    public enum TaskSaveFormat
    {
        Msg,
        Unicode
    }

    /// <summary>An Outlook item that a message can be turned into.</summary>
    public interface IMapiMessageItem
    {
        string Subject { get; set; }
        string Body { get; set; }
        MapiAttachmentCollection Attachments { get; }
    }

    /// <summary>What every Outlook item holds: properties, recipients and attachments.</summary>
    public abstract class MapiMessageItemBase : IMapiMessageItem, IDisposable
    {
        internal readonly MapiPropertyBag Properties = new MapiPropertyBag();

        protected MapiMessageItemBase(string messageClass)
        {
            Attachments = new MapiAttachmentCollection();
            Recipients = new MapiRecipientCollection();
            MessageClass = messageClass;
        }

        public MapiRecipientCollection Recipients { get; private set; }
        public MapiAttachmentCollection Attachments { get; private set; }

        public string MessageClass
        {
            get => Properties.Get<string>(Tag.MessageClass);
            set => Properties.Set(Tag.MessageClass, value);
        }

        public string Subject
        {
            get => Properties.Get<string>(Tag.Subject) ?? "";
            set => Properties.Set(Tag.Subject, value);
        }

        public string Body
        {
            get => Properties.Get<string>(Tag.Body) ?? "";
            set => Properties.Set(Tag.Body, value);
        }

        public MapiMessageFlags Flags => (MapiMessageFlags)Properties.Get<int>(Tag.MessageFlags);

        /// <summary>Adds the given flags to the message flags.</summary>
        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Properties.Set(Tag.MessageFlags, (int)(Flags | flags));
        }

        public void SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags flags)
        {
            SetMessageFlags((MapiMessageFlags)flags);
        }

        public MapiSensitivity Sensitivity
        {
            get => (MapiSensitivity)Properties.Get<int>(Tag.Sensitivity);
            set => Properties.Set(Tag.Sensitivity, (int)value);
        }

        /// <summary>Categories are kept with the item in memory; the .msg form does not carry them.</summary>
        public string[] Categories { get; set; } = new string[0];

        internal string SenderEmail
        {
            get => Properties.Get<string>(Tag.SenderEmail) ?? "";
            set
            {
                Properties.Set(Tag.SenderEmail, value);
                Properties.Set(Tag.SentRepresentingEmail, value);
                Properties.Set(Tag.SenderAddrType, "SMTP");
            }
        }

        /// <summary>Writes the item as an Outlook .msg file.</summary>
        public void Save(Stream stream)
        {
            MsgFile.Save(this, stream);
        }

        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream);
        }

        internal T CopyTo<T>(T target) where T : MapiMessageItemBase
        {
            foreach (KeyValuePair<uint, object> property in Properties.Values)
                target.Properties.Values[property.Key] = property.Value;
            target.Recipients.AddRange(Recipients);
            foreach (MapiAttachment attachment in Attachments)
                target.Attachments.Add(attachment);
            target.Categories = Categories;
            return target;
        }

        public void Dispose()
        {
        }
    }

    public class MapiMessage : MapiMessageItemBase
    {
        public MapiMessage() : base("IPM.Note")
        {
        }

        public string SenderName
        {
            get => Properties.Get<string>(Tag.SenderName);
            set
            {
                Properties.Set(Tag.SenderName, value);
                Properties.Set(Tag.SentRepresentingName, value);
            }
        }

        public string SenderEmailAddress
        {
            get => SenderEmail;
            set => SenderEmail = value;
        }

        public string BodyHtml
        {
            get
            {
                byte[] html = Properties.Get<byte[]>(Tag.Html);
                return html == null ? null : Encoding.UTF8.GetString(html);
            }
            set => Properties.Set(Tag.Html, value == null ? null : Encoding.UTF8.GetBytes(value));
        }

        public string DisplayTo => DisplayOf(MapiRecipientType.MAPI_TO, Tag.DisplayTo);
        public string DisplayCc => DisplayOf(MapiRecipientType.MAPI_CC, Tag.DisplayCc);
        public string DisplayBcc => DisplayOf(MapiRecipientType.MAPI_BCC, Tag.DisplayBcc);

        private string DisplayOf(MapiRecipientType type, uint tag)
        {
            return Properties.Get<string>(tag) ?? string.Join("; ", Recipients.Where(r => r.RecipientType == type).Select(r => r.DisplayName));
        }

        public DateTime DeliveryTime
        {
            get => Properties.Get<DateTime>(Tag.DeliveryTime);
            set => Properties.Set(Tag.DeliveryTime, value);
        }

        public DateTime ClientSubmitTime
        {
            get => Properties.Get<DateTime>(Tag.ClientSubmitTime);
            set => Properties.Set(Tag.ClientSubmitTime, value);
        }

        /// <summary>Builds the Outlook message of a mail: addresses, bodies, date, attachments and inline images.</summary>
        public static MapiMessage FromMailMessage(Mail.MailMessage message)
        {
            return Fill(new MapiMessage(), message);
        }

        protected static T Fill<T>(T mapi, Mail.MailMessage message) where T : MapiMessage
        {
            mapi.Subject = message.Subject ?? "";
            mapi.Body = string.IsNullOrEmpty(message.Body) ? HtmlToText(message.HtmlBody) : message.Body;
            if (!string.IsNullOrEmpty(message.HtmlBody))
                mapi.BodyHtml = message.HtmlBody;
            if (message.From != null)
            {
                mapi.SenderName = string.IsNullOrEmpty(message.From.DisplayName) ? message.From.Address : message.From.DisplayName;
                mapi.SenderEmailAddress = message.From.Address;
            }
            AddRecipients(mapi, message.To, MapiRecipientType.MAPI_TO);
            AddRecipients(mapi, message.CC, MapiRecipientType.MAPI_CC);
            AddRecipients(mapi, message.Bcc, MapiRecipientType.MAPI_BCC);
            mapi.Properties.Set(Tag.DisplayTo, mapi.DisplayTo);
            mapi.Properties.Set(Tag.DisplayCc, mapi.DisplayCc);
            mapi.Properties.Set(Tag.DisplayBcc, mapi.DisplayBcc);
            mapi.DeliveryTime = message.Date;
            mapi.ClientSubmitTime = message.Date;
            foreach (Mail.Attachment attachment in message.Attachments)
                mapi.Attachments.Add(attachment.Name, attachment.GetBytes());
            if (message.Attachments.Count > 0)
                mapi.SetMessageFlags(MapiMessageFlags.MSGFLAG_HASATTACH);
            foreach (Mail.LinkedResource resource in message.LinkedResources)
            {
                MapiAttachment inline = mapi.Attachments.Add(resource.ContentId, resource.GetBytes());
                inline.ContentId = resource.ContentId;
                inline.MimeType = resource.ContentType.MediaType;
            }
            return mapi;
        }

        private static void AddRecipients(MapiMessage mapi, Mail.MailAddressCollection addresses, MapiRecipientType type)
        {
            foreach (Mail.MailAddress address in addresses)
                mapi.Recipients.Add(address.Address, string.IsNullOrEmpty(address.DisplayName) ? address.Address : address.DisplayName, type);
        }

        internal static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return "";
            string text = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</p>|</div>|</tr>", "\r\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }

        /// <summary>Reads an Outlook .msg file of any class, from the start of the stream.</summary>
        public static MapiMessage FromStream(Stream stream)
        {
            return MsgFile.Load<MapiMessage>(stream);
        }

        /// <summary>The mail form of the message: inline images (attachments with a content id) become linked resources.</summary>
        public Mail.MailMessage ToMailMessage(MailConversionOptions options)
        {
            // This stub never reads the options, so ConvertAsTnef has no effect. In Aspose.Email,
            // setting ConvertAsTnef changes how the mail is built.
            Mail.MailMessage mail = new Mail.MailMessage();
            mail.Subject = Subject;
            mail.Body = Body;
            mail.HtmlBody = BodyHtml ?? "";
            if (!string.IsNullOrEmpty(SenderEmailAddress))
                mail.From = new Mail.MailAddress(SenderEmailAddress, SenderName);
            foreach (MapiRecipient recipient in Recipients)
            {
                Mail.MailAddress address = new Mail.MailAddress(recipient.EmailAddress, recipient.DisplayName);
                (recipient.RecipientType == MapiRecipientType.MAPI_CC ? mail.CC : recipient.RecipientType == MapiRecipientType.MAPI_BCC ? mail.Bcc : mail.To).Add(address);
            }
            mail.Date = DeliveryTime != default(DateTime) ? DeliveryTime : ClientSubmitTime;
            foreach (MapiAttachment attachment in Attachments)
            {
                if (!string.IsNullOrEmpty(attachment.ContentId))
                    mail.LinkedResources.Add(new Mail.LinkedResource(new MemoryStream(attachment.Content), attachment.MimeType ?? "application/octet-stream") { ContentId = attachment.ContentId });
                else
                    mail.Attachments.Add(new Mail.Attachment(new MemoryStream(attachment.Content), attachment.DisplayName));
            }
            return mail;
        }

        /// <summary>The Outlook item that the message class names; a plain message gives itself.</summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            string messageClass = MessageClass ?? "";
            if (messageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                return CopyTo(new MapiContact());
            if (messageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
                return CopyTo(new MapiCalendar());
            if (messageClass.StartsWith("IPM.StickyNote", StringComparison.OrdinalIgnoreCase))
                return CopyTo(new MapiNote());
            if (messageClass.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase))
                return CopyTo(new MapiTask());
            if (messageClass.StartsWith("IPM.Activity", StringComparison.OrdinalIgnoreCase))
                return CopyTo(new MapiJournal());
            return this;
        }
    }

    public class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    /// <summary>
    /// Turns an Outlook item into a mail message. A contact, task or appointment puts its own fields first,
    /// one a line in the text body and as a table in the HTML body, then its body.
    /// </summary>
    public class MailMessageInterpretor
    {
        public Aspose.Email.Mail.MailMessage Interpret(MapiMessage message)
        {
            Mail.MailMessage mail = message.ToMailMessage(new MailConversionOptions());
            (string Name, string Value)[] fields = Fields(message.ToMapiMessageItem());
            if (fields.Length > 0)
            {
                string body = mail.Body ?? "";
                mail.Body = string.Concat(fields.Select(f => f.Name + " : " + f.Value + "\r\n")) + "\r\n" + body;
                mail.HtmlBody = "<table>" + string.Concat(fields.Select(f => "<tr><td>" + WebUtility.HtmlEncode(f.Name) + "</td><td>" + WebUtility.HtmlEncode(f.Value) + "</td></tr>"))
                    + "</table>" + (mail.HtmlBody != "" ? mail.HtmlBody : "<p>" + WebUtility.HtmlEncode(body).Replace("\n", "<br>") + "</p>");
            }
            return mail;
        }

        internal virtual (string Name, string Value)[] Fields(IMapiMessageItem item) => new (string, string)[0];

        internal static string When(DateTime time) => time.ToLongDateString() + " " + time.ToLongTimeString();
    }

    internal class ContactInterpretor : MailMessageInterpretor
    {
        internal override (string Name, string Value)[] Fields(IMapiMessageItem item)
        {
            MapiContact contact = (MapiContact)item;
            MapiContactElectronicAddressPropertySet mails = contact.ElectronicAddresses;
            return new[]
            {
                ("NAME", contact.NameInfo.DisplayName),
                ("PRIMARY PHONE", contact.Telephones.PrimaryTelephoneNumber),
                ("MOBILE PHONE", contact.Telephones.MobileTelephoneNumber),
                ("HOME", contact.Telephones.HomeTelephoneNumber),
                ("BUSINESS", contact.Telephones.BusinessTelephoneNumber),
                ("HOME ADDRESS", contact.PhysicalAddresses.HomeAddress.Address),
                ("BUSINESS ADDRESS", contact.PhysicalAddresses.WorkAddress.Address),
                ("E-Mails", string.Join(";", mails.DefaultEmailAddress.EmailAddress, mails.Email1.EmailAddress, mails.Email2.EmailAddress, mails.Email3.EmailAddress)),
            };
        }
    }

    internal class TaskInterpretor : MailMessageInterpretor
    {
        internal override (string Name, string Value)[] Fields(IMapiMessageItem item)
        {
            MapiTask task = (MapiTask)item;
            return new[]
            {
                ("SUBJECT", task.Subject),
                ("START", When(task.StartDate)),
                ("STATUS", task.Status.ToString()),
                ("DUE DATE", When(task.DueDate)),
                ("PRIORITY", task.Sensitivity.ToString()),
                ("PERCENTAGE COMPLETED", task.PercentComplete + "%"),
            };
        }
    }

    public class MailMessageInterpretorFactory
    {
        public static MailMessageInterpretorFactory Instance { get; } = new MailMessageInterpretorFactory();

        /// <summary>The interpretor for the kind of item that the message class names.</summary>
        public MailMessageInterpretor GetIntepretor(string messageClass)
        {
            messageClass = messageClass ?? "";
            if (messageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                return new ContactInterpretor();
            if (messageClass.StartsWith("IPM.Task", StringComparison.OrdinalIgnoreCase))
                return new TaskInterpretor();
            return new MailMessageInterpretor();
        }
    }

    public class MapiAttachment
    {
        internal readonly MapiPropertyBag Properties = new MapiPropertyBag();

        public string DisplayName
        {
            get => Properties.Get<string>(Tag.AttachLongFilename) ?? Properties.Get<string>(Tag.DisplayName) ?? "";
            set
            {
                Properties.Set(Tag.AttachLongFilename, value);
                Properties.Set(Tag.AttachFilename, value);
                Properties.Set(Tag.DisplayName, value);
                Properties.Set(Tag.AttachMethod, 1);
            }
        }

        public byte[] Content
        {
            get => Properties.Get<byte[]>(Tag.AttachData) ?? new byte[0];
            set => Properties.Set(Tag.AttachData, value);
        }

        internal string ContentId
        {
            get => Properties.Get<string>(Tag.AttachContentId);
            set => Properties.Set(Tag.AttachContentId, value);
        }

        internal string MimeType
        {
            get => Properties.Get<string>(Tag.AttachMimeTag);
            set => Properties.Set(Tag.AttachMimeTag, value);
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, Content);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public MapiAttachment Add(string name, byte[] data)
        {
            MapiAttachment attachment = new Aspose.Email.Mapi.MapiAttachment { DisplayName = name, Content = data };
            Add(attachment);
            return attachment;
        }
    }

    public class MapiRecipient
    {
        internal readonly MapiPropertyBag Properties = new MapiPropertyBag();

        public string DisplayName => Properties.Get<string>(Tag.DisplayName) ?? EmailAddress;
        public string EmailAddress => Properties.Get<string>(Tag.EmailAddress) ?? "";
        public MapiRecipientType RecipientType => (MapiRecipientType)Properties.Get<int>(Tag.RecipientType);
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string address, string displayName, MapiRecipientType type)
        {
            MapiRecipient recipient = new MapiRecipient();
            recipient.Properties.Set(Tag.EmailAddress, address);
            recipient.Properties.Set(Tag.SmtpAddress, address);
            recipient.Properties.Set(Tag.AddrType, "SMTP");
            recipient.Properties.Set(Tag.DisplayName, string.IsNullOrEmpty(displayName) ? address : displayName);
            recipient.Properties.Set(Tag.RecipientType, (int)type);
            Add(recipient);
        }

        public void Add(string address, string displayName, Aspose.Email.Mapi.MapiRecipientType type)
        {
            Add(address, displayName, (MapiRecipientType)type);
        }
    }
}
