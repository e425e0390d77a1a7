/*
 * Collects the Modbus client's shared values: a KS98-2 device description built once when the type
 * loads, transfer size limits, Modbus function codes, parity modes, error codes and access-mode
 * codes.
 */
using System;

namespace ModbusClient {
	internal class Statics {
		public const int TYP_KS98_2_MAX_READ_DATA_SIZE = 248;
		public const int TYP_KS98_2_MAX_WRITE_DATA_SIZE_EEPROM = 236;
		public const int TYP_KS98_2_MAX_WRITE_DATA_SIZE_FLASH = 128;
		public const int FU_ADDRESS = 31;
		public const int CODE_ACTIVATE_FU = 18005;
		public const int CODE_DEACTIVATE_FU = 17968;


		public static DeviceInfo KS98_2 = new DeviceInfo(1, 9600, 8, (short)ParityMode.EVEN, 0, 1, 2000, 0, 16383);

		/// <summary>
		/// Values are the standard Modbus function codes: read holding registers, write single
		/// register, diagnostics, write multiple registers, and read/write multiple registers.
		/// </summary>
		public enum ModbusFunc : Int16 {
			READ_NWORDS = 3,
			WRITE_AWORD = 6,
			DIAGNOSTIC = 8,
			WRITE_NWORDS = 16,
			READWRITE_BLOCK = 23
		}
		public enum ParityMode {
			NONE = 0, //NONE
			ODD = 1, //ODD
			EVEN = 2 //Even
		}
		public enum ErrorCodes {
			SUCCESS = 0,
			READ_ERROR_FATAL = -400,
			READ_ERROR_UNEXPECTED_RESPONSE = -401,
			WRITE_ERROR_FATAL = -500,
			WRITE_ERROR_UNEXPECTED_RESPONSE = -501,
		}
		public enum DeviceTypeIdentifier {
			KS98_2 = 230
		}

		public enum FU_AccessMode {
			RAM_READ = 0x01,
			FLASH_READ = 0x02,
			EEPROM_READ = 0x03,
			RAM_WRITE = 0x04,
			EEPROM_WRITE = 0x05,
			FLASH_WRITE = 0x06,
		}

	}
}
