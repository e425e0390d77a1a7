using System.Windows.Forms;
namespace OEM_KS98.Views.Settings
{
    public class StartComSetting : Form { public int m_iComPort; public StartComSetting(bool demo) {} }
}
