using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using OEM_KS98.Data;

namespace OEM_KS98.Views.Popups
{
    /// <summary>
    /// Shows a GIF image (logo or icon) enlarged over a checker background. A click on a pixel
    /// makes the connected region of that pixel's colour index transparent: the region is found
    /// by ClickedPixel on the image's pixel indices, its pixels get the image's transparent (or
    /// first unused) colour index, and the GIF is rebuilt by Statics.getImage. OK hands back the
    /// new image and its GIF bytes in m_prepareImage; Cancel leaves m_prepareImage as it was given.
    /// </summary>
    public class Transparency : Form
    {
        private const int MAX_ZOOM = 8;
        private const int MAX_VIEW_WIDTH = 768;
        private const int MAX_VIEW_HEIGHT = 512;

        public ImageData m_prepareImage;

        private int[,] m_pixelIndices;
        private int m_transparentColorIndex = -1;
        private PixelFormat m_pixelFormat;
        private ColorPalette m_palette;
        private Image m_image;
        private Bitmap m_viewImage;
        private byte[] m_imageData;
        private bool m_changed;
        private int m_zoom = MAX_ZOOM;

        private readonly Label labelHint = new Label();
        private readonly PictureBox pictureBoxView = new PictureBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public Transparency()
        {
            Text = "Transparency";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            labelHint.Text = "Click on an area to make it transparent.";
            labelHint.Location = new Point(10, 10);
            labelHint.AutoSize = true;

            pictureBoxView.Location = new Point(10, 35);
            // drawn from a 32-bit copy: tiling the indexed GIF itself warns under Mono
            pictureBoxView.BackgroundImage = new Bitmap(Properties.Resources.BackgroundForTransparentImages);
            pictureBoxView.BackgroundImageLayout = ImageLayout.Tile;
            pictureBoxView.Cursor = Cursors.Cross;
            pictureBoxView.Paint += pictureBoxView_Paint;
            pictureBoxView.MouseClick += pictureBoxView_MouseClick;

            buttonOk.Text = "OK";
            buttonOk.Click += buttonOk_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { labelHint, pictureBoxView, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            layoutControls(32, 32);
        }

        public void setPrepareImage(ImageData prepareImage)
        {
            m_prepareImage = prepareImage;
            m_changed = false;

            byte[] data = prepareImage.imageData;
            Bitmap bitmap = (data != null) ? Statics.byteArrayToImage(data) : null;
            if (bitmap == null || bitmap.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                // Not given as GIF bytes: take the GIF the image saves as.
                data = Statics.imageToByteArray(prepareImage.image);
                bitmap = Statics.byteArrayToImage(data);
            }

            m_imageData = data;
            m_image = bitmap;
            m_pixelFormat = bitmap.PixelFormat;
            m_palette = bitmap.Palette;
            m_pixelIndices = Statics.getPixelIndices(bitmap);
            m_transparentColorIndex = Statics.getTransparentColorIndex(data);
            if (m_transparentColorIndex >= m_palette.Entries.Length)
            {
                // The free index lies past a small colour table: give the GIF a full one.
                ColorPalette palette = new Bitmap(1, 1, PixelFormat.Format8bppIndexed).Palette;
                for (int i = 0; i < palette.Entries.Length; i++)
                {
                    palette.Entries[i] = (i < m_palette.Entries.Length) ? m_palette.Entries[i] : Color.Black;
                }
                m_palette = palette;
            }

            m_viewImage = new Bitmap(bitmap);
            layoutControls(bitmap.Width, bitmap.Height);
            pictureBoxView.Invalidate();
        }

        private void layoutControls(int width, int height)
        {
            m_zoom = Math.Max(1, Math.Min(MAX_ZOOM, Math.Min(MAX_VIEW_WIDTH / width, MAX_VIEW_HEIGHT / height)));
            pictureBoxView.Size = new Size(width * m_zoom, height * m_zoom);

            int clientWidth = Math.Max(pictureBoxView.Right, labelHint.Right) + 10;
            clientWidth = Math.Max(clientWidth, 190);
            buttonCancel.Location = new Point(clientWidth - 10 - buttonCancel.Width, pictureBoxView.Bottom + 10);
            buttonOk.Location = new Point(buttonCancel.Left - 6 - buttonOk.Width, buttonCancel.Top);
            ClientSize = new Size(clientWidth, buttonCancel.Bottom + 10);
        }

        private void pictureBoxView_Paint(object sender, PaintEventArgs e)
        {
            if (m_viewImage == null)
            {
                return;
            }
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(m_viewImage, new Rectangle(0, 0, m_viewImage.Width * m_zoom, m_viewImage.Height * m_zoom));
        }

        private void pictureBoxView_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_pixelIndices == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            int column = e.X / m_zoom;
            int row = e.Y / m_zoom;
            if (column < 0 || row < 0 || column >= m_pixelIndices.GetLength(0) || row >= m_pixelIndices.GetLength(1))
            {
                return;
            }
            if (m_transparentColorIndex < 0)
            {
                MessageBox.Show(this, "The image uses all 256 colours; no colour is free for transparency.", Text);
                return;
            }
            int color = m_pixelIndices[column, row];
            if (color == m_transparentColorIndex)
            {
                return;
            }

            // ClickedPixel marks the region it visits, so it works on a copy.
            ClickedPixel clickedPixel = new ClickedPixel((int[,])m_pixelIndices.Clone(), color, column, row, new List<Pixel>());
            clickedPixel.startThread();
            foreach (Pixel pixel in clickedPixel.neighbours)
            {
                m_pixelIndices[pixel.column, pixel.row] = m_transparentColorIndex;
            }

            rebuildImage();
            pictureBoxView.Invalidate();
        }

