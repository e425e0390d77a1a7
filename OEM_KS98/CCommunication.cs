/*
 * Reads and writes the device's display content (logo, start screen, icons, V-User images and
 * color sets) in its EEPROM and flash through a ModbusClientHandler, and reads a short at
 * DEVICE_ID_ADDRESS. Most transfer methods follow one shape: optionally open the client and call
 * ActivateFUMode, run one or more reads or writes, then optionally call DeactivateFUMode and
 * close. The CommunicationType argument picks which of those opening and closing phases run, so
 * several calls can share one session: the first passes OpenClientActivateFU and the last passes
 * CloseClientDeactivateFU. Logo and start-screen presence live in one shared EEPROM flag byte,
 * which setFlag rewrites by read-modify-write. A failure returns the Response of the failing step,
 * and most methods also clear sequenceTransferSuccess so a multi-call sequence can report one
 * result.
 */
using System;
using System.Collections;
using ModbusClient;
using OEM_KS98.Data;
using OEM_KS98.Views.Settings;

namespace OEM_KS98
{
    /// <summary>
    /// The client field is the only connection state, and a session opened by one call is used by
    /// the next call on the same instance, so calls that share a session must run in order with no
    /// other transfer in between.
    /// </summary>
    public class CCommunication
    {
        //Instance of ClientHandler
        private ModbusClientHandler client = new ModbusClientHandler();

        /// <summary>
        /// Only forwards to the client; the port value is held there, not in this class.
        /// </summary>
        public void setPort(int port)
        {
            client.setPort(port);
        }

        public int getPort()
        {
            return client.getPort();
        }
        
        /// <summary>
        /// Target of progress updates; updateProgressBar dereferences it, so it must be non-null
        /// whenever the client reports progress.
        /// </summary>
        public SettingsMain m_SettingsMain { get; set; }

        // save the Status of Sequence Transfer success or error
        private bool sequenceTransferSuccess = true;

        /// <summary>
        /// The field starts true, and only this setter sets it back to true, so a caller starting a
        /// new sequence resets it here before checking it afterwards.
        /// </summary>
        public bool SequenceTransferStatus
        {
            get { return sequenceTransferSuccess; }
            set { sequenceTransferSuccess = value; }
        }

        //Contructor inital the object to get an instance of the class
        public CCommunication(SettingsMain main)
        {
            m_SettingsMain = main;
            // Registered once per instance; every progress value the client reports is passed on
            // unchanged to SettingsMain.
            client.addUpdateCallback(updateProgressBar);
        }

        private void updateProgressBar(float progress)
        {
            // Runs from the client's callback, so it fires during long reads and writes, not only
            // after them.
            m_SettingsMain.SetProgressBarValue(progress);
        }

        //Reading Logo functionality
        public Response readLogo(CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // With All, the whole open, transfer and close cycle happens in this one call.
                // OpenClientActivateFU leaves the session open for the following calls, and
                // CloseClientDeactivateFU closes it at the end. Any other value expects a session
                // opened earlier and leaves it open. Failures clear sequenceTransferSuccess only
                // when the type is not All, so a single self-contained call reports only through
                // its returned Response.
                if (!openResponse.success)
                {
                    // Close runs even after a failed Open, so the client is left closed before the
                    // error returns.
                    client.Close();
                    if(!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                // If FU mode can't be entered, the connection is closed without a DeactivateFUMode
                // call, since activation did not succeed.
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }
            
            // Check whether a Logo is loaded.
            ReadResponse rrespond = client.ReadEEPROMData(Statics.LOGO_START_SCREEN_FLAG_ADDRESS, 1);
            // data is taken before the success check but is only indexed after it.
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                // On a read failure, the session is torn down only for the closing types. With
                // OpenClientActivateFU the client stays open in FU mode, and the caller must close
                // it.
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }
               
                // Returns the failed read response itself, so the caller sees the client's error
                // code.
                return rrespond;
            }

