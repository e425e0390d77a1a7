/*
 * Declares a plain record holding a name and a file with an x/y location.
 */
namespace OEM_KS98.Data
{
    struct Element
    {
        public string Name;
        public string File;
        public int Location_x;
        public int Location_y;
    }
}
