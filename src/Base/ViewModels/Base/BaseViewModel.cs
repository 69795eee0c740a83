/*
 * Base for view models: OnPropertyChanged raises PropertyChanged for one property name so bindings
 * refresh.
 */
using System.ComponentModel;

namespace Base.ViewModels.Base
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
