/*
 * Moves the device's display assets (colour sets, logo, start screen, the eight on/off icons and
 * the VUSER images) between this settings form, files and the machine through m_tCom. The read
 * paths parse the device response into byte slices or records and decode them through Statics.
 * They update the form controls and the shared m_iconsData and m_iconPaths arrays, and save GIF
 * copies into the temporary project export directory. The write paths and the export methods both
 * take their bytes from getColorBytes, getLogoBytes, GetStartScreenBytes or getIconsBytes, so a
 * device write and an exported file of the same asset hold the same buffer. Load and save methods
 * exchange single assets with image or colour files and keep the m_userChanges* flags in step. The
 * CommunicationType argument decides whether a call is a complete operation that hides the
 * progress bar and shows the success message (All), or one step of a longer sequence; each
 * parameterless overload passes All.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using OEM_KS98.Data;
using ModbusClient;
using OEM_KS98.Views.Settings;
using System.Linq;
using OEM_KS98.src.Model.Data;
using ClassLib;

namespace OEM_KS98.Views.Settings
{
    public partial class SettingsMain : Form
    {
        //communication functions



        /// <summary>
        /// read the icon from the hauptbtx
        /// </summary>
        private void readIcons(CommunicationType communicationType)
        {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_READ_ICON);

            // The response data begins with nine 16-bit offsets in bytes 0 to 17, and the icon
            // image bytes follow; responseData is only parsed after r.success has been checked
            // below.
            Response r = m_tCom.readIcons(communicationType);
            byte[] responseData = r.data;

            // With All this read is a whole operation, so the bar is hidden here, before the
            // result is checked; with other types the bar stays visible.
            if (communicationType.Equals(CommunicationType.All))
            {
                progressBarReadWrite.Hide();
            }

            //wenn Antwort fehlerhaft
            if (!r.success)
            {
                // A failed read returns before any parsing, leaving the icon controls, m_iconsData
                // and m_iconPaths as they were.
                showError(Statics.getErrorMessageFromCode(r.errorCode));
                return;
            }

            // Offsets are read as signed 16-bit values in the machine's byte order, so a raw value
            // above 32767 arrives negative.
            int i1Start = BitConverter.ToInt16(responseData, 0);
            int i1End = BitConverter.ToInt16(responseData, 2);
            int i2Start = BitConverter.ToInt16(responseData, 4);
            int i2End = BitConverter.ToInt16(responseData, 6);
            int i3Start = BitConverter.ToInt16(responseData, 8);
            int i3End = BitConverter.ToInt16(responseData, 10);
            int i4Start = BitConverter.ToInt16(responseData, 12);
            int i4End = BitConverter.ToInt16(responseData, 14);
            int iEnd = BitConverter.ToInt16(responseData, 16);


            //get icon data of icon 1
            int i1Length = i1End - i1Start;

            // A negative length means the two offsets are out of order. The read stops with an
            // order error before any icon is changed.
            if (i1Length < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_ON, 1));
                return;
            }

            // Rejects a slice longer than the room left in TYP_KS98_2_ICONS_MAX_SIZE after its own
            // start offset. For example, with a maximum of 1000 and a start of 900, any length
            // above 100 fails. The message shows the length and that room.
            if (i1Length > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i1Start)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_ON, 1, i1Length, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i1Start));
                return;
            }

            byte[] data_i1 = new byte[i1Length];
            // The slice is copied from index 16 plus its offset in the response data.
            Buffer.BlockCopy(responseData, 16 + i1Start, data_i1, 0, i1Length);


            //get icon data of icon 1 off
            int i1OffLength = i2Start - i1End;

            if (i1OffLength < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_OFF, 1));
                return;
            }

            if (i1OffLength > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i1End)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_OFF, 1, i1OffLength, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i1End));
                return;
            }

            byte[] data_i1_off = new byte[i1OffLength];
            Buffer.BlockCopy(responseData, 16 + i1End, data_i1_off, 0, i1OffLength);



            //get icon data of icon 2
            int i2Length = i2End - i2Start;

            // Icon 2 on uses the same order and size checks as icon 1 on, with icon number 2 in
            // the messages.
            if (i2Length < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_ON, 2));
                return;
            }

            if (i2Length > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i2Start)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_ON, 2, i2Length, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i2Start));
                return;
            }

            byte[] data_i2 = new byte[i2Length];
            Buffer.BlockCopy(responseData, 16 + i2Start, data_i2, 0, i2Length);


            //get icon data of icon 2 off
            int i2OffLength = i3Start - i2End;

            // Icon 2 off is bounded by icon 3's start offset.
            if (i2OffLength < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_OFF, 2));
                return;
            }

            if (i2OffLength > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i2End)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_OFF, 2, i2OffLength, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i2End));
                return;
            }

            byte[] data_i2_off = new byte[i2OffLength];
            Buffer.BlockCopy(responseData, 16 + i2End, data_i2_off, 0, i2OffLength);



            //get icon data of icon 3
            int i3Length = i3End - i3Start;

            // Icon 3 on, same checks with icon number 3.
            if (i3Length < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_ON, 3));
                return;
            }

            if (i3Length > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i3Start)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_ON, 3, i3Length, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i3Start));
                return;
            }

            byte[] data_i3 = new byte[i3Length];
            Buffer.BlockCopy(responseData, 16 + i3Start, data_i3, 0, i3Length);


            //get icon data of icon 3 off
            int i3OffLength = i4Start - i3End;

            // Icon 3 off is bounded by icon 4's start offset.
            if (i3OffLength < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_OFF, 3));
                return;
            }

            if (i3OffLength > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i3End)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_OFF, 3, i3OffLength, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i3End));
                return;
            }

            byte[] data_i3_off = new byte[i3OffLength];
            Buffer.BlockCopy(responseData, 16 + i3End, data_i3_off, 0, i3OffLength);



            //get icon data of icon 4
            int i4Length = i4End - i4Start;

            // Icon 4 on, same checks with icon number 4.
            if (i4Length < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_ON, 4));
                return;
            }

            if (i4Length > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i4Start)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_ON, 4, i4Length, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i4Start));
                return;
            }

            byte[] data_i4 = new byte[i4Length];
            Buffer.BlockCopy(responseData, 16 + i4Start, data_i4, 0, i4Length);


            //get icon data of icon 4 off
            int i4OffLength = iEnd - i4End;

            // The final off image has no following icon, so it is bounded by iEnd, the ninth
            // offset.
            if (i4OffLength < 0)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_ORDER, Resource1.ICON_OFF, 4));
                return;
            }

            if (i4OffLength > Statics.TYP_KS98_2_ICONS_MAX_SIZE - i4End)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICONS_OFFSETS_SIZE, Resource1.ICON_OFF, 4, i4OffLength, Statics.TYP_KS98_2_ICONS_MAX_SIZE - i4End));
                return;
            }

            byte[] data_i4_off = new byte[i4OffLength];
            Buffer.BlockCopy(responseData, 16 + i4End, data_i4_off, 0, i4OffLength);


            //IMAGE_1
            int id1 = Statics.getTransparentColorIndex(data_i1);
            // A null result from the transparent-colour step is reported as an image format error
            // for this icon and stops the read.
            data_i1 = Statics.storeTransparentColorIndexInImageData(data_i1, id1);
            if (data_i1 == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 1));
                return;
            }
            // A second format check: the prepared bytes must also decode into a Bitmap, otherwise
            // the same format error is shown.
            Bitmap iconImage = Statics.byteArrayToImage(data_i1);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 1));
                return;
            }
            // Row 0 of m_iconsData holds on images and row 1 holds off images, with the column
            // being the icon number minus one. The stored bytes are the prepared ones returned by
            // storeTransparentColorIndexInImageData, not the raw slice.
            m_iconsData[0, 0] = data_i1;
            icon1_on.Image = iconImage;


            //IMAGE_1_OFF
            id1 = Statics.getTransparentColorIndex(data_i1_off);
            data_i1_off = Statics.storeTransparentColorIndexInImageData(data_i1_off, id1);
            if (data_i1_off == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 1));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i1_off);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 1));
                return;
            }
            // The off image of icon 1 goes to row 1, column 0.
            m_iconsData[1, 0] = data_i1_off;
            icon1_off.Image = iconImage;



            //IMAGE_2
            int id2 = Statics.getTransparentColorIndex(data_i2);
            data_i2 = Statics.storeTransparentColorIndexInImageData(data_i2, id2);
            if (data_i2 == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 2));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i2);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 2));
                return;
            }
            m_iconsData[0, 1] = data_i2;
            icon2_on.Image = iconImage;


            //IMAGE_2_OFF
            id2 = Statics.getTransparentColorIndex(data_i2_off);
            data_i2_off = Statics.storeTransparentColorIndexInImageData(data_i2_off, id2);
            if (data_i2_off == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 2));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i2_off);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 2));
                return;
            }
            m_iconsData[1, 1] = data_i2_off;
            icon2_off.Image = iconImage;


            //IMAGE_3
            int id3 = Statics.getTransparentColorIndex(data_i3);
            data_i3 = Statics.storeTransparentColorIndexInImageData(data_i3, id3);
            if (data_i3 == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 3));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i3);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 3));
                return;
            }
            m_iconsData[0, 2] = data_i3;
            icon3_on.Image = iconImage;


            //IMAGE_3_OFF
            id3 = Statics.getTransparentColorIndex(data_i3_off);
            data_i3_off = Statics.storeTransparentColorIndexInImageData(data_i3_off, id3);
            if (data_i3_off == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 3));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i3_off);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 3));
                return;
            }
            m_iconsData[1, 2] = data_i3_off;
            icon3_off.Image = iconImage;


            //IMAGE_4
            int id4 = Statics.getTransparentColorIndex(data_i4);
            data_i4 = Statics.storeTransparentColorIndexInImageData(data_i4, id4);
            if (data_i4 == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 4));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i4);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_ON, 4));
                return;
            }
            m_iconsData[0, 3] = data_i4;
            icon4_on.Image = iconImage;


            //IMAGE_4_OFF
            id4 = Statics.getTransparentColorIndex(data_i4_off);
            data_i4_off = Statics.storeTransparentColorIndexInImageData(data_i4_off, id4);
            if (data_i4_off == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 4));
                return;
            }
            iconImage = Statics.byteArrayToImage(data_i4_off);
            if (iconImage == null)
            {
                showError(String.Format(Resource1.IDS_ERROR_READ_ICON_IMAGE_FORMAT, Resource1.ICON_OFF, 4));
                return;
            }
            m_iconsData[1, 3] = data_i4_off;
            icon4_off.Image = iconImage;


            //current icon
            image_preview_icon.Image = getIcon();

            //Configuration has changed!
            SetConfigurationStateChanged(true);

            // Each decoded icon is also written as a GIF file into the temporary project export
            // directory; Directory.CreateDirectory does nothing when the directory already exists.
            string temporaryExportExtractDirectory = m_FileController.GetTemporaryProjectExportDir();
            Directory.CreateDirectory(temporaryExportExtractDirectory);
            // m_iconPaths is replaced by a fresh 2 by 4 array, with the same row and column layout
            // as m_iconsData, holding the paths of these temporary files.
            m_iconPaths = new string[2,4];
            m_iconPaths[0, 0] = SaveImageInFile(icon1_on.Image, temporaryExportExtractDirectory, "Icon1_ON.gif");
            m_iconPaths[0, 1] = SaveImageInFile(icon2_on.Image, temporaryExportExtractDirectory, "Icon2_ON.gif");
            m_iconPaths[0, 2] = SaveImageInFile(icon3_on.Image, temporaryExportExtractDirectory, "Icon3_ON.gif");
            m_iconPaths[0, 3] = SaveImageInFile(icon4_on.Image, temporaryExportExtractDirectory, "Icon4_ON.gif");

            m_iconPaths[1, 0] = SaveImageInFile(icon1_off.Image, temporaryExportExtractDirectory, "Icon1_OFF.gif");
            m_iconPaths[1, 1] = SaveImageInFile(icon2_off.Image, temporaryExportExtractDirectory, "Icon2_OFF.gif");
            m_iconPaths[1, 2] = SaveImageInFile(icon3_off.Image, temporaryExportExtractDirectory, "Icon3_OFF.gif");
            m_iconPaths[1, 3] = SaveImageInFile(icon4_off.Image, temporaryExportExtractDirectory, "Icon4_OFF.gif");

            // Called only after all eight paths have been stored.
            updatePathLabel();

            if (communicationType.Equals(CommunicationType.All))
            {
                // The success message appears only when the read ran as a whole operation.
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }

            ResetProgressBar();
        }

        /// <summary>
        /// Records that the configuration differs from what was last saved; readIcons sets it to
        /// true once new icon data has been applied.
        /// </summary>
        private void SetConfigurationStateChanged(bool Changed)
        {
            ConfigurationStateChanged = Changed;
        }

        /// <summary>
        /// This overload passes All, so the read also hides the progress bar and shows the success
        /// message.
        /// </summary>
        private void readIcons()
        {
            readIcons(CommunicationType.All);
        }

        private string SaveImageInFile(Image image, string Directory, string Name)
        {
            // Joins the directory and name with Path.Combine, saves through m_FileController and
            // returns the combined path, which readIcons stores in m_iconPaths.
            string path = Path.Combine(Directory, Name);
            m_FileController.saveImage(path, image);
            return path;
        }
        
        //Size 32x32px
        private int CalcGIFImageSize(byte[] data)
        {
            // Finds where a GIF ends inside a zero-padded buffer. A 0x3B byte (the GIF trailer)
            // counts as the end only if the next 128 bytes, or all remaining bytes when fewer are
            // left, are 0x00. The result is the length up to and including that trailer, and
            // data.Length when no such trailer exists.
            bool cond = false;
            int count = 0;
            int index = 0;
            for (int i = 0; i < data.Length; i++)
            {
                // Each 0x3B opens a new candidate, even while zeros after an earlier candidate are
                // still being counted.
                if (data[i] == 0x3b)
                {
                    cond = true;
                    index = i;
                    count = 128;
                    // Near the end of the buffer the required run of zeros shrinks; for example, a
                    // 0x3B at index 995 of 1000 bytes needs only the 4 bytes after it to be zero.
                    if (data.Length - i - 1 < count)
                    {
                        count = data.Length - i - 1;
                    }
                }
                else if (cond && data[i] == 0x00)
                {
                    count--;
                    if (count == 0)
                    {
                        // For example, a trailer at index 500 followed by 128 zeros returns 501.
                        return index + 1;
                    }
                }
                else
                {
                    // Any other byte, including a zero while no candidate is open, clears the
                    // candidate. A 0x3B inside the image data that is followed by non-zero bytes
                    // is therefore passed over.
                    cond = false;
                    index = 0;
                    count = 0;
                }
            }

            // Also reached when the trailer is the very last byte (its count starts at zero),
            // which yields the same value as index + 1.
            return data.Length;
        }

        /// <summary>
        /// Scans for the first 0xFF 0xD9 pair (the JPEG end-of-image marker) and returns index + 1,
        /// the position of the 0xD9 byte; for example, 0xFF at 200 returns 201. The index + 1 bound
        /// keeps a final 0xFF from reading past the array. Without a pair the whole length is
        /// returned.
        /// </summary>
        private int CalcJPGImageSize(byte[] data)
        {
            int index = 0;
            for (index = 0; index < data.Length; index++)
            {
                //Ende der Bilddaten gefunden
                if ((data[index] == 0xff) && (index + 1 < data.Length) && (data[index + 1] == 0xd9))
                {
                    return index + 1;
                }
            }

            return data.Length;
        }

        /// <summary>
        /// Reads the VUSER images one record per request, saves each one as a GIF in the temporary
        /// export directory and passes the collected list to m_VUSER.fileManager. bytes serves both
        /// as the offset sent with each request and as the running total. The loop ends at
        /// SIZE_OF_VUSER_DATA, on a failed response, or when the device reports that no further
        /// images exist.
        /// </summary>
        private void readVUSERImages(CommunicationType communicationType)
        {
            Response r = new Response();

            long bytes = 0;
            byte images = 0;
            Dictionary<string, src.Model.Data.FileSpec> fileDic = new Dictionary<string, src.Model.Data.FileSpec>();
            string temporaryExportExtractDirectory = m_FileController.GetTemporaryProjectExportDir();
            Directory.CreateDirectory(temporaryExportExtractDirectory);

            // Setting success forces the first pass; r is replaced by the first request's
            // response.
            r.success = true;

            //Hardwarelimit 512KB
            while (r.success && bytes < Statics.SIZE_OF_VUSER_DATA)
            {
                // images is a byte, so the number shown in the progress text wraps to 0 after 255.
                images++;
                // Inserting at the string's own length appends the image number to the progress
                // text.
                string str = Resource1.IDS_MSG_PROGRESS_READ_VUSER_DATA.Insert(Resource1.IDS_MSG_PROGRESS_READ_VUSER_DATA.Length, string.Format("{0}", images));
                SetProgressBarText(str);

                // Only the first request (offset 0) opens the client and activates FU, and only
                // when the type is All or OpenClientActivateFU; every later request, and any other
                // type, transfers only.
                if (bytes == 0)
                {
                    if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
                    {
                        r = m_tCom.FU_readVuserImages(CommunicationType.OpenClientActivateFU, (int)bytes);
                    }
                    else
                    {
                        r = m_tCom.FU_readVuserImages(CommunicationType.TransferOnly, (int)bytes);
                    }
                }
                else
                {
                    r = m_tCom.FU_readVuserImages(CommunicationType.TransferOnly, (int)bytes);
                }

                // This code is tested before success, so the no-further-images reply ends the loop
                // normally and still reaches the closing request and SetFiles below.
                if (r.errorCode.Equals(Statics.READ_ERROR_NO_FURTHER_IMAGES))
                {
                    break;
                }

                //wenn Antwort fehlerhaft
                if (!r.success)
                {
                    // Any other failure resets the bar, shows the error and returns. Neither the
                    // closing request nor the file-list update is reached.
                    ResetProgressBar();
                    showError(Statics.getErrorMessageFromCode(r.errorCode));
                    return;
                }

                // Record layout: the name field, then an offset field read as a 32-bit integer
                // giving the record's total size, then image bytes from
                // TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE on. The name buffer is one byte longer than
                // the field, so its last byte always stays zero.
                byte[] data_filename = new byte[Statics.TYP_KS98_2_VUSER_IMAGE_NAME_SIZE + 1];
                byte[] bytes_new = new byte[Statics.TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE];
                Buffer.BlockCopy(r.data, 0, data_filename, 0, Statics.TYP_KS98_2_VUSER_IMAGE_NAME_SIZE);
                Buffer.BlockCopy(r.data, Statics.TYP_KS98_2_VUSER_IMAGE_NAME_SIZE, bytes_new, 0, Statics.TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE);

                long bytesNEW = BitConverter.ToInt32(bytes_new, 0);
                // The content length is the record size minus the header; for example, a record of
                // 1000 bytes with a 40-byte header gives 960 image bytes.
                byte[] content = new byte[bytesNEW - Statics.TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE];
                Buffer.BlockCopy(r.data, Statics.TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE, content, 0, (int)bytesNEW - Statics.TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE);
                // The offset advances before the name is checked, so a record skipped below still
                // moves the next request on to the following record.
                bytes += bytesNEW;

                // The name is decoded as UTF-7, padding zeros are trimmed from both ends and .gif
                // is appended.
                string filename = Encoding.UTF7.GetString(data_filename).Trim('\0');
                filename = filename.Insert(filename.Length, ".gif");

                string path = Path.Combine(temporaryExportExtractDirectory, filename);
                // A name that resolves outside the temporary directory, such as one containing a
                // parent-directory segment, is skipped. No file is written and it is not added to
                // the list.
                if (!IsInsideDirectory(temporaryExportExtractDirectory, path))
                {
                    continue;
                }
                Image image = Statics.byteArrayToImage(content);
                m_FileController.saveImage(path, image);

                src.Model.Data.FileSpec fs = new src.Model.Data.FileSpec();
                fs.Name = filename;
                fs.Path = path;
                // Every image read here starts with UseType "No".
                fs.UseType = "No";

                // Entries are keyed by file name, so a name that arrives twice replaces the
                // earlier entry.
                fileDic[filename] = fs;
            }

            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
            {
                // The closing request carries the final offset and is sent for
                // CloseClientDeactivateFU or All; its response is not checked before the list is
                // handed over.
                r = m_tCom.FU_readVuserImages(CommunicationType.CloseClientDeactivateFU, (int)bytes);
            }

            // The whole dictionary is handed over, then filtered and shown; a read that found no
            // images passes an empty dictionary.
            m_VUSER.fileManager.SetFiles(fileDic);
            m_VUSER.fileManager.filterValidFiles();
            RefreshVUSER();

            if (communicationType.Equals(CommunicationType.All))
            {
                progressBarReadWrite.Hide();
            }

            if (communicationType.Equals(CommunicationType.All))
            {
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }

            ResetProgressBar();
        }
        

        private void readVUSERImages()
        {
            readVUSERImages(CommunicationType.All);
        }

        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            // Normalises the base and appends exactly one separator, so a sibling whose name
            // starts the same does not match. For example, base C:\tmp\a accepts C:\tmp\a\x.gif
            // but not C:\tmp\ab\x.gif, and the base itself without a trailing separator is not
            // inside. The comparison ignores case.
            string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// write the color set to the machine
        /// </summary>
        /// 

        private void writeColor(CommunicationType communicationType)
        {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_WRITE_COLOR);

            // getColorBytes always returns a buffer, so unlike the logo, start screen and icon
            // writes there is no null branch here.
            byte[] bytes = getColorBytes();
            //0 - 40 = 10x4Bytes = 40x4 Bytes = 160 bytes + 4 Bytes Kopfinfo

            //weiterer kommunikationsweg
            Response r = m_tCom.writeColorSets(bytes, communicationType);

            // The bar is reset before the result is checked, so it is cleared on failure as well;
            // the success message is shown only for All.
            ResetProgressBar();
            if (communicationType.Equals(CommunicationType.All))
            {
                progressBarReadWrite.Hide();
            }

            //wenn Antwort fehlerhaft
            if (!r.success)
            {
                showError(Statics.getErrorMessageFromCode(r.errorCode));
                return;
            }
            if (communicationType.Equals(CommunicationType.All))
            {
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }
        }

        private void writeColor()
        {
            writeColor(CommunicationType.All);
        }

        /// <summary>
        /// write the logo to the haupbtx
        /// </summary>
        private void writeLogo(CommunicationType communicationType)
        {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_WRITE_LOGO);

            // getLogoBytes returns null when the logo is too large and has already shown that
            // error and hidden the bar, so the null branch only hides the bar for All.
            byte[] bytes = getLogoBytes();

            if (bytes != null)
            {
                Response r = m_tCom.writeLogo(bytes, communicationType);

                ResetProgressBar();

                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }

                //wenn Antwort fehlerhaft
                if (!r.success)
                {
                    showError(Statics.getErrorMessageFromCode(r.errorCode));
                    return;
                }

                if (communicationType.Equals(CommunicationType.All))
                {
                    showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
                }
            }
            else
            {
                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }
            }
        }

        private void writeLogo()
        {
            writeLogo(CommunicationType.All);
        }

        /// <summary>
        /// write the startscreen
        /// </summary>
        private void writeStartScreen(CommunicationType communicationType)
        {
            // Unlike the other write methods, this one shows the bar and sets it to zero itself
            // before building the data.
            progressBarReadWrite.Show();
            SetProgressBarValue(0);

            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_WRITE_STARTSCREEN);

            byte[] bytes = GetStartScreenBytes();

            if (bytes != null)
            {
                Response r = null;

                // The format comes from the start screen path's extension and selects the JPEG or
                // the GIF write command; GetStartScreenBytes encoded the image in that same
                // format.
                if (getStartScreenFormat().Equals(ImageFormat.Jpeg))
                {
                    r = m_tCom.writeJPGStartScreen(bytes, communicationType);
                }
                else
                {
                    r = m_tCom.writeGIFStartScreen(bytes, communicationType);
                }

                ResetProgressBar();
                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }

                //wenn Antwort fehlerhaft
                if (!r.success)
                {
                    showError(Statics.getErrorMessageFromCode(r.errorCode));
                    return;
                }
            }
            else
            {
                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }
                // A null buffer (image too large) returns before the success message; the error
                // was shown while building the buffer.
                return;
            }

            if (communicationType.Equals(CommunicationType.All))
            {
                showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
            }
        }

        private void writeStartScreen()
        {
            writeStartScreen(CommunicationType.All);
        }

        /// <summary>
        /// write the icon
        /// </summary>
        private void writeIcons(CommunicationType communicationType)
        {
            SetProgressBarText(Resource1.IDS_MSG_PROGRESS_WRITE_ICONS);

            // A null result sends nothing; the branch below then only hides the bar for All.
            byte[] bytes = getIconsBytes();

            if (bytes != null)
            {
                Response r = m_tCom.writeIcons(bytes, communicationType);

                ResetProgressBar();
                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }

                //wenn Antwort fehlerhaft
                if (!r.success)
                {
                    showError(Statics.getErrorMessageFromCode(r.errorCode));
                    return;
                }

                if (communicationType.Equals(CommunicationType.All))
                {
                    showInfo(Resource1.IDS_TRANSFER_DATA_SUCCESSFUL);
                }
            }
            else
            {
                if (communicationType.Equals(CommunicationType.All))
                {
                    progressBarReadWrite.Hide();
                }
            }
        }

        private void writeIcons()
        {
            writeIcons(CommunicationType.All);
        }

        // functions
        /// <summary>
        /// load a color set
        /// </summary>
        private void loadColor()
        {
            //show dialog
            OpenFileDialog ofd = m_FileController.showOpenFileDialog(Resource1.IDS_FILE_TYPE_COLOR);

            //if not choose return
            if (ofd == null)
            {
                return;
            }

            Color[,] new_color_codes;

            //load colors from file [X, Y], X = set index, Y = color index
            new_color_codes = m_FileController.loadAndSetColors(ofd.FileName);

            // A null result keeps the current colours. Otherwise the whole array is replaced, the
            // areas are redrawn, the name label shows the colour of the selected set and area, and
            // all 40 colours are marked changed.
            if (new_color_codes != null)
            {
                m_colors = new_color_codes;
                updateAreas();

                // update name label
                changeColorName(m_colors[m_currentSelectedColorSet, m_currentSelectedColorArea]);
                changesAllColors(true);
            }
        }

        /// <summary>
        /// Sets all 40 colour change flags, walking 4 sets of 10 colours in the same order as
        /// getColorBytes; for example, after the tenth flag the walk rolls over to set 1, colour 0.
        /// m_userChangesColors must be at least 4 by 10.
        /// </summary>
        private void changesAllColors(bool value) 
        {
            int set = 0;
            int color = 0;
            for (int i = 0; i < 40; i++) 
            {
                m_userChangesColors[set, color++] = value;
                if (color > 9) 
                {
                    set++;
                    color = 0;
                }
            }
        }

        /// <summary>
        /// load a logo image
        /// </summary>
        private void loadLogo()
        {
            //show dialog
            OpenFileDialog ofd = m_FileController.showOpenFileDialog(Resource1.IDS_FILE_TYPE_LOGO, FileTypeEnum.IMAGE);

            //if not choose return
            if (ofd == null)
            {
                return;
            }

            // The dialog path only picks the file; the dimension check and state updates happen in
            // LoadLogo(string).
            LoadLogo(ofd.FileName);
        }

        /// <summary>
        /// Accepts an image only at exactly TYP_KS98_2_LOGO_WIDTH by TYP_KS98_2_LOGO_HEIGHT. A
        /// wrong size shows an error and keeps the old logo, and a null load does nothing. On
        /// success the prepared bytes become m_logoData, which is what getLogoBytes sends and
        /// exports, and the logo is marked changed.
        /// </summary>
        public void LoadLogo(string path)
        {
            ImageData imageData = m_FileController.loadImageWithPrepare(path);
            
            if (imageData != null)
            {
                if (imageData.image.Width != Statics.TYP_KS98_2_LOGO_WIDTH || imageData.image.Height != Statics.TYP_KS98_2_LOGO_HEIGHT)
                {
                    showError(Resource1.IDS_ERROR_LOGO_DIMENSION);
                }
                else
                {
                    logo.Image = imageData.image;

                    m_logoData = imageData.imageData;

                    m_logoPath = path;
                    updatePathLabel();

                    m_userChangesLogo = true;
                }
            }
        }

        /// <summary>
        /// load a start screen
        /// </summary>
        private void LoadStartScreen()
        {
            //show dialog
            OpenFileDialog ofd = m_FileController.showOpenFileDialog(Resource1.IDS_FILE_TYPE_START_SCREEN, FileTypeEnum.IMAGE);

            //if not choose return
            if (ofd == null)
            {
                return;
            }

            LoadStartScreen(ofd.FileName);
        }


        /// <summary>
        /// Same rule as LoadLogo with the start screen dimensions. On success m_startScreenPath is
        /// set, and its extension later decides whether the screen is encoded and written as JPEG
        /// or GIF.
        /// </summary>
        public void LoadStartScreen(string path)
        {
            ImageData imageData = m_FileController.loadImageWithPrepare(path);
            Image image = imageData != null ? imageData.image : null;

            if (image != null)
            {
                if (image.Width != Statics.TYP_KS98_2_START_SCREEN_WIDTH || image.Height != Statics.TYP_KS98_2_START_SCREEN_HEIGHT)
                {
                    showError(Resource1.IDS_ERROR_START_SCREEN_DIMENSION);
                }
                else
                {
                    pictureBoxStartScreen.Image = image;

                    m_startScreenPath = path;
                    updatePathLabel();

                    m_userChangesStartScreen = true;
                }
            }
        }

        /// <summary>
        /// load a icon
        /// </summary>
        private void loadIcon()
        {
            //show dialog
            OpenFileDialog ofd = m_FileController.showOpenFileDialog(Resource1.IDS_FILE_TYPE_ICON, FileTypeEnum.IMAGE);

            //if not choose return
            if (ofd == null)
            {
                return;
            }

            // The icon goes into the slot currently selected on the form.
            LoadIcon(ofd.FileName, m_selectedIconState, m_selectedIcon);
            updatePathLabel();
        }

        /// <summary>
        /// After the icon size check, stores the image in the form and its prepared bytes and path
        /// in slot [iconState, iconNr] of m_iconsData and m_iconPaths. A null load or a wrong size
        /// changes nothing.
        /// </summary>
        private void LoadIcon(string path, int iconState, int iconNr)
        {
            ImageData imageData = m_FileController.loadImageWithPrepare(path);
            
            if (imageData != null)
            {
                //if not valid return
                if (imageData.image.Width != Statics.TYP_KS98_2_ICON_WIDTH || imageData.image.Height != Statics.TYP_KS98_2_ICON_HEIGHT)
                {
                    showError(Resource1.IDS_ERROR_ICON_DIMENSION);
                }
                else
                {
                    setIcon((Bitmap)imageData.image, iconState, iconNr);
                    m_iconsData[iconState, iconNr] = imageData.imageData;
                    m_iconPaths[iconState, iconNr] = path;
                    // The change flag is indexed by the current selection, which equals iconState
                    // and iconNr when this is called from loadIcon.
                    m_userChangesIcons[m_selectedIconState, m_selectedIcon] = true;
                }
            }
        }

        /// <summary>
        /// save a color set
        /// </summary>
        private bool saveColor()
        {
            //show dialog
            var sfd = m_FileController.showSaveFileDialog(Resource1.IDS_FILE_TYPE_COLOR);

            // Returns false when the dialog is cancelled, so the caller knows nothing was written.
            if (sfd == null) 
            {
                return false;
            }

            m_FileController.getAndSave(sfd.FileName, m_colors);
            // Writing the whole set clears all 40 colour change flags.
            changesAllColors(false);

            return true;
        }

        /// <summary>
        /// save a logo image
        /// </summary>
        private bool saveLogo()
        {
            //show dialog
            var sfd = m_FileController.showSaveFileDialog(Resource1.IDS_FILE_TYPE_LOGO);

            if (sfd == null)
            {
                return false;
            }

            // Saves the displayed logo image, not m_logoData, and then clears the logo change
            // flag.
            m_FileController.saveImage(sfd.FileName, logo.Image);
            m_userChangesLogo = false;

            return true;
        }

        /// <summary>
        /// save a start screen
        /// </summary>
        private bool SaveStartScreen()
        {
            //show dialog
            var sfd = m_FileController.showSaveFileDialog(Resource1.IDS_FILE_TYPE_START_SCREEN);


            if (sfd == null)
            {
                return false;
            }

            // Saves the displayed start screen image and clears its change flag.
            m_FileController.saveImage(sfd.FileName, pictureBoxStartScreen.Image);
            m_userChangesStartScreen = false;

            return true;
        }

        /// <summary>
        /// save a icon
        /// </summary>
        private bool saveIcon()
        {
            //show dialog
            var sfd = m_FileController.showSaveFileDialog(Resource1.IDS_FILE_TYPE_ICON);

            if (sfd == null)
            {
                return false;
            }

            // Saves only the icon returned by getIcon for the current selection and clears that
            // one slot's change flag.
            m_FileController.saveImage(sfd.FileName, getIcon());
            m_userChangesIcons[m_selectedIconState, m_selectedIcon] = false;

            return true;
        }



        private void exportColor() 
        {
            // Exports the same 164-byte buffer that writeColor sends to the device.
            exportData(getColorBytes(), Resource1.IDS_FILE_TYPE_COLOR_EXPORT);
        }

        private void exportLogo() 
        {
            exportData(getLogoBytes(), Resource1.IDS_FILE_TYPE_LOGO_EXPORT);
        }

        private void exportStartScreen() 
        {
            exportData(GetStartScreenBytes(), Resource1.IDS_FILE_TYPE_START_SCREEN_EXPORT);
        }

        private void exportIcon() 
        {
            exportData(getIconsBytes(), Resource1.IDS_FILE_TYPE_ICON_EXPORT);
        }

        /// <summary>
        /// A null buffer means the getter already reported an error, so no dialog is shown; a
        /// cancelled dialog writes nothing.
        /// </summary>
        private void exportData(byte[] data, String type) 
        {
            if (data == null)
            {
                return;
            }

            var sfd = m_FileController.showExportFileDialog(type);

            if (sfd == null)
            {
                return;
            }

            m_FileController.saveBytes(sfd.FileName, data);
        }

        /// <summary>
        /// Builds the 164-byte colour buffer: the ASCII bytes K, S, 9, N, then 40 entries of R, G,
        /// B and a zero byte. Entry i (1 to 40) starts at byte 4 * i, so set 0 colour 0 lands in
        /// bytes 4 to 7 and set 1 colour 0 in bytes 44 to 47. m_colors must be at least 4 by 10.
        /// </summary>
        private byte[] getColorBytes() 
        {
            byte[] bytes = new byte[4 * 40 + 4];

            bytes[0] = Convert.ToByte('K');
            bytes[1] = Convert.ToByte('S');
            bytes[2] = Convert.ToByte('9');
            bytes[3] = Convert.ToByte('N');

            int set = 0;//first array
            int color = 0;//2. array

            for (int i = 1; i < 41; i++)//40 Farben aus allen Sets, 1 because 4 Bytes für KS9N
            {
                bytes[4 * i] = m_colors[set, color].R;
                bytes[4 * i + 1] = m_colors[set, color].G;
                bytes[4 * i + 2] = m_colors[set, color++].B;
                bytes[4 * i + 3] = 0;
                if (color > 9)
                {
                    set++;
                    color = 0;
                }
            }

            return bytes;
        }

        /// <summary>
        /// True only when every slot of m_iconsData in both rows is null; one loaded icon makes it
        /// false, and an array with no slots counts as empty.
        /// </summary>
        public bool iconDataIsEmpty() 
        {
            bool ret = true;

            for (int conditionIndex = 0; conditionIndex < m_iconsData.GetLength(0); conditionIndex++) 
            {
                for (int iconNr = 0; iconNr < m_iconsData.GetLength(1); iconNr++) 
                {
                    ret &= (m_iconsData[conditionIndex, iconNr] == null);
                }
            }

            return ret;
        }

        /// <summary>
        /// Pads m_logoData with trailing zeros to exactly TYP_KS98_2_LOGO_MAX_SIZE bytes, so data
        /// of exactly that size fits. Larger data shows an error, hides the bar and returns null,
        /// which the write and export callers treat as nothing to send.
        /// </summary>
        private byte[] getLogoBytes() 
        {
            byte[] content = m_logoData;

            //ckeck length max 3072 Bytes
            if (content.Length > Statics.TYP_KS98_2_LOGO_MAX_SIZE)
            {
                showError(Resource1.IDS_ERROR_LOGO_TO_BIG);
                progressBarReadWrite.Hide();
                return null;
            }
            else
            {
                //complete data to 3072 Bytes
                byte[] sendContent = new byte[Statics.TYP_KS98_2_LOGO_MAX_SIZE];
                System.Buffer.BlockCopy(content, 0, sendContent, 0, content.Length);
                return sendContent;
            }
        }

        /// <summary>
        /// Encodes the start screen in the format from getStartScreenFormat and pads it with zeros
        /// to whole 128-byte blocks plus one extra block. For example, 300 bytes give ceil(2.34) +
        /// 1 = 4 blocks, or 512 bytes, and exactly 256 bytes give 3 blocks.
        /// </summary>
        public byte[] GetStartScreenBytes() 
        {
            var ms = new MemoryStream();
            var imageFormat = getStartScreenFormat();

            pictureBoxStartScreen.Image.Save(ms, imageFormat);
            var bytes = ms.ToArray();

            //Anzahl an Sektoren inkl Rest-Sektor
            var numberOfBlocks = (int)Math.Ceiling(bytes.Length / 128.0f) + 1;

            //Fill bytes to complete number of blocks * blocksize
            var sendContent = new byte[numberOfBlocks * 128];

            //Sonderfall letzter block darf nicht überlaufen
            if (sendContent.Length>Statics.TYP_KS98_2_START_SCREEN_MAX_SIZE)
            {
                // Drops the extra block when it alone pushes the buffer over the limit. For
                // example, with a limit of 512, 300 bytes keep 4 blocks (512), while 400 bytes
                // give 5 blocks (640), which is trimmed to 512.
                sendContent=new byte[sendContent.Length - 128];
            }

            //Bild size greater than availible space
            if(sendContent.Length>Statics.TYP_KS98_2_START_SCREEN_MAX_SIZE)
            {
                // Still over the limit means the encoded image itself needs more blocks than fit,
                // so the error is shown here and null is returned to the write or export caller.
                showError(Resource1.IDS_ERROR_START_SCREEN_TO_BIG);
                progressBarReadWrite.Hide();
                return null;
            }


            // The encoded bytes fill the start of the buffer and the remaining bytes stay zero.
            System.Buffer.BlockCopy(bytes, 0, sendContent, 0, bytes.Length);

            return sendContent;
        }

        /// <summary>
        /// Decides the format from the last dot-separated part of m_startScreenPath. Only an exact
        /// lowercase jpg selects JPEG; anything else, including JPG, jpeg or a path with no dot,
        /// gives GIF. The RawFormat value read first is always replaced.
        /// </summary>
        private ImageFormat getStartScreenFormat()
        {
            var imageFormat = pictureBoxStartScreen.Image.RawFormat;

            var endings = m_startScreenPath.Split('.');
            if (endings[endings.Length - 1].Equals("jpg"))
            {
                imageFormat = ImageFormat.Jpeg;
            }

            else
            {
                imageFormat = ImageFormat.Gif;
            }

            return imageFormat;
        }

    }
}
