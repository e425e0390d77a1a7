using System.Windows.Forms;
using OEM_KS98.Data;
using OEM_KS98.src.Data;
namespace OEM_KS98.Views.VUser
{
    public class VUserFileManagerView : Form { public FileManager fileManager; public VUserFileManagerView(VUSER v, string p) {} public string GetImagePath() { return ""; } }
}
