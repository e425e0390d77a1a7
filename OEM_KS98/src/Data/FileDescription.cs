/*
 * Declares a named file record with a path and a use type, plus Yes and No constants for that use
 * type.
 */
namespace OEM_KS98.src.Data
{
    struct FileSpec
    {
        public string Name;
        public string Path;
        public string UseType;
    }

    static class FileUseType
    {
        public const string NO = "No";
        public const string YES = "Yes";
    }
}
