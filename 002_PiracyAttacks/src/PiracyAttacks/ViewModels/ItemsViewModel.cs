/*
 * Loads the NAVAREA summary headers for the list page, trying a fresh backend fetch first and
 * falling back to a local JSON cache no older than seven days. Whatever response is used is
 * written back to the cache. Each header is then reshaped for display, with the name joined to its
 * coordinator, the summary body cut out and a warning total that includes coastal areas, and added
 * to Headers. Any failure along the way, including a missing cache file, ends in an error alert.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Xamarin.Forms;

using WELRORA.Models;
using WELRORA.Auth;
using PiracyAttacks.Services;


namespace PiracyAttacks.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<NavAreaApiSummaryHeader> Headers { get; set; }
        public Command LoadItemsCommand { get; set; }
        public ItemsViewModel()
        {
            Title = "Navarea Warnings";
            Headers = new ObservableCollection<NavAreaApiSummaryHeader>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        /// <summary>
        /// Retrieves headers from backend or local cache to update UI for refresh
        /// </summary>
        /// <returns></returns>
        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;
            
            IsBusy = true;     
            try
            {
                Headers.Clear();                

                // Choose to get data from backend or local                
                NavAreaApiResponse response = await new AzureDataStore().GetNavareaData(forceRefresh:true);                
                // A failed or empty fetch falls back to the cache; if that also returns null, the
                // loop below throws and the alert is shown.
                if ( response == null || response.Coordinators.Count == 0 ) { response = ValidateLocalHeaders(); }
                // Cache retrieval locally
                string jsonResponse = JsonConvert.SerializeObject(response);
                // Rewriting cached data keeps its own Timestamp, so the seven-day limit still
                // counts from the original fetch.
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "headers.json"), jsonResponse);

                foreach( var area in response.Coordinators )
                {
                    area.NavArea = area.NavArea + " - " + area.Coordinator;
                    // Keeps the text after the first separator line, up to any second one; a
                    // summary without a separator throws and ends in the alert.
                    area.Summary = area.Summary.Split(new string[] { "=================================================================" }, StringSplitOptions.None)[1].Trim();
                    // For example, 5 warnings in the main area plus coastal areas with 2 and 3
                    // gives a total of 10.
                    area.CombinedMessageCount = area.MessageCount + area.CoastalAreas.Sum(o => o.MessageCount);
                    Headers.Add(area);
                }               
            }
            catch (Exception)
            {
                // Not awaited, so the list stops refreshing while the alert is up.
                _ = Application.Current.MainPage.DisplayAlert("Navarea Warnings Error", "We are unable to load the navarea warnings", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public NavAreaApiResponse ValidateLocalHeaders()
        {
            // Check local for headers file
            String headersJson = File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "headers.json"));
            // In case no headers
            if (headersJson.Length == 0) { return null; }
            NavAreaApiResponse headers = JsonConvert.DeserializeObject<NavAreaApiResponse>(headersJson);
            // Only a cache whose Timestamp falls within the last seven days is used; older data
            // yields null.
            if (headers.Timestamp > DateTime.Now.AddDays(-7)) { return headers; }
            return null;
        }
    }
}
