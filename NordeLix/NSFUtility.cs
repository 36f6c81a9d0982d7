/*
 * Converts a Domino mail document into an Aspose MAPI message. ToMapiMessage switches off the
 * shared session's MIME conversion, writes the Body item's MIME tree as text into a memory stream
 * through GetMIME and the recursive GetMimeChild, and loads that stream as a MailMessage. It then
 * swaps some misread Turkish letters in the HTML body and replaces the loaded attachments with
 * files pulled from $FILE items through the temp folder. The other private helpers rework strings:
 * decoding hex byte codes, re-decoding text, and cutting related image parts out of raw body text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace NordeLix
{
    /// <summary>
    /// This class contains all methods related to export a NSF file to PST file.
    /// </summary>
    public partial class NSFUtility
    {
        /// <summary>
        /// Shared with the caller; ToMapiMessage changes its ConvertMime flag while it runs.
        /// </summary>
        private Domino.NotesSession Session;
        private Hashtable CalendarIdTable = new Hashtable();

        public NSFUtility(Domino.NotesSession session)
        {
            this.Session = session;
        }

        /// <summary>
        /// Decodes pairs of hex codes with the named encoding, then deletes any single codes left.
        /// For example, with "UTF-8", "=C3=A7" becomes bytes C3 A7, which decode to "ç". Only
        /// upper-case hex digits match.
        /// </summary>
        private string ReplaceCharCodes(string str, string encoding)
        {
            Encoding encoding1 = Encoding.GetEncoding(encoding);
            Regex regex = new Regex(@"=[0-9A-F][0-9A-F]=[0-9A-F][0-9A-F]");

            string[] charBytesHex;
            byte[] charBytesDec = new byte[2];

            Match match = regex.Match(str);

            // Matches come from the original string, so replacing in str does not disturb the
            // scan. Replace swaps every copy of the matched text at once.
            while (match.Success)
            {
                charBytesHex = match.Value.Split('=');
                charBytesDec[0] = (byte)Convert.ToInt32(charBytesHex[1], 16);
                charBytesDec[1] = (byte)Convert.ToInt32(charBytesHex[2], 16);

                string retStr = encoding1.GetString(charBytesDec);
                str = str.Replace(match.Value, retStr);
                match = match.NextMatch();
            }

            str = str.Replace("=C3", " à");

            // Codes that were not part of a matched pair are removed, not decoded.
            regex = new Regex(@"=[0-9A-F][0-9A-F]");

            match = regex.Match(str);
            while (match.Success)
            {
                str = str.Replace(match.Value, "");
                match = match.NextMatch();
            }

            return str;
        }

        /// <summary>
        /// The string's UTF-8 bytes are read as if they were in the named encoding, and the result
        /// is returned as a .NET string.
        /// </summary>
        private string ConvertToUnicode(string str, string encoding)
        {
            byte[] utfBytes = Encoding.UTF8.GetBytes(str);
            byte[] isoBytes = Encoding.Convert(Encoding.GetEncoding(encoding), Encoding.Unicode, utfBytes);
            return Encoding.Unicode.GetString(isoBytes);
        }

        /// <summary>
        /// Walks raw body text part by part. Each part starts at "--=_related", and its closing
        /// marker is the boundary text up to "_=" plus "_=--". Type, Content-ID and data are cut
        /// from each part.
        /// </summary>
        private List<NotesCIDImage> GetCIDImages(string body)
        {
            List<NotesCIDImage> lstCIDImages = new List<NotesCIDImage>();

            //get the keyword
            int startIndex = body.IndexOf("--=_related");
            while (startIndex > -1)
            {
                try
                {
                    body = body.Substring(startIndex);

                    //get the keyword;
                    int nextIndex = body.IndexOf("_=");
                    string keyword = body.Substring(0, nextIndex) + "_=--";

                    body = body.Substring(nextIndex);

                    // The type is the text between the Content-Type after
                    // Content-Transfer-Encoding and Content-ID, with line breaks and the header
                    // name removed.
                    startIndex = body.IndexOf("Content-Type:", body.IndexOf("Content-Transfer-Encoding:"));
                    nextIndex = body.IndexOf("Content-ID:");
                    string imgType = body.Substring(startIndex, nextIndex - startIndex).Replace("\r\n", "").Replace("Content-Type: ", "");

                    body = body.Substring(nextIndex);

                    string contentId = body.Substring(body.IndexOf('<') + 1, body.IndexOf('>') - body.IndexOf('<') - 1);
                    // The data starts five characters past '>', which skips the '>' and the line
                    // breaks after the header, and it runs up to the closing marker.
                    startIndex = body.IndexOf('>') + 5;
                    nextIndex = body.IndexOf(keyword);
                    string imgData = body.Substring(startIndex, nextIndex - startIndex);

                    body = body.Substring(startIndex);

                    // Anything after the last '=' in the data is cut off; data with no padding is
                    // kept whole.
                    nextIndex = imgData.LastIndexOf("=");
                    if (nextIndex > -1)
                        imgData = imgData.Substring(0, nextIndex + 1);

                    lstCIDImages.Add(new NotesCIDImage(imgType, contentId, imgData, null, null));

                    // Skips past the closing marker plus two more characters before looking for
                    // the next part.
                    body = body.Substring(body.IndexOf("_=--") + 6);

                    startIndex = body.IndexOf("--=_related");
                }
                catch (Exception)
                {
                    break;
                }
            }

            return lstCIDImages;
        }

        /// <summary>
        /// Writes the root entity: headers (adding MIME-Version when absent), a blank line, the
        /// body text if it is not blank, every child through GetMimeChild, and the closing
        /// boundary. Any exception is swallowed, so the stream may hold partial output.
        /// </summary>
        private void GetMIME(StreamWriter writer, Domino.NotesMIMEEntity mimeEntity)
        {
            try
            {
                string sContentType = null;
                string sHeaders = null;
                string sBody = null;
                string sPreamble = null;

                sContentType = mimeEntity.ContentType;
                sHeaders = mimeEntity.Headers;
                Domino.MIME_ENCODING encoding = mimeEntity.Encoding;

                if (!sHeaders.Contains("MIME-Version:"))
                    writer.WriteLine("MIME-Version: 1.0");

                writer.WriteLine(sHeaders);
                writer.WriteLine();

                sBody = mimeEntity.ContentAsText;
                if (sBody != null && sBody.Trim().Length > 0)
                    writer.WriteLine(sBody);

                sPreamble = mimeEntity.Preamble;

                for (Domino.NotesMIMEEntity child = mimeEntity.GetFirstChildEntity();
                        child != null; child = child.GetNextSibling())
                {
                    GetMimeChild(writer, child);
                }

                writer.WriteLine(mimeEntity.BoundaryEnd);
                // Flushes so the MemoryStream holds all text before ToMapiMessage rewinds and
                // loads it.
                writer.Flush();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes one child part: opening boundary, headers, blank line and content text, then
        /// nested parts when it is multipart, then its closing boundary.
        /// </summary>
        private void GetMimeChild(StreamWriter writer, Domino.NotesMIMEEntity mimeEntity)
        {
            try
            {
                string sContentType = null;
                string sHeaders = null;
                string sBody = null;
                string sPreamble = null;

                sContentType = mimeEntity.ContentType;
                sHeaders = mimeEntity.Headers;
                Domino.MIME_ENCODING encoding = mimeEntity.Encoding;

                // Raw binary content is re-encoded as base64 first, and the headers are read again
                // so they carry the new transfer encoding.
                if (encoding == Domino.MIME_ENCODING.ENC_IDENTITY_BINARY)
                {
                    mimeEntity.EncodeContent(Domino.MIME_ENCODING.ENC_BASE64);
                    sHeaders = mimeEntity.Headers;
                }

                sPreamble = mimeEntity.Preamble;

                writer.Write(mimeEntity.BoundaryStart);

                if (sBody != null && !sBody.EndsWith("\n"))
                    writer.WriteLine("");

                writer.WriteLine(sHeaders);
                writer.WriteLine();

                writer.Write(mimeEntity.ContentAsText);

                if (sContentType.StartsWith("multipart"))
                {
                    sPreamble = mimeEntity.Preamble;

                    Domino.NotesMIMEEntity child = mimeEntity.GetFirstChildEntity();

                    // Nested parts are written only while each child has a non-null preamble. The
                    // first child without one ends the loop.
                    while (child != null && child.Preamble != null)
                    {
                        try
                        {
                            GetMimeChild(writer, child);
                            child = child.GetNextSibling();
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                writer.Write(mimeEntity.BoundaryEnd);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Falls back to GetMapiMessage when the document has no MIME Body.
        /// </summary>
        public Aspose.Email.Mapi.MapiMessage ToMapiMessage(Domino.NotesDocument Mail)
        {
            Aspose.Email.Mapi.MapiMessage mapiMessage = new Aspose.Email.Mapi.MapiMessage();
            Aspose.Email.MailMessage msg = new Aspose.Email.MailMessage();

            // With conversion off, the Body item is read as MIME entities rather than as converted
            // rich text.
            Session.ConvertMime = false;

            using (MemoryStream mimeStream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(mimeStream))
                {
                    Domino.NotesMIMEEntity mimeEntity = Mail.GetMIMEEntity("Body");
                    if (mimeEntity == null)
                    {
                        return GetMapiMessage(Mail);
                    }

                    // The Body root goes through GetMIME, which writes its headers, its body and
                    // its children into one stream.
                    GetMIME(writer, mimeEntity);

                    // The stream is rewound so the loader reads from the start. GetMIME flushes
                    // the writer.
                    mimeStream.Position = 0;
                    msg = Aspose.Email.MailMessage.Load(mimeStream);

                    string htmlBody = msg.HtmlBody;
                    // Each pair is a Turkish letter's UTF-8 bytes read one byte per character in a
                    // Western single-byte code page, for example "Ä±" for "ı". Each pair is put
                    // back as the letter.
                    htmlBody = htmlBody.Replace("Ä±", "ı");
                    htmlBody = htmlBody.Replace("ÅŸ", "ş");
                    htmlBody = htmlBody.Replace("ÄŸ", "ğ");
                    htmlBody = htmlBody.Replace("Ã§", "ç");
                    htmlBody = htmlBody.Replace("Ä°", "İ");
                    htmlBody = htmlBody.Replace("Ãœ", "Ü");
                    htmlBody = htmlBody.Replace("Ã¼", "ü");
                    htmlBody = htmlBody.Replace("Ã¶", "ö");
                    htmlBody = htmlBody.Replace("Ã‡", "Ç");

                    msg.HtmlBody = htmlBody;

                    // Attachments parsed from the MIME are dropped. The only attachments kept are
                    // the ones added below from $FILE items.
                    msg.Attachments.Clear();

                    // Turned back on before the attachments are read, and again after the stream
                    // is closed.
                    Session.ConvertMime = true;

                    try
                    {
                        if (Mail.HasEmbedded)
                        {
                            object[] values = (object[])Mail.Items;
                            string file_path = "";

                            for (int i = 0; i < values.Length; i++)
                            {
                                Domino.NotesItem item = (Domino.NotesItem)values[i];
                                // Each $FILE item lists attachment names, and each name is fetched
                                // and extracted on its own.
                                if (item.Name.Equals("$FILE"))
                                {
                                    object[] fileNames = (object[])item.Values;
                                    for (int j = 0; j < fileNames.Length; j++)
                                    {
                                        try
                                        {
                                            Domino.NotesEmbeddedObject embeddedObject = Mail.GetAttachment(fileNames[j].ToString());
                                            string tempDir = Path.GetFullPath(Path.GetTempPath());
                                            // Only the name part is kept, and an empty name skips
                                            // that attachment.
                                            string fileName = Path.GetFileName(ConvertToUnicode(embeddedObject.Name, "UTF-8"));
                                            if (string.IsNullOrEmpty(fileName))
                                                continue;
                                            file_path = Path.GetFullPath(Path.Combine(tempDir, fileName));
                                            // The combined path must sit directly in the temp
                                            // folder, compared case-insensitively without trailing
                                            // separators. Any other path is skipped.
                                            if (!string.Equals(Path.GetDirectoryName(file_path).TrimEnd(Path.DirectorySeparatorChar), tempDir.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                                                continue;
                                            embeddedObject.ExtractFile(file_path);

                                            msg.AddAttachment(new Aspose.Email.Attachment(file_path));
                                            // The temp file is deleted once the attachment is
                                            // added. A failure here only skips this file.
                                            File.Delete(file_path);
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // Built from msg whether or not attachment handling failed.
            mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(msg);

            Session.ConvertMime = true;

            return mapiMessage;
        }
    }
}
