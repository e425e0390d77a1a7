/*
 * Declares the file categories used to choose directories, and a record pairing name, path and use
 * type.
 */
namespace OEM_KS98.src.Model.Data
{
    internal enum FileTypeEnum
    {
        IMAGE,
        PROJECT,
        COLOR,
        NONE
    }

    internal struct FileSpec
    {
        public string Name;
        public string Path;
        public string UseType;
    }
}
