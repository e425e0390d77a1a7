/*
 * Tests project persistence on the settings form. They save a project, reset it with New and
 * reopen it through a recent-menu entry; they also check an upper-case GIF name across save and
 * load, the settings text file, how the recent-paths menu orders and prunes entries, and the page
 * JSON export and import. Each test instance gets its own temporary folder and snapshots the two
 * user settings the tests may change. Dispose writes those settings back and deletes the folder.
 * Private members of the form are reached by reflection through Prop, Click and Ui, and a Ui
 * instance answers the modal dialogs each test opens.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.Properties;
using OEM_KS98.src.Model.Data;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    /// <summary>Projects: Save as, New, Load all through a recent entry, and the rules under them.</summary>
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as plain hex digits, so every test instance gets a folder
        /// name of its own.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ProjectTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initialisers run before any test body, so these hold the user's values from before
        /// the test.
        /// </summary>
        private readonly string recentPaths = Settings.Default.RecentPaths;
        private readonly string currentFilePath = Settings.Default.CurrentFilePath;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty folder.
        /// </summary>
        public ProjectTests()
        {
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Save persists the restored values, and the recursive delete also removes the export
        /// subfolders and project files the tests created.
        /// </summary>
        public void Dispose()
        {
            Settings.Default.RecentPaths = recentPaths;
            Settings.Default.CurrentFilePath = currentFilePath;
            Settings.Default.Save();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads a non-public instance property; a wrong name makes GetProperty return null and the
        /// call throw.
        /// </summary>
        private static T Prop<T>(object target, string name)
        {
            return (T)target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Runs a private event handler directly with a null sender, bypassing whether it is wired
        /// to a control.
        /// </summary>
        private static void Click(object target, string handler)
        {
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Files are written into this test's folder, so Dispose removes them.
        /// </summary>
        private string Gif(string name, int width, int height, Color color)
        {
            return Ui.Gif(Path.Combine(dir, name), color, width, height);
        }

        private FileSpec Spec(string name)
        {
            // UseType "No" marks the file as not used by any page yet.
            return new FileSpec { Name = name, Path = Gif(name, 20, 10, Color.Green), UseType = "No" };
        }

        [Fact]
        public void SaveAsThenNewThenTheRecentEntryBringTheProjectBack()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                // Every modal form in this test is answered with No.
                ui.Answer = form => form.DialogResult = DialogResult.No;
                // Colour 1 of set 0; New resets it to white and loading the project brings this
                // value back.
                main.m_colors[0, 1] = Color.FromArgb(10, 20, 30);
                main.LoadLogo(Gif("logo.gif", 96, 32, Color.Blue));
                // Ui.Call picks the overload from the run-time argument types, so the enum values
                // are cast to int to match the handler's int parameters.
                Ui.Call(main, "LoadIcon", Gif("icon.gif", 32, 32, Color.Yellow), (int)ICON_STATE.ON, (int)ICON_ID.ICON_1);
                // Each GIF is one colour, so pixel (5,5), inside both the 96x32 logo and the 32x32
                // icon, stands for the whole image.
                Color logoPixel = ((Bitmap)Ui.Get<PictureBox>(main, "logo").Image).GetPixel(5, 5);
                Color iconPixel = ((Bitmap)Ui.Get<PictureBox>(main, "icon1_on").Image).GetPixel(5, 5);
                // m_VUSER is a property, so it goes through Prop and not through Ui.Get, which
                // reads fields.
                VUSER vuser = Prop<VUSER>(main, "m_VUSER");
                vuser.fileManager.AddFileSpec(Spec("a.gif"));
                vuser.fileManager.AddFileSpec(Spec("b.gif"));
                vuser.fileManager.AddFileSpec(Spec("bg.gif"));
                Page page = vuser.getPages()[0];
                // Element 0 gets only an OFF image and element 1 only an ON image, so the reload
                // shows each state is kept apart.
                page.UpdateElementNameOFF(0, "a.gif");
                page.UpdateElementPos(0, 11, 22);
                page.UpdateElementNameON(1, "b.gif");
                page.UpdateElementPos(1, 33, 44);
                page.BackgroundImageName = "bg.gif";
                page.HideTitelBar = true;

                string project = Path.Combine(dir, "p.O98");
                // Sets the file that saveAll writes; File.Exists checks it below.
                Prop<FileController>(main, "m_FileController").SetProjectFilePath(project);
                Ui.Call(main, "saveAll", false);
                Assert.True(File.Exists(project));
                // With everything saved, Save is disabled while Save as stays available.
                Assert.False(Ui.Get<ToolStripMenuItem>(main, "saveAllToolStripMenuItem").Enabled);
                Assert.True(Ui.Get<ToolStripMenuItem>(main, "saveAsToolStripMenuItem").Enabled);

                // New resets the colour, logo, icon and page elements; the next four asserts check
                // each of these.
                Click(main, "newToolStripMenuItem_Click");
                Assert.Equal(Statics.COLOR_WHITE, main.m_colors[0, 1]);
                Assert.EndsWith("DefaultRENNEDORLogoWithTransparency.gif", main.m_logoPath);
                Assert.NotEqual(logoPixel, ((Bitmap)Ui.Get<PictureBox>(main, "logo").Image).GetPixel(5, 5));
                Assert.NotEqual(iconPixel, ((Bitmap)Ui.Get<PictureBox>(main, "icon1_on").Image).GetPixel(5, 5));
                Assert.Equal(string.Empty, Prop<VUSER>(main, "m_VUSER").getPages()[0].Elements[0].NameOFF);

                // The newest project is the topmost recent entry shown.
                ToolStripMenuItem recent = Enumerable.Range(1, 4).Select(i => Ui.Get<ToolStripMenuItem>(main, "pathlabel" + i + "ToolStripMenuItem")).First(item => item.Available);
                // pathlabel1 to pathlabel4 are checked top down, and the first one shown carries
                // the full project path as its text.
                Assert.Equal(project, recent.Text);
                // PerformClick runs whatever handler is wired to the item, which must load the
                // project.
                recent.PerformClick();

                // Compared by ToArgb because Color.Equals also compares name and kind, not only
                // the value.
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), main.m_colors[0, 1].ToArgb());
                Assert.Equal(logoPixel, ((Bitmap)Ui.Get<PictureBox>(main, "logo").Image).GetPixel(5, 5));
                Assert.Equal(iconPixel, ((Bitmap)Ui.Get<PictureBox>(main, "icon1_on").Image).GetPixel(5, 5));
                page = Prop<VUSER>(main, "m_VUSER").getPages()[0];
                // A loaded page holds all 16 elements, not only the two that were set.
                Assert.Equal(16, page.Elements.Count);
                Assert.Equal("a.gif", page.Elements[0].NameOFF);
                Assert.Equal("b.gif", page.Elements[1].NameON);
                // GetPictureBox takes the element index and the state, 0 for OFF and 1 for ON.
                Assert.Equal(new Point(11, 22), page.GetPictureBox(0, 0).Location);
                Assert.Equal(new Point(33, 44), page.GetPictureBox(1, 1).Location);
                Assert.Equal("bg.gif", page.BackgroundImageName);
                Assert.True(page.HideTitelBar);
                Assert.NotNull(Ui.Get<Panel>(main, "VUSERPanel").BackgroundImage);
                // Entering the grid of a loaded page needs no click on it before.
                DataGridView grid = Ui.Get<DataGridView>(main, "dataGridViewVUSERElements");
                // Setting CurrentCell alone must select the whole row.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Assert.True(grid.Rows[0].Selected);

                // Under the demo licence closing asks nothing.
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // Calls the private closing handler directly; Cancel starts false and must stay
                // false.
                Ui.Call(main, "SettingsMain_FormClosing", main, closing);
                Assert.False(closing.Cancel);
                // Counts every message box of the test, including the demo licence box shown when
                // the form starts.
                Assert.Equal(2, ui.Messages.Count);
            }
        }

        [Fact]
        public void AnImageNamedInUpperCaseGifComesBackWithTheProject()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                ui.Answer = form => form.DialogResult = DialogResult.No;
                VUSER vuser = Prop<VUSER>(main, "m_VUSER");
                vuser.fileManager.AddFileSpec(Spec("PUMP.GIF"));
                vuser.getPages()[0].UpdateElementNameOFF(0, "PUMP.GIF");
                // The ".GIF" extension is upper case, and the name must come back without a change
                // of case.
                Prop<FileController>(main, "m_FileController").SetProjectFilePath(Path.Combine(dir, "upper.O98"));
                Ui.Call(main, "saveAll", false);
                Click(main, "newToolStripMenuItem_Click");
                // loadAll is called directly with both flags false after New has cleared page 0.
                Ui.Call(main, "loadAll", false, false);
                Assert.Equal("PUMP.GIF", Prop<VUSER>(main, "m_VUSER").getPages()[0].Elements[0].NameOFF);
            }
        }

        [Fact]
        public void SettingsTxtKeepsEveryColourAndFileName()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                // Four sets of ten areas with a colour unique to each: set 2, area 3 gives
                // FromArgb(2, 3, 23).
                Color[,] colors = new Color[4, 10];
                string[,] icons = new string[2, 4];
                for (int set = 0; set < 4; set++)
                {
                    for (int area = 0; area < 10; area++)
                    {
                        colors[set, area] = Color.FromArgb(set, area, set * 10 + area);
                    }
                    icons[0, set] = "on" + set + ".gif";
                    icons[1, set] = "off" + set + ".gif";
                }
                string file = Path.Combine(dir, "settings.txt");
                FileController controller = Prop<FileController>(main, "m_FileController");
                // The logo lies in the subfolder "sub" while the start screen and icons are bare
                // names. After loading, all three resolve to the folder of settings.txt, so only
                // the file name is kept.
                controller.getAndSave(file, colors, Path.Combine(dir, "sub", "logo.gif"), "start.jpg", icons);

                // Besides returning the colours, loading sets the logo, start screen and icon path
                // fields on the form.
                Color[,] loaded = controller.loadAndSetColors(file);

                for (int set = 0; set < 4; set++)
                {
                    for (int area = 0; area < 10; area++)
                    {
                        Assert.Equal(colors[set, area].ToArgb(), loaded[set, area].ToArgb());
                    }
                }
                Assert.Equal(Path.Combine(dir, "logo.gif"), main.m_logoPath);
                Assert.Equal(Path.Combine(dir, "start.jpg"), main.m_startScreenPath);
                for (int icon = 0; icon < 4; icon++)
                {
                    Assert.Equal(Path.Combine(dir, "on" + icon + ".gif"), main.m_iconPaths[0, icon]);
                    Assert.Equal(Path.Combine(dir, "off" + icon + ".gif"), main.m_iconPaths[1, icon]);
                }
                // Only the startup demo box appears; neither saving nor loading shows a message.
                Assert.Equal(new[] { Resource1.IDS_LicenceDemo }, ui.Messages);
            }
        }

        [Fact]
        public void RecentMenuShowsTheFourNewestExistingProjectsNewestFirst()
        {
            using (var ui = new Ui())
            using (var main = new SettingsMain())
            {
                string[] p = "abcde".Select(c => Path.Combine(dir, c + ".O98")).ToArray();
                foreach (string path in p)
                {
                    // Empty files are enough; the menu lists only paths that exist.
                    File.WriteAllText(path, string.Empty);
                }
                // b is opened again last; m is missing.
                string missing = Path.Combine(dir, "m.O98");
                // The list runs oldest first. It starts with an empty entry, holds a missing path
                // and ends with b opened a second time.
                Settings.Default.RecentPaths = string.Join("\n", new[] { "", p[0], missing, p[1], p[2], p[3], p[4], p[1] });

                // Trace: m is dropped because it is missing, and b keeps only its newest place.
                // That leaves a, c, d, e, b, and a falls out as the fifth oldest.
                Ui.Call(main, "UpdateRecentPathsMenu");

                string[] shown = Enumerable.Range(1, 4).Select(i => Ui.Get<ToolStripMenuItem>(main, "pathlabel" + i + "ToolStripMenuItem").Text).ToArray();
                Assert.Equal(new[] { p[1], p[4], p[3], p[2] }, shown);
                // The stored list keeps the leading empty entry and stays oldest first: c, d, e,
                // b.
                Assert.Equal("\n" + string.Join("\n", p[2], p[3], p[4], p[1]), Settings.Default.RecentPaths);
            }
        }

        [Fact]
        public void PageJsonRoundTripKeepsSixteenElementsAndThePageSettings()
        {
            // Builds the model only, with no form.
            VUSER saved = new VUSER();
            for (int i = 0; i < VUSER.PageSize; i++)
            {
                saved.AddPage(i);
            }
            saved.fileManager.AddFileSpec(Spec("a.gif"));
            Page page = saved.getPages()[3];
            page.UpdateElementNameON(15, "a.gif");
            // gone.gif is registered with neither file manager and comes back empty. a.gif,
            // registered on the loading side too, is kept.
            page.UpdateElementNameOFF(15, "gone.gif");
            page.UpdateElementPos(15, 7, 8);
            page.HideStatusBar = true;
            page.RadioState = "ColStateOn";
            page.BackgroundImageName = "a.gif";
            string project = Path.Combine(dir, "project");
            // Export writes into the folder "project", where VUSERPagesData is read back below.
            saved.Export(project);

            VUSER loaded = new VUSER();
            loaded.fileManager.AddFileSpec(Spec("a.gif"));
            loaded.JSONStringToPages(Path.Combine(project, "VUSERPagesData"));

            Assert.Equal(VUSER.PageSize, loaded.getPages().Count);
            Assert.All(loaded.getPages().Values, p => Assert.Equal(16, p.Elements.Count));
            Element element = loaded.getPages()[3].Elements[15];
            // InternID is one-based, so index 15 gives 16.
            Assert.Equal(16, element.InternID);
            Assert.Equal("a.gif", element.NameON);
            Assert.Equal(string.Empty, element.NameOFF);
            Assert.Equal(7, element.PosX);
            Assert.Equal(8, element.PosY);
            Assert.True(loaded.getPages()[3].HideStatusBar);
            Assert.Equal("ColStateOn", loaded.getPages()[3].RadioState);
            Assert.Equal("a.gif", loaded.getPages()[3].BackgroundImageName);
        }
    }
}
