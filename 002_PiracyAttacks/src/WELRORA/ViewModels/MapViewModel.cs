/*
 * Holds the map page's state: the message being shown, a map position and a collection of pins.
 * Assigning DisplayedMessage or PinCollection raises a property change so bound views refresh.
 * MapPosition raises nothing, so later changes to it are not signalled to bindings.
 */
using WELRORA.Models;
using PiracyAttacks.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms.Maps;

namespace WELRORA.ViewModels
{
    public class MapViewModel : BaseViewModel
    {
        private NavAreaApiMessage _displayedMessage;
        public NavAreaApiMessage DisplayedMessage
        {
            get { return _displayedMessage; }
            set { _displayedMessage = value; OnPropertyChanged("DisplayedMessage"); }
        }
        public Position MapPosition { get; set; }

        /// <summary>
        /// Starts as an empty collection. Pins added to it notify through ObservableCollection,
        /// while replacing the whole collection notifies through the setter.
        /// </summary>
        private ObservableCollection<Pin> _pinCollection = new ObservableCollection<Pin>();
        public ObservableCollection<Pin> PinCollection
        {
            get { return _pinCollection; }
            set { _pinCollection = value; OnPropertyChanged("PinCollection"); }
        }

        public MapViewModel(NavAreaApiMessage message)
        {
            // Goes through the property setter, so the change notification fires here too.
            DisplayedMessage = message;
        }
    }
}
