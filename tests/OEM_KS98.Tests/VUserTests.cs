// User pages (VUSER tab): file manager, images per element and page, drag, Delete, state, bars,
// background and Clear, driven through the form's controls so that only wired handlers run.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.src.Model.Data;
using OEM_KS98.Views.Settings;
using OEM_KS98.Views.VUser;
using Xunit;

namespace OEM_KS98.Tests
{
    /// <summary>
    /// Form tests go through Open and drive the controls. The last two tests build VUSER and Page
    /// directly, without a form.
    /// </summary>
    public class VUserTests
    {
        /// <summary>
        /// A shared folder that is never deleted; Gif overwrites a file of the same name on each
        /// call.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "vuser-tests");

        static string Gif(string name, Color color, int width, int height)
        {
            Directory.CreateDirectory(Dir);
            return Ui.Gif(Path.Combine(Dir, name), color, width, height);
        }

        /// <summary>
        /// Invokes a control's protected On... method so its event fires as from the user, running
        /// only the handlers wired to it. The inner exception is rethrown so an assertion or error
        /// shows its own type.
        /// </summary>
        static void Raise(Control control, string onMethod, EventArgs e)
        {
            try { control.GetType().GetMethod(onMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e }); }
            catch (TargetInvocationException x) { throw x.InnerException; }
        }

        /// <summary>
        /// m_VUSER is a non-public property, so it needs GetProperty and not Ui.Get.
        /// </summary>
        static VUSER Model(SettingsMain main) { return (VUSER)typeof(SettingsMain).GetProperty("m_VUSER", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main); }

        static T C<T>(SettingsMain main, string name) { return Ui.Get<T>(main, name); }

        /// <summary>
        /// Show creates the window, so Visible and layout take real values; tab index 4 is the
        /// VUSER tab these tests use.
        /// </summary>
        static SettingsMain Open()
        {
            var main = new SettingsMain();
            main.Show();
            C<TabControl>(main, "mode_control").SelectedIndex = 4;
            return main;
        }

        // Runs the file manager dialog; the test's action stands in for its Add/Remove buttons.
        static void Manage(Ui ui, SettingsMain main, Action<VUserFileManagerView> act)
        {
            // act runs only on the file manager view and only for this one dialog. Answer is reset
            // to plain OK afterwards, so later dialogs don't reach act.
            ui.Answer = form => { var view = form as VUserFileManagerView; if (view != null) act(view); form.DialogResult = DialogResult.OK; };
            C<Button>(main, "buttonVUSERFileManage").PerformClick();
            ui.Answer = form => form.DialogResult = DialogResult.OK;
        }

        static void Add(VUserFileManagerView view, params string[] paths)
        {
            foreach (string path in paths)
                view.fileManager.AddFileSpec(new FileSpec { Name = Path.GetFileName(path), Path = path, UseType = "No" });
        }

