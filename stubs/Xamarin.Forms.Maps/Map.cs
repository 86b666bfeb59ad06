// Stand-in for the Xamarin.Forms.Maps package, which no registry here serves: only the types the
// app names. A phone's map renderer draws the real map; here the Map is a plain view.
namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
    }

    public class Pin : Element
    {
    }

    public struct Position
    {
    }
}
