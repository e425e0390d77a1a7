/*
 * Result of opening the serial line: a success flag plus the library's raw code.
 */
namespace ModbusClient
{
    public class OpenResponse : Response
    {
        public OpenResponse(
            bool success,
            int errorCode)
        {
            this.success = success;
            this.errorCode = errorCode;
        }
    }
}
