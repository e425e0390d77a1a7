// The colour, logo, start screen and icon editors through the form, and the rules they rest on.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    /// <summary>
    /// Each test builds its own SettingsMain inside a using block, calls private handlers and
    /// methods by name with the arguments an event would pass, and checks fields, controls, stored
    /// settings and the messages gathered in ui.Messages.
    /// </summary>
    public class EditorTests
    {
        // 96x32 GIF with a two-colour table, both colours used: white, a blue band (x 30-60), white
        const string Logo = "R0lGODlhYAAgAPABAAAA/////yH5BAAAAAAALAAAAABgACAAAAJ7jI+pa+APo5yP2YuzbrT7uoXiyH2mRKYqc7bQCsPuHNfk7Nr6hrf7f+mdgESF0FRMlo4UZZLpcRahHSmR2rT+sBPtlhvx7sBhsY38MtfQILWMDXDH4HH5im6/w/MqPP+29zfiJxhCWKhxiIihuGjR6LgAGZkwSXlgqVMAADs=";
        // 32x32 GIF with a two-colour table: black with a red square (8-23)
        const string Icon = "R0lGODlhIAAgAPAAAAAAAP8AACH5BAAAAAAALAAAAAAgACAAAAI5hI+py+0Po5y02ouzfqH7DwZUSHpjSZ4oqK7m5LJw/Ep0Hd1dG/OuvwKihCVianbbKJfMpvMJjWYKADs=";

        /// <summary>
        /// Every name maps to one fixed file in the temp folder, so writing the same name twice
        /// overwrites it; the prefix is what the path-label assertions search for.
        /// </summary>
        static string Temp(string name) => Path.Combine(Path.GetTempPath(), "editor-tests-" + name);

        static string Put(string name, string base64)
        {
            // The decoded bytes are written unchanged, so the file holds exactly the GIF the
            // constant describes.
            File.WriteAllBytes(Temp(name), Convert.FromBase64String(base64));
            return Temp(name);
        }

        // a red image of that size and format
        static string Make(string name, int width, int height, ImageFormat format)
        {
            using (var bitmap = new Bitmap(width, height))
            {
                // A new Bitmap is 32-bit ARGB and starts fully transparent, so Clear is what makes
                // every pixel opaque red; JPEG saving may shift the red a little, which is why the
                // start-screen test accepts a range.
                using (var g = Graphics.FromImage(bitmap)) g.Clear(Color.Red);
                bitmap.Save(Temp(name), format);
            }
            return Temp(name);
        }

        /// <summary>
        /// GetProperty returns null when no non-public instance property has that name, and the
        /// GetValue call then throws, so a renamed member fails at this lookup.
        /// </summary>
        static FileController Files(SettingsMain main) =>
            (FileController)typeof(SettingsMain).GetProperty("m_FileController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);

        /// <summary>
        /// The form itself is passed as sender and EventArgs.Empty as the arguments, the same pair
        /// for every handler called this way.
        /// </summary>
        static void Click(SettingsMain main, string handler) => Ui.Call(main, handler, main, EventArgs.Empty);

        static T Get<T>(SettingsMain main, string field) => Ui.Get<T>(main, field);

        // what the screen shows 20 px inside the control's top-left corner
        static Color OnScreen(Control control)
        {
            // Refresh repaints the control at once, and the ten pumped rounds with 20 ms pauses,
            // about 200 ms in all, let pending paint messages reach the screen before it is read.
            control.Refresh();
            for (int i = 0; i < 10; i++, Thread.Sleep(20)) Application.DoEvents();
            using (var shot = new Bitmap(1, 1))
            {
                // CopyFromScreen reads the real screen, so the form must be shown and not covered;
                // PointToScreen turns the client point (20, 20) into screen coordinates.
                using (var g = Graphics.FromImage(shot)) g.CopyFromScreen(control.PointToScreen(new Point(20, 20)), Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ColoursAreaByClickSetByComboChosenColourCancelAndReset()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                // Clicking the value2 label and then picking set index 1 is expected to leave the
                // area combo on VALUE_2, so the colour edits below go to that label's area in set
                // index 1.
                Click(main, "value2_Click");
                Get<ComboBox>(main, "combo_box_color_set").SelectedIndex = 1;
                Assert.Equal((int)AREAS.VALUE_2, Get<ComboBox>(main, "combo_box_color_area").SelectedIndex);

                // Clearing the stored custom colours first means the later equality with the
                // dialog's custom colours can only hold if the handler writes them back.
                OEM_KS98.Properties.Settings.Default.CustomColors = null;
                main.colorDialog1.Color = Color.FromArgb(200, 100, 50);
                Click(main, "btn_select_color_Click");
                Assert.Equal(Color.FromArgb(200, 100, 50).ToArgb(), Get<Label>(main, "value2").ForeColor.ToArgb());
                Assert.Equal("(200, 100, 50)", Get<Label>(main, "lbl_design_color_current_name").Text);
                Assert.Equal(main.colorDialog1.CustomColors, OEM_KS98.Properties.Settings.Default.CustomColors);

                // The cancelled dialog starts on Lime, so a handler that applied the dialog colour
                // despite the cancel would change the stored value.
                ui.Answer = form => form.DialogResult = DialogResult.Cancel;
                main.colorDialog1 = new ColorDialog { Color = Color.Lime }; // Mono shows a dialog again in the form the helper answered
                Click(main, "btn_select_color_Click");
                // m_colors is indexed [set, area], and set index 1 is the one chosen above.
                Assert.Equal(Color.FromArgb(200, 100, 50).ToArgb(), main.m_colors[1, 7].ToArgb());

                Click(main, "btn_reset_to_default_Click");
                // Reset is expected to restore this area's default, shown as (128, 0, 128).
                Assert.Equal("(128, 0, 128)", Get<Label>(main, "lbl_design_color_current_name").Text);
            }
        }

        [Fact]
        public void SaveEntryStaysDisabledUnderTheDemoInEveryEditor()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                main.Show();
                // Tab 0 comes last, after other tabs, so selecting it is a real change of tab;
                // each change must update m_mode and leave the save entry disabled.
                foreach (int mode in new[] { 1, 2, 3, 0 })
                {
                    Get<TabControl>(main, "mode_control").SelectedIndex = mode;
                    Assert.Equal(mode, main.m_mode);
                    Assert.False(Get<ToolStripMenuItem>(main, "saveColorsToolStripMenuItem").Enabled);
                }
            }
        }

        [Fact]
        public void ColourFileParsesWritesBackTheSameColoursAndRefusesAMalformedLine()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                string path = Temp("colours.txt");
                // Four SET lines with ten semicolon-separated R,G,B entries each; every entry
                // encodes its own set and area number, so the tenth entry of SET3 is 3,9,7.
                File.WriteAllText(path, "[COLORS]\r\n" + string.Join("", Enumerable.Range(1, 4).Select(set =>
                    "SET" + set + "=" + string.Join(";", Enumerable.Range(0, 10).Select(area => set + "," + area + ",7")) + "\r\n")));
                Color[,] colours = Files(main).loadAndSetColors(path);
                // That entry lands at [2, 9]: the first index is the SET number minus one, the
                // second the entry's position in its line.
                Assert.Equal(Color.FromArgb(3, 9, 7), colours[2, 9]);

                Files(main).getAndSave(path, colours);
                // Writing the table and reading it back must give the same 4 x 10 colours, element
                // by element.
                Assert.Equal(colours, Files(main).loadAndSetColors(path));

                File.WriteAllText(path, "[COLORS]\r\n\r\nSET1=1,2,3;4,5,6\r\n");
                // The blank line is passed over and a line with only two entries still loads; its
                // second entry, 4,5,6, sits at [0, 1].
                Assert.Equal(Color.FromArgb(4, 5, 6), Files(main).loadAndSetColors(path)[0, 1]);

                File.WriteAllText(path, "[COLORS]\nSET1=1,2,3;4,5,6\nCOLOUR=1,2,3\n");
                // With a line that is no SET entry the load returns null instead of a partial
                // table, and the syntax error is the last message.
                Assert.Null(Files(main).loadAndSetColors(path));
                Assert.Equal(Resource1.IDS_ERROR_LOAD_COLORS_SYNTAX, ui.Messages.Last());
            }
        }

        [Fact]
        public void LogoTwoColourGifLoadsShowsItsPathAndResets()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                Click(main, "logo_Click");
                main.LoadLogo(Put("logo.gif", Logo));
                // The shown image is the loaded GIF itself: (40, 5) falls inside its blue band.
                Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)Get<PictureBox>(main, "logo").Image).GetPixel(40, 5).ToArgb());
                Assert.Contains("editor-tests-logo.gif", Get<Label>(main, "path_label_logo").Text);

                Click(main, "btn_reset_to_default_Click");
                // Assert.Same requires the very default Image object back, not an equal copy.
                Assert.Same(main.m_defaultLogo, Get<PictureBox>(main, "logo").Image);
                Assert.Contains("DefaultRENNEDORLogoWithTransparency.gif", Get<Label>(main, "path_label_logo").Text);
            }
        }

        [Fact]
        public void TransparencyClearsTheClickedRegionOnlyOtherPixelsOfThatColourStay()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                Click(main, "logo_Click");
                main.LoadLogo(Put("logo.gif", Logo));
                ui.Answer = form =>
                {
                    var view = Ui.Get<PictureBox>(form, "pictureBoxView"); // shown 8 times enlarged
                    // A click at view point (40, 40) is logo pixel (5, 5) after dividing by the
                    // enlargement of 8, inside the left white area.
                    Ui.Call(form, "pictureBoxView_MouseClick", view, new MouseEventArgs(MouseButtons.Left, 1, 5 * 8, 5 * 8, 0));
                    Ui.Call(form, "buttonOk_Click", view, EventArgs.Empty);
                };
                Click(main, "btn_prepare_transparency_Click");
                var logo = Statics.byteArrayToImage(main.m_logoData);
                // (5, 20) is white and joined to the clicked pixel, so it turns transparent; (80,
                // 20) is white too but lies beyond the blue band, so it stays opaque because only
                // the connected region is cleared.
                Assert.Equal(0, logo.GetPixel(5, 20).A);
                Assert.Equal(Color.Blue.ToArgb(), logo.GetPixel(40, 5).ToArgb());
                Assert.Equal(Color.White.ToArgb(), logo.GetPixel(80, 20).ToArgb());
            }
        }

        [Fact]
        public void StartScreenJpegAndGifShowOnScreenAndReset()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                var screen = Get<PictureBox>(main, "pictureBoxStartScreen");
                main.Show();
                Get<TabControl>(main, "mode_control").SelectedIndex = 2;
                // The first sample is the default start screen; blanking the image must change
                // that pixel, which proves the sample point lies on the drawn image, and the image
                // is then put back.
                Color shown = OnScreen(screen);
                Image image = screen.Image;
                screen.Image = null;
                Assert.NotEqual(OnScreen(screen), shown);
                screen.Image = image;

                foreach (var format in new[] { ImageFormat.Jpeg, ImageFormat.Gif })
                {
                    // ImageFormat.ToString gives the format's name, so each format writes its own
                    // file and the label check can tell them apart.
                    main.LoadStartScreen(Make("start." + format, 320, 240, format));
                    Assert.Contains("editor-tests-start." + format, Get<Label>(main, "path_label_start_screen").Text);
                    Color red = OnScreen(screen);
                    // JPEG does not keep the red exactly, so a range is accepted instead of
                    // Color.Red.
                    Assert.True(red.R > 200 && red.G < 50, format + " not drawn: " + red);
                }

                Click(main, "btn_reset_to_default_Click");
                // After reset the pixel must match the default sampled at the start.
                Assert.Equal(shown, OnScreen(screen));
                Assert.Contains("Rennedor_Logo_320x240.jpg", Get<Label>(main, "path_label_start_screen").Text);
            }
        }

        [Fact]
        public void IconsByClickAndStateLoadDefaultPickAndReset()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                Click(main, "icon3_Click");
                Get<ComboBox>(main, "combo_box_icon_state").SelectedIndex = 1;
                // icon3 maps to index 2 of the icon combo, and choosing a state afterwards must
                // not move that selection.
                Assert.Equal(2, Get<ComboBox>(main, "combo_box_icon").SelectedIndex);

                // LoadIcon takes the path, then the state index and the icon index; state 1 of
                // icon index 2 is shown in icon3_off and its path kept in m_iconPaths[1, 2].
                Ui.Call(main, "LoadIcon", Put("icon.gif", Icon), 1, 2);
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Get<PictureBox>(main, "icon3_off").Image).GetPixel(16, 16).ToArgb());
                Assert.Equal(Temp("icon.gif"), main.m_iconPaths[1, 2]);

                // The default picker is answered by clicking its first picture box, expected to be
                // LED1On.gif; the paths use backslashes, so the EndsWith checks expect Windows
                // separators.
                ui.Answer = form => Ui.Call(form, "icon_Click", form.Controls.OfType<PictureBox>().First(), EventArgs.Empty);
                Click(main, "btn_select_default_Click");
                Assert.EndsWith(@"Resources\LED1On.gif", main.m_iconPaths[1, 2]);

                Click(main, "btn_reset_to_default_Click");
                // Reset restores this slot's default, IconOff.gif, not the one just picked.
                Assert.EndsWith(@"Resources\IconOff.gif", main.m_iconPaths[1, 2]);
            }
        }

        [Fact]
        public void WrongSizedImagesAreRefusedWithTheirMessageAndChangeNothing()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                // The three paths are captured before the loads, so a refused image must leave
                // each unchanged.
                var before = new[] { main.m_logoPath, main.m_startScreenPath, main.m_iconPaths[0, 0] };
                // Each size is off from the size the editor accepts: 100x40 against the 96x32
                // logo, 300x200 against the 320x240 start screen, 40x40 against the 32x32 icon.
                main.LoadLogo(Make("logo-wrong.gif", 100, 40, ImageFormat.Gif));
                main.LoadStartScreen(Make("start-wrong.jpg", 300, 200, ImageFormat.Jpeg));
                Ui.Call(main, "LoadIcon", Make("icon-wrong.gif", 40, 40, ImageFormat.Gif), 0, 0);
                // Skip(1) leaves out the one message gathered before these loads; the rest must be
                // exactly the three dimension errors in load order.
                Assert.Equal(new[] { Resource1.IDS_ERROR_LOGO_DIMENSION, Resource1.IDS_ERROR_START_SCREEN_DIMENSION, Resource1.IDS_ERROR_ICON_DIMENSION }, ui.Messages.Skip(1));
                Assert.Equal(before, new[] { main.m_logoPath, main.m_startScreenPath, main.m_iconPaths[0, 0] });
            }
        }

        [Fact]
        public void AFileThatIsNoImageIsReportedOnceByEachEditorAndChangesNothing()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                // Text under a .gif name makes each loader fail to read it as an image.
                File.WriteAllText(Temp("text.gif"), "no image");
                var before = new[] { main.m_logoPath, main.m_startScreenPath, main.m_iconPaths[0, 0] };
                main.LoadLogo(Temp("text.gif"));
                main.LoadStartScreen(Temp("text.gif"));
                Ui.Call(main, "LoadIcon", Temp("text.gif"), 0, 0);
                // Exactly three messages after the first: one per editor, none doubled.
                Assert.Equal(3, ui.Messages.Skip(1).Count());
                Assert.Equal(before, new[] { main.m_logoPath, main.m_startScreenPath, main.m_iconPaths[0, 0] });
            }
        }

        // A logo or icon block too big shows its message and opens no export dialog.
        [Fact]
        public void ALogoOrIconsTooBigAreNotExported()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                int dialogs = 0;
                ui.Answer = form => { dialogs++; form.DialogResult = DialogResult.Cancel; };
                // 3073 is one byte over the 3072 bytes getLogoBytes pads the logo to, and a
                // 9900-byte icon fills almost the whole 9948-byte icons block on its own.
                main.m_logoData = new byte[3073];
                main.m_iconsData[1, 3] = new byte[9900];
                Ui.Call(main, "exportLogo");
                Ui.Call(main, "exportIcon");
                Assert.Equal(new[] { Resource1.IDS_ERROR_LOGO_TO_BIG, Resource1.IDS_ERROR_ICONS_TO_BIG }, ui.Messages.Skip(1));
                Assert.Equal(2, dialogs);
            }
        }

        [Fact]
        public void ExportBlocksHaveTheirLayouts()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                main.m_colors[0, 1] = Color.FromArgb(10, 20, 30);
                // 164 bytes is the 4-byte header plus 4 sets x 10 areas x 4 bytes; colours go set
                // by set, so [0, 1] starts at 4 + 4 x 1 = 8.
                byte[] colours = (byte[])Ui.Call(main, "getColorBytes");
                Assert.Equal(164, colours.Length);
                Assert.Equal(new byte[] { 75, 83, 57, 78, 0, 0, 0, 0, 10, 20, 30, 0 }, colours.Take(12)); // "KS9N", then R, G, B, 0

                main.LoadLogo(Put("logo.gif", Logo));
                // The logo block is the GIF bytes followed by zeros up to 3072.
                Assert.Equal(main.m_logoData.Concat(new byte[3072 - main.m_logoData.Length]), (byte[])Ui.Call(main, "getLogoBytes"));

                main.LoadStartScreen(Make("start.jpg", 320, 240, ImageFormat.Jpeg));
                byte[] start = main.GetStartScreenBytes();
                // end is the index just past the last FF D9 pair, the JPEG end-of-image marker.
                int end = Enumerable.Range(0, start.Length - 1).Last(i => start[i] == 0xFF && start[i + 1] == 0xD9) + 2;
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, start.Take(2));
                // The length is end rounded up to a multiple of 128 plus one more 128-byte block:
                // for end 5000, (5127 / 128 + 1) x 128 = 41 x 128 = 5248.
                Assert.Equal(((end + 127) / 128 + 1) * 128, start.Length);

                // the default icons as they stand at the start and one loaded from its file
                Ui.Call(main, "LoadIcon", Put("icon.gif", Icon), 1, 3);
                // The block holds nine Int16 offsets, eight icon starts then the end, and each
                // icon's data from byte 16 + offset; the first offset is 2, so the first icon
                // starts at byte 18.
                byte[] icons = (byte[])Ui.Call(main, "getIconsBytes");
                Assert.Equal(9948, icons.Length);
                int offset = 2;
                for (int i = 0; i < 8; i++)
                {
                    // Icons go state by state within each icon: i 0 and 1 are [0, 0] and [1, 0], i
                    // 2 is [0, 1]; each offset is the previous one plus that icon's length.
                    byte[] data = main.m_iconsData[i % 2, i / 2];
                    Assert.Equal(offset, BitConverter.ToInt16(icons, 2 * i));
                    Assert.Equal(data, icons.Skip(16 + offset).Take(data.Length));
                    offset += data.Length;
                }
                // The ninth offset, in bytes 16 and 17, marks the end of the last icon's data.
                Assert.Equal(offset, BitConverter.ToInt16(icons, 16));
            }
        }
    }
}
