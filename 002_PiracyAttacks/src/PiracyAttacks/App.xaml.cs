using PiracyAttacks.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace PiracyAttacks
{
    public partial class App : Application
    {
        /// <summary>
        /// The backend's address; this machine unless a host or a test points it elsewhere.
        /// </summary>
        public static string AzureBackendUrl = "http://localhost:5000";

        public App()
        {
            InitializeComponent();

            MainPage = new TabbedPage
            {
                Children =
                {
                    new NavigationPage(new ItemsPage()) { Title = "Navarea Warnings" },
                    new NavigationPage(new AboutPage()) { Title = "About" }
                }
            };
        }
    }
}
