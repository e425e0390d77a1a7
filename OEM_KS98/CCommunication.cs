using System;
using System.Collections;
using ModbusClient;
using OEM_KS98.Views.Settings;

namespace OEM_KS98
{
    public class CCommunication
    {
        //Instance of ClientHandler
        private ModbusClientHandler client = new ModbusClientHandler();

        public void setPort(int port)
        {
            client.setPort(port);
        }

        public int getPort()
        {
            return client.getPort();
        }
        
        public SettingsMain m_SettingsMain { get; set; }

        // save the Status of Sequence Transfer success or error
        private bool sequenceTransferSuccess = true;

        public bool SequenceTransferStatus
        {
            get { return sequenceTransferSuccess; }
            set { sequenceTransferSuccess = value; }
        }

        //Contructor inital the object to get an instance of the class
        public CCommunication(SettingsMain main)
        {
            m_SettingsMain = main;
            client.addUpdateCallback(updateProgressBar);
        }

        private void updateProgressBar(float progress)
        {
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
                if (!openResponse.success)
                {
                    client.Close();
                    if(!communicationType.Equals(CommunicationType.All))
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
            
            // Check whether a Logo is loaded.
            ReadResponse rrespond = client.ReadEEPROMData(46, 1);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }
               
                return rrespond;
            }

            if ((data[0] & 0x20) == 0) //No Logo.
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
                return new ReadResponse(false,null, -601);
            } 
            //Read the Logo in EEPROM.
            rrespond = client.ReadEEPROMData(0x020000, 3072);
            byte[] prefix = rrespond.data;
            if (!rrespond.success)
            {
                if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
                {
                    client.DeactivateFUMode();
                    client.Close();
                }

                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;

                return rrespond;
            }

            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) || communicationType.Equals(CommunicationType.All))
            {
                //Deactivate the update mode.
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close the TCP connection.
                client.Close();
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }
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
            ReadResponse rrespond = client.ReadEEPROMData(46, 1);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                client.DeactivateFUMode();
                client.Close();
                return rrespond;
            }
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
                return new ReadResponse(false, null, -602);
            }
            rrespond = client.ReadFlashData(0x14100000, 124928);
            byte[] prefix = rrespond.data;
            if (!rrespond.success)
            {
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
            ReadResponse rrespond = client.ReadEEPROMData(54, 1);
            byte[] data = rrespond.data;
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

                return new ReadResponse(false,null, -600);
            }
            //Read the Icon data.
            rrespond = client.ReadEEPROMData(0x218A4, 9948);
            byte[] prefix = rrespond.data;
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

            //Deactivate the update mode.
            if (communicationType.Equals(CommunicationType.CloseClientDeactivateFU) ||
                    communicationType.Equals(CommunicationType.All))
            {
                WriteResponse wresponse = client.DeactivateFUMode();
                // Close the TCP Connection.
                client.Close();
                if (!wresponse.success)
                {
                    return wresponse;
                }
            }

            return rrespond;
        }

        public Response FU_readVuserImages(CommunicationType communicationType, int StartadressOffset)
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
            ReadResponse rrespond = client.ReadFlashData(0x14200000 + StartadressOffset, 20);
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
            long datalength = BitConverter.ToInt32(prefix, 16);
            if ((prefix[0x01] == 0xFF) && (prefix[0x02] == 0xFF) && (prefix[0x03] == 0xFF) || datalength == 0)
            { //No V-User Image.
                rrespond.errorCode = -603;
            }
            else
            {
                rrespond = client.ReadFlashData(0x14200000 + StartadressOffset, (int)datalength);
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
            return writeImageData(bData, 0x020000, false, 0xF0, 0x60, communicationType);
        }

        //Write Image Icons
        public Response writeIcons(byte[] bData, CommunicationType communicationType)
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
            
            //Set Icons to invalid.
            Response wresponse = client.WriteEEPROMData(54, new byte[1]);
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return wresponse;
            }

            //Write the Icons into the EEPROM.
            WriteResponse value = client.WriteEEPROMData(137380, bData);
            if (!value.success)
            {
                client.DeactivateFUMode();
                client.Close();
                if (!communicationType.Equals(CommunicationType.All))
                    sequenceTransferSuccess = false;
                return value;
            }

            //Set Icons to valid.
            wresponse = client.WriteEEPROMData(54, new byte[1] { 1 });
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


        public Response writeJPGStartScreen(byte[] bData, CommunicationType communicationType)
        {
            return writeImageData(bData, 0x14100000, true, 0x0f, 0x05, communicationType);
        }

        public Response writeGIFStartScreen(byte[] bData, CommunicationType communicationType)
        {
            return writeImageData(bData, 0x14100000, true, 0x0f, 0x06, communicationType);
        }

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
            return value;
        }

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
            Response response = setFlag(0x0F);
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }
            
            //Reset Logos Flags
            response = setFlag(0xF0);
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }

            //Reset Icons Flags
            response = client.WriteEEPROMData(54, new byte[1]);
            if (!response.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return response;
            }

            //Write Color Sets
            WriteResponse wresponse = client.WriteEEPROMData(0x021800, colorData);
            if (!wresponse.success)
            {
                client.DeactivateFUMode();
                client.Close();
                return wresponse;
            }
            
            //Deactivate the update mode.
            WriteResponse wrespon = client.DeactivateFUMode();
            client.Close();
            if (!wrespon.success)
            {
                return wrespon;
            }

            return response;
        }

        private Response setFlag(byte flagToSet)
        {
            ReadResponse rrespond = client.ReadEEPROMData(46, 1);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
                return rrespond;
            }

            data = new byte[1] { data[0] };
            byte[] newflag = new byte[1];

            // Set the flag for the logo.
            if (flagToSet == 0xf0)
            {
                BitArray temp = new BitArray(data);
                temp[4] = false;
                temp[5] = false;
                temp[6] = false;
                temp[7] = false;
                temp.CopyTo(newflag, 0);
            }
            else if (flagToSet == 0x0f)
            {
                BitArray temp = new BitArray(data);
                temp[0] = false;
                temp[1] = false;
                temp[2] = false;
                temp[3] = false;
                temp.CopyTo(newflag, 0);
            }
            else
            {
                newflag[0] = Convert.ToByte(data[0] | flagToSet);
            }
            return client.WriteEEPROMData(46, newflag);
        }

        //Read Color Sets functionality
        public Response readColorSets(CommunicationType communicationType)
        {
            //start Communication only when communication Type is All or OpenClientActivateFU
            if (communicationType.Equals(CommunicationType.All) || communicationType.Equals(CommunicationType.OpenClientActivateFU))
            {
                // Open the TCP Connection.
                OpenResponse openResponse = client.Open();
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
            ReadResponse rrespond = client.ReadEEPROMData(0x21800, 164);
            byte[] data = rrespond.data;
            if (!rrespond.success)
            {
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
            WriteResponse wresponse = client.WriteEEPROMData(0x21800, bData);
            if (!wresponse.success)
            {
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
            if (!openResponse.success)
            {
                client.Close();
                return openResponse.errorCode;
            }
            short devicenb = client.ReadShort(0x1C);
            client.Close();
            return devicenb;
        }
    }
}
