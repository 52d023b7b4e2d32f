/*
 * Gives view models a PropertyChanged event; setters call OnPropertyChanged with their own
 * property name so bindings refresh.
 */
using System.ComponentModel;

namespace SelnoNor.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
