using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace OEM_KS98.Views.Popups
{
    /// <summary>
    /// Offers the default icon images from the Resources folder beside the executable. A click on
    /// one sets m_clicked (the clicked box, whose Image the caller takes) and m_path (that file's
    /// path, built as InitImagePaths builds it) and closes the dialog with OK.
    /// </summary>
    public class DefaultIcons : Form
    {
        private static readonly string[] ICON_NAMES =
        {
            "LED1On", "LED2On", "LED3On", "LED4On", "IconOff", "LED_Off", "Achtung_On",
            "LED_red_On", "LED_red_Off", "LED_green_On", "LED_green_Off",
            "LED_yellow_On", "LED_yellow_Off", "LED_orange_On", "LED_orange_Off",
            "LED_blue_On", "LED_blue_Off"
        };

        private const int COLUMNS = 6;
        private const int CELL = 48;

        public PictureBox m_clicked;
        public string m_path;

        public DefaultIcons()
        {
            Text = "Default icons";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            ToolTip toolTip = new ToolTip();
            int count = 0;
            foreach (string name in ICON_NAMES)
            {
                // Loaded through a path that works on every system; m_path keeps the code's
                // backslash convention. The stream stays open, as the image needs it, so the
                // image is still a GIF when the caller stores it.
                string file = Path.Combine(Path.Combine(path, "Resources"), name + ".gif");
                if (!File.Exists(file))
                {
                    continue;
                }
                PictureBox box = new PictureBox();
                box.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
                box.Tag = path + @"\Resources\" + name + ".gif";
                box.SizeMode = PictureBoxSizeMode.CenterImage;
                box.BorderStyle = BorderStyle.FixedSingle;
                box.Cursor = Cursors.Hand;
                box.SetBounds(10 + (count % COLUMNS) * CELL, 10 + (count / COLUMNS) * CELL, CELL - 6, CELL - 6);
                box.Click += icon_Click;
                toolTip.SetToolTip(box, name);
                Controls.Add(box);
                count++;
            }

            int rows = Math.Max(1, (count + COLUMNS - 1) / COLUMNS);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.Location = new Point(10 + COLUMNS * CELL - 6 - cancel.Width, 14 + rows * CELL);
            Controls.Add(cancel);
            CancelButton = cancel;
            ClientSize = new Size(14 + COLUMNS * CELL, cancel.Bottom + 10);
        }

        private void icon_Click(object sender, EventArgs e)
        {
            m_clicked = (PictureBox)sender;
            m_path = (string)m_clicked.Tag;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
