/*
 * Holds one device's serial-line and protocol settings. The handler copies every value into its
 * own fields when a device is selected and passes the line settings to the native open call.
 */
namespace ModbusClient
{
    internal class DeviceInfo
    {
        /// <summary>
        /// Parameters follow the order of dll_mbus_open's line arguments. The slave address comes
        /// first and the register used for EEPROM and flash transfers comes last.
        /// </summary>
        public DeviceInfo (
            short deviceAddress,
            int baudrate,
            short databits,
            short parity,
            short stopbits,
            short retries,
            short timeout,
            short mode,
            int FUidentifier)
        {
            this.deviceAddress = deviceAddress;
            this.baudrate = baudrate;
            this.databits = databits;
            this.parity = parity;
            this.stopbits = stopbits;
            this.retries = retries;
            this.timeout = timeout;
            this.mode = mode;
            this.FUidentifier = FUidentifier;
        }

        public short deviceAddress { get; set; }
        public int baudrate { get; set; }
        public short databits { get; set; }
        public short parity { get; set; }
        public short stopbits { get; set; }
        public short retries { get; set; }
        public short timeout { get; set; }
        public short mode { get; set; }
        public int FUidentifier { get; set; }
    }
}
