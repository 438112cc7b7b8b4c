/*
 * Code-behind for the top menu buttons (close, minimize, settings), plus a static reference to the
 * last-created view.
 */
using System.Windows;
using System.Windows.Controls;
using launcher.MVVM.ViewModel;

namespace launcher.MVVM.View
{
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Each new MainView overwrites this, so it points at the most recent one.
        /// </summary>
        public static MainView Instance;

        public MainView()
        {
            InitializeComponent();
            Instance = this;
        }

        #region Кнопки верхнего меню

        private void CloseAppButton_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this view.
            Application.Current.Shutdown();
        }

        private void HideAppButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Modal: the main screen waits until the settings window is closed.
            new SettingsWindowView { DataContext = new SettingsViewModel(), Owner = MainWindow.Instance }.ShowDialog();
        }

        #endregion
    }
}
