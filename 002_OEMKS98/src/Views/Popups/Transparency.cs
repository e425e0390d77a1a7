using System.Windows.Forms;
using OEM_KS98.Data;
namespace OEM_KS98.Views.Popups
{
    public class Transparency : Form { public ImageData m_prepareImage; public void setPrepareImage(ImageData d) { m_prepareImage = d; } }
}
