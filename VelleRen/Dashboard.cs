/*
 * Converts one Notes mail document into an Aspose MAPI message by first filling an Aspose
 * MailMessage and then turning it into a MapiMessage. The HTML body comes either from the
 * document's DXL export, when that export holds pictures or attachment references with image data,
 * or from the MIME structure of the Body item, read part by part. Images found along the way are
 * kept as NotesCIDImage entries whose CIDs the rewritten img tags point to, and each entry is then
 * added to the message as a linked resource. After the body, the method reads recipients, subject,
 * sender and dates from Notes items, extracts file attachments through the temp folder, and sets
 * message flags and times on the result. session.ConvertMime is turned off for the body work and
 * back on before the header items are read.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using TreeksLicensingLibrary2;
namespace VelleRen
{
	public partial class Dashboard : Form
	{
		/// <summary>
		/// result stays the empty MapiMessage created on the first line whenever the last try block
		/// fails before FromMailMessage runs, so callers can get a message with no content instead
		/// of an exception. Exceptions from the DXL export and XML load near the top are not caught
		/// here and reach the caller.
		/// </summary>
		private Aspose.Email.Outlook.MapiMessage ToMapiMessage(Domino.NotesDocument Mail)
		{
			Aspose.Email.Outlook.MapiMessage result = new Aspose.Email.Outlook.MapiMessage();
			// The MailMessage only collects the parts; it is disposed at the end of this block,
			// after FromMailMessage has built result from it.
			using (Aspose.Email.Mail.MailMessage message = new Aspose.Email.Mail.MailMessage())
			{
				// With ConvertMime off, the Body item can be read as a MIME entity further down
				// instead of being converted to rich text. It is set back to true before the
				// recipient items are read.
				session.ConvertMime = false;
				Domino.NotesItem item = Mail.GetFirstItem("Body");
				string htmlBody = "";
				string unformattedhtml = "";
				string contentType = "";
				bool decodedMime = false;
				// The DXL export gives the whole document as XML, with Notes bitmaps turned into
				// GIFs, so picture data can be read from it as base64 text.
				Domino.NotesDXLExporter exporter = session.CreateDXLExporter();
				exporter.ConvertNotesbitmapsToGIF = true;
				exporter.OutputDOCTYPE = false;
				string dxl = exporter.Export(Mail);
				XmlDocument dom = new XmlDocument();
				dom.XmlResolver = null;
				dom.InnerXml = dxl;
				List<NotesCIDImage> cid_images = new List<NotesCIDImage>();
				// GetElementsByTagName returns live lists. A picture whose attachmentref content
				// is replaced by an img tag in the first pass is therefore no longer counted when
				// images.Count is checked below.
				XmlNodeList images = dom.GetElementsByTagName("picture");
				XmlNodeList attachments_ref = dom.GetElementsByTagName("attachmentref");
				bool embedded_imgs = false;
				if (attachments_ref.Count > 0)
				{
					// i numbers the CIDs and advances only for images that carry data, so a
					// UniversalID of ABC gives the CIDs ABC0, ABC1 and so on.
					int i = 0;
					foreach (XmlNode attachment_ref in attachments_ref)
					{
						try
						{
							string attributes = "";
							string CID = "";
							// The first child of an attachmentref is taken as the picture element,
							// and each of its attributes is copied into the img tag's attribute
							// string.
							XmlNode image = attachment_ref.FirstChild;
							foreach (XmlNode attribute in image.Attributes)
							{
								attributes = attributes + " " + attribute.Name + "=\"" + attribute.Value + "\"";
							}
							// The displayname attribute becomes the alt text. An attachmentref
							// without that attribute throws here, and the empty catch skips it.
							attributes = attributes + " alt=\"" + attachment_ref.Attributes.GetNamedItem("displayname").Value + "\" style=\"margin:4px 4px 0px;\"";
							// The picture's second child holds the image data unless it is a
							// caption. Its element name becomes the image type, so an element
							// named gif later gives the MIME type image/gif.
							if (image.FirstChild.NextSibling != null && image.FirstChild.NextSibling.Name != "caption")
							{
								CID = Mail.UniversalID + i++;
								// Newlines at both ends of the base64 text are trimmed before the
								// text is stored in the entry.
								image.FirstChild.NextSibling.InnerText = image.FirstChild.NextSibling.InnerText.Trim('\n');
								cid_images.Add(new NotesCIDImage(image.FirstChild.NextSibling.Name, CID, image.FirstChild.NextSibling.InnerText, attachment_ref, attributes));
								embedded_imgs = true;
							}
						}
						catch (Exception ex)
						{
						}
					}
					// The DXL is turned into the HTML body only when at least one image with data
					// was found; otherwise htmlBody stays empty for the branches below.
					if (embedded_imgs)
					{
						foreach (NotesCIDImage cid_image in cid_images)
						{
							// The attachmentref's whole content, picture included, is replaced by
							// one img tag, for example <img src="cid:ABC0" ... alt="..."
							// style="..."/>.
							string src = "<img src=\"cid:" + cid_image.CID + "\"" + cid_image.Attributes + "/>";
							cid_image.XmlNode.InnerXml = src;
						}
						XmlNodeList runs = dom.GetElementsByTagName("run");
						foreach (XmlNode run in runs)
						{
							// font collects the face, size and color attributes for the HTML font
							// tag that replaces the run.
							string font = "";
							try
							{
								// Turns the run's self-closing font element into an open tag and
								// appends a closing tag. If the result is not well-formed XML,
								// InnerXml throws and the run stays as it was.
								run.InnerXml = run.InnerXml.Replace("/>", ">") + " </font>";
								// After the rewrite above, the run's first child is its font
								// element. Its name, size and color attributes are mapped, and any
								// other attribute is ignored.
								foreach (XmlNode attribute in run.FirstChild.Attributes)
								{
									switch (attribute.Name)
									{
										case "name":
											font = font + " face=\"" + attribute.Value + "\"";
											break;
										case "size":
											// DXL point sizes such as "10pt" become HTML size values
											// by integer division, so 10 becomes 2 and 12 becomes 3;
											// a size under 4 gives 0.
											font = font + " size=\"" + (Convert.ToInt32(attribute.Value.Replace("pt", "")) / 4) + "\"";
											break;
										case "color":
											// DXL writes "system" for the default colour, and HTML
											// has no such value, so it is written as black.
											font = font + " color=\"" + (attribute.Value == "system" ? "#000000" : attribute.Value) + "\"";
											break;
									}
								}
								// A style other than bold, italic or underline matches no case and
								// leaves the run as rewritten above, still holding its DXL font
								// element.
								if (run.FirstChild.Attributes.GetNamedItem("style") != null)
								{
									switch (run.FirstChild.Attributes.GetNamedItem("style").Value)
									{
										case "bold":
											run.InnerXml = "<font" + font + "><b>" + run.FirstChild.InnerText + "</b></font>";
											break;
										case "italic":
											run.InnerXml = "<font" + font + "><i>" + run.FirstChild.InnerText + "</i></font>";
											break;
										case "underline":
											run.InnerXml = "<font" + font + "><u>" + run.FirstChild.InnerText + "</u></font>";
											break;
									}
								}
								else
								{
									// Only the run's text is kept, because InnerText drops any
									// markup nested inside the font element.
									run.InnerXml = "<font" + font + ">" + run.FirstChild.InnerText + "</font>";
								}
							}
							catch (Exception ex)
							{
							}
						}
						// Each DXL paragraph becomes one stretch of HTML followed by <br/>, in
						// document order.
						XmlNodeList paragraphs = dom.GetElementsByTagName("par");
						foreach (XmlNode paragraph in paragraphs)
						{
							htmlBody = htmlBody + paragraph.InnerXml + "<br/>";
						}
						XmlNodeList links = dom.GetElementsByTagName("urllink");
						foreach (XmlNode link in links)
						{
							// Each link element is renamed to an anchor by swapping the element
							// name in its serialized text and then replacing that text in the
							// body. Its attributes keep the names they have in DXL.
							htmlBody = htmlBody.Replace(link.OuterXml, link.OuterXml.Replace("urllink", "a"));
						}
						// Serialized nodes carry the DXL namespace declaration, which is removed
						// so the HTML has none.
						htmlBody = htmlBody.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");
					}
				}
				// Any DXL picture sends the body through the DXL path and skips the MIME parsing in
				// the else branch.
				if (images.Count > 0)
				{
					try
					{
						int i = cid_images.Count;
						// Every picture still in the DOM is taken here, with no caption check. Its
						// first child is read as the data element, and the picture's parent
						// becomes the node that the img tag replaces.
						foreach (XmlNode image in images)
						{
							string attributes = "";
							string CID = Mail.UniversalID + i++;
							foreach (XmlNode attribute in image.Attributes)
							{
								attributes = attributes + " " + attribute.Name + "=\"" + attribute.Value + "\"";
							}
							attributes = attributes + " style=\"margin:4px 4px 0px;\"";
							// The CID counter goes on after the images of the attachmentref
							// pass, so every linked resource has its own ContentId.
							cid_images.Add(new NotesCIDImage(image.FirstChild.Name, CID, image.FirstChild.InnerText.Trim('\n'), image.ParentNode, attributes));
						}
						// This loop also rewrites the entries from the attachmentref pass. Their
						// nodes already hold the same img tag, so setting it again changes
						// nothing.
						foreach (NotesCIDImage cid_image in cid_images)
						{
							string src = "<img src=\"cid:" + cid_image.CID + "\"" + cid_image.Attributes + "/>";
							cid_image.XmlNode.InnerXml = src;
						}
						// This is the same run conversion as in the attachmentref pass. A run
						// already converted there now ends in an unmatched closing tag, so the
						// InnerXml assignment throws and that run is left as it was.
						XmlNodeList runs = dom.GetElementsByTagName("run");
						foreach (XmlNode run in runs)
						{
							string font = "";
							try
							{
								run.InnerXml = run.InnerXml.Replace("/>", ">") + " </font>";
								foreach (XmlNode attribute in run.FirstChild.Attributes)
								{
									switch (attribute.Name)
									{
										case "name":
											font = font + " face=\"" + attribute.Value + "\"";
											break;
										case "size":
											font = font + " size=\"" + (Convert.ToInt32(attribute.Value.Replace("pt", "")) / 4) + "\"";
											break;
										case "color":
											font = font + " color=\"" + (attribute.Value == "system" ? "#000000" : attribute.Value) + "\"";
											break;
									}
								}
								if (run.FirstChild.Attributes.GetNamedItem("style") != null)
								{
									switch (run.FirstChild.Attributes.GetNamedItem("style").Value)
									{
										case "bold":
											run.InnerXml = "<font" + font + "><b>" + run.FirstChild.InnerText + "</b></font>";
											break;
										case "italic":
											run.InnerXml = "<font" + font + "><i>" + run.FirstChild.InnerText + "</i></font>";
											break;
										case "underline":
											run.InnerXml = "<font" + font + "><u>" + run.FirstChild.InnerText + "</u></font>";
											break;
									}
								}
								else
								{
									run.InnerXml = "<font" + font + ">" + run.FirstChild.InnerText + "</font>";
								}
							}
							catch (Exception ex)
							{
							}
						}
						// The body is built again from every paragraph, replacing the one the
						// attachmentref pass built.
						htmlBody = "";
						XmlNodeList paragraphs = dom.GetElementsByTagName("par");
						foreach (XmlNode paragraph in paragraphs)
						{
							htmlBody = htmlBody + paragraph.InnerXml + "<br/>";
						}
						XmlNodeList links = dom.GetElementsByTagName("urllink");
						foreach (XmlNode link in links)
						{
							htmlBody = htmlBody.Replace(link.OuterXml, link.OuterXml.Replace("urllink", "a"));
						}
						htmlBody = htmlBody.Replace("xmlns=\"http://www.lotus.com/dxl\"", "");
					}
					catch (Exception ex)
					{
					}
				}
				else
				{
					// Without DXL pictures, the body comes from the Body item's MIME structure. If
					// Body has no MIME entity, the item's plain text is used further down.
					if ((item != null))
					{
						Domino.NotesMIMEEntity mime = item.GetMIMEEntity();
						if ((mime != null))
						{
							// Decoded MIME text holds no escapes, unless a part is read raw below.
							decodedMime = true;
							// For a multipart body, every HTML part is appended to htmlBody and
							// every plain part to unformattedhtml, so several parts of the same
							// kind are joined end to end.
							if (mime.ContentType.ToString() == "multipart")
							{
								Domino.NotesMIMEEntity next_child = mime.GetFirstChildEntity();
								while (next_child != null)
								{
									// Base64 parts are decoded by Base64Decode instead of
									// DecodeContent. Then =3D escapes and soft line breaks ending
									// in Environment.NewLine are undone.
									if (next_child.Encoding.ToString() == "ENC_BASE64")
									{
										if (next_child.ContentSubType.ToString() == "html")
										{
											string mimeContent = next_child.ContentAsText;
											mimeContent = Base64Decode(mimeContent);
											mimeContent = mimeContent.Replace("=3D", "=");
											mimeContent = mimeContent.Replace("=" + Environment.NewLine, "");
											htmlBody += mimeContent;
											contentType = "html";
										}
										else if (next_child.ContentSubType.ToString() == "plain")
										{
											string mimeContent = next_child.ContentAsText;
											// Base64 plain text has its CRLFs turned into <br>
											// here, while plain parts decoded by DecodeContent
											// keep their CRLFs until the step near the end.
											unformattedhtml += Base64Decode(mimeContent).Replace("\r\n", "<br>");
											contentType = "";
										}
									}
									else
									{
										if (next_child.ContentSubType.ToString() == "html")
										{
											// A quoted-printable HTML part is read without
											// decoding, so decodedMime becomes false and the
											// escape cleanup below runs. Once false, it stays
											// false for all later parts.
											decodedMime = decodedMime && next_child.Encoding.ToString() != "ENC_QUOTED_PRINTABLE";
											string mimeContent = next_child.ContentAsText;
											mimeContent = mimeContent.Replace("=3D", "=");
											mimeContent = mimeContent.Replace("=" + Environment.NewLine, "");
											htmlBody += mimeContent;
											contentType = "html";
										}
										else if (next_child.ContentSubType.ToString() == "plain")
										{
											// Non-base64 plain parts are decoded in place before
											// their text is read.
											next_child.DecodeContent();
											unformattedhtml += next_child.ContentAsText;
										}
									}
									// The next entity is the first child, else the next sibling,
									// else the parent's next sibling. The walk climbs only one
									// level, so an entity that is the last child at two levels
									// ends the walk.
									Domino.NotesMIMEEntity next_entity = next_child.GetFirstChildEntity();
									if ((next_entity == null))
									{
										next_entity = next_child.GetNextSibling();
										if ((next_entity == null))
										{
											next_entity = next_child.GetParentEntity();
											if ((next_entity != null))
											{
												next_entity = next_entity.GetNextSibling();
											}
										}
									}
									next_child = next_entity;
								}
								// With no HTML part, the plain text becomes the body.
								if (htmlBody == "")
								{
									htmlBody = unformattedhtml;
								}
							}
							else
							{
								// A single-part body is handled by its encoding: base64 content
								// goes through Base64Decode, and anything else through
								// DecodeContent.
								if (mime.Encoding.ToString() == "ENC_BASE64")
								{
									try
									{
										if (mime.ContentSubType.ToString() == "html")
										{
											string mimeContent = mime.ContentAsText;
											mimeContent = Base64Decode(mimeContent);
											mimeContent = mimeContent.Replace("=3D", "=");
											mimeContent = mimeContent.Replace("=\n", "");
											htmlBody += mimeContent;
											contentType = "html";
										}
										else if (mime.ContentSubType.ToString() == "plain")
										{
											string mimeContent = mime.ContentAsText;
											unformattedhtml += Base64Decode(mimeContent);
											contentType = "";
										}
									}
									catch (Exception ex)
									{
									}
								}
								else
								{
									try
									{
										// The content is decoded, so no escapes are left in it.
										mime.DecodeContent();
										if (mime.ContentSubType.ToString() == "html")
										{
											// Here an HTML part replaces htmlBody instead of being
											// appended, because it is the only part.
											htmlBody = mime.ContentAsText;
											contentType = "html";
										}
										else if (mime.ContentSubType.ToString() == "plain")
										{
											unformattedhtml += mime.ContentAsText;
											contentType = "";
										}
									}
									catch (Exception ex)
									{
									}
								}
								try
								{
									// A body with only plain text falls back to unformattedhtml.
									// The catch here uses the Body item's value through
									// DisplayString instead.
									if ((htmlBody == null) || htmlBody == "")
									{
										htmlBody = unformattedhtml;
									}
								}
								catch (Exception ex)
								{
									htmlBody = DisplayString(Mail.GetItemValue("Body"));
								}
							}
						}
						try
						{
							// Text that may still hold escapes is cleaned first. Then, when
							// contentType is empty, meaning the text is not HTML, CRLFs become
							// <br> and ConvertUrlsToLinks turns URLs into links; for example,
							// "Hi\r\nsee it" becomes "Hi<br>see it".
							if (((htmlBody != null)) && htmlBody != "")
							{
								// Removes leftover quoted-printable escapes from text read from a
								// quoted-printable part. Most are deleted rather than decoded, so the
								// characters they encode, such as non-breaking spaces and accented
								// letters, are dropped; only =2E becomes a period.
								if (!decodedMime)
								{
									htmlBody = htmlBody.Replace("=A0", "");
									htmlBody = htmlBody.Replace("=09", "");
									htmlBody = htmlBody.Replace("=3D", "");
									htmlBody = htmlBody.Replace("=0D", "");
									htmlBody = htmlBody.Replace("=0A", "");
									htmlBody = htmlBody.Replace("=2E", ".");
									htmlBody = htmlBody.Replace("=C2", "");
									htmlBody = htmlBody.Replace("=E2", "");
									htmlBody = htmlBody.Replace("=80", "");
									htmlBody = htmlBody.Replace("=99", "");
									htmlBody = htmlBody.Replace("=20", "");
									htmlBody = htmlBody.Replace("=5F", "");
									htmlBody = htmlBody.Replace("=3F", "");
									htmlBody = htmlBody.Replace("=E8", "");
									htmlBody = htmlBody.Replace("=3F", "");
									htmlBody = htmlBody.Replace("=E8", "");
									htmlBody = htmlBody.Replace("=E9", "");
									htmlBody = htmlBody.Replace("=EA", "");
									htmlBody = htmlBody.Replace("=EB", "");
									htmlBody = htmlBody.Replace("=EC", "");
									htmlBody = htmlBody.Replace("=F0", "");
									htmlBody = htmlBody.Replace("=9C", "");
									htmlBody = htmlBody.Replace("=9D", "");
									// Each =\r\n becomes a space before the next line runs, so
									// where Environment.NewLine is \r\n that line finds nothing
									// left to remove.
									htmlBody = htmlBody.Replace("=\r\n", " ");
									htmlBody = htmlBody.Replace("=" + Environment.NewLine, "");
								}

								if (contentType == "")
								{
									htmlBody = ConvertUrlsToLinks(htmlBody.Replace("\r\n", "<br>"));
								}
							}
							else
							{
								// With no body text so far, the Body item's plain text is used and
								// cleaned in the same way, with =F1 also in the list, and then it
								// gets the same <br> and link conversion.
								unformattedhtml = item.Text;
								if (unformattedhtml != null && unformattedhtml != "")
								{
									unformattedhtml = unformattedhtml.Replace("=A0", "");
									unformattedhtml = unformattedhtml.Replace("=09", "");
									unformattedhtml = unformattedhtml.Replace("=3D", "");
									unformattedhtml = unformattedhtml.Replace("=0D", "");
									unformattedhtml = unformattedhtml.Replace("=0A", "");
									unformattedhtml = unformattedhtml.Replace("=2E", ".");
									unformattedhtml = unformattedhtml.Replace("=C2", "");
									unformattedhtml = unformattedhtml.Replace("=E2", "");
									unformattedhtml = unformattedhtml.Replace("=80", "");
									unformattedhtml = unformattedhtml.Replace("=99", "");
									unformattedhtml = unformattedhtml.Replace("=20", "");
									unformattedhtml = unformattedhtml.Replace("=5F", "");
									unformattedhtml = unformattedhtml.Replace("=3F", "");
									unformattedhtml = unformattedhtml.Replace("=E8", "");
									unformattedhtml = unformattedhtml.Replace("=3F", "");
									unformattedhtml = unformattedhtml.Replace("=E8", "");
									unformattedhtml = unformattedhtml.Replace("=E9", "");
									unformattedhtml = unformattedhtml.Replace("=EA", "");
									unformattedhtml = unformattedhtml.Replace("=EB", "");
									unformattedhtml = unformattedhtml.Replace("=EC", "");
									unformattedhtml = unformattedhtml.Replace("=F0", "");
									unformattedhtml = unformattedhtml.Replace("=F1", "");
									unformattedhtml = unformattedhtml.Replace("=9C", "");
									unformattedhtml = unformattedhtml.Replace("=9D", "");
									unformattedhtml = unformattedhtml.Replace("=\r\n", " ");
									unformattedhtml = unformattedhtml.Replace("=" + Environment.NewLine, "");

									htmlBody = ConvertUrlsToLinks(unformattedhtml.Replace("\r\n", "<br>"));
								}
							}
						}
						catch (Exception ex)
						{
						}
					}
					
				}
				// Linked resources are added only when the body has a quoted cid image reference.
				// Each entry's base64 data becomes a stream of type image/<type>, for example
				// image/gif, and is matched to its img tag by ContentId.
				if (htmlBody.Contains("<img src=\"cid:"))
				{
					foreach (NotesCIDImage ci in cid_images)
					{
						try
						{
							byte[] image_byte_buffer = Convert.FromBase64String(ci.Image);
							MemoryStream image_memory_stream = new MemoryStream(image_byte_buffer);
							Aspose.Email.Mail.LinkedResource attachment = new Aspose.Email.Mail.LinkedResource(image_memory_stream, "image/" + ci.Type);
							attachment.ContentId = ci.CID;
							message.LinkedResources.Add(attachment);
						}
						catch (Exception ex)
						{
						}
					}
				}

				// For Inline Attachments in Doc Links

				if (htmlBody.Contains("<img src=cid:"))
				{
					// Unquoted cid references come from HTML stored in the Body item itself. The
					// first child of each DXL item named Body is base64-decoded, and GetCIDImages
					// reads the images from the joined text, replacing the earlier list.
					string body = "";
					XmlNodeList body_html = dom.GetElementsByTagName("item");
					foreach (XmlNode item_html in body_html)
					{
						if (item_html.Attributes.GetNamedItem("name").InnerText == "Body")
						{
							body += Base64Decode(item_html.FirstChild.InnerXml + "\n");
						}
					}
					cid_images = GetCIDImages(body);

					foreach (NotesCIDImage ci in cid_images)
					{
						try
						{
							byte[] image_byte_buffer = Convert.FromBase64String(ci.Image);
							MemoryStream image_memory_stream = new MemoryStream(image_byte_buffer);
							Aspose.Email.Mail.LinkedResource attachment = new Aspose.Email.Mail.LinkedResource(image_memory_stream, "image/" + ci.Type);
							attachment.ContentId = ci.CID;
							message.LinkedResources.Add(attachment);
						}
						catch (Exception ex)
						{
						}
					}
				}
				// Text that was decoded from MIME is used as it is; any other text goes through
				// ReplaceCharCodes with UTF-8 first.
				message.HtmlBody = decodedMime ? htmlBody : ReplaceCharCodes(htmlBody, "UTF-8");


				// ConvertMime is restored before the recipient, sender and date items are read
				// with GetItemValue.
				session.ConvertMime = true;
				try
				{
					string Result = "";
					string FormattedEmailAddress = "";
					object[] bccObj = null;
					// Each recipient list first tries the iNet item and falls back to the Notes
					// item. A name that starts with CN= becomes user@org from CN=user/O=org,
					// unless it already contains an @.
					if (Mail.GetItemValue("BlindCopyTo") != null)
					{
						bccObj = (object[])Mail.GetItemValue("iNetBlindCopyTo");
						foreach (string str in bccObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								// Each address is put after a comma. The trims then remove the
								// leading comma and any trailing comma or period.
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					// The Notes list replaces the iNet one when the iNet pass produced nothing, or
					// when the iNet array has at least two more entries than the result has comma
					// parts. For example, 4 entries against 2 parts triggers it, and 3 against 2
					// does not.
					if ((Result == "") || bccObj.Length > (Result.Split(',').Length + 1))
					{
						Result = "";
						bccObj = (object[])Mail.GetItemValue("BlindCopyTo");
						foreach (string str in bccObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					if (Result == "")
					{
						// As a last step, the text of the first BlindCopyTo item is used. It is
						// converted only when that text starts with CN=.
						Result = Mail.GetFirstItem("BlindCopyTo").Text;
						if (Result.StartsWith("CN="))
						{
							Result = Result.Replace("CN=", "").Replace("/O=", "/");
							if (Result.IndexOf('@') < 0)
							{
								Result = Result.Replace("/", "@");
							}
						}
					}
					// A failure anywhere in this block, such as a missing item, leaves Bcc unset.
					message.Bcc = Result;
				}
				catch (Exception ex)
				{
				}

				try
				{
					string Result = "";
					string FormattedEmailAddress = "";
					object[] ccObj = null;
					// CC follows the same three steps as BCC, using iNetCopyTo first and then
					// CopyTo.
					if (Mail.GetItemValue("CopyTo") != null)
					{
						ccObj = (object[])Mail.GetItemValue("iNetCopyTo");
						foreach (string str in ccObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					if ((Result == "") || ccObj.Length > (Result.Split(',').Length + 1))
					{
						Result = "";
						ccObj = (object[])Mail.GetItemValue("CopyTo");
						foreach (string str in ccObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					if (Result == "")
					{
						Result = Mail.GetFirstItem("CopyTo").Text;
						if (Result.StartsWith("CN="))
						{
							Result = Result.Replace("CN=", "").Replace("/O=", "/");
							if (Result.IndexOf('@') < 0)
							{
								Result = Result.Replace("/", "@");
							}
						}
					}
					message.CC = Result;
				}
				catch (Exception ex)
				{
				}
				try
				{
					// DisplayString turns the item value into text. A document with no subject
					// item gets an empty subject.
					if (Mail.GetFirstItem("subject") != null)
					{
						message.Subject = DisplayString(Mail.GetItemValue("subject"));
					}
					else
					{
						message.Subject = "";
					}
				}
				catch (Exception ex)
				{
				}
				try
				{
					string FormattedEmailAddress = "";
					// The sender comes from the Notes From item. A Notes name starting with CN= is
					// swapped for the address in iNetFrom.
					if (Mail.GetItemValue("From") != null)
					{
						FormattedEmailAddress = DisplayString(Mail.GetItemValue("From"));
						if (FormattedEmailAddress.StartsWith("CN="))
						{
							FormattedEmailAddress = DisplayString(Mail.GetItemValue("iNetFrom"));
						}
					}
					if (FormattedEmailAddress == "")
					{
						FormattedEmailAddress = Mail.GetFirstItem("From").Text;
						if (FormattedEmailAddress.StartsWith("CN="))
						{
							// Here /O= becomes @ directly, so CN=user/O=org gives user@org.
							FormattedEmailAddress = FormattedEmailAddress.Replace("CN=", "").Replace("/O=", "@");
						}
					}
					message.From = FormattedEmailAddress;
				}
				catch (Exception ex)
				{
				}
				try
				{
					string Result = "";
					string FormattedEmailAddress = "";
					object[] toObj = null;
					if (Mail.GetItemValue("Sendto") != null)
					{
						toObj = (object[])Mail.GetItemValue("iNetSendto");
						foreach (string str in toObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					string[] names = Result.Split(',');
					// The names array is counted before the fallback; a toObj more than one
					// longer than it makes the Notes Sendto list replace the iNet list.
					if ((Result == "") || toObj.Length > (names.Length + 1))
					{
						Result = "";
						toObj = (object[])Mail.GetItemValue("Sendto");
						foreach (string str in toObj)
						{
							if (str.StartsWith("CN="))
							{
								FormattedEmailAddress = str.Replace("CN=", "").Replace("/O=", "/");
								if (FormattedEmailAddress.IndexOf('@') < 0)
								{
									FormattedEmailAddress = FormattedEmailAddress.Replace("/", "@");
								}
								Result = Result + "," + FormattedEmailAddress;
							}
							else
							{
								Result = Result + "," + str;
							}
						}
						Result = Result.TrimEnd('.', ',');
						Result = Result.TrimStart('.', ',', ';');
					}
					if (Result == "")
					{
						Result = Mail.GetFirstItem("Sendto").Text;
						if (Result.StartsWith("CN="))
						{
							Result = Result.Replace("CN=", "").Replace("/O=", "/");
							if (Result.IndexOf('@') < 0)
							{
								Result = Result.Replace("/", "@");
							}
						}
					}
					message.To = Result;
					try
					{
						// The date is the posted date, or the delivered date if the posted date
						// fails. The separate try below sets the posted date again, so it is still
						// applied when an earlier step in this block has thrown.
						message.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
					}
					catch (Exception ex)
					{
						message.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
					}
				}
				catch (Exception ex)
				{
				}
				try
				{
					message.Date = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
				}
				catch (Exception exx)
				{
				}
				try
				{
						// Each $FILE item lists attachment names. Each named file is extracted to
						// the temp folder under its bare file name, added to the message, and then
						// deleted.
						if (Mail.HasEmbedded)
						{
							object[] items = Mail.Items;
							string attachmentPath = "";
							for (int z = 0; z < items.Length; z++)
							{
								Domino.NotesItem notesItem = (Domino.NotesItem)items[z];
								if ((notesItem.Name.Equals("$FILE")))
								{
									object[] fileNames = notesItem.Values;
									for (int j = 0; j < fileNames.Length; j++)
									{
										string tempFolder = Path.GetFullPath(Path.GetTempPath());
										// Path.GetFileName keeps only the last part of the
										// attachment name, so ..\x.txt becomes x.txt. The check
										// below skips any name whose full path would not lie
										// directly in the temp folder.
										attachmentPath = Path.GetFullPath(Path.Combine(tempFolder, Path.GetFileName(Mail.GetAttachment(fileNames[j].ToString()).Name)));
										if (!string.Equals(Path.GetDirectoryName(attachmentPath), tempFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
										{
											continue;
										}
										// An attachment that fails to extract is left out alone.
										try
										{
											Mail.GetAttachment(fileNames[j].ToString()).ExtractFile(attachmentPath);
											message.AddAttachment(new Aspose.Email.Mail.Attachment(attachmentPath));
											File.Delete(attachmentPath);
										}
										catch (Exception ex)
										{
										}
									}
								}
							}
						}

					// The MAPI message is built from the finished MailMessage. The flags mark it
					// as an internet message and, when it has attachments, as having attachments.
					result = Aspose.Email.Outlook.MapiMessage.FromMailMessage(message);
					if (message.Attachments.Count > 0)
					{
						result.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
						result.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_HASATTACH);
					}
					else
					{
						result.SetMessageFlags(Aspose.Email.Outlook.MapiMessageFlags.MSGFLAG_ORIGIN_INTERNET);
					}

					try
					{
						// The delivery time uses the posted date, or the delivered date if that
						// fails. The client submit time uses only the posted date and stays unset
						// if that date cannot be converted.
						result.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));
					}
					catch (Exception ex)
					{
						result.DeliveryTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("DeliveredDate")));
					}
					try
					{
						result.ClientSubmitTime = Convert.ToDateTime(DisplayString(Mail.GetItemValue("PostedDate")));

					}
					catch (Exception ex)
					{
					}

				}
				catch (Exception ex)
				{
				}
			}
			return result;
		}
	}
}
