/*
 * Lists ten colour areas; implicit values 0 to 9 equal the COLOR_AREA_ constants.
 */
namespace OEM_KS98
{
    public enum AREAS
    {
        STATUS_LINE_TEXT,
        STATUS_LINE_BACKGROUND,
        HEADER_LINE_TEXT,
        HEADER_LINE_BACKGROUND,
        MAIN_AREA_TEXT,
        MAIN_AREA_BACKGROUND,
        VALUE_1,
        VALUE_2,
        VALUE_3,
        VALUE_4
    }
}
