/*
 * Shared result shape: a success flag, a numeric error code and optional payload bytes.
 */
namespace ModbusClient
{
    public class Response
    {
        public bool success {get; set;}
        public int errorCode { get; set; }
        public byte[] data { get; set; }

        public Response() { }

    }
}
