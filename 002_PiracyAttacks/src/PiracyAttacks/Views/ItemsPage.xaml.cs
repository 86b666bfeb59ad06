/*
 * The list page of the first tab: it owns an ItemsViewModel as its binding context, asks it to
 * load when the page is shown with nothing loaded, and pushes a detail page for each area the user
 * picks.
 */
using PiracyAttacks.ViewModels;
using WELRORA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PiracyAttacks.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        private ItemsViewModel viewModel;

        public ItemsPage()
        {
            InitializeComponent();

            BindingContext = this.viewModel = new ItemsViewModel();
        }

        /// <summary>
        /// Opens the chosen area and clears the selection, so the same area can be chosen again.
        /// </summary>
        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var header = args.SelectedItem as NavAreaApiSummaryHeader;
            // Clearing the selection below raises this event again with null, which ends here.
            if (header == null)
                return;

            await Navigation.PushAsync(new ItemDetailPage(new ItemDetailViewModel(header)));
            ItemsListView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Coming back from a detail page therefore does not reload a list that is already
            // filled.
            if (viewModel.Headers.Count == 0)
                viewModel.LoadItemsCommand.Execute(null);
        }
    }
}
