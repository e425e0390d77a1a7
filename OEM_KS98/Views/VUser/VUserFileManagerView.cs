/*
 * Shows the page model's GIF files in a three-column list and lets the user add and remove them.
 * The constructor fills its own FileManager through SetFiles from the VUSER's files and draws the
 * list. Add and Remove change only that FileManager, then rebuild the list from it, so the list
 * always shows the FileManager's contents. The caller reads fileManager and GetImagePath once the
 * dialog closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.src.Data;
using OEM_KS98.src.Model.Data;

namespace OEM_KS98.Views.VUser
{
    /// <summary>
    /// Lists the GIF files the user pages can use and lets the user add and remove them. It works
    /// on a copy of the page model's files in fileManager, which the caller takes over once the
    /// dialog is closed, together with GetImagePath (the folder files were last added from).
    /// </summary>
    public class VUserFileManagerView : Form
    {
        /// <summary>
        /// Holds the edits made in this dialog; the caller reads it after the dialog closes.
        /// </summary>
        public FileManager fileManager;

        /// <summary>
        /// Folder the add dialog opens in; it changes after each add that picks files.
        /// </summary>
        private string m_imagePath;
        private readonly ListView listViewFiles = new ListView();

        public VUserFileManagerView(VUSER vuser, string imagePath)
        {
            fileManager = new FileManager();
            fileManager.SetFiles(vuser.fileManager.GetFiles);
            m_imagePath = imagePath;

            Text = "File manager";
            ClientSize = new Size(560, 330);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            listViewFiles.View = View.Details;
            listViewFiles.FullRowSelect = true;
            listViewFiles.HideSelection = false;
            listViewFiles.MultiSelect = true;
            listViewFiles.Columns.Add("Name", 140);
            listViewFiles.Columns.Add("Path", 330);
            listViewFiles.Columns.Add("Used", 60);
            listViewFiles.SetBounds(10, 10, 540, 270);
            listViewFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            Button buttonAdd = new Button { Text = "Add...", Location = new Point(10, 292) };
            Button buttonRemove = new Button { Text = "Remove", Location = new Point(95, 292) };
            Button buttonClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(475, 292) };
            buttonAdd.Anchor = buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAdd.Click += buttonAdd_Click;
            buttonRemove.Click += buttonRemove_Click;

            Controls.AddRange(new Control[] { listViewFiles, buttonAdd, buttonRemove, buttonClose });
            CancelButton = buttonClose;

            refreshList();
        }

        /// <summary>
        /// Returns the folder of the first file in the last add, or the constructor's imagePath if
        /// nothing was added.
        /// </summary>
        public string GetImagePath()
        {
            return m_imagePath;
        }

        /// <summary>
        /// Clears the list and rebuilds it from fileManager. Rebuilding in full keeps the rows in
        /// step after any add or remove, without tracking which rows changed.
        /// </summary>
        private void refreshList()
        {
            // Holds repainting until EndUpdate, so clearing and refilling draws once.
            listViewFiles.BeginUpdate();
            listViewFiles.Items.Clear();
            foreach (FileSpec file in fileManager.GetFiles.Values)
            {
                // SubItems 0..2 are Name, Path and UseType, as FileManager.RemoveFile reads them.
                listViewFiles.Items.Add(new ListViewItem(new string[] { file.Name, file.Path, file.UseType }));
            }
            listViewFiles.EndUpdate();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "GIF (*.gif)|*.gif";
                dialog.Multiselect = true;
                // Only a folder that still exists is offered as the starting folder; otherwise the
                // dialog picks its own.
                if (!string.IsNullOrEmpty(m_imagePath) && Directory.Exists(m_imagePath))
                {
                    dialog.InitialDirectory = m_imagePath;
                }
                // A cancelled dialog adds nothing and returns before the list is rebuilt.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                foreach (string file in dialog.FileNames)
                {
                    string name = Path.GetFileName(file);
                    // Files are keyed by name alone. A second file called pump.gif from another
                    // folder is skipped, and the entry already listed is kept.
                    if (fileManager.FileNameExists(name))
                    {
                        continue;
                    }
                    // New files start with UseType "No", which the Used column shows.
                    fileManager.AddFileSpec(new FileSpec { Name = name, Path = file, UseType = "No" });
                }
                // The next add starts in the folder of the first picked file.
                if (dialog.FileNames.Length > 0)
                {
                    m_imagePath = Path.GetDirectoryName(dialog.FileNames[0]);
                }
            }
            refreshList();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Each selected row goes to RemoveFile as its ListViewItem, which reads the row's
            // Name, Path and UseType subitems.
            foreach (ListViewItem item in listViewFiles.SelectedItems)
            {
                fileManager.RemoveFile(item);
            }
            refreshList();
        }
    }
}
