/*
 * Result of a read; data holds the payload bytes on success and is null on failure.
 */
namespace ModbusClient
{
    public class ReadResponse : Response
    {
        public ReadResponse(
            bool success,
            byte[] data,
            int errorCode)
        {
            this.success = success;
            this.data = data;
            this.errorCode = errorCode;
        }

    }
}
