/*
 * Main window form whose constructor only runs the designer-generated setup.
 */
namespace Ixnefen.Widget.InstallManager
{
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }
    }
}
