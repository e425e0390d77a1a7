/*
 * Models one page: a list of 16 Element values numbered 1 to 16, two bar flags, a background image
 * name, and a table of picture boxes with one row per element and a column each for the OFF and ON
 * images. Element is a struct, so every update reads the element, changes the copy and writes it
 * back by index. Position updates also move the matching picture boxes. JSON serialization takes
 * the public fields; the private picture box table and last-clicked box are not included.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using OEM_KS98.src.Data;
using System.Drawing;
using System.Windows.Forms;

namespace OEM_KS98.src.Model.Data
{
    public class Page
    {
        PictureBox LastClickedPicturebox = null;

        public int Number;

        public bool HideStatusBar = false;
        public bool HideTitelBar = false;

        /// <summary>
        /// After construction, index i holds the element with InternID i + 1; ClearElementEntry
        /// relies on this.
        /// </summary>
        public List<Element> Elements = new List<Element>();

        public string RadioState = Element.ColStateOff;

        public const int ImageTableMaxColumn = 2;
        public const int ImageTableMaxRow = 16;

        /// <summary>
        /// Row is the element index (InternID - 1), column 0 the OFF image and column 1 the ON
        /// image; cells stay null until SetPictureBox fills them.
        /// </summary>
        private PictureBox[,] ImageTable = new PictureBox[ImageTableMaxRow, ImageTableMaxColumn];

        public string BackgroundImageName = string.Empty;

        public Page(int number)
        {
            this.Number = number;
            // InternIDs are 1-based, so IDs 1..16 land at list indices 0..15.
            for (int i = 1; i <= ImageTableMaxRow; i++)
            {
                this.Elements.Add(new Element(i));
            }
        }

        public void SetLastClickedPicturebox(PictureBox pictureBox)
        {
            LastClickedPicturebox = pictureBox;
        }

        public PictureBox getLastClickedPicturebox()
        {
            return LastClickedPicturebox;
        }
        internal List<string[]> GetElementsAsStrList()
        {
            List<string[]> GridViewRows = new List<string[]>();
            foreach(Element nextElement in this.Elements)
            {
                string[] row = this.ElementToGridViewRow(nextElement);
                GridViewRows.Add(row);
            }

            return GridViewRows;
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        internal List<Element> GetElementsAsElList()
        {
            return this.Elements;
        }

        internal Element GetElementAt(int index)
        {
            return this.Elements[index];
        }

        internal PictureBox GetPictureBox(int row, int col)
        {
            return ImageTable[row, col];
        }

        internal bool PictureBoxExistsInCell(int row, int col)
        {
            return GetPictureBox(row, col) != null;
        }

        internal void RemovePictureBox(int row, int col)
        {
            this.ImageTable[row, col] = null;
        }

        internal void SetPictureBox(int row, int col, PictureBox picturebox)
        {
            this.ImageTable[row, col] = picturebox;
        }

        private string[] ElementToGridViewRow(Element element)
        {
            return element.ToStringArray();
        }

        internal void AddElement(Element element)
        {
            this.Elements.Add(element);
        }

        /// <summary>
        /// Removes every entry equal in all five fields, so duplicates go together and a partial
        /// match removes nothing.
        /// </summary>
        internal void RemoveElement(Element element)
        {
            this.Elements.RemoveAll((el => el.InternID.Equals(element.InternID) 
            && el.NameON.Equals(element.NameON) 
            && el.NameOFF.Equals(element.NameOFF) 
            && el.PosX.Equals(element.PosX) 
            && el.PosY.Equals(element.PosY)
            ));
        }

        /// <summary>
        /// Uses only InternID: InternID 5 resets index 4 to an empty element that keeps ID 5.
        /// </summary>
        internal void ClearElementEntry(Element element)
        {
            int indexToClear  = element.InternID - 1;
            this.Elements[indexToClear ] = this.SetAsDefaultElement(indexToClear);
        }
        /// <summary>
        /// Takes a zero-based index and returns the 1-based ID, so 4 gives InternID 5, with empty
        /// names and position (0,0).
        /// </summary>
        internal Element SetAsDefaultElement(int elementID)
        {
            Element element = new Element
            {
                InternID = elementID + 1,
                NameON = string.Empty,
                NameOFF = string.Empty,
                PosX = 0,
                PosY = 0
            };
            return element;
        }

        /// <summary>
        /// elementID is a list index here, not an InternID.
        /// </summary>
        internal void UpdateElementNameON(int elementID, string selectedItem)
        {
            Element newElement = this.Elements[elementID];
            newElement.NameON = selectedItem;

            this.Elements[elementID] = newElement;
        }

        internal void UpdateElementNameOFF(int elementID, string selectedItem)
        {
            Element newElement = this.Elements[elementID];
            newElement.NameOFF = selectedItem;

            this.Elements[elementID] = newElement;
        }

        internal void ReplaceElementAt(int elementID, Element element)
        {
            this.Elements[elementID] = element;
        }

        internal string PageToJSONString()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Moves both state pictures so the ON and OFF images stay aligned; an empty cell is
        /// skipped.
        /// </summary>
        internal void UpdateElementPos(int elementIndex, int posX, int posY)
        {
            Element element = GetElementAt(elementIndex);
            element.PosX = posX;
            element.PosY = posY;
            ReplaceElementAt(elementIndex, element);

            UpdatePictureBoxPosition(elementIndex, 0, posX, posY); //when Off pic
            UpdatePictureBoxPosition(elementIndex, 1, posX, posY); // when On pic
        }

        private void UpdatePictureBoxPosition(int elementIndex, int state, int posX, int posY)
        {
            if (ImageTable[elementIndex, state] != null)
            {
                ImageTable[elementIndex, state].Location = new Point(posX, posY);
            }
        }
    }
}
