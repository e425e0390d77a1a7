using System;
using System.Windows.Forms;
using OEM_KS98.Properties;
using OEM_KS98.Views.Settings;

namespace OEM_KS98
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SettingsMain());
        }
    }
}
