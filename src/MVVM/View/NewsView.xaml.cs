/*
 * Code-behind that only loads the view's XAML-defined content.
 */
using System.Windows.Controls;

namespace launcher.MVVM.View
{
    public partial class NewsView : UserControl
    {
        public NewsView()
        {
            InitializeComponent();
        }
    }
}
