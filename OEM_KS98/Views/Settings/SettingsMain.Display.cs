/*
 * Covers the display and interaction side of the settings form. It switches panels and menu
 * captions by mode, fills picture boxes from the stored icon, logo and start-screen data, and
 * shows progress text over a progress bar. It also lets VUSER preview icons be dragged inside
 * their panel with a highlight frame, and reads colour sets, the logo and the start screen from
 * the device into the form's fields. A mode change runs from mode_control_SelectedIndexChanged
 * through ChangeMode to updatePathLabel. A VUSER drag relies on MouseDown storing the row, column
 * and grab point that MouseMove and MouseUp read back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ModbusClient;
using Newtonsoft.Json;
using OEM_KS98.Data;
using OEM_KS98.src.Model.Data;
using OEM_KS98.Properties;
using OEM_KS98.Views.Popups;

namespace OEM_KS98.Views.Settings
{
    /// <summary>
    /// This class contains all methodes which are needed for the settings-menu
    /// </summary>
    public partial class SettingsMain : Form
    {
        /// <summary>
        /// This method updates the picureBox-elements for all current displayed images
        /// </summary>
        private void updateIcons() {
            // The icon table is filled first, because each of the eight lookups below reads it.
            if (iconDataIsEmpty()) InitIconData();

            // The first index is the state (0 on, 1 off, matching ICON_STATE) and the second is
            // the icon slot, 0 to 3.
            icon1_on.Image = Statics.byteArrayToImage(m_iconsData[0, 0]);
            icon2_on.Image = Statics.byteArrayToImage(m_iconsData[0, 1]);
            icon3_on.Image = Statics.byteArrayToImage(m_iconsData[0, 2]);
            icon4_on.Image = Statics.byteArrayToImage(m_iconsData[0, 3]);
            icon1_off.Image = Statics.byteArrayToImage(m_iconsData[1, 0]);
            icon2_off.Image = Statics.byteArrayToImage(m_iconsData[1, 1]);
            icon3_off.Image = Statics.byteArrayToImage(m_iconsData[1, 2]);
            icon4_off.Image = Statics.byteArrayToImage(m_iconsData[1, 3]);

            // With no logo bytes stored, the default logo is shown; otherwise the stored bytes are
            // decoded.
            if (m_logoData == null) logo.Image = m_defaultLogo;
            else logo.Image = Statics.byteArrayToImage(m_logoData);

            // The start screen is kept as a path rather than as bytes, so a non-null path is
            // handed to LoadStartScreen.
            if (m_startScreenPath == null) pictureBoxStartScreen.Image = m_defaultStartScreen;
            else LoadStartScreen(m_startScreenPath);

            // Only one set of four icons is visible at a time, chosen by m_selectedIconState; any
            // value other than ON or OFF leaves visibility as it was.
            switch (m_selectedIconState) {
                case (int)ICON_STATE.ON:
                    icon1_on.Show();
                    icon2_on.Show();
                    icon3_on.Show();
                    icon4_on.Show();
                    icon1_off.Hide();
                    icon2_off.Hide();
                    icon3_off.Hide();
                    icon4_off.Hide();
                    break;
                case (int)ICON_STATE.OFF:
                    icon1_on.Hide();
                    icon2_on.Hide();
                    icon3_on.Hide();
                    icon4_on.Hide();
                    icon1_off.Show();
                    icon2_off.Show();
                    icon3_off.Show();
                    icon4_off.Show();
                    break;
            }
        }

        /// <summary>
        /// Resets the displayed layouts
        /// </summary>
        private void ResetAllDisplayLayouts() {
            // Hides every mode-specific view and makes visible again the menu entries that VUSER
            // mode hides, so ChangeMode only has to show what the new mode needs.
            VUSERPanel.Hide();
            headerLineBackground.Hide();
            mainAreaBackground.Hide();
            panelColorMain.Hide();
            pictureBoxStartScreen.Hide();

            loadColorsToolStripMenuItem.Visible = true;
            saveColorsToolStripMenuItem.Visible = true;
            exportColorsToolStripMenuItem.Visible = true;
            toolStripSeparator4.Visible = true;

            readColorsToolStripMenuItem.Visible = true;
            writeColorsToolStripMenuItem.Visible = true;
        }

        /// <summary>
        /// This method is called with each change of the dropdown-menu and changes the buttons and the displayed elements
        /// </summary>
        private void ChangeMode() {
            // The reset must come first; without it, panels and hidden menu entries from the
            // previous mode would stay as they were.
            ResetAllDisplayLayouts();
            switch (m_mode) {
                // The colour, logo and icon modes share the same colour preview panels; only the
                // menu captions differ between them.
                case MODE_COLORS:
                    panelColorMain.Show();
                    headerLineBackground.Show();
                    mainAreaBackground.Show();
                    loadColorsToolStripMenuItem.Text = Resource1.IDS_FILE_LOAD_COLOR;
                    saveColorsToolStripMenuItem.Text = Resource1.IDS_FILE_SAVE_COLOR;
                    readColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_READ_COLORS;
                    writeColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_WRITE_COLORS;
                    exportColorsToolStripMenuItem.Text = Resource1.IDS_FILE_EXPORT_COLOR;
                    break;
                case MODE_LOGO:
                    panelColorMain.Show();
                    headerLineBackground.Show();
                    mainAreaBackground.Show();
                    loadColorsToolStripMenuItem.Text = Resource1.IDS_FILE_LOAD_LOGO;
                    saveColorsToolStripMenuItem.Text = Resource1.IDS_FILE_SAVE_LOGO;
                    readColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_READ_LOGO;
                    writeColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_WRITE_LOGO;
                    exportColorsToolStripMenuItem.Text = Resource1.IDS_FILE_EXPORT_LOGO;
                    break;
                // Start-screen mode shows only the start-screen picture and none of the colour
                // panels.
                case MODE_START_SCREEN:
                    pictureBoxStartScreen.Show();
                    loadColorsToolStripMenuItem.Text = Resource1.IDS_FILE_LOAD_START_SCREEN;
                    saveColorsToolStripMenuItem.Text = Resource1.IDS_FILE_SAVE_START_SCREEN;
                    readColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_READ_START_SCREEN;
                    writeColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_WRITE_START_SCREEN;
                    exportColorsToolStripMenuItem.Text = Resource1.IDS_FILE_EXPORT_START_SCREEN;
                    break;
                case MODE_ICONS:
                    panelColorMain.Show();
                    headerLineBackground.Show();
                    mainAreaBackground.Show();
                    loadColorsToolStripMenuItem.Text = Resource1.IDS_FILE_LOAD_ICONS;
                    saveColorsToolStripMenuItem.Text = Resource1.IDS_FILE_SAVE_ICONS;
                    readColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_READ_ICONS;
                    writeColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_WRITE_ICONS;
                    exportColorsToolStripMenuItem.Text = Resource1.IDS_FILE_EXPORT_ICONS;
                    break;
                // VUSER mode has no file load, save or export, so those entries and their
                // separator are hidden; ResetAllDisplayLayouts shows them again on the next mode
                // change.
                case MODE_VUSER:
                    VUSERPanel.Show();
                    readColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_READ_VUSER_IMAGES;
                    writeColorsToolStripMenuItem.Text = Resource1.IDS_COMMUNICATION_WRITE_VUSER_IMAGES;

                    loadColorsToolStripMenuItem.Visible = false;
                    saveColorsToolStripMenuItem.Visible = false;
                    exportColorsToolStripMenuItem.Visible = false;
                    toolStripSeparator4.Visible = false;

                    RefreshVUSER();
                    break;
            }
            readAllToolStripMenuItem.Text = Resource1.IDS_READ_ALL;
            writeAllToolStripMenuItem.Text = Resource1.IDS_WRITE_ALL;
            // Keeps the dropdown selection equal to m_mode, whichever way the mode was set.
            mode_control.SelectedIndex = m_mode;

            updatePathLabel();
        }

        /// <summary>
        /// Creates new PictureBox with current icon-size and name 
        /// with following schema "{row_index}_{col_index}" eg "0_1" for element in row 0 and col 1 of DataGridView
        /// </summary>
        /// <param name="iconImage"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private PictureBox createVUserPicture(Image iconImage, int row, int col) {
            // The name encodes the grid row and column, and pictureBoxVUSERPreview_MouseDown
            // splits it on '_' to find the element again; for example "3_1" is row 3, column 1.
            PictureBox pb = new PictureBox();
            pb.Name = string.Format("{0}_{1}", row, col);
            pb.MouseDown += pictureBoxVUSERPreview_MouseDown;
            pb.MouseMove += PictureBoxVUSERPreview_MouseMove;
            pb.MouseUp += pictureBoxVUSERPreview_MouseUp;
            pb.MouseClick += pictureBoxVUSERPreview_MouseClick;
            // The box gets its own bitmap built from iconImage, and it is sized to the image's
            // dimensions.
            pb.Image = new Bitmap(iconImage);
            pb.Width = iconImage.Width;
            pb.Height = iconImage.Height;
            pb.BackColor = Color.Transparent;

            // The position comes from the grid row's X and Y cells; if either is negative, the box
            // keeps its default location (0, 0).
            int x = Convert.ToInt32(dataGridViewVUSERElements.Rows[row].Cells[Element.IndexPosX].Value);
            int y = Convert.ToInt32(dataGridViewVUSERElements.Rows[row].Cells[Element.IndexPosY].Value);
            if(x >= 0 && y >= 0)
                pb.Location = new Point(x, y);
            return pb;
        }

        /// <summary>
        /// Handles Mouse click events which selects corresponding result set in DataGridView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBoxVUSERPreview_MouseClick(object sender, MouseEventArgs e)
        {
            // Selects the row stored by the earlier MouseDown, not a row derived from sender.
            if(sender is PictureBox)
                dataGridViewVUSERElements.Rows[m_VUSER.CurrentRowIndex].Selected = true;
        }

        /// <summary>
        /// Handles Mouse up events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBoxVUSERPreview_MouseUp(object sender, MouseEventArgs e)
        {
            // The box is looked up by the indices MouseDown stored. The highlight that MouseMove
            // removed during the drag is then drawn again at the box's final place.
            PictureBox pb = m_VUSER.GetCurrentPage().GetPictureBox(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
            VUSERHighLightPanel.Location = new Point(pb.Left - 2, pb.Top - 2);
            SetPictureBoxHighlight(pb);
            // Re-applies which state column is shown, so after a drag only the boxes of the page's
            // current radio state are visible.
            SortVUserPageIconsByCurrentStateMode();
        }


        /// <summary>
        ///  Order icons depending on current mode settings (radio) 
        /// </summary>

        private void SortVUserPageIconsByCurrentStateMode() {
            string mode = m_VUSER.GetCurrentPage().RadioState;
            // Column 1 is shown when the page's radio state equals Element.ColStateOn, and column
            // 0 otherwise. The other column is hidden in every row up to Page.ImageTableMaxRow.
            int visibleIndex = mode.Equals(Element.ColStateOn) ? 1 : 0;
            int invisibleIndex = mode.Equals(Element.ColStateOn) ? 0 : 1;
            for (int i = 0; i < Page.ImageTableMaxRow; i++) {
                PictureBox pbVisible = m_VUSER.GetCurrentPage().GetPictureBox(i, visibleIndex);
                // A row with no box in that column returns null and is skipped.
                if (pbVisible != null) {
                    pbVisible.Visible = true;
                    pbVisible.BringToFront();
                }

                PictureBox pbInvisible = m_VUSER.GetCurrentPage().GetPictureBox(i, invisibleIndex);
                if (pbInvisible != null) {
                    pbInvisible.Visible = false;
                }
            }
        }

        /// <summary>
        /// Handles Mouse down for PictureBox Preview-Elements
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBoxVUSERPreview_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a selection or a drag; other buttons do nothing here.
            if (e.Button.Equals(MouseButtons.Left))
            {
                PictureBox pb = sender as PictureBox;
                if (pb != null)
                {
                    // Row and column are read back from the "row_column" name set in
                    // createVUserPicture; for example "2_0" gives row 2, column 0.
                    string[] arrIndices = pb.Name.Split('_');
                    m_VUSER.CurrentRowIndex = Convert.ToInt32(arrIndices[0]);
                    m_VUSER.CurrentColumnIndex = Convert.ToInt32(arrIndices[1]);
                    // The grab point is in the box's own coordinates; MouseMove subtracts it so
                    // that the box keeps the same offset under the cursor.
                    m_VUSER.CurrentMouseDownDisplayLocation = new Point(e.Location.X, e.Location.Y);

                    m_VUSER.GetCurrentPage().SetLastClickedPicturebox(pb);
                    dataGridViewVUSERElements.Rows[m_VUSER.CurrentRowIndex].Selected = true;

                    SetPictureBoxHighlight(pb);
                }
                else
                    ResetPictureBoxHighlight();
            }
        }

        /// <summary>
        /// Resets the image-selection highlight-overlay.
        /// </summary>
        private void ResetPictureBoxHighlight()
        {
            // Shrinks and hides the frame and also clears the grid selection, so no row stays
            // selected once the highlight is gone.
            VUSERHighLightPanel.Width = 0;
            VUSERHighLightPanel.Height = 0;
            VUSERHighLightPanel.Location = new Point(0, 0);
            VUSERHighLightPanel.Visible = false;
            dataGridViewVUSERElements.ClearSelection();
        }

        /// <summary>
        /// Sets an overlay highlight (Panel) for image preview.
        /// If parameter is null, overlay highlight is reset.
        /// </summary>
        /// <param name="ClickedPictureBox"></param>
        private void SetPictureBoxHighlight(PictureBox ClickedPictureBox) {
            if (ClickedPictureBox != null) {
                // The panel is 4 pixels larger and shifted 2 up and left, leaving a 2-pixel frame;
                // for example a 32x32 box at (10, 10) gets a 36x36 panel at (8, 8).
                VUSERHighLightPanel.Size = new Size(ClickedPictureBox.Width + 4, ClickedPictureBox.Height + 4);
                VUSERHighLightPanel.Location = new Point(ClickedPictureBox.Left - 2, ClickedPictureBox.Top - 2);
                VUSERHighLightPanel.Visible = true;
                // The panel is brought forward first and the box second, so the box ends up in
                // front and only the panel's border shows around it.
                VUSERHighLightPanel.BringToFront();
                ClickedPictureBox.BringToFront();
            }
            else {
                ResetPictureBoxHighlight();
            }
        }

        /// <summary>
        /// Moves current Selected PictureBox Preview-Element
        /// Only moving allowed based on mouse down and move. Prevent movment beyond borders
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PictureBoxVUSERPreview_MouseMove(object sender, MouseEventArgs e) {
            if (e.Button.Equals(MouseButtons.Left))
            {
                // The moved box is found from the indices stored at MouseDown.
                PictureBox pb = m_VUSER.GetCurrentPage().GetPictureBox(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
                if (pb != null) {
                    // The highlight is removed while dragging, and MouseUp draws it again.
                    ResetPictureBoxHighlight();
                    // e.X is relative to the box, so e.X + pb.Left is the cursor in panel
                    // coordinates, and subtracting the grab point gives the new left edge. For
                    // example, a box at 50 grabbed at 5 with the cursor now at 12 gives 12 + 50 -
                    // 5 = 57.
                    int width = e.X + pb.Left - m_VUSER.CurrentMouseDownDisplayLocation.X;
                    int height = e.Y + pb.Top - m_VUSER.CurrentMouseDownDisplayLocation.Y;

                    // Clamps to the panel: a negative value becomes 0, and a box past the right
                    // edge is set to VUSERPanel.Width - pb.Width, or to 0 if the box is wider than
                    // the panel. For example, with a panel 200 wide, a box 40 wide and a wanted
                    // 180: 180 + 40 > 200, so the left edge becomes 160.
                    pb.Left = width >= 0 ? (width + pb.Width <= VUSERPanel.Width ? width : (VUSERPanel.Width - pb.Width >= 0 ? VUSERPanel.Width - pb.Width : 0)) : 0;
                    pb.Top = height >= 0 ? (height + pb.Height <= VUSERPanel.Height ? height : (VUSERPanel.Height - pb.Height >= 0 ? VUSERPanel.Height - pb.Height : 0)) : 0;
                    m_VUSER.GetCurrentPage().SetPictureBox(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex, pb);

                    // The clamped position is passed on, not the raw cursor-based one.
                    UpdateSelectedPictureBoxCoordinates(pb.Left, pb.Top);
                    dataGridViewVUSERElements.Rows[m_VUSER.CurrentRowIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// This method updates the "path_label"
        /// </summary>
        private void updatePathLabel() {
            // The colour and VUSER modes fall to the default case and change no label.
            switch (m_mode) {
                default:
                    break;
                case MODE_ICONS:
                    // The path is indexed by state and slot like m_iconsData, so it follows the
                    // selected icon.
                    path_label_icon.Text = preparePath(Resource1.PATH + m_iconPaths[m_selectedIconState, m_selectedIcon]);
                    image_preview_icon.Image = getIcon();
                    break;
                case MODE_LOGO:
                    path_label_logo.Text = preparePath(Resource1.PATH + m_logoPath);
                    image_preview_logo.Image = logo.Image;
                    break;
                case MODE_START_SCREEN:
                    // The start screen gets only a path label; its picture is already in
                    // pictureBoxStartScreen.
                    path_label_start_screen.Text = preparePath(Resource1.PATH + m_startScreenPath);
                    break;
            }
        }

        /// <summary>
        /// Sets progressbar value. 1f is 100% so max value is 1f else 65535.
        /// </summary>
        /// <param name="value"></param>
        public void SetProgressBarValue(float value)
        {
            if (progressBarReadWrite != null) {

                // The value is normally a fraction from 0 to 1 scaled by Maximum; with Maximum
                // 100, a value of 0.25 gives 25. Passing Maximum itself, as ResetProgressBar does,
                // makes value - 1 equal Maximum - 1, so the bar is set to Maximum - 1 instead of
                // Maximum squared.
                int maxVal = progressBarReadWrite.Maximum - 1;
                if (value-1f != maxVal) {
                    maxVal = (int)(value * progressBarReadWrite.Maximum);
                }
                
                progressBarReadWrite.Value = maxVal;
                // The text is drawn over the bar rather than stored in it, so it is drawn again
                // after each value change.
                SetProgressBarText(CurrentProgressText);
            }
        }

        /// <summary>
        /// Sets progressbar text
        /// </summary>
        /// <param name="text"></param>
        public void SetProgressBarText(string text)
        {
            CurrentProgressText = text;
            // Refresh repaints the bar at once so the new text is not drawn over the old. The
            // drawn text lasts only until the bar next repaints itself.
            progressBarReadWrite.Refresh();
            using (Graphics gr = progressBarReadWrite.CreateGraphics())
            {
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                // Centred by subtracting half the measured text size from half the bar size; for
                // example a 200x20 bar and 80x12 text start at (60, 4).
                gr.DrawString(CurrentProgressText,
                              SystemFonts.DefaultFont, System.Drawing.Brushes.Black,
                              new PointF(progressBarReadWrite.Width/2 -
                                          gr.MeasureString(CurrentProgressText, SystemFonts.DefaultFont).Width/2.0F,
                                         progressBarReadWrite.Height/2 -
                                          gr.MeasureString(CurrentProgressText, SystemFonts.DefaultFont).Height/2.0F));
            }
        }

        /// <summary>
        /// Resets progressbar value (100% then 0%) and text
        /// </summary>
        public void ResetProgressBar()
        {
            // Shows the bar almost full for 1.5 seconds before clearing it; Sleep holds the
            // calling thread during that pause.
            SetProgressBarValue(progressBarReadWrite.Maximum);
            Thread.Sleep(1500);
            SetProgressBarValue(0);
            SetProgressBarText(string.Empty);
        }

        /// <summary>
        /// Changes the status of "save" right away after choosing a picture depending if licence is a demo licence or not
        /// </summary>
        private void changeStatusSaveMenuEntries() {
            // With a demo licence both save entries are disabled; otherwise both are enabled.
            if (bDemoLicence) {
                saveAllToolStripMenuItem.Enabled = false;
                saveColorsToolStripMenuItem.Enabled = false;
            } else {
                saveAllToolStripMenuItem.Enabled = true;
                saveColorsToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the actions when the settings menu window is about to close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingsMain_FormClosing(object sender, FormClosingEventArgs e) {
            // A Windows shutdown closes the form without the save step.
            if (e.CloseReason == CloseReason.WindowsShutDown) { return; }

            // Confirm user decides to leave
            if (e.CloseReason == CloseReason.UserClosing && !bDemoLicence) {
                // Call method in case user leaves
                saveAllToolStripMenuItem_Click(sender, e);

                // Once the save handler has run, the close is cancelled while FormShouldBeClosed
                // is false, and the temporary directory is cleared only when closing goes ahead.
                // With a demo licence, or a close reason other than the user's, neither step runs.
                e.Cancel = FormShouldBeClosed == false;
                if (FormShouldBeClosed) {
                    m_FileController.ClearTemporaryDirectory();
                }
            }
        }

        private void mode_control_SelectedIndexChanged(object sender, EventArgs e) {
            // The dropdown index is used as the mode number, so the item order must match the
            // MODE_ constants compared in ChangeMode.
            m_mode = mode_control.SelectedIndex;
            ChangeMode();
        }

        private void btn_select_default_Click(object sender, EventArgs e) {
            DefaultIcons defaultIcons = new DefaultIcons();
            // Defaultlcons returns OK only after an icon click, so m_clicked is set whenever this
            // branch runs.
            if (defaultIcons.ShowDialog(this) == DialogResult.OK) {
                setIcon((Bitmap)defaultIcons.m_clicked.Image);
                // Display image, stored bytes and path are all updated for the same [state, slot]
                // entry, and the entry is then marked as changed by the user.
                m_iconsData[m_selectedIconState, m_selectedIcon] = Statics.imageToByteArray(defaultIcons.m_clicked.Image);
                m_iconPaths[m_selectedIconState, m_selectedIcon] = defaultIcons.m_path;

                updatePathLabel();

                m_userChangesIcons[m_selectedIconState, m_selectedIcon] = true;
            }
        }

        private void btn_reset_to_default_Click(object sender, EventArgs e) {
            // Resets only the currently selected colour area, the logo, the start screen or the
            // selected icon slot, and clears that item's user-change flag.
            switch (m_mode) {
                case MODE_COLORS:
                    setColorsDefault(m_currentSelectedColorSet, m_currentSelectedColorArea);

                    updateAreas();
                    changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);

                    m_userChangesColors[m_currentSelectedColorSet, m_currentSelectedColorArea] = false;
                    break;
                case MODE_LOGO:
                    m_logoPath = Statics.DEFAULT_LOGO_PATH;
                    logo.Image = m_defaultLogo;
                    // The logo bytes are rebuilt from the default image so that m_logoData matches
                    // what is shown.
                    m_logoData = Statics.imageToByteArray(logo.Image);
                    m_userChangesLogo = false;
                    break;
                case MODE_START_SCREEN:
                    // For the start screen only the path and the picture are reset; no bytes are
                    // held for it here.
                    m_startScreenPath = Statics.DEFAULT_START_SCREEN_PATH;
                    pictureBoxStartScreen.Image = m_defaultStartScreen;
                    m_userChangesStartScreen = false;
                    break;
                case MODE_ICONS:
                    m_iconPaths[m_selectedIconState, m_selectedIcon] = m_defaultIconPaths[m_selectedIconState, m_selectedIcon];
                    setIcon((Bitmap)m_defaultIcons[m_selectedIconState, m_selectedIcon]);
                    // The bytes are taken from getIcon() after setIcon, so they come from the
                    // image now shown.
                    m_iconsData[m_selectedIconState, m_selectedIcon] = Statics.imageToByteArray(getIcon());

                    m_userChangesIcons[m_selectedIconState, m_selectedIcon] = false;
                    break;
            }
            updatePathLabel();
        }

        private void btn_prepare_transparency_Click(object sender, EventArgs e) {
            if (m_mode == MODE_LOGO) {
                Transparency trans = new Transparency();
                // The dialog gets both the shown image and its bytes. On OK its m_prepareImage is
                // used even if nothing changed, because the dialog then hands back the ImageData
                // it was given.
                trans.setPrepareImage(new ImageData(logo.Image, m_logoData));
                if (trans.ShowDialog(this) == DialogResult.OK) {
                    m_logoData = trans.m_prepareImage.imageData;
                    logo.Image = trans.m_prepareImage.image;
                    image_preview_logo.Image = trans.m_prepareImage.image;

                    m_userChangesLogo = true;
                }
            }
            else if (m_mode == MODE_ICONS) {
                Transparency trans = new Transparency();
                trans.setPrepareImage(new ImageData(getIcon(), m_iconsData[m_selectedIconState, m_selectedIcon]));
                if (trans.ShowDialog(this) == DialogResult.OK) {
                    setIcon((Bitmap)trans.m_prepareImage.image);
                    m_iconsData[m_selectedIconState, m_selectedIcon] = trans.m_prepareImage.imageData;
                    image_preview_icon.Image = getIcon();

                    m_userChangesIcons[m_selectedIconState, m_selectedIcon] = true;
                }
            }
        }

        private void btn_select_color_Click(object sender, EventArgs e) {
            // Custom colours persist in user settings: they are loaded before the dialog and saved
            // only on OK, while Cancel returns with nothing changed.
            if (Properties.Settings.Default.CustomColors != null) colorDialog1.CustomColors = Properties.Settings.Default.CustomColors;
            if (colorDialog1.ShowDialog() == DialogResult.OK) {
                Properties.Settings.Default.CustomColors = colorDialog1.CustomColors;
                Properties.Settings.Default.Save();
            } else return;

            changeColorOfArea(m_currentSelectedColorArea, colorDialog1.Color);
            m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea] = colorDialog1.Color;
            changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);

            m_userChangesColors[m_currentSelectedColorSet, m_currentSelectedColorArea] = true;
        }

        private void readColor(CommunicationType communicationType) {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_READ_COLOR);
            // The reply must be at least four bytes of identifier followed by 4-byte groups whose
            // first three bytes are red, green and blue; the fourth byte of each group is not
            // read.
            Response res = m_tCom.readColorSets(communicationType);
            byte[] dataBuffer = res.data;

            // With CommunicationType.All the bar is hidden at once and a success message is shown
            // at the end; other types keep the bar visible.
            if (communicationType.Equals(CommunicationType.All))
                progressBarReadWrite.Hide();

            // On failure the method returns before ResetProgressBar, leaving the progress text as
            // it was.
            if (!res.success) {
                showError(Statics.getErrorMessageFromCode(res.errorCode));
                return;
            }

            int i = 0;
            int j = 0;

            //Prüfen der Gültigkeitskennung
            char char1 = Convert.ToChar(dataBuffer[0]);
            char char2 = Convert.ToChar(dataBuffer[1]);
            char char3 = Convert.ToChar(dataBuffer[2]);
            char char4 = Convert.ToChar(dataBuffer[3]);

            // The first four bytes must spell KS9N; otherwise nothing is changed.
            if (!(String.Format("{0}{1}{2}{3}", char1, char2, char3, char4) == "KS9N")) {
                showError(Resource1.IDS_VALIDITY_IDENTIFIER_INCORRECT);
                return;
            }

            // Starts at group 1 to skip the identifier, and any trailing bytes short of a full
            // group are ignored. j runs from 0 to 9, so each set holds 10 colours and i moves on
            // after every tenth: group 10 is [0,9] and group 11 is [1,0]. An 84-byte reply fills
            // two sets.
            for (int dataBufferIndex = 1; dataBufferIndex < (dataBuffer.Length / 4); dataBufferIndex++) {
                m_colors[i, j++] = Color.FromArgb(255, dataBuffer[4 * dataBufferIndex], dataBuffer[4 * dataBufferIndex + 1], dataBuffer[4 * dataBufferIndex + 2]);

                if (j > 9) {
                    i++;
                    j = 0;
                }
            }

            updateAreas();
            changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);

            changesAllColors(true);
            if (communicationType.Equals(CommunicationType.All))
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            ResetProgressBar();
        }

        /// <summary>
        /// The parameterless form reads with CommunicationType.All.
        /// </summary>
        private void readColor() {
            readColor(CommunicationType.All);
        }

        private void readLogo(CommunicationType communicationType) {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_READ_LOGO);
            Response res = m_tCom.readLogo(communicationType);
            byte[] dataBuffer = res.data;

            if (communicationType.Equals(CommunicationType.All))
                progressBarReadWrite.Hide();

            if (!res.success) {
                showError(Statics.getErrorMessageFromCode(res.errorCode));
                return;
            }

            if (dataBuffer != null) {
                //Wert: auf Bildgröße abschneiden!!
                int size = CalcGIFImageSize(dataBuffer);
                // The buffer is cut to the length CalcGIFImageSize returns, keeping bytes from
                // offset 0; a size larger than the buffer makes BlockCopy throw.
                byte[] results = new byte[size];
                System.Buffer.BlockCopy(dataBuffer, 0, results, 0, size);
                dataBuffer = results;

                // The transparent colour index found in the GIF is written back into the data
                // before it is decoded.
                int transparentColorIndex = Statics.getTransparentColorIndex(dataBuffer);
                dataBuffer = Statics.storeTransparentColorIndexInImageData(dataBuffer, transparentColorIndex);

                if (dataBuffer != null) {
                    Bitmap bitmap = Statics.byteArrayToImage(dataBuffer);
                    if (bitmap != null) {
                        m_logoData = dataBuffer;
                        logo.Image = bitmap;
                        image_preview_logo.Image = logo.Image;
                        m_userChangesLogo = true;

                        // A copy is saved in the temporary export directory, created if needed,
                        // and the saved file's path becomes m_logoPath so that the path label
                        // shows the read logo.
                        string tempPath = m_FileController.GetTemporaryProjectExportDir();
                        Directory.CreateDirectory(tempPath);
                        m_logoPath = SaveImageInFile(logo.Image, tempPath, "Logo.gif");
                        updatePathLabel();

                        if (communicationType.Equals(CommunicationType.All))
                            showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
                    } else
                        showError(Resource1.IDS_ERROR_READ_LOGO_IMAGE_FORMAT);

                } else
                    showError(Resource1.IDS_ERROR_READ_LOGO_IMAGE_FORMAT);
            } else
                showError(Resource1.IDS_ERROR_READ_LOGO_IMAGE_FORMAT);
            // Every path except a failed response reaches this reset, including the error messages
            // above.
            ResetProgressBar();
        }

        /// <summary>
        /// The parameterless form reads with CommunicationType.All.
        /// </summary>
        private void readLogo() {
            readLogo(CommunicationType.All);
        }

        private void readStartPic(CommunicationType communicationType) {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_READ_STARTSCREEN);
            byte metadata = 0x00;
            // readStartscreen fills metadata: 0 means no start screen is stored, and the GIF flag
            // bit chooses GIF handling over JPG.
            Response res = m_tCom.readStartscreen(communicationType, ref metadata);
            byte[] dataBuffer = res.data;

            if (communicationType.Equals(CommunicationType.All))
                progressBarReadWrite.Hide();

            if (!res.success) {
                showError(Statics.getErrorMessageFromCode(res.errorCode));
                return;
            }

            if (dataBuffer != null) {
                if (metadata == 0x00) { // !GIF
                    showError(Statics.getErrorMessageFromCode(Statics.READ_ERROR_NO_START_SCREEN_STORED));
                    return;
                }

                // Both the GIF branch and the JPG branch save their image in this directory.
                string tempPath = m_FileController.GetTemporaryProjectExportDir();
                Directory.CreateDirectory(tempPath);
                if ((metadata & Statics.FLAG_START_SCREEN_GIF_AVAILABLE) == Statics.FLAG_START_SCREEN_GIF_AVAILABLE) {
                    //GIF
                    //Wert: auf Bildgröße abschneiden!!

                    int size = CalcGIFImageSize(dataBuffer);
                    byte[] results = new byte[size];
                    System.Buffer.BlockCopy(dataBuffer, 0, results, 0, size);
                    dataBuffer = results;

                    // Only the GIF branch stores a transparent colour index; the JPG branch has no
                    // such step.
                    int transparentColorIndex = Statics.getTransparentColorIndex(dataBuffer);
                    dataBuffer = Statics.storeTransparentColorIndexInImageData(dataBuffer, transparentColorIndex);

                    if (dataBuffer != null) {
                        Bitmap bitmapGif = Statics.byteArrayToImage(dataBuffer);
                        if (bitmapGif != null) {
                            pictureBoxStartScreen.Image = bitmapGif;
                            m_userChangesStartScreen = true;
                            m_startScreenPath = SaveImageInFile(bitmapGif, tempPath, "Splash Screen.gif");
                            updatePathLabel();

                            if (communicationType.Equals(CommunicationType.All))
                                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
                        } else
                            showError(Resource1.IDS_ERROR_READ_SPLASH_SCREEN_FORMAT);
                    } else
                        showError(Resource1.IDS_ERROR_READ_SPLASH_SCREEN_FORMAT);
                } else {
                    //JPG
                    //Wert: auf Bildgröße abschneiden!!
                    int size = CalcJPGImageSize(dataBuffer);
                    // JPG data is cut to the length CalcJPGImageSize returns, in the same way as
                    // the GIF data.
                    byte[] results = new byte[size];
                    System.Buffer.BlockCopy(dataBuffer, 0, results, 0, size);
                    dataBuffer = results;

                    if (dataBuffer != null) {
                        Bitmap bitmapGif = Statics.byteArrayToImage(dataBuffer);
                        if (bitmapGif != null) {
                            pictureBoxStartScreen.Image = bitmapGif;
                            m_userChangesStartScreen = true;
                            // The JPG is saved under a .jpg name, and that path becomes
                            // m_startScreenPath.
                            m_startScreenPath = SaveImageInFile(bitmapGif, tempPath, "Splash Screen.jpg");
                            updatePathLabel();

                            if (communicationType.Equals(CommunicationType.All))
                                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
                        } else
                            showError(Resource1.IDS_ERROR_READ_SPLASH_SCREEN_FORMAT);
                    } else
                        showError(Resource1.IDS_ERROR_READ_SPLASH_SCREEN_FORMAT);
                }
            } else
                showError(Resource1.IDS_ERROR_READ_SPLASH_SCREEN_FORMAT);
            ResetProgressBar();
        }

        /// <summary>
        /// The parameterless form reads with CommunicationType.All.
        /// </summary>
        private void readStartPic() {
            readStartPic(CommunicationType.All);
        }
    }
}
