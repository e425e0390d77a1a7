/*
 * Reads and writes the colour and asset settings text file, loads and saves images, and shows the
 * open and save dialogs. loadAndSet reads the whole text file, and setParameterFromLine parses its
 * KEY=value lines into a 4x10 Color grid. While parsing, it writes logo, start-screen and icon
 * paths, resolved against the file's folder, directly into the shared SettingsMain. Saving works
 * the other way: getParameterAsLinesToSaves builds either a 5-line colour-only text or an 18-line
 * full text, and saveAll also copies every image into a folder named after the file. The dialogs
 * start in Settings.Default.SelectedPath and store the folder the user picked back into it.
 */
using OEM_KS98.Data;
using OEM_KS98.Properties;
using OEM_KS98.Views.Settings;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Security;

namespace OEM_KS98
{
    class FileHandler
    {
        /// <summary>
        /// Receives error messages and also the parsed asset paths (m_logoPath, m_startScreenPath,
        /// m_iconPaths), so it must be set before any load or save.
        /// </summary>
        internal SettingsMain m_settingsMain { get; set; }

        public FileHandler( SettingsMain settingsMain)
        {
            m_settingsMain = settingsMain;
        }

        /// <summary>
        /// Returns the parsed colour grid, or null after showing a message if reading or parsing
        /// throws.
        /// </summary>
        public Color[,] loadAndSet(string path)
        {
            // The catch order matters: FileNotFound, DirectoryNotFound and PathTooLong derive from
            // IOException, and ArgumentNullException derives from ArgumentException, so they must
            // come first. Parse errors such as a bad number or a missing '=' fall through to the
            // final general catch. Any paths stored into m_settingsMain before the failing line
            // stay set.
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string text = sr.ReadToEnd();
                    return setParameterFromLine(path, text);
                }
            }
            catch (ArgumentNullException e)
            {
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_ARGUMENT_NULL_EXCEPTION, e.Message, path));
            }
            catch (ArgumentException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_ARGUMENT_EXCEPTION, e.Message, path));
            }
            catch (PathTooLongException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_PATH_TO_LONG_EXCEPTION, e.Message, path));
            }
            catch (DirectoryNotFoundException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_DIRECTORY_NOT_FOUND_EXCEPTION, e.Message, path));
            }
            catch (FileNotFoundException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_FILE_NOT_FOUND_EXCEPTION, e.Message, path));
            }
            catch (IOException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_IO_EXCEPTION, e.Message, path));
            }
            catch (UnauthorizedAccessException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_UNAUTHORIZED_ACCESS_EXCEPTION, e.Message, path));
            }
            catch (NotSupportedException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_NOT_SUPPORTED_EXCEPTION, e.Message, path));
            }
            catch (SecurityException e)
            {
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_SECURITY_EXCEPTION, e.Message, path));
            }
            catch (Exception)
            {
                m_settingsMain.showError(Resource1.IDS_ERROR_LOAD_COLORS);
            }
            return null;
        }

        /// <summary>
        /// Each line is split on '\n' and a trailing '\r' is removed, so both LF and CRLF files
        /// parse the same way. Colour cells that get no SET entry keep default(Color). An unknown
        /// key stops parsing but still returns the partly filled grid rather than null.
        /// </summary>
        private Color[,] setParameterFromLine(string fileName, string message)
        {
            string[] lines = message.Split('\n');
            Color[,] setColors = new Color[4, 10];

            string directory = Path.GetDirectoryName(fileName);

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Section headers such as "[COLORS]" and empty lines carry no data and are
                // skipped.
                if (!line.StartsWith("[") && line.TrimEnd('\r').Length != 0)
                {
                    // Only the text between the first and second '=' becomes the value; a line
                    // with no '=' makes contentLine[1] throw, which loadAndSet reports as a
                    // general load error.
                    string[] contentLine = line.Split('=');
                    contentLine[1] = contentLine[1].Replace("\r", "");
                    if (line.StartsWith("SET"))
                    {
                        // Only the single character after "SET" is read as the row. For
                        // "SET2=255,0,0;0,255,0" it reads '2', which becomes row 1 after the
                        // decrement below; setColors[1,0] then becomes red and setColors[1,1]
                        // green.
                        int index = (int)Char.GetNumericValue(contentLine[0].ToCharArray()[3]);
                        string[] rgbStings = contentLine[1].Split(';');
                        index -= 1;

                        // More than 10 entries on one SET line, or a row character outside 1 to 4,
                        // indexes outside the 4x10 grid and throws into loadAndSet's general
                        // catch.
                        for (int j = 0; j < rgbStings.Length; j++)
                        {
                            string[] rgb = rgbStings[j].Split(',');
                            // Color.FromArgb throws ArgumentException for a component outside 0 to
                            // 255, which loadAndSet reports with its argument-error message; alpha
                            // is always 255 here.
                            setColors[index, j] = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                        }
                    }
                    else if (line.StartsWith("LOGO_FILE"))
                    {
                        // Values are file names relative to the settings file's folder, so a theme
                        // folder can be moved as a whole; Path.Combine returns the value unchanged
                        // if it is already rooted.
                        m_settingsMain.m_logoPath = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("START_SCREEN_FILE"))
                    {
                        m_settingsMain.m_startScreenPath = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_1_ON"))
                    {
                        // "ON" keys fill the normal icon row and "OFF" keys fill the higth_light
                        // row; "ICON_n_ON" is not a prefix of "ICON_n_OFF", so the branch order
                        // does not mix them up.
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.first] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_2_ON"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.second] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_3_ON"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.third] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_4_ON"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.forth] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_1_OFF"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.first] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_2_OFF"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.second] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_3_OFF"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.third] = Path.Combine(directory, contentLine[1]);
                    }
                    else if (line.StartsWith("ICON_4_OFF"))
                    {
                        m_settingsMain.m_iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.forth] = Path.Combine(directory, contentLine[1]);
                    }
                    else
                    {
                        // Any other key is treated as a syntax error, and the rest of the file is
                        // ignored.
                        m_settingsMain.showError(Resource1.IDS_ERROR_LOAD_COLORS_SYNTAX);
                        break;
                    }
                }
            }
            return setColors;
        }

        public void saveBytes(string path, byte[] data)
        {
            File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// Exceptions propagate to the caller; saveAll relies on its own catch to report them.
        /// </summary>
        public void saveImage(string path, Image img)
        {
            img.Save(path);
        }

        /// <summary>
        /// Rebuilds the image from its pixel indices using the transparent colour index stored in
        /// the image bytes, then writes it to path. Both intermediate bitmaps are disposed after
        /// the save, and exceptions are not caught here.
        /// </summary>
        public void saveImageWithPrepare(string path, ImageData imageData)
        {
            int transparentColorIndex = Statics.getTransparentColorIndex(imageData.imageData);
            using (Bitmap decoded = Statics.byteArrayToImage(imageData.imageData))
            using (Bitmap imgBuffer = Statics.getImage(Statics.getPixelIndices(decoded), transparentColorIndex, decoded.PixelFormat, decoded.Palette))
                imgBuffer.Save(path);
        }

        /// <summary>
        /// Returns an ImageData with the decoded bitmap and the adjusted bytes, or null after
        /// showing a message for the listed exception types; other exceptions propagate.
        /// </summary>
        public ImageData loadImageWithPrepare(string path)
        {
            try
            {
                byte[] data = File.ReadAllBytes(path);
                // The index is read from the bytes as they were on disk, before
                // storeTransparentColorIndexInImageData rewrites them; the bitmap below is decoded
                // from the rewritten bytes.
                int transparentColorIndex = Statics.getTransparentColorIndex(data);
                data = Statics.storeTransparentColorIndexInImageData(data, transparentColorIndex);
                return new ImageData(Statics.byteArrayToImage(data), data);
            }
            catch (ArgumentNullException e)
            {
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_ARGUMENT_NULL_EXCEPTION, e.Message, path));
            }
            catch (ArgumentException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_ARGUMENT_EXCEPTION, e.Message, path));
            }
            catch (PathTooLongException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_PATH_TO_LONG_EXCEPTION, e.Message, path));
            }
            catch (DirectoryNotFoundException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_DIRECTORY_NOT_FOUND_EXCEPTION, e.Message, path));
            }
            catch (FileNotFoundException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_FILE_NOT_FOUND_EXCEPTION, e.Message, path));
            }
            catch (IOException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_IO_EXCEPTION, e.Message, path));
            }
            catch (UnauthorizedAccessException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_UNAUTHORIZED_ACCESS_EXCEPTION, e.Message, path));
            }
            catch (NotSupportedException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_NOT_SUPPORTED_EXCEPTION, e.Message, path));
            }
            catch (SecurityException e)
            {
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_SECURITY_EXCEPTION, e.Message, path));
            }
            return null;
        }

        /// <summary>
        /// Copies the image into a new Bitmap so that disposing helpImg releases the file that GDI+
        /// keeps open while a path-loaded Bitmap is alive; the returned copy is independent of the
        /// file.
        /// </summary>
        public Image loadImage(string path)
        {
            try
            {
                using (Bitmap helpImg = new Bitmap(path))
                {
                    return new Bitmap(helpImg);
                }
            }
            catch (FileNotFoundException e)
            {
                m_settingsMain.showError(String.Format(Resource1.IDS_ERROR_LOAD_FILE_NOT_FOUND_EXCEPTION, e.Message, path));
            }
            catch (ArgumentException e)
            {
                m_settingsMain.showError(string.Format(Resource1.IDS_ERROR_LOAD_ARGUMENT_EXCEPTION, e.Message, path));
            }
            return null;
        }

        /// <summary>
        /// Writes only the "[COLORS]" header and SET1 to SET4. The lines are built before the try,
        /// so a failure while building them is not caught here.
        /// </summary>
        public void getAndSave(string fileName, Color[,] colors)
        {
            string[] output = getParameterAsLinesToSaves(colors);
            try
            {
                using (StreamWriter outputFile = new StreamWriter(fileName))
                {
                    foreach (string line in output)
                        outputFile.WriteLine(line);
                }
            }
            catch (Exception e)
            {
                m_settingsMain.showError(Resource1.IDS_ERROR_SAVE_COLORS);
                Console.WriteLine("The file could not be write:");
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Saves the full settings text and all ten images together in one target folder. Both the
        /// images and the text use just the file name of each stored path, so the written
        /// LOGO_FILE, START_SCREEN_FILE and ICON entries match the copied files when
        /// setParameterFromLine resolves them against the new folder.
        /// </summary>
        public void saveAll(string fileName, Color[,] colors, 
            string logoPath, Image logo, 
            string startScreenPath, Image startScreen, 
            string[,] iconPaths, Image icon_1_on, Image icon_2_on, Image icon_3_on, Image icon_4_on, 
                                 Image icon_1_off, Image icon_2_off, Image icon_3_off, Image icon_4_off)
        {
            string[] output = getParameterAsLinesToSaves(fileName, colors, logoPath, startScreenPath, iconPaths);
            try
            {
                string path = Path.GetDirectoryName(fileName);

                // Takes the name of the folder that contains fileName, used below to decide
                // whether a subfolder is needed.
                string folder = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));

                // Base name up to the first dot; for "my.theme.txt" this gives "my".
                string filename = Path.GetFileName(fileName).Split('.')[0];

                // For C:\x\theme.txt the folder is "x" and the name is "theme", so output goes to
                // C:\x\theme; for C:\x\theme\theme.txt the folder already matches, so output stays
                // in C:\x\theme.
                string toWritePath = folder.Equals(filename) ? path : Path.Combine(path, filename);

                // Remembers the target folder so the next dialog opens there.
                Settings.Default.SelectedPath = toWritePath;
                Settings.Default.Save();

                // Creates the folder if it is missing; this is harmless if it already exists.
                Directory.CreateDirectory(toWritePath);

                //save logo
                saveImage(Path.Combine(toWritePath, Path.GetFileName(logoPath)), logo);

                //save startScreen
                saveImage(Path.Combine(toWritePath, Path.GetFileName(startScreenPath)), startScreen);

                //save icons
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.first])), icon_1_on);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.second])), icon_2_on);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.third])), icon_3_on);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.forth])), icon_4_on);

                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.first])), icon_1_off);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.second])), icon_2_off);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.third])), icon_3_off);
                saveImage(Path.Combine(toWritePath, Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.forth])), icon_4_off);

                //write file with images
                using (StreamWriter outputFile = new StreamWriter(Path.Combine(toWritePath, Path.GetFileName(fileName))))
                {
                    foreach (string line in output)
                        outputFile.WriteLine(line);
                }
            }
            catch (Exception e)
            {
                m_settingsMain.showError(Resource1.IDS_ERROR_SAVE_COLORS);
                Console.WriteLine("The file could not be write:");
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes the full 18-line text to fileName without copying any images, so the listed files
        /// must already sit next to fileName for a later load to find them.
        /// </summary>
        public void getAndSave(string fileName, Color[,] colors, string logoPath, string startScreenPath, string[,] iconPaths)
        {
            string[] output = getParameterAsLinesToSaves(fileName, colors, logoPath, startScreenPath, iconPaths);
            try
            {
                using (StreamWriter outputFile = new StreamWriter(fileName))
                {
                    foreach (string line in output)
                        outputFile.WriteLine(line);
                }
            }
            catch (Exception e)
            {
                m_settingsMain.showError(Resource1.IDS_ERROR_SAVE_COLORS);
                Console.WriteLine("The file could not be write:");
                Console.WriteLine(e.Message);
            }
        }

        private string[] getParameterAsLinesToSaves(Color[,] colors)
        {
            return getParameterAsLinesToSaves(null, colors, false, null, null, null);
        }

        private string[] getParameterAsLinesToSaves(string fileName, Color[,] colors, string logoPath, string startScreenPath, string[,] iconPaths)
        {
            return getParameterAsLinesToSaves(fileName, colors, true, logoPath, startScreenPath, iconPaths);
        }

        private string[] getParameterAsLinesToSaves(string fileName, Color[,] colors, bool saveAll, string logoPath, string startScreenPath, string[,] iconPaths)
        {
            string[] output = new string[saveAll?18: 5];

            output[0] = "[COLORS]";
            for (int i = 0; i < 4; i++)
            {
                int line = i + 1;
                output[line] = "SET" + line + "=";
                for (int j = 0; j < colors.GetLength(1); j++)
                {
                    output[line] += colors[i, j].R + "," + colors[i, j].G + "," + colors[i, j].B;
                    if (j < colors.GetLength(1) - 1) output[line] += ";";
                }
            }

            if (saveAll)
            {
                output[5] = "[LOGO]";
                output[6] = "LOGO_FILE=" + Path.GetFileName(logoPath);

                output[7] = "[START SCREEN]";
                output[8] = "START_SCREEN_FILE=" + Path.GetFileName(startScreenPath);

                output[9] = "[ICONS]";
                output[10] = "ICON_1_ON=" + Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.first]);
                output[11] = "ICON_2_ON=" + Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.second]);
                output[12] = "ICON_3_ON=" + Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.third]);
                output[13] = "ICON_4_ON=" + Path.GetFileName(iconPaths[(int)Statics.IconType.normal, (int)Statics.IconButton.forth]);
                output[14] = "ICON_1_OFF=" + Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.first]);
                output[15] = "ICON_2_OFF=" + Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.second]);
                output[16] = "ICON_3_OFF=" + Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.third]);
                output[17] = "ICON_4_OFF=" + Path.GetFileName(iconPaths[(int)Statics.IconType.higth_light, (int)Statics.IconButton.forth]);
            }

            return output;
        }

        public SaveFileDialog showExportFileDialog(string file)
        {
            return showSaveFileDialog(file, true);
        }

        public SaveFileDialog showSaveFileDialog(string file)
        {
            return showSaveFileDialog(file, false);
        }

        /// <summary>
        /// Returns the dialog after the user confirms, or null if the user aborts or cancels; on
        /// confirm it stores the chosen file's folder in the settings.
        /// </summary>
        private SaveFileDialog showSaveFileDialog(string file, bool export)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The title is the action's two resource fragments placed around the file-type text.
            saveFileDialog.Title = (export ? Resource1.IDS_FILE_EXPORT_1 : Resource1.IDS_FILE_SAVE_1) + file + (export ? Resource1.IDS_FILE_EXPORT_2 : Resource1.IDS_FILE_SAVE_2);
            string selectedPath = Settings.Default.SelectedPath;

            // With no remembered folder, the dialog opens in a fixed subfolder of the user's
            // application-data folder.
            if(selectedPath.Equals(""))
            {
                //Set path as default
                selectedPath = Path.Combine(Environment.GetFolderPath(
                                        Environment.SpecialFolder.ApplicationData), @"RENNEDOR Tools\OEM_KS98");
            }

            saveFileDialog.InitialDirectory = selectedPath;
            // The file-type text also chooses the filter, so it must equal one of the resource
            // strings compared in getFilter or getExportFilter.
            saveFileDialog.Filter = export ? getExportFilter(file) : getFilter(file);

            DialogResult dr = saveFileDialog.ShowDialog();
            if (dr == DialogResult.Abort || dr == DialogResult.Cancel)
                return null;

            Settings.Default.SelectedPath = Path.GetDirectoryName(saveFileDialog.FileName);
            Settings.Default.Save();

            return saveFileDialog;
        }

        /// <summary>
        /// Works like the save dialog but always uses the load title and the import filter.
        /// RestoreDirectory makes the dialog reset the process's current directory after it closes.
        /// </summary>
        public OpenFileDialog showOpenFileDialog(string file)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Resource1.IDS_FILE_LOAD_1 + file + Resource1.IDS_FILE_LOAD_2;
            string selectedPath = Settings.Default.SelectedPath;
            if (selectedPath.Equals(string.Empty))
            {
                selectedPath = Path.Combine(Environment.GetFolderPath(
                                        Environment.SpecialFolder.ApplicationData), @"RENNEDOR Tools\OEM_KS98");
            }
            openFileDialog.InitialDirectory = selectedPath;
            openFileDialog.Filter = getFilter(file);
            openFileDialog.RestoreDirectory = true;

            DialogResult dr = openFileDialog.ShowDialog();
            if (dr == DialogResult.Abort || dr == DialogResult.Cancel)
                return null;

            Settings.Default.SelectedPath = Path.GetDirectoryName(openFileDialog.FileName);
            Settings.Default.Save();

            return openFileDialog;
        }

        /// <summary>
        /// Maps an export file-type string to its binary file filter; an unrecognised type gives an
        /// empty filter.
        /// </summary>
        private string getExportFilter(string file)
        {
            if(file.Equals(Resource1.IDS_FILE_TYPE_LOGO_EXPORT))
                return "LBIN-" + Resource1.IDS_FILES + " (*.lbin)|*.lbin";
            else if(file.Equals(Resource1.IDS_FILE_TYPE_START_SCREEN_EXPORT))
                return "SBIN-" + Resource1.IDS_FILES + " (*.sbin)|*.sbin";
            else if(file.Equals(Resource1.IDS_FILE_TYPE_COLOR_EXPORT))
                return "CBIN-" + Resource1.IDS_FILES + " (*.cbin)|*.cbin";
            else if(file.Equals(Resource1.IDS_FILE_TYPE_ICON_EXPORT))
                return "IBIN-" + Resource1.IDS_FILES + " (*.ibin)|*.ibin";

            return "";
        }

        /// <summary>
        /// Logo and icon files are GIF only; start screens accept GIF or JPEG. The colour-only type
        /// and the all-settings type share the same text filter.
        /// </summary>
        private string getFilter(string file)
        {
            if (file.Equals(Resource1.IDS_FILE_TYPE_LOGO) || file.Equals(Resource1.IDS_FILE_TYPE_ICON))
                return "GIF-" + Resource1.IDS_FILES + " (*.gif)|*.gif";
            else if (file.Equals(Resource1.IDS_FILE_TYPE_START_SCREEN))
                return "GIF-, JPEG-" + Resource1.IDS_FILES + " (*.gif, *.jpg) | *.gif;*.jpg";
            else if (file.Equals(Resource1.IDS_FILE_TYPE_COLOR))
                return "TXT-" + Resource1.IDS_FILES + " (*.txt)|*.txt";
            else if (file.Equals(Resource1.IDS_FILE_TYPE_ALL))
                return "TXT-" + Resource1.IDS_FILES + " (*.txt)|*.txt";

            return "";
        }
    }
}
