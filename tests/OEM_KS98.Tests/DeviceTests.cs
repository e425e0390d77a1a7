/*
 * Runs device jobs through a real SettingsMain window and checks what reads back. Menu and button
 * handlers are called by reflection, as a click would call them. Ui answers each modal dialog: the
 * port dialog gets port 4 and OK or Cancel, and message boxes get OK, while Ui.Messages records
 * their texts. Each test gets a fresh Ui and SettingsMain through Run. Tests in the "MBusRTU
 * device" collection share the device, so xUnit runs them one at a time and each test writes
 * before it reads back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ModbusClient;
using OEM_KS98.Data;
using OEM_KS98.src.Data;
using OEM_KS98.src.Model.Data;
using OEM_KS98.Views.Settings;
using Xunit;

namespace OEM_KS98.Tests
{
    // Device jobs (Communication menu, the tabs' download buttons) against the stand-in device.
    [Collection("MBusRTU device")]
    public class DeviceTests
    {
        /// <summary>
        /// Message expected after each transfer that succeeds.
        /// </summary>
        private static readonly string Done = Resource1.IDS_TRANSFER_DATA_SUCCESSFUL;
        /// <summary>
        /// When false, the port dialog answers Cancel, so a test can check that a cancelled write
        /// sends nothing.
        /// </summary>
        private bool portOk = true;

        // The port dialog gets COM4 and OK (or Cancel), message boxes OK.
        private Ui Device()
        {
            var ui = new Ui();
            ui.Answer = form =>
            {
                var port = form as StartComSetting;
                // Sets the field the dialog's OK click would set. Port 4 is the same one the
                // tests' own ModbusClientHandler opens.
                if (port != null) port.m_iComPort = 4;
                // Every dialog other than the port dialog gets OK.
                form.DialogResult = port == null || portOk ? DialogResult.OK : DialogResult.Cancel;
            };
            return ui;
        }

        private void Run(Action<Ui, SettingsMain> test)
        {
            // Both are disposed after the test, including when an assertion fails.
            using (var ui = Device())
            using (var main = new SettingsMain())
                test(ui, main);
        }

        private static void Menu(SettingsMain main, string handler)
        {
            // Handlers are private and take (sender, e), so they are called with null and
            // EventArgs.Empty. The inner exception is rethrown so a failing test reports the
            // handler's own exception, not TargetInvocationException.
            try { typeof(SettingsMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// Calls the button's OnClick, which raises Click as a user click would.
        /// </summary>
        private static void Download(SettingsMain main, string button) => Ui.Call(Ui.Get<Button>(main, button), "OnClick", EventArgs.Empty);

        private static void Reset(SettingsMain main) => Ui.Call(main, "btn_reset_to_default_Click", main, EventArgs.Empty);

        private static void Read(SettingsMain main) => Menu(main, "readDeviceToolStripMenuItem_Click");

        /// <summary>
        /// Writes a GIF to the temp folder under a fixed name per test image, overwriting any
        /// earlier one. The blue top-left quarter keeps the image from being one flat colour. For
        /// example, Gif("icon0", 32, 32, c) writes device-test-icon0.gif.
        /// </summary>
        private static string Gif(string name, int width, int height, Color color)
        {
            string path = Path.Combine(Path.GetTempPath(), "device-test-" + name + ".gif");
            using (var b = new Bitmap(width, height))
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(color);
                g.FillRectangle(Brushes.Blue, 1, 1, width / 2, height / 2);
                b.Save(path, ImageFormat.Gif);
            }
            return path;
        }

        /// <summary>
        /// Samples pixel (30, 30), so every image checked this way is at least 31 by 31.
        /// </summary>
        private static Color Pixel(SettingsMain main, string box) => ((Bitmap)Ui.Get<PictureBox>(main, box).Image).GetPixel(30, 30);

        /// <summary>
        /// Adds one GIF per name to the private m_VUSER's FileManager. The i-th name gets an (8 +
        /// i)-pixel square image, so the second name, "valve" or "b", is 9 by 9, which the size
        /// checks rely on. With no names, it just returns the current files.
        /// </summary>
        private static FileManager Files(SettingsMain main, params string[] names)
        {
            var files = ((VUSER)typeof(SettingsMain).GetProperty("m_VUSER", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).fileManager;
            for (int i = 0; i < names.Length; i++)
                files.AddFileSpec(new FileSpec { Name = names[i] + ".gif", Path = Gif(names[i], 8 + i, 8 + i, Color.Cyan), UseType = "No" });
            return files;
        }

        // Also: a write cancelled at the port dialog sends nothing.
        [Fact]
        public void ColoursWrittenByTheTabButtonReadBack() => Run((ui, main) =>
        {
            Color mine = Color.FromArgb(255, 10, 20, 30);
            main.m_colors[2, 7] = mine;
            Download(main, "buttonDownloadColors");
            main.m_colors[2, 7] = Color.Lime;
            // This write is cancelled at the port dialog, so Lime must never reach the device.
            portOk = false;
            Download(main, "buttonDownloadColors");
            portOk = true;
            // Black locally makes sure the read, not the leftover value, puts mine back.
            main.m_colors[2, 7] = Color.Black;
            Read(main);
            Assert.Equal(mine, main.m_colors[2, 7]);
            // Skips the first message. Only two successes follow, for the first write and the
            // read, so the cancelled write reported nothing.
            Assert.Equal(new[] { Done, Done }, ui.Messages.Skip(1));
        });

        [Fact]
        public void LogoWrittenByTheTabButtonReadsBackAfterReset() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_LOGO;
            main.LoadLogo(Gif("logo", 96, 32, Color.Red));
            byte[] mine = main.m_logoData;
            Color pixel = Pixel(main, "logo");
            Download(main, "buttonDownloadLogo");
            // Resets the local data to defaults, so the asserts can only pass if Read restores the
            // logo.
            Reset(main);
            Read(main);
            Assert.Equal(mine, main.m_logoData);
            Assert.Equal(pixel, Pixel(main, "logo"));
        });

        // Past 32 KB: the end of the JPEG used to be searched with a short index.
        [Fact]
        public void LargeJpegStartScreenReadsBackAfterReset() => Run((ui, main) =>
        {
            string path = Path.Combine(Path.GetTempPath(), "device-test-start.jpg");
            var random = new Random(1);
            using (var b = new Bitmap(320, 240))
            {
                for (int i = 0; i < 320 * 240; i++) b.SetPixel(i % 320, i / 320, Color.FromArgb(random.Next()));
                b.Save(path, ImageFormat.Jpeg);
            }
            main.m_mode = SettingsMain.MODE_START_SCREEN;
            main.LoadStartScreen(path);
            byte[] sent = main.GetStartScreenBytes();
            Assert.True(sent.Length > 32768);
            Download(main, "buttonDownloadSplash");
            Reset(main);
            Read(main);
            Assert.EndsWith("Splash Screen.jpg", main.m_startScreenPath);
            // Compares against the decoded bytes that were sent, because JPEG decoding makes the
            // source bitmap's pixels differ.
            Assert.Equal(new Bitmap(new MemoryStream(sent)).GetPixel(30, 30), Pixel(main, "pictureBoxStartScreen"));
        });

        // All eight are loaded: under libgdiplus the default icons (1616 bytes each) overflow the block.
        [Fact]
        public void IconsWrittenByTheTabButtonReadBack() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_ICONS;
            for (int i = 0; i < 8; i++)
                Ui.Call(main, "LoadIcon", Gif("icon" + i, 32, 32, Color.FromArgb(30 * i, 100, 50)), i / 4, i % 4);
            // Cast flattens the 2 by 4 array row by row, so the list compares slot by slot.
            var mine = main.m_iconsData.Cast<byte[]>().ToList();
            Color pixel = Pixel(main, "icon3_off");
            Download(main, "buttonDownloadIcons");
            // Emptying the icons proves that the read refills every slot.
            main.m_iconsData = new byte[2, 4][];
            Read(main);
            Assert.Equal(mine, main.m_iconsData.Cast<byte[]>());
            Assert.Equal(pixel, Pixel(main, "icon3_off"));
        });

        [Fact]
        public void UserPageImagesWrittenByTheTabButtonReadBack() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_VUSER;
            // Names are cut to 16 bytes on the device; two that share those read back as one.
            var files = Files(main, "pump", "valve", "pump_on_the_left_tank", "pump_on_the_left_valve");
            Download(main, "buttonDownloadVUSER");
            // Emptying the local list makes the keys asserted below come only from the device.
            files.SetFiles(new Dictionary<string, FileSpec>());
            Read(main);
            files = Files(main);
            Assert.Equal(new[] { "pump.gif", "valve.gif", "pump_on_the_left.gif" }, files.GetFiles.Keys);
            using (var valve = new Bitmap(files.GetFiles["valve.gif"].Path))
                Assert.Equal(new Size(9, 9), valve.Size);
        });

        // Flash is erased before it is written: a shorter second write reads back as its own images only.
        [Fact]
        public void UserPageImagesWrittenAgainWithFewerReadBackAsTheFewer() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_VUSER;
            var files = Files(main, "pump", "valve");
            Download(main, "buttonDownloadVUSER");
            // The second write sends only valve.gif; pump.gif must not survive it.
            files.SetFiles(files.GetFiles.Where(f => f.Key == "valve.gif").ToDictionary(f => f.Key, f => f.Value));
            Download(main, "buttonDownloadVUSER");
            files.SetFiles(new Dictionary<string, FileSpec>());
            Read(main);
            Assert.Equal(new[] { "valve.gif" }, Files(main).GetFiles.Keys);
        });

        [Fact]
        public void IconsTooBigReportThatAndNoSuccess() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_ICONS;
            // One 9900-byte icon alone is bigger than the 9948-byte icon block once the offsets
            // and other icons are added.
            main.m_iconsData[1, 3] = new byte[9900];
            Download(main, "buttonDownloadIcons");
            // Only the size error follows the first message, so nothing was sent and no success
            // was reported.
            Assert.Equal(new[] { Resource1.IDS_ERROR_ICONS_TO_BIG }, ui.Messages.Skip(1));
        });

        [Fact]
        public void WriteAllThenReadAllGivesTheSame() => Run((ui, main) =>
        {
            main.m_colors[3, 9] = Color.Orange;
            main.LoadLogo(Gif("all", 96, 32, Color.Yellow));
            Color pixel = Pixel(main, "logo");
            for (int i = 0; i < 8; i++) Ui.Call(main, "LoadIcon", Gif("icon", 32, 32, Color.Red), i / 4, i % 4);
            Menu(main, "writeAllToolStripMenuItem_Click");
            main.m_colors[3, 9] = Color.Black;
            main.m_mode = SettingsMain.MODE_LOGO;
            Reset(main);
            Menu(main, "readAllToolStripMenuItem_Click");
            // Compares ARGB values, because Color equality also compares names and Color.Orange is
            // a named colour.
            Assert.Equal(Color.Orange.ToArgb(), main.m_colors[3, 9].ToArgb());
            Assert.Equal(pixel, Pixel(main, "logo"));
            // One success for write-all and one for read-all.
            Assert.Equal(new[] { Done, Done }, ui.Messages.Skip(1));
        });

        // A failed read of the start screen flag is reported; a read of no icons that closes the
        // transfer ends the update mode.
        [Fact]
        public void StartScreenReadFailureIsReportedAndAnEmptyIconReadEndsTheUpdateMode() => Run((ui, main) =>
        {
            // Calls readStartPic with TransferOnly, which does not open the port first; the test
            // expects the message for error code -6.
            Ui.Call(main, "readStartPic", CommunicationType.TransferOnly);
            Assert.Equal(Statics.getErrorMessageFromCode(-6), ui.Messages.Last());

            Menu(main, "resetDeviceToolStripMenuItem_Click");
            // Opens the client and enters the update mode that the next call is to end.
            Assert.True(main.m_tCom.readColorSets(CommunicationType.OpenClientActivateFU).success);
            // After the reset there are no icons. The read with CloseClientDeactivateFU must give
            // error -600 and still close.
            Assert.Equal(-600, main.m_tCom.readIcons(CommunicationType.CloseClientDeactivateFU).errorCode);
            var client = new ModbusClientHandler();
            client.setPort(4);
            client.Open();
            // A new client on the same port is expected to fail this EEPROM read.
            Assert.False(client.ReadEEPROMData(46, 1).success);
            client.Close();
        });

        [Fact]
        public void ResetDeviceLeavesTheDefaultsOnTheDevice() => Run((ui, main) =>
        {
            main.m_mode = SettingsMain.MODE_LOGO;
            main.LoadLogo(Gif("reset", 96, 32, Color.Green));
            Download(main, "buttonDownloadLogo");
            main.m_colors[1, 1] = Color.Pink;
            main.m_mode = SettingsMain.MODE_COLORS;
            Download(main, "buttonDownloadColors");
            Menu(main, "resetDeviceToolStripMenuItem_Click");
            main.m_colors[1, 1] = Color.Black;
            Read(main);
            // After the device reset, area [1, 1] reads back as the default white, not the Pink
            // that was written.
            Assert.Equal(Statics.COLOR_WHITE, main.m_colors[1, 1]);
            main.m_mode = SettingsMain.MODE_LOGO;
            Read(main);
            // The reset also removed the logo, so the read reports that none is stored.
            Assert.Equal(Resource1.IDS_NO_LOGO_STORED, ui.Messages.Last());
        });

        // "KS9N", then R, G, B, 0 per area, set by set; a block without "KS9N" (a fresh device) is refused.
        [Fact]
        public void ColourBlockCarriesTheValidityIdentifier() => Run((ui, main) =>
        {
            main.m_colors[2, 6] = Color.FromArgb(1, 2, 3);
            byte[] block = (byte[])Ui.Call(main, "getColorBytes");
            // 164 bytes = 4 for "KS9N" + 40 colours × 4 bytes. This test reads the index [2, 6] as
            // area 2 × 10 + 6 = 26, so its bytes start at 4 × (1 + 26) = 108.
            Assert.Equal(164, block.Length);
            Assert.Equal("KS9N", new string(block.Take(4).Select(b => (char)b).ToArray()));
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, block.Skip(4 * (1 + 26)).Take(4));

            main.m_tCom.setPort(4);
            // A block of 164 zeros has no "KS9N". The read below must refuse it and keep the local
            // colour.
            Assert.True(main.m_tCom.writeColorSets(new byte[164], CommunicationType.All).success);
            Ui.Call(main, "readColor");
            Assert.Equal(Resource1.IDS_VALIDITY_IDENTIFIER_INCORRECT, ui.Messages.Last());
            Assert.Equal(Color.FromArgb(1, 2, 3), main.m_colors[2, 6]);
        });

        // Nine cumulative 16-bit offsets from 2, then the images from byte 18; 9948 bytes.
        [Fact]
        public void IconBlockHoldsOffsetsThenImages() => Run((ui, main) =>
        {
            // Icon i has 10 + i bytes, all equal to i + 1, and goes to [i % 2, i / 2], so the
            // block lists the icons in order i.
            for (int i = 0; i < 8; i++) main.m_iconsData[i % 2, i / 2] = Enumerable.Repeat((byte)(i + 1), 10 + i).ToArray();
            byte[] block = (byte[])Ui.Call(main, "getIconsBytes");
            Assert.Equal(9948, block.Length);
            // Offsets count from byte 16. Each one adds the length of the icon before it: 2, 2 +
            // 10 = 12, 12 + 11 = 23, 23 + 12 = 35, and so on to 110.
            Assert.Equal(new short[] { 2, 12, 23, 35, 48, 62, 77, 93, 110 }, Enumerable.Range(0, 9).Select(i => BitConverter.ToInt16(block, 2 * i)));
            // Icon 3 (13 bytes of value 4) starts at offset 35, which is byte 16 + 35 = 51.
            Assert.Equal(Enumerable.Repeat((byte)4, 13), block.Skip(16 + 35).Take(13));

            main.m_iconsData[1, 3] = new byte[9900];
            // An oversized icon makes getIconsBytes return null and show the size error.
            Assert.Null(Ui.Call(main, "getIconsBytes"));
            Assert.Equal(Resource1.IDS_ERROR_ICONS_TO_BIG, ui.Messages.Last());

            // Past 32767 bytes the offsets no longer fit in 16 bits: refused the same way.
            main.m_iconsData[0, 0] = new byte[40000];
            Assert.Null(Ui.Call(main, "getIconsBytes"));
            // Each of the two refusals showed the error once.
            Assert.Equal(2, ui.Messages.Count(m => m == Resource1.IDS_ERROR_ICONS_TO_BIG));
        });

        // The image bytes, zero-padded to whole 128-byte blocks plus one block.
        [Fact]
        public void StartScreenIsPaddedTo128ByteBlocks() => Run((ui, main) =>
        {
            main.LoadStartScreen(Gif("pad", 320, 240, Color.Orange));
            var image = new MemoryStream();
            Ui.Get<PictureBox>(main, "pictureBoxStartScreen").Image.Save(image, ImageFormat.Gif);
            // The expected bytes are the picture box image saved again as GIF, the encoding
            // GetStartScreenBytes is checked against.
            int n = (int)image.Length;
            byte[] block = main.GetStartScreenBytes();
            // For example, n = 1000 gives (1127 / 128 = 8, + 1 = 9) × 128 = 1152 bytes, with the
            // last 152 bytes zero.
            Assert.Equal(((n + 127) / 128 + 1) * 128, block.Length);
            Assert.Equal(image.ToArray(), block.Take(n));
            Assert.All(block.Skip(n), b => Assert.Equal(0, b));
        });

        // Flash from 0x14200000, per image: 16-byte name, 4-byte length counting these 20 bytes, image.
        [Fact]
        public void UserPageBlockHoldsNameLengthAndImage() => Run((ui, main) =>
        {
            Files(main, "a", "b");
            // writeVUSERImages is called directly, not through the port dialog, so the port is set
            // here first.
            main.m_tCom.setPort(4);
            Ui.Call(main, "writeVUSERImages");

            var client = new ModbusClientHandler();
            client.setPort(4);
            client.Open();
            // Flash reads need the update mode, which the client ends before closing.
            client.ActivateFUMode();
            byte[] raw = client.ReadFlashData(0x14200000, 4000).data;
            client.DeactivateFUMode();
            client.Close();

            // The first record's length includes its 20-byte header, so it is also the offset of
            // the second record.
            int length = BitConverter.ToInt32(raw, 16);
            Assert.Equal("a", System.Text.Encoding.ASCII.GetString(raw, 0, 16).TrimEnd('\0'));
            Assert.Equal("b", System.Text.Encoding.ASCII.GetString(raw, length, 16).TrimEnd('\0'));
            // The second image ("b", 9 by 9) is that record's length minus 20 bytes, starting 20
            // bytes after the record.
            using (var b = Image.FromStream(new MemoryStream(raw, length + 20, BitConverter.ToInt32(raw, length + 16) - 20)))
                Assert.Equal(new Size(9, 9), b.Size);
        });
    }
}
