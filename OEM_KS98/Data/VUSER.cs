/*
 * Holds an editor's project state: a dictionary of numbered pages with their element rows, the
 * current page, row and column selection, preview geometry, and a FileManager catalog of image
 * files. Grid rows in string form are converted to Element values, and page edits pass page-number
 * checks before reaching Page. RefreshFileManager marks catalog entries as used by scanning every
 * element name and page background, then marks the unreferenced "Yes" entries as unused. Export
 * copies catalog files into a FileManagerData folder with relative paths and writes one JSON file
 * per page. JSONStringToPages and RemoveSelectedImagesIfNotExist clear image names the catalog
 * lacks, so the catalog must be loaded before them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using OEM_KS98.src.Data;
using OEM_KS98.src.Model.Data;
using System.Windows.Forms;
using System.IO.Compression;
using Newtonsoft.Json;

namespace OEM_KS98.Data
{
    public class VUSER
    {
        // visible screen offset
        public const int PreviewStatusOffset = 34;
        public const int PreviewTitelOffset = 59;

        /// <summary>
        /// Both points start at (0,0) and are only read and written through the properties below;
        /// nothing here derives them from the offset constants.
        /// </summary>
        private Point previewStatusShow = new Point(0, 0);
        private Point previewTitelShow = new Point(0, 0);

        public Point PreviewStatusShow
        {
            get
            {
                return previewStatusShow;
            }

            set
            {
                previewStatusShow = value;
            }
        }
        public Point PreviewTitelShow
        {
            get
            {
                return previewTitelShow;
            }

            set
            {
                previewTitelShow = value;
            }
        }

        // visible screen default size
        public const int PreviewDefaultWidth = 320;
        public const int PreviewDefaultHeight = 240;

        /// <summary>
        /// A Point used as a size: X holds the width (320) and Y the height (240) by default.
        /// </summary>
        private Point previewDefaultShow = new Point(PreviewDefaultWidth, PreviewDefaultHeight);

        public Point PreviewDefaultShow
        {
            get
            {
                return previewDefaultShow;
            }
            set
            {
                previewDefaultShow = value;
            }
        }

        // page size
        public const int PageSize = 10;

        /// <summary>
        /// Keyed by page number. SetCurrentPage, AddPage and GetCurrentPage create pages on demand,
        /// and JSONStringToPages replaces the whole dictionary with keys 0 to PageSize - 1.
        /// </summary>
        private Dictionary<int, Page> Pages = new Dictionary<int, Page>();

        public Point CurrentMouseDownDisplayLocation = new Point();
        /// <summary>
        /// Page 0 is current from the start even though it need not exist in Pages yet;
        /// GetCurrentPage creates it when first asked.
        /// </summary>
        public int CurrentPageNumber = 0;
        /// <summary>
        /// Row and column start at -1, outside any valid grid index.
        /// </summary>
        public int CurrentRowIndex = -1;
        public int CurrentColumnIndex = -1;

        /// <summary>
        /// The image catalog; element NameON/NameOFF values and page BackgroundImageName values are
        /// keys into it.
        /// </summary>
        public FileManager fileManager = new FileManager();

        /// <summary>
        /// Creates the page first if it is absent, so CurrentPageNumber names an existing page
        /// right after this call.
        /// </summary>
        internal void SetCurrentPage(int PageNumber)
        {
            if (!PageExists(PageNumber))
            {
                Pages.Add(PageNumber, new Page(PageNumber));
            }

            this.CurrentPageNumber = PageNumber;
        }

        /// <summary>
        /// Returns the live dictionary, so a caller's changes affect this object directly.
        /// </summary>
        public Dictionary<int, Page> getPages()
        {
            return Pages;
        }

        /// <summary>
        /// A duplicate number is ignored instead of letting Dictionary.Add throw.
        /// </summary>
        public void AddPage(int PageNumber)
        {
            if (!PageExists(PageNumber))
            {
                Pages.Add(PageNumber, new Page(PageNumber));
            }
        }

        public bool PageExists(int PageNumber)
        {
            return Pages.ContainsKey(PageNumber);
        }
        public void RemovePage(int PageNumber)
        {
            if (PageExists(PageNumber))
            {
                Pages.Remove(PageNumber);
            }
        }
        /// <summary>
        /// Returns a page even if CurrentPageNumber was set directly or its page was removed: a new
        /// default page with 16 elements is created and stored under that number.
        /// </summary>
        internal Page GetCurrentPage()
        {
            if (!PageExists(this.CurrentPageNumber))
            {
                Page page = new Page(this.CurrentPageNumber);
                this.Pages.Add(CurrentPageNumber, page);
            }

            return this.Pages[CurrentPageNumber];
        }
        /// <summary>
        /// An unknown page yields an empty list rather than an exception; each row follows
        /// Element's index order: ID, OFF name, ON name, X, Y.
        /// </summary>
        public List<string[]> GetGridViewRowsFromPage(int PageNumber)
        {

            return PageExists(PageNumber) ? Pages[PageNumber].GetElementsAsStrList() : new List<string[]>();
        }

        /// <summary>
        /// A missing page reads as false, the same as a bar that is not hidden.
        /// </summary>
        internal bool GetStatusBarPropertyFromPage(int PageNumber)
        {
            return PageExists(PageNumber) && Pages[PageNumber].HideStatusBar;
        }

        internal bool GetTitelBarPropertyFromPage(int PageNumber)
        {
            return PageExists(PageNumber) && Pages[PageNumber].HideTitelBar;
        }

        /// <summary>
        /// Setting the flag on a missing page is silently ignored; the page is not created.
        /// </summary>
        internal void SetStatusBarPropertyFromPage(int PageNumber, bool Selected)
        {
            if (PageExists(PageNumber))
            {
                Pages[PageNumber].HideStatusBar = Selected;
            }
        }

        internal void SetTitelBarPropertyFromPage(int PageNumber, bool Selected)
        {
            if (PageExists(PageNumber))
            {
                Pages[PageNumber].HideTitelBar = Selected;
            }
        }

        /// <summary>
        /// The cap is ImageTableMaxRow (16), the same count the Page constructor fills, so the add
        /// only goes through on pages whose list holds fewer entries, for example after
        /// RemoveElement or deserialization.
        /// </summary>
        internal void AddElementToPage(int PageNumber, Element element)
        {
            if (PageExists(PageNumber) && Pages[PageNumber].Elements.Count < Page.ImageTableMaxRow)
            {
                Pages[PageNumber].AddElement(element);
            }
        }
        /// <summary>
        /// Only the row's ID cell decides which element is reset, because ClearElementEntry uses
        /// InternID alone; a row whose first cell is "3" resets list index 2 to an empty element
        /// with InternID 3.
        /// </summary>
        internal void CleanElementOnPage(int PageNumber, string[] row)
        {
            Element element = GridViewRowToElement(row);
            ClearElementOnPage(PageNumber, element);
        }

        /// <summary>
        /// Cells 0, 3 and 4 go through Convert.ToInt32, which throws FormatException on text that
        /// is not a number.
        /// </summary>
        private Element GridViewRowToElement(string[] row)
        {
            return new Element
            {
                InternID = Convert.ToInt32(row[Element.IndexInternID]),
                NameON = row[Element.IndexNameON],
                NameOFF = row[Element.IndexNameOFF],
                PosX = Convert.ToInt32(row[Element.IndexPosX]),
                PosY = Convert.ToInt32(row[Element.IndexPosY])
            };
        }

        /// <summary>
        /// Unlike the guarded helpers above, these two index Pages directly and throw
        /// KeyNotFoundException for a page number that does not exist; removal needs all five
        /// element fields to match.
        /// </summary>
        internal void RemoveElementFromPage(int PageNumber, Element element)
        {
            Pages[PageNumber].RemoveElement(element);
        }
        internal void ClearElementOnPage(int PageNumber, Element element)
        {
            Pages[PageNumber].ClearElementEntry(element);
        }

        /// <summary>
        /// Runs in two passes. The first marks every catalog name found in an element or a page
        /// background as "Yes". UnsetUsedFiles then rescans and turns "Yes" entries that nothing
        /// references into "No".
        /// </summary>
        internal void RefreshFileManager()
        {
            foreach (KeyValuePair<int, Page> entry in this.Pages)
            {
                List<string[]> elements = entry.Value.GetElementsAsStrList();

                foreach (string[] element in elements)
                {
                    string NameON = element[Element.IndexNameON];
                    string NameOFF = element[Element.IndexNameOFF];

                    SetFileManagerFileUsedStateIfNameExists(NameON);
                    SetFileManagerFileUsedStateIfNameExists(NameOFF);
                    // This check sits inside the element loop, so a page's background is looked up
                    // once per element row, and only on pages that have rows.
                    SetFileManagerFileUsedStateIfNameExists(entry.Value.BackgroundImageName);
                }
            }

            UnsetUsedFiles();
        }

        /// <summary>
        /// Names not present in the catalog are skipped; found entries are written back under the
        /// same key after UseType is changed.
        /// </summary>
        private void SetFileManagerFileUsedStateIfNameExists(string NameState)
        {
            if (this.fileManager.GetFiles.ContainsKey(NameState))
            {
                FileSpec nextFileSpec = this.fileManager.GetFiles[NameState];
                nextFileSpec.UseType = "Yes";
                this.fileManager.GetFiles[NameState] = nextFileSpec;
            }
        }

        /// <summary>
        /// Only entries currently marked "Yes" are examined; an entry counts as used if any page's
        /// element names or background name equal its key exactly.
        /// </summary>
        private void UnsetUsedFiles()
        {
            List<FileSpec> FileSpecToRemove = new List<FileSpec>();

            FileManager tempFileManager = new FileManager();
            // A copy of the catalog taken before the scan; a fresh copy of it becomes the catalog
            // before any entry is removed.
            tempFileManager.SetFiles(this.fileManager.GetFiles);

            foreach (KeyValuePair<string, FileSpec> entry in this.fileManager.GetFiles)
            {
                if (!entry.Value.UseType.Equals("Yes"))
                    continue;

                bool isUsed = false;

                foreach (KeyValuePair<int, Page> pageEntry in this.Pages)
                {
                    List<string[]> elements = pageEntry.Value.GetElementsAsStrList();
                    foreach (string[] element in elements)
                    {
                        // A match on either state name or on the background counts as use, and the
                        // scan still runs through all pages after a match.
                        if (element[Element.IndexNameON].Equals(entry.Key)
                            || element[Element.IndexNameOFF].Equals(entry.Key)
                            )
                        {
                            isUsed = true;
                        }
                    }
                    if (pageEntry.Value.BackgroundImageName.Equals(entry.Key))
                    {
                        isUsed = true;
                    }

                }

                if (!isUsed)
                {
                    FileSpecToRemove.Add(entry.Value);
                }
            }

            this.fileManager.SetFiles(tempFileManager.GetFiles);

            // Each unused spec is removed and re-added with UseType "No". AddFileSpec re-adds it
            // only when its Path exists on disk, so an unused entry whose file is gone leaves the
            // catalog.
            foreach (FileSpec nextFileSpec in FileSpecToRemove)
            {
                if (this.fileManager.GetFiles.ContainsKey(nextFileSpec.Name))
                {
                    this.fileManager.GetFiles.Remove(nextFileSpec.Name);

                    var tmpSpec = nextFileSpec;
                    tmpSpec.UseType = "No";

                    this.fileManager.AddFileSpec(tmpSpec);
                }
            }
        }

        /// <summary>
        /// Looks up by catalog name, not by element ID; an unknown name gives an empty string.
        /// </summary>
        internal string getPathFromElementID(string FileName)
        {
            return this.fileManager.GetPath(FileName);
        }

        /// <summary>
        /// Writes DestinationPath/FileManagerData/FileManager.json with copies of every catalog
        /// file beside it, then DestinationPath/VUSERPagesData/0.json to 9.json, one file per page.
        /// </summary>
        public void Export(string DestinationPath)
        {
            string dirPath = Path.Combine(DestinationPath, "FileManagerData");
            string filePath = Path.Combine(dirPath, "FileManager.json");

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }


            Directory.CreateDirectory(dirPath);

            FileManager tempFileManager = new FileManager();
            tempFileManager.SetFiles(this.fileManager.GetFiles);

            foreach (KeyValuePair<string, FileSpec> entry in this.fileManager.GetFiles)
            {
                // Files are flattened into one folder by file name, so sources that share a file
                // name end up as one copy, the last one copied. A file already at its destination
                // is not copied onto itself.
                string FilePath = Path.GetFileName(entry.Value.Path);
                string SourcePath = entry.Value.Path;
                string DestPath = Path.Combine(dirPath, FilePath);
                if (!SourcePath.Equals(DestPath))
                {
                    if (File.Exists(DestPath))
                    {
                        File.Delete(DestPath);
                    }

                    File.Copy(SourcePath, DestPath);
                }

                // The exported catalog gets relative paths: a source …/images/a.gif is recorded as
                // ../FileManagerData/a.gif. SetPath finds the entry by file name, so an entry
                // whose key differs from that name keeps its old path. The live catalog is left
                // unchanged.
                tempFileManager.SetPath(FilePath, Path.Combine("..", "FileManagerData", FilePath));
            }

            string JSONString = tempFileManager.FilesAsJSONString();   
            // The file was deleted above, so append mode still yields a file holding only this
            // JSON.
            using (StreamWriter outputFile = new StreamWriter(filePath, true))
            {              
                outputFile.WriteLine(JSONString);

                outputFile.Close();
            }

            String VUSERPageDirPath = Path.Combine(DestinationPath, "VUSERPagesData");


            Directory.CreateDirectory(VUSERPageDirPath);

            // Pages[i] is indexed directly, so pages 0 to PageSize - 1 must all exist, as they do
            // after JSONStringToPages. Pages numbered outside that range are not written.
            for (int i = 0; i < PageSize; i++)
            {
                filePath = Path.Combine(VUSERPageDirPath, String.Format("{0}.json", i));

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                JSONString = this.Pages[i].PageToJSONString();
                using (StreamWriter outputFile = new StreamWriter(filePath, true))
                {
                    outputFile.WriteLine(JSONString);
                    outputFile.Close();
                }
            }
        }

        /// <summary>
        /// Element names absent from fileManager are cleared to empty, so the catalog has to be
        /// loaded first. A missing page file yields a fresh default page, and existing pages
        /// outside 0..PageSize - 1 are dropped when the dictionary is replaced.
        /// </summary>
        internal void JSONStringToPages(string importVUSERPagePath)
        {
            Dictionary<int, Page> tempPages = new Dictionary<int, Page>();

            for (int i = 0; i < PageSize; i++)
            {
                String PageFilePath = Path.Combine(importVUSERPagePath, String.Format("{0}.json", i));

                Page page = new Page(i);
                
                if (File.Exists(PageFilePath))
                {
                    page = JsonConvert.DeserializeObject<Page>(File.ReadAllText(PageFilePath));

                    for (int j = 0; j < page.Elements.Count; j++)
                    {
                        Element nextElement = page.Elements[j];

                        if (!this.fileManager.FileNameExists(nextElement.NameOFF))
                        {
                            nextElement.NameOFF = string.Empty;
                        }

                        if (!this.fileManager.FileNameExists(nextElement.NameON))
                        {
                            nextElement.NameON = string.Empty;
                        }

                        // Element is a struct, so the edited copy has to be stored back into the
                        // list to take effect.
                        page.Elements[j] = nextElement;
                    }
                }
                tempPages.Add(i, page);
            }

            this.Pages = new Dictionary<int, Page>(tempPages);

        }

        /// <summary>
        /// Resyncs pages with the catalog. For each element, ImageTable row InternID - 1 is used,
        /// with column 0 for the OFF image and column 1 for ON, so InternIDs must lie in 1..16.
        /// Missing names are cleared and their picture box dropped, while present names reload the
        /// image from disk into an existing box.
        /// </summary>
        internal void RemoveSelectedImagesIfNotExist()
        {
            foreach (var ePage in this.Pages)
            {
                List<Element> newListElements = new List<Element>();

                foreach (var nextElement in ePage.Value.GetElementsAsElList())
                {
                    Element elementChanged = nextElement;
                    
                    if (!this.fileManager.FileNameExists(nextElement.NameOFF))
                    {
                        elementChanged.NameOFF = string.Empty;
                        ePage.Value.RemovePictureBox(elementChanged.InternID - 1, 0);
                    }
                    else
                    {
                        PictureBox picturebox = ePage.Value.GetPictureBox(elementChanged.InternID - 1, 0);
                        if (picturebox != null)
                        {
                            // The image is copied into a new Bitmap and the loaded Image is
                            // disposed, so the picture box does not keep the file locked; GDI+
                            // locks a file opened with Image.FromFile while that Image lives.
                            using (Image image = Image.FromFile(this.fileManager.GetPath(nextElement.NameOFF)))
                            {
                                Bitmap bitmap = new Bitmap(image);
                                picturebox.Image = bitmap;
                            }

                            ePage.Value.SetPictureBox(elementChanged.InternID - 1, 0, picturebox);

                        }

                    }
                    if (!this.fileManager.FileNameExists(nextElement.NameON))
                    {
                        elementChanged.NameON = string.Empty;
                        ePage.Value.RemovePictureBox(elementChanged.InternID - 1, 1);
                        // This tests the possibly cleared OFF name from above, so the position
                        // resets to (0,0) only when both state names are now empty.
                        if (elementChanged.NameOFF.Equals(string.Empty))
                        {
                            elementChanged.PosX = 0;
                            elementChanged.PosY = 0;
                        }
                    }
                    else
                    {
                        PictureBox picturebox = ePage.Value.GetPictureBox(elementChanged.InternID - 1, 1);
                        if (picturebox != null)
                        {
                            using (Image image = Image.FromFile(this.fileManager.GetPath(nextElement.NameON)))
                            {
                                Bitmap bitmap = new Bitmap(image);
                                picturebox.Image = bitmap;
                            }

                            ePage.Value.SetPictureBox(elementChanged.InternID - 1, 1, picturebox);
                        }

                    }

                    // Evaluated once per element with the same outcome each time; a page with no
                    // elements keeps its background name.
                    if (!this.fileManager.FileNameExists(ePage.Value.BackgroundImageName))
                    {
                        ePage.Value.BackgroundImageName = string.Empty;
                    }

                    newListElements.Add(elementChanged);
                }

                // Elements holds structs, so the edits made to elementChanged reach the page only
                // by swapping in this rebuilt list.
                ePage.Value.Elements = newListElements;
            }
        }
    }
}
