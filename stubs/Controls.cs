// Stand-in for the host program's plug-in SDK: its text box and combo box, here the plain WPF ones.
namespace AutoMate.Plugins.UI.WPF.Controls
{
    public class TextBox : System.Windows.Controls.TextBox { }

    public class ComboBox : System.Windows.Controls.ComboBox { }
}
