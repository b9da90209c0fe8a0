/*
 * Stand-in for the Xamarin.Forms platform that hosts the app on a phone: no renderer and no
 * device, only what the app's own code needs to run. It sets the platform services, the phone
 * idiom and the services `new Application` asks DependencyService for, answers each alert with its
 * accept button (printing its title and message), and, as a renderer would, enables the pages on
 * screen and sends them appearing and disappearing as the detail, tab, navigation and modal stacks
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessForms
{
    public static class HeadlessPlatform
    {
        static readonly object alertSubscriber = new object();
        static readonly HashSet<Page> hooked = new HashSet<Page>();
        static List<Page> shown = new List<Page>();
        static Application app;

        /// <summary>The page on screen: the top modal page, or else the main page, followed down
        /// through the drawer's detail, the navigation stack and the current tab.</summary>
        public static Page CurrentPage => shown.LastOrDefault();

        /// <summary>Sets up the platform, with the calling thread as the phone's main thread.</summary>
        public static void Init()
        {
            MainLoop.Instance.Enter();
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("Alert: " + alert.Title + " - " + alert.Message + " [" + (alert.Accept ?? alert.Cancel) + "]");
                alert.SetResult(true);
            });
        }

        /// <summary>Runs what is queued for the main thread until the condition holds; false if it
        /// still does not after the timeout.</summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout) => MainLoop.Instance.RunUntil(condition, timeout);

        /// <summary>Shows the app's main page and sends it start, as a platform head does.</summary>
        public static void Start(Application application)
        {
            app = application;
            hooked.Clear();
            shown = new List<Page>();
            app.ModalPushed += (s, e) => Refresh();
            app.ModalPopped += (s, e) => Refresh();
            Refresh();
            app.SendStart();
        }

        static void Refresh()
        {
            var chain = new List<Page>();
            var page = app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage;
            while (page != null)
            {
                chain.Add(page);
                Hook(page);
                page = page is MasterDetailPage drawer ? drawer.Detail
                    : page is NavigationPage navigation ? navigation.CurrentPage
                    : page is TabbedPage tabs ? tabs.CurrentPage
                    : null;
            }
            foreach (var gone in shown.Except(chain).Reverse())
                gone.SendDisappearing();
            shown = chain;
            foreach (var visible in chain)
                visible.IsPlatformEnabled = true;
            foreach (var visible in chain)
                visible.SendAppearing();
        }

        static void Hook(Page page)
        {
            if (!hooked.Add(page))
                return;
            switch (page)
            {
                case MasterDetailPage drawer:
                    drawer.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(MasterDetailPage.Detail)) Refresh(); };
                    break;
                case NavigationPage navigation:
                    navigation.Pushed += (s, e) => Refresh();
                    navigation.Popped += (s, e) => Refresh();
                    navigation.PoppedToRoot += (s, e) => Refresh();
                    break;
                case TabbedPage tabs:
                    tabs.CurrentPageChanged += (s, e) => Refresh();
                    break;
            }
        }
    }
}
