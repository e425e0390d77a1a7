/*
 * Licence checks on SettingsMain as the tests set it up: the form is expected to start in demo,
 * read from the private bDemoLicence field, with Save all and Save colours disabled. Entering
 * 123456789 in the FormLicense dialog and pressing its accept button must leave the demo in place
 * and saving off, and the info menu entry must show an About form.
 */
using System;
using System.Windows.Forms;
using ClassLib;
using OEM_KS98.Views.AboutInfo;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void RefusedLicenceStartsInDemoWithSavingDisabled()
        {
            using (new Ui())
            using (var main = new SettingsMain())
            {
                Assert.True(Ui.Get<bool>(main, "bDemoLicence"));
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "saveAllToolStripMenuItem").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "saveColorsToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void EnteredLicenceNumberIsCheckedAgainAndStaysDemo()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                bool asked = false;
                ui.Answer = form =>
                {
                    // asked is set from the form that reaches the handler, so it is true only if
                    // that form is a FormLicense.
                    asked = form is FormLicense;
                    Ui.Get<TextBox>(form, "textBoxNumber").Text = "123456789";
                    ((Button)form.AcceptButton).PerformClick();
                };
                Ui.Call(main, "licenceToolStripMenuItem_Click", main, EventArgs.Empty);

                Assert.True(asked);
                Assert.True(Ui.Get<bool>(main, "bDemoLicence"));
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "saveAllToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void InfoShowsTheAboutBox()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                Form shown = null;
                // Assert.IsType below requires exactly About, not a type derived from it; setting
                // OK closes the modal box.
                ui.Answer = form => { shown = form; form.DialogResult = DialogResult.OK; };
                Ui.Call(main, "infoToolStripMenuItem_Click", main, EventArgs.Empty);
                Assert.IsType<About>(shown);
            }
        }
    }
}
