/*
 * Keeps a catalog of image files keyed by name, each a FileSpec carrying Path and UseType, with
 * lookups, path edits, filtering and JSON conversion. VUSER reads and replaces this dictionary
 * directly through GetFiles and SetFiles while marking usage and exporting.
 */
using System;
using System.Collections.Generic;
using OEM_KS98.src.Model.Data;
using Newtonsoft.Json;
using System.IO;
using System.Windows.Forms;

namespace OEM_KS98.src.Data
{
    public class FileManager
    {
        /// <summary>
        /// Keys are compared with the default ordinal comparer, so names are case-sensitive.
        /// </summary>
        Dictionary<string, FileSpec> Files = new Dictionary<string, FileSpec>();

        internal Dictionary<string, FileSpec> GetFiles
        {
            get
            {
                return this.Files;
            }

            set
            {
                this.Files = value;
            }
        }

        /// <summary>
        /// A spec whose Path does not exist on disk is dropped silently; a name already present
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal void AddFileSpec(FileSpec spec)
        {
            if (FileSpecPathExists(spec))
            {
                this.Files.Add(spec.Name, spec);
            }
        }

        private bool FileSpecPathExists(FileSpec spec)
        {
            return File.Exists(spec.Path);
        }

        /// <summary>
        /// Only the first subitem, the name, decides what is removed; the path and use cells are
        /// read but not compared.
        /// </summary>
        internal void RemoveFile(ListViewItem item)
        {
            FileSpec file = ListViewItemToFileSpec(item);

            this.Files.Remove(file.Name);
        }

        internal string GetPath(string FileName)
        {
            if (this.Files.ContainsKey(FileName))
            {
                return this.Files[FileName].Path;
            }
            else
            {
                return string.Empty;
            }
        }

        private FileSpec ListViewItemToFileSpec(ListViewItem listViewItem)
        {
            return new FileSpec()
            {
                Name = listViewItem.SubItems[0].Text,
                Path = listViewItem.SubItems[1].Text,
                UseType = listViewItem.SubItems[2].Text

            };
        }

        internal string FilesAsJSONString()
        {
            return JsonConvert.SerializeObject(this.Files, Formatting.Indented);
        }

        /// <summary>
        /// The parsed dictionary is returned; Files is not changed.
        /// </summary>
        internal Dictionary<string, FileSpec> JSONStringToFiles(string JsonString)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, FileSpec>>(JsonString);
        }

        /// <summary>
        /// Copies into a new dictionary, so later changes to the argument dictionary do not alter
        /// this catalog; the specs are carried over as they are.
        /// </summary>
        internal void SetFiles(Dictionary<string, FileSpec> Files)
        {
            this.Files = new Dictionary<string, FileSpec>(Files);
        }

        /// <summary>
        /// An unknown name is ignored; the changed spec is stored back under its key.
        /// </summary>
        internal void SetPath(string FileName, string newFilePath)
        {
            if (this.Files.ContainsKey(FileName))
            {
                FileSpec tempFile = this.Files[FileName];
                tempFile.Path = newFilePath;
                this.Files[FileName] = tempFile;
            }
        }

        internal bool FileNameExists(string fileName)
        {
            return this.Files.ContainsKey(fileName);
        }

        /// <summary>
        /// Keeps only entries whose path has a .gif extension, compared case-insensitively, and
        /// whose file exists: a.GIF on disk stays, a.png or a missing .gif is dropped.
        /// </summary>
        internal void filterValidFiles()
        {
            Dictionary<string, FileSpec> tmpFiles = new Dictionary<string, FileSpec>();

            foreach (FileSpec nextFileSpec in this.Files.Values)
            {
                if (Path.GetExtension(nextFileSpec.Path).Equals(".gif", StringComparison.OrdinalIgnoreCase) && File.Exists(nextFileSpec.Path))
                {
                    tmpFiles.Add(nextFileSpec.Name, nextFileSpec);
                }
            }

            this.Files = new Dictionary<string, FileSpec>(tmpFiles);

        }
    }
}
