/*
 * Holds the KS98-2 OEM data layout (sizes, addresses, flag bits, access modes), the status codes
 * of the device and communication layers, a fixed colour list, and GIF/bitmap helpers.
 * getErrorMessageFromCode turns any of those codes into a localised Resource1 string. The image
 * helpers work on raw GIF bytes. getTransparentColorIndex first reads the index from a Graphic
 * Control Extension through getTransparentColorIndexFromImage, and otherwise picks the lowest
 * palette index no pixel uses, using getPixelIndices and usedColorIndices.
 * storeTransparentColorIndexInImageData and MakeTransparentGif write such an index back.
 * getPixelIndices and getImage convert between 8-bit indexed bitmaps and [x, y] index arrays, with
 * getImage routing its result through MakeTransparentGif, while imageToByteArray and
 * byteArrayToImage convert between Image objects and encoded bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace OEM_KS98.Data
{
    public class Statics
    {
        #region CONSTANTS

        public const Char LINEBREAK = '\n';

        public const String LANG_GERMAN = "de-DE";
        public const String LANG_ENGLISH = "en-US";
        public const String LANG_FRANCE = "fr-FR";
        public const String NO = "No";
        public const String YES = "Yes";

        /// <summary>
        /// 0xE6 is 230, the same number as DeviceTypeIdentifier.KS98_2 in ModbusClient.Statics.
        /// </summary>
        public const int TYP_KS98_2 = 0xe6;

        /* data sizes for KS98-2 in bytes */
        public const int TYP_KS98_2_LOGO_MAX_SIZE = 0xc00;
        /// <summary>
        /// In decimal the byte limits are 0xC00 = 3072 for the logo, 0x1E800 = 124928 for the start
        /// screen and, below, 0x26CA = 9930 for the icons.
        /// </summary>
        public const int TYP_KS98_2_START_SCREEN_MAX_SIZE = 0x1e800;
        public const int TYP_KS98_2_ICONS_OFFSETS_BUFFER = 0x2;                /* for devices which don't support write with non-constant offsets */
        public const int TYP_KS98_2_ICONS_MAX_SIZE = 0x26ca;
        
        /* width and height definitions for KS98-2 images */
        /* LOGO */
        public const int TYP_KS98_2_ICONS_OFFSETS_SIZE = 0x10 + TYP_KS98_2_ICONS_OFFSETS_BUFFER;
        /// <summary>
        /// 96 / 32 is integer division giving 3, so the logo is 0x20 * 3 = 96 pixels wide and 0x20
        /// = 32 high; the offsets size above works out to 0x10 + 2 = 18 bytes.
        /// </summary>
        public const int TYP_KS98_2_LOGO_WIDTH = 0x20 * (96 / 32);
        public const int TYP_KS98_2_LOGO_HEIGHT = 0x20;
        /// <summary>
        /// 0xA4 is 164 bytes; ICONS_OFFSETS_ADDRESS is COLOR_ADDRESS plus this size, so changing it
        /// also moves the icon offsets and icon data addresses.
        /// </summary>
        public const int TYP_KS98_2_COLOR_DATA_SIZE = 0xa4 /*[bytes]*/; // count backgrounds and texts!
        /* ICONS */
        public const int TYP_KS98_2_ICON_WIDTH = 0x20;
        public const int TYP_KS98_2_ICON_HEIGHT = 0x20;
        /* START SCREEN (low color version) */
        public const int TYP_KS98_2_START_SCREEN_WIDTH = 320;
        public const int TYP_KS98_2_START_SCREEN_HEIGHT = 240;
        
        /* VUSER IMAGES */
        public const int TYP_KS98_2_VUSER_IMAGE_NAME_SIZE = 0x10; /* 16 bytes */
        public const int TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE = 4; /* 4 bytes */
        public const int TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE = TYP_KS98_2_VUSER_IMAGE_NAME_SIZE + TYP_KS98_2_VUSER_IMAGE_OFFSET_SIZE;  /* 20 bytes */
        public const int TYP_KS98_2_VUSER_IMAGE_PREVIEW_HIGHTLIGHT_OFFSET = 0x4;

        /* data sizes for ROS */
        public const int TYP_KS98_2_MAX_READ_DATA_SIZE = 0xf8;
        /// <summary>
        /// The read limit 0xF8 above and the write limits here are 248, 236 and 128 bytes, the same
        /// numbers as the like-named constants in ModbusClient.Statics.
        /// </summary>
        public const int TYP_KS98_2_MAX_WRITE_DATA_SIZE_EEPROM = 0xec;
        public const int TYP_KS98_2_MAX_WRITE_DATA_SIZE_FLASH = 0x80;

        /* available color sets */
        public const int COLOR_SET_1 = 0;
        /// <summary>
        /// Colour sets are zero-based: COLOR_SET_1 to COLOR_SET_4 are indices 0 to 3.
        /// </summary>
        public const int COLOR_SET_2 = 1;
        public const int COLOR_SET_3 = 2;
        public const int COLOR_SET_4 = 3;

        /* available color areas */
        public const int COLOR_AREA_STATUS_LINE_TEXT = 0;
        /// <summary>
        /// Area numbers 0 to 9 follow the member order of the AREAS enum, so casting an AREAS value
        /// to int yields the matching COLOR_AREA_ number, e.g. AREAS.VALUE_1 gives 6.
        /// </summary>
        public const int COLOR_AREA_STATUS_LINE_BACKGROUND = 1;

        public const int COLOR_AREA_HEADER_LINE_TEXT = 2;
        public const int COLOR_AREA_HEADER_LINE_BACKGROUND = 3;

        public const int COLOR_AREA_MAIN_AREA_TEXT = 4;
        public const int COLOR_AREA_MAIN_AREA_BACKGROUND = 5;

        public const int COLOR_AREA_VALUE_1 = 6;
        public const int COLOR_AREA_VALUE_2 = 7;
        public const int COLOR_AREA_VALUE_3 = 8;
        public const int COLOR_AREA_VALUE_4 = 9;

        /* available icons */
        public const int ICON_1 = 0x0;
        /// <summary>
        /// Icons are numbered from 0 like the colour sets, ICON_1 to ICON_4 being 0 to 3; the state
        /// values below are 0 for on and 1 for off.
        /// </summary>
        public const int ICON_2 = 0x1;
        public const int ICON_3 = 0x2;
        public const int ICON_4 = 0x3;

        public const int ICON_STATE_ON = 0;
        public const int ICON_STATE_OFF = 1;

        /* available flags for start screen and logo to use */
        public const byte FLAG_START_SCREEN_STANDARD = 0xf;
        /// <summary>
        /// The two standard masks split one flag byte into halves: 0x0F holds the start-screen bits
        /// 0x1, 0x2 and 0x4, and 0xF0 holds the logo bits 0x20 and 0x40 together with 0x80; bits
        /// 0x8 and 0x10 have no named flag.
        /// </summary>
        public const byte FLAG_LOGO_STANDARD = 0xf0;
        public const byte FLAG_START_SCREEN_JPG_AVAILABLE = 0x1;
        public const byte FLAG_START_SCREEN_GIF_AVAILABLE = 0x2;
        public const byte FLAG_START_SCREEN_USE_JPG_GIF = 0x4; 
        public const byte FLAG_LOGO_GIF_AVAILABLE = 0x20;
        public const byte FLAG_LOGO_USE_GIF = 0x40;
        public const byte FLAG_SHOW_START_SCREEN_UNTIL_KEY_PRESSED = 0x80; /* in byte LOGO_START_SCREEN_FLAG_ADDRESS */

        /* access modes */
        public const int I_MODE_EEPROM_READ = 3;
        /// <summary>
        /// Values 3, 5 and 6 equal EEPROM_READ, EEPROM_WRITE and FLASH_WRITE of FU_AccessMode in
        /// ModbusClient.Statics; I_MODE_DO_NOTHING = 0 has no counterpart there.
        /// </summary>
        public const int I_MODE_EEPROM_WRITE = 5;
        public const int I_MODE_FLASH_WRITE = 6;
        public const int I_MODE_DO_NOTHING = 0;
       
        /* *********************************** ADDRESSES ************************************** */
        public const Int32 EEPROM_ADDRESS = 0x3fFF; /* RELATIVE ADRESSES BECAUSE OF 16BIT MAXIMUM ADDRESS SIZE */

        /// <summary>
        /// 0x21800 is 0x1800 = 6144 bytes above LOGO_DATA_ADDRESS, which leaves room for the
        /// 0xC00-byte logo limit.
        /// </summary>
        public const Int32 COLOR_ADDRESS = 0x21800;
        public const Int32 ICONS_FLAG_ADDRESS = 0x36; // RELATIVE
        /// <summary>
        /// Worked out, 0x21800 + 0xA4 = 0x218A4, directly after the colour data.
        /// </summary>
        public const Int32 ICONS_OFFSETS_ADDRESS = COLOR_ADDRESS + TYP_KS98_2_COLOR_DATA_SIZE;
        /// <summary>
        /// 0x218A4 + 0x14 = 0x218B8; the gap is 20 bytes.
        /// </summary>
        public const Int32 ICONS_DATA_ADDRESS = ICONS_OFFSETS_ADDRESS + 0x14;
        public const int LOGO_DATA_ADDRESS = 0x20000;
        public const int START_SCREEN_DATA_ADDRESS = 0x14100000;
        /// <summary>
        /// 0x14200000 is 0x100000 (1 MiB) above START_SCREEN_DATA_ADDRESS.
        /// </summary>
        public const int START_VUSER_DATA_ADDRESS = 0x14200000;
        public const int SIZE_OF_VUSER_DATA = 0x80000; // 512 kB
        public const int LOGO_START_SCREEN_FLAG_ADDRESS = 0x2e; // 46 = 0x2e: RELATIVE ADDRESS HERE
        public const int DEVICE_ID_ADDRESS = 0x1c; // 28 = 0x1c: RELATIVE ADDRESS HERE      

        public const int ICONS_FLAG_DEFAULT = 0;
        public const int ICONS_FLAG_CUSTOM = 1;

        /* default images */
        public const String DEFAULT_LOGO_PATH = "Resources\\DefaultRENNEDORLogoWithTransparency.gif";
        /// <summary>
        /// These paths are relative and use backslash separators; the four off-state icons all
        /// point at the same file.
        /// </summary>
        public const String DEFAULT_START_SCREEN_PATH = "Resources\\Rennedor_Logo_320x240.jpg";
        public const String DEFAULT_ICON_1_ON_PATH = "Resources\\LED1On.gif";
        public const String DEFAULT_ICON_2_ON_PATH = "Resources\\LED2On.gif";
        public const String DEFAULT_ICON_3_ON_PATH = "Resources\\LED3On.gif";
        public const String DEFAULT_ICON_4_ON_PATH = "Resources\\LED4On.gif";
        public const String DEFAULT_ICON_1_OFF_PATH = "Resources\\IconOff.gif";
        public const String DEFAULT_ICON_2_OFF_PATH = "Resources\\IconOff.gif";
        public const String DEFAULT_ICON_3_OFF_PATH = "Resources\\IconOff.gif";
        public const String DEFAULT_ICON_4_OFF_PATH = "Resources\\IconOff.gif";

        public const String DEFAULT_RENNEDOR_TOOLS_OEM_PATH = "RENNEDOR Tools\\OEM_KS98-2";

        #endregion

        /// <summary>
        /// Image-read codes -600 to -603; READ_ERROR_NO_FURTHER_IMAGES has no case in
        /// getErrorMessageFromCode and so gets the unknown-code text with its number.
        /// </summary>
        public const int READ_ERROR_NO_ICONS_STORED = -600;
        public const int READ_ERROR_NO_LOGO_STORED = -601;
        public const int READ_ERROR_NO_START_SCREEN_STORED = -602;
        public const int READ_ERROR_NO_FURTHER_IMAGES = -603;

        /// <summary>
        /// -400, -401, -500 and -501 are the same values as the ErrorCodes enum in
        /// ModbusClient.Statics.
        /// </summary>
        public const int READ_ERROR_FATAL = -400;
        public const int READ_ERROR_UNEXPECTED_RESPONSE = -401;

        public const int WRITE_ERROR_FATAL = -500;
        public const int WRITE_ERROR_UNEXPECTED_RESPONSE = -501;


        /* received from BD50 Vx */

        public const int DC_NO_DRIVER = -1;
        /// <summary>
        /// Negative codes in two bands, -1 to -11 and -101 to -112, with no constant at -4 or -109.
        /// </summary>
        public const int DC_PORT_WRONG = -2;
        public const int DC_PORT_BUSY = -3;
        public const int DC_BAUD_WRONG = -5;
        public const int DC_NOT_OPEN = -6;
        public const int DC_TIME_OUT = -7;
        public const int DC_NO_REQ = -8;
        public const int DC_NO_INIT = -9;
        public const int DC_INIT_WRONG = -10;
        public const int DC_RE_INIT = -11;
        public const int DC_INP_OVER = -101;
        public const int DC_BCC_WRONG = -102;
        public const int DC_NO_DATA = -103;
        public const int DC_BREAK_IN = -104;
        public const int DC_NAK_IN = -105;
        public const int DC_PAR_ERR = -106;
        public const int DC_BUFF_OVER = -107;
        public const int DC_NAK_READ = -108;
        public const int DC_ADR_WRONG = -110;
        public const int DC_FUNC_WRONG = -111;
        public const int DC_NOT_ALL_DATA = -112;

        /// <summary>
        /// ILLEGAL_FUNCTION to BUSY_REJECTED are -200 minus the standard Modbus exception codes 1
        /// to 6 (illegal function, illegal data address, illegal data value, server device failure,
        /// acknowledge, server device busy).
        /// </summary>
        public const int ILLEGAL_FUNCTION = -201;
        public const int ILLEGAL_DATA_ADDRESS = -202;
        public const int ILLEGAL_DATA_VALUE = -203;
        public const int FAILURE_IN_DEVICE = -204;
        public const int ACKNOWLEDGE = -205;
        public const int BUSY_REJECTED = -206;
        public const int MELDEREN_NAK = -327;

        /// <summary>
        /// From here the DCH_ codes are positive apart from the two at the end, keeping them apart
        /// from the negative DC_ and Modbus codes; DCH_COM_PORT_SIMULATION (18) has no case in
        /// getErrorMessageFromCode.
        /// </summary>
        public const int DCH_NO_REQUEST_STARTED = 1;
        public const int DCH_COM_PORT_UNAVAILABLE = 2;
        public const int DCH_COM_PORT_BLOCKED = 5;
        public const int DCH_COM_PORT_SIMULATION = 18;

        public const int DCH_FUNCTION_NOT_IMPLEMENTED = 100;
        public const int DCH_WRONG_FUNCTION_CODE = 101;
        public const int DCH_OPEN_INTERFACE_IMPOSSIBLE = 102;
        public const int DCH_HANDLE_UNKNOWN = 104;
        public const int DCH_SENDING_TELEGRAM_TO_SHORT = 105;
        public const int DCH_WRONG_HANDLE = 106;
        public const int DCH_RECEIVED_WRONG_DATA = 107;
        public const int DCH_INCORRECT_DATA_TYPE = 108;


        // Melderen (FB) Error codes
        public const Int32 DCH_FB_FOR_ZONE_3 = 109; // DCH_E_FB_FOR_ZONE_3
        public const Int32 DCH_FB_NR_INT_OR_NR_REAL = 110; // DCH_E_FB_NR_INT_OR_NR_REAL
        public const Int32 DCH_NO_DATA_POINTER = 111; // pointer to data is NULL 
        public const Int32 DCH_NO_H_SRV_POINTER = 112; // pointer to MELDEREN service handle is NULL
        public const Int32 DCH_NO_FB_ON_BLOCK = 113; // fb is not on block
        public const Int32 DCH_INVALID_HW_ADDRESS = 114; // invalid hardware address: range is [0,127]
        public const Int32 DCH_INVALID_CHANNEL_ADDRESS = 115; // invalid channel address: range is [0,3]
        public const Int32 DCH_INVALID_CODE = 116; // invalid code
        public const Int32 DCH_INVALID_GROUP = 117; // invalid group
        public const Int32 DCH_INVALID_VOD_CALL_SIGN = 118; // invalid VOD call sign on block
        public const Int32 DCH_INVALID_SERVICE_PARAMETER = 119; // at least one service parameter was invalid
        public const Int32 DCH_UNSUPPORTED_SERVICE = 120; // service not supported on block
        public const Int32 DCH_WRITE_VALUE_OUT_OF_RANGE = 121; // write value out of range



        public const int DCH_NOT_ENOUGH_STORAGE = 200;
        public const int DCH_NO_INITIALIZATION = 201;
        public const int DCH_ALREADY_INITIALIZED = 202;
        public const int DCH_DATA_INCORRECT = 203;
        public const int DCH_NO_FREE_CHANNEL = 204;
        public const int DCH_NO_FREE_BLOCK = 205;
        public const int DCH_STILL_SRVS_ON_CHANNEL = 206;

        public const int DCH_UNAVAILABLE_PORT = 250; // Status Code DCH for injection molding machine if Slink or PC card is not available

        // Pmv
        public const Int32 DCH_KEY_NOT_SET_ON_BLOCK = -31000; // DCH_E_KEY_NOT_SET_ON_BLOCK
        /// <summary>
        /// DCH_KEY_NOT_SET_ON_BLOCK (-31000) and DCH_KS40 (-32000) are negative like the DC_ codes
        /// but lie far outside their range, so every case label in getErrorMessageFromCode stays
        /// distinct.
        /// </summary>
        public const Int32 DCH_KS40 = -32000; // DCH_E_KS10 for KS40


        /// <summary>
        /// Maps a status code to its Resource1 text with one switch over the constants above;
        /// because C# rejects duplicate case labels, a new code must take a value not yet used
        /// here. Codes without a case, such as 0, 18 or -603, fall to default.
        /// </summary>
        public static string getErrorMessageFromCode(int errorCode)
        {
            switch (errorCode)
            {
                // READING
                case READ_ERROR_NO_ICONS_STORED:
                    return Resource1.IDS_NO_ICONS_STORED;
                case READ_ERROR_NO_LOGO_STORED:
                    return Resource1.IDS_NO_LOGO_STORED;
                case READ_ERROR_NO_START_SCREEN_STORED:
                    return Resource1.IDS_NO_STARTUP_LOGO_STORED;
                case READ_ERROR_FATAL:
                    return Resource1.READ_ERROR_FATAL;
                case READ_ERROR_UNEXPECTED_RESPONSE:
                    return Resource1.READ_ERROR_UNEXPECTED_RESPONSE;
                // WRITING
                case WRITE_ERROR_FATAL:
                    return Resource1.WRITE_ERROR_FATAL;
                case WRITE_ERROR_UNEXPECTED_RESPONSE:
                    return Resource1.WRITE_ERROR_UNEXPECTED_RESPONSE;

                /* received from BD50 Vx */

       
                case DC_NO_DRIVER:
                    return Resource1.DC_NO_DRIVER;
                case DC_PORT_WRONG:
                    return Resource1.DC_PORT_WRONG;
                case DC_PORT_BUSY:
                    return Resource1.DC_PORT_BUSY;
                case DC_BAUD_WRONG:
                    return Resource1.DC_BAUD_WRONG;
                case DC_NOT_OPEN:
                    return Resource1.DC_NOT_OPEN;
                case DC_TIME_OUT:
                    return Resource1.DC_TIME_OUT;
                case DC_NO_REQ:
                    return Resource1.DC_NO_REQ;
                case DC_NO_INIT:
                    return Resource1.DC_NO_INIT;
                case DC_INIT_WRONG:
                    return Resource1.DC_INIT_WRONG;
                case DC_RE_INIT:
                    return Resource1.DC_RE_INIT;
                case DC_INP_OVER:
                    return Resource1.DC_INP_OVER;
                case DC_BCC_WRONG:
                    return Resource1.DC_BCC_WRONG;
                case DC_NO_DATA:
                    return Resource1.DC_NO_DATA;
                case DC_BREAK_IN:
                    return Resource1.DC_BREAK_IN;
                case DC_NAK_IN:
                    return Resource1.DC_NAK_IN;
                case DC_PAR_ERR:
                    return Resource1.DC_PAR_ERR;
                case DC_BUFF_OVER:
                    return Resource1.DC_BUFF_OVER;
                case DC_NAK_READ:
                    return Resource1.DC_NAK_READ;
                case DC_ADR_WRONG:
                    return Resource1.DC_ADR_WRONG;
                case DC_FUNC_WRONG:
                    return Resource1.DC_FUNC_WRONG;
                case DC_NOT_ALL_DATA:
                    return Resource1.DC_NOT_ALL_DATA;
                case ILLEGAL_FUNCTION:
                    return Resource1.ILLEGAL_FUNCTION;
                case ILLEGAL_DATA_ADDRESS:
                    return Resource1.ILLEGAL_DATA_ADDRESS;
                case ILLEGAL_DATA_VALUE:
                    return Resource1.ILLEGAL_DATA_VALUE;
                case FAILURE_IN_DEVICE:
                    return Resource1.FAILURE_IN_DEVICE;
                case ACKNOWLEDGE:
                    return Resource1.ACKNOWLEDGE;
                case BUSY_REJECTED:
                    return Resource1.BUSY_REJECTED;
                case MELDEREN_NAK:
                    return Resource1.MELDEREN_NAK;

                case DCH_NO_REQUEST_STARTED:
                     return Resource1.DCH_NO_REQUEST_STARTED;
                case DCH_COM_PORT_UNAVAILABLE:
                    return Resource1.DCH_COM_PORT_UNAVAILABLE;
                case DCH_COM_PORT_BLOCKED:
                    return Resource1.DCH_COM_PORT_BLOCKED;

                 case DCH_FUNCTION_NOT_IMPLEMENTED:
                    return Resource1.DCH_FUNCTION_NOT_IMPLEMENTED;
                 case DCH_WRONG_FUNCTION_CODE:
                    return Resource1.DCH_WRONG_FUNCTION_CODE;
                 case DCH_OPEN_INTERFACE_IMPOSSIBLE:
                    return Resource1.DCH_OPEN_INTERFACE_IMPOSSIBLE;
                 case DCH_HANDLE_UNKNOWN:
                    return Resource1.DCH_HANDLE_UNKNOWN;
                 case DCH_SENDING_TELEGRAM_TO_SHORT:
                    return Resource1.DCH_SENDING_TELEGRAM_TO_SHORT;
                 case DCH_WRONG_HANDLE:
                    return Resource1.DCH_WRONG_HANDLE;
                 case DCH_RECEIVED_WRONG_DATA:
                    return Resource1.DCH_RECEIVED_WRONG_DATA;
                 case DCH_INCORRECT_DATA_TYPE:
                    return Resource1.DCH_INCORRECT_DATA_TYPE;


                 // Melderen (Fb) Error Codes
                 case DCH_FB_FOR_ZONE_3:
                    return Resource1.DCH_FB_FOR_ZONE_3;
                 case DCH_FB_NR_INT_OR_NR_REAL:
                    return Resource1.DCH_FB_NR_INT_OR_NR_REAL;
                 case DCH_NO_DATA_POINTER:
                    return Resource1.DCH_NO_DATA_POINTER;
                 case DCH_NO_H_SRV_POINTER:
                    return Resource1.DCH_NO_H_SRV_POINTER;
                 case DCH_NO_FB_ON_BLOCK:
                    return Resource1.DCH_NO_FB_ON_BLOCK;
                 case DCH_INVALID_HW_ADDRESS:
                    return Resource1.DCH_INVALID_HW_ADDRESS;
                 case DCH_INVALID_CHANNEL_ADDRESS:
                    return Resource1.DCH_INVALID_CHANNEL_ADDRESS;
                 case DCH_INVALID_CODE:
                    return Resource1.DCH_INVALID_CODE;
                 case DCH_INVALID_GROUP:
                    return Resource1.DCH_INVALID_GROUP;
                 case DCH_INVALID_VOD_CALL_SIGN:
                    return Resource1.DCH_INVALID_VOD_CALL_SIGN;
                 case DCH_INVALID_SERVICE_PARAMETER:
                    return Resource1.DCH_INVALID_SERVICE_PARAMETER;
                 case DCH_UNSUPPORTED_SERVICE:
                    return Resource1.DCH_UNSUPPORTED_SERVICE;
                 case DCH_WRITE_VALUE_OUT_OF_RANGE:
                    return Resource1.DCH_WRITE_VALUE_OUT_OF_RANGE;
                 case DCH_KEY_NOT_SET_ON_BLOCK:
                    return Resource1.DCH_KEY_NOT_SET_ON_BLOCK;
                 case DCH_KS40:
                    return Resource1.DCH_KS40;

                 case DCH_NOT_ENOUGH_STORAGE:
                    return Resource1.DCH_NOT_ENOUGH_STORAGE;
                case DCH_NO_INITIALIZATION:
                    return Resource1.DCH_NO_INITIALIZATION;
                case DCH_ALREADY_INITIALIZED:
                    return Resource1.DCH_ALREADY_INITIALIZED;
                case DCH_DATA_INCORRECT:
                    return Resource1.DCH_DATA_INCORRECT;
                case DCH_NO_FREE_CHANNEL:
                    return Resource1.DCH_NO_FREE_CHANNEL;
                case DCH_NO_FREE_BLOCK:
                    return Resource1.DCH_NO_FREE_BLOCK;
                case DCH_STILL_SRVS_ON_CHANNEL:
                    return Resource1.DCH_STILL_SRVS_ON_CHANNEL;
                case DCH_UNAVAILABLE_PORT:
                    return Resource1.DCH_UNAVAILABLE_PORT;

                default:
                    // Concatenation appends the decimal number, e.g. 999 yields the
                    // UNKNOWN_ERROR_CODE text immediately followed by "999".
                    return Resource1.UNKNOWN_ERROR_CODE + errorCode;

            }
        }
    

        /// <summary>
        /// Method to get a transparent gif image from another gif image.
        /// The specified color will be the transparent color.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="colorIndex"></param>
        /// <returns></returns>
        public static Bitmap MakeTransparentGif(Bitmap bitmap, int colorIndex)
        {
            // Encodes the bitmap as GIF in memory, then copies it byte by byte into dest, patching
            // Graphic Control data on the way; the returned Bitmap is rebuilt from dest.
            MemoryStream sour = new MemoryStream();
            bitmap.Save(sour, System.Drawing.Imaging.ImageFormat.Gif);
            // The source length is only an initial capacity for the copy.
            MemoryStream dest = new MemoryStream((int)sour.Length);
            int cnt = 0, ch = 0;
            byte[] buf = new byte[256];
            // Save leaves the position at the end of the stream, so it must be rewound before
            // reading.
            sour.Seek(0, SeekOrigin.Begin);
            /* Read header */
            cnt = sour.Read(buf, 0, 13);
            // The 13 bytes are the GIF header and logical screen descriptor: signature and version
            // (6), width (2), height (2), packed flags (1), background index (1), aspect ratio
            // (1). Only the signature is checked.
            if (buf[0] != 'G' || buf[1] != 'I' ||
                buf[2] != 'F')
                /* Wrong header */
                return null;
            // Byte 10 packs bit 7 global colour table present, bits 4-6 colour resolution, bit 3
            // sort and bits 0-2 table size; OR-ing 0x70 sets the colour resolution to its maximum
            // 7.
            buf[10] |= 0x70;
            dest.Write(buf, 0, 13);

            int colors = 0;
            // Only a 256-entry table is stepped over: size bits 7 give 1 << 8 = 256 entries of 3
            // bytes (768 bytes), while size bits 3 would give 16 and leave colors at 0.
            if ((buf[10] & 0x80) != 0)
                colors = ((1 << ((buf[10] & 7) + 1)) == 256) ? 256 : 0;
            while (colors-- != 0)
            {
                sour.Read(buf, 0, 3);
                dest.Write(buf, 0, 3);
            }
            bool gce_prsnt = false;
            while (true)
            {
                // Each pass reads one introducer byte and copies it before testing it, so the byte
                // that ends the loop (e.g. 0x2C for an image descriptor) is already in dest.
                sour.Read(buf, 0, 1);
                dest.Write(buf, 0, 1);
                if (buf[0] != 0x21)
                    break;
                /* GIF Extension block */
                sour.Read(buf, 0, 1);
                // 0xF9 is the Graphic Control Extension label; any other label is copied but not
                // changed.
                dest.Write(buf, 0, 1);
                if (buf[0] == 0xf9)
                {
                    /* Graphic Control Extension */
                    gce_prsnt = true;
                }
                else
                    gce_prsnt = false;
                // Only the first sub-block of the extension is handled here. The next byte read is
                // normally that extension's 0 terminator, which ends the loop, so in practice only
                // the first extension with data is examined and everything after it is copied
                // unchanged below.
                sour.Read(buf, 0, 1);
                dest.Write(buf, 0, 1);
                if (buf[0] != 0)
                {
                    /* Block size */
                    cnt = buf[0];
                    // A short read means truncated data; null is returned instead of a bitmap.
                    if ((ch = sour.Read(buf, 0, cnt)) != cnt)
                        /* Read error */
                        return null;
                    // A 4-byte GCE block holds the packed byte (bit 0 = transparency flag), a
                    // 2-byte delay and the transparent colour index.
                    if (gce_prsnt && cnt == 4)
                    {
                        if (colorIndex != -1) // color defined: set transparency and write new index
                        {
                            buf[0] |= 0x01;
                            buf[3] = (byte)colorIndex;
                        }
                        else // no color defined: set transparency to FALSE
                        {
                            // Zeroing the packed byte clears the transparency flag and also the
                            // disposal and user-input bits.
                            buf[0] = 0;
                        }
                    }
                    dest.Write(buf, 0, cnt);
                }
            }
            /* copy the rest of the image data */
            while (cnt > 0)
            {
                // Copies one byte at a time until Read returns 0 at the end of the stream.
                cnt = sour.Read(buf, 0, 1);
                dest.Write(buf, 0, 1);
            }
            sour.Close();
            dest.Flush();
            // dest is not closed: a Bitmap built from a stream needs that stream to stay open for
            // the Bitmap's lifetime.
            return (new Bitmap(dest));
        }

        /// <summary>
        /// Method to create a list of pixel colors for an image.
        /// Returns a two-dimensional array of Colors.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static Color[,] getPixelColors(Image image, int transparentColorIndex, bool setTransparent)
        {
            // The cast throws InvalidCastException for an Image that is not a Bitmap, such as a
            // Metafile.
            Bitmap bitmap = (Bitmap)image;
            // Indexed [x, y]: the first dimension is the width, so colorData[3, 1] is the pixel at
            // column 3, row 1.
            Color[,] colorData = new Color[bitmap.Width, bitmap.Height];
            for (int i = 0; i < bitmap.Width; i++)
                for (int j = 0; j < bitmap.Height; j++)
                {
                    colorData[i, j] = bitmap.GetPixel(i, j);
                    // With setTransparent, any fully transparent pixel (alpha 0) is normalised to
                    // Color.Transparent, dropping its RGB values; without it the pixel keeps
                    // whatever RGB it had.
                    if ((colorData[i, j].A == 0) && setTransparent)
                    {
                        colorData[i, j] = Color.Transparent;
                    }
                }
            return colorData;
        }

        /// <summary>
        /// Method to create a list of pixel color indices for an image.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static int[,] getPixelIndices(Bitmap image)
        {
            Bitmap bitmap = (Bitmap)image;
            int[,] indexList = new int[bitmap.Width, bitmap.Height];

            // Locks the bitmap in its own pixel format and copies the whole locked area, including
            // row padding, into a managed buffer.
            BitmapData picData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            byte[] byteBuffer = new byte[picData.Height * picData.Stride];
            Marshal.Copy(picData.Scan0, byteBuffer, 0, byteBuffer.Length);
            for (int i = 0; i < bitmap.Width; i++)
                for (int j = 0; j < bitmap.Height; j++)
                {
                    // Reads one byte per pixel, the layout of Format8bppIndexed. The row offset
                    // uses Stride rather than Width because rows may be padded, e.g. with Stride
                    // 100 pixel (3, 2) is byte 2 * 100 + 3 = 203.
                    indexList[i, j] = byteBuffer[((j * picData.Stride) + i)];
                }

            // Unlocking releases the bitmap; the indices were already copied into indexList.
            bitmap.UnlockBits(picData);
            return indexList;
        }

        /// <summary>
        /// Method to create an image from a list of pixel indices.
        /// </summary>
        /// <param name="pixels"></param>
        /// <returns></returns>
        public static Bitmap getImage(int[,] pixels, int transparentColorIndex, PixelFormat pixelFormat, ColorPalette colorPalette)
        {

            // pixels is read as [x, y], the layout getPixelIndices returns, so GetLength(0) is the
            // width and GetLength(1) the height.
            Bitmap bitmap = new Bitmap(pixels.GetLength(0), pixels.GetLength(1), pixelFormat);
            bitmap.Palette = colorPalette;

            BitmapData picData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, pixelFormat);

            // bitmap color palette needed!

            byte[] byteBuffer = new byte[picData.Height * picData.Stride];
            // Filling the buffer from Scan0 first means the padding bytes at the end of each row,
            // which the loop below never touches, are written back as they were.
            Marshal.Copy(picData.Scan0, byteBuffer, 0, byteBuffer.Length);

            for (int i = 0; i < bitmap.Width; i++)
                for (int j = 0; j < bitmap.Height; j++)
                    byteBuffer[((j * picData.Stride) + i)] = (byte)pixels[i, j];
            // The buffer must be copied back before UnlockBits for the new pixel values to reach
            // the bitmap.
            Marshal.Copy(byteBuffer, 0, picData.Scan0, byteBuffer.Length);
            bitmap.UnlockBits(picData);
            // The round trip through GIF bytes sets or clears the transparent index; a null from
            // MakeTransparentGif is passed on to the caller, and the intermediate bitmap is
            // disposed either way.
            Bitmap transparentGif = MakeTransparentGif(bitmap, transparentColorIndex);
            bitmap.Dispose();
            return transparentGif;
        }

        /// <summary>
        /// Returns the transparent palette index stored in GIF data, or else the lowest index that
        /// no pixel uses, or -1 when all 256 indices are in use.
        /// </summary>
        public static int getTransparentColorIndex(byte[] imageData)
        {
            // A set transparency flag in a Graphic Control Extension wins; -1 from the helper
            // means none was found.
            int transparentColorIndex = getTransparentColorIndexFromImage(imageData);
            if (transparentColorIndex > -1)
                return transparentColorIndex;

            Bitmap bitmap = new Bitmap(new MemoryStream(imageData));
            List<Color> paletteColors = bitmap.Palette.Entries.ToList();
            // Collects each distinct pixel index once, then sorts them so a gap can be found by
            // position.
            byte[] validColors = usedColorIndices(getPixelIndices(bitmap));
            bitmap.Dispose();
            Array.Sort(validColors);
            // In a sorted list of distinct indices the first position i holding a value other than
            // i is the smallest unused index, e.g. {0, 1, 2, 5} gives 3.
            for (transparentColorIndex = 0; transparentColorIndex < validColors.Length; transparentColorIndex++)
                if (transparentColorIndex != validColors[transparentColorIndex])
                    return transparentColorIndex;
            // With no gap the used indices are exactly 0 to n - 1, e.g. {0, 1, 2} gives 3; with
            // all 256 used, -1 is returned.
            if(validColors.Length < 256)
                return validColors.Length; // if highest color is not used (which probably never happens!) use the highest index which is not used by any pixel.

            return -1;
        }

        /// <summary>
        /// Scans GIF bytes for a Graphic Control Extension and returns its transparent index only
        /// if its transparency flag is set; a non-GIF header, a missing or unflagged GCE, or a
        /// short read gives -1.
        /// </summary>
        private static int getTransparentColorIndexFromImage(byte[] imageData)
        {
            MemoryStream sour = new MemoryStream(imageData);
            int cnt = 0, ch = 0;
            byte[] buf = new byte[256];
            sour.Seek(0, SeekOrigin.Begin);
            /* Read header */
            cnt = sour.Read(buf, 0, 13);
            if (buf[0] != 'G' || buf[1] != 'I' || buf[2] != 'F')
                return -1;        
            // Steps over a 256-entry global colour table (768 bytes) the same way
            // MakeTransparentGif does.
            int colors = 0;
            if ((buf[10] & 0x80) != 0)
                colors = ((1 << ((buf[10] & 7) + 1)) == 256) ? 256 : 0;
            while (colors-- != 0)
            {
                sour.Read(buf, 0, 3);
            }
            // After the table, the search goes one byte at a time for 0x21 followed by 0xF9 rather
            // than walking the block structure, and stops once Read has returned 0.
            while (cnt > 0)
            {
                cnt = sour.Read(buf, 0, 1);
                if (buf[0] == 0x21)
                {
                    sour.Read(buf, 0, 1);
                    if (buf[0] == 0xf9)
                    {
                        /* Graphic Control Extension */
                        do
                        {
                            // Reads sub-blocks until one has size 4, the GCE data size; a size
                            // byte of 0 is a block terminator, so the extension holds no such data
                            // and -1 results.
                            sour.Read(buf, 0, 1);
                            if (buf[0] == 0)
                            {
                                return -1;
                            }
                            cnt = buf[0];
                            if ((ch = sour.Read(buf, 0, cnt)) != cnt)
                                /* Read error */
                                return -1;
                        } while (cnt != 4);
                        // Bit 0 of the packed byte is the transparency flag; buf[1] and buf[2] are
                        // the delay, buf[3] the index.
                        if ((buf[0] & 0x01) != 0x01)
                        {
                            return -1;
                        }
                        return buf[3]; // return transparent color index!
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns each pixel index once, in the order first met, cast to byte. foreach over a 2D
        /// array visits [0,0], [0,1], [1,0], [1,1], so values 2, 2, 0, 2 give {2, 0}. The list
        /// search is linear, but the list never holds more than 256 entries.
        /// </summary>
        private static Byte[] usedColorIndices(int[,] pixelIndices)
        {
            List<Byte> colorIndices = new List<Byte>();
            foreach (int pixelIndex in pixelIndices)
            {
                Byte index = (Byte)pixelIndex;
                bool flag = true;
                foreach (Byte index2 in colorIndices)
                {
                    if (index2 == index)
                    {
                        flag = false;
                        break;
                    }
                }
                if(flag)
                    colorIndices.Add(index);
            }
            return colorIndices.ToArray();
        }

        /// <summary>
        /// Decodes any format GDI+ reads into a Bitmap; any exception, including one from null or
        /// corrupt data, yields null instead.
        /// </summary>
        internal static Bitmap byteArrayToImage(byte[] imageData)
        {
            try
            {
                // The stream is left open because the Bitmap read from it needs the stream for its
                // lifetime.
                MemoryStream ms = new MemoryStream(imageData);
                ms.Position = 0;
                Bitmap bitmap = (Bitmap)Bitmap.FromStream(ms, true);
                // Mono draws no 24bpp image (any JPEG) in a double-buffered PictureBox: hand on a 32bpp copy
                return bitmap.PixelFormat == PixelFormat.Format24bppRgb ? new Bitmap(bitmap) : bitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Encodes the image as GIF. When the encoder duplicated the 256-colour table as a local
        /// table, it removes that copy so the data is 768 bytes shorter.
        /// </summary>
        internal static byte[] imageToByteArray(Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, ImageFormat.Gif);
            byte[] gif = ms.ToArray();
            // libgdiplus repeats the 256-colour global table as a local one, 768 bytes more than an
            // image needs (eight icons no longer fit the icon block): drop that copy
            int descriptor = 13 + 768;
            // The test requires byte 10 to be 0xF7 (256-entry global table), an image separator
            // 0x2C at 781, a descriptor packed byte 0x87 at 790 (local 256-entry table), and the
            // 768 local bytes from 791 to equal the global ones. An extension before the
            // descriptor normally makes the test fail, and the data is then returned as encoded.
            if (gif[10] == 0xF7 && gif.Length > descriptor + 778 && gif[descriptor] == 0x2C && gif[descriptor + 9] == 0x87
                && gif.Skip(13).Take(768).SequenceEqual(gif.Skip(descriptor + 10).Take(768)))
            {
                // Zeroing the descriptor's packed byte marks the image as having no local table.
                gif[descriptor + 9] = 0;
                // Keeps bytes 0 to 790 and resumes at 1559, dropping the 768-byte local table.
                return gif.Take(descriptor + 10).Concat(gif.Skip(descriptor + 778)).ToArray();
            }
            return gif;
        }

        /// <summary>
        /// Copies GIF bytes and rewrites every 4-byte Graphic Control Extension it meets to carry
        /// transparentIndex, or to clear transparency when it is -1. No extension is added, so data
        /// without one keeps its bytes apart from the colour resolution bits. Returns null for a
        /// non-GIF header or a short read.
        /// </summary>
        internal static byte[] storeTransparentColorIndexInImageData(byte[] imageData, int transparentIndex)
        {

            MemoryStream sour = new MemoryStream(imageData);
            MemoryStream dest = new MemoryStream((int)sour.Length);
            int cnt = 0, ch = 0;
            byte[] buf = new byte[256];
            sour.Seek(0, SeekOrigin.Begin);
            /* Read header */
            cnt = sour.Read(buf, 0, 13);
            if (buf[0] != 'G' || buf[1] != 'I' ||
                buf[2] != 'F')
                /* Wrong header */
                return null;
            // Same colour-resolution change as in MakeTransparentGif.
            buf[10] |= 0x70;
            dest.Write(buf, 0, 13);
            // 2 << size bits is the table's entry count, e.g. packed 0xF3 gives 2 << 3 = 16, so
            // index 20 is turned into -1 and transparency is cleared.
            if ((buf[10] & 0x80) != 0 && transparentIndex >= (2 << (buf[10] & 7)))
                transparentIndex = -1; // not in the colour table: libgdiplus refuses to load such a GIF

            int colors = 0;
            if ((buf[10] & 0x80) != 0)
                colors = ((1 << ((buf[10] & 7) + 1)) == 256) ? 256 : 0;
            while (colors-- != 0)
            {
                sour.Read(buf, 0, 3);
                dest.Write(buf, 0, 3);
            }
            // Unlike MakeTransparentGif this scan runs to the end of the data, checking each
            // copied byte for 0x21 followed by 0xF9, so more than one extension can be changed.
            while (cnt > 0)
            {
                cnt = sour.Read(buf, 0, 1);
                // Stopping as soon as Read returns 0 keeps a stale buffer byte from being written.
                if (cnt < 1) break;
                dest.Write(buf, 0, 1);
                if (buf[0] == 0x21)
                {
                    /* GIF Extension block */
                    cnt = sour.Read(buf, 0, 1);
                    if (cnt < 1) break;
                    dest.Write(buf, 0, 1);
                    if (buf[0] == 0xf9)
                    {
                        /* Graphic Control Extension */
                        sour.Read(buf, 0, 1);
                        if (cnt >= 1)
                        {
                            dest.Write(buf, 0, 1);
                            if (buf[0] != 0)
                            {
                                /* Block size */
                                cnt = buf[0];
                                if ((ch = sour.Read(buf, 0, cnt)) != cnt)
                                    /* Read error */
                                    return null;
                                // Only a 4-byte block is changed and other sizes are copied as
                                // read; zeroing the packed byte clears transparency together with
                                // the disposal bits.
                                if (cnt == 4)
                                {
                                    if (transparentIndex != -1) // color defined: set transparent and write new index
                                    {
                                        buf[0] |= 0x01;
                                        buf[3] = (byte)transparentIndex;
                                    }
                                    else // no color defined: set transparent to FALSE
                                    {
                                        buf[0] = 0;
                                    }
                                }
                                dest.Write(buf, 0, cnt);
                            }
                        }
                    }
                }
            }
            sour.Close();
            dest.Flush();
            // Returns the bytes rather than a Bitmap, so no stream has to be kept alive.
            return dest.ToArray();
        }

        #region COLOR LIST

        /* COLORS FOR COLOR PALETTE */
        public static System.Drawing.Color COLOR_WHITE = System.Drawing.Color.FromArgb(255, 255, 255, 255);
        /// <summary>
        /// Color values cannot be declared const in C#, so the palette is kept in static fields set
        /// when the type loads; every entry is opaque, with alpha 255.
        /// </summary>
        public static System.Drawing.Color COLOR_LIGHT_YELLOW = System.Drawing.Color.FromArgb(255, 255, 255, 128);
        public static System.Drawing.Color COLOR_YELLOW = System.Drawing.Color.FromArgb(255, 255, 255, 0);
        public static System.Drawing.Color COLOR_DARK_YELLOW = System.Drawing.Color.FromArgb(255, 128, 128, 0);
        public static System.Drawing.Color COLOR_LIGHT_GREEN = System.Drawing.Color.FromArgb(255, 128, 255, 128);
        public static System.Drawing.Color COLOR_GREEN = System.Drawing.Color.FromArgb(255, 0, 255, 0);
        public static System.Drawing.Color COLOR_DARK_GREEN = System.Drawing.Color.FromArgb(255, 0, 128, 0);
        public static System.Drawing.Color COLOR_LIGHT_CYAN = System.Drawing.Color.FromArgb(255, 128, 255, 255);
        public static System.Drawing.Color COLOR_CYAN = System.Drawing.Color.FromArgb(255, 0, 255, 255);
        public static System.Drawing.Color COLOR_DARK_CYAN = System.Drawing.Color.FromArgb(255, 0, 128, 128);
        public static System.Drawing.Color COLOR_LIGHT_BLUE = System.Drawing.Color.FromArgb(255, 128, 128, 255);
        public static System.Drawing.Color COLOR_BLUE = System.Drawing.Color.FromArgb(255, 0, 0, 255);
        public static System.Drawing.Color COLOR_DARK_BLUE = System.Drawing.Color.FromArgb(255, 0, 0, 128);
        public static System.Drawing.Color COLOR_LIGHT_MAGENTA = System.Drawing.Color.FromArgb(255, 255, 128, 255);
        public static System.Drawing.Color COLOR_MAGENTA = System.Drawing.Color.FromArgb(255, 255, 0, 255);
        public static System.Drawing.Color COLOR_DARK_MAGENTA = System.Drawing.Color.FromArgb(255, 128, 0, 128);
        public static System.Drawing.Color COLOR_LIGHT_RED = System.Drawing.Color.FromArgb(255, 255, 128, 128);
        public static System.Drawing.Color COLOR_RED = System.Drawing.Color.FromArgb(255, 255, 0, 0);
        public static System.Drawing.Color COLOR_DARK_RED = System.Drawing.Color.FromArgb(255, 128, 0, 0);
        public static System.Drawing.Color COLOR_LIGHT_ORANGE = System.Drawing.Color.FromArgb(255, 255, 200, 80);
        public static System.Drawing.Color COLOR_ORANGE = System.Drawing.Color.FromArgb(255, 255, 165, 0);
        public static System.Drawing.Color COLOR_DARK_ORANGE = System.Drawing.Color.FromArgb(255, 255, 128, 0);
        public static System.Drawing.Color COLOR_LIGHT_BROWN = System.Drawing.Color.FromArgb(255, 192, 128, 72);
        public static System.Drawing.Color COLOR_BROWN = System.Drawing.Color.FromArgb(255, 165, 42, 42);
        public static System.Drawing.Color COLOR_DARK_BROWN = System.Drawing.Color.FromArgb(255, 96, 64, 32);
        public static System.Drawing.Color COLOR_BLACK = System.Drawing.Color.FromArgb(255, 0, 0, 0);
        public static System.Drawing.Color COLOR_LIGHT_GRAY = System.Drawing.Color.FromArgb(255, 211, 211, 211);
        public static System.Drawing.Color COLOR_GRAY = System.Drawing.Color.FromArgb(255, 128, 128, 128);
        public static System.Drawing.Color COLOR_DARK_GRAY = System.Drawing.Color.FromArgb(255, 64, 64, 64);

        #endregion
    }
}
