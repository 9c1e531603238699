/*
 * Base class for view models that raises INotifyPropertyChanged, so that WPF bindings refresh when
 * a subclass reports a changed property.
 */
using System.ComponentModel;

namespace FentaLor.ViewModel
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
