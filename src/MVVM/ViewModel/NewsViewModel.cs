/*
 * Exposes one news item's title, body, image, link and About-button visibility for binding, and
 * each setter raises a change notification. Its only command opens the item's link through
 * Process.Start.
 */
using launcher.Core;
using System.Diagnostics;
using System.Windows;

namespace launcher.MVVM.ViewModel
{
    internal class NewsViewModel : ObservableObject
    {
        private string _newsTitle;
        private string _newsBody;
        private string _newsImage;
        private string _newsURL;
        private Visibility _AboutButtonVisibility;

        public string NewsTitle
        {
            get { return _newsTitle; }
            set { _newsTitle = value; NotifyPropertyChanged("NewsTitle"); }
        }

        public string NewsBody
        {
            get { return _newsBody; }
            set { _newsBody = value; NotifyPropertyChanged("NewsBody"); }
        }

        public string NewsImage
        {
            get { return _newsImage; }
            set { _newsImage = value; NotifyPropertyChanged("NewsImage"); }
        }

        public string NewsURL
        {
            get { return _newsURL; }
            set { _newsURL = value; NotifyPropertyChanged("NewsURL"); }
        }

        public Visibility AboutButtonVisibility
        {
            get { return _AboutButtonVisibility; }
            set { _AboutButtonVisibility = value; NotifyPropertyChanged("AboutButtonVisibility"); }
        }
        public RelayCommand AboutNewsCommand { get; set; }

        public NewsViewModel()
        {
            AboutNewsCommand = new RelayCommand(o =>
            {
                if (NewsURL.Contains("http"))
                {
                    Process.Start(NewsURL);
                }
                else
                {
                    Process.Start("https://" + NewsURL);
                }
            });
        }
    }
}
