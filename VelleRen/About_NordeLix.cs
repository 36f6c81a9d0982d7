/*
 * Builds a fixed about box through the shared Theme helpers: a bold blue product title, a one-line
 * description, a website label and an OK button.
 */
using System.Windows.Forms;

namespace VelleRen
{
    /// <summary>The about box.</summary>
    public class About_NordeLix : Form
    {
        public About_NordeLix()
        {
            Theme.Dialog(this, "About Us", 480, 150);
            Label product = Theme.Label("NSF to PST Converter", 15, 15);
            product.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            product.ForeColor = Theme.Blue;
            Controls.Add(product);
            Controls.Add(Theme.Label("Converts Lotus Notes databases to PST, MSG, EML, RTF, MBOX and MHTML.", 15, 50));
            Controls.Add(Theme.Label("www.nordelix.example", 15, 75));
            Button ok = Theme.Button("OK", 360, 105, (sender, e) => DialogResult = DialogResult.OK);
            Controls.Add(ok);
            // Making OK the AcceptButton lets Enter end the dialog with DialogResult.OK, just as a
            // click does.
            AcceptButton = ok;
        }
    }
}
