/*
 * Checks a freshly built settings form. Only the demo licence box appears, the mode tab control
 * has five pages, and the set-one defaults hold: white status background, black status text, red
 * value1 and dark blue value4. A logo image is loaded.
 */
using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheDemoBoxThenFiveTabsAndSetOneDefaults()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                Assert.Equal(new[] { Resource1.IDS_LicenceDemo }, ui.Messages);
                Assert.Equal(5, Ui.Get<TabControl>(main, "mode_control").TabPages.Count);
                Assert.Equal(Statics.COLOR_WHITE, Ui.Get<Panel>(main, "statusLineBackground").BackColor);
                Assert.Equal(Statics.COLOR_BLACK, Ui.Get<Label>(main, "statusLineText").ForeColor);
                Assert.Equal(Statics.COLOR_RED, Ui.Get<Label>(main, "value1").ForeColor);
                Assert.Equal(Statics.COLOR_DARK_BLUE, Ui.Get<Label>(main, "value4").ForeColor);
                Assert.NotNull(Ui.Get<PictureBox>(main, "logo").Image);
            }
        }
    }
}
