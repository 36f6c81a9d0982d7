// Replacement for the Aspose.Email mail library, written for this project: the internet mail message,
// read from and written to MIME with MimeKit (.eml, .mhtml), and to Outlook .msg through MapiMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Outlook;

namespace Aspose.Email.Mail
{
    public class MailAddress
    {
        public MailAddress(string address, string displayName = null)
        {
            Address = address ?? "";
            DisplayName = displayName ?? "";
        }

        public string Address { get; }
        public string DisplayName { get; }

        /// <summary>Reads "Name &lt;user@host&gt;" or "user@host", where the user part may hold spaces (a Notes name such as "Uma Reyes@Orbit"); anything else is refused.</summary>
        public static implicit operator MailAddress(string address)
        {
            return Parse(address);
        }

        internal static MailAddress Parse(string text)
        {
            text = (text ?? "").Trim();
            string displayName = "";
            int open = text.LastIndexOf('<');
            if (open >= 0 && text.EndsWith(">"))
            {
                displayName = text.Substring(0, open).Trim().Trim('"').Trim();
                text = text.Substring(open + 1, text.Length - open - 2).Trim();
            }
            int at = text.IndexOf('@');
            if (at <= 0 || at != text.LastIndexOf('@') || at == text.Length - 1 || text.Substring(at).Any(char.IsWhiteSpace))
                throw new FormatException("The address is not in a recognized format: " + text);
            return new MailAddress(text, displayName);
        }

        public override string ToString()
        {
            return DisplayName.Length > 0 ? "\"" + DisplayName + "\" <" + Address + ">" : Address;
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        /// <summary>Reads a comma-separated list of addresses; one that cannot be read refuses the whole list.</summary>
        public static implicit operator MailAddressCollection(string addresses)
        {
            return Parse(new MailAddressCollection(), addresses);
        }

        internal static T Parse<T>(T collection, string addresses) where T : MailAddressCollection
        {
            foreach (string address in (addresses ?? "").Split(',').Where(a => a.Trim().Length > 0))
                collection.Add(MailAddress.Parse(address));
            return collection;
        }

        public override string ToString()
        {
            return string.Join(", ", this.Select(a => a.ToString()));
        }
    }

    public class Attachment
    {
        private readonly byte[] content;

        public Attachment(string fileName) : this(new MemoryStream(File.ReadAllBytes(fileName)), Path.GetFileName(fileName))
        {
        }

        public Attachment(Stream contentStream, string name)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                contentStream.CopyTo(copy);
                content = copy.ToArray();
            }
            Name = name;
        }

        public string Name { get; set; }
        public Stream ContentStream => new MemoryStream(content, false);

