/*
 * View model for the About page, whose command opens the warnings website through the platform
 * launcher.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace PiracyAttacks.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(() => Launcher.OpenAsync(new Uri("http://www.navwarnings.example")));
        }

        public ICommand OpenWebCommand { get; }
    }
}
