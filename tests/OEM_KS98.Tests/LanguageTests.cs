/*
 * Switching to German through the language menu handler must store de-DE in the settings and
 * relabel the file and language menus, the first and fifth tab pages and the first colour-area
 * entry. A 50x50 GIF is then loaded as a logo so that the size check fails, and its message must
 * be the German text naming 96 x 32. The finally block puts the saved language and both thread
 * cultures back to en-US and deletes the file, since the setting is saved and the cultures stay on
 * the thread for later tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using OEM_KS98.Properties;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void GermanRelabelsMenusTabsAndComboAndMessagesComeInGerman()
        {
            string badLogo = Path.Combine(Path.GetTempPath(), "lang-test-50x50.gif");
            try
            {
                using (var ui = new Ui())
                using (var main = new SettingsMain())
                {
                    Ui.Call(main, "germanToolStripMenuItem_Click", main, EventArgs.Empty);

                    Assert.Equal("de-DE", Settings.Default.SelectedLanguage);
                    Assert.Equal("&Datei", Ui.Get<ToolStripMenuItem>(main, "fileToolStripMenuItem").Text);
                    Assert.Equal("&Sprache", Ui.Get<ToolStripMenuItem>(main, "languageToolStripMenuItem").Text);
                    Assert.Equal("Farben", Ui.Get<TabControl>(main, "mode_control").TabPages[0].Text);
                    Assert.Equal("Benutzerseiten", Ui.Get<TabControl>(main, "mode_control").TabPages[4].Text);
                    Assert.Equal("Text Statuszeile", Ui.Get<ComboBox>(main, "combo_box_color_area").Items[0]);

                    using (var bitmap = new Bitmap(50, 50))
                    {
                        bitmap.Save(badLogo, ImageFormat.Gif);
                    }
                    main.LoadLogo(badLogo);
                    // Only the last collected message is checked, whatever came before it.
                    Assert.Equal("Das Logo muss 96 x 32 Pixel groß sein.", ui.Messages[ui.Messages.Count - 1]);
                }
            }
            finally
            {
                Settings.Default.SelectedLanguage = "en-US";
                Settings.Default.Save();
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
                File.Delete(badLogo);
            }
        }
    }
}
