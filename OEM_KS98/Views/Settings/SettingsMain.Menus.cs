/*
 * Drives the display-customisation form. Clicks on the preview areas and icons set the current
 * colour area, icon and editing mode, and the file and device menu commands then dispatch on that
 * mode to the matching save, load, export, read or write routine. All edited state lives in the
 * form's properties (the colour table by set and area, the logo, start-screen and icon paths, and
 * the selection indexes), and the preview controls are repainted from that state. Every device
 * operation first goes through the port dialog and a device-info upload in
 * startCommunication. The read-all and write-all commands chain several transfers that
 * share one opened client and a status flag on the communication object.
 */
using ClassLib;
using ModbusClient;
using OEM_KS98;
using OEM_KS98.Data;
using OEM_KS98.Properties;
using OEM_KS98.Views.AboutInfo;
using OEM_KS98.src.Model.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace OEM_KS98.Views.Settings
{
    public partial class SettingsMain : Form
    {
        /// <summary>
        /// Packs the eight icon images into one block for the device: an 18-byte header of nine
        /// 16-bit offsets, then a fixed 9930-byte data area, 9948 bytes in all. m_iconsData is read
        /// as [state, icon], with first index 0 for the on image and 1 for the off image. When the
        /// images do not fit, it shows an error, hides the progress bar and returns null, so
        /// callers must check for null.
        /// </summary>
        private byte[] getIconsBytes()
        {
            byte[] icon1_on_bytes = m_iconsData[0, 0];
            byte[] icon1_off_bytes = m_iconsData[1, 0];
            byte[] icon2_on_bytes = m_iconsData[0, 1];
            byte[] icon2_off_bytes = m_iconsData[1, 1];
            byte[] icon3_on_bytes = m_iconsData[0, 2];
            byte[] icon3_off_bytes = m_iconsData[1, 2];
            byte[] icon4_on_bytes = m_iconsData[0, 3];
            byte[] icon4_off_bytes = m_iconsData[1, 3];

            // The end of the fourth off image equals the total image length plus the starting 2. A
            // total that would run past the 9930-byte data area is refused here, before the offsets
            // below are counted in 16 bits and before any copy into the data area.
            if (2 + icon1_on_bytes.Length + icon1_off_bytes.Length + icon2_on_bytes.Length + icon2_off_bytes.Length
                + icon3_on_bytes.Length + icon3_off_bytes.Length + icon4_on_bytes.Length + icon4_off_bytes.Length > Statics.TYP_KS98_2_ICONS_MAX_SIZE)
            {
                showError(Resource1.IDS_ERROR_ICONS_TO_BIG);
                progressBarReadWrite.Hide();
                return null;
            }

            // Offsets are cumulative, starting at 2, and each adds the previous image's length in
            // the order icon1 on, icon1 off, icon2 on and so on; the ninth value marks the end of
            // the last image. Example: an on1 of 100 bytes and an off1 of 120 bytes give 2, 102
            // and 222 for the first three.
            Int16 icon1_On_start = 2;
            Int16 icon1_Off_start = Convert.ToInt16(icon1_On_start + icon1_on_bytes.Length);
            Int16 icon2_On_start = Convert.ToInt16(icon1_Off_start + icon1_off_bytes.Length);
            Int16 icon2_Off_start = Convert.ToInt16(icon2_On_start + icon2_on_bytes.Length);
            Int16 icon3_On_start = Convert.ToInt16(icon2_Off_start + icon2_off_bytes.Length);
            Int16 icon3_Off_start = Convert.ToInt16(icon3_On_start + icon3_on_bytes.Length);
            Int16 icon4_On_start = Convert.ToInt16(icon3_Off_start + icon3_off_bytes.Length);
            Int16 icon4_Off_start = Convert.ToInt16(icon4_On_start + icon4_on_bytes.Length);
            Int16 icon4_Off_end = Convert.ToInt16(icon4_Off_start + icon4_off_bytes.Length);

            // Each offset is written as two bytes in BitConverter's machine byte order, at
            // position twice its index, so nine offsets fill exactly 18 bytes.
            byte[] start_bytes = new byte[Statics.TYP_KS98_2_ICONS_OFFSETS_SIZE];
            Buffer.BlockCopy(BitConverter.GetBytes(icon1_On_start), 0, start_bytes, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon1_Off_start), 0, start_bytes, 2, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon2_On_start), 0, start_bytes, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon2_Off_start), 0, start_bytes, 6, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon3_On_start), 0, start_bytes, 8, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon3_Off_start), 0, start_bytes, 10, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon4_On_start), 0, start_bytes, 12, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon4_Off_start), 0, start_bytes, 14, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(icon4_Off_end), 0, start_bytes, 16, 2);

            // Each image is copied at its offset minus 2, so the first image starts at index 0 of
            // the data area. Bytes after the last image stay zero.
            byte[] icons_bytes = new byte[Statics.TYP_KS98_2_ICONS_MAX_SIZE];
            Buffer.BlockCopy(icon1_on_bytes, 0, icons_bytes, icon1_On_start - 2, icon1_on_bytes.Length);
            Buffer.BlockCopy(icon1_off_bytes, 0, icons_bytes, icon1_Off_start - 2, icon1_off_bytes.Length);
            Buffer.BlockCopy(icon2_on_bytes, 0, icons_bytes, icon2_On_start - 2, icon2_on_bytes.Length);
            Buffer.BlockCopy(icon2_off_bytes, 0, icons_bytes, icon2_Off_start - 2, icon2_off_bytes.Length);
            Buffer.BlockCopy(icon3_on_bytes, 0, icons_bytes, icon3_On_start - 2, icon3_on_bytes.Length);
            Buffer.BlockCopy(icon3_off_bytes, 0, icons_bytes, icon3_Off_start - 2, icon3_off_bytes.Length);
            Buffer.BlockCopy(icon4_on_bytes, 0, icons_bytes, icon4_On_start - 2, icon4_on_bytes.Length);
            Buffer.BlockCopy(icon4_off_bytes, 0, icons_bytes, icon4_Off_start - 2, icon4_off_bytes.Length);

            // The header fills bytes 0 to 17 and the whole data area follows at 18, so the length
            // is 9948 no matter how much of the data area the images use.
            byte[] result = new byte[9948];
            Buffer.BlockCopy(start_bytes, 0, result, 0, Statics.TYP_KS98_2_ICONS_OFFSETS_SIZE);
            Buffer.BlockCopy(icons_bytes, 0, result, Statics.TYP_KS98_2_ICONS_OFFSETS_SIZE, Statics.TYP_KS98_2_ICONS_MAX_SIZE);
            return result;
        }

        /// <summary>
        /// Shows the colour on the swatch button and its red, green and blue parts as text; for
        /// example 255, 128, 0 gives "(255, 128, 0)". Alpha is not shown.
        /// </summary>
        private void changeColorName(Color color)
        {
            btn_design_colors_chosen.BackColor = color;
            lbl_design_color_current_name.Text = "(" + Convert.ToInt16(color.R) + ", " + Convert.ToInt16(color.G) + ", " + Convert.ToInt16(color.B) + ")";
        }

        /// <summary>
        /// Applies a colour to the preview controls of one area. The text areas also recolour their
        /// border control so the line matches the text. Indexes that match no AREAS value fall to
        /// the default branch and change nothing.
        /// </summary>
        private void changeColorOfArea(int areaIndex, Color color)
        {
            switch (areaIndex)
            {
                case (int)AREAS.STATUS_LINE_TEXT:
                    statusLineText.ForeColor = color;
                    statusLineTextBorderBottom.BackColor = color;
                    break;
                case (int)AREAS.STATUS_LINE_BACKGROUND:
                    statusLineBackground.BackColor = color;
                    break;
                case (int)AREAS.HEADER_LINE_TEXT:
                    headerLineText.ForeColor = color;
                    break;
                case (int)AREAS.HEADER_LINE_BACKGROUND:
                    headerLineBackground.BackColor = color;
                    break;
                case (int)AREAS.MAIN_AREA_TEXT:
                    mainAreaText.ForeColor = color;
                    mainAreaTextBorderTop.BackColor = color;
                    break;
                case (int)AREAS.MAIN_AREA_BACKGROUND:
                    mainAreaBackground.BackColor = color;
                    break;
                case (int)AREAS.VALUE_1:
                    value1.ForeColor = color;
                    break;
                case (int)AREAS.VALUE_2:
                    value2.ForeColor = color;
                    break;
                case (int)AREAS.VALUE_3:
                    value3.ForeColor = color;
                    break;
                case (int)AREAS.VALUE_4:
                    value4.ForeColor = color;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The field is set before the combo box because assigning SelectedIndex can raise
        /// combo_box_color_area_SelectedIndexChanged, which reads the same index back and refreshes
        /// the colour label. Switching m_mode to COLORS makes the file and device menus act on
        /// colours afterwards.
        /// </summary>
        private void changeAreaSelection(int area)
        {
            m_currentSelectedColorArea = area;
            combo_box_color_area.SelectedIndex = m_currentSelectedColorArea;
            changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);
            m_mode = (int)OEMKS98_MODES.COLORS;
            ChangeMode();
        }

        /// <summary>
        /// Uses the icon and the state currently held in m_selectedIcon and m_selectedIconState.
        /// </summary>
        private void setIcon(Bitmap bitmap)
        {
            setIcon(bitmap, m_selectedIconState, m_selectedIcon);
        }

        /// <summary>
        /// Icon numbers outside 0 to 3, or states other than on and off, leave every picture box
        /// unchanged.
        /// </summary>
        private void setIcon(Bitmap bitmap, int iconState, int iconNr)
        {
            switch (iconState)
            {
                case (int)ICON_STATE.ON:
                    switch (iconNr)
                    {
                        case 0:
                            icon1_on.Image = bitmap;
                            break;
                        case 1:
                            icon2_on.Image = bitmap;
                            break;
                        case 2:
                            icon3_on.Image = bitmap;
                            break;
                        case 3:
                            icon4_on.Image = bitmap;
                            break;
                    }
                    break;
                case (int)ICON_STATE.OFF:
                    switch (iconNr)
                    {
                        case 0:
                            icon1_off.Image = bitmap;
                            break;
                        case 1:
                            icon2_off.Image = bitmap;
                            break;
                        case 2:
                            icon3_off.Image = bitmap;
                            break;
                        case 3:
                            icon4_off.Image = bitmap;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the image shown for the current selection. An icon number outside 0 to 3 falls
        /// back to icon 1 of the same state, and an unknown state falls back to icon 1 on, so the
        /// result never comes from an unmatched case.
        /// </summary>
        private Image getIcon()
        {
            switch (m_selectedIconState)
            {
                case (int)ICON_STATE.ON:
                    switch (m_selectedIcon)
                    {
                        case 0:
                            return icon1_on.Image;
                        case 1:
                            return icon2_on.Image;
                        case 2:
                            return icon3_on.Image;
                        case 3:
                            return icon4_on.Image;
                        default:
                            return icon1_on.Image;
                    }
                case (int)ICON_STATE.OFF:
                    switch (m_selectedIcon)
                    {
                        case 0:
                            return icon1_off.Image;
                        case 1:
                            return icon2_off.Image;
                        case 2:
                            return icon3_off.Image;
                        case 3:
                            return icon4_off.Image;
                        default:
                            return icon1_off.Image;
                    }
                default:
                    return icon1_on.Image;
            }
        }

        /// <summary>
        /// Same order as changeAreaSelection, but for icons: field first, then the combo box, then
        /// the path label for the new icon, then ICON mode so that menu commands act on icons.
        /// </summary>
        private void changeIconSelection(int icon)
        {
            m_selectedIcon = icon;
            combo_box_icon.SelectedIndex = m_selectedIcon;
            updatePathLabel();
            m_mode = (int)OEMKS98_MODES.ICON;
            ChangeMode();
        }

        //**************CLICKS FOR THE BOXES IN THE DESIGN AREA************************
        private void statusLineText_Click(object sender, EventArgs e)
        {
            // Each preview-area handler only forwards its AREAS value; the shared steps are in
            // changeAreaSelection.
            changeAreaSelection((int)AREAS.STATUS_LINE_TEXT);
        }

        private void statusLineBackground_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.STATUS_LINE_BACKGROUND);
        }

        private void headerLineText_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.HEADER_LINE_TEXT);
        }

        private void headerLineBackground_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.HEADER_LINE_BACKGROUND);
        }

        private void mainAreaText_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.MAIN_AREA_TEXT);
        }

        private void mainAreaBackground_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.MAIN_AREA_BACKGROUND);
        }

        private void value1_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.VALUE_1);
        }

        private void value2_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.VALUE_2);
        }

        private void value3_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.VALUE_3);
        }

        private void value4_Click(object sender, EventArgs e)
        {
            changeAreaSelection((int)AREAS.VALUE_4);
        }

        private void icon1_Click(object sender, EventArgs e)
        {
            changeIconSelection((int)ICON_ID.ICON_1);
        }

        private void icon2_Click(object sender, EventArgs e)
        {
            changeIconSelection((int)ICON_ID.ICON_2);
        }

        private void icon3_Click(object sender, EventArgs e)
        {
            changeIconSelection((int)ICON_ID.ICON_3);
        }

        private void icon4_Click(object sender, EventArgs e)
        {
            changeIconSelection((int)ICON_ID.ICON_4);
        }

        private void logo_Click(object sender, EventArgs e)
        {
            // Selecting the logo only switches the mode, since the logo has no sub-selection.
            m_mode = (int)(OEMKS98_MODES.LOGO);
            ChangeMode();
        }

        //**************MENUSTRIP****************************************************
        //****FILE SUBMENU****
        private void saveColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The COLORS label shares the default branch, so any mode without its own case, VUSER
            // included, saves colours.
            switch (m_mode)
            {
                case (int)OEMKS98_MODES.COLORS:
                default:
                    saveColor();
                    break;
                case (int)OEMKS98_MODES.LOGO:
                    saveLogo();
                    break;
                case (int)OEMKS98_MODES.START_SCREEN:
                    SaveStartScreen();
                    break;
                case (int)OEMKS98_MODES.ICON:
                    saveIcon();
                    break;
            }
        }

        /// <summary>
        /// A cancelled dialog returns before anything is written. With ShowFileDialog false, the
        /// save goes straight to m_FileController without asking for a target.
        /// </summary>
        private bool saveAll(bool ShowFileDialog)
        {
            if (ShowFileDialog)
            {
                if (m_FileController.showSaveFileDialog(Resource1.IDS_FILE_TYPE_OEM98) == null)
                {
                    return false;
                }
            }
            Cursor.Current = Cursors.WaitCursor;
            // All edited state goes to the file controller in one call: colours, logo and start
            // screen with their paths, the icon path table, the on images then the off images in
            // icon order, and the user-page object.
            m_FileController.saveAll(m_colors, m_logoPath, logo.Image, m_startScreenPath, pictureBoxStartScreen.Image,
                m_iconPaths, icon1_on.Image, icon2_on.Image, icon3_on.Image, icon4_on.Image,
                icon1_off.Image, icon2_off.Image, icon3_off.Image, icon4_off.Image,m_VUSER );
            // The archive is created only after saveAll has written its parts. The changed flag is
            // cleared and the recent-files menu refreshed only after that.
            m_FileController.CreateZipDirectory();
            Cursor.Current = Cursors.Default;
            SetConfigurationStateChanged(false);
            UpdateRecentPathsMenu();
            return false;
        }

        private void loadColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switch (m_mode)
            {
                case (int)OEMKS98_MODES.COLORS:
                default:
                    loadColor();
                    break;
                case (int)OEMKS98_MODES.LOGO:
                    loadLogo();
                    break;
                case (int)OEMKS98_MODES.START_SCREEN:
                    LoadStartScreen();
                    break;
                case (int)OEMKS98_MODES.ICON:
                    loadIcon();
                    break;
            }
        }

        private void loadAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loadAll(true, true);
        }

        /// <summary>
        /// Both flags only affect the open dialog. When ShowFileDialog is false, whatever archive
        /// m_FileController already holds is extracted directly.
        /// </summary>
        private void loadAll(bool ShowFileDialog, bool IsProjectImport)
        {
            if (ShowFileDialog)
            {
                if (m_FileController.showOpenFileDialog(Resource1.IDS_FILE_TYPE_OEM98, IsProjectImport, FileTypeEnum.PROJECT) == null)
                {
                    return;
                }
            }
            // Extraction runs first; the user-page data is later read from
            // GetTemporaryProjectExportDir.
            m_FileController.ExtractToDirectory();
            Color[,] colors = m_FileController.loadAndSetColors();

            // A null colour table stops the load here, so none of the project is applied and the
            // form keeps its previous state.
            if (colors != null)
            {
                m_colors = colors;
                updateAreas();
                changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);
                // Logo, start screen and the eight icon slots are reloaded from the path
                // properties after the colours are applied, each icon slot given explicitly by
                // state and number.
                LoadLogo(m_logoPath);
                LoadStartScreen(m_startScreenPath);
                LoadIcon(m_iconPaths[(int)ICON_STATE.ON, (int)ICON_ID.ICON_1], (int)ICON_STATE.ON, (int)ICON_ID.ICON_1);
                LoadIcon(m_iconPaths[(int)ICON_STATE.ON, (int)ICON_ID.ICON_2], (int)ICON_STATE.ON, (int)ICON_ID.ICON_2);
                LoadIcon(m_iconPaths[(int)ICON_STATE.ON, (int)ICON_ID.ICON_3], (int)ICON_STATE.ON, (int)ICON_ID.ICON_3);
                LoadIcon(m_iconPaths[(int)ICON_STATE.ON, (int)ICON_ID.ICON_4], (int)ICON_STATE.ON, (int)ICON_ID.ICON_4);
                LoadIcon(m_iconPaths[(int)ICON_STATE.OFF, (int)ICON_ID.ICON_1], (int)ICON_STATE.OFF, (int)ICON_ID.ICON_1);
                LoadIcon(m_iconPaths[(int)ICON_STATE.OFF, (int)ICON_ID.ICON_2], (int)ICON_STATE.OFF, (int)ICON_ID.ICON_2);
                LoadIcon(m_iconPaths[(int)ICON_STATE.OFF, (int)ICON_ID.ICON_3], (int)ICON_STATE.OFF, (int)ICON_ID.ICON_3);
                LoadIcon(m_iconPaths[(int)ICON_STATE.OFF, (int)ICON_ID.ICON_4], (int)ICON_STATE.OFF, (int)ICON_ID.ICON_4);
                updatePathLabel();
                // Loading marks the configuration as changed, whereas saveAll clears the flag.
                SetConfigurationStateChanged(true);
                loadVUSERSettings(m_FileController.GetTemporaryProjectExportDir());
                // Scrolls the user-page element grid back to its first row after the pages are
                // rebuilt.
                dataGridViewVUSERElements.FirstDisplayedScrollingRowIndex = 0;
                UpdateRecentPathsMenu();
            }
        }

        /// <summary>
        /// Rebuilds the menu of up to four recent project files from the newline-separated string
        /// kept by the file controller, then writes the cleaned list back.
        /// </summary>
        private void UpdateRecentPathsMenu()
        {
            
            List<string> paths = m_FileController.GetRecentFilePaths().Split('\n').ToList();
            paths = Enumerable.Reverse(paths).Distinct().Reverse().ToList();
            // Missing files and directories are dropped. The empty entry produced by the leading
            // newline of the stored string is dropped here as well, because File.Exists is false
            // for an empty path.
            paths.RemoveAll((string isInvalidPath) => { return !File.Exists(isInvalidPath); });
            paths.RemoveAll((string s) => { return Directory.Exists(s); });
            
            // Entries are removed from the front, so the last four remain. Example: a, b, c, d, e
            // leaves b, c, d, e.
            while (paths.Count > 4)
            {
                paths.RemoveAt(0);
            }
            string newRecentpathsContent = string.Empty;
            pathlabel1ToolStripMenuItem.Visible = false;
            pathlabel2ToolStripMenuItem.Visible = false;
            pathlabel3ToolStripMenuItem.Visible = false;
            pathlabel4ToolStripMenuItem.Visible = false;
            // The mapping runs backwards: list index 0 goes to the fourth menu item and index 3 to
            // the first, so with b, c, d, e the first item shows e. Each kept path is stored with
            // a leading newline, giving "\nb\nc\nd\ne".
            for (int i = 0; i < paths.Count; i++)
            {
                if (File.Exists(paths[i]))
                {
                    newRecentpathsContent += String.Format("{0}{1}", '\n', paths[i]);
                    switch (i)
                    {
                        case 0:
                            pathlabel4ToolStripMenuItem.Visible = true;
                            pathlabel4ToolStripMenuItem.Text = paths[i];
                            break;
                        case 1:
                            pathlabel3ToolStripMenuItem.Visible = true;
                            pathlabel3ToolStripMenuItem.Text = paths[i];
                            break;
                        case 2:
                            pathlabel2ToolStripMenuItem.Visible = true;
                            pathlabel2ToolStripMenuItem.Text = paths[i];
                            break;
                        case 3:
                            pathlabel1ToolStripMenuItem.Visible = true;
                            pathlabel1ToolStripMenuItem.Text = paths[i];
                            break;
                    }
                }
            }
            m_FileController.updateRecentFilePaths(newRecentpathsContent);
        }
        /// <summary>
        /// Rebuilds the ten user pages from a project folder, taking the file list from
        /// FileManagerData/FileManager.json and the page layout from VUSERPagesData. The page combo
        /// is reset and InitVUSERPage runs before the existence checks, so both happen even when a
        /// source is missing and the method returns early.
        /// </summary>
        private void loadVUSERSettings(string ProjectRootDir)
        {
            comboBoxVUSERPage.SelectedIndex = 0;
            string fileManagerPath = Path.Combine(ProjectRootDir, "FileManagerData", "FileManager.json");
            InitVUSERPage();
            if (!File.Exists(fileManagerPath))
            {
                return;
            }
            // Each ".." in the JSON text is replaced with the project folder. The folder's
            // backslashes are doubled because they land inside JSON strings, where a single
            // backslash starts an escape. Example: the folder C:\P turns "..\\a.png" into
            // "C:\\P\\a.png".
            string jsonFileSpecStr = File.ReadAllText(fileManagerPath).Replace("..", ProjectRootDir.Replace(@"\", @"\\"));
            string VUserPagesDataPath = Path.Combine(ProjectRootDir, "VUSERPagesData");
            if (!Directory.Exists(VUserPagesDataPath))
            {
                return;
            }
            // The file list is parsed, installed and filtered, and the file manager refreshed,
            // before the pages are read. The element ids in those pages are turned into paths
            // below.
            Dictionary<string, FileSpec> loadedFiles= m_VUSER.fileManager.JSONStringToFiles(jsonFileSpecStr);
            m_VUSER.fileManager.SetFiles(loadedFiles);
            m_VUSER.fileManager.filterValidFiles();
            m_VUSER.RefreshFileManager();
            m_VUSER.JSONStringToPages(VUserPagesDataPath);
            // Requires getPages to return at least ten pages. Each element row holds the 1-based
            // position, the image id, the background id, then x and y, at indexes 0 to 4.
            for (int i = 0; i < VUSER.PageSize; i++)
            {
                Page page = m_VUSER.getPages()[i];
                foreach (string[] s in page.GetElementsAsStrList())
                {
                    int position = Convert.ToInt32(s[0]) - 1; //id normalizes 1-10 position wants 0-9
                    string backpicPath = s[2];
                    string imagePath = s[1];
                    String images = m_VUSER.getPathFromElementID(backpicPath);
                    String images2 = m_VUSER.getPathFromElementID(imagePath);
                    Point posPoint = new Point(Convert.ToInt32(s[3]), Convert.ToInt32(s[4]));
                    // The image id fills layer 0 and the background id fills layer 1 of the same
                    // position, both at the same location. An empty path or a missing file leaves
                    // that layer unset. Image.FromFile keeps the file locked until the image is
                    // disposed, which the using block does once the picture box exists.
                    if (!images2.Equals(string.Empty) && File.Exists(images2))
                    {
                        using (Image image = Image.FromFile(images2))
                        {
                            PictureBox box = createVUserPicture(image, position, 0);
                            box.Location = posPoint;
                            box.BackColor = Color.Transparent;
                            box.Refresh();
                            page.SetPictureBox(position, 0, box);
                        }
                    }
                    if (!images.Equals(string.Empty) && File.Exists(images))
                    {
                        using (Image image = Image.FromFile(images))
                        {
                            PictureBox box = createVUserPicture(image, position, 1);
                            box.Location = posPoint;
                            box.BackColor = Color.Transparent;
                            box.Refresh();
                            page.SetPictureBox(position, 1, box);
                        }
                    }
                }
            }
            // Redraws the user pages once every box is placed.
            RefreshVUSER();
        }

        private void exportColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same dispatch as saving; colours also serve VUSER and any unknown mode.
            switch (m_mode)
            {
                case (int)OEMKS98_MODES.COLORS:
                default:
                    exportColor();
                    break;
                case (int)OEMKS98_MODES.LOGO:
                    exportLogo();
                    break;
                case (int)OEMKS98_MODES.START_SCREEN:
                    exportStartScreen();
                    break;
                case (int)OEMKS98_MODES.ICON:
                    exportIcon();
                    break;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        //****OTHER PARTS OF MENU****
        private void readDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The port dialog and the device-info upload must both succeed before any transfer; a
            // cancelled dialog or a failed upload stops here with nothing sent.
            if (startCommunication(sender, e) == false)
            {
                return;
            }
            SetProgressBarValue(0);
            progressBarReadWrite.Show();
            // DoEvents lets the progress bar paint before the transfer runs on the UI thread.
            Application.DoEvents();

            // Unlike save, load and export, reading has its own VUSER case.
            switch (m_mode)
            {
                case (int)OEMKS98_MODES.COLORS:
                default:
                    readColor();
                    break;
                case (int)OEMKS98_MODES.LOGO:
                    readLogo();
                    break;
                case (int)OEMKS98_MODES.START_SCREEN:
                    readStartPic();
                    break;
                case (int)OEMKS98_MODES.ICON:
                    readIcons();
                    break;
                case (int)OEMKS98_MODES.VUSER:
                    readVUSERImages();
                    break;
            }
        }

        private void writeDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (startCommunication(sender, e) == false)
            {
                return;
            }
            SetProgressBarValue(0);
            progressBarReadWrite.Show();
            Application.DoEvents();

            // The write dispatch mirrors the read one, including the VUSER case.
            switch (m_mode)
            {
                case (int)OEMKS98_MODES.COLORS:
                default:
                    writeColor();
                    break;
                case (int)OEMKS98_MODES.LOGO:
                    writeLogo();
                    break;
                case (int)OEMKS98_MODES.START_SCREEN:
                    writeStartScreen();
                    break;
                case (int)OEMKS98_MODES.ICON:
                    writeIcons();
                    break;
                case (int)OEMKS98_MODES.VUSER:
                    writeVUSERImages();
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the user confirms the port dialog and the device-info upload
        /// reports READ_DONE. The dialog receives the demo-licence flag and is preset with the
        /// current port. The chosen port is stored on m_tCom before the upload, and any other
        /// result code is shown as an error.
        /// </summary>
        private bool startCommunication(object sender, EventArgs e)
        {
            StartComSetting startComSetting = new StartComSetting(this.bDemoLicence);
            startComSetting.m_iComPort = m_tCom.getPort();
            if (startComSetting.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }
            Cursor.Current = Cursors.WaitCursor;
            m_tCom.setPort(startComSetting.m_iComPort);
            int result = m_tCom.UploadDeviceInfo();
            if (result == (int)ERRORCODES.READ_DONE)
            {
                return true;
            }
            showError(Statics.getErrorMessageFromCode(result));
            return false;
        }

        /// <summary>
        /// Resets every part to its defaults by calling btn_reset_to_default_Click many times.
        /// Because that handler is called with no arguments, the mode and selection fields set
        /// before each call decide what it resets. Finally the colour bytes are sent with
        /// resetDevice.
        /// </summary>
        private void resetDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (startCommunication(sender, e) == false)
            {
                return;
            }
            SetProgressBarValue(0);
            progressBarReadWrite.Show();
            Application.DoEvents();

            //save old mode
            int oldMode = m_mode;
            // In ICON mode each reset below applies to the icon chosen by m_selectedIconState and
            // m_selectedIcon. All four off icons are reset first, then the four on icons, and then
            // the user's selection is restored.
            m_mode = (int)OEMKS98_MODES.ICON;


            //save icons
            int oldIconState = m_selectedIconState;
            int oldIcon = m_selectedIcon;
            m_selectedIconState = (int)ICON_STATE.OFF;
            m_selectedIcon = (int)ICON_ID.ICON_1;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_2;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_3;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_4;
            btn_reset_to_default_Click(null, null);

            m_selectedIconState = (int)ICON_STATE.ON;
            m_selectedIcon = (int)ICON_ID.ICON_1;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_2;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_3;
            btn_reset_to_default_Click(null, null);
            m_selectedIcon = (int)ICON_ID.ICON_4;
            btn_reset_to_default_Click(null, null);
            m_selectedIconState = oldIconState;
            m_selectedIcon = oldIcon;

            // Start screen and logo need one reset each because they have no sub-selection.
            m_mode = (int)OEMKS98_MODES.START_SCREEN;
            btn_reset_to_default_Click(null, null);
            m_mode = (int)OEMKS98_MODES.LOGO;
            btn_reset_to_default_Click(null, null);
            m_mode = (int)OEMKS98_MODES.COLORS;




            //save color data
            int oldArea = m_currentSelectedColorArea;
            int oldSet = m_currentSelectedColorSet;

            // All four colour sets, each with all ten areas, are reset; the set and area fields
            // change before every call.
            m_currentSelectedColorSet = 0;
            //set 1
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_1;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_2;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_3;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_4;
            btn_reset_to_default_Click(null, null);

            m_currentSelectedColorSet = 1;
            //set 2
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_1;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_2;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_3;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_4;
            btn_reset_to_default_Click(null, null);

            m_currentSelectedColorSet = 2;
            //set 3
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_1;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_2;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_3;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_4;
            btn_reset_to_default_Click(null, null);

            m_currentSelectedColorSet = 3;
            //set 4
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.HEADER_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.MAIN_AREA_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_BACKGROUND;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.STATUS_LINE_TEXT;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_1;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_2;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_3;
            btn_reset_to_default_Click(null, null);
            m_currentSelectedColorArea = (int)AREAS.VALUE_4;
            btn_reset_to_default_Click(null, null);

            // With the previous set and area restored, one more reset in COLORS mode applies to
            // that selected area again, so the current selection is what remains shown.
            m_currentSelectedColorArea = oldArea;
            m_currentSelectedColorSet = oldSet;
            btn_reset_to_default_Click(null, null);




            //now write all
            m_mode = oldMode;

            Response response = m_tCom.resetDevice(getColorBytes());
            // The progress bar is hidden before either message box appears.
            progressBarReadWrite.Hide();

            if (response.success == false)
            {
                showError(Statics.getErrorMessageFromCode(response.errorCode));
                return;
            }
            showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
        }

        private void germanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The culture name is stored in the settings before ChangeLanguageTo, because that
            // method saves the settings.
            Properties.Settings.Default.SelectedLanguage = Statics.LANG_GERMAN;
            ChangeLanguageTo(Statics.LANG_GERMAN);
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.SelectedLanguage = Statics.LANG_ENGLISH;
            ChangeLanguageTo(Statics.LANG_ENGLISH);
        }

        private void frenchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.SelectedLanguage = Statics.LANG_FRANCE;
            ChangeLanguageTo(Statics.LANG_FRANCE);
        }

        private void readAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the whole read sequence through the shared port, progress and status handling;
            // readAllSettings gives the order.
            delegateSettingTransaction(sender, e, this.readAllSettings);
        }

        private void writeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            delegateSettingTransaction(sender, e, this.writeAllSettings);
        }
        /// <summary>
        /// Sets both the UI and the formatting culture of the current thread, saves the settings
        /// and relabels the controls. The caller must assign SelectedLanguage first so that the
        /// saved value matches.
        /// </summary>
        private void ChangeLanguageTo(string language)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(language);
            Properties.Settings.Default.Save();
            RefreshControls();
        }

        //***Color ComboBoxes***
        private void combo_box_color_set_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new set repaints every preview area from that set and shows the colour of the area
            // that is still selected.
            m_currentSelectedColorSet = combo_box_color_set.SelectedIndex;
            changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);
            updateAreas();
        }

        private void combo_box_color_area_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_currentSelectedColorArea = combo_box_color_area.SelectedIndex;
            changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);
        }

        //****Icon ComboBoxes***
        private void combo_box_icon_state_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a change of state refreshes the icon previews; a change of icon number updates
            // just the path label.
            m_selectedIconState = combo_box_icon_state.SelectedIndex;
            updatePathLabel();
            updateIcons();
        }

        private void combo_box_icon_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_selectedIcon = combo_box_icon.SelectedIndex;
            updatePathLabel();
        }

        private void licenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormLicense svc = new FormLicense();
            svc.ShowDialog(this);
            // The licence is checked again only when the dialog reports a change. A status from 0
            // to 3 clears the demo flag and any other value sets it; the flag then goes to the
            // port dialog on each device operation.
            if (svc.changed)
            {
                String sSerial;
                String sDescr;
                int iStatus = License.GetFunctionality(7, out sSerial, out sDescr);
                //License ok?
                if ((iStatus >= 0) && (iStatus < 4))
                {
                    this.bDemoLicence = false;
                }
                else
                {
                    this.bDemoLicence = true;
                }
            }
        }

        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About box = new About();
            box.ShowDialog(this);
        }

        public void showError(string error)
        {
            // A timeout message is suppressed when the current port is port18; every other error
            // is shown in a message box titled with the ERROR resource.
            if (error == Resource1.DC_TIME_OUT && m_tCom.getPort() == (int)com_ports.port18)
            {
                return;
            }
            MessageBox.Show(error, Resource1.ERROR);
        }

        public void showInfo(string info)
        {
            MessageBox.Show(info, Resource1.INFO);
        }

        /// <summary>
        /// Inserts spaces so that a long path can wrap, trying to break after a backslash near
        /// every 61 characters; paths shorter than 61 characters come back unchanged. Example: an
        /// 80-character path with a backslash at index 45 and none between 46 and 60 probes index
        /// 60, scans back to 45, inserts a space at 46 and sets the next break origin there; the
        /// next probe at 107 lies beyond the end.
        /// </summary>
        private string preparePath(string path)
        {
            int previousBreak = 0;
            for (int i = 60; i < path.Length; i += 61)
            {
                if (path[i] != '\\')
                {
                    int end = i;
                    while (i > 1)
                    {
                        i--;
                        if (path[i] == '\\')
                        {
                            break;
                        }
                    }
                    // A backslash at or before the previous break would leave an empty segment, so
                    // the space goes right after the probed character instead.
                    if (i <= previousBreak)
                    {
                        i = end;
                    }
                    path = path.Insert(i + 1, " ");
                }
                previousBreak = i + 1;
            }
            return path;
        }

        //helper
        private void delegateSettingTransaction(object sender, EventArgs e, Action methodAction)
        {
            if (startCommunication(sender, e) == false)
            {
                return;
            }
            SetProgressBarValue(0);
            progressBarReadWrite.Show();
            Application.DoEvents();
            // The flag is set true before the sequence so any step can clear it to report failure.
            // It is set true again at the end so the next single operation starts clean.
            m_tCom.SequenceTransferStatus = true;
            methodAction();
            SetProgressBarValue(0);
            // Thread.Sleep runs on the UI thread, so the form stays frozen for five seconds before
            // the result message.
            Thread.Sleep(5000);
            progressBarReadWrite.Hide();
            if(m_tCom.SequenceTransferStatus == false)
            {
                showInfo(Resource1.IDS_TRANSFER_DATA_FAILED);
            }
            else
            {
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }
            m_tCom.SequenceTransferStatus = true;
        }

        /// <summary>
        /// Writes colours, icons, logo, user pages and start screen in that order over one session.
        /// The first step opens the client, the middle ones only transfer, and the last one closes
        /// it.
        /// </summary>
        private void writeAllSettings()
        {
            List<Action> actions = new List<Action>();
            actions.Add(()=>writeColor(CommunicationType.OpenClientActivateFU));
            actions.Add(()=>writeIcons(CommunicationType.TransferOnly));
            actions.Add(()=>writeLogo(CommunicationType.TransferOnly));
            actions.Add(()=>writeVUSERImages(CommunicationType.TransferOnly));
            actions.Add(()=>writeStartScreen(CommunicationType.CloseClientDeactivateFU));
            actionDelegation(actions);
        }
        /// <summary>
        /// Reads in the order colours, icons, start screen, user pages, logo. The logo is last here
        /// because it carries the closing step, while in writeAllSettings the start screen does.
        /// </summary>
        private void readAllSettings()
        {
            List<Action> actions = new List<Action>();
            actions.Add(()=>readColor(CommunicationType.OpenClientActivateFU));
            actions.Add(()=>readIcons(CommunicationType.TransferOnly));
            actions.Add(()=>readStartPic(CommunicationType.TransferOnly));
            actions.Add(()=>readVUSERImages(CommunicationType.TransferOnly));
            actions.Add(()=>readLogo(CommunicationType.CloseClientDeactivateFU));
            actionDelegation(actions);
        }
        /// <summary>
        /// Runs the steps in order and stops after the first one that leaves SequenceTransferStatus
        /// false, so the steps after it, the closing one included, are not run. An empty list does
        /// nothing.
        /// </summary>
        private void actionDelegation(List<Action> actions) 
        {
            foreach (Action action in actions)
            {
                action();
                if (m_tCom.SequenceTransferStatus == false)
                {
                    return;
                }
            }       
        }

        /// <summary>
        /// Index of the colour set, used as the first dimension of m_colors and set from
        /// combo_box_color_set.
        /// </summary>
        private int m_currentSelectedColorSet { get; set; }
        /// <summary>
        /// Index of the colour area, used as the second dimension of m_colors and as an AREAS
        /// value.
        /// </summary>
        private int m_currentSelectedColorArea { get; set; }
        public CCommunication m_tCom { get; set; }
        private FileController m_FileController { get; set; }
        /// <summary>
        /// Holds an OEMKS98_MODES value that decides which part the file and device menu commands
        /// act on.
        /// </summary>
        public int m_mode { get; set; }
        /// <summary>
        /// Colour table indexed [set, area]; loadAll replaces the whole table.
        /// </summary>
        public Color[,] m_colors { get; set; }
        private Color[,] m_defaultColors { get; set; }
        public string m_startScreenPath { get; set; }
        public string m_logoPath { get; set; }
        public int m_selectedIcon { get; set; }
        /// <summary>
        /// Image paths indexed [state, icon], read by loadAll for all eight slots.
        /// </summary>
        public string[,] m_iconPaths { get; set; }
        public Image[,] m_defaultIcons { get; set; }
        public string[,] m_defaultIconPaths { get; set; }
        /// <summary>
        /// Selected icon state, used together with m_selectedIcon by setIcon, getIcon and the reset
        /// sequence.
        /// </summary>
        public int m_selectedIconState { get; set; }
        public Image m_defaultLogo { get; set; }
        public Image m_defaultStartScreen { get; set; }
    }
}
