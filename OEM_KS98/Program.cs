/*
 * Starts the Windows Forms app: sets the UI thread's culture from the saved SelectedLanguage
 * setting, then runs SettingsMain until it closes.
 */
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
            // Set before SettingsMain is created, so lookups made while building it use this
            // culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Settings.Default.SelectedLanguage);
            Application.Run(new SettingsMain());
        }
    }
}
