/*
 * Hooks the process-wide unhandled-exception events when the application object is built, and
 * reports most crashes to the user in a modal error window.
 */
using System;
using System.Windows.Threading;
using launcher.MVVM.View;

namespace launcher
{
    // Interaction logic for App.xaml
    public partial class App : System.Windows.Application
    {
        public App()
        {
            Current.DispatcherUnhandledException +=
                new DispatcherUnhandledExceptionEventHandler(
                    AppDispatcherUnhandledException);
            // Catches exceptions from any thread in the domain, not only those raised on the UI
            // dispatcher.
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(
                    AppDomainUnhandledException);
        }

        void AppDispatcherUnhandledException(object sender,
            DispatcherUnhandledExceptionEventArgs e)
        {
        }

        void AppDomainUnhandledException(object sender,
            UnhandledExceptionEventArgs e)
        {
            // Compares the exact runtime type, so FileNotFoundException shows no window, while
            // other IO exceptions such as DirectoryNotFoundException still do.
            if (e.ExceptionObject.GetType()
                    != typeof(System.IO.FileNotFoundException))
                // The error window is made on the UI thread, whichever thread raised the exception.
                Current.Dispatcher.Invoke(() => showError("#11 Unhandled Exception: " +
                          e.ExceptionObject.GetType().ToString()));
        }
        
        /// <summary>
        /// The caller waits until the error window is closed, because ShowDialog is modal.
        /// </summary>
        private void showError(string error_code)
        {
            var newWindow = new MVVM.View.CustomErrorsWindow(error_code)
                {WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen};
            newWindow.ShowDialog();
        }
    }
}
