/*
 * Result of a write: a success flag and an error code, with data left unset.
 */
namespace ModbusClient
{
    public class WriteResponse : Response
    {
        public WriteResponse(
            bool success,
            int errorCode)
        {
            this.success = success;
            this.errorCode = errorCode;
        }
    }
}
