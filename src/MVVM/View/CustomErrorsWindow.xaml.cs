/*
 * Error window: shows the text it is given in ErrorTextBlock and closes when its button is
 * clicked.
 */
using System.Windows;

namespace launcher.MVVM.View
{
    public partial class CustomErrorsWindow : Window
    {
        public CustomErrorsWindow(string error)
        {
            InitializeComponent();
            ErrorTextBlock.Text = error;
        }

        private void CloseErrorButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
