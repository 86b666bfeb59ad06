using System.ComponentModel;

namespace PiracyAttacks.ViewModels
{
    /// <summary>
    /// Base of the view models: a title, a busy flag and change notification for bindings.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool isBusy;
        private string title = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get { return this.isBusy; }
            set { this.isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>
        /// Tells bindings that the named property changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
