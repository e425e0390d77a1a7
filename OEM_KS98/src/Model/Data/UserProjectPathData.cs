/*
 * Builds the default locations for a project. The settings file path is the untitled project file
 * in the user's documents folder, images default to the pictures folder, and the tool's working
 * folder is a fixed chain of subfolders under local application data, with a CurrentProject folder
 * inside it. The static base paths are read once when the class is first used; the instance fields
 * stay null until Init runs.
 */
using System;
using System.IO;

namespace OEM_KS98.src.Model.Data
{
    public class UserProjectPathData
    {
        public static string ProjectUntitledName = "untitled.O98";
        public static string ProjectSettingsFileName = "settings.txt";

        private static string Temp = "Temp";
        private static string Projects = "Projects";
        private static string OEM_KS98_2 = "OEM_KS98-2";
        private static string RENNEDORTools = "RENNEDOR Tools";
        private static string CurrentProject = "CurrentProject";

        public static string DefaultPathMyDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static string DefaultPathMyPictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        public static string DefaultPathLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public static string DefaultPathTempRENNEDORToolsOEM = Path.Combine(DefaultPathLocalAppData, Temp, RENNEDORTools, OEM_KS98_2);


        //Public members
        public string UserProjectRootDirPath;
        public string UserProjectSettingsFilePath;
        public string UserImagePath;
        public string ToolProjectPath;
        public string TemporaryProjectExportDirPath;

        public void Init()
        {
            // Path.Combine with a single argument returns it unchanged, so these lines copy the
            // base paths as they are.
            this.UserProjectRootDirPath = Path.Combine(DefaultPathMyDocuments);
            this.UserProjectSettingsFilePath = Path.Combine(UserProjectRootDirPath, ProjectUntitledName);
            this.UserImagePath = Path.Combine(DefaultPathMyPictures);
            this.ToolProjectPath = Path.Combine(DefaultPathTempRENNEDORToolsOEM);
            this.TemporaryProjectExportDirPath = Path.Combine(ToolProjectPath, CurrentProject);
        }
    }
}
