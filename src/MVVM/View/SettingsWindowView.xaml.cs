/*
 * Settings dialog window that keeps its latest instance in a static property and closes without
 * further action on cancel.
 */
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;

namespace launcher.MVVM.View
{
    public partial class SettingsWindowView : Window
    {
        public static SettingsWindowView Instance { get; set; }

        public SettingsWindowView()
        {
            InitializeComponent();
            Instance = this;
        }

        private void CancelSettingsButton_Click(object sender, RoutedEventArgs e)

        {
            // Closing returns control to the ShowDialog caller.
            Close();
        }
    }
}
