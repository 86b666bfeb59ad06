/*
 * Tests of the view models and AzureDataStore against the fixture's backend. They cover the picker
 * entries and the flattened area list, the formatting and saving of the area list, fetching each
 * area's warnings, area images, and when a saved headers.json takes the place of a backend that
 * refuses the app. Loads run in the background, so each test waits with AppFixture.WaitIdle before
 * asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PiracyAttacks.Services;
using PiracyAttacks.ViewModels;
using WELRORA.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace PiracyAttacks.Tests
{
    [Collection("app")]
    public class DataTests
    {
        const string Separator = "=================================================================";
        readonly string headersFile;

        public DataTests(AppFixture fixture)
        {
            // This is the file the app itself reads and writes, since the fixture made DataFolder
            // its local data folder.
            headersFile = Path.Combine(fixture.DataFolder, "headers.json");
        }

        static NavAreaApiSummaryHeader Area(string name, int count, params NavAreaApiSummaryHeader[] coastals)
        {
            return new NavAreaApiSummaryHeader { NavArea = name, MessageCount = count, CoordinatorId = -1, CoastalAreas = coastals.ToList() };
        }

        [Fact]
        public void PickerListsTheAreaAndItsCoastalAreas()
        {
            var viewModel = new ItemDetailViewModel(Area("NAVAREA I", 3, Area("WZ North", 2), Area("WZ South", 1)));
            AppFixture.WaitIdle(viewModel);

            // Each entry is the name, two spaces, a dash, two spaces, the count and "Warnings";
            // the area comes first and its coastal areas follow in order.
            Assert.Equal(new[] { "NAVAREA I  -  3 Warnings", "WZ North  -  2 Warnings", "WZ South  -  1 Warnings" }, viewModel.Coastals);
            Assert.Equal(new[] { "NAVAREA I", "WZ North", "WZ South" }, viewModel.FlatAreas.Select(a => a.NavArea));
            Assert.True(viewModel.HasCoastals);

            var alone = new ItemDetailViewModel(Area("NAVAREA II", 2));
            AppFixture.WaitIdle(alone);
            Assert.False(alone.HasCoastals);
        }

        [Fact]
        public void LoadItemsFormatsTheAreasAndSavesThem()
        {
            var viewModel = new ItemsViewModel();
            viewModel.LoadItemsCommand.Execute(null);
            AppFixture.WaitIdle(viewModel);

            var first = viewModel.Headers[0];
            Assert.Equal(3, viewModel.Headers.Count);
            Assert.Equal("NAVAREA I - United Kingdom", first.NavArea);
            // The backend wraps this line between two separator lines, which the view model drops.
            Assert.Equal("WARNINGS: 2 - CANCELLATIONS: 1", first.Summary);
            // The backend sends no CombinedMessageCount, so the app works this value out itself.
            Assert.Equal(6, first.CombinedMessageCount);
            var saved = JsonConvert.DeserializeObject<NavAreaApiResponse>(File.ReadAllText(headersFile));
            // The saved file keeps the backend's bare name, while the name shown has the
            // coordinator added.
            Assert.Equal("NAVAREA I", saved.Coordinators[0].NavArea);
        }

        [Fact]
        public async Task DetailShowsEachAreasWarningsAndFetchesThemOnce()
        {
            // The summary carries no messages, so the view model must fetch them for the area.
            var header = (await new AzureDataStore().GetNavareaData(true)).Coordinators[0];
            var viewModel = new ItemDetailViewModel(header);
            AppFixture.WaitIdle(viewModel);
            var shown = viewModel.Messages[0];
            Assert.Equal(new[] { "NAVAREA I 101/26", "NAVAREA I 102/26", "NAVAREA I 95/26" }, viewModel.Messages.Select(m => m.PrefixYearNumber));

            viewModel.SelectedIndex = 1;
            AppFixture.WaitIdle(viewModel);
            Assert.Equal(new[] { "WZ 1201/26", "WZ 1202/26" }, viewModel.Messages.Select(m => m.PrefixYearNumber));

            viewModel.SelectedIndex = 0;
            AppFixture.WaitIdle(viewModel);
            // Getting the same object back shows that returning to the area reuses the first fetch
            // instead of fetching again.
            Assert.Same(shown, viewModel.Messages[0]);
        }

        [Fact]
        public async Task ImageIsTheAreasPngOrAnEmptyPair()
        {
            var store = new AzureDataStore();

            var image = await store.GetNavareaImageAsync(1);
            Assert.Equal("1.png", image.Key);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "1.png")), image.Value);

            // The backend answers 404 for an area without a PNG, which gives a pair of nulls.
            var none = await store.GetNavareaImageAsync(3);
            Assert.Null(none.Key);
            Assert.Null(none.Value);
        }

        [Fact]
        public async Task OnlyALocalCopyYoungerThanSevenDaysStandsInForTheBackend()
        {
            var backendUrl = App.AzureBackendUrl;
            // This backend uses a key the app does not share, so every request the app signs gets
            // 401.
            var refusing = AppFixture.Start("--AppKey=another-key");
            App.AzureBackendUrl = refusing.Urls.First();
            string alert = null;
            ((IVisualElementController)new App().MainPage).IsPlatformEnabled = true;
            // Alerts from the platform-enabled main page arrive here; answering them lets the
            // awaiting call finish.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (sender, args) => { alert = args.Title; args.SetResult(true); });
            try
            {
                // A copy saved 6 days ago replaces the refusing backend with no alert; at 8 days
                // it is ignored, the list stays empty and the error alert shows.
                Assert.Single(LoadWithLocalCopy(DateTime.Now.AddDays(-6)));
                Assert.Null(alert);
                Assert.Empty(LoadWithLocalCopy(DateTime.Now.AddDays(-8)));
                Assert.Equal("Navarea Warnings Error", alert);
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                App.AzureBackendUrl = backendUrl;
                await refusing.StopAsync();
            }
        }

        IList<NavAreaApiSummaryHeader> LoadWithLocalCopy(DateTime timestamp)
        {
            var local = new NavAreaApiResponse { Timestamp = timestamp };
            // Uses the backend's separator format, so the kept copy goes through the same
            // formatting as fresh data.
            local.Coordinators.Add(new NavAreaApiSummaryHeader { NavArea = "NAVAREA IV", Coordinator = "Kept", Summary = Separator + "\nWARNINGS: 1\n" + Separator });
            File.WriteAllText(headersFile, JsonConvert.SerializeObject(local));
            var viewModel = new ItemsViewModel();
            viewModel.LoadItemsCommand.Execute(null);
            AppFixture.WaitIdle(viewModel);
            return viewModel.Headers;
        }
    }
}
