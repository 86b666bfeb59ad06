/*
 * UI tests that drive Xamarin.Forms pages on the console platform without rendering them. They
 * raise appearing, refresh, selection and click events directly, find controls by walking the
 * logical tree, and inflate a ListView's ItemTemplate for a chosen message to reach a row's
 * buttons. They cover the App's tabs and navigation, a warning's copy and map buttons, the About
 * page's link and CheckPermissions.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PiracyAttacks.ViewModels;
using PiracyAttacks.Views;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using WELRORA.Models;
using WELRORA.ViewModels;
using WELRORA.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace PiracyAttacks.Tests
{
    [Collection("app")]
    public class PageTests
    {
        static async Task<ItemDetailPage> DetailOfFirstArea()
        {
            // The view model must finish fetching the area's warnings before the page is built, so
            // the list has rows.
            var header = (await new Services.AzureDataStore().GetNavareaData(true)).Coordinators[0];
            var viewModel = new ItemDetailViewModel(header);
            AppFixture.WaitIdle(viewModel);
            return new ItemDetailPage(viewModel);
        }

        static Button[] ButtonsOfRow(Page page, NavAreaApiMessage message)
        {
            var cell = (ViewCell)AppFixture.Descendants(page).OfType<ListView>().Single().ItemTemplate.CreateContent();
            cell.BindingContext = message;
            // Buttons that the template hides for this message, directly or through their parent,
            // are left out; in these tests Messages[1] keeps one button and Messages[0] at least
            // two.
            return AppFixture.Descendants(cell).OfType<Button>().Where(b => b.IsVisible && ((VisualElement)b.Parent).IsVisible).ToArray();
        }

        [Fact]
        public void AppShowsTwoTabsRefreshesAndOpensAnArea()
        {
            var tabs = (TabbedPage)new App().MainPage;
            Assert.Equal(new[] { "Navarea Warnings", "About" }, tabs.Children.Select(t => t.Title));
            var navigation = (NavigationPage)tabs.Children[0];
            var items = (ItemsPage)navigation.CurrentPage;
            var viewModel = (ItemsViewModel)items.BindingContext;

            // Appearing starts the first load, as showing the tab would on a device.
            items.SendAppearing();
            AppFixture.WaitIdle(viewModel);
            var list = (ListView)items.Content;
            var loaded = viewModel.Headers[0];
            ((IListViewController)list).SendRefreshing();
            AppFixture.WaitIdle(viewModel);
            // A refresh brings new header objects rather than updating the old ones.
            Assert.NotSame(loaded, viewModel.Headers[0]);
            // Selecting a row pushes the area's detail page and clears the selection.
            list.SelectedItem = viewModel.Headers[0];

            var detail = (ItemDetailPage)navigation.CurrentPage;
            Assert.Same(viewModel.Headers[0], ((ItemDetailViewModel)detail.BindingContext).FlatAreas[0]);
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public async Task CopyButtonPutsTheWarningOnTheClipboard()
        {
            var page = await DetailOfFirstArea();
            var message = ((ItemDetailViewModel)page.BindingContext).Messages[1];

            ButtonsOfRow(page, message).Single().SendClicked();

            Assert.Equal(message.CopyText, await Xamarin.Essentials.Clipboard.GetTextAsync());
        }

        [Fact]
        public void VisitOpensTheSite()
        {
            var output = new StringWriter();
            var console = System.Console.Out;
            // The console platform prints the addresses it opens, so console output is captured
            // here and restored even if the click throws.
            System.Console.SetOut(output);
            try
            {
                AppFixture.Descendants(new AboutPage()).OfType<Button>().Single().SendClicked();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Contains("browser: http://www.navwarnings.example/", output.ToString());
        }

        [Fact]
        public async Task MapButtonOpensTheWarningsMapOnlyWhenLocationIsAllowed()
        {
            var page = await DetailOfFirstArea();
            var navigation = new NavigationPage(page);
            ((IVisualElementController)page).IsPlatformEnabled = true;
            var message = ((ItemDetailViewModel)page.BindingContext).Messages[0];
            var map = ButtonsOfRow(page, message)[1];
            // The test sets UserAnswer to choose the answer to the next permission request.
            var user = (PermissionsImplementation)CrossPermissions.Current;
            string alert = null;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (sender, args) => { alert = args.Title; args.SetResult(false); });
            try
            {
                user.UserAnswer = PermissionStatus.Denied;
                map.SendClicked();
                // The click's work goes on after SendClicked returns, so the test waits before
                // checking.
                Thread.Sleep(200);
                Assert.Equal("Location Settings Error", alert);
                Assert.Same(page, navigation.CurrentPage);

                user.UserAnswer = PermissionStatus.Granted;
                map.SendClicked();
                Thread.Sleep(200);
                Assert.Same(message, ((MapViewModel)((MapView)navigation.CurrentPage).BindingContext).DisplayedMessage);
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                // Set back to Granted so later tests do not meet a denial.
                user.UserAnswer = PermissionStatus.Granted;
            }
        }

        [Fact]
        public async Task CheckPermissionsOpensSettingsAndRefusesUnknownNames()
        {
            var page = new ItemDetailPage();

            Assert.True(await page.CheckPermissions("Settings"));
            Assert.True(((PermissionsImplementation)CrossPermissions.Current).SettingsOpened);
            // A name that CheckPermissions does not know gives false.
            Assert.False(await page.CheckPermissions("Bluetooth"));
        }
    }
}
