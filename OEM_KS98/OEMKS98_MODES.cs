/*
 * Lists five editing modes, numbered 0 to 4 in this order.
 */
namespace OEM_KS98
{
    public enum OEMKS98_MODES
    {
        COLORS,
        LOGO,
        START_SCREEN,
        ICON,
        VUSER
    }
}
