/*
 * Code-behind for a map page: it builds the XAML-declared controls, then binds them to the given
 * MapViewModel.
 */
using WELRORA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace WELRORA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPage
    {
        MapViewModel viewModel;

        public MapView(MapViewModel viewModel)
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the XAML bindings resolve against this view
            // model.
            BindingContext = this.viewModel = viewModel;
        }
    }
}