        /// <summary>
        /// Rebuilds the GIF from the pixel indices and stores the transparent colour index in its
        /// Graphic Control Extension. Some GIF encoders write no such extension (GIF87a); one is
        /// then put in before the image so the index can be stored.
        /// </summary>
        private void rebuildImage()
        {
            Bitmap bitmap = Statics.getImage(m_pixelIndices, m_transparentColorIndex, m_pixelFormat, m_palette);
            byte[] data = Statics.imageToByteArray(bitmap);
            data = addGraphicControlExtension(data);
            data = Statics.storeTransparentColorIndexInImageData(data, m_transparentColorIndex);

            m_imageData = data;
            m_image = Statics.byteArrayToImage(data);
            m_viewImage = new Bitmap(m_image);
            m_changed = true;
        }

        /// <summary>
        /// Returns the GIF unchanged if a Graphic Control Extension comes before its first image,
        /// else a GIF89a copy with an empty one (no transparency yet) put in before that image.
        /// </summary>
        private static byte[] addGraphicControlExtension(byte[] gif)
        {
            int position = 13;
            if ((gif[10] & 0x80) != 0)
            {
                position += 3 * (1 << ((gif[10] & 7) + 1));
            }
            while (position < gif.Length && gif[position] == 0x21)
            {
                if (position + 1 < gif.Length && gif[position + 1] == 0xF9)
                {
                    return gif;
                }
                // skip the extension's sub-blocks up to the block terminator
                position += 2;
                while (position < gif.Length && gif[position] != 0)
                {
                    position += gif[position] + 1;
                }
                position++;
            }
            if (position >= gif.Length || gif[position] != 0x2C)
            {
                return gif;
            }

            byte[] extension = { 0x21, 0xF9, 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 };
            MemoryStream result = new MemoryStream(gif.Length + extension.Length);
            result.Write(gif, 0, position);
            result.Write(extension, 0, extension.Length);
            result.Write(gif, position, gif.Length - position);
            byte[] data = result.ToArray();
            data[3] = (byte)'8';
            data[4] = (byte)'9';
            data[5] = (byte)'a';
            return data;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (m_changed)
            {
                m_prepareImage = new ImageData(m_image, m_imageData);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
