using System;
using System.Drawing;
using System.Windows.Forms;

namespace OEM_KS98.Views.Settings
{
    /// <summary>
    /// Asks for the serial port before talking to the device. The caller presets m_iComPort with
    /// the handler's 0-based port (getPort), so COM(m_iComPort + 1) is selected when the dialog
    /// opens; OK sets m_iComPort to the chosen COM number (1-based), as setPort takes it.
    /// </summary>
    public class StartComSetting : Form
    {
        public const int MAX_COM_PORT = 18;

        public int m_iComPort;

        // The demo licence unlocks nothing here; it is kept for the caller's sake.
        private readonly bool m_demoLicence;
        private readonly ComboBox comboBoxPort = new ComboBox();

        public StartComSetting(bool demoLicence)
        {
            m_demoLicence = demoLicence;

            Text = "Communication";
            ClientSize = new Size(260, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            Label label = new Label { Text = "Port:", Location = new Point(12, 19), AutoSize = true };
            comboBoxPort.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPort.SetBounds(80, 15, 165, 21);
            for (int i = 1; i <= MAX_COM_PORT; i++)
            {
                comboBoxPort.Items.Add("COM" + i);
            }

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(89, 58) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(170, 58) };
            ok.Click += ok_Click;

            Controls.AddRange(new Control[] { label, comboBoxPort, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Load += StartComSetting_Load;
        }

        private void StartComSetting_Load(object sender, EventArgs e)
        {
            int index = m_iComPort;
            if (index < 0 || index >= MAX_COM_PORT)
            {
                index = 0;
            }
            comboBoxPort.SelectedIndex = index;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            m_iComPort = comboBoxPort.SelectedIndex + 1;
        }
    }
}
