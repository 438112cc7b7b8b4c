/*
 * Loads its XAML and first stores itself in a static field for access from elsewhere.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace launcher.MVVM.View
{
    public partial class ServerPlateView : UserControl
    {
        public static ServerPlateView Instance;
        public ServerPlateView()
        {
            Instance = this;
            InitializeComponent();
        }
    }
}
