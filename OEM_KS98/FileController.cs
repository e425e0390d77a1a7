/*
 * Reads and writes the settings text file, image files and zipped project archives, and reports
 * most failures through the settings view's showError. Loading reads the whole settings file and
 * parses its key=value lines into a 4 by 10 color table, writing the resolved logo, start-screen
 * and icon paths straight into the settings view's fields. Saving goes the other way: one builder
 * produces either a 5-line colors-only file or an 18-line full file, and saveAll writes every
 * image plus that file and then hands the export folder to vUSER.Export. CreateZipDirectory packs
 * the temporary export folder into the user project file, and ExtractToDirectory unpacks an .O98
 * project back into it. Init must run before any method that uses the path handle, because the
 * constructor only stores the settings view.
 */
using OEM_KS98.Data;
using OEM_KS98.Views.Settings;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OEM_KS98 {
    class FileController {

        /// <summary>
        /// Receives the asset paths parsed from a settings file and displays the errors this class
        /// reports.
        /// </summary>
        public SettingsMain m_settingsMain { get; set; }
        /// <summary>
        /// Created in Init rather than in the constructor, so any path-dependent call made before
        /// Init throws a NullReferenceException.
        /// </summary>
        private src.Controller.PathHandle m_pathHandle;

        public FileController(SettingsMain settingsMain) {
            m_settingsMain = settingsMain;
        }

        /// <summary>
        /// Builds and initializes the path handle, then copies the user project path into the
        /// CurrentFilePath application setting.
        /// </summary>
        public void Init() {
            m_pathHandle = new src.Controller.PathHandle();
            m_pathHandle.Init();
            
            Properties.Settings.Default.CurrentFilePath = m_pathHandle.GetUserProjectPath();
        }

        public void SetProjectFilePath(string filePath) {
            m_pathHandle.SetUserProjectFilePath(filePath);
        }

        public string GetProjectPath() {
            return m_pathHandle.GetUserProject();
        }

        /// <summary>
        /// Any exception from reading or parsing, such as a missing file, a non-numeric color or a
        /// line without '=', is shown with its message and null is returned. An unknown key found
        /// by the parser also yields null, after the parser has shown its own syntax error.
        /// </summary>
        public Color[,] loadAndSetColors(String path) {
            try {
                using (StreamReader sr = new StreamReader(path)) {
                    String line = sr.ReadToEnd();
                    return setParameterFromLine(path, line);
                }
            } catch (Exception e) {
                m_settingsMain.showError(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Loads from the project settings file path supplied by the path handle.
        /// </summary>
        public Color[,] loadAndSetColors() {
            return loadAndSetColors(m_pathHandle.GetProjectSettingsFilePath());
        }

        /// <summary>
        /// Splitting on '\n' and stripping '\r' afterwards lets both LF and CRLF files parse.
        /// Section headers starting with '[' and blank lines are skipped. Color slots that no SET
        /// line fills keep default(Color).
        /// </summary>
        private Color[,] setParameterFromLine(String fileName, String message) {
            String[] paraMeter = message.Split('\n');
            Color[,] Colors = new Color[4, 10];


            string directoryName = Path.GetDirectoryName(fileName);
            for (int i = 0; i < paraMeter.Length; i++) {
                var param = paraMeter[i];
                // TrimEnd is used only for the emptiness test; param still carries '\r', which is
                // why items[1] is stripped below.
                if (!param.StartsWith("[") && param.TrimEnd('\r').Length != 0) {
                    String[] items = param.Split('=');
                    items[1] = items[1].Replace("\r", String.Empty);
                    // Only the fourth character of the key is read as the set number: "SET3=..."
                    // gives '3', which becomes row 2 after the decrement. A set outside 1..4 or
                    // more than ten colors throws IndexOutOfRangeException, which loadAndSetColors
                    // catches.
                    if (param.StartsWith("SET")) {
                        int colorSet = (int) Char.GetNumericValue(items[0].ToCharArray()[3]);
                        string[] colors = items[1].Split(';');
                        colorSet--;
                        // Each entry is "R,G,B" separated by ';', so "SET1=255,0,0;0,255,0" fills
                        // Colors[0,0] with red and Colors[0,1] with green. FromArgb with three
                        // arguments sets alpha to 255 and throws for a component outside 0..255.
                        for (int x = 0; x < colors.Length; x++) {
                            string[] rgb = colors[x].Split(',');
                            Colors[colorSet, x] = Color.FromArgb(
                                int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                        }
                    } else if (param.StartsWith("LOGO_FILE")) {
                        m_settingsMain.m_logoPath = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("START_SCREEN_FILE")) {
                        m_settingsMain.m_startScreenPath = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_1_ON")) {
                        m_settingsMain.m_iconPaths[0, 0] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_2_ON")) {
                        m_settingsMain.m_iconPaths[0, 1] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_3_ON")) {
                        m_settingsMain.m_iconPaths[0, 2] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_4_ON")) {
                        m_settingsMain.m_iconPaths[0, 3] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_1_OFF")) {
                        m_settingsMain.m_iconPaths[1, 0] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_2_OFF")) {
                        m_settingsMain.m_iconPaths[1, 1] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_3_OFF")) {
                        m_settingsMain.m_iconPaths[1, 2] = Path.Combine(directoryName, items[1]);
                    } else if (param.StartsWith("ICON_4_OFF")) {
                        m_settingsMain.m_iconPaths[1, 3] = Path.Combine(directoryName, items[1]);
                    } else { 
                        m_settingsMain.showError(Resource1.IDS_ERROR_LOAD_COLORS_SYNTAX);
                        return null;
                    }

                }
            }
            return Colors;
        }

        /// <summary>
        /// Thin wrappers: write errors propagate to the caller.
        /// </summary>
        public void saveBytes(string path, byte[] data) {
            File.WriteAllBytes(path, data);
        }

        public void saveImage(String path, Image img) {
            img.Save(path);
        }

        /// <summary>
        /// Decodes the stored bytes, reads each pixel's palette index and rebuilds the image with
        /// the original pixel format, palette and the transparent index taken from the raw bytes,
        /// then saves it and releases both images.
        /// </summary>
        public void saveImageWithPrepare(String path, ImageData imageData) {
            int transparentColorIndex = Statics.getTransparentColorIndex(imageData.imageData);
            Bitmap bitmap = Statics.byteArrayToImage(imageData.imageData);
            int[,] pixelIndices = Statics.getPixelIndices(bitmap);

            Image image = Statics.getImage(pixelIndices, transparentColorIndex, bitmap.PixelFormat, bitmap.Palette);
            image.Save(path);
            image.Dispose();
            bitmap.Dispose();

        } 

        /// <summary>
        /// A file starting with the bytes 'G','I','F' is treated as a GIF, and its transparent
        /// color index is written into the buffer before decoding. If Statics cannot decode the
        /// buffer, GDI+ decodes it from a stream instead. An empty file throws on imageBuffer[0],
        /// and the catch turns that into an error message and null.
        /// </summary>
        public ImageData loadImageWithPrepare(string path) {
            try {
                byte[] imageBuffer = File.ReadAllBytes(path);
                 
                if (imageBuffer[0] == 'G' 
                    && imageBuffer[1] == 'I'
                    && imageBuffer[2] == 'F') {
                    int transparentColorIndex = Statics.getTransparentColorIndex(imageBuffer);
                    imageBuffer = Statics.storeTransparentColorIndexInImageData(imageBuffer, transparentColorIndex);
                }

                Image img = Statics.byteArrayToImage(imageBuffer) ?? Image.FromStream(new MemoryStream(imageBuffer));

                return new ImageData(img, imageBuffer);
            } catch (Exception e) {
                m_settingsMain.showError(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Copying into a new Bitmap inside the using block releases the file handle that
        /// Image.FromFile keeps open for the life of the image. A missing file shows a formatted
        /// error and returns null; an unreadable image still throws.
        /// </summary>
        public Image LoadImage(string path) {
            Image img;
            
            if (File.Exists(path)) {
                using (Image tmp = Image.FromFile(path)) {
                    img = new Bitmap(tmp);
                }
            }else{
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_FILE_NOT_FOUND_EXCEPTION, path));
                return null;
            }
            return img;
        }

        /// <summary>
        /// Writes only the [COLORS] section (5 lines) and, unlike the full overload, lets write
        /// errors propagate.
        /// </summary>
        public void getAndSave(String fileName, Color[,] colors) {
            String[] lines = getParameterAsLinesToSaves(colors);

            using (StreamWriter sw = new StreamWriter(fileName)) {
                foreach (var item in lines) {
                    sw.WriteLine(item);
                }
            }
        }

        /// <summary>
        /// All images are saved into the temporary export folder under their bare file names, so
        /// every path argument must be non-null. The settings file goes to the project settings
        /// path, and vUSER.Export runs last on the populated folder. No exception is caught here.
        /// </summary>
        public void saveAll(Color[,] colors, string logoPath, Image logo, string startScreenPath, Image startScreen, string[,] iconPaths, Image icon_1_on, Image icon_2_on, Image icon_3_on, Image icon_4_on, Image icon_1_off, Image icon_2_off, Image icon_3_off, Image icon_4_off, VUSER vUSER) {

            String tmpExportDir = m_pathHandle.GetTemporaryProjectExportPath();

            String[] lines = getParameterAsLinesToSaves(tmpExportDir, colors, logoPath, startScreenPath, iconPaths);
            String fPath = m_pathHandle.GetTemporaryProjectExportPath();
            Directory.CreateDirectory(fPath);

            saveImage(Path.Combine(fPath, Path.GetFileName(logoPath)), logo);
            saveImage(Path.Combine(fPath, Path.GetFileName(startScreenPath)), startScreen);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[0, 0])), icon_1_on);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[0, 1])), icon_2_on);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[0, 2])), icon_3_on);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[0, 3])), icon_4_on);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[1, 0])), icon_1_off);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[1, 1])), icon_2_off);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[1, 2])), icon_3_off);
            saveImage(Path.Combine(fPath, Path.GetFileName(iconPaths[1, 3])), icon_4_off);

            using (StreamWriter sw = new StreamWriter(m_pathHandle.GetProjectSettingsFilePath())) {
                foreach (var item in lines) {
                    sw.WriteLine(item);
                }
            }
            vUSER.Export(fPath);
        }

        /// <summary>
        /// Writes the full 18-line file; a failed write is reported through showError and the
        /// console and is not rethrown. Errors while building the lines, such as a null iconPaths,
        /// occur before the try block and do propagate.
        /// </summary>
        public void getAndSave(String fileName, Color[,] colors, string logoPath, string startScreenPath, string[,] iconPaths) {
            String[] lines = getParameterAsLinesToSaves(fileName, colors, logoPath, startScreenPath, iconPaths);

            try {
                using (StreamWriter sw = new StreamWriter(fileName)) {
                    foreach (var item in lines) {
                        sw.WriteLine(item);
                    }
                }
            } catch(Exception e) {
                m_settingsMain.showError(Resource1.IDS_ERROR_SAVE_COLORS);
                System.Console.WriteLine("The file could not be write:");
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Colors-only form: saveAll false gives 5 lines and ignores every path.
        /// </summary>
        private String[] getParameterAsLinesToSaves(Color[,] colors) {
            return getParameterAsLinesToSaves(null, colors, false, null, null, null);
        }

        private String[] getParameterAsLinesToSaves(String fileName, Color[,] colors, string logoPath, string startScreenPath, string[,] iconPaths) {
            return getParameterAsLinesToSaves(fileName, colors, true, logoPath, startScreenPath, iconPaths);
        }

        private String[] getParameterAsLinesToSaves(String fileName, Color[,] colors, bool saveAll, string logoPath, string startScreenPath, string[,] iconPaths) {
            String[] lines = new String[saveAll ? 18 : 5];

            lines[0] = "[COLORS]";
            for (int i = 0; i < 4; i++) {
                int pos = i + 1;
                lines[pos] = "SET" + pos + "=";
                for (int x = 0; x < colors.GetLength(1); x++) {
                    lines[pos] += colors[i, x].R + "," + colors[i, x].G + "," + colors[i, x].B;
                    if (x < colors.GetLength(1) - 1) {
                        lines[pos] += ";";
                    }
                }
            }

            if (saveAll) {
                lines[5] = "[LOGO]";
                lines[6] = "LOGO_FILE=" + Path.GetFileName(logoPath);
                lines[7] = "[START SCREEN]";
                lines[8] = "START_SCREEN_FILE=" + Path.GetFileName(startScreenPath);
                lines[9] = "[ICONS]";
                lines[10] = "ICON_1_ON=" + Path.GetFileName(iconPaths[0, 0]);
                lines[11] = "ICON_2_ON=" + Path.GetFileName(iconPaths[0, 1]);
                lines[12] = "ICON_3_ON=" + Path.GetFileName(iconPaths[0, 2]);
                lines[13] = "ICON_4_ON=" + Path.GetFileName(iconPaths[0, 3]);
                lines[14] = "ICON_1_OFF=" + Path.GetFileName(iconPaths[1, 0]);
                lines[15] = "ICON_2_OFF=" + Path.GetFileName(iconPaths[1, 1]);
                lines[16] = "ICON_3_OFF=" + Path.GetFileName(iconPaths[1, 2]);
                lines[17] = "ICON_4_OFF=" + Path.GetFileName(iconPaths[1, 3]);
            }

            return lines;
        }

        /// <summary>
        /// Uses the export title strings and the binary export filters; the chosen file also
        /// becomes the user project file path.
        /// </summary>
        public SaveFileDialog showExportFileDialog(string file) {
            return showSaveFileDialog(file, true);
        }

        public SaveFileDialog showSaveFileDialog(string file) {
            return showSaveFileDialog(file, false);
        }

        /// <summary>
        /// Returns true when nothing exists to delete, so callers go ahead. Only an IOException,
        /// such as a locked file, is caught and shown in a message box, and it returns false.
        /// </summary>
        private bool RemoveFileIfExist(string FilePath) {
            if (File.Exists(FilePath)) {
                try {
                    File.Delete(FilePath);
                    return true;
                }
                catch (IOException) {
                    MessageBox.Show("The write operation could not be performed because the specified part of the file is locked.", "Error save Project", MessageBoxButtons.OK);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes recursively; returns false if the folder is absent, and other errors propagate.
        /// </summary>
        private bool DeleteDirectoryIfExist(string DirectoryPath) {
            if (Directory.Exists(DirectoryPath)) {

                Directory.Delete(DirectoryPath, true);
                return true;
            }
            return false;
        }

        public void CreateZipDirectory() {
            CreateZipDirectory(
                m_pathHandle.GetTemporaryProjectExportPath(),
                m_pathHandle.GetUserProject());

        }

        /// <summary>
        /// ZipFile.CreateFromDirectory throws if the target already exists, so the old archive is
        /// removed first. Zipping is skipped entirely when that removal fails.
        /// </summary>
        public void CreateZipDirectory(string SourceDir, string TargetDir) {
            if (RemoveFileIfExist(TargetDir)) {
                System.IO.Compression.ZipFile.CreateFromDirectory(SourceDir, TargetDir);
            }
        }

        /// <summary>
        /// Only a project whose extension is .O98, compared case-insensitively, is unpacked; any
        /// other extension does nothing. The old temporary folder is removed first because
        /// ZipFile.ExtractToDirectory throws on existing files.
        /// </summary>
        public void ExtractToDirectory() {
            if (Path.GetExtension(m_pathHandle.GetUserProject()).Equals(".O98", StringComparison.OrdinalIgnoreCase)) {

                if (Directory.Exists(m_pathHandle.GetTemporaryProjectExportPath())) {
                    System.IO.Directory.Delete(m_pathHandle.GetTemporaryProjectExportPath(), true);
                }
                System.IO.Compression.ZipFile.ExtractToDirectory(m_pathHandle.GetUserProject(), m_pathHandle.GetTemporaryProjectExportPath());
            }
        }

        /// <summary>
        /// Removes the tool's folder under the system temp path, if present.
        /// </summary>
        public void ClearTemporaryDirectory() {
            DeleteDirectoryIfExist(
            Path.Combine(Path.GetTempPath(), Statics.DEFAULT_RENNEDOR_TOOLS_OEM_PATH)
            );
        }

        /// <summary>
        /// On Cancel or Abort it returns null and leaves the stored path unchanged. Otherwise the
        /// chosen name is stored as the user project file path, in export mode as well, and the
        /// dialog is returned so the caller can read FileName.
        /// </summary>
        private SaveFileDialog showSaveFileDialog(string file, bool export) {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = (export ? Resource1.IDS_FILE_EXPORT_1 : Resource1.IDS_FILE_SAVE_1) + file + (export ? Resource1.IDS_FILE_EXPORT_2 : Resource1.IDS_FILE_SAVE_2);
            saveFileDialog.InitialDirectory = m_pathHandle.GetUserProjectPath();
            saveFileDialog.Filter = export ? getExportFilter(file) : getFilter(file);
            DialogResult res = saveFileDialog.ShowDialog();
            if (res == DialogResult.Abort || res == DialogResult.Cancel) {
                return null;
            }
            m_pathHandle.SetUserProjectFilePath(saveFileDialog.FileName);
            return saveFileDialog;
        }

        public string GetCurrentFilePath() {
            return m_pathHandle.GetUserProject();
        }

        /// <summary>
        /// File.GetAttributes throws if the path does not exist, so callers need an existing path.
        /// </summary>
        public bool IsDirectory(string path) {
            return (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }

        public OpenFileDialog showOpenFileDialog(string file) {
            return showOpenFileDialog(file, false, src.Model.Data.FileTypeEnum.NONE);
        }

        public OpenFileDialog showOpenFileDialog(string file, src.Model.Data.FileTypeEnum fileType) {
            return showOpenFileDialog(file, false, fileType);
        }

        /// <summary>
        /// If no folder is remembered for this file type, the dialog starts in the PROJECT folder,
        /// which is created if missing. A remembered but missing folder is not created. After OK,
        /// the chosen file is recorded for this type.
        /// </summary>
        public OpenFileDialog showOpenFileDialog(string file, bool IsProjectImport, src.Model.Data.FileTypeEnum fileType) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Resource1.IDS_FILE_LOAD_1 + " " + file + " " + Resource1.IDS_FILE_LOAD_2;

            string FilePath = m_pathHandle.GetDirectoryFromFileType(fileType);
            
            if(FilePath.Equals(String.Empty)) {
                FilePath = m_pathHandle.GetDirectoryFromFileType(src.Model.Data.FileTypeEnum.PROJECT);
                if (!Directory.Exists(FilePath)) {
                    Directory.CreateDirectory(FilePath);
                }
            }

            openFileDialog.InitialDirectory = FilePath;

            openFileDialog.Filter = getFilter(file);

            openFileDialog.RestoreDirectory = true;

            DialogResult res = openFileDialog.ShowDialog();
            if (res == DialogResult.Abort || res == DialogResult.Cancel) {
                return null;
            }

            m_pathHandle.SetDirectoryFromFileType(openFileDialog.FileName, fileType);

            return openFileDialog;
        }

        /// <summary>
        /// Matches the localized resource strings, so callers must pass the exact resource value.
        /// An unknown type gives an empty filter.
        /// </summary>
        private String getExportFilter(String file) {
            if (file.Equals(Resource1.IDS_FILE_TYPE_LOGO_EXPORT))
                return "LBIN-" + Resource1.IDS_FILES + " (*.lbin)|*.lbin";
            if (file.Equals(Resource1.IDS_FILE_TYPE_START_SCREEN_EXPORT))
                return "SBIN-" + Resource1.IDS_FILES + " (*.sbin)|*.sbin";
            if (file.Equals(Resource1.IDS_FILE_TYPE_COLOR_EXPORT))
                return "CBIN-" + Resource1.IDS_FILES + " (*.cbin)|*.cbin";
            if (file.Equals(Resource1.IDS_FILE_TYPE_ICON_EXPORT))
                return "IBIN-" + Resource1.IDS_FILES + " (*.ibin)|*.ibin";
            return "";
        }

        /// <summary>
        /// The color and "all" types share the .txt filter, and logo and icon share the .gif
        /// filter. An unknown type returns an empty string.
        /// </summary>
        private String getFilter(String file) {
            if (file.Equals(Resource1.IDS_FILE_TYPE_LOGO) || file.Equals(Resource1.IDS_FILE_TYPE_ICON))
                return "GIF-" + Resource1.IDS_FILES + " (*.gif)|*.gif";
            if (file.Equals(Resource1.IDS_FILE_TYPE_START_SCREEN))
                return "GIF-, JPEG-" + Resource1.IDS_FILES + " (*.gif, *.jpg) | *.gif;*.jpg";
            if (file.Equals(Resource1.IDS_FILE_TYPE_COLOR))
                return "TXT-" + Resource1.IDS_FILES + " (*.txt)|*.txt";
            if (file.Equals(Resource1.IDS_FILE_TYPE_ALL))
                return "TXT-" + Resource1.IDS_FILES + " (*.txt)|*.txt";
            if (file.Equals(Resource1.IDS_FILE_TYPE_OEM98))
                return "O98-" + Resource1.IDS_FILES + " (*.O98)|*.O98";
            return string.Empty;
        }

        /// <summary>
        /// Pass-throughs to the path handle, which keeps the recent-file list and the image folder.
        /// </summary>
        internal void updateRecentFilePaths(string recentFiles) {
            m_pathHandle.SetRecentPathList(recentFiles);
        }

        internal string GetRecentFilePaths() {
            return m_pathHandle.GetRecentPaths();
        }

        public string GetTemporaryProjectExportDir() {
            return m_pathHandle.GetTemporaryProjectExportPath();

        }

        internal string getImagePath() {
            return m_pathHandle.GetUserImagePath();
        }

        internal void SetImagePath(string ImagePath) {
            m_pathHandle.SetUserImagePath(ImagePath);
        }
    }
}
