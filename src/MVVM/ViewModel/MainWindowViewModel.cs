/*
 * Holds the main window's state: the view model currently shown, the launcher name and a window
 * icon path. The constructor registers the instance statically and starts on the updater view,
 * which later replaces CurrentView through that static field.
 */
using launcher.Core;

namespace launcher.MVVM.ViewModel
{
    internal class MainWindowViewModel : ObservableObject
    {
        private object _currentView;
        public static MainWindowViewModel MainWindowSelf;
        private string _launcherName;
        private string _launcherLogoIcon;

        public object CurrentView
        {
            get { return _currentView; }
            set { _currentView = value; NotifyPropertyChanged("CurrentView"); }
        }

        public string LauncherName
        {
            get { return _launcherName; }
            set { _launcherName = value; NotifyPropertyChanged("LauncherName"); }
        }
        public string LauncherWindowIcon
        {
            get { return _launcherLogoIcon; }
            set { _launcherLogoIcon = value; }
        }
        public UpdaterViewModel UpdaterVM { get; set; }

        public MainWindowViewModel()
        {
            // This is assigned before the UpdaterViewModel is created, because the updater reaches
            // this instance through MainWindowSelf when it switches CurrentView.
            MainWindowSelf = this;
            CurrentView = new UpdaterViewModel();
        }
    }
}
