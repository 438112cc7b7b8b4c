/*
 * Base for view models: NotifyPropertyChanged raises PropertyChanged with the given property name,
 * and does nothing while no handler is attached.
 */
using System.ComponentModel;

namespace launcher.Core
{
    internal class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