            // Only the bits of FLAG_LOGO_GIF_AVAILABLE are tested. The other bits of this shared
            // byte are read by readStartscreen.
            if ((data[0] & Statics.FLAG_LOGO_GIF_AVAILABLE) == 0) //No Logo.
            { 
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
                {
                    //Deactivate the update mode.
                    WriteResponse wresponse = client.DeactivateFUMode();
                    if (!wresponse.success)
                    {
                        client.Close();
                        return wresponse;
                    }
                    // Close the TCP connection.
                    client.Close();
                }
                // A missing logo is reported as a failed ReadResponse with no data and
                // READ_ERROR_NO_LOGO_STORED. Unlike transfer errors, it leaves
                // sequenceTransferSuccess unchanged.
                return new ReadResponse(false,null, Statics.READ_ERROR_NO_LOGO_STORED);
            } 
            //Read the Logo in EEPROM.
            rrespond = client.ReadEEPROMData(Statics.LOGO_DATA_ADDRESS, Statics.TYP_KS98_2_LOGO_MAX_SIZE);
            // Reads the fixed maximum logo size from EEPROM whatever the stored logo's real
            // length, so the caller receives the whole reserved area.
            if (!rrespond.success)
            {
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }

                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;

                // The flag has already been cleared for non-All types before this return, after
                // the session was torn down as needed.
                return rrespond;
            }

            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close the TCP connection.
                client.Close();
                // The deactivate result is checked only after Close, so the connection is closed
                // either way. A failed deactivate replaces the logo data as the return value.
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }
                // On success, returns the second EEPROM read, which carries the logo bytes.
                return rrespond;
        }

        //Read startscreen functionality
        //Output parameter for logo type JPG/GIF
        public Response readStartscreen(CommunicationType communicationType, ref byte LogoType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // Same session handling as readLogo. LogoType is a ref parameter that receives the
                // raw flag byte once the first read succeeds, and it is left unchanged when that
                // read fails.
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }

            // Check for Start Screen.
            ReadResponse rrespond = client.ReadEEPROMData(Statics.LOGO_START_SCREEN_FLAG_ADDRESS, 1);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                // Unlike readLogo, a failed flag read always deactivates and closes, whatever the
                // CommunicationType, so an open sequence ends here.
                client.DeactivateFUMode();
                client.Close();
                return rrespond;
            }
            // LogoType gets the whole flag byte, logo bits included. The test below looks only at
            // the two lowest bits: 0x30 & 0x03 = 0, so a byte with only upper bits set counts as
            // no start screen.
            LogoType = data[0];
            //Prüfen ob JPG od GIF, oder ob gar nichts vorhanden
            if ((data[0] & 0x03) == 0) //No Start Screen.
            {
                //Deactivate the update mode.
                // return -602 as Errorcode to ident wether no Loga/StartScreen in Device
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
                {
                    WriteResponse wresponse = client.DeactivateFUMode();
                    if (!wresponse.success)
                    {
                        client.Close();
                        return wresponse;
                    }
                    // Close the TCP Connection.
                    client.Close();
                }
                // As with the logo, an absent start screen is a failed response with
                // READ_ERROR_NO_START_SCREEN_STORED and does not touch sequenceTransferSuccess.
                return new ReadResponse(false, null, Statics.READ_ERROR_NO_START_SCREEN_STORED);
            }
            // The start-screen image is read from flash with ReadFlashData at its fixed maximum
            // size, while its presence flag comes from EEPROM.
            rrespond = client.ReadFlashData(Statics.START_SCREEN_DATA_ADDRESS, Statics.TYP_KS98_2_START_SCREEN_MAX_SIZE);
            if (!rrespond.success)
            {
                // This failure path also deactivates and closes for every CommunicationType, like
                // the flag-read failure above.
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return rrespond;
            }


            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close the TCP Connection.
                client.Close();
                // Close has already run, so a failed deactivate only changes which response is
                // returned.
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }
            return rrespond;
        }

        //Read Icons functionality
        public Response readIcons(CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // Same open phase as readLogo. The icon flag is its own EEPROM byte at
                // ICONS_FLAG_ADDRESS, separate from the byte shared by logo and start screen.
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                        return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }
            
            // Check icons.
            ReadResponse rrespond = client.ReadEEPROMData(Statics.ICONS_FLAG_ADDRESS, 1);
            byte[] data = rrespond.data;
            // A failed flag read tears down the session only for the closing types, as in
            // readLogo.
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    //Deactivate the update mode.
                    client.DeactivateFUMode();
                    // Close the TCP Connection.
                    client.Close();
                }

                return rrespond;
            }
            // Any non-zero icon flag counts as present. writeIcons writes 0 before uploading and 1
            // after a complete upload, so an interrupted upload reads as no icons here.
            if (data[0] == 0) //No Icons.
            {
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
                {
                    //Deactivate the update mode.
                    WriteResponse wresponse = client.DeactivateFUMode();
                    if (!wresponse.success)
                    {
                        client.Close();
                        return wresponse;
                    }
                    // Close the TCP connection.
                    client.Close();
                }

                // No icons is reported like the other absent cases, with
                // READ_ERROR_NO_ICONS_STORED and sequenceTransferSuccess untouched.
                return new ReadResponse(false,null, Statics.READ_ERROR_NO_ICONS_STORED);
            }
            //Read the Icon data.
            rrespond = client.ReadEEPROMData(Statics.ICONS_OFFSETS_ADDRESS, 9948);
            // The read length 9948 is fixed here. It starts at ICONS_OFFSETS_ADDRESS, the same
            // address writeIcons writes its whole buffer to.
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    //Deactivate the update mode.
                    client.DeactivateFUMode();
                    // Close the TCP Connection.
                    client.Close();
                }

                // Returns the failed data read after the session has been torn down as needed.
                return rrespond;
            }

            //Deactivate the update mode.
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
            {
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close the TCP Connection.
                client.Close();
                // Close has already run before this check, so the connection is closed whether or
                // not deactivation succeeded.
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }

            return rrespond;
        }

        /// <summary>
        /// Reads one V-User image from flash at START_VUSER_DATA_ADDRESS plus startAddressOffset,
        /// so the offset selects which stored image is read. The header is read first to learn the
        /// length. The image is then read again from the same start, so the returned data begins
        /// with the header. Session handling matches the other readers.
        /// </summary>
        public Response FU_readVuserImages(CommunicationType communicationType, int startAddressOffset)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }
            
            //Read first 20 bytes of V-User images on FLASH. If a valid image exist, images can be read out
            ReadResponse rrespond = client.ReadFlashData(Statics.START_VUSER_DATA_ADDRESS + startAddressOffset, Statics.TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE);
            // prefix holds TYP_KS98_2_VUSER_IMAGE_HEADER_SIZE bytes and is indexed only after the
            // success check.
            byte[] prefix = rrespond.data;
            if (!rrespond.success)
            {
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }

                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return rrespond;
            }
            // The length is the 4-byte int stored right after the name field, decoded by
            // BitConverter in the host's byte order. On a little-endian host, the bytes 10 27 00
            // 00 give 10000. The header must hold at least NAME_SIZE plus 4 bytes for this call to
            // succeed.
            long datalength = BitConverter.ToInt32(prefix, Statics.TYP_KS98_2_VUSER_IMAGE_NAME_SIZE);
            // && binds tighter than ||, so this is true either when bytes 1 to 3 are all 0xFF or
            // when the length is zero.
            if ((prefix[0x01] == 0xFF) && (prefix[0x02] == 0xFF) && (prefix[0x03] == 0xFF) || datalength == 0)
            { //No V-User Image.
                // The header response is reused with only its error code changed. Its success
                // stays true, so the method still closes per CommunicationType and returns success
                // carrying READ_ERROR_NO_FURTHER_IMAGES, with the header bytes as data.
                rrespond.errorCode = Statics.READ_ERROR_NO_FURTHER_IMAGES;
            }
            else
            {
                // The second read starts at the same address, so its data begins with the header
                // just read, and datalength bounds the whole read.
                rrespond = client.ReadFlashData(Statics.START_VUSER_DATA_ADDRESS + startAddressOffset, (int)datalength);
            }
            if (!rrespond.success)
            {
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return rrespond;
            }
            // If no communication to be reused, Deactivate Communication 
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse dacresponse = client.DeactivateFUMode();
                // Here deactivate is checked before Close, but both branches still close the
                // connection.
                if (!dacresponse.success)
                {
                    client.Close();
                    return dacresponse;
                }
                // Close the TCP Connection.
                client.Close();
            }
            
            return rrespond;
        }

        //Write Image LOGO
        public Response writeLogo(byte[] bData, CommunicationType communicationType)
        {
            // The logo goes to EEPROM (writeFlash false). setFlag first clears bits 4 to 7 of the
            // shared flag byte, keeping the start-screen bits; after the data write, setFlag(0x60)
            // writes the new logo bits.
            return writeImageData(bData, Statics.LOGO_DATA_ADDRESS, false, Statics.FLAG_LOGO_STANDARD, 0x60, communicationType);
        }

        //Write Image Icons
        public Response writeIcons(byte[] bData, CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // Same open phase as the readers. The upload is bracketed by the icon flag: a
                // single zero byte goes out before the data and 1 after it. If the data write
                // fails, the flag stays 0 and readIcons reports no icons rather than partial data.
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }
            
            //Set Icons to invalid.
            Response wresponse = client.WriteEEPROMData(Statics.ICONS_FLAG_ADDRESS, new byte[1]);
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                // Any failure after activation deactivates and closes, whatever the
                // CommunicationType.
                return wresponse;
            }

            //Write the Icons into the EEPROM.
            WriteResponse value = client.WriteEEPROMData(Statics.ICONS_OFFSETS_ADDRESS, bData);
            // On success, the data write response, not the final flag write, is what the method
            // returns.
            if (!value.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return value;
            }

            //Set Icons to valid.
            wresponse = client.WriteEEPROMData(Statics.ICONS_FLAG_ADDRESS, new byte[1] { 1 });
            // Only after this write succeeds do the icons count as present for readIcons.
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return wresponse;
            }
            
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse deactFUresponse = client.DeactivateFUMode();
                if (!deactFUresponse.success)
                {
                    client.Close();
                    return deactFUresponse;
                }
                // Close the TCP Connection.
                client.Close();
            }
            return value;
        }


        /// <summary>
        /// Start screens go to flash. The start-screen bits 0 to 3 are cleared first, then 0x05 is
        /// passed to setFlag. Where setFlag ORs it in, 0x05 &amp; 0x03 = 0x01, which is non-zero,
        /// so readStartscreen then sees a start screen.
        /// </summary>
        public Response writeJPGStartScreen(byte[] bData, CommunicationType communicationType)
        {
            return writeImageData(bData, Statics.START_SCREEN_DATA_ADDRESS, true, Statics.FLAG_START_SCREEN_STANDARD, 0x05, communicationType);
        }

        /// <summary>
        /// Differs from the JPG variant only in passing 0x06. Where it is ORed in, 0x06 &amp; 0x03
        /// = 0x02, again non-zero for readStartscreen's test.
        /// </summary>
        public Response writeGIFStartScreen(byte[] bData, CommunicationType communicationType)
        {
            return writeImageData(bData, Statics.START_SCREEN_DATA_ADDRESS, true, Statics.FLAG_START_SCREEN_STANDARD, 0x06, communicationType);
        }

        /// <summary>
        /// Shared writer for logo and start screen. It clears the region's flag bits, writes bData
        /// to sOffset in flash or EEPROM as chosen by writeFlash, then applies flagsToSet. Because
        /// of this order, the flag byte never marks an image as present while its data is being
        /// replaced, and a failure after the first step leaves the bits cleared. On success it
        /// returns the data write response.
        /// </summary>
        private Response writeImageData(byte[] bData, int sOffset, bool writeFlash, byte flagsToReset, byte flagsToSet, CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }
            
            // Set the according flag.
            Response wresponse = setFlag(flagsToReset);
            // Both flag updates go through setFlag's read-modify-write of the shared byte, so the
            // other image's bits are preserved.
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return wresponse;
            }
            //Write the Image into the Flash.
            WriteResponse value;
            if (writeFlash)
            {
                value = client.WriteFlashData(sOffset, bData);
            }
            else
            {
                value = client.WriteEEPROMData(sOffset, bData);
            }
            // A failed data write returns before the new flags are set, so the region stays marked
            // as empty.
            if (!value.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return value;
            }

            // Set the logo flags.
            wresponse = setFlag(flagsToSet);
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return wresponse;
            }

            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse wrespon = client.DeactivateFUMode();
                if (!wrespon.success)
                {
                    client.Close();
                    return wrespon;
                }
                // Close the TCP Connection.
                client.Close();
            }
            // Returns the data write's response, not the flag update's.
            return value;
        }

        /// <summary>
        /// Writes bData to flash at the caller's startAdr with no flag handling. Unlike the other
        /// methods, every failure here clears sequenceTransferSuccess, even with All and even when
        /// only DeactivateFUMode fails.
        /// </summary>
        public Response writeTestImageData(int startAdr, byte[] bData, CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                if (!openResponse.success)
                {
                    sequenceTransferSuccess = false;
                    client.Close();
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    sequenceTransferSuccess = false;
                    client.Close();
                    return activateFUResponse;
                }
            }

            //Write the Image into the Flash.
            Response value = client.WriteFlashData(startAdr, bData);
            // On failure this deactivates and closes for every CommunicationType.
            if (!value.success)
            {
                sequenceTransferSuccess = false;
                client.DeactivateFUMode();
                client.Close();
                return value;
            }


            if (communicationType.Equals(CommunicationType.All) ||
                communicationType.Equals(CommunicationType.CloseClientDeactivateFU))
            {
                //Deactivate the update mode.
                WriteResponse deactFUresponse = client.DeactivateFUMode();
                // Close runs before the deactivate result is checked, so the connection is closed
                // on both outcomes.
                client.Close();
                if (!deactFUresponse.success)
                {
                    sequenceTransferSuccess = false;
                    return deactFUresponse;
                }
            }
            return value;
        }

        //Write Color Data on device
        public Response resetDevice(byte[] colorData)
        {
            // Open the TCP Connection.
            OpenResponse openResponse = client.Open();
            // Always a complete session, with no CommunicationType. It opens, enters FU mode,
            // clears start-screen bits 0 to 3 and logo bits 4 to 7 of the shared byte, zeroes the
            // icon flag, writes colorData to COLOR_ADDRESS, then deactivates and closes. Only
            // flags and colors are written; the stored image data itself is not erased.
            // sequenceTransferSuccess is never touched here.
            if (!openResponse.success)
            {
                client.Close();
                return openResponse;
            }
            // Put the FU in the Modus Flash Update.
            WriteResponse wFUresponse = client.ActivateFUMode();
            if (!wFUresponse.success)
            {
                client.Close();
                return wFUresponse;
            }
            
            //Reset startscreen Flags
            Response response = setFlag(Statics.FLAG_START_SCREEN_STANDARD);
            // The start-screen nibble is cleared first and the logo nibble second, each by its own
            // read-modify-write of the same byte.
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }
            
            //Reset Logos Flags
            response = setFlag(Statics.FLAG_LOGO_STANDARD);
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }

            //Reset Icons Flags
            response = client.WriteEEPROMData(Statics.ICONS_FLAG_ADDRESS, new byte[1]);
            // A single zero byte, the same value writeIcons writes before an upload.
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }

            //Write Color Sets
            WriteResponse wresponse = client.WriteEEPROMData(Statics.COLOR_ADDRESS, colorData);
            // The color data is written last, after all presence flags are cleared.
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return wresponse;
            }
            
            //Deactivate the update mode.
            WriteResponse wrespon = client.DeactivateFUMode();
            // Close runs before the deactivate result is checked, so the client ends closed either
            // way.
            client.Close();
            if (!wrespon.success)
            {
                return wrespon;
            }

            // On success, returns the icon-flag write response, which is the last value assigned
            // to response.
            return response;
        }

        /// <summary>
        /// Read-modify-write of the single flag byte at LOGO_START_SCREEN_FLAG_ADDRESS that logo
        /// and start screen share. The two standard constants act as commands to clear a nibble,
        /// and any other value is ORed in. It expects an open session in FU mode, and after a
        /// failed read it returns that read response without writing.
        /// </summary>
        private Response setFlag(byte flagToSet)
        {
            ReadResponse rrespond = client.ReadEEPROMData(Statics.LOGO_START_SCREEN_FLAG_ADDRESS, 1);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                return rrespond;
            }

            // Rebuilds a one-byte array from data[0] so the BitArray below has exactly 8 bits and
            // CopyTo fits the one-byte newflag.
            data = new byte[1] { data[0] };
            byte[] newflag = new byte[1];

            // Set the flag for the logo.
            if (flagToSet == Statics.FLAG_LOGO_STANDARD)
            {
                // BitArray index 0 is the least significant bit, so clearing indexes 4 to 7 zeroes
                // the high nibble: 0xA5 becomes 0x05.
                BitArray temp = new BitArray(data);
                temp[4] = false;
                temp[5] = false;
                temp[6] = false;
                temp[7] = false;
                temp.CopyTo(newflag, 0);
            }
            else if (flagToSet == Statics.FLAG_START_SCREEN_STANDARD)
            {
                // Clears the low nibble instead: 0xA5 becomes 0xA0.
                BitArray temp = new BitArray(data);
                temp[0] = false;
                temp[1] = false;
                temp[2] = false;
                temp[3] = false;
                temp.CopyTo(newflag, 0);
            }
            else
            {
                // Bits are only added here, never removed: 0x21 | 0x06 gives 0x27. Callers that
                // replace bits therefore clear them first with a standard constant.
                newflag[0] = Convert.ToByte(data[0] | flagToSet);
            }
            // The write's response is the result callers check for setFlag.
            return client.WriteEEPROMData(Statics.LOGO_START_SCREEN_FLAG_ADDRESS, newflag);
        }

        //Read Color Sets functionality
        public Response readColorSets(CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // Reads TYP_KS98_2_COLOR_DATA_SIZE bytes from COLOR_ADDRESS. A failed open or
                // activation here returns without changing sequenceTransferSuccess.
                if (!openResponse.success)
                {
                    client.Close();
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    return activateFUResponse;
                }
            }

            // Check ColorSets adress.
            ReadResponse rrespond = client.ReadEEPROMData(Statics.COLOR_ADDRESS, Statics.TYP_KS98_2_COLOR_DATA_SIZE);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                // A failed read clears the sequence status for non-All types and closes the
                // connection before returning.
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                client.Close();
                return rrespond;
            }
            
            //Deactivate the update mode.
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
            {
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close runs before the deactivate result is checked, so the client ends closed on
                // both outcomes.
                client.Close();
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }

            return rrespond;
        }

        //Write ColorSets Data on device
        public Response writeColorSets(byte[] bData, CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
                // Writes bData to COLOR_ADDRESS exactly as given, with no flag byte involved,
                // using the same session handling as the other writers.
                if (!openResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return openResponse;
                }
                // Put the FU in the Modus Flash Update.
                WriteResponse activateFUResponse = client.ActivateFUMode();
                if (!activateFUResponse.success)
                {
                    client.Close();
                    if (!communicationType.Equals(CommunicationType.All))
                        sequenceTransferSuccess = false;
                    return activateFUResponse;
                }
            }

            //Write Color Sets
            WriteResponse wresponse = client.WriteEEPROMData(Statics.COLOR_ADDRESS, bData);
            if (!wresponse.success)
            {
                // A failed write closes the connection and returns the write response.
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return wresponse;
            }

            //Deactivate the update mode.
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
            {
                WriteResponse deactFUresponse = client.DeactivateFUMode();
                // Close runs first. A failed DeactivateFUMode then replaces the write response as
                // the return value.
                client.Close();
                if (!deactFUresponse.success)
                {
                    return deactFUresponse;
                }
            }
            return wresponse;
        }

        //Upload DeviceInfo functionality
        public int UploadDeviceInfo()
        {
            // Open the TCP Connection.
            OpenResponse openResponse = client.Open();
            // Uses a plain open without FU mode and reads one short at DEVICE_ID_ADDRESS, closing
            // right after. The int result carries either that short, widened, or, when the open
            // fails, the open response's errorCode.
            if (!openResponse.success)
            {
                client.Close();
                return openResponse.errorCode;
            }
            short devicenb = client.ReadShort(Statics.DEVICE_ID_ADDRESS);
            // Closed immediately, so this read never shares a session with the transfer methods.
            client.Close();
            return devicenb;
        }
    }
}
