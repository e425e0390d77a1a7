using System.Windows.Forms;
namespace OEM_KS98.Views.AboutInfo
{
    public class About : Form { }
}
