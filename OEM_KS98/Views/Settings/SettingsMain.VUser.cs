/*
 * Edits the controller's user display pages and writes their images to the device. A grid holds
 * one row per page element, with an off-image and an on-image column; a preview panel shows the
 * matching picture boxes over the page background. State is shared through m_VUSER: the combo box
 * page index must be applied with SetCurrentPage before GetCurrentPage returns the page on screen.
 * CellClick stores the active row and state column in CurrentRowIndex and CurrentColumnIndex, and
 * the combo box handler later relies on them. RefreshVUSER rebuilds the grid and option lists from
 * the model and ends by calling RefreshVUSERPanel, which rebuilds the preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ModbusClient;
using OEM_KS98.Data;
using OEM_KS98.Properties;
using OEM_KS98.src.Model.Data;
using OEM_KS98.Views.VUser;
using System.Linq;
using System.Collections.Generic;

namespace OEM_KS98.Views.Settings
{
    /// <summary>
    /// Hauptanzeige für das Tool (SettingsMain)
    /// </summary>
    public partial class SettingsMain : Form
    {
        #region IFC
        public bool m_userHasDecidedClosing { get; set; }
        public bool m_userDecidesClose { get; set; }

        public bool m_userDecidesStillOpen { get; set; }

        public bool[,] m_userChangesColors { get; set; }

        public bool m_userChangesLogo { get; set; }

        public bool m_userChangesStartScreen { get; set; }

        public bool[,] m_userChangesIcons { get; set; }

        public byte[,][] m_iconsData { get; set; }

        public byte[] m_logoData { get; set; }
        #endregion
        #region Variables
        #region VUSER Designer
        /// <summary>
        /// Page model behind every handler here. Most methods read the current page through it, so
        /// its current page index must match comboBoxVUSERPage or edits land on another page.
        /// </summary>
        private VUSER m_VUSER { get; set; }
        #endregion
        #endregion

        #region Events
        #region VUSER Designer
        /// <summary>
        /// Neusetzung der Ansicht-Seiten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonVUSERClear_Click(object sender, EventArgs e)
        {
            // The dialog is shown before the page index is applied, and SetCurrentPage runs
            // whatever the answer is, so even "No" leaves m_VUSER on the page chosen in the combo
            // box.
            DialogResult result = MessageBox.Show(Resource1.IDS_MSG_CLEAR_VUSER_TEXT, Resource1.IDS_MSG_CLEAR_VUSER_TITLE, MessageBoxButtons.YesNo);
            m_VUSER.SetCurrentPage(comboBoxVUSERPage.SelectedIndex);
            if (result == DialogResult.Yes)
            {
                Page currentPage = m_VUSER.GetCurrentPage();
                // For each grid row, the cell texts are collected, with null cells as empty
                // strings, so CleanElementOnPage always gets an array as long as the row. Then the
                // row's off (state 0) and on (state 1) picture boxes are removed from the panel
                // and the page.
                foreach (DataGridViewRow row in dataGridViewVUSERElements.Rows)
                {
                    string[] rowCellValues = new string[row.Cells.Count];
                    int rowIndex = row.Index;
                    for (int i = 0; i < row.Cells.Count; ++i)
                    {
                        rowCellValues[i] = string.Empty;
                        if (row.Cells[i].Value != null)
                        {
                            rowCellValues[i] = row.Cells[i].Value.ToString();
                        }
                    }
                    m_VUSER.CleanElementOnPage(currentPage.Number, rowCellValues);
                    DeleteSingleCellEntryAndUpdateView(rowIndex, 0);
                    DeleteSingleCellEntryAndUpdateView(rowIndex, 1);
                }
                // Once its elements are cleared, the page returns to the off state with both bars
                // hidden and no background. RefreshVUSER then rebuilds the grid and preview from
                // this state.
                currentPage.RadioState = Element.ColStateOff;
                currentPage.HideStatusBar = true;
                currentPage.HideTitelBar = true;
                VUSERHighLightPanel.Visible = false;
                currentPage.BackgroundImageName = string.Empty;
                RefreshVUSER();
            }
        }

        /// <summary>
        /// Runs on every Application.Idle, that is, whenever the message queue empties. The Clear
        /// button therefore follows the grid row count without each edit having to update it.
        /// </summary>
        private void handleVUSERPage(object sender, EventArgs e)
        {
            buttonVUSERClear.Enabled = dataGridViewVUSERElements.Rows.Count > 0;
        }
        #endregion

        private void RegisterEventHandlers()
        {
            Application.Idle += handleVUSERPage;
        }

        private void handleProjectSaveProperty(object sender, EventArgs e)
        {
            // Save All is disabled while the stored current path names a directory and enabled for
            // any other path.
            string currentFilePath = OEM_KS98.Properties.Settings.Default.CurrentFilePath;
            if (m_FileController.IsDirectory(currentFilePath))
            {
                saveAllToolStripMenuItem.Enabled = false;
            }
            else
            {
                saveAllToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Refreshing Current Page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxVUSERPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds only when the model's page differs from the selection, so selecting the
            // page that is already shown does no work.
            if (m_VUSER.CurrentPageNumber != comboBoxVUSERPage.SelectedIndex)
            {
                RefreshVUSER();
            }
        }

        /// <summary>
        /// Rebuilds the preview in this order: radio state, old picture boxes removed, background
        /// loaded, each of the 16 elements' two state boxes added at their image size, then panel
        /// height and location set from the bar flags, and finally icons reordered for the current
        /// state.
        /// </summary>
        private void RefreshVUSERPanel()
        {
            VUSERPanel.BackColor = mainAreaBackground.BackColor;

            m_VUSER.SetCurrentPage(comboBoxVUSERPage.SelectedIndex);
            Page currentPage = m_VUSER.GetCurrentPage();

            if (currentPage.RadioState.Equals(Element.ColStateOn))
            {
                radioButtonStateON.Checked = true;
            }
            else
            {
                radioButtonStateOFF.Checked = true;
            }

            // Old boxes must go before the current page's boxes are added; otherwise boxes from
            // the page shown before would stay on the panel.
            RemoveControls(VUSERPanel, typeof(PictureBox));

            VUSERHighLightPanel.Visible = false;

            string backgroundimagepath = m_VUSER.fileManager.GetPath(currentPage.BackgroundImageName);
            if (!backgroundimagepath.Equals(string.Empty))
            {
                // Image.FromFile keeps the file locked until the image is disposed. Copying it
                // into a new Bitmap and disposing the original lets the file be replaced or
                // deleted while the preview still shows it.
                using(Image image = Image.FromFile(backgroundimagepath))
                {
                    Bitmap backgroundimage = new Bitmap(image);
                    VUSERPanel.BackgroundImage = backgroundimage;
                }
            }
            else
            {
                VUSERPanel.BackgroundImage = null;
            }

            VUSERPanel.Update();
            // Row i is the element index, 0 to 15. Column j is the state: 0 for off and 1 for on,
            // matching the NameOFF/NameON mapping in the Delete key handler.
            for (int i = 0; i < Page.ImageTableMaxRow; ++i)
            {
                for (int j = 0; j < Page.ImageTableMaxColumn; ++j)
                {
                    PictureBox picturebox = currentPage.GetPictureBox(i, j);
                    if (picturebox != null)
                    {
                        if (picturebox.Image != null)
                        {
                            // The box is sized to its image, so the highlight and the clickable
                            // area match what is drawn.
                            picturebox.Width = picturebox.Image.Width;
                            picturebox.Height = picturebox.Image.Height;
                        }

                        // A transparent back color lets the panel background show around the
                        // image.
                        picturebox.BackColor = Color.Transparent;
                        VUSERPanel.Controls.Add(picturebox);
                    }
                }
            }

            panelColorMain.Show();
            headerLineBackground.Show();

            Point newpoint = VUSERPanel.Location;
            int newheight = VUSERPanel.Height;

            // Height and location by bar flags: nothing hidden gives 181 at PreviewTitelShow; both
            // hidden gives 240 at PreviewDefaultShow; only the title bar hidden gives 206 at
            // PreviewStatusShow; only the status bar hidden gives 240 at PreviewDefaultShow. The
            // check boxes are updated only when at least one bar is hidden.
            if (currentPage.HideStatusBar || currentPage.HideTitelBar)
            {
                checkBoxVUSERHideStatusBar.Checked = currentPage.HideStatusBar;
                checkBoxVUSERHideTitelBar.Checked = currentPage.HideTitelBar;

                if (currentPage.HideTitelBar)
                {
                    if (currentPage.HideStatusBar)
                    {
                        newheight = VUSER.PreviewDefaultHeight;
                        newpoint = m_VUSER.PreviewDefaultShow;
                    }
                    else
                    {
                        newheight = 206;
                        newpoint = m_VUSER.PreviewStatusShow;
                    }
                }
                else
                {
                    newheight = VUSER.PreviewDefaultHeight;
                    newpoint = m_VUSER.PreviewDefaultShow;
                }
            }
            else
            {
                newheight = 181;
                newpoint = m_VUSER.PreviewTitelShow;
            }

            // When growing, the panel moves first and is then resized; when shrinking, it is
            // resized first and then moved. For example, going from 181 to 240 sets the location
            // before the height.
            if (newheight >= VUSERPanel.Height)
            {
                VUSERPanel.Location = newpoint;
                VUSERPanel.Height = newheight;
            }
            else
            {
                VUSERPanel.Height = newheight;
                VUSERPanel.Location = newpoint;
            }

            SortVUserPageIconsByCurrentStateMode();
            m_VUSER.RefreshFileManager();
        }

        /// <summary>
        /// Walks the control tree depth-first with an explicit stack. It matches the exact type
        /// only, so subclasses do not match, and it does not descend into matched controls. Matches
        /// are collected first and removed after the walk, because removing during the foreach
        /// would change the Controls collection being enumerated.
        /// </summary>
        private void RemoveControls(Control control, Type type)
        {
            List<Control> removedControls = new List<Control>();
            Stack<Control> stack = new Stack<Control>();
            stack.Push(control);
            while (stack.Count > 0)
            {
                var ctrl = stack.Pop();
                foreach (Control c in ctrl.Controls)
                {
                    if (c.GetType() == type)
                    {
                        removedControls.Add(c);
                    }
                    else
                    {
                        if (c.HasChildren)
                        {
                            stack.Push(c);
                        }
                    }
                }
            }

            foreach (Control ctrl in removedControls)
            {
                control.Controls.Remove(ctrl);
            }
        }

        /// <summary>
        /// Refreshing VUSER
        /// </summary>
        private void RefreshVUSER()
        {
            // Does nothing until m_VUSER is set. It keeps the grid's scroll position, rebuilds the
            // rows, turns the two image cells of each row into combo boxes of image IDs, syncs the
            // bar check boxes and the background combo box, then rebuilds the preview.
            if (m_VUSER != null)
            {
                m_VUSER.SetCurrentPage(comboBoxVUSERPage.SelectedIndex);
                if (m_VUSER.GetCurrentPage().getLastClickedPicturebox() == null)
                {
                    VUSERHighLightPanel.Visible = false;
                }

                int gridViewRowPosition = 0;
                // Rows.Clear resets scrolling, so the first visible row is saved here and restored
                // after the rows are rebuilt. A value of 0 or below keeps position 0.
                if (dataGridViewVUSERElements.FirstDisplayedScrollingRowIndex > 0)
                {
                    gridViewRowPosition = dataGridViewVUSERElements.FirstDisplayedScrollingRowIndex;
                }

                dataGridViewVUSERElements.Rows.Clear();
                string[] imageIDs = UpdatePossibleVUSERDropdownImageOptions();
                List<string[]> rows = m_VUSER.GetGridViewRowsFromPage(m_VUSER.GetCurrentPage().Number);

                checkBoxVUSERHideStatusBar.Checked = m_VUSER.GetStatusBarPropertyFromPage(m_VUSER.GetCurrentPage().Number);
                checkBoxVUSERHideTitelBar.Checked = m_VUSER.GetTitelBarPropertyFromPage(m_VUSER.GetCurrentPage().Number);

                for (int rowIndex = 0; rowIndex < rows.Count; ++rowIndex)
                {
                    string[] fileDescriptions = rows[rowIndex];

                    // Each row gets its own fresh combo box cells for cells 1 and 2, the off and
                    // on image columns. The items are filled before the value is set, so the
                    // stored name is offered as a choice. The row is built with these cells before
                    // it is added (Mono's Cells[i] setter inserts a cell instead of replacing it).
                    DataGridViewComboBoxCell dataGridViewComboBoxFileAttr2 = new DataGridViewComboBoxCell();
                    dataGridViewComboBoxFileAttr2.Items.AddRange(imageIDs);
                    DataGridViewComboBoxCell dataGridViewComboBoxFileAttr = new DataGridViewComboBoxCell();
                    dataGridViewComboBoxFileAttr.Items.AddRange(imageIDs);
                    DataGridViewRow row = new DataGridViewRow();
                    row.Cells.AddRange(new DataGridViewTextBoxCell(), dataGridViewComboBoxFileAttr, dataGridViewComboBoxFileAttr2, new DataGridViewTextBoxCell(), new DataGridViewTextBoxCell());
                    row.SetValues(fileDescriptions);
                    dataGridViewVUSERElements.Rows.Add(row);
                }

                dataGridViewVUSERElements.ClearSelection();
                // The background list is refilled on each refresh. An item is selected only when
                // the page's background name is among the image IDs; otherwise nothing is
                // selected.
                comboBoxVUSERBackgroundImage.Items.Clear();
                if (m_VUSER.GetCurrentPage().BackgroundImageName.Equals(string.Empty))
                {
                    comboBoxVUSERBackgroundImage.SelectedIndex = -1;
                    comboBoxVUSERBackgroundImage.DropDownHeight = 106;
                }

                if (imageIDs.Length != 0)
                {
                    comboBoxVUSERBackgroundImage.Items.AddRange(imageIDs);
                }

                string currentBackground = m_VUSER.GetCurrentPage().BackgroundImageName;
                if (comboBoxVUSERBackgroundImage.Items.Contains(currentBackground))
                {
                    int index = comboBoxVUSERBackgroundImage.Items.IndexOf(currentBackground);
                    comboBoxVUSERBackgroundImage.SelectedIndex = index;
                }

                m_VUSER.RefreshFileManager();
                dataGridViewVUSERElements.FirstDisplayedScrollingRowIndex = gridViewRowPosition;
                RefreshVUSERPanel();
            }
        }

        /// <summary>
        /// Commits a dirty cell at once, so picking a combo box entry raises CellValueChanged
        /// immediately instead of only when the cell loses focus.
        /// </summary>
        private void dataGridViewVUSERElements_CurrentCellStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewVUSERElements.IsCurrentCellDirty)
            {
                dataGridViewVUSERElements.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridViewVUSERElements_CellValueChangedOnEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell dataGridViewCell = dataGridViewVUSERElements.CurrentCell;
            if (dataGridViewCell != null)
            {
                Page currentPage = m_VUSER.GetCurrentPage();
                if (currentPage != null)
                {
                    // The element index is the current cell's row.
                    int elementIndex = dataGridViewCell.RowIndex;
                    PictureBox pictureboxON = currentPage.GetPictureBox(elementIndex, 1);
                    PictureBox pictureboxOFF = currentPage.GetPictureBox(elementIndex, 0);
                    // The box shown for the element is chosen by the page's radio state: the off
                    // box in the "ColStateOff" state, otherwise the on box.
                    PictureBox picturebox = currentPage.RadioState.Equals(Element.ColStateOff) ? pictureboxOFF : pictureboxON;

                    SetValidPictureboxCoordinates(elementIndex, pictureboxON, pictureboxOFF);

                    if (picturebox != null)
                    {
                        // The row is selected and highlighted only when the grid holds all 16
                        // rows; with fewer rows the selection is cleared instead.
                        if (dataGridViewVUSERElements.Rows.Count == Page.ImageTableMaxRow)
                        {
                            dataGridViewVUSERElements.Rows[dataGridViewCell.RowIndex].Selected = true;
                            SetPictureBoxHighlight(picturebox);
                        }
                        else
                        {
                            dataGridViewVUSERElements.ClearSelection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes an element's stored position back to the grid and the page. The box size is taken
        /// as the larger of the two states, for example an on box of 40×20 and an off box of 32×30
        /// give 40×30. Grid and model are updated only when both coordinates are non-negative.
        /// </summary>
        private void SetValidPictureboxCoordinates(int ElementIndex, PictureBox PictureboxONState, PictureBox PictureboxOFFState)
        {
            Element element = m_VUSER.GetCurrentPage().GetElementAt(ElementIndex);
            int posx = element.PosX;
            int posy = element.PosY;

            int parentPanelLeft = VUSERPanel.Left;
            int parenPanelTop = VUSERPanel.Top;
            int parentPanelWidth = VUSERPanel.Width;
            int parentPanelHeight = VUSERPanel.Height;

            int pictureboxWidth = 0;
            int pictureboxHeight = 0;
            if (PictureboxONState != null)
            {
                pictureboxWidth = PictureboxONState.Width;
                pictureboxHeight = PictureboxONState.Height;
            }

            if (PictureboxOFFState != null)
            {
                if (PictureboxOFFState.Width > pictureboxWidth)
                {
                    pictureboxWidth = PictureboxOFFState.Width;
                }

                if (PictureboxOFFState.Height > pictureboxHeight)
                {
                    pictureboxHeight = PictureboxOFFState.Height;
                }
            }

            if (posx >= 0 && posy >= 0)
            {
                dataGridViewVUSERElements.Rows[ElementIndex].Cells[Element.ColPosX].Value = posx;
                dataGridViewVUSERElements.Rows[ElementIndex].Cells[Element.ColPosY].Value = posy;
                m_VUSER.GetCurrentPage().UpdateElementPos(ElementIndex, posx, posy);
            }
        }

        /// <summary>
        /// Responds to a new image choice in a state column. Column index 2 sets the on image name
        /// and column 1 the off image name. The picture box slot used afterwards is
        /// CurrentRowIndex/CurrentColumnIndex, which CellClick sets, so that click must come before
        /// this change.
        /// </summary>
        private void dataGridViewVUSERElements_ComboboxCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxCell combobox = dataGridViewVUSERElements.CurrentCell as DataGridViewComboBoxCell;
            if (combobox != null)
            {
                string StateName = dataGridViewVUSERElements.Columns[e.ColumnIndex].Name;

                if (StateName.Equals(Element.ColStateOff) || StateName.Equals(Element.ColStateOn))
                {
                    int x = combobox.RowIndex;
                    int y = combobox.ColumnIndex;
                    string value = combobox.Value != null ? combobox.Value.ToString() : string.Empty;
                    if (y == Element.IndexNameON)
                    {
                        m_VUSER.GetCurrentPage().UpdateElementNameON(x, value);
                    }
                    else if (y == Element.IndexNameOFF)
                    {
                        m_VUSER.GetCurrentPage().UpdateElementNameOFF(x, value);
                    }

                    // A non-empty name loads the image and places it. An empty name removes the
                    // cell's box and clears the highlight.
                    if (!value.Equals(string.Empty))
                    {
                        m_VUSER.RefreshFileManager();
                        string path = m_VUSER.getPathFromElementID(value);

                        if (File.Exists(path))
                        {
                            Bitmap bitmap;
                            // The image is copied into a Bitmap so the source file is not kept
                            // locked.
                            using (Image image = Image.FromFile(path))
                            {
                                bitmap = new Bitmap(image);
                            }

                            PictureBox picturebox;
                            // An existing box gets the new image and size, and
                            // DeleteSingleCellEntryAndUpdateView then takes it off the panel and
                            // the page. The lines below store it and add it to the panel again.
                            if (m_VUSER.GetCurrentPage().PictureBoxExistsInCell(m_VUSER.CurrentRowIndex,
                                m_VUSER.CurrentColumnIndex))
                            {
                                picturebox = m_VUSER.GetCurrentPage().GetPictureBox(m_VUSER.CurrentRowIndex,
                                    m_VUSER.CurrentColumnIndex);
                                picturebox.Image = bitmap;
                                picturebox.Width = bitmap.Width;
                                picturebox.Height = bitmap.Height;
                                DeleteSingleCellEntryAndUpdateView(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
                            }
                            else
                            {
                                picturebox = createVUserPicture(bitmap, m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
                            }

                            m_VUSER.GetCurrentPage().SetPictureBox(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex, picturebox);
                            VUSERPanel.Controls.Add(picturebox);

                            // Only a box whose column matches the page's current state is brought
                            // to the front, so the shown state's icon lies above the other state's
                            // icon.
                            if (StateName.Equals(m_VUSER.GetCurrentPage().RadioState))
                            {
                                picturebox.BringToFront();
                            }
                        }
                    }
                    else
                    {
                        DeleteSingleCellEntryAndUpdateView(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
                        ResetPictureBoxHighlight();
                    }
                }
            }
        }

        /// <summary>
        /// If both image names of the element are empty, the element is first reset to its default.
        /// Then the panel control whose Name equals the stored box's name is removed, along with
        /// the page's reference to it. Names take the "row_col" form the Delete key handler parses,
        /// for example "3_1".
        /// </summary>
        private void DeleteSingleCellEntryAndUpdateView(int row, int col)
        {
            Page currentPage = m_VUSER.GetCurrentPage();
            Element element = currentPage.GetElementAt(row);
            if (element.NameON.Equals(string.Empty) && element.NameOFF.Equals(string.Empty))
            {
                currentPage.ReplaceElementAt(row, currentPage.SetAsDefaultElement(row));
            }

            if (currentPage.PictureBoxExistsInCell(row, col))
            {
                PictureBox picturebox = m_VUSER.GetCurrentPage().GetPictureBox(row, col);
                if (picturebox != null)
                {
                    foreach (PictureBox picture in VUSERPanel.Controls.OfType<PictureBox>())
                    {
                        if (picture.Name.Equals(picturebox.Name))
                        {
                            VUSERPanel.Controls.Remove(picture);
                            m_VUSER.GetCurrentPage().RemovePictureBox(row, col);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update Data Grid with new position coordinates
        /// </summary>
        /// <param name="PosX"></param>
        /// <param name="PosY"></param>
        private void UpdateSelectedPictureBoxCoordinates(int PosX, int PosY)
        {
            // Moves the selected element: it updates the element's stored position, grid cells 3
            // and 4, and both state boxes. The on and off images therefore always share one
            // location.
            Page currentPage = m_VUSER.GetCurrentPage();
            if (currentPage != null)
            {
                Element currentElement = currentPage.GetElementAt(m_VUSER.CurrentRowIndex);
                currentElement.PosX = PosX;
                currentElement.PosY = PosY;
                currentPage.ReplaceElementAt(m_VUSER.CurrentRowIndex, currentElement);

                dataGridViewVUSERElements.Rows[m_VUSER.CurrentRowIndex].Cells[Element.IndexPosX].Value = PosX;
                dataGridViewVUSERElements.Rows[m_VUSER.CurrentRowIndex].Cells[Element.IndexPosY].Value = PosY;

                if (currentPage.GetPictureBox(m_VUSER.CurrentRowIndex, 0) != null)
                {
                    currentPage.GetPictureBox(m_VUSER.CurrentRowIndex, 0).Location = new Point(PosX, PosY);
                }

                if (currentPage.GetPictureBox(m_VUSER.CurrentRowIndex, 1) != null)
                {
                    currentPage.GetPictureBox(m_VUSER.CurrentRowIndex, 1).Location = new Point(PosX, PosY);
                }
            }
        }

        private void buttonVUSERFileManage_Click(object sender, EventArgs e)
        {
            m_VUSER.RefreshFileManager();
            // The file manager dialog is modal. After it closes, its file manager and image path
            // are taken over, selections whose images no longer exist are dropped, and then the
            // view is rebuilt.
            VUserFileManagerView fileManagerView = new VUserFileManagerView(m_VUSER, m_FileController.getImagePath());
            fileManagerView.ShowDialog();
            m_VUSER.fileManager = fileManagerView.fileManager;
            m_FileController.SetImagePath(fileManagerView.GetImagePath());
            m_VUSER.RemoveSelectedImagesIfNotExist();
            RefreshVUSER();
        }

        /// <summary>
        /// Funktion für Menübutton "Save All"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = Resource1.IDS_MSG_SAVEPROJECT_UNDER + " " + m_FileController.GetCurrentFilePath() + "?";
            string title = Resource1.IDS_MSG_SAVEPROJECT + "?";
            // Yes saves to the current path with saveAll(false). No closes without saving and
            // Cancel keeps the form open.
            DialogResult result = MessageBox.Show(text, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
            if (result.Equals(DialogResult.Yes))
            {
                saveAll(false);
            }
            // FormShouldBeClosed is true for Yes or No and false for Cancel.
            FormShouldBeClosed = result.Equals(DialogResult.No) ? true : (result.Equals(DialogResult.Yes) ? true : false);
        }

        private void writeVUSERImages()
        {
            writeVUSERImages(CommunicationType.All);
        }

        /// <summary>
        /// Packs the images into one block. Each file whose UseType is "Yes" or "No" becomes an
        /// entry of a 16-byte zero-padded name, a 4-byte length and the image bytes, in GetFiles
        /// order. The length counts the header, so 1000 image bytes give a length of 1020.
        /// BitConverter writes it in machine byte order, which is little-endian on Windows x86/x64.
        /// </summary>
        private void writeVUSERImages(CommunicationType communicationType)
        {
            ImageConverter converter = new ImageConverter();
            byte[] output = null;
            /*
             *  File header:
             *  16 byte file name without extension, zero terminated
             *  4 byte  length of the entry
             */
            foreach (KeyValuePair<string, FileSpec> currentPair in m_VUSER.fileManager.GetFiles)
            {
                if (currentPair.Value.UseType.Equals("Yes") || currentPair.Value.UseType.Equals("No"))
                {
                    int MaxByteBuffer = Statics.TYP_KS98_2_VUSER_IMAGE_NAME_SIZE;
                    // Each character is cast to a byte, keeping only its low 8 bits, and a
                    // terminating zero is appended. "pump_on" gives 8 bytes. Only the first 16
                    // bytes fit the buffer, so a name of 16 or more characters is cut to 16
                    // characters without the zero; the reader ends the name there.
                    byte[] name = Path.GetFileNameWithoutExtension(currentPair.Value.Name)
                        .Concat("\0")
                        .Take(MaxByteBuffer)
                        .ToArray()
                        .Select(c => (byte)c)
                        .ToArray();

                    //Register definition
                    byte[] namebuffer = Enumerable.Repeat<byte>(0, MaxByteBuffer).ToArray();

                    //Map data in defined register
                    System.Buffer.BlockCopy(name, 0, namebuffer, 0, name.Length);

                    using (Bitmap bitmap = new Bitmap(currentPair.Value.Path))
                    {
                        // ImageConverter turns the bitmap into its encoded image bytes, and these
                        // make up the entry's payload.
                        byte[] bytes = (byte[])converter.ConvertTo(bitmap, typeof(byte[]));
                        int length = MaxByteBuffer + Statics.TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE + bytes.Length;

                        byte[] length32bitsInBytes = BitConverter.GetBytes(length);
                        byte[] filecontent = new byte[length];

                        //Map data in defined register address
                        System.Buffer.BlockCopy(namebuffer, 0, filecontent, 0, namebuffer.Length);

                        System.Buffer.BlockCopy(length32bitsInBytes, 0, filecontent, namebuffer.Length, Statics.TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE);
                        System.Buffer.BlockCopy(bytes, 0, filecontent, namebuffer.Length + Statics.TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE, bytes.Length);

                        // The first entry becomes the block as it is. Each later entry is appended
                        // by allocating a new array and copying the old block and the entry into
                        // it, so the block is rebuilt once per image.
                        if (output == null)
                        {
                            output = filecontent.ToArray();
                            continue;
                        }

                        byte[] outputarr = output.ToArray();
                        output = new byte[outputarr.Length + filecontent.Length];
                        System.Buffer.BlockCopy(outputarr, 0, output, 0, outputarr.Length);
                        System.Buffer.BlockCopy(filecontent, 0, output, outputarr.Length, filecontent.Length);
                    }
                }
            }

            //Fail save if no images exist on page
            if (output == null)
            {
                // With no entries, the block is four bytes of 0xFF, so something is always
                // written.
                output = new byte[4];
                Buffer.SetByte(output, 0, 255);
                Buffer.SetByte(output, 1, 255);
                Buffer.SetByte(output, 2, 255);
                Buffer.SetByte(output, 3, 255);
            }

            // An odd-length block gets one 0xFF byte appended, so the length written is always
            // even. For example, 1021 bytes become 1022.
            if (output.Length % 2 == 1)
            {
                byte[] outputarr = output.ToArray();
                byte[] lastbuffer = { 255 };
                output = new byte[outputarr.Length + 1];
                System.Buffer.BlockCopy(outputarr, 0, output, 0, outputarr.Length);
                System.Buffer.BlockCopy(lastbuffer, 0, output, outputarr.Length, 1);
            }

            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_WRITE_VUSER);
            SetProgressBarValue(0f);
            progressBarReadWrite.Show();
            // DoEvents lets the progress bar paint before the blocking write call below.
            Application.DoEvents();

            Response response = m_tCom.writeTestImageData(Statics.START_VUSER_DATA_ADDRESS, output, communicationType);

            // Only for CommunicationType.All is the bar hidden and a result message shown. On
            // failure the method returns after the error message without reaching
            // ResetProgressBar; other types just reset the bar.
            if (communicationType.Equals(CommunicationType.All))
            {
                progressBarReadWrite.Hide();
                if (!response.success)
                {
                    showError(Statics.getErrorMessageFromCode(response.errorCode));
                    return;
                }

                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }
            ResetProgressBar();
        }

        private void dataGridViewVUSERElements_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on headers give negative indices and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            string StateName = dataGridViewVUSERElements.Columns[e.ColumnIndex].Name;
            dataGridViewVUSERElements.ClearSelection();
            dataGridViewVUSERElements.Rows[e.RowIndex].Selected = true;
            if (!StateName.Equals(string.Empty))
            {
                if (StateName.Equals(Element.ColStateOff) || StateName.Equals(Element.ColStateOn))
                {
                    if (e.RowIndex >= 0)
                    {
                        SortVUserPageIconsByCurrentStateMode();

                        // The grid column is shifted by one to give the state index: column 1
                        // (off) gives 0 and column 2 (on) gives 1. The combo box handler later
                        // uses these as the picture box slot.
                        m_VUSER.CurrentRowIndex = e.RowIndex;
                        m_VUSER.CurrentColumnIndex = e.ColumnIndex - 1;

                        Page currentPage = m_VUSER.GetCurrentPage();
                        if (currentPage != null)
                        {
                            PictureBox picturebox = currentPage.GetPictureBox(m_VUSER.CurrentRowIndex, m_VUSER.CurrentColumnIndex);
                            // A box is highlighted only if it exists and its column matches the
                            // page's current state; otherwise any highlight is removed.
                            if (picturebox != null && StateName.Equals(m_VUSER.GetCurrentPage().RadioState))
                            {
                                SetPictureBoxHighlight(picturebox);
                            }
                            else
                            {
                                ResetPictureBoxHighlight();
                            }
                        }
                    }
                }
            }
        }

        private void comboBoxVUSERBackgroundImage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The page's background is cleared first, so if the file is missing the page is left
            // with no background. On success only the file name is stored, not the full path.
            string path = m_VUSER.fileManager.GetPath(comboBoxVUSERBackgroundImage.SelectedItem.ToString());
            Page currentPage = m_VUSER.GetCurrentPage();
                    
            VUSERPanel.BackgroundImage = null;
            currentPage.BackgroundImageName = string.Empty;
            if (System.IO.File.Exists(path))
            {
                Bitmap image;
                using (Image tempImage = Image.FromFile(path))
                {
                    image = new Bitmap(tempImage);
                }

                VUSERPanel.BackgroundImage = image;
                VUSERPanel.BackgroundImageLayout = ImageLayout.None;
                currentPage.BackgroundImageName = System.IO.Path.GetFileName(path);
            }
        }

        private void checkBoxVUSERPropertiesStatusBar_Click(object sender, EventArgs e)
        {
            // Hiding the status bar also hides the title bar. Together with the title bar handler,
            // this means these check boxes never leave the status bar hidden while the title bar
            // is shown.
            if (checkBoxVUSERHideStatusBar.Checked)
            {
                checkBoxVUSERHideTitelBar.Checked = true;
            }

            checkBoxVUSERHideTitelBar.Checked = checkBoxVUSERHideTitelBar.Checked;

            // Both flags are written to the page model before the refresh, because RefreshVUSER
            // reads the check boxes back from the model.
            m_VUSER.SetStatusBarPropertyFromPage(m_VUSER.GetCurrentPage().Number, checkBoxVUSERHideStatusBar.Checked);
            m_VUSER.SetTitelBarPropertyFromPage(m_VUSER.GetCurrentPage().Number, checkBoxVUSERHideTitelBar.Checked);
            RefreshVUSER();
        }

        private void checkBoxVUSERPropertiesTitelBar_Click(object sender, EventArgs e)
        {
            // Showing the title bar again also shows the status bar, the reverse of the rule in
            // the status bar handler.
            if (!checkBoxVUSERHideTitelBar.Checked)
            {
                checkBoxVUSERHideStatusBar.Checked = false;
            }

            checkBoxVUSERHideStatusBar.Checked = checkBoxVUSERHideStatusBar.Checked;
            checkBoxVUSERHideTitelBar.Checked = checkBoxVUSERHideTitelBar.Checked;

            m_VUSER.SetStatusBarPropertyFromPage(m_VUSER.GetCurrentPage().Number, checkBoxVUSERHideStatusBar.Checked);
            m_VUSER.SetTitelBarPropertyFromPage(m_VUSER.GetCurrentPage().Number, checkBoxVUSERHideTitelBar.Checked);
            RefreshVUSER();
        }

        private void radioButtonStateON_Click(object sender, EventArgs e)
        {
            // Switching the state triggers a refresh, which reorders the page's icons for the new
            // state.
            m_VUSER.GetCurrentPage().RadioState = Element.ColStateOn;
            RefreshVUSER();
        }

        private void radioButtonStateOFF_Click(object sender, EventArgs e)
        {
            m_VUSER.GetCurrentPage().RadioState = Element.ColStateOff;
            RefreshVUSER();
        }

        private void SettingsMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Deletes the last clicked image. Its box name is parsed as "row_col", for example
                // "5_0", which gives row 5 in the off state. Convert.ToInt32 throws a
                // FormatException if the name does not have that form.
                PictureBox pictureboxClone = m_VUSER.GetCurrentPage().getLastClickedPicturebox();
                if (pictureboxClone != null)
                {
                    int rowIndex = Convert.ToInt32(pictureboxClone.Name.Split('_')[0]);
                    int columnIndex = Convert.ToInt32(pictureboxClone.Name.Split('_')[1]);
                    Page currentPage = m_VUSER.GetCurrentPage();
                    Element currentelement = currentPage.GetElementAt(rowIndex);
                    if (columnIndex == 0)
                    {
                        currentelement.NameOFF = string.Empty;
                    }
                    else if (columnIndex == 1)
                    {
                        currentelement.NameON = string.Empty;
                    }

                    currentPage.SetPictureBox(rowIndex, columnIndex, null);
                    currentPage.ReplaceElementAt(rowIndex, currentelement);

                    // An element with neither image name left is replaced by its default element.
                    if (currentelement.NameON.Equals(string.Empty) && currentelement.NameOFF.Equals(string.Empty))
                    {
                        currentPage.ReplaceElementAt(rowIndex, m_VUSER.GetCurrentPage().SetAsDefaultElement(rowIndex));
                    }

                    RefreshVUSER();
                }
            }
        }

        private void panelVUSER_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel forgets the last clicked box, so the Delete key no longer acts on
            // it.
            m_VUSER.GetCurrentPage().SetLastClickedPicturebox(null);
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Yes saves through saveAll(true) before Init(true) starts a new project; No starts
            // one without saving; Cancel does nothing.
            DialogResult result = MessageBox.Show("Bisheriges Project " + m_FileController.GetCurrentFilePath() + " speichern?", Resource1.IDS_FILE_NEW_PROJECT_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
            if (result == DialogResult.Yes || result == DialogResult.No)
            {
                if (result == DialogResult.Yes)
                {
                    saveAll(true);
                }

                Init(true);
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveAll(true);
        }

        private void OpenRecentProject(object sender, EventArgs e)
        {
            ToolStripMenuItem p = sender as ToolStripMenuItem;
            // The menu item's text is used as the project file path, which loadAll then opens.
            m_FileController.SetProjectFilePath(p.Text);
            loadAll(false, true);
        }
        #endregion

        private void VUSERPanel_Click(object sender, EventArgs e)
        {
            // Clicking the empty panel removes the current highlight.
            ResetPictureBoxHighlight();
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose (disposing is true), not from
            // the finalizer path.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
