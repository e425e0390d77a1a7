/*
 * Pairs a System.Drawing Image with a byte array; the constructor stores both references as given,
 * without copying either.
 */
using System.Drawing;

namespace OEM_KS98.Data
{
    public class ImageData
    {
        public Image image { get; set; }
        public byte[] imageData { get; set; }

        public ImageData(Image image, byte[] imageData)
        {
            this.image = image;
            this.imageData = imageData;
        }
    }
}
