/*
 * Collects the region of cells 4-connected to a starting cell that share its colour value,
 * appending each as a Pixel to the list passed in. The search is a recursive depth-first fill.
 * Visited cells are overwritten with -2 in the same array the caller supplied, so the caller's
 * grid is changed and a cell is not added twice.
 */
using System.Collections.Generic;

namespace OEM_KS98.Data
{
    class ClickedPixel
    {
        public int color { get; set; }
        public int column { get; set; }
        public int row { get; set; }
        public int[,] m_pixels { get; set; }
        public List<Pixel> neighbours { get; set; }

        public ClickedPixel(int[,] pixels, int color, int column, int row, List<Pixel> neighbours)
        {
            this.column = column;
            this.row = row;
            this.color = color;
            this.m_pixels = pixels;
            this.neighbours = neighbours;
        }

        /// <summary>
        /// Runs the fill synchronously, starting from the colour and position given to the
        /// constructor.
        /// </summary>
        public void startThread()
        {
            getAdjacentPixelsWithSameColor(color, column, row);
        }

        private void getAdjacentPixelsWithSameColor(int color, int column, int row)
        {
            neighbours.Add(new Pixel(color, column, row));
            // Writing -2 before the neighbour checks is what stops two adjacent same-coloured
            // cells from calling each other endlessly.
            m_pixels[column, row] = -2;
            // The bounds checks come first so that cells on the grid edge never index outside the
            // array; the neighbours are visited left, up, down, then right.
            if (column > 0 && m_pixels[column - 1, row] == color) getAdjacentPixelsWithSameColor(color, column - 1, row);
            if (row > 0 && m_pixels[column, row - 1] == color) getAdjacentPixelsWithSameColor(color, column, row - 1);
            if (row < m_pixels.GetLength(1) - 1 && m_pixels[column, row + 1] == color) getAdjacentPixelsWithSameColor(color, column, row + 1);
            if (column < m_pixels.GetLength(0) - 1 && m_pixels[column + 1, row] == color) getAdjacentPixelsWithSameColor(color, column + 1, row);
        }
    }
}
