/*
 * Names four icon slots as enum values 0 to 3.
 */
namespace OEM_KS98
{
    public enum ICON_ID
    {
        ICON_1,
        ICON_2,
        ICON_3,
        ICON_4
    }
}
