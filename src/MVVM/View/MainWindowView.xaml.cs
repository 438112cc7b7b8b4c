using System.Windows;
using launcher.MVVM.ViewModel;

namespace launcher.MVVM.View
{
    public partial class MainWindow : Window
    {
        public static MainWindow Instance;

        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
            // Set only after the view model is built: its error window can't be owned by a
            // window that has not been shown, so until then it opens without an owner.
            Instance = this;
        }
    }
}
