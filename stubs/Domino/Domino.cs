// Stand-in for the Lotus Notes client interop assembly (Domino). It is not the real Notes client:
// a database is a DXL file (Domino's XML form of a database) opened by path, and only the members
// that the program and the library call are here. MIME bodies are parsed with MimeKit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Domino
{
    public enum MIME_ENCODING
    {
        ENC_NONE = 1725,
        ENC_QUOTED_PRINTABLE = 1726,
        ENC_BASE64 = 1727,
        ENC_IDENTITY_7BIT = 1728,
        ENC_IDENTITY_8BIT = 1729,
        ENC_IDENTITY_BINARY = 1730,
        ENC_EXTENSION = 1731
    }

    public enum SEARCH_PATH
    {
        SEARCH_DEPTH = 1,
        SEARCH_BREADTH = 2
    }

    public class NotesSession
    {
        /// <summary>As in Notes, MIME items are seen as rich text (no MIME entity) while this is true.</summary>
        public bool ConvertMime { get; set; } = true;

        /// <summary>
        /// This does nothing in the stub, and no password is checked; the Notes COM session must be
        /// started with Initialize, which uses the password of the current Notes ID, before its
        /// other members can be used.
        /// </summary>
        public void Initialize(string password = "")
        {
        }

        /// <summary>
        /// The server and createOnFail arguments are ignored here, and path must name a DXL file on
        /// disk, which is loaded at once. Notes opens the database on the given server, and with
        /// createOnFail true it creates the database when it cannot open it.
        /// </summary>
        public NotesDatabase GetDatabase(string server, string path, bool createOnFail = true)
        {
            return new NotesDatabase(this, path);
        }

        public NotesDXLExporter CreateDXLExporter()
        {
            return new NotesDXLExporter();
        }
    }

    public class NotesDatabase
    {
        internal const string DxlNamespace = "http://www.lotus.com/dxl";
        internal NotesSession Session { get; }
        private readonly List<NotesView> views = new List<NotesView>();

        internal NotesDatabase(NotesSession session, string path)
        {
            Session = session;
            XmlDocument dxl = new XmlDocument();
            dxl.Load(path);
            foreach (XmlElement element in dxl.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (element.LocalName == "view" || element.LocalName == "folder")
                    views.Add(new NotesView(this, element));
            }
        }

        public object Views => views.Cast<object>().ToArray();

        public NotesView GetView(string name)
        {
            return views.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class NotesView
    {
        private readonly List<NotesDocument> documents;

        internal NotesView(NotesDatabase database, XmlElement element)
        {
            Name = element.GetAttribute("name");
            IsCalendar = element.GetAttribute("iscalendar") == "true";
            Created = NotesItem.ParseDateTime(element.GetAttribute("created"));
            documents = element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "document")
                .Select(e => new NotesDocument(database, e)).ToList();
        }

        public string Name { get; }
        public bool IsCalendar { get; }
        public object Created { get; }
        public int EntryCount => documents.Count;
        public NotesViewEntryCollection AllEntries => new NotesViewEntryCollection(documents);
    }

    public class NotesViewEntryCollection
    {
        private readonly List<NotesDocument> documents;

        internal NotesViewEntryCollection(List<NotesDocument> documents)
        {
            this.documents = documents;
        }

        public int Count => documents.Count;

        /// <summary>Entries are numbered from 1, as in Notes.</summary>
        public NotesViewEntry GetNthEntry(int n)
        {
            return n >= 1 && n <= documents.Count ? new NotesViewEntry(documents[n - 1]) : null;
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument document)
        {
            Document = document;
        }

        public NotesDocument Document { get; }
    }

    public class NotesDocument
    {
        private readonly NotesDatabase database;
        private readonly XmlElement element;
        private readonly List<NotesItem> items;

        internal NotesDocument(NotesDatabase database, XmlElement element)
        {
            this.database = database;
            this.element = element;
            items = element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "item")
                .Select(e => new NotesItem(this, e)).ToList();
        }

        internal NotesSession Session => database.Session;
        internal XmlElement Element => element;

        public string UniversalID => element.GetAttribute("unid");

        public object[] Items => items.Cast<object>().ToArray();

        public bool HasEmbedded => items.Any(i => i.Name == "$FILE");

        public NotesItem GetFirstItem(string name)
        {
            return items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The item's values; a missing item gives one empty string, as in Notes.</summary>
        public object GetItemValue(string name)
        {
            NotesItem item = GetFirstItem(name);
            return item == null ? new object[] { "" } : item.Values;
        }

        public NotesEmbeddedObject GetAttachment(string name)
        {
            XmlElement file = element.GetElementsByTagName("file", NotesDatabase.DxlNamespace).OfType<XmlElement>()
                .FirstOrDefault(f => f.GetAttribute("name") == name);
            return file == null ? null : new NotesEmbeddedObject(file);
        }

        public NotesMIMEEntity GetMIMEEntity(string itemName = "Body")
        {
            NotesItem item = GetFirstItem(itemName);
            return item?.GetMIMEEntity();
        }
    }

    public class NotesItem
    {
        private readonly NotesDocument document;
        private readonly XmlElement element;

        internal NotesItem(NotesDocument document, XmlElement element)
        {
            this.document = document;
            this.element = element;
            Name = element.GetAttribute("name");
        }

        public string Name { get; }

        public object[] Values
        {
            get
            {
                if (Name == "$FILE")
                    return element.GetElementsByTagName("file", NotesDatabase.DxlNamespace).OfType<XmlElement>()
                        .Select(f => (object)f.GetAttribute("name")).ToArray();
                XmlElement value = element.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                if (value == null)
                    return new object[] { "" };
                switch (value.LocalName)
                {
                    case "text":
                        return new object[] { value.InnerText };
                    case "number":
                        return new object[] { double.Parse(value.InnerText, CultureInfo.InvariantCulture) };
                    case "datetime":
                        return new object[] { ParseDateTime(value.InnerText) };
                    case "textlist":
                    case "numberlist":
                    case "datetimelist":
                        return value.ChildNodes.OfType<XmlElement>().Select(v => v.LocalName == "number"
                            ? double.Parse(v.InnerText, CultureInfo.InvariantCulture)
                            : v.LocalName == "datetime" ? ParseDateTime(v.InnerText) : (object)v.InnerText).ToArray();
                    case "rawitemdata":
                        MimeKit.MimeMessage mime = LoadMime();
                        return new object[] { mime.TextBody ?? mime.HtmlBody ?? "" };
                    default:
                        return new object[] { PlainText(value) };
                }
            }
        }

        /// <summary>The values as Notes shows them: dates in the running culture, several values joined by ";".</summary>
        public string Text
        {
            get
            {
                return string.Join(";", Values.Select(v => v is double d ? d.ToString(CultureInfo.CurrentCulture) : v.ToString()));
            }
        }

        public NotesMIMEEntity GetMIMEEntity()
        {
            if (document.Session.ConvertMime || RawMime == null)
                return null;
            MimeKit.MimeMessage message = LoadMime();
            return new NotesMIMEEntity(message.Body, null) { messageHeaders = message.Headers };
        }

        private byte[] RawMime
        {
            get
            {
                XmlElement raw = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "rawitemdata");
                return raw == null ? null : Convert.FromBase64String(raw.InnerText);
            }
        }

        private MimeKit.MimeMessage LoadMime()
        {
            return MimeKit.MimeMessage.Load(new MemoryStream(RawMime));
        }

        private static string PlainText(XmlElement richText)
        {
            StringBuilder text = new StringBuilder();
            foreach (XmlElement par in richText.GetElementsByTagName("par", NotesDatabase.DxlNamespace))
                text.Append(par.InnerText).Append("\r\n");
            return text.Length > 0 ? text.ToString().TrimEnd() : richText.InnerText;
        }

        /// <summary>Reads a DXL date such as 20230115T093000,00-05 (or an ISO 8601 date) as local time.</summary>
        internal static DateTime ParseDateTime(string value)
        {
            value = value.Trim();
            if (value.Length == 0)
                return default(DateTime);
            string[] formats = { "yyyyMMdd'T'HHmmss,ffzz", "yyyyMMdd'T'HHmmss,ff", "yyyyMMdd" };
            DateTime parsed;
            if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out parsed))
                return parsed;
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public class NotesEmbeddedObject
    {
        private readonly XmlElement file;

        internal NotesEmbeddedObject(XmlElement file)
        {
            this.file = file;
        }

        public string Name => file.GetAttribute("name");

        public void ExtractFile(string path)
        {
            XmlElement data = file.ChildNodes.OfType<XmlElement>().First(e => e.LocalName == "filedata");
            File.WriteAllBytes(path, Convert.FromBase64String(data.InnerText));
        }
    }

    /// <summary>One entity of a MIME body, over the MimeKit tree of the raw MIME that the document stores.</summary>
    public class NotesMIMEEntity
    {
        private readonly MimeKit.MimeEntity entity;
        private readonly NotesMIMEEntity parent;
        internal MimeKit.HeaderList messageHeaders;

        internal NotesMIMEEntity(MimeKit.MimeEntity entity, NotesMIMEEntity parent)
        {
            this.entity = entity;
            this.parent = parent;
        }

        public string ContentType => entity.ContentType.MediaType.ToLowerInvariant();
        public string ContentSubType => entity.ContentType.MediaSubtype.ToLowerInvariant();

        public MIME_ENCODING Encoding
        {
            get
            {
                MimeKit.MimePart part = entity as MimeKit.MimePart;
                switch (part == null ? MimeKit.ContentEncoding.Default : part.ContentTransferEncoding)
                {
                    case MimeKit.ContentEncoding.Base64: return MIME_ENCODING.ENC_BASE64;
                    case MimeKit.ContentEncoding.QuotedPrintable: return MIME_ENCODING.ENC_QUOTED_PRINTABLE;
                    case MimeKit.ContentEncoding.SevenBit: return MIME_ENCODING.ENC_IDENTITY_7BIT;
                    case MimeKit.ContentEncoding.EightBit: return MIME_ENCODING.ENC_IDENTITY_8BIT;
                    case MimeKit.ContentEncoding.Binary: return MIME_ENCODING.ENC_IDENTITY_BINARY;
                    default: return MIME_ENCODING.ENC_NONE;
                }
            }
        }

        /// <summary>The header lines of the entity (for the root, the message's too), without the blank line that ends them.</summary>
        public string Headers => string.Join("\r\n", (messageHeaders ?? Enumerable.Empty<MimeKit.Header>()).Concat(entity.Headers)
            .Select(h => h.ToString().TrimEnd('\r', '\n')));

        /// <summary>The content as it is stored: still in its transfer encoding; a multipart gives its preamble.</summary>
        public string ContentAsText
        {
            get
            {
                if (entity is MimeKit.Multipart multipart)
                    return multipart.Preamble ?? "";
                if (reencoded != null)
                    return reencoded;
                MimeKit.MimePart part = (MimeKit.MimePart)entity;
                using (MemoryStream content = new MemoryStream())
                {
                    part.Content.Stream.Position = 0;
                    part.Content.Stream.CopyTo(content);
                    return System.Text.Encoding.UTF8.GetString(content.ToArray());
                }
            }
        }

        public string Preamble => (entity as MimeKit.Multipart)?.Preamble ?? "";

        /// <summary>The delimiter line before a child of a multipart; empty for the root.</summary>
        public string BoundaryStart => ParentBoundary == null ? "" : "\r\n--" + ParentBoundary + "\r\n";

        /// <summary>The closing delimiter of the parent after its last child; empty otherwise.</summary>
        public string BoundaryEnd => ParentBoundary != null && GetNextSibling() == null ? "\r\n--" + ParentBoundary + "--\r\n" : "";

        private string ParentBoundary => parent == null ? null : ((MimeKit.Multipart)parent.entity).Boundary;

        private string reencoded;

        /// <summary>Encodes binary content as base64; the headers then name the new encoding.</summary>
        public void EncodeContent(MIME_ENCODING encoding)
        {
            // Any encoding other than ENC_BASE64 leaves the content and its headers unchanged in
            // this stub, whereas Notes re-encodes the content with the encoding that is asked for.
            if (entity is MimeKit.MimePart part && encoding == MIME_ENCODING.ENC_BASE64)
            {
                using (MemoryStream decoded = new MemoryStream())
                {
                    part.Content.DecodeTo(decoded);
                    reencoded = Convert.ToBase64String(decoded.ToArray(), Base64FormattingOptions.InsertLineBreaks);
                }
                part.ContentTransferEncoding = MimeKit.ContentEncoding.Base64;
            }
        }

        /// <summary>Decodes the content from its transfer encoding; the headers then name binary.</summary>
        public void DecodeContent()
        {
            if (entity is MimeKit.MimePart part)
            {
                using (MemoryStream decoded = new MemoryStream())
                {
                    part.Content.DecodeTo(decoded);
                    reencoded = System.Text.Encoding.UTF8.GetString(decoded.ToArray());
                }
                part.ContentTransferEncoding = MimeKit.ContentEncoding.Binary;
            }
        }

        public NotesMIMEEntity GetFirstChildEntity()
        {
            MimeKit.Multipart multipart = entity as MimeKit.Multipart;
            return multipart != null && multipart.Count > 0 ? new NotesMIMEEntity(multipart[0], this) : null;
        }

        public NotesMIMEEntity GetNextSibling()
        {
            if (parent == null)
                return null;
            MimeKit.Multipart siblings = (MimeKit.Multipart)parent.entity;
            int index = siblings.IndexOf(entity) + 1;
            return index < siblings.Count ? new NotesMIMEEntity(siblings[index], parent) : null;
        }

        public NotesMIMEEntity GetParentEntity()
        {
            return parent;
        }

        /// <summary>The next entity of a depth-first walk: first child, else next sibling, else an ancestor's sibling.</summary>
        public NotesMIMEEntity GetNextEntity(SEARCH_PATH search = SEARCH_PATH.SEARCH_DEPTH)
        {
            // The search argument is ignored, so SEARCH_BREADTH also walks depth-first here; in
            // Notes, SEARCH_BREADTH moves to the next sibling before going down to any children.
            NotesMIMEEntity next = GetFirstChildEntity();
            for (NotesMIMEEntity current = this; next == null && current != null; current = current.parent)
                next = current.GetNextSibling();
            return next;
        }
    }

    public class NotesDXLExporter
    {
        public bool ConvertNotesbitmapsToGIF { get; set; }
        public bool OutputDOCTYPE { get; set; }

        /// <summary>The document's DXL, as the database file holds it.</summary>
        public string Export(object document)
        {
            // ConvertNotesbitmapsToGIF and OutputDOCTYPE have no effect in this stub, which
            // returns only the stored document element. In Notes, OutputDOCTYPE adds a DOCTYPE
            // declaration to the output, and ConvertNotesbitmapsToGIF turns Notes bitmaps into GIF
            // images.
            return ((NotesDocument)document).Element.OuterXml;
        }
    }
}
