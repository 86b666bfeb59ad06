// Stand-in for the phone: starts the app, shows the page on top as text and takes typed touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using PiracyAttacks;
using PiracyAttacks.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace PhoneHost
{
    static class Program
    {
        static readonly List<Action> touches = new List<Action>();
        static readonly object alerts = new object();

        /// <summary>
        /// The first argument, when given, is the backend's address.
        /// </summary>
        static void Main(string[] args)
        {
            Phone.Init();
            if (args.Length > 0)
                App.AzureBackendUrl = args[0];
            MessagingCenter.Subscribe<Page, AlertArguments>(alerts, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"alert: {alert.Title}: {alert.Message}");
                Console.WriteLine("  buttons: " + string.Join(", ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)));
                // Every alert is answered at once, with accept when it has an accept button, where
                // on a phone the alert waits for a tap.
                alert.SetResult(alert.Accept != null);
            });

            var app = new App();
            // The main page is on screen too, so alerts that the view models raise on it show.
            ((IVisualElementController)app.MainPage).IsPlatformEnabled = true;
            app.SendStart();
            Page shown = null;
            while (true)
            {
                var top = Top(app.MainPage);
                if (top != shown)
                {
                    shown?.SendDisappearing();
                    // What a renderer does: the page is on screen, so its held alerts may show.
                    ((IVisualElementController)(shown = top)).IsPlatformEnabled = true;
                    top.SendAppearing();
                }
                WaitIdle(top);
                Show(app.MainPage, top);

                var line = Console.ReadLine();
                if (line == null || line.Trim() == "q")
                    return;
                if (int.TryParse(line, out var number) && number > 0 && number <= touches.Count)
                {
                    touches[number - 1]();
                    Thread.Sleep(100);
                }
            }
        }

        static Page Top(Page page) => page is IPageContainer<Page> container && container.CurrentPage != null ? Top(container.CurrentPage) : page;

        static void WaitIdle(Page page)
        {
            var viewModel = page.BindingContext as BaseViewModel;
            for (int i = 0; i < 600 && viewModel != null && viewModel.IsBusy; i++)
                Thread.Sleep(50);
        }

        static void Show(Page root, Page top)
        {
            touches.Clear();
            Console.WriteLine();
            if (root is TabbedPage tabs)
                foreach (var tab in tabs.Children)
                    Touch("", (tab == tabs.CurrentPage ? "tab (*) " : "tab ( ) ") + tab.Title, () => tabs.CurrentPage = tab);
            if (top.Navigation.NavigationStack.Count > 1)
                Touch("", "back", () => top.Navigation.PopAsync());
            Console.WriteLine("== " + top.Title + " ==");
            Walk(top, "");
        }

        static void Touch(string indent, string text, Action action)
        {
            touches.Add(action);
            Console.WriteLine($"{indent}[{touches.Count}] {text}");
        }

        static void Line(string indent, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
                Console.WriteLine(indent + "    " + text.Replace("\n", "\n" + indent + "    "));
        }

        /// <summary>
        /// Prints an element and what it holds; a ListView's rows are drawn through its ItemTemplate.
        /// </summary>
        static void Walk(Element element, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    Line(indent, label.FormattedText == null ? label.Text : string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
                    return;
                case Button button:
                    // An icon font's glyph is shown as the font and the glyph's code.
                    var text = string.Concat(button.Text.Select(c => char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse ? $"[{button.FontFamily} {(int)c:x4}]" : c.ToString()));
                    Touch(indent, "button " + text, () => button.SendClicked());
                    return;
                case Image image:
                    var tap = image.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    var name = "image " + (image.Source as FileImageSource)?.File;
                    if (tap == null)
                        Line(indent, name);
                    else
                        Touch(indent, name, () => tap.SendTapped(image));
                    return;
                case Picker picker:
                    for (int i = 0; i < picker.Items.Count; i++)
                    {
                        var index = i;
                        Touch(indent, (i == picker.SelectedIndex ? "(*) " : "( ) ") + picker.Items[i], () => picker.SelectedIndex = index);
                    }
                    return;
                case Map _:
                    // A map prints as one placeholder line, where a phone draws the map.
                    Line(indent, "[map]");
                    return;
                case ListView list:
                    if (list.IsPullToRefreshEnabled)
                        Touch(indent, "pull to refresh", () => ((IListViewController)list).SendRefreshing());
                    foreach (var item in list.ItemsSource ?? new object[0])
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        Touch(indent, "row", () => list.SelectedItem = item);
                        Walk(cell.View, indent + "    ");
                    }
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, indent);
        }
    }
}
