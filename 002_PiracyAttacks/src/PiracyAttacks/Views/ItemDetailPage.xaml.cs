/*
 * Code-behind for a details page whose bindings use an ItemDetailViewModel, either passed in or
 * built around a new header. A cell's map button finds the matching message in the view model's
 * FlatAreas by its PrefixYearNumber. It then asks CheckPermissions about location access and
 * either pushes a MapView for that message or shows an alert. CheckPermissions turns a permission
 * name into a Plugin.Permissions value and reads its current status. If that status is not
 * Granted, it uses the result of Utils.CheckPermissions instead. Other handlers copy a cell's text
 * to the clipboard and move focus to catpicker.
 */
using System;
using System.Threading.Tasks;
using PiracyAttacks.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Permissions;

namespace PiracyAttacks.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        /// <summary>
        /// Same instance as the BindingContext; Button_Clicked searches its FlatAreas, so XAML
        /// bindings and the code-behind lookup always see the same data.
        /// </summary>
        private ItemDetailViewModel viewModel;

        public ItemDetailPage(ItemDetailViewModel viewModel)
        {
            InitializeComponent();

            // The chained assignment stores the view model in the field and sets it as the binding
            // context in one step, keeping the two from drifting apart.
            BindingContext = this.viewModel = viewModel;
        }

        public ItemDetailPage()
        {
            InitializeComponent();

            // With no view model supplied, the page builds its own around a newly constructed
            // header, so what it shows depends only on that header's default state.
            var header = new WELRORA.Models.NavAreaApiSummaryHeader();
            viewModel = new ItemDetailViewModel(header);
            this.BindingContext = viewModel;
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapping the attached element moves focus to catpicker, so the tap target acts as a
            // way into the picker.
            catpicker.Focus();
        }

        /// <summary>
        /// The map button of a cell whose warning has WKT: opens MapView for that warning.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is bound to the warning's PrefixYearNumber.
            var prefixYearNumber = ((Button)sender).BindingContext as string;

            //Messages have no selection notification.  We need to look up the message
            WELRORA.Models.NavAreaApiMessage messageselected = null;
            // Scans every area's messages in order and keeps the first message whose
            // PrefixYearNumber equals the button's value, so with duplicates the earliest area
            // wins.
            foreach(var area in this.viewModel.FlatAreas)
            {
                foreach(var message in area.Messages)
                {
                    if(message.PrefixYearNumber == prefixYearNumber)
                    {
                        messageselected = message;
                        break;
                    }
                }

                // The inner break only leaves the message loop; this check is what stops the outer
                // area loop once a match is found.
                if (messageselected != null)
                    break;
            }

            // When no message matches, or the button's context is not a string, the handler ends
            // without asking for permissions or navigating.
            if (messageselected == null)
                return;


            // "Geolocation" is the one name CheckPermissions maps to the Location permission, so
            // the spelling must match its case label exactly.
            bool success = await CheckPermissions("Geolocation");

            if (success)
            {
                // The matched message is handed to the MapViewModel, so the map shows the warning
                // whose button was pressed.
                await Navigation.PushAsync(new WELRORA.Views.MapView(new WELRORA.ViewModels.MapViewModel(messageselected)));
                return;
            }
            else
            {
                // Any result other than Granted ends up here, whatever the reason it was not
                // granted.
                await DisplayAlert("Location Settings Error", "The location settings on your device are disabled, so we are unable to display the location of the Piracy Attack", "OK");
                return;
            }
        }

        /// <summary>
        /// Takes a bare name, checks the current status and, if it is not Granted, replaces it with
        /// what Utils.CheckPermissions returns; true only when the final status is Granted.
        /// </summary>
        public async Task<bool> CheckPermissions(string permission)
        {
            // Starts as Unknown, so a name with no matching case stays Unknown, skips every label
            // in the second switch and returns false.
            var status = Plugin.Permissions.Abstractions.PermissionStatus.Unknown;

            switch (permission)
            {
                // nameof yields only the member name, here "Calendar", so callers must pass the
                // bare name rather than a qualified one.
                case nameof(Plugin.Permissions.Abstractions.Permission.Calendar):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Calendar);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Camera):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Contacts):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Contacts);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Microphone):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
                    break;
                // Location is matched by the literal "Geolocation" rather than nameof, so passing
                // "Location" matches no case and the method returns false.
                case "Geolocation":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Phone):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Phone);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Photos):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Photos);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Reminders):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Reminders);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Sensors):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sensors);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Sms):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    break;
                case nameof(Plugin.Permissions.Abstractions.Permission.Storage):
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    break;
                // "Settings" only opens the app's settings page and reports true at once, without
                // checking any status.
                case "Settings":
                    CrossPermissions.Current.OpenAppSettings();
                    return true;
            }

            // The second lookup runs only when the first status is not Granted, so an already
            // granted permission returns true after a single check.
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                switch (permission)
                {
                    case nameof(Plugin.Permissions.Abstractions.Permission.Calendar):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Calendar);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Camera):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Camera);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Contacts):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Contacts);
                        break;
                    case "Geolocation":
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Location);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Microphone):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Microphone);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Phone):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Phone);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Photos):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Photos);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Reminders):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Reminders);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Sensors):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Sensors);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Sms):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Sms);
                        break;
                    case nameof(Plugin.Permissions.Abstractions.Permission.Storage):
                        status = await Utils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Storage);
                        break;
                }
            }

            // Only Granted counts as success; Unknown and every other status give false.
            return status == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }

        /// <summary>
        /// Copy handler for a cell; it only reads the button's CommandParameter and does not touch
        /// the view model.
        /// </summary>
        private void Button_Clicked_Copy(object sender, EventArgs e)
        {
            // Reads the warning's text from CommandParameter, which the cell template binds to
            // CopyText.
            var copyText = ((Button)sender).CommandParameter as string;

            // The returned task is not awaited, so the handler returns before the clipboard write
            // finishes, and any error from it is not observed here.
            Xamarin.Essentials.Clipboard.SetTextAsync(copyText);

        }
    }
}
