/*
 * Names one status code, READ_DONE, with the value 0xE6.
 */
namespace OEM_KS98
{
    public enum ERRORCODES
    {
        READ_DONE = 0xE6
    }
}
