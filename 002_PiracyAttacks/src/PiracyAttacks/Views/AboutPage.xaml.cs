/*
 * Displays a content page built entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PiracyAttacks.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AboutPage : Xamarin.Forms.ContentPage
    {
		public AboutPage ()
		{
            // Creates the page's elements declared in the compiled XAML markup.
            InitializeComponent ();
		}
	}
}
