/*
 * Drives a Modbus RTU device over a serial line through the native MBusRTU library. setDevice and
 * setPort pick the settings, Open obtains the line handle that later calls use, and Close releases
 * it. Single registers are read and written as big-endian words, while EEPROM and flash contents
 * move in chunks through one transfer register. All device traffic goes through WriteData and
 * ReadData, which check that the reply echoes the slave address, function code and length before
 * reporting success. Long transfers report progress from 0 to 1 through an optional event.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace ModbusClient {
	public class ModbusClientHandler {
		/// <summary>
		/// Each native call returns an Int16 status that is compared against SUCCESS; buffers are
		/// passed as a ref to their first byte.
		/// </summary>
		[DllImport("MBusRTU.dll", EntryPoint = "dll_mbus_open")]
		private static extern Int16 dll_mbus_open(Int16 sComPort, System.Int32 iBaudrate, Int16 sDatabits, Int16 sParity, Int16 sStopbits, Int16 sRetries, Int16 sTimeOut, Int16 sMode, ref Int16 pLineHandle);
		[DllImport("MBusRTU.dll", EntryPoint = "dll_mbus_close")]
		private static extern Int16 dll_mbus_close(Int16 sLineHandle);
		[DllImport("MBusRTU.dll", EntryPoint = "dll_mbus_ReadWrite")]
		private static extern Int16 dll_mbus_ReadWrite(Int16 sLineHandle, Int16 sAddress, Int16 sFunc, ushort usMemAddr, Int16 sNoWords, Int16 sMaxLen, ref byte pRetBuffer, ref byte pSendBuffer);
		[DllImport("MBusRTU.dll", EntryPoint = "dll_mbus_DataRequest")]
		private static extern Int16 dll_mbus_DataRequest(Int16 sLineHandle, Int16 sAddress, Int16 sFunc, ushort usMemAddr, Int16 sNoWords, Int16 sMaxLen, ref byte pRetBuffer);
        public delegate void ProgressDelegate(float progress);

        /// <summary>
        /// Stays -1 until Open lets the library store the handle here through its ref parameter;
        /// Close does not reset it.
        /// </summary>
        private Int16 m_lineHandle = -1;
        private Int16 m_port { get; set; }
        private Int32 m_baudrate { get; set; }
        private Int16 m_databits { get; set; }
        private Int16 m_parity { get; set; }
        private Int16 m_stopbits { get; set; }
        private Int16 m_retries { get; set; }
        private Int16 m_timeout { get; set; }
        private Int16 m_mode { get; set; }
        private Int16 m_deviceAddress { get; set; }
        private Int32 m_FUidentifier { get; set; }

		public ModbusClientHandler() {
			init();
		}

		/// <summary>
		/// Sets m_port to 1 directly, without setPort's minus-one step.
		/// </summary>
		private void init() {
			m_lineHandle = -1;
			m_port = 1;
			setDevice((int) Statics.DeviceTypeIdentifier.KS98_2);
		}
		/// <summary>
		/// Both branches load Statics.KS98_2, so every identifier yields those settings.
		/// </summary>
		public void setDevice(int typeIdentifier) {
			Statics.DeviceTypeIdentifier typeId = (Statics.DeviceTypeIdentifier) typeIdentifier;
			DeviceInfo dInfo;
			if(typeId == Statics.DeviceTypeIdentifier.KS98_2) {
				dInfo = Statics.KS98_2;
			} else {
				dInfo = Statics.KS98_2;
			}
			setDevice(dInfo);
		}
		private void setDevice(DeviceInfo deviceInfo) {
			m_deviceAddress = deviceInfo.deviceAddress;
			m_baudrate = deviceInfo.baudrate;
			m_databits = deviceInfo.databits;
			m_parity = deviceInfo.parity;
			m_stopbits = deviceInfo.stopbits;
			m_retries = deviceInfo.retries;
			m_timeout = deviceInfo.timeout;
			m_mode = deviceInfo.mode;
			m_FUidentifier = deviceInfo.FUidentifier;
		}
		/// <summary>
		/// Stores one less than the argument, so setPort(3) followed by getPort() returns 2.
		/// </summary>
		public void setPort(int port) {
			m_port = Convert.ToInt16(port - 1);
		}
		public Int16 getPort() {
			return m_port;
		}

		public event ProgressDelegate updateCallback;
		public void addUpdateCallback(ProgressDelegate progressDelegate) {
			this.updateCallback += progressDelegate;
		}
		/// <summary>
		/// Raises the event only when a handler is attached, since invoking a null event throws
		/// NullReferenceException.
		/// </summary>
		public void safeUpdateCallback(float progress) {
			if(updateCallback != null) {
				updateCallback(progress);
			}
		}
		//Methods
		public OpenResponse Open() {
			// Success means the returned code equals SUCCESS; the raw code is kept either way.
			safeUpdateCallback(0);
			Int16 errorCode = dll_mbus_open(m_port, m_baudrate, m_databits, m_parity,
				m_stopbits, m_retries, m_timeout, m_mode, ref m_lineHandle);
			return new OpenResponse(errorCode == (Int16)Statics.ErrorCodes.SUCCESS, errorCode);
		}
		public void Close() {
			dll_mbus_close(m_lineHandle);
			safeUpdateCallback(1);
		}

		public WriteResponse ActivateFUMode() {
			return WriteShort(Statics.FU_ADDRESS, Statics.CODE_ACTIVATE_FU);
		}
		public WriteResponse DeactivateFUMode() {
			return WriteShort(Statics.FU_ADDRESS, Statics.CODE_DEACTIVATE_FU);
		}

		public WriteResponse WriteFlashData(int startAddress, byte[] data) {
			return WriteEEPROMOrFlashData(startAddress, data, (byte) Statics.FU_AccessMode.FLASH_WRITE);
		}
		public WriteResponse WriteEEPROMData(int startAddress, byte[] data) {
			return WriteEEPROMOrFlashData(startAddress, data, (byte) Statics.FU_AccessMode.EEPROM_WRITE);
		}
		/// <summary>
		/// Writes chunk k at startAddress + k * limit and stops at the first failed chunk. With
		/// limit P and 2P + 5 bytes, two full chunks are sent, then 5 bytes go to startAddress +
		/// 2P. With exactly 2P bytes the loop exits with P bytes left, so the last chunk is full.
		/// Empty data still sends one frame with no payload.
		/// </summary>
		private WriteResponse WriteEEPROMOrFlashData(int startAddress, byte[] data, byte mode) {
			safeUpdateCallback(0);
			int iterations = 0;
			int dataSize = data.Length;
			byte[] partData;
			int partLength = (mode == (int) Statics.FU_AccessMode.EEPROM_WRITE) ? Statics.TYP_KS98_2_MAX_WRITE_DATA_SIZE_EEPROM : Statics.TYP_KS98_2_MAX_WRITE_DATA_SIZE_FLASH;
			while(dataSize > partLength) {
				partData = new byte[partLength];
				Buffer.BlockCopy(data, iterations * partLength, partData, 0, partLength);
				WriteResponse writeResponse = WriteEEPROMOrFlashDataSingleMessage(startAddress + iterations * partLength, partData, mode);
				if(!writeResponse.success) {
					return writeResponse;
				}
				dataSize -= partLength;
				iterations ++;
				// Share of bytes written so far, e.g. 0.4 after 40 of 100.
				safeUpdateCallback(1f - (float)dataSize / data.Length);
			}
			partData = new byte[dataSize];
			Buffer.BlockCopy(data, iterations * partLength, partData, 0, dataSize);
			WriteResponse response = WriteEEPROMOrFlashDataSingleMessage(startAddress + iterations * partLength, partData, mode);
			if(!response.success) {
				return response;
			}
			safeUpdateCallback(1);
			return response;
		}
		/// <summary>
		/// Frame layout: byte 0 zero, byte 1 access mode, bytes 2-5 address, bytes 6-7 word count,
		/// then the payload. Address and word count are reversed from BitConverter, giving
		/// big-endian order on a little-endian host. An odd payload gets one zero pad byte, so 5
		/// data bytes make a 14-byte frame with word count 3.
		/// </summary>
		private WriteResponse WriteEEPROMOrFlashDataSingleMessage(int address, byte[] data, byte mode) {
			byte[] senddata = new byte[8 + data.Length + data.Length % 2];

			senddata[1] = mode; // either EEPROM oder FLASH write
			byte[] _address = BitConverter.GetBytes(address);
			Array.Reverse(_address);
			Buffer.BlockCopy(_address, 0, senddata, 2, 4);
			byte[] _size = BitConverter.GetBytes((Int16) Math.Ceiling((float) data.Length / 2));
			Array.Reverse(_size);
			Buffer.BlockCopy(_size, 0, senddata, 6, 2);
			Buffer.BlockCopy(data, 0, senddata, 8, data.Length);
			return WriteData(m_FUidentifier, senddata);
		}

		/// <summary>
		/// Reversed so the high byte goes first on a little-endian host.
		/// </summary>
		public WriteResponse WriteShort(int address, Int16 data) {
			byte[] sendData = BitConverter.GetBytes(data);
			Array.Reverse(sendData);
			return WriteData(address, sendData);
		}
		/// <summary>
		/// Sends ceil(length/2) words with WRITE_NWORDS. The reply counts only if bytes 0-1 echo
		/// the slave address and function, and bytes 2-5 echo the start address and word count,
		/// both big-endian. Exceptions, such as an address outside 0-65535 or an empty senddata,
		/// become WRITE_ERROR_FATAL.
		/// </summary>
		private WriteResponse WriteData(int address, byte[] senddata) {
			try {
				UInt16 wAddr = Convert.ToUInt16(address);
				byte[] rdata = new byte[255];		//dummy
				Int16 wordsToWrite = Convert.ToInt16(Math.Ceiling((float) senddata.Length / 2));
				Int16 maxlen = Convert.ToInt16(rdata.Length);

				Int16 rval = dll_mbus_ReadWrite(m_lineHandle, m_deviceAddress, (Int16) Statics.ModbusFunc.WRITE_NWORDS, wAddr, wordsToWrite, maxlen, ref rdata[0], ref senddata[0]);
				if(rval != (Int16) Statics.ErrorCodes.SUCCESS) {
					return new WriteResponse(false, rval);
				} else {
					Int16 respondedAddress = BitConverter.ToInt16(new byte[] { rdata[3], rdata[2] }, 0);
					Int16 respondedWordsWritten = BitConverter.ToInt16(new byte[] { rdata[5], rdata[4] }, 0);
					bool expected = rdata[0] == m_deviceAddress && rdata[1] == (short) Statics.ModbusFunc.WRITE_NWORDS && respondedAddress == wAddr && respondedWordsWritten == wordsToWrite;
					return new WriteResponse(expected, (short) (expected ? Statics.ErrorCodes.SUCCESS : Statics.ErrorCodes.WRITE_ERROR_UNEXPECTED_RESPONSE));
				}
			} catch(Exception) {
				return new WriteResponse(false, (short) Statics.ErrorCodes.WRITE_ERROR_FATAL);
			}
		}

		/// <summary>
		/// Reads one word and joins it high byte first; on failure the error code is returned in
		/// place of the value.
		/// </summary>
		public short ReadShort(int address) {
			ReadResponse readResponse = ReadData(address, 1);
			if(!readResponse.success) {
				return (short) readResponse.errorCode;
			} else {
				return BitConverter.ToInt16(new byte[] { readResponse.data[1], readResponse.data[0] }, 0);
			}
		}

		public ReadResponse ReadEEPROMData(int startAddress, int numberOfBytes) {
			return FU_ReadData(startAddress, numberOfBytes, Statics.FU_AccessMode.EEPROM_READ);
		}

		public ReadResponse ReadFlashData(int startAddress, int numberOfBytes) {
			return FU_ReadData(startAddress, numberOfBytes, Statics.FU_AccessMode.FLASH_READ);
		}

		/// <summary>
		/// Writes a 6-byte request (zero, access mode, big-endian address) to the FU register, then
		/// reads ceil(n/2) words back from that same register.
		/// </summary>
		private ReadResponse FU_ReadDataSingleMessage(int address, int numberOfBytes, Statics.FU_AccessMode AccessMode) {
			var data = new byte[6];
			data[1] = (byte) AccessMode;
			byte[] _address = BitConverter.GetBytes(address);
			Array.Reverse(_address);
			Buffer.BlockCopy(_address, 0, data, 2, 4);

			WriteResponse readConfigResponse = WriteData(m_FUidentifier, data);
			if(readConfigResponse.success) {
				return ReadData(m_FUidentifier, (short) Math.Ceiling((float) numberOfBytes / 2));
			} else {
				return new ReadResponse(false, null, readConfigResponse.errorCode);
			}
		}
		/// <summary>
		/// Reads chunks of at most TYP_KS98_2_MAX_READ_DATA_SIZE bytes and stops at the first
		/// failure. The buffer is rounded up to an even length, so 5 bytes give a 6-byte array
		/// whose last byte stays zero. A request for zero bytes returns an empty array without any
		/// traffic.
		/// </summary>
		private ReadResponse FU_ReadData(int startAddress, int numberOfBytes, Statics.FU_AccessMode AccessMode) {
			safeUpdateCallback(0);
			int iterations = 0;
			byte[] data = new byte[numberOfBytes + numberOfBytes % 2];

			while(numberOfBytes > 0) {
				int nReadBytes = 0;
				if(numberOfBytes > Statics.TYP_KS98_2_MAX_READ_DATA_SIZE) {
					nReadBytes = Statics.TYP_KS98_2_MAX_READ_DATA_SIZE;
				} else {
					nReadBytes = numberOfBytes;
				}

				var response = FU_ReadDataSingleMessage(startAddress + iterations * Statics.TYP_KS98_2_MAX_READ_DATA_SIZE, nReadBytes, AccessMode);
				if(response.success) {
					// Copies only nReadBytes, dropping the pad byte that an odd count brings back.
					Buffer.BlockCopy(response.data, 0, data, iterations * Statics.TYP_KS98_2_MAX_READ_DATA_SIZE, nReadBytes);
					numberOfBytes -= nReadBytes;
					iterations ++;
					safeUpdateCallback(1f - (float) numberOfBytes / data.Length);
				} else {
					return response;
				}
			}
			safeUpdateCallback(1);
			return new ReadResponse(true, data, 0);
		}

		/// <summary>
		/// Any exception, such as an address outside the UInt16 range, becomes READ_ERROR_FATAL.
		/// </summary>
		private ReadResponse ReadData(int address, Int16 wordsToRead) {
			try {
				UInt16 wAddr = Convert.ToUInt16(address);
				byte[] rdata = new byte[255];
				Int16 maxlen = Convert.ToInt16(rdata.Length);

				Int16 rval = dll_mbus_DataRequest(m_lineHandle, m_deviceAddress, (Int16) Statics.ModbusFunc.READ_NWORDS, wAddr, wordsToRead, maxlen, ref rdata[0]);
				if(rval != (Int16) Statics.ErrorCodes.SUCCESS) {
					return new ReadResponse(false, null, rval);
				} else {
					//check, if the frame is from the expected device and has the expected length
					if(!(rdata[0] == m_deviceAddress && rdata[1] == (short) Statics.ModbusFunc.READ_NWORDS && rdata[2] == 2 * wordsToRead)) {
						return new ReadResponse(false, null, (short) Statics.ErrorCodes.READ_ERROR_UNEXPECTED_RESPONSE);
					}
					// The payload follows a 3-byte header, so reading 2 words returns bytes 3-6.
					byte[] data = new byte[rdata[2]];
					Buffer.BlockCopy(rdata, 3, data, 0, rdata[2]);
					return new ReadResponse(true, data, 0);
				}
			} catch(Exception) {
				return new ReadResponse(false, null, (short) Statics.ErrorCodes.READ_ERROR_FATAL);
			}
		}
    }
}
