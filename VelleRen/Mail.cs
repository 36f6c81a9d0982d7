/*
 * Builds a read-only viewer for one Outlook item: a label of fields chosen by the item's kind,
 * above the item's text. The one-argument constructor passes "Mail". The switch converts the
 * message with ToMapiMessageItem and casts the result to the type that kind names. Any kind
 * without its own case, "Mail" included, falls to the default mail fields. An attachment line is
 * added for any kind, the title comes from the subject, and Fields and BodyText read back what the
 * controls hold.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Outlook;

namespace VelleRen
{
    /// <summary>
    /// The viewer window of one item: its fields as the main window's preview shows them for the item's
    /// kind (Mail, Contacts, Calendar, Notes, Tasks or Journal), then its text.
    /// </summary>
    public class Mail : Form
    {
        private Label labelFields;
        private TextBox textBoxBody;
        private Button btnClose;

        /// <summary>A search result, shown as mail.</summary>
        public Mail(MapiMessage message) : this(message, "Mail")
        {
        }

        public Mail(MapiMessage message, string kind)
        {
            InitializeComponent();
            string fields;
            string body;
            switch (kind)
            {
                case "Contacts":
                    // The explicit cast throws InvalidCastException when the converted item is not
                    // a contact; the same holds for each kind below.
                    MapiContact contact = (MapiContact)message.ToMapiMessageItem();
                    // Null parts concatenate as empty text, so a contact with only a default
                    // address shows trailing ";;;" separators.
                    fields = "NAME : " + contact.NameInfo.DisplayName
                        + "\nPRIMARY PHONE : " + contact.Telephones.PrimaryTelephoneNumber
                        + "\nMOBILE PHONE : " + contact.Telephones.MobileTelephoneNumber
                        + "\nHOME : " + contact.Telephones.HomeTelephoneNumber
                        + "\nBUSINESS : " + contact.Telephones.BusinessTelephoneNumber
                        + "\nHOME ADDRESS : " + contact.PhysicalAddresses.HomeAddress.Address
                        + "\nBUSINESS ADDRESS : " + contact.PhysicalAddresses.WorkAddress.Address
                        + "\nE-Mails : " + contact.ElectronicAddresses.DefaultEmailAddress.EmailAddress + ";" + contact.ElectronicAddresses.Email1.EmailAddress
                        + ";" + contact.ElectronicAddresses.Email2.EmailAddress + ";" + contact.ElectronicAddresses.Email3.EmailAddress;
                    body = contact.PersonalInfo.Notes;
                    break;
                case "Calendar":
                    MapiCalendar calendar = (MapiCalendar)message.ToMapiMessageItem();
                    // Long date and long time strings follow the current culture, as do all the
                    // dates below.
                    fields = "SUBJECT : " + calendar.Subject + "\nLOCATION : " + calendar.Location
                        + "\nSTART DATE : " + calendar.StartDate.ToLongDateString() + " " + calendar.StartDate.ToLongTimeString()
                        + "\nEND DATE : " + calendar.EndDate.ToLongDateString() + " " + calendar.EndDate.ToLongTimeString();
                    body = calendar.Body;
                    break;
                case "Notes":
                    MapiNote note = (MapiNote)message.ToMapiMessageItem();
                    fields = "SUBJECT : " + note.Subject + "\nDATE : " + note.CreationDate.ToLongDateString() + " " + note.CreationDate.ToLongTimeString();
                    body = note.Body;
                    break;
                case "Tasks":
                    MapiTask task = (MapiTask)message.ToMapiMessageItem();
                    fields = "SUBJECT : " + task.Subject
                        + "\nSTART : " + task.StartDate.ToLongDateString() + " " + task.StartDate.ToLongTimeString()
                        + "\nSTATUS : " + task.Status
                        + "\nDUE DATE : " + task.DueDate.ToLongDateString() + " " + task.DueDate.ToLongTimeString()
                        + "\nPRIORITY : " + task.Sensitivity
                        + "\nPERCENTAGE COMPLETED : " + task.PercentComplete + "%";
                    body = task.Body;
                    break;
                case "Journal":
                    MapiJournal journal = (MapiJournal)message.ToMapiMessageItem();
                    fields = "SUBJECT : " + journal.Subject
                        + "\nSTART : " + journal.StartTime.ToLongDateString() + " " + journal.StartTime.ToLongTimeString()
                        + "\nEND : " + journal.EndTime.ToLongDateString() + " " + journal.EndTime.ToLongTimeString()
                        + "\nDURATION : " + journal.Duration + " min.";
                    body = journal.Body;
                    break;
                default:
                    // Mail shows delivery time, the sender as "name <address>", and the display
                    // strings for To, Cc and Bcc.
                    fields = "DATE : " + message.DeliveryTime.ToLongDateString() + " " + message.DeliveryTime.ToLongTimeString()
                        + "\nFROM : " + message.SenderName + " <" + message.SenderEmailAddress + ">"
                        + "\nTO : " + message.DisplayTo + "\nCc : " + message.DisplayCc + "\nBcc : " + message.DisplayBcc
                        + "\nSUBJECT : " + message.Subject;
                    body = message.Body;
                    break;
            }
            // Attachment names are joined with "; " for every kind, e.g. "ATTACHMENTS : a.pdf;
            // b.png".
            if (message.Attachments.Count > 0)
            {
                fields += "\nATTACHMENTS : " + string.Join("; ", message.Attachments.Select(a => a.DisplayName));
            }
            // An empty or null subject titles the window "(no subject)".
            Text = string.IsNullOrEmpty(message.Subject) ? "(no subject)" : message.Subject;
            labelFields.Text = fields;
            // A null body shows as empty. Converting CRLF to LF first keeps line breaks from
            // doubling: "a\r\nb\nc" becomes "a\nb\nc" and then uses Environment.NewLine
            // throughout, which the multiline TextBox needs in order to break lines.
            textBoxBody.Text = (body ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        /// <summary>The item's fields, one a line.</summary>
        public string Fields => labelFields.Text;

        /// <summary>The item's text.</summary>
        public string BodyText => textBoxBody.Text;

        /// <summary>
        /// The Fill text box is added before the top label and the bottom panel, so docking lays
        /// those two out first and the text box takes the space left between them.
        /// </summary>
        private void InitializeComponent()
        {
            Theme.Dialog(this, "", 640, 480);
            FormBorderStyle = FormBorderStyle.Sizable;
            labelFields = new Label();
            labelFields.AutoSize = false;
            labelFields.Dock = DockStyle.Top;
            labelFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            labelFields.Name = "labelFields";
            labelFields.Padding = new Padding(8);
            labelFields.Size = new System.Drawing.Size(640, 175);
            textBoxBody = new TextBox();
            textBoxBody.BackColor = System.Drawing.Color.White;
            textBoxBody.Dock = DockStyle.Fill;
            textBoxBody.Multiline = true;
            textBoxBody.Name = "textBoxBody";
            textBoxBody.ReadOnly = true;
            textBoxBody.ScrollBars = ScrollBars.Vertical;
            Panel panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Size = new System.Drawing.Size(640, 45);
            btnClose = Theme.Button("Close", 525, 7, (sender, e) => Close());
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panelButtons.Controls.Add(btnClose);
            Controls.Add(textBoxBody);
            Controls.Add(labelFields);
            Controls.Add(panelButtons);
            CancelButton = btnClose;
        }
    }
}
