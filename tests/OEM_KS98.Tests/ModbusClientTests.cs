using System;
using System.Linq;
using ModbusClient;
using Xunit;

namespace OEM_KS98.Tests
{
    // Runs against the stand-in driver libMBusRTU.so (stubs/MBusRTU), whose device state is
    // shared by the whole process: tests that switch its update mode belong in this collection.
    [Collection("MBusRTU device")]
    public class ModbusClientTests
    {
        // Driver codes as in OEM_KS98.Data.Statics
        private const int DC_NOT_OPEN = -6;
        private const int ILLEGAL_FUNCTION = -201;

        private static byte[] Pattern(int length, int seed)
        {
            return Enumerable.Range(0, length).Select(i => (byte) ((i * 7 + seed) % 251)).ToArray();
        }

        [Fact]
        public void LongWritesReadBackInOrder()
        {
            var client = new ModbusClientHandler();
            Assert.True(client.Open().success);
            Assert.Equal(0xE6, client.ReadShort(0x1C));
            Assert.True(client.ActivateFUMode().success);

            // 1000 bytes: 4 x 236 + 56 to EEPROM, 7 x 128 + 104 to flash, 4 x 248 + 8 read back
            byte[] eeprom = Pattern(1000, 3);
            Assert.True(client.WriteEEPROMData(0x20000, eeprom).success);
            Assert.Equal(eeprom, client.ReadEEPROMData(0x20000, eeprom.Length).data);

            byte[] flash = Pattern(1000, 100);
            Assert.True(client.WriteFlashData(0x14100000, flash).success);
            Assert.Equal(flash, client.ReadFlashData(0x14100000, flash.Length).data);

            Assert.True(client.DeactivateFUMode().success);
            client.Close();
        }

        [Fact]
        public void DriverErrorsComeBackAsErrorCode()
        {
            var client = new ModbusClientHandler();
            WriteResponse notOpen = client.WriteEEPROMData(46, new byte[2]);
            Assert.False(notOpen.success);
            Assert.Equal(DC_NOT_OPEN, notOpen.errorCode);

            Assert.True(client.Open().success);
            client.DeactivateFUMode();
            WriteResponse noUpdateMode = client.WriteEEPROMData(46, new byte[2]);
            client.Close();
            Assert.False(noUpdateMode.success);
            Assert.Equal(ILLEGAL_FUNCTION, noUpdateMode.errorCode);
        }
    }
}
