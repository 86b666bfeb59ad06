// Stand-in for the phone's clipboard and browser, which the Xamarin.Essentials package reaches only
// on a device: the members the app calls, shown on the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        private static string text;

        public static Task SetTextAsync(string text)
        {
            Clipboard.text = text;
            Console.WriteLine("clipboard: " + text);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            return Task.FromResult(text);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("browser: " + uri);
            return Task.CompletedTask;
        }
    }
}
