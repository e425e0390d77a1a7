/*
 * Names two icon states: ON is 0 and OFF is 1.
 */
namespace OEM_KS98
{
    public enum ICON_STATE
    {
        ON,
        OFF
    }
}
