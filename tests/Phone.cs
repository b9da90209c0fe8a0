// Drives the app as a person would, through the headless platform: each test starts it afresh in
// a data folder of its own, and waits for what the pages load in the background.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using HeadlessForms;
using SelnoTra;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelnoTra.Tests
{
    /// <summary>
    /// Helpers for driving the app in tests. Most of them are extension methods that find a page's
    /// views by name and raise the events that a touch or a renderer would raise.
    /// </summary>
    static class Phone
    {
        /// <summary>
        /// Root folder for the data folders. Each Start with freshData creates a subfolder named by
        /// a new GUID.
        /// </summary>
        static readonly string DataFolders = Path.Combine(Path.GetTempPath(), "selnotra-tests");

        /// <summary>
        /// Deletes the root once, before Phone is first used in a run, so the run starts with no
        /// folders from earlier runs.
        /// </summary>
        static Phone()
        {
            if (Directory.Exists(DataFolders))
                Directory.Delete(DataFolders, true);
        }

        /// <summary>
        /// With freshData false, XDG_DATA_HOME keeps the folder from the previous Start, so the new
        /// app finds the data the last one left. The variable is set before Init and before the App
        /// is created.
        /// </summary>
        public static App Start(bool freshData = true)
        {
            Settle(); // what an earlier test left running ends with its app
            if (freshData)
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataFolders, Guid.NewGuid().ToString("N")));
            HeadlessPlatform.Init();
            var app = new App();
            HeadlessPlatform.Start(app);
            return app;
        }

        public static Page Current => HeadlessPlatform.CurrentPage;

        /// <summary>
        /// Waits up to ten seconds for the current page to be a T and returns it cast to T. If that
        /// doesn't happen, the test fails.
        /// </summary>
        public static T Shows<T>() where T : Page
        {
            Until(() => Current is T);
            return (T)Current;
        }

        /// <summary>
        /// RunUntil runs the main thread until the condition is true or ten seconds pass. A false
        /// result fails the test, and the message names the current page.
        /// </summary>
        public static void Until(Func<bool> condition) =>
            Assert.True(HeadlessPlatform.RunUntil(condition, TimeSpan.FromSeconds(10)), "timed out on " + Current);

        /// <summary>Lets the main thread run what comes in for a moment, for what must not change.</summary>
        public static void Settle() => HeadlessPlatform.RunUntil(() => false, TimeSpan.FromMilliseconds(300));

        public static T View<T>(this Page page, string name) => page.FindByName<T>(name);

        /// <summary>
        /// Expects MainPage to be a MainScreen. It taps the drawer row whose title matches the
        /// entry, and First throws if no entry has that title.
        /// </summary>
        public static void Open(this App app, string drawerEntry)
        {
            var screen = (MainScreen)app.MainPage;
            screen.FindByName<ListView>("navigationDrawerList").Pick(screen.DrawerMenuList.First(item => item.Title == drawerEntry));
        }

        /// <summary>Taps the row of an item, as the list's renderer reports it.</summary>
        public static void Pick(this ListView list, object item)
        {
            // The rows of ItemsSource are plain items, or groups when grouping is enabled.
            var rows = list.ItemsSource.Cast<object>().ToList();
            if (!list.IsGroupingEnabled)
            {
                list.NotifyRowTapped(0, rows.IndexOf(item));
                return;
            }
            // Finds the group that holds the item and then its index inside that group. For
            // example, with [[a,b],[c]], item c becomes section 1, row 0.
            var group = rows.FindIndex(row => ((IEnumerable)row).Cast<object>().Contains(item));
            list.NotifyRowTapped(group, ((IEnumerable)rows[group]).Cast<object>().ToList().IndexOf(item));
        }

        /// <summary>
        /// PopAsync is not awaited, so callers wait for the next page with Shows or Until.
        /// </summary>
        public static void Back() => Current.Navigation.PopAsync();

        public static void Click(this Page page, string toolbarText) =>
            ((IMenuItemController)page.ToolbarItems.First(item => item.Text == toolbarText)).Activate();

        public static void Tap(this View view) =>
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        /// <summary>
        /// Sends one pan start, a single update carrying the whole offset (x, y), and the
        /// completion, all with gesture id 1.
        /// </summary>
        public static void Swipe(this View view, double x, double y)
        {
            IPanGestureController pan = view.GestureRecognizers.OfType<PanGestureRecognizer>().First();
            pan.SendPanStarted(view, 1);
            pan.SendPan(view, x, y, 1);
            pan.SendPanCompleted(view, 1);
        }

        public static Sinonimo Entry(this Page page) => (Sinonimo)page.BindingContext;

        /// <summary>
        /// The browser's Source must be an HtmlWebViewSource, or the cast throws.
        /// </summary>
        public static string Html(this Page page) => ((HtmlWebViewSource)page.View<WebView>("browser").Source).Html;

        /// <summary>
        /// Raises Navigating as a tapped link would, with the browser's current source and the
        /// target url.
        /// </summary>
        public static void Follow(this Page page, string url)
        {
            var browser = page.View<WebView>("browser");
            ((IWebViewController)browser).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, browser.Source, url));
        }

        /// <summary>
        /// Console.Out is restored in finally even if the action throws. Only what the action
        /// writes in the meantime is returned.
        /// </summary>
        public static string Output(Action action)
        {
            var saved = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { action(); } finally { Console.SetOut(saved); }
            return output.ToString();
        }
    }
}
