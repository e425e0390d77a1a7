/*
 * Holds layout and color constants for the settings form: one main-panel size for each section
 * (colors, logo, start picture, icons), all 360 wide with differing heights.
 */
using System.Drawing;
using System.Windows.Forms;

namespace OEM_KS98.Views.Settings
{
    public partial class SettingsMain : Form
    {
        private static Size MAIN_PANEL_SIZE_COLORS = new Size(360, 189);
        private static Size MAIN_PANEL_SIZE_LOGO = new Size(360, 211);
        private static Size MAIN_PANEL_SIZE_START_PIC = new Size(360, 157);
        private static Size MAIN_PANEL_SIZE_ICONS = new Size(360, 320);

        /// <summary>
        /// Opaque white and an opaque mid grey, used as the light and dark control colors.
        /// </summary>
        private static Color COLOR_CONTROL_LIGHT = Color.FromArgb(255, 255, 255, 255);
        private static Color COLOR_CONTROL_DARK = Color.FromArgb(255, 160, 160, 160);
    }
}
