// Stand-in for the licence library's licence dialog: takes a licence number and reports that it
// was changed. The number is not stored, as the stand-in licence check refuses every number.
using System.Drawing;
using System.Windows.Forms;

namespace ClassLib
{
    public class FormLicense : Form
    {
        public bool changed;
        private readonly TextBox textBoxNumber = new TextBox();

        public FormLicense()
        {
            Text = "Licence";
            ClientSize = new Size(300, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            var label = new Label { Text = "Licence number:", Location = new Point(10, 15), AutoSize = true };
            textBoxNumber.SetBounds(110, 12, 180, 20);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 60) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 60) };
            ok.Click += (s, e) => changed = textBoxNumber.Text.Length > 0;
            Controls.AddRange(new Control[] { label, textBoxNumber, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
