/*
 * Records one grid cell's integer color index with its column and row; PixelClick's fill builds
 * lists of these.
 */
namespace OEM_KS98.Data
{
    class Pixel
    {
        public int colorIndex { get; set; }
        public int column { get; set; }
        public int row { get; set; }

        public Pixel(int colorIndex, int column, int row)
        {
            this.column = column;
            this.row = row;
            this.colorIndex = colorIndex;
        }
    }
}
