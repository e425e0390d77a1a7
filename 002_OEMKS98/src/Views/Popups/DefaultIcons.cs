using System.Windows.Forms;
namespace OEM_KS98.Views.Popups
{
    public class DefaultIcons : Form { public PictureBox m_clicked; public string m_path; }
}