        internal byte[] GetBytes() => content;

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, content);
        }
    }

    public class LinkedResource
    {
        private readonly byte[] content;

        public LinkedResource(Stream contentStream, string mediaType)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                contentStream.CopyTo(copy);
                content = copy.ToArray();
            }
            ContentType = new ContentType(mediaType);
            ContentStream = new MemoryStream(content, false);
        }

        public string ContentId { get; set; }
        public ContentType ContentType { get; }
        public Stream ContentStream { get; }

        internal byte[] GetBytes() => content;
    }

    /// <summary>The media type of a resource, kept as it was given.</summary>
    public class ContentType
    {
        public ContentType(string mediaType)
        {
            MediaType = mediaType;
        }

        public string MediaType { get; }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }

    public class LinkedResourceCollection : List<LinkedResource>
    {
    }

    /// <summary>The file kinds a MailMessage can be saved as.</summary>
    public class SaveOptions
    {
        private readonly string kind;

        private SaveOptions(string kind)
        {
            this.kind = kind;
        }

        public static SaveOptions DefaultEml => new SaveOptions("eml");
        public static SaveOptions DefaultMsg => new SaveOptions("msg");
        public static SaveOptions DefaultHtml => new SaveOptions("html");
        public static SaveOptions DefaultMhtml => new SaveOptions("mhtml");

        internal string Kind => kind;
    }

    public enum AppointmentSaveFormat
    {
        Msg,
        Ics
    }

    public class MailMessage : IDisposable
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string HtmlBody { get; set; } = "";
        public DateTime Date { get; set; }
        public MailAddress From { get; set; }
        public MailAddressCollection To { get; set; } = new MailAddressCollection();
        public MailAddressCollection CC { get; set; } = new MailAddressCollection();
        public MailAddressCollection Bcc { get; set; } = new MailAddressCollection();
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public LinkedResourceCollection LinkedResources { get; } = new LinkedResourceCollection();

        public void AddAttachment(Attachment attachment)
        {
            Attachments.Add(attachment);
        }

        /// <summary>Parses a MIME message: headers, bodies, inline parts (with a content id) and attachments.</summary>
        public static MailMessage Load(Stream stream)
        {
            return Load(new MailMessage(), stream);
        }

        internal static T Load<T>(T message, Stream stream) where T : MailMessage
        {
            MimeKit.MimeMessage mime = MimeKit.MimeMessage.Load(stream);
            message.Subject = mime.Subject ?? "";
            message.Body = mime.TextBody ?? "";
            message.HtmlBody = mime.HtmlBody ?? "";
            message.Date = mime.Date == DateTimeOffset.MinValue ? default(DateTime) : mime.Date.LocalDateTime;
            MimeKit.MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            if (from != null)
                message.From = new MailAddress(from.Address, from.Name);
            Copy(mime.To, message.To);
            Copy(mime.Cc, message.CC);
            Copy(mime.Bcc, message.Bcc);
            foreach (MimeKit.MimePart part in mime.BodyParts.OfType<MimeKit.MimePart>())
            {
                if (part is MimeKit.TextPart && !part.IsAttachment)
                    continue;
                MemoryStream content = new MemoryStream();
                part.Content.DecodeTo(content);
                content.Position = 0;
                if (!part.IsAttachment && !string.IsNullOrEmpty(part.ContentId))
                    message.LinkedResources.Add(new LinkedResource(content, part.ContentType.MimeType) { ContentId = part.ContentId });
                else
                    message.Attachments.Add(new Attachment(content, part.FileName ?? part.ContentId ?? "attachment"));
            }
            return message;
        }

        private static void Copy(MimeKit.InternetAddressList from, MailAddressCollection to)
        {
            foreach (MimeKit.MailboxAddress address in from.Mailboxes)
                to.Add(new MailAddress(address.Address, address.Name));
        }

        /// <summary>Saves the message as .eml or .mhtml (MIME), .msg (Outlook) or .html (the HTML body).</summary>
        public void Save(string fileName, SaveOptions options)
        {
            switch (options.Kind)
            {
                case "msg":
                    MapiMessage.FromMailMessage(this).Save(fileName);
                    break;
                case "html":
                    File.WriteAllText(fileName, HtmlBody.Length > 0 ? HtmlBody : System.Net.WebUtility.HtmlEncode(Body));
                    break;
                case "mhtml":
                    ToMime(true).WriteTo(fileName);
                    break;
                default:
                    ToMime(false).WriteTo(fileName);
                    break;
            }
        }

        /// <summary>The MIME form; as MHTML the page is a multipart/related document of the HTML and its images.</summary>
        internal MimeKit.MimeMessage ToMime(bool webArchive)
        {
            MimeKit.MimeMessage mime = new MimeKit.MimeMessage();
            mime.Subject = Subject ?? "";
            if (Date != default(DateTime))
                mime.Date = new DateTimeOffset(Date);
            foreach (var list in new[] { (new MailAddressCollection { From }, mime.From), (To, mime.To), (CC, mime.Cc), (Bcc, mime.Bcc) })
                foreach (MailAddress address in list.Item1.Where(a => a != null))
                {
                    // A user part with spaces is quoted ("Uma Reyes"@Orbit); a Notes name with no host
                    // (an organizer such as Ann Lee/Acme) is left out.
                    string text = address.Address;
                    int at = text.LastIndexOf('@');
                    if (MimeKit.MailboxAddress.TryParse(text, out MimeKit.MailboxAddress mailbox)
                        || (at > 0 && MimeKit.MailboxAddress.TryParse("\"" + text.Substring(0, at) + "\"" + text.Substring(at), out mailbox)))
                        list.Item2.Add(new MimeKit.MailboxAddress(address.DisplayName, mailbox.Address));
                }
            MimeKit.BodyBuilder builder = new MimeKit.BodyBuilder();
            string html = HtmlBody;
            if (webArchive && string.IsNullOrEmpty(html))
                html = "<html><body><pre>" + System.Net.WebUtility.HtmlEncode(Body) + "</pre></body></html>";
            if (!webArchive)
                builder.TextBody = string.IsNullOrEmpty(Body) ? MapiMessage.HtmlToText(HtmlBody) : Body;
            if (!string.IsNullOrEmpty(html))
                builder.HtmlBody = html;
            foreach (LinkedResource resource in LinkedResources)
            {
                MimeKit.ContentType type;
                if (!MimeKit.ContentType.TryParse(resource.ContentType.MediaType, out type))
                    type = new MimeKit.ContentType("application", "octet-stream");
                MimeKit.MimeEntity linked = builder.LinkedResources.Add(resource.ContentId ?? "image", resource.GetBytes(), type);
                linked.ContentId = resource.ContentId;
            }
            if (!webArchive)
                foreach (Attachment attachment in Attachments)
                    builder.Attachments.Add(attachment.Name, attachment.GetBytes());
            mime.Body = builder.ToMessageBody();
            return mime;
        }

        public void Dispose()
        {
        }
    }
}
