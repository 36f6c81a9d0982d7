/*
 * Converts one Notes mail document into an Aspose MapiMessage. It exports the document to DXL with
 * MIME conversion off. It then rewrites the XML so that pictures become cid-linked img tags, text
 * runs become font, b, i and u markup, and links become anchors, and it flattens the richtext
 * elements into an HTML string. Inline images are added as linked resources; MIME conversion is
 * then switched back on, and the recipients, subject, sender, dates and $FILE attachments are
 * copied onto a MailMessage, which is finally converted to a MapiMessage whose flags and times are
 * set. Most steps sit in their own try with an empty catch, so a failed step leaves its field
 * unset and the later steps still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;

using Domino;
using Aspose.Email.Mapi;
using Aspose.Email;
using System.Xml;

namespace NordeLix
{
    public partial class NSFUtility
    {
        /// <summary>
        /// Builds the MAPI message from a Notes mail, using a MailMessage only as a staging object
        /// that is filled field by field and converted near the end.
        /// </summary>
        private MapiMessage GetMapiMessage(NotesDocument Mail)
        {
            // This empty message is what gets returned when the conversion further down throws or
            // is never reached.
            MapiMessage MapiMessageMail = new MapiMessage();
            // The MailMessage collects the body, linked resources, addresses and attachments, and
            // it is disposed when this block ends, after the conversion has already copied it.
            using (MailMessage MailMessageMail = new MailMessage())
            {
                // MIME conversion is off while the DXL is exported; both the catch around the
                // export and the step after the HTML body is finished set it back to true.
                Session.ConvertMime = false;
                NotesItem bodyItem = Mail.GetFirstItem("Body");
                string HTMLBody = "";
                NotesDXLExporter exporter = this.Session.CreateDXLExporter();
                // Notes bitmaps then come out as gif elements, which is one of the three picture
                // formats the picture loop below picks up.
                exporter.ConvertNotesbitmapsToGIF = true;
                // Keeps the DOCTYPE out of the exported string, which is parsed straight into
                // XMLDoc below.
                exporter.OutputDOCTYPE = false;


                string DXLString = "";
                XmlDocument XMLDoc = new XmlDocument();
                // Parsing the exported string loads the whole document into memory. An export or
                // parse failure switches MIME conversion back on before it leaves this method.
                try
                {
                    DXLString = exporter.Export(Mail);
                    XMLDoc.InnerXml = DXLString;
                }
                catch
                {
                    Session.ConvertMime = true;
                    throw;
                }
                // Holds one entry per picture that has a jpeg, png or gif child; it is replaced by
                // images parsed from the decoded Body when the unquoted cid form is found later.
                List<NotesCIDImage> NotesCIDImageList = new List<NotesCIDImage>();
                // GetElementsByTagName returns a live list, so it reflects the edits made to the
                // document afterwards.
                XmlNodeList Xpicturelist = XMLDoc.GetElementsByTagName("picture");
                int picturecid = 0;
                XmlNodeList XurlLinks = XMLDoc.GetElementsByTagName("urllink");
                // The compositedata children of each link are dropped, so they do not end up
                // inside the anchor that the link becomes.
                foreach (XmlNode XurlLink in XurlLinks)
                {
                    // ChildNodes is copied with ToList first, because removing nodes from the live
                    // list while iterating it would skip the sibling after each removed node.
                    foreach (XmlNode XurlLinkChildNode in XurlLink.ChildNodes.Cast<XmlNode>().ToList())
                    {
                        if (XurlLinkChildNode.Name == "compositedata")
                            XurlLink.RemoveChild(XurlLinkChildNode);
                    }
                }
                if (Xpicturelist.Count > 0)
                {
                    try
                    {
                        // Any exception in this step ends the whole picture rewrite silently, and
                        // entries already added to the list stay in it.
                        foreach (XmlNode Xpicture in Xpicturelist)
                        {
                            string id = Mail.UniversalID;
                            // The CID is the document's UniversalID plus a running counter, e.g.
                            // UNID "ABC" gives "ABC0", then "ABC1"; the counter also advances for
                            // pictures with no supported format, so the numbers can skip.
                            string CID = id + (picturecid++).ToString();
                            foreach (XmlNode XpictureNode in Xpicture.ChildNodes)
                            {
                                // Only the first jpeg, png or gif child is taken, and its element
                                // name later becomes the MIME subtype, as in image/png.
                                if (XpictureNode.Name == "jpeg" || XpictureNode.Name == "png" || XpictureNode.Name == "gif")
                                {
                                    // Trim removes only leading and trailing newlines from the
                                    // base64 text; inner line breaks stay.
                                    NotesCIDImageList.Add(new NotesCIDImage(XpictureNode.Name, CID, XpictureNode.InnerText.Trim('\n'), Xpicture, Xpicture.Attributes));
                                    break;
                                }
                            }
                        }
                        foreach (NotesCIDImage ncidimage in NotesCIDImageList)
                        {
                            // RemoveAll clears both the child nodes and the attributes of the
                            // picture element, so it is left as an empty wrapper for the new img.
                            ncidimage.XmlNode.RemoveAll();
                            XmlNode img = XMLDoc.CreateElement("img");
                            XmlAttribute imgstyle = XMLDoc.CreateAttribute("style");
                            imgstyle.Value = "margin:4px 4px 0px;";
                            XmlAttribute imgsrc = XMLDoc.CreateAttribute("src");
                            // The src must match linkedResource.ContentId set further down, or the
                            // mail client cannot link the picture to its inline resource.
                            imgsrc.Value = ("cid:" + ncidimage.CID);
                            img.Attributes.Append(imgsrc);
                            img.Attributes.Append(imgstyle);
                            // Each attribute held in ncidimage.Attributes is appended after src
                            // and style.
                            foreach (XmlAttribute XmlAttr in ncidimage.Attributes)
                            {
                                img.Attributes.Append(XmlAttr);
                            }
                            // The img becomes the picture element's only child and is picked up
                            // when the richtext content is serialized below.
                            ncidimage.XmlNode.AppendChild(img);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                // If anything in this block throws, HTMLBody keeps whatever was appended up to
                // that point, possibly without the html wrapper.
                try
                {
                    // Every run is expected to start with a font element: its name and color
                    // become attributes of an HTML font tag, and its style chooses the b, i and u
                    // wrappers.
                    XmlNodeList Xrun = XMLDoc.GetElementsByTagName("run");
                    string fontformat = "";
                    foreach (XmlNode RunNode in Xrun)
                    {
                        // A run that throws, for instance one with no first child, is skipped and
                        // stays in whatever state it had reached.
                        try
                        {
                            // Reset for each run, so the attributes of one run never carry over
                            // into the next.
                            fontformat = "";
                            XmlNode fontNode = RunNode.FirstChild;
                            // The font node is removed before the run's InnerXml is read below, so
                            // it is not copied into the new markup.
                            RunNode.RemoveChild(fontNode);

                            foreach (XmlNode fontAttribute in fontNode.Attributes)
                            {
                                switch (fontAttribute.Name)
                                {
                                    case "name":
                                        fontformat += " face=\"" + fontAttribute.Value + "\"";
                                        break;
                                    case "color":
                                        // The Notes colour "system" has no HTML equivalent, so it
                                        // is mapped to the default black.
                                        fontformat += " color=\"" + (fontAttribute.Value == "system" ? "#000000" : fontAttribute.Value) + "\"";
                                        break;
                                }
                            }

                            // Example: name="Arial" color="system" style="bold" yields <font
                            // face="Arial" color="#000000"><b>...</b></font> around the run's
                            // text.
                            if (fontNode.Attributes.GetNamedItem("style") != null)
                            {
                                // A style value not listed here leaves the run with no font
                                // wrapper at all, even when a face or color was collected.
                                switch (fontNode.Attributes.GetNamedItem("style").Value)
                                {
                                    case "bold":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<b>" + RunNode.InnerXml + "</b>" + "</font>";
                                        break;
                                    case "italic":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<i>" + RunNode.InnerXml + "</i>" + "</font>";
                                        break;
                                    case "underline":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<u>" + RunNode.InnerXml + "</u>" + "</font>";
                                        break;
                                    case "bold underline":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<b>" + "<u>" + RunNode.InnerXml + "</u>" + "</b>" + "</font>";
                                        break;
                                    case "bold italic":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<b>" + "<i>" + RunNode.InnerXml + "</i>" + "</b>" + "</font>";
                                        break;
                                    case "italic underline":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<u>" + "<i>" + RunNode.InnerXml + "</i>" + "</u>" + "</font>";
                                        break;
                                    case "bold italic underline":
                                        RunNode.InnerXml = "<font" + fontformat + ">" + "<b>" + "<i>" + "<u>" + RunNode.InnerXml + "</u>" + "</i>" + "</b>" + "</font>";
                                        break;
                                }
                            }
                            else
                            {
                                // Without a style the run still gets a font wrapper, and that
                                // wrapper has no attributes when the font had neither a name nor a
                                // color.
                                RunNode.InnerXml = "<font" + fontformat + ">" + RunNode.InnerXml + "</font>";
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The children of each richtext element are serialized by GetHtml and appended
                    // in document order.
                    XmlNodeList XrichTextList = XMLDoc.GetElementsByTagName("richtext");

                    foreach (XmlNode richText in XrichTextList)
                    {
                        foreach (XmlNode innerNode in richText.ChildNodes)
                        {
                            HTMLBody += GetHtml(innerNode);
                        }
                        // Break elements become br by text replacement; this runs once per
                        // richtext element over the whole string gathered so far.
                        HTMLBody = HTMLBody.Replace("<break", "<br");
                    }
                    // Any exact copy of a compositedata element's OuterXml left in the string is
                    // cut out.
                    XmlNodeList Xcompositedatalist = XMLDoc.GetElementsByTagName("compositedata");
                    foreach (XmlNode Xcompositedata in Xcompositedatalist)
                    {
                        HTMLBody = HTMLBody.Replace(Xcompositedata.OuterXml, "");
                    }
                    // Links become anchors by renaming the tag text only, so their attributes are
                    // carried over unchanged.
                    HTMLBody = HTMLBody.Replace("<urllink", "<a");
                    HTMLBody = HTMLBody.Replace("</urllink>", "</a>");
                    // Strips the DXL namespace declaration that serialized elements carry and
                    // renames horizrule to hr.
                    HTMLBody = HTMLBody.Replace("xmlns=\"http://www.lotus.com/dxl\"", "").Replace("<horizrule", "<hr");
                    // The body is wrapped in a fixed html, head and body skeleton whose meta tag
                    // names Windows-1252.
                    HTMLBody = "<html>\n\t<head>\n\t\t<meta http-equiv=\"Content-Type\" content=\"text / html; charset = Windows - 1252\"></head>\n\t\t<body>" + HTMLBody + "</body>\n</html>";
                }
                catch (Exception)
                {
                }

                // The quoted form matches the img tags built from DXL pictures above; each of
                // those base64 images is attached with its CID as the ContentId.
                if (HTMLBody.Contains("<img src=\"cid:"))
                {
                    foreach (NotesCIDImage ncidimage in NotesCIDImageList)
                    {
                        try
                        {
                            // An image whose data fails to decode or attach is skipped on its own,
                            // and its img tag stays in the HTML.
                            byte[] ByteArray = Convert.FromBase64String(ncidimage.Image);
                            Stream BufferStream = new MemoryStream(ByteArray);
                            LinkedResource linkedResource = new LinkedResource(BufferStream, "image/" + ncidimage.Type);

                            linkedResource.ContentId = ncidimage.CID;

                            MailMessageMail.LinkedResources.Add(linkedResource);

                        }
                        catch (Exception)
                        { }
                    }
                }
                // The unquoted form is handled from the raw Body items instead: their content is
                // decoded and joined with newlines, and GetCIDImages extracts the images that
                // replace the list.
                if (HTMLBody.Contains("<img src=cid:"))
                {
                    string decodedBody = "";
                    XmlNodeList XitemNodeList = XMLDoc.GetElementsByTagName("item");
                    foreach (XmlNode itemNode in XitemNodeList)
                    {
                        // Only item elements named Body contribute, and the inner XML of the first
                        // child is taken as the encoded text.
                        if (itemNode.Attributes.GetNamedItem("name").InnerText == "Body")
                            decodedBody += Base64Decode(itemNode.FirstChild.InnerXml + "\n");

                    }
                    NotesCIDImageList = GetCIDImages(decodedBody);
                    foreach (NotesCIDImage ncidimage in NotesCIDImageList)
                    {
                        try
                        {
                            byte[] ByteArray = Convert.FromBase64String(ncidimage.Image);
                            Stream BufferStream = new MemoryStream(ByteArray);
                            LinkedResource linkedResource = new LinkedResource(BufferStream, "image/" + ncidimage.Type);

                            linkedResource.ContentId = ncidimage.CID;

                            MailMessageMail.LinkedResources.Add(linkedResource);

                        }
                        catch (Exception)
                        { }
                    }
                }
                // Each listed character sequence is replaced by the single letter given on its
                // right, before the final conversion of the body.
                HTMLBody = HTMLBody.Replace("Ä±", "ı");
                HTMLBody = HTMLBody.Replace("ÅŸ", "ş");
                HTMLBody = HTMLBody.Replace("ÄŸ", "ğ");
                HTMLBody = HTMLBody.Replace("Ã§", "ç");
                HTMLBody = HTMLBody.Replace("Ä°", "İ");
                HTMLBody = HTMLBody.Replace("Ãœ", "Ü");
                HTMLBody = HTMLBody.Replace("Ã¼", "ü");
                HTMLBody = HTMLBody.Replace("Ã¶", "ö");
                HTMLBody = HTMLBody.Replace("Ã‡", "Ç");
                // ReplaceCharCodes receives the finished HTML, and its result is the only body set
                // on the message.
                MailMessageMail.HtmlBody = ReplaceCharCodes(HTMLBody, "UTF-8");

                // MIME conversion stays on from here on, while the address, subject, date and
                // attachment items are read.
                Session.ConvertMime = true;
                try
                {
                    // The Bcc list is built as comma-separated text, first from the
                    // internet-address item, then from the Notes names item, and last from the
                    // first item's Text.
                    string blindCopyTo = "";
                    string blindCopyToTemp = "";
                    object[] BCCCollection = null;
                    // When BlindCopyTo reads as null, nothing is gathered here, and the empty
                    // result sends control to the BlindCopyTo branch below.
                    if (Mail.GetItemValue("BlindCopyTo") != null)
                    {
                        BCCCollection = (object[])Mail.GetItemValue("iNetBlindCopyTo");
                        foreach (string address in BCCCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                // Example: "CN=User/O=Org" becomes "User/Org" and then, lacking an
                                // '@', "User@Org"; a name that already contains '@' keeps its
                                // slash.
                                blindCopyToTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (blindCopyToTemp.IndexOf('@') < 0)
                                    blindCopyToTemp = blindCopyToTemp.Replace("/", "@");
                                // Every address is prefixed with a comma, and the leading comma is
                                // trimmed after the loop.
                                blindCopyTo += "," + blindCopyToTemp;
                            }
                            else
                            {
                                blindCopyTo += "," + address;
                            }
                        }
                        // Trailing dots and commas and leading dots, commas and semicolons are
                        // stripped, while inner separators stay.
                        blindCopyTo = blindCopyTo.TrimEnd(new char[] { '.', ',' });
                        blindCopyTo = blindCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    // The Notes names item is used when nothing was gathered or when the internet
                    // item holds more than one entry beyond the addresses found: 4 entries against
                    // 2 addresses gives 4 > 3 and a retry, while 3 against 2 keeps the result.
                    if (blindCopyTo == "" || BCCCollection.Length > (blindCopyTo.Split(',').Length + 1))
                    {
                        blindCopyTo = "";
                        BCCCollection = (object[])Mail.GetItemValue("BlindCopyTo");
                        foreach (string address in BCCCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                blindCopyToTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (blindCopyToTemp.IndexOf('@') < 0)
                                    blindCopyToTemp = blindCopyToTemp.Replace("/", "@");
                                blindCopyTo += "," + blindCopyToTemp;
                            }
                            else
                            {
                                blindCopyTo += "," + address;
                            }
                        }
                        blindCopyTo = blindCopyTo.TrimEnd(new char[] { '.', ',' });
                        blindCopyTo = blindCopyTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    // Last resort is the Text of the first BlindCopyTo item, rewritten only when
                    // that whole text starts with CN=.
                    if (blindCopyTo == "")
                    {
                        blindCopyTo = Mail.GetFirstItem("BlindCopyTo").Text;
                        if (blindCopyTo.StartsWith("CN="))
                        {
                            blindCopyTo = blindCopyTo.Replace("CN=", "").Replace("/O=", "/");
                            if (blindCopyTo.IndexOf('@') < 0)
                                blindCopyTo = blindCopyTo.Replace("/", "@");
                        }
                    }
                    // The comma-joined text becomes the address collection through a cast, and any
                    // throw in this block leaves Bcc unset.
                    MailMessageMail.Bcc = (MailAddressCollection)blindCopyTo;

                }
                catch (Exception)
                {
                }
                try
                {
                    // CC uses the same three-stage fallback as Bcc, reading iNetCopyTo, then
                    // CopyTo, then the first CopyTo item.
                    string CCTo = "";
                    string CCToTemp = "";
                    object[] CCCollection = null;
                    if (Mail.GetItemValue("CopyTo") != null)
                    {
                        CCCollection = (object[])Mail.GetItemValue("iNetCopyTo");
                        foreach (string address in CCCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                CCToTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (CCToTemp.IndexOf('@') < 0)
                                    CCToTemp = CCToTemp.Replace("/", "@");
                                CCTo += "," + CCToTemp;
                            }
                            else
                            {
                                CCTo += "," + address;
                            }
                        }
                        CCTo = CCTo.TrimEnd(new char[] { '.', ',' });
                        CCTo = CCTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    if (CCTo == "" || CCCollection.Length > (CCTo.Split(',').Length + 1))
                    {
                        CCTo = "";
                        CCCollection = (object[])Mail.GetItemValue("CopyTo");
                        foreach (string address in CCCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                CCToTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (CCToTemp.IndexOf('@') < 0)
                                    CCToTemp = CCToTemp.Replace("/", "@");
                                CCTo += "," + CCToTemp;
                            }
                            else
                            {
                                CCTo += "," + address;
                            }
                        }
                        CCTo = CCTo.TrimEnd(new char[] { '.', ',' });
                        CCTo = CCTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    if (CCTo == "")
                    {
                        CCTo = Mail.GetFirstItem("CopyTo").Text;
                        if (CCTo.StartsWith("CN="))
                        {
                            CCTo = CCTo.Replace("CN=", "").Replace("/O=", "/");
                            if (CCTo.IndexOf('@') < 0)
                                CCTo = CCTo.Replace("/", "@");
                        }
                    }
                    MailMessageMail.CC = (MailAddressCollection)CCTo;
                }
                catch (Exception)
                { }
                try
                {
                    // A missing subject item gives an empty subject instead of leaving the field
                    // untouched.
                    if (Mail.GetFirstItem("subject") != null)
                        MailMessageMail.Subject = DisplayString(Mail.GetItemValue("subject"));
                    else
                        MailMessageMail.Subject = "";

                }
                catch (Exception)
                { }
                try
                {
                    // The Notes From value is used unless it is a CN= name, in which case iNetFrom
                    // is read instead.
                    string From = "";
                    if (Mail.GetItemValue("From") != null)
                    {
                        From = DisplayString(Mail.GetItemValue("From"));
                        if (From.StartsWith("CN="))
                        {
                            From = DisplayString(Mail.GetItemValue("iNetFrom"));
                        }
                    }
                    // When no sender was found, the first From item's Text is used; there
                    // "CN=User/O=Org" becomes "User@Org" directly, because /O= is mapped straight
                    // to '@'.
                    if (From == "")
                    {
                        From = Mail.GetFirstItem("From").Text;
                        if (From.StartsWith("CN="))
                        {
                            From = From.Replace("CN=", "").Replace("/O=", "@");
                        }
                    }
                    MailMessageMail.From = (MailAddress)From;
                }
                catch (Exception)
                { }
                try
                {
                    // Recipients use the same fallback as Bcc and CC, reading iNetSendto, then
                    // Sendto, then the first Sendto item.
                    string sendTo = "";
                    string sendtoTemp = "";
                    object[] toCollection = null;
                    if (Mail.GetItemValue("Sendto") != null)
                    {
                        toCollection = (object[])Mail.GetItemValue("iNetSendto");
                        foreach (string address in toCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                sendtoTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (sendtoTemp.IndexOf('@') < 0)
                                    sendtoTemp = sendtoTemp.Replace("/", "@");
                                sendTo += "," + sendtoTemp;
                            }
                            else
                            {
                                sendTo += "," + address;
                            }
                        }
                        sendTo = sendTo.TrimEnd(new char[] { '.', ',' });
                        sendTo = sendTo.TrimStart(new char[] { '.', ',', ';' });
                    }

                    // The address count comes from splitting on commas, so "a@x,b@y" counts as
                    // two.
                    string[] to = sendTo.Split(',');
                    if (sendTo == "" || toCollection.Length > (to.Length + 1))
                    {
                        sendTo = "";
                        toCollection = (object[])Mail.GetItemValue("Sendto");
                        foreach (string address in toCollection)
                        {
                            if (address.StartsWith("CN="))
                            {
                                sendtoTemp = address.Replace("CN=", "").Replace("/O=", "/");
                                if (sendtoTemp.IndexOf('@') < 0)
                                    sendtoTemp = sendtoTemp.Replace("/", "@");
                                sendTo += "," + sendtoTemp;
                            }
                            else
                            {
                                sendTo += "," + address;
                            }
                        }
                        sendTo = sendTo.TrimEnd(new char[] { '.', ',' });
                        sendTo = sendTo.TrimStart(new char[] { '.', ',', ';' });
                    }
                    if (sendTo == "")
                    {
                        sendTo = Mail.GetFirstItem("Sendto").Text;
                        if (sendTo.StartsWith("CN="))
                        {
                            sendTo = sendTo.Replace("CN=", "").Replace("/O=", "/");
                            if (sendTo.IndexOf('@') < 0)
                                sendTo = sendTo.Replace("/", "@");
                        }
                    }
                    MailMessageMail.To = (MailAddressCollection)sendTo;
                    // Date comes from PostedDate, or from DeliveredDate when PostedDate cannot be
                    // read or parsed; if the fallback also fails, the outer catch ends this block.
                    try
                    {
                        MailMessageMail.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception)
                    {
                        MailMessageMail.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }

                }
                catch (Exception)
                { }
                // Because this sits outside the recipient try, Date still gets PostedDate when
                // that block throws before reaching its own date code; if this fails, an earlier
                // DeliveredDate value stays.
                try
                {
                    MailMessageMail.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                }

                catch (Exception)
                { }
                try
                {
                    // Only items named $FILE are read, and each of their values is an attachment
                    // name that is looked up with GetAttachment.
                    if (Mail.HasEmbedded)
                    {
                        object[] items = (object[])Mail.Items;
                        string path = "";
                        for (int itemIndex = 0; itemIndex < items.Length; itemIndex++)
                        {
                            NotesItem Item = (NotesItem)items[itemIndex];
                            if (Item.Name.Equals("$FILE"))
                            {
                                object[] fileNames = (object[])Item.Values;
                                for (int fileIndex = 0; fileIndex < fileNames.Length; fileIndex++)
                                {
                                    try
                                    {
                                        NotesEmbeddedObject embeddedObject = Mail.GetAttachment(fileNames[fileIndex].ToString());
                                        // Each file is extracted into the temp folder under its
                                        // bare file name, attached and then deleted; a file that
                                        // fails is skipped without affecting the others.
                                        string tempFolder = Path.GetFullPath(Path.GetTempPath());
                                        string attachmentName = Path.GetFileName(ConvertToUnicode(embeddedObject.Name, "UTF-8"));
                                        path = Path.GetFullPath(Path.Combine(tempFolder, attachmentName));
                                        // Names that resolve outside the temp folder, or to the
                                        // folder itself as with an empty name, are skipped.
                                        if (!path.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase) || path.Length == tempFolder.Length)
                                            continue;
                                        embeddedObject.ExtractFile(path);
                                        MailMessageMail.AddAttachment(new Attachment(path));
                                        File.Delete(path);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    // Conversion happens only here, after all MailMessage fields are set; if code
                    // earlier in this try throws, the empty message created at the start is
                    // returned.
                    MapiMessageMail = MapiMessage.FromMailMessage(MailMessageMail);
                    // Every converted message gets MSGFLAG_ORIGIN_INTERNET, and MSGFLAG_HASATTACH
                    // is set only when at least one attachment made it onto the MailMessage.
                    if (MailMessageMail.Attachments.Count > 0)
                    {
                        MapiMessageMail.SetMessageFlags(MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                        MapiMessageMail.SetMessageFlags(MapiMessageFlags.MSGFLAG_HASATTACH);
                    }
                    else
                    {
                        MapiMessageMail.SetMessageFlags(MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
                    }
                    // DeliveryTime follows the same PostedDate-then-DeliveredDate order as Date; a
                    // failure in the fallback falls to the outer catch, and the converted message
                    // is still returned.
                    try
                    {
                        MapiMessageMail.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception)
                    {
                        MapiMessageMail.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
                    }
                    // ClientSubmitTime is set only from PostedDate and stays unset when that value
                    // cannot be read.
                    try
                    {
                        MapiMessageMail.ClientSubmitTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
                    }
                    catch (Exception)
                    {

                    }
                }
                catch (Exception)
                {
                }
            }
            // The message is returned even when parts of the conversion failed silently, with the
            // affected fields left empty.
            return MapiMessageMail;
        }

    }
}
