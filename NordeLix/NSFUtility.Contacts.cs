/*
 * Converts a Domino contact document into an Aspose MAPI contact, and renders Notes rich-text XML
 * nodes as HTML. ToMapiContactItem and ToMapiContact each read named document items one at a time
 * into contact fields, then copy attachments through a temporary file path from
 * TempAttachmentPath. ToMapiContact also builds full address strings, saves the contact as MSG
 * into memory and reads it back as a MapiMessage. GetHtml and HtmlTable call each other
 * recursively: GetHtml dispatches on element name and hands tables to HtmlTable, which calls
 * GetHtml for each cell's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeLix
{
    public partial class NSFUtility
    {
        #region getHtml
        /// <summary>
        /// Turns one rich-text XML node into an HTML fragment by switching on the element name.
        /// Container elements recurse into their children and concatenate the results, and table
        /// elements go to HtmlTable, which calls back here for each cell. Any name not listed
        /// produces an empty string.
        /// </summary>
        private string GetHtml(System.Xml.XmlNode sNode)
        {
            string sHtml = "";
            if (sNode.Name == "par")
            {
                // Inner markup is copied as is, with a line break appended, so a par holding "Hi"
                // gives "Hi<br/>".
                sHtml += sNode.InnerXml + "<br/>";
            }
            else if (sNode.Name == "tablecell")
            {
                // A cell's output is the concatenation of its children's output. Text nodes
                // sitting directly under the cell have the name "#text", so they contribute
                // nothing.
                foreach (System.Xml.XmlNode sChildNode in sNode.ChildNodes)
                {
                    sHtml += GetHtml(sChildNode);
                }
            }
            else if (sNode.Name == "section")
            {
                // Sections are flattened the same way as cells, so nested sections simply join
                // their children's HTML in document order.
                foreach (System.Xml.XmlNode sChildNode in sNode.ChildNodes)
                {
                    sHtml += GetHtml(sChildNode);
                }
            }
            else if (sNode.Name == "sectiontitle")
            {
                // Only the text of the first child is used, and the title must have at least one
                // child node. With none, FirstChild is null and the exception leaves this method.
                sHtml += "<div style=\"border:1px solid #b1b1d2;color:#424282;padding:1px;width:100%;\">" + sNode.FirstChild.InnerText + "</div>";
            }
            else if (sNode.Name == "horizrule")
            {
                // The replace acts on the whole serialized element, so "<horizrule/>" becomes
                // "<hr/>". The string "horizrule" inside an attribute value would be replaced as
                // well.
                sHtml += sNode.OuterXml.Replace("horizrule", "hr");
            }
            else if (sNode.Name == "table")
            {
                // The newline only separates the table from whatever markup follows it in the
                // concatenated output.
                sHtml += HtmlTable(sNode) + "\n";
            }
            // An empty string here lets callers append the result unconditionally.
            return sHtml;
        }

        /// <summary>
        /// Builds a borderless HTML table from a Notes table element. Only tablerow children become
        /// tr rows, only tablecell children of a row become td cells, and each cell's body comes
        /// from GetHtml, so tables nested in cells recurse.
        /// </summary>
        private string HtmlTable(System.Xml.XmlNode Node)
        {
            // Zero border, spacing and padding leave the look of each cell to the inline style and
            // attributes added below.
            string sHtml = "\n<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">";

            System.Xml.XmlNodeList sChildNodes = Node.ChildNodes;
            string sBorderWidth = "";
            string sBgcolor = "";
            string sColspan = "";
            string sRowspan = "";
            string sAlign = "";
            string sStyle = "";
            List<string> cWidths = new List<string>();
            // First pass over the children reads each tablecolumn width, using "auto" when a
            // column has no width attribute.
            foreach (System.Xml.XmlNode sNode in sChildNodes)
            {
                if (sNode.Name == "tablecolumn")
                {
                    System.Xml.XmlNode cwidth = sNode.Attributes.GetNamedItem("width");
                    cWidths.Add(cwidth != null ? cwidth.Value : "auto");
                }
            }
            // Second pass over the same children emits the rows.
            foreach (System.Xml.XmlNode sNode in sChildNodes)
            {
                // An exception anywhere in a row is swallowed by the empty catch below, for
                // example a non-numeric columnspan that makes Convert.ToInt32 throw. Processing of
                // that row stops, but text already appended for it stays in sHtml, and the loop
                // continues with the next child.
                try
                {
                    if (sNode.Name == "tablerow")
                    {
                        // The shared attribute strings are cleared at the start of each row so
                        // values from an earlier row or cell cannot carry over.
                        sColspan = "";
                        sAlign = "";
                        sStyle = "";
                        // A missing columnspan counts as "1", which the check below treats as no
                        // span.
                        sColspan = (sNode.Attributes.GetNamedItem("columnspan") != null ? sNode.Attributes.GetNamedItem("columnspan").Value : "1");
                        // A missing valign becomes "top", and the Notes value "center" is mapped
                        // to the HTML value "middle"; any other value is passed through.
                        sAlign = sNode.Attributes.GetNamedItem("valign") != null ?
                            (sNode.Attributes.GetNamedItem("valign").Value == "center" ? "middle" : sNode.Attributes.GetNamedItem("valign").Value)
                            : "top";
                        // A span is written only when it is greater than 1. For example, "3" adds
                        // colspan="3", while "1" adds nothing.
                        if (sColspan != "" && Convert.ToInt32(sColspan) > 1)
                        {
                            sStyle += " colspan=\"" + sColspan + "\"";
                        }
                        if (sAlign != "")
                        {
                            sStyle += " valign =\"" + sAlign + "\"";
                        }
                        // A row with no attributes produces a tr tag whose only attribute is
                        // valign="top", because valign defaults to top.
                        sHtml += "\n\t<tr " + sStyle + ">";
                        System.Xml.XmlNodeList sCells = sNode.ChildNodes;
                        // Children of a row that are not tablecell elements are skipped without
                        // output.
                        for (int cellIndex = 0; cellIndex < sCells.Count; cellIndex++)
                        {
                            // All per-cell strings are reset here so a cell without an attribute
                            // never inherits the previous cell's value.
                            sColspan = "";
                            sAlign = "";
                            sRowspan = "";
                            sStyle = "";
                            System.Xml.XmlNode sCell = sCells[cellIndex];
                            if (sCell.Name == "tablecell")
                            {
                                sBorderWidth = sCell.Attributes.GetNamedItem("borderwidth") != null ? sCell.Attributes.GetNamedItem("borderwidth").Value : "1px";
                                // A missing bgcolor falls back to white, so every emitted td
                                // carries an explicit background colour.
                                sBgcolor = sCell.Attributes.GetNamedItem("bgcolor") != null ? sCell.Attributes.GetNamedItem("bgcolor").Value : "white";
                                sColspan = (sCell.Attributes.GetNamedItem("columnspan") != null ? sCell.Attributes.GetNamedItem("columnspan").Value : "1");
                                // A missing rowspan counts as "1" and is not emitted, just like
                                // columnspan.
                                sRowspan = sCell.Attributes.GetNamedItem("rowspan") != null ? sCell.Attributes.GetNamedItem("rowspan").Value : "1";
                                sAlign = sCell.Attributes.GetNamedItem("valign") != null ?
                                    (sCell.Attributes.GetNamedItem("valign").Value == "center" ? "middle" : sCell.Attributes.GetNamedItem("valign").Value)
                                    : "top";
                                // The style attribute always comes first in the td tag, followed
                                // by valign, then colspan and rowspan when they apply.
                                sStyle += "style=\"background-color:" + sBgcolor + ";\"";
                                if (sAlign != "")
                                {
                                    sStyle += " valign =\"" + sAlign + "\"";
                                }
                                // As with rows, non-numeric span text throws here and ends the
                                // whole row through the catch around it.
                                if (sColspan != "" && Convert.ToInt32(sColspan) > 1)
                                {
                                    sStyle += " colspan=\"" + sColspan + "\"";
                                }
                                if (sRowspan != "" && Convert.ToInt32(sRowspan) > 1)
                                {
                                    sStyle += " rowspan=\"" + sRowspan + "\"";
                                }
                                sHtml += "\n\t\t<td " + sStyle + ">";
                                // The cell element is handed back to GetHtml, whose tablecell
                                // branch concatenates the cell's children. This is where nested
                                // tables and paragraphs inside a cell are rendered.
                                sHtml += "\n\t\t\t" + GetHtml(sCell);
                                sHtml += "\n\t\t</td>";
                            }
                        }
                        sHtml += "\n\t</tr>";
                    }
                }
                catch (Exception exc) { }
            }
            // The closing tag is added even when no rows were produced, which yields an empty
            // table element.
            return sHtml + "\n</table>";
        }
        #endregion getHtml

        /// <summary>
        /// Builds a path in the system temp folder for extracting one attachment. GetFileName
        /// strips any directory part, so "dir/a.txt" becomes "a.txt" under the temp folder. A name
        /// that leaves nothing usable, such as empty, "." or "..", is replaced with a random file
        /// name.
        /// </summary>
        private static string TempAttachmentPath(string sName)
        {
            string sFileName = System.IO.Path.GetFileName(sName);
            if (string.IsNullOrEmpty(sFileName) || sFileName == "." || sFileName == "..")
            {
                sFileName = System.IO.Path.GetRandomFileName();
            }
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), sFileName);
        }

        /// <summary>
        /// Maps the items of a Notes contact document onto a new MapiContact and returns that
        /// object without saving it. Each field read sits in its own try block with an empty catch.
        /// Any failure, such as a missing item, an unreadable value or a failed date parse, leaves
        /// only that field at its default, and the remaining fields are still filled.
        /// </summary>
        public Aspose.Email.Mapi.MapiContact ToMapiContactItem(Domino.NotesDocument Mail)
        {
            Aspose.Email.Mapi.MapiContact mapiContact = new Aspose.Email.Mapi.MapiContact();

            try
            {
                // Build message from notes object.
                mapiContact.Body = DisplayString(Mail.GetItemValue("Body"));
            }
            catch
            {
            }

            try
            {
                // This nickname is overwritten further down if AltFullNameSort is read
                // successfully, so ShortName only survives when that later read fails.
                mapiContact.NameInfo.Nickname = Mail.GetFirstItem("ShortName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.CompanyName = Mail.GetFirstItem("CompanyName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.Title = Mail.GetFirstItem("JobTitle").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.DepartmentName = Mail.GetFirstItem("Department").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.Location = Mail.GetFirstItem("Location").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.Notes = Mail.GetFirstItem("Comment").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.Assistant = Mail.GetFirstItem("Assistant").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.ManagerName = Mail.GetFirstItem("Manager").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.SpouseName = Mail.GetFirstItem("Spouse").Text;
            }
            catch
            {
            }

            try
            {
                // The office number fills both the business number here and the primary number in
                // the next block.
                mapiContact.Telephones.BusinessTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.PrimaryTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.BusinessFax.FaxNumber = Mail.GetFirstItem("OfficeFAXPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.MobileTelephoneNumber = Mail.GetFirstItem("CellPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.HomeTelephoneNumber = Mail.GetFirstItem("PhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.HomeFax.FaxNumber = Mail.GetFirstItem("HomeFAXPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.PersonalHomePage = Mail.GetFirstItem("WebSite").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.PostalCode = Mail.GetFirstItem("OfficeZIP").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Country = Mail.GetFirstItem("OfficeCountry").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.PostalCode = Mail.GetFirstItem("Zip").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Country = Mail.GetFirstItem("country").Text;
            }
            catch
            {
            }

            try
            {
                // The item text is parsed with Convert.ToDateTime using the current culture. Text
                // that does not parse throws FormatException, which is caught, so the birthday is
                // left unset.
                mapiContact.Events.Birthday = Convert.ToDateTime(Mail.GetFirstItem("Birthday").Text);
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.DisplayName = Mail.GetFirstItem("FullName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.OtherTelephoneNumber = Mail.GetFirstItem("MiscPhone1").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.PagerTelephoneNumber = Mail.GetFirstItem("PersPager").Text;
            }
            catch
            {
            }

            try
            {
                // The anniversary is parsed the same way as the birthday, and an unparseable value
                // leaves it unset.
                mapiContact.Events.WeddingAnniversary = Convert.ToDateTime(Mail.GetFirstItem("Anniversary").Text);
            }
            catch
            {
            }

            try
            {
                // Assigned after ShortName, so when both items exist the nickname ends up holding
                // AltFullNameSort.
                mapiContact.NameInfo.Nickname = Mail.GetFirstItem("AltFullNameSort").Text;
            }
            catch
            {
            }

            try
            {
                // The Suffix item goes into the generation field; ToMapiContact has no equivalent
                // step.
                mapiContact.NameInfo.Generation = Mail.GetFirstItem("Suffix").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Street = Mail.GetFirstItem("OfficeStreetAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.City = Mail.GetFirstItem("OfficeCity").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince = Mail.GetFirstItem("OfficeState").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Street = Mail.GetFirstItem("StreetAddress").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.City = Mail.GetFirstItem("City").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince = Mail.GetFirstItem("State").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.GivenName = Mail.GetFirstItem("FirstName").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.NameInfo.MiddleName = Mail.GetFirstItem("MiddleInitial").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.Surname = Mail.GetFirstItem("LastName").Text;
            }
            catch
            {
            }

            try
            {
                // The default address and Email1 take the mail address; "MiscPhone1" is the other
                // telephone number.
                mapiContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.Email1.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                // Email2 also receives MailAddress, so the default address, Email1 and Email2 can
                // all hold the same value.
                mapiContact.ElectronicAddresses.Email2.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                // Email3 is filled from the miscPhone2 item rather than from a mail item.
                mapiContact.ElectronicAddresses.Email3.EmailAddress = Mail.GetFirstItem("miscPhone2").Text;
            }
            catch
            {
            }


            try
            {
                // The numbered PhoneNumber items feed the assistant number and, in the next block,
                // the second home number.
                mapiContact.Telephones.AssistantTelephoneNumber = Mail.GetFirstItem("PhoneNumber_8").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.Home2TelephoneNumber = Mail.GetFirstItem("PhoneNumber_10").Text;
            }
            catch
            {
            }

            try
            {
                // Autocomplete is switched on for the electronic addresses of every contact this
                // method builds.
                mapiContact.ElectronicAddresses.UseAutocomplete = true;
            }
            catch
            {
            }

            // Attachments are copied only when the document reports embedded content. Exceptions
            // in this block are not caught, so a failed extraction or file read leaves the method
            // without a result.
            if (Mail.HasEmbedded)
            {
                object[] vItems = Mail.Items;
                for (int x = 0; x < vItems.Length; x++)
                {
                    var vItem = (Domino.NotesItem)(vItems[x]);
                    // The comparison is ordinal and case-sensitive, so only items named exactly
                    // "$FILE" are treated as attachment lists.
                    if (vItem.Name.Equals("$FILE"))
                    {
                        object[] vAttachments = vItem.Values;
                        for (int i = 0; i < vAttachments.Length; i++)
                        {
                            // Each value of a $FILE item is an attachment name, which is used to
                            // look up the embedded object.
                            var vAttachment = Mail.GetAttachment(vAttachments[i].ToString());
                            // Attachments that share a name reuse the same temp path, which works
                            // because each file is deleted before the next one is extracted.
                            string sTempFile = TempAttachmentPath(vAttachment.Name);
                            vAttachment.ExtractFile(sTempFile);
                            // The file is fully read into memory before deletion, so the contact
                            // keeps the bytes under the attachment's original name.
                            mapiContact.Attachments.Add(vAttachment.Name, System.IO.File.ReadAllBytes(sTempFile));
                            System.IO.File.Delete(sTempFile);
                        }
                    }
                }
            }
            // The contact is returned unsaved; writing it out is left to the caller.
            return mapiContact;
        }

        /// <summary>
        /// Builds the same kind of contact as ToMapiContactItem, with each field again in its own
        /// swallowing try block. It also maps Title to the display-name prefix, does not map
        /// Suffix, and composes single-line work and home addresses. The result is saved as MSG
        /// into a memory stream and loaded back as a MapiMessage, so callers receive a message
        /// object rather than a contact.
        /// </summary>
        public Aspose.Email.Mapi.MapiMessage ToMapiContact(Domino.NotesDocument Mail)
        {
            Aspose.Email.Mapi.MapiContact mapiContact = new Aspose.Email.Mapi.MapiContact();

            try
            {
                // Build message from notes object.
                mapiContact.Body = DisplayString(Mail.GetItemValue("Body"));
            }
            catch
            {
            }

            try
            {
                // Title fills the name prefix, a step only this method has.
                mapiContact.NameInfo.DisplayNamePrefix = Mail.GetFirstItem("Title").Text;
            }
            catch
            {
            }

            try
            {
                // As in ToMapiContactItem, this value is replaced later by AltFullNameSort when
                // that read succeeds.
                mapiContact.NameInfo.Nickname = Mail.GetFirstItem("ShortName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.DisplayName = Mail.GetFirstItem("FullName").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.ProfessionalInfo.CompanyName = Mail.GetFirstItem("CompanyName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.Title = Mail.GetFirstItem("JobTitle").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.DepartmentName = Mail.GetFirstItem("Department").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.Location = Mail.GetFirstItem("Location").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.Notes = Mail.GetFirstItem("Comment").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.Assistant = Mail.GetFirstItem("Assistant").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ProfessionalInfo.ManagerName = Mail.GetFirstItem("Manager").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.SpouseName = Mail.GetFirstItem("Spouse").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.BusinessTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.PrimaryTelephoneNumber = Mail.GetFirstItem("OfficePhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.BusinessFax.FaxNumber = Mail.GetFirstItem("OfficeFAXPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.MobileTelephoneNumber = Mail.GetFirstItem("CellPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.HomeTelephoneNumber = Mail.GetFirstItem("PhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.HomeFax.FaxNumber = Mail.GetFirstItem("HomeFAXPhoneNumber").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PersonalInfo.PersonalHomePage = Mail.GetFirstItem("WebSite").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.PostalCode = Mail.GetFirstItem("OfficeZIP").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Country = Mail.GetFirstItem("OfficeCountry").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.PostalCode = Mail.GetFirstItem("Zip").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Country = Mail.GetFirstItem("country").Text;
            }
            catch
            {
            }

            try
            {
                // The birthday is parsed with the current culture, and text that does not parse is
                // caught and leaves the date unset.
                mapiContact.Events.Birthday = Convert.ToDateTime(Mail.GetFirstItem("Birthday").Text);
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.OtherTelephoneNumber = Mail.GetFirstItem("MiscPhone1").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.PagerTelephoneNumber = Mail.GetFirstItem("PersPager").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Events.WeddingAnniversary = Convert.ToDateTime(Mail.GetFirstItem("Anniversary").Text);
            }
            catch
            {
            }

            try
            {
                // Overwrites the ShortName nickname set above whenever the AltFullNameSort item is
                // read successfully.
                mapiContact.NameInfo.Nickname = Mail.GetFirstItem("AltFullNameSort").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Street = Mail.GetFirstItem("OfficeStreetAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.City = Mail.GetFirstItem("OfficeCity").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince = Mail.GetFirstItem("OfficeState").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Street = Mail.GetFirstItem("StreetAddress").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.City = Mail.GetFirstItem("City").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince = Mail.GetFirstItem("State").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.GivenName = Mail.GetFirstItem("FirstName").Text;
            }
            catch
            {
            }
            try
            {
                mapiContact.NameInfo.MiddleName = Mail.GetFirstItem("MiddleInitial").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.NameInfo.Surname = Mail.GetFirstItem("LastName").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.Email1.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.Email2.EmailAddress = Mail.GetFirstItem("MailAddress").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.ElectronicAddresses.Email3.EmailAddress = Mail.GetFirstItem("miscPhone2").Text;
            }
            catch
            {
            }


            try
            {
                mapiContact.Telephones.AssistantTelephoneNumber = Mail.GetFirstItem("PhoneNumber_8").Text;
            }
            catch
            {
            }

            try
            {
                mapiContact.Telephones.Home2TelephoneNumber = Mail.GetFirstItem("PhoneNumber_10").Text;
            }
            catch
            {
            }

            // The work address line is built from parts already set above, so these steps must run
            // after the street, city, state, postal code and country reads. The result has the
            // form "Street, City, State-Postal, Country", for example "1 Main St, Springfield,
            // IL-62701, USA".
            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Address = mapiContact.PhysicalAddresses.WorkAddress.Street;
            }
            catch
            {
            }

            try
            {
                // A null part is appended as empty text, so a missing city still leaves its
                // separator. For example, with no city and no state the line reads "1 Main St, ,
                // -62701, USA".
                mapiContact.PhysicalAddresses.WorkAddress.Address += ", " + mapiContact.PhysicalAddresses.WorkAddress.City;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Address += ", " + mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince;
            }
            catch
            {
            }
            try
            {
                // The postal code is joined to the state with a hyphen instead of a comma.
                mapiContact.PhysicalAddresses.WorkAddress.Address += "-" + mapiContact.PhysicalAddresses.WorkAddress.PostalCode;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.WorkAddress.Address += ", " + mapiContact.PhysicalAddresses.WorkAddress.Country;
            }
            catch
            {
            }

            // home address
            try
            {
                // The home address line is built from the home parts in the same order and with
                // the same separators as the work address.
                mapiContact.PhysicalAddresses.HomeAddress.Address = mapiContact.PhysicalAddresses.HomeAddress.Street;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Address += ", " + mapiContact.PhysicalAddresses.HomeAddress.City;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Address += ", " + mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince;
            }
            catch
            {
            }
            try
            {
                // As with the work address, a hyphen joins the postal code to the state or
                // province.
                mapiContact.PhysicalAddresses.HomeAddress.Address += "-" + mapiContact.PhysicalAddresses.HomeAddress.PostalCode;
            }
            catch
            {
            }

            try
            {
                mapiContact.PhysicalAddresses.HomeAddress.Address += ", " + mapiContact.PhysicalAddresses.HomeAddress.Country;
            }
            catch
            {
            }

            try
            {
                // Autocomplete is enabled here as well, before the contact is serialized.
                mapiContact.ElectronicAddresses.UseAutocomplete = true;
            }
            catch
            {
            }

            // Attachments are copied exactly as in ToMapiContactItem, with the same temp-file
            // round trip and uncaught exceptions. They are added before saving so they are part of
            // the MSG written below.
            if (Mail.HasEmbedded)
            {
                object[] vItems = Mail.Items;
                for (int x = 0; x < vItems.Length; x++)
                {
                    var vItem = (Domino.NotesItem)(vItems[x]);
                    if (vItem.Name.Equals("$FILE"))
                    {
                        object[] vAttachments = vItem.Values;
                        for (int i = 0; i < vAttachments.Length; i++)
                        {
                            var vAttachment = Mail.GetAttachment(vAttachments[i].ToString());
                            string sTempFile = TempAttachmentPath(vAttachment.Name);
                            vAttachment.ExtractFile(sTempFile);
                            mapiContact.Attachments.Add(vAttachment.Name, System.IO.File.ReadAllBytes(sTempFile));
                            System.IO.File.Delete(sTempFile);
                        }
                    }
                }
            }

            // The contact is serialized into memory only; nothing is written to disk at this step.
            System.IO.MemoryStream mem = new System.IO.MemoryStream();

            //to save as msg
            mapiContact.Save(mem, Aspose.Email.Mapi.ContactSaveFormat.Msg);
            // The stream is rewound so the message is read back from its start.
            mem.Position = 0;
            // Reading the saved MSG back gives callers a MapiMessage built from the contact's
            // stored form.
            return Aspose.Email.Mapi.MapiMessage.FromStream(mem);
        }

    }

}
