/*
 * Backs the detail page for one NAVAREA header and its coastal sub-areas, showing the warnings of
 * whichever area is selected. The constructor flattens the header and its coastal areas into two
 * parallel lists: FlatAreas holds the headers and Coastals holds their display strings, so a
 * picker index points to the same area in both. Changing SelectedIndex or MainArea runs the load
 * command. That command fills Messages from the selected area, fetching from the backend only when
 * the area has no stored messages and keeping the result on the header for reuse.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

using WELRORA.Models;
using PiracyAttacks.Services;

namespace PiracyAttacks.ViewModels
{
    public class ItemDetailViewModel : BaseViewModel
    {
        private bool hasCoastals;
        private int selectedIndex;
        private string mainArea;
        private AzureDataStore api = new AzureDataStore();
        public ObservableCollection<NavAreaApiMessage> Messages { get; set; }
        public ObservableCollection<NavAreaApiSummaryHeader> FlatAreas { get; set; }
        public List<String> Coastals { get; set; }
        public Label label { get; set; }
    
        public bool HasCoastals
        {
            get { return this.hasCoastals; }
            set { this.hasCoastals = value; OnPropertyChanged("HasCoastals"); }
        }        
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            // Setting the index reloads at once; for example, with two coastal areas, index 2
            // shows the second coastal area's warnings.
            set { this.selectedIndex = value; OnPropertyChanged("SelectedIndex"); LoadItemsCommand.Execute(null); }
        }        
        public string MainArea
        {
            get { return this.mainArea; }
            set { this.mainArea = value; OnPropertyChanged("MainArea"); LoadItemsCommand.Execute(null); }
        }       
        public Command LoadItemsCommand { get; set; }
        
        public ItemDetailViewModel(NavAreaApiSummaryHeader area = null)
        {
            this.FlatAreas = new ObservableCollection<NavAreaApiSummaryHeader>();
            this.Messages = new ObservableCollection<NavAreaApiMessage>();
            this.Coastals = new List<string>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            // Position 0 of both lists is the main area, ahead of any coastal areas, so index 0
            // always means the main area.
            this.Coastals.Add(area.NavArea + "  -  " + area.MessageCount + " Warnings"); this.FlatAreas.Add(area);
            if (area.CoastalAreas.Any())
            {
                foreach (var co in area.CoastalAreas)
                {
                    this.Coastals.Add(co.NavArea + "  -  " + co.MessageCount + " Warnings");
                    this.FlatAreas.Add(co);
                }
                this.HasCoastals = true;
            } this.MainArea = this.FlatAreas.FirstOrDefault().NavArea;
        }        
                
        /// <summary>
        /// Retrieves coastal messages from backend service
        /// </summary>
        /// <returns></returns>
        async Task ExecuteLoadItemsCommand()
        {
            // A load already running drops this one, so a selection changed mid-fetch is not
            // loaded until the next trigger.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                if(FlatAreas.Count == 0) { return; }
                for (int i = 0; i < FlatAreas.Count; i++)
                {
                    if (i == selectedIndex)
                    {
                        // Messages already stored on the header are reused without a request; an
                        // empty list, including the one returned after a failed fetch, causes a
                        // new request next time.
                        if ( FlatAreas[i].Messages.Any() )
                        {
                            Messages.Clear();
                            foreach (var m in FlatAreas[i].Messages)
                            {
                                Messages.Add(m);
                            }
                        }
                        else
                        {
                            Messages.Clear();                            
                            // Saving the fetched list on the header makes it the cache that the
                            // check above reads on later selections.
                            FlatAreas[i].Messages = await api.GetNavareaMessageAsync(FlatAreas[i].CoordinatorId);
                            foreach (var m in FlatAreas[i].Messages)
                            {
                                Messages.Add(m);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Not awaited, so the list stops refreshing while the alert is up.
                _ = Application.Current.MainPage.DisplayAlert("Navarea Warnings Error", "We are unable to load the warnings of this area", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        } 
    }
}
