/*
 * Eighteen named serial ports, port1 to port18, one for each of COM1 to COM18.
 */
namespace OEM_KS98
{
    public enum com_ports
    {
        port1,
        port2,
        port3,
        port4,
        port5,
        port6,
        port7,
        port8,
        port9,
        port10,
        port11,
        port12,
        port13,
        port14,
        port15,
        port16,
        port17,
        port18
    }
}
