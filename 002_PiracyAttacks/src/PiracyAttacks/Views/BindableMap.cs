using Xamarin.Forms.Maps;

namespace PiracyAttacks.Views
{
    /// <summary>
    /// The map that MapView shows a warning on.
    /// </summary>
    public class BindableMap : Map
    {
    }
}
