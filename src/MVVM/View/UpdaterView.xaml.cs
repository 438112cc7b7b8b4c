/*
 * Code-behind for the updater control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace launcher.MVVM.View
{
    public partial class UpdaterView : UserControl
    {
        public UpdaterView()
        {
            InitializeComponent();
        }
    }
}
