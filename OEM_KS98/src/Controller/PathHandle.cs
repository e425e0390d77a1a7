/*
 * Tracks where the user's project and image files live and keeps a list of recently opened
 * projects. Current paths are held in a UserProjectPathData instance that each PathHandle creates
 * for itself, while the recent list is stored in application settings. The get and set calls that
 * take a FileTypeEnum pass IMAGE and PROJECT on to the matching accessors. Setting a project path
 * only takes effect for .O98 files, and it also updates the root directory and the recent list.
 * CreateTemporarySavePath derives a scratch folder from the current project file.
 */
using System;
using System.IO;
using OEM_KS98.Data;
using OEM_KS98.Properties;
using OEM_KS98.src.Model.Data;

namespace OEM_KS98.src.Controller
{
    internal class PathHandle
    {
        private UserProjectPathData UserProjectPathData;

        public PathHandle()
        {
            UserProjectPathData = new UserProjectPathData();
        }

        public void Init()
        {
            UserProjectPathData.Init();
        }

        internal string GetDirectoryFromFileType(FileTypeEnum fileType)
        {
            var result = string.Empty;
            switch (fileType)
            {
                case FileTypeEnum.IMAGE:
                    result = GetUserImagePath();
                    break;
                case FileTypeEnum.PROJECT:
                    result = GetUserProjectPath();
                    break;
                default:
                    // COLOR and NONE fall back to the project directory through a recursive call,
                    // which ends because PROJECT is handled directly.
                    result = GetDirectoryFromFileType(FileTypeEnum.PROJECT);
                    break;
            }
            return result;
        }

        internal void SetDirectoryFromFileType(string Path, FileTypeEnum fileType)
        {
            switch (fileType)
            {
                case FileTypeEnum.IMAGE:
                    SetUserImagePath(Path);
                    break;
                case FileTypeEnum.PROJECT:
                    SetUserProjectFilePath(Path);
                    break;
                default:
                    // Nothing is stored for other types; the project directory is looked up and
                    // the result discarded.
                    GetDirectoryFromFileType(FileTypeEnum.PROJECT);
                    break;
            }
        }

        internal string GetUserProjectPath()
        {
             return UserProjectPathData.UserProjectRootDirPath;
        }

        internal void SetUserProjectFilePath(string filePath) 
        {
            // The extension check ignores case, so "Plan.o98" is accepted; any other extension
            // leaves all paths and the recent list unchanged.
            if (Path.GetExtension(filePath).Equals(".O98", StringComparison.OrdinalIgnoreCase))
            {
                // For "C:\Work\Plan.O98" the root becomes "C:\Work" and the settings file path
                // keeps the full name.
                UserProjectPathData.UserProjectRootDirPath = Path.GetDirectoryName(filePath);
                UserProjectPathData.UserProjectSettingsFilePath = filePath;
                AddRecentPath(filePath);
            }
        }

        public string GetProjectSettingsFilePath()
        {
            // Combines the temporary export directory with the settings file name, independent of
            // the user's chosen project location.
            return Path.Combine(UserProjectPathData.TemporaryProjectExportDirPath, UserProjectPathData.ProjectSettingsFileName);
        }

        public string CreateTemporarySavePath()
        {
            // The folder is named after the project file including its extension, e.g. "Plan.O98",
            // under the system temp path and the Statics subfolder.
            var savingPath =  Path.Combine(Path.GetTempPath(), Statics.DEFAULT_RENNEDOR_TOOLS_OEM_PATH, Path.GetFileName(GetUserProject()));
            // CreateDirectory does nothing when the folder already exists, so repeated calls
            // return the same existing path.
            Directory.CreateDirectory(savingPath);
            return savingPath;
        }

        internal string GetDefaultUserProjectPath()
        {
            return UserProjectPathData.DefaultPathTempRENNEDORToolsOEM;
        }

        internal string GetUserProject() 
        {
            return UserProjectPathData.UserProjectSettingsFilePath;
        }

        internal string GetTemporaryProjectExportPath()
        {
            return UserProjectPathData.TemporaryProjectExportDirPath;
        }

        public void AddRecentPath(string filePath)
        {
            // Appends after a line-break separator without removing duplicates, so reopening a
            // project adds it again and an empty list gains a leading separator.
            SetRecentPathList($"{Settings.Default.RecentPaths}{Statics.LINEBREAK}{filePath}");
        }

        public void SetRecentPathList(string RecentFilesList)
        {
            Settings.Default.RecentPaths = RecentFilesList;
            // Saving right away writes the list to the user's settings so it outlasts the session.
            Settings.Default.Save();
        }

        public string GetRecentPaths()
        {
            return Settings.Default.RecentPaths;
        }

        internal string GetUserImagePath()
        {
            return UserProjectPathData.UserImagePath;
        }

        internal void SetUserImagePath(string ImagePath)
        {
            UserProjectPathData.UserImagePath = ImagePath;
        }
    }
}