        // As a user: click the cell, pick the name in its drop-down, leave the cell.
        static void Pick(SettingsMain main, int row, int col, string name)
        {
            var grid = C<DataGridView>(main, "dataGridViewVUSERElements");
            grid.CurrentCell = grid.Rows[row].Cells[col];
            // The cell click opens the drop-down editing control cast on the next line.
            Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(col, row));
            ((ComboBox)grid.EditingControl).SelectedItem = name;
            // EndEdit commits the choice, so the grid's handlers update the page and its picture
            // boxes.
            grid.EndEdit();
        }

        /// <summary>
        /// Hidden state images stay in the panel, so only visible boxes count as shown.
        /// </summary>
        static PictureBox[] Shown(SettingsMain main) { return C<Panel>(main, "VUSERPanel").Controls.OfType<PictureBox>().Where(p => p.Visible).ToArray(); }

        static void Page(SettingsMain main, int page) { C<ComboBox>(main, "comboBoxVUSERPage").SelectedIndex = page; }

        [Fact]
        public void ImagesArePlacedDraggedSwappedDeletedAndClearedPerPage()
        {
            string aOff = Gif("a_off.gif", Color.Red, 40, 30), aOn = Gif("a_on.gif", Color.Lime, 40, 30);
            string bOff = Gif("b_off.gif", Color.Blue, 30, 30), bg = Gif("bg.gif", Color.Cyan, 320, 240);
            using (var ui = new Ui())
            using (var main = Open())
            {
                Manage(ui, main, view => Add(view, aOff, aOn, bOff, bg));
                // Column 1 holds the OFF image and column 2 the ON image; columns 3 and 4 hold X
                // and Y.
                Pick(main, 0, 1, "a_off.gif");
                Pick(main, 0, 2, "a_on.gif");
                Pick(main, 1, 1, "b_off.gif");
                Page page1 = Model(main).GetCurrentPage();
                PictureBox off = page1.GetPictureBox(0, 0), on = page1.GetPictureBox(0, 1);
                // A newly picked image starts at (0, 0).
                Assert.Equal(new Point(0, 0), off.Location);
                // In the default state only OFF images show: element 0's and element 1's, while
                // element 0's ON box stays hidden.
                Assert.Equal(new[] { off, page1.GetPictureBox(1, 0) }, Shown(main).OrderBy(p => p.Name));

                Raise(off, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Raise(off, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 105, 65, 0));
                // The mouse went down at (5, 5) and came up at (105, 65), an offset of (100, 60),
                // so the box moves from (0, 0) to (100, 60).
                Raise(off, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 105, 65, 0));
                Assert.Equal(new Point(100, 60), off.Location);
                // The ON box follows the OFF box, keeping both states of an element at one place.
                Assert.Equal(new Point(100, 60), on.Location);
                var grid = C<DataGridView>(main, "dataGridViewVUSERElements");
                Assert.Equal("100 60", grid.Rows[0].Cells[3].Value + " " + grid.Rows[0].Cells[4].Value);

                // Page index 1; the image and background below belong to it only.
                Page(main, 1);
                Pick(main, 2, 1, "b_off.gif");
                C<ComboBox>(main, "comboBoxVUSERBackgroundImage").SelectedItem = "bg.gif";
                Assert.Equal(new Size(320, 240), C<Panel>(main, "VUSERPanel").BackgroundImage.Size);
                Page(main, 0);
                // Background images are per page, and page 0 has none.
                Assert.Null(C<Panel>(main, "VUSERPanel").BackgroundImage);
                Assert.Equal(new[] { off, page1.GetPictureBox(1, 0) }, Shown(main).OrderBy(p => p.Name));

                C<RadioButton>(main, "radioButtonStateON").PerformClick();
                // In the ON state only element 0's ON box shows; element 1 has no ON image.
                Assert.Equal(new[] { on }, Shown(main));

                Raise(on, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // The key goes to the form, so KeyPreview must be on for Delete to reach the
                // selected box.
                Raise(main, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.True(main.KeyPreview);
                Assert.Empty(Shown(main));
                // Delete removes only the selected state's image, here ON, and leaves the OFF
                // name.
                Assert.Equal("a_off.gif|", page1.GetElementAt(0).NameOFF + "|" + page1.GetElementAt(0).NameON);

                // Yes confirms the Clear question checked on the next lines.
                ui.Answer = form => form.DialogResult = DialogResult.Yes;
                C<Button>(main, "buttonVUSERClear").PerformClick();
                Assert.Equal(Resource1.IDS_MSG_CLEAR_VUSER_TEXT, ui.Messages.Last());
                Assert.Empty(C<Panel>(main, "VUSERPanel").Controls.OfType<PictureBox>());
                Assert.All(page1.Elements, e => Assert.Equal("||0|0", e.NameOFF + "|" + e.NameON + "|" + e.PosX + "|" + e.PosY));
                // Clear resets only the current page; page 1 keeps its image and background.
                Assert.Equal("b_off.gif", Model(main).getPages()[1].GetElementAt(2).NameOFF);
                Assert.Equal("bg.gif", Model(main).getPages()[1].BackgroundImageName);
            }
        }

        [Fact]
        public void RemovingAFileClearsItsSelectionsAndListsOnlyTheRemainingNames()
        {
            string aOff = Gif("a_off.gif", Color.Red, 40, 30), bOff = Gif("b_off.gif", Color.Blue, 30, 30), bg = Gif("bg.gif", Color.Cyan, 320, 240);
            using (var ui = new Ui())
            using (var main = Open())
            {
                Manage(ui, main, view => Add(view, aOff, bOff, bg));
                Pick(main, 0, 1, "a_off.gif");
                Pick(main, 1, 1, "b_off.gif");
                C<ComboBox>(main, "comboBoxVUSERBackgroundImage").SelectedItem = "bg.gif";

                Manage(ui, main, view =>
                {
                    // The items carry name, path and use in that order; the use text is "Yes"
                    // although the files are in use.
                    view.fileManager.RemoveFile(new ListViewItem(new[] { "a_off.gif", aOff, "Yes" }));
                    view.fileManager.RemoveFile(new ListViewItem(new[] { "bg.gif", bg, "Yes" }));
                });

                var grid = C<DataGridView>(main, "dataGridViewVUSERElements");
                // Row 5 is an untouched row; its drop-down lists the empty entry and the one file
                // left.
                Assert.Equal(new object[] { "", "b_off.gif" }, ((DataGridViewComboBoxCell)grid.Rows[5].Cells[2]).Items.Cast<object>());
                Assert.Equal(new object[] { "", "b_off.gif" }, C<ComboBox>(main, "comboBoxVUSERBackgroundImage").Items.Cast<object>());
                Page page = Model(main).GetCurrentPage();
                // Element 0 lost a_off.gif and element 1 keeps b_off.gif.
                Assert.Equal("|b_off.gif", page.GetElementAt(0).NameOFF + "|" + page.GetElementAt(1).NameOFF);
                Assert.Equal("", page.BackgroundImageName);
                // The removed background also leaves the preview panel.
                Assert.Null(C<Panel>(main, "VUSERPanel").BackgroundImage);
            }
        }

        [Fact]
        public void EnteringARowHighlightsThatRowsImage()
        {
            string aOff = Gif("a_off.gif", Color.Red, 40, 30), bOff = Gif("b_off.gif", Color.Blue, 30, 30);
            using (var ui = new Ui())
            using (var main = Open())
            {
                Manage(ui, main, view => Add(view, aOff, bOff));
                Pick(main, 0, 1, "a_off.gif");
                Pick(main, 1, 1, "b_off.gif");
                // Moves element 1's 30x30 image to (50, 70) in the model only.
                Model(main).GetCurrentPage().UpdateElementPos(1, 50, 70);
                var grid = C<DataGridView>(main, "dataGridViewVUSERElements");
                grid.CurrentCell = grid.Rows[1].Cells[3];
                // The highlight sits 2 px around the image: (50 - 2, 70 - 2) with size 30 + 4 =
                // 34.
                Assert.Equal(new Rectangle(48, 68, 34, 34), C<Panel>(main, "VUSERHighLightPanel").Bounds);
            }
        }

        [Fact]
        public void ClickingTheEmptyPreviewBeforeAnyRowRemovesTheHighlight()
        {
            using (new Ui())
            using (var main = Open())
            {
                // No grid row has been entered yet, and the click must still hide the highlight.
                Ui.Call(main, "VUSERPanel_Click", main, EventArgs.Empty);
                Assert.False(C<Panel>(main, "VUSERHighLightPanel").Visible);
            }
        }

        [Fact]
        public void HidingTheStatusBarHidesTheTitleBarAndShowingTheTitleBarShowsTheStatusBar()
        {
            using (var ui = new Ui())
            using (var main = Open())
            {
                var status = C<CheckBox>(main, "checkBoxVUSERHideStatusBar");
                var title = C<CheckBox>(main, "checkBoxVUSERHideTitelBar");
                var panel = C<Panel>(main, "VUSERPanel");
                var top = C<Panel>(main, "VUSERDefaultPanel").Location;
                // The two bars take 59 px above the panel and the panel is 181 high. Hiding the
                // title bar frees 25 px, hiding both frees all 59, and each case sums to 240.
                Assert.Equal(new Rectangle(top.X, top.Y + 59, panel.Width, 181), panel.Bounds);

                // Hiding only the title bar leaves the status bar shown.
                Raise(title, "OnClick", EventArgs.Empty);
                Assert.Equal("False True", status.Checked + " " + title.Checked);
                Assert.Equal(new Rectangle(top.X, top.Y + 34, panel.Width, 206), panel.Bounds);

                // Hiding the status bar also checks the title bar box.
                Raise(status, "OnClick", EventArgs.Empty);
                Assert.Equal("True True", status.Checked + " " + title.Checked);
                Assert.Equal(new Rectangle(top.X, top.Y, panel.Width, 240), panel.Bounds);

                // Showing the title bar again also clears the status bar box, and the page keeps
                // both flags false.
                Raise(title, "OnClick", EventArgs.Empty);
                Assert.Equal("False False", status.Checked + " " + title.Checked);
                Assert.Equal(181, panel.Height);
                Page page = Model(main).GetCurrentPage();
                Assert.False(page.HideStatusBar || page.HideTitelBar);
            }
        }

        [Fact]
        public void RefreshFileManagerMarksFilesUsedOnAnyPageAndUnmarksThemWhenFreed()
        {
            var vuser = new VUSER();
            foreach (string name in new[] { "a.gif", "b.gif", "c.gif" })
                vuser.fileManager.AddFileSpec(new FileSpec { Name = name, Path = Gif(name, Color.Red, 8, 8), UseType = "No" });
            vuser.AddPage(3);
            vuser.AddPage(7);
            vuser.getPages()[3].UpdateElementNameON(15, "a.gif");
            vuser.getPages()[7].BackgroundImageName = "b.gif";

            // A file counts as used if any page holds it as an element image or as a background;
            // c.gif is used nowhere.
            vuser.RefreshFileManager();
            Assert.Equal("Yes Yes No", string.Join(" ", vuser.fileManager.GetFiles.Values.OrderBy(f => f.Name).Select(f => f.UseType)));

            vuser.getPages()[3].UpdateElementNameON(15, "");
            vuser.RefreshFileManager();
            // Freeing a.gif turns it back to No at the next refresh, while b.gif stays used as
            // page 7's background.
            Assert.Equal("No Yes No", string.Join(" ", vuser.fileManager.GetFiles.Values.OrderBy(f => f.Name).Select(f => f.UseType)));
        }

        [Fact]
        public void PageUpdatesChangeOnlyTheirElementAndMoveBothStateBoxes()
        {
            // A bare Page without a form; picture boxes are set by hand.
            var page = new Page(2);
            PictureBox off = new PictureBox(), on = new PictureBox();
            page.SetPictureBox(4, 0, off);
            page.SetPictureBox(4, 1, on);
            page.UpdateElementNameOFF(4, "x_off.gif");
            page.UpdateElementNameON(4, "x_on.gif");
            page.UpdateElementPos(4, 12, 34);
            // ToStringArray gives the one-based InternID (index 4 gives 5), the OFF name, the ON
            // name, X and Y.
            Assert.Equal("5 x_off.gif x_on.gif 12 34", string.Join(" ", page.GetElementAt(4).ToStringArray()));
            Assert.Equal(new Point(12, 34), off.Location);
            Assert.Equal(new Point(12, 34), on.Location);
            Assert.All(page.Elements.Where((e, i) => i != 4), e => Assert.Equal("", e.NameON + e.NameOFF));

            page.ClearElementEntry(page.GetElementAt(4));
            // Clearing empties both names and sets the position to 0 0 but keeps the InternID.
            Assert.Equal("5   0 0", string.Join(" ", page.GetElementAt(4).ToStringArray()));
        }
    }
}
