/*
 * Shared fixture of the xUnit "app" collection. Before its tests it makes a fresh temp folder the
 * app's local data folder, sets up the console Forms platform, starts the backend on a free port
 * and points App at it; at the end it stops that server and deletes the folder. Its static helpers
 * start more backends, wait out a busy view model and list an element's descendants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using PiracyAttacks.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace PiracyAttacks.Tests
{
    /// <summary>
    /// The phone's platform, headers.json kept in a folder of its own, and the backend stand-in on a free port.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "navarea-tests-" + Guid.NewGuid());
        public readonly WebApplication Server;

        public AppFixture()
        {
            // Must be set before Phone.Init creates the folder, as .NET on Linux takes
            // LocalApplicationData from this variable.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            PhoneHost.Phone.Init();
            Server = Start();
            App.AzureBackendUrl = Server.Urls.First();
        }

        public static WebApplication Start(params string[] args)
        {
            var server = Backend.Program.Create(args.Concat(new[] { "--urls", "http://127.0.0.1:0" }).ToArray());
            server.StartAsync().Wait();
            return server;
        }

        public static void WaitIdle(BaseViewModel viewModel)
        {
            Thread.Sleep(50);
            // Waits at most 200 × 50 ms, about 10 s; the first sleep gives a command that has just
            // started time to set IsBusy.
            for (int i = 0; i < 200 && viewModel.IsBusy; i++)
                Thread.Sleep(50);
        }

        public static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var e in new[] { child }.Concat(Descendants(child)))
                    yield return e;
        }

        public void Dispose()
        {
            Server.StopAsync().Wait();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
