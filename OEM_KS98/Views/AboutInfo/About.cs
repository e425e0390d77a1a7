/*
 * Builds a small fixed-size modal dialog entirely in code, with no designer file. The constructor
 * first reads the product name and version from the assembly, then sizes the window, places two
 * labels and an OK button at fixed pixel positions and wires that button as the dialog's only way
 * out.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace OEM_KS98.Views.AboutInfo
{
    /// <summary>
    /// Shows the program's name and version, both taken from the program's assembly.
    /// </summary>
    public class About : Form
    {
        public About()
        {
            Assembly assembly = typeof(About).Assembly;
            AssemblyProductAttribute product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            // Falls back to the assembly's simple name when no AssemblyProduct attribute is
            // present or its text is empty.
            string name = (product != null && product.Product.Length > 0) ? product.Product : assembly.GetName().Name;
            string version = assembly.GetName().Version.ToString();

            Text = "About " + name;
            ClientSize = new Size(300, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            Label labelName = new Label { Text = name, Location = new Point(15, 15), AutoSize = true };
            labelName.Font = new Font(labelName.Font.FontFamily, 12, FontStyle.Bold);
            Label labelVersion = new Label { Text = "Version " + version, Location = new Point(15, 50), AutoSize = true };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(210, 83) };

            Controls.AddRange(new Control[] { labelName, labelVersion, ok });
            AcceptButton = ok;
            // OK is both the accept and the cancel button, so Enter and Escape both close the
            // dialog with DialogResult.OK.
            CancelButton = ok;
        }
    }
}
