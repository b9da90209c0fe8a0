/*
 * Hosts the side drawer and swaps the detail pane to match the tapped entry. The constructor
 * builds the drawer entries, binds them to the XAML list and reads the favourites JSON from the
 * application properties. DrawerMenuItemClicked maps each entry title to a new page wrapped in a
 * NavigationPage. The list, favourites and history entries share one tab page and differ only by
 * the static ListaSinonimi.status value set just before it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelnoTra.Geosinonimi;
using SelnoTra.Modelli;
using SelnoTra.HomeTabs;
using Newtonsoft.Json;

namespace SelnoTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainScreen : MasterDetailPage
    {
        public List<DrawerMenuItem> DrawerMenuList { get; set; }

        /// <summary>
        /// This string is both the application-properties key for the favourites JSON and the
        /// drawer title matched in DrawerMenuItemClicked, so changing it renames the menu entry and
        /// the stored key together.
        /// </summary>
        private const string PreferitiKey = "Preferiti";
        public string Preferiti
        {
            get
            {
                // Returns an empty string when nothing has been saved yet, which the constructor
                // treats as no favourites.
                if (Application.Current.Properties.ContainsKey(PreferitiKey))
                {
                    return Application.Current.Properties[PreferitiKey].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Expected to hold a JSON array of id strings, the shape the constructor
                // deserializes.
                Application.Current.Properties[PreferitiKey] = value;
            }
        }

        public MainScreen()
        {
            InitializeComponent();
            MyGCCollectClass.Main();


            DrawerMenuList = new List<DrawerMenuItem>()
            {
                new DrawerMenuItem(){Title = "Home",  Icon = "ic_home_24px.png"},
                new DrawerMenuItem(){Title = "Cerca", Icon = "ic_search_24px.png"},
                new DrawerMenuItem(){Title = "Elenco", Icon="ic_list_black_24dp.png"},
                new DrawerMenuItem(){Title = PreferitiKey, Icon="ic_star_border_black_24dp.png"},
                new DrawerMenuItem(){Title = "Cronologia", Icon="ic_history_black_24dp.png"},
                new DrawerMenuItem(){Title = "Geosinonimi", Icon="ic_geo_24px.png"},
                new DrawerMenuItem(){Title = "Info", Icon="ic_info_24px.png"},
            };


            // Each entry renders through the XAML template's Icon and Title bindings.
            navigationDrawerList.ItemsSource = DrawerMenuList;

            NavigationPage.SetTitleIcon(this, "icon.png");

            var listaPreferiti = new List<string> ();

            // A non-empty value that is not valid JSON makes DeserializeObject throw inside the
            // constructor. A JSON literal null yields null, which the check below skips.
            if (!string.IsNullOrWhiteSpace (Preferiti)) {
                listaPreferiti = JsonConvert.DeserializeObject<List<string>> (Preferiti);
                if (listaPreferiti != null && listaPreferiti.Any()){
                    foreach(var id in listaPreferiti){
                        Console.WriteLine(id);
                    }
                }
            }


            BindingContext = Application.Current;
        }

        private void DrawerMenuItemClicked(object sender, SelectedItemChangedEventArgs e)
        {

            var item = e.SelectedItem as DrawerMenuItem;
            Page p = null;
            // Every tap builds a new page, so a previously shown detail page keeps no state. A
            // title matching no case leaves Detail unchanged, but the drawer still closes.
            switch (item.Title)
            {
                case "Home":
                    {
                        // Index 0 is also the detail page the XAML sets at startup.
                        Page page = new HomeTabs.HomeTab(0);
                        Detail = new NavigationPage(page);
                        break;
                    }

                case "Cerca":
                    {
                        Page page = new HomeTabs.HomeTab(1);
                        Detail = new NavigationPage(page);
                        break;
                    }

                case "Elenco":
                    {
                         // Elenco, Preferiti and Cronologia all open tab index 2. The status value
                         // written first (0, 1 or 2) is the only difference between them.
                         ListaSinonimi.status = 0;
                         Page page = new HomeTabs.HomeTab(2);
                        Detail = new NavigationPage(page);
                        break;
                    }
                case PreferitiKey:
                    {
                        ListaSinonimi.status = 1;
                         Page page = new HomeTabs.HomeTab(2);
                        Detail = new NavigationPage(page);
                        break;
                    }
                case "Cronologia":
                    {
                        ListaSinonimi.status = 2;
                        Page page = new HomeTabs.HomeTab(2);
                        Detail = new NavigationPage(page);
                        break;
                    }
                case "Geosinonimi":
                    {
                        p = new GeosinonimiHomeTabs();
                        Detail = new NavigationPage(p);
                        break;
                    }
                case "Info":
                    {
                        p = new InfoPage();
                        Detail = new NavigationPage(p);
                        break;
                    }
            }
            // Closes the drawer so the new detail page is visible.
            IsPresented = false;
        }
    }
}
