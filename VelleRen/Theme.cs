using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleRen
{
    /// <summary>
    /// What the program's dialogs share: their look (white buttons with blue text, inverted while the mouse is
    /// over them) and the choice of a destination folder.
    /// </summary>
    internal static class Theme
    {
        internal static readonly Color Blue = Color.FromArgb(67, 130, 197);

        internal static Button Button(string text, int x, int y, EventHandler click)
        {
            Button button = new Button();
            button.BackColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button.ForeColor = Blue;
            button.Location = new Point(x, y);
            button.Size = new Size(105, 31);
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            button.Click += click;
            button.MouseEnter += (sender, e) =>
            {
                button.BackColor = Blue;
                button.ForeColor = Color.White;
            };
            button.MouseLeave += (sender, e) =>
            {
                button.BackColor = Color.White;
                button.ForeColor = Blue;
            };
            return button;
        }

        internal static Label Label(string text, int x, int y)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(x, y);
            label.Text = text;
            return label;
        }

        /// <summary>Lets the user pick a folder into the text box.</summary>
        internal static void ChooseFolder(TextBox path)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    path.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>The existing folder in the text box, or null after asking the user to choose one.</summary>
        internal static string Destination(TextBox path)
        {
            string folder = path.Text.Trim();
            if (folder == "" || !System.IO.Directory.Exists(folder))
            {
                MessageBox.Show("Please Select A Destination Folder!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            return folder;
        }

        /// <summary>A fixed white dialog of the given size, centred on the screen.</summary>
        internal static void Dialog(Form form, string title, int width, int height)
        {
            form.AutoScaleDimensions = new SizeF(6F, 13F);
            form.AutoScaleMode = AutoScaleMode.Font;
            form.BackColor = Color.White;
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = title;
        }
    }
}
