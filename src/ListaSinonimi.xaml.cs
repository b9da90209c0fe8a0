/*
 * Shows dictionary entries (Sinonimo rows) in a grouped ListView in one of three modes, held in
 * the static status field: every entry, favourites, or history. Each filter handler sets status,
 * calls GestisciCambioFiltri to reset the labels, spinner and delete button, then queries the
 * SQLite connection and binds a new ItemsSource. The full list is read once from 26 per-letter
 * tables and cached in a static field, so later pages reuse it. Favourites and history are JSON
 * arrays of identifiers stored in Risorse, and each identifier's row is fetched from the table
 * named by its first character.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace SelnoTra
{
    public partial class ListaSinonimi : ContentPage
    {
        private SQLite.SQLiteAsyncConnection _connection;
        /// <summary>
        /// Holds the result of the latest per-letter query. Only FiltroTutti uses it.
        /// </summary>
        private List<Sinonimo> sinonimi;

        /// <summary>
        /// Identifiers parsed from Risorse.Preferiti. This is replaced on every favourites load.
        /// </summary>
        private static List<String> _preferiti;
        /// <summary>
        /// Identifiers parsed from Risorse.Cronologia. This is an empty list when the stored string
        /// is blank.
        /// </summary>
        private static List<String> _cronologia;
        /// <summary>
        /// Because this is static, it survives across page instances, so a new page opens in the
        /// last mode used. Any value other than 1 or 2 falls through to the full list.
        /// </summary>
        public static int status; //0 Tutti, 1 Preferiti, 2 Cronologia

        /// <summary>
        /// The 26 letter groups with all entries. This is built on the first FiltroTutti call and
        /// reused by every later call and page instance.
        /// </summary>
        private static ObservableCollection<AlphabeticGroup> _alphaGroupTutti;
        public ListaSinonimi()
        {
            InitializeComponent();


            // This is obtained before any filter runs, because every filter queries it.
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
            // Enables Android fast scrolling on the grouped list.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ListView.SetIsFastScrollEnabled(paroleListView.On<Xamarin.Forms.PlatformConfiguration.Android>(), true);
            nessunPreferito.IsVisible = false;

            // The handlers are called directly with null sender and args, which they never read.
            switch (status)
            {
                case 1:
                    FiltroPreferiti(null, null);
                    break;
                case 2:
                    FiltroCronologia(null, null);
                    break;
                default:
                    FiltroTutti(null, null);
                    break;
            }
        }

        #region Overrides

        /// <summary>
        /// Favourites and history are reloaded on every appearance, so the lists reflect the
        /// currently stored values. The full list is not reloaded, because its cached groups stay
        /// bound.
        /// </summary>
        protected override void OnAppearing()
        {
            nessunPreferito.IsVisible = false;

            switch (status)
            {
                case 1:
                    FiltroPreferiti(null, null);
                    break;
                case 2:
                    FiltroCronologia(null, null);
                    break;
            }
            base.OnAppearing();
        }

        #endregion

        #region UI Events

        async void LemmaSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this event again with a null item,
            // which this check ignores.
            if (e.SelectedItem == null)
                return;

            Sinonimo lemma = e.SelectedItem as Sinonimo;
            await Navigation.PushAsync(new DettaglioSinonimo(lemma, false));
            // Clearing the selection lets the same row be tapped again after returning.
            paroleListView.SelectedItem = null;
        }

        async void FiltroTutti(object sender, EventArgs e)
        {
            status = 0;

            GestisciCambioFiltri();

            // The first call fills the cache by awaiting one query per letter, in order from A to
            // Z.
            if (_alphaGroupTutti == null)
            {
                _alphaGroupTutti = new ObservableCollection<AlphabeticGroup> {
                    new AlphabeticGroup("A", "A"),
                    new AlphabeticGroup("B", "B"),
                    new AlphabeticGroup("C", "C"),
                    new AlphabeticGroup("D", "D"),
                    new AlphabeticGroup("E", "E"),
                    new AlphabeticGroup("F", "F"),
                    new AlphabeticGroup("G", "G"),
                    new AlphabeticGroup("H", "H"),
                    new AlphabeticGroup("I", "I"),
                    new AlphabeticGroup("J", "J"),
                    new AlphabeticGroup("K", "K"),
                    new AlphabeticGroup("L", "L"),
                    new AlphabeticGroup("M", "M"),
                    new AlphabeticGroup("N", "N"),
                    new AlphabeticGroup("O", "O"),
                    new AlphabeticGroup("P", "P"),
                    new AlphabeticGroup("Q", "Q"),
                    new AlphabeticGroup("R", "R"),
                    new AlphabeticGroup("S", "S"),
                    new AlphabeticGroup("T", "T"),
                    new AlphabeticGroup("U", "U"),
                    new AlphabeticGroup("V", "V"),
                    new AlphabeticGroup("W", "W"),
                    new AlphabeticGroup("X", "X"),
                    new AlphabeticGroup("Y", "Y"),
                    new AlphabeticGroup("Z", "Z")
                };


                foreach (var letter in _alphaGroupTutti)
                {
                    // The letter is interpolated as the table name, since SQL parameters cannot
                    // bind identifiers.
                    sinonimi = await _connection.QueryAsync<Sinonimo>($"select * from {letter.Lettera}");

                    // The rows go into the group at the index that Metodi.ConvertiLetteraAIndice
                    // returns for the letter's first character.
                    int i = Metodi.ConvertiLetteraAIndice(letter.Lettera[0]);
                    foreach (var s in sinonimi)
                        _alphaGroupTutti[i].Add(s);
                }

                // A filter chosen while the tables were read keeps its own list; the filled cache
                // serves the next time.
                if (status != 0)
                    return;

                // The list is bound only after all 26 tables are read, so the spinner started by
                // GestisciCambioFiltri stays visible until then.
                paroleListView.ItemsSource = _alphaGroupTutti;
                paroleListView.IsVisible = true;
                preloader.IsRunning = false;
                preloader.IsVisible = false;
            }
            else
            {
                paroleListView.ItemsSource = _alphaGroupTutti;
                paroleListView.IsVisible = true;
                preloader.IsRunning = false;
                preloader.IsVisible = false;
            }
        }
        async void FiltroPreferiti(object sender, EventArgs e)
        {
            status = 1;

            GestisciCambioFiltri();

            // A blank or whitespace string means there are no favourites. In that case only the
            // empty label is shown, and the list stays hidden from GestisciCambioFiltri.
            if (String.IsNullOrWhiteSpace(Risorse.Preferiti))
            {
                nessunPreferito.IsVisible = true;
            }
            else
            {
                // A fresh set of groups is built on each call, so removed favourites disappear.
                var alphaGroupPreferiti = new ObservableCollection<AlphabeticGroup> {
                    new AlphabeticGroup("A", "A"),
                    new AlphabeticGroup("B", "B"),
                    new AlphabeticGroup("C", "C"),
                    new AlphabeticGroup("D", "D"),
                    new AlphabeticGroup("E", "E"),
                    new AlphabeticGroup("F", "F"),
                    new AlphabeticGroup("G", "G"),
                    new AlphabeticGroup("H", "H"),
                    new AlphabeticGroup("I", "I"),
                    new AlphabeticGroup("J", "J"),
                    new AlphabeticGroup("K", "K"),
                    new AlphabeticGroup("L", "L"),
                    new AlphabeticGroup("M", "M"),
                    new AlphabeticGroup("N", "N"),
                    new AlphabeticGroup("O", "O"),
                    new AlphabeticGroup("P", "P"),
                    new AlphabeticGroup("Q", "Q"),
                    new AlphabeticGroup("R", "R"),
                    new AlphabeticGroup("S", "S"),
                    new AlphabeticGroup("T", "T"),
                    new AlphabeticGroup("U", "U"),
                    new AlphabeticGroup("V", "V"),
                    new AlphabeticGroup("W", "W"),
                    new AlphabeticGroup("X", "X"),
                    new AlphabeticGroup("Y", "Y"),
                    new AlphabeticGroup("Z", "Z")
                };

                // Each identifier's first character picks the table, and the identifier is matched
                // against column li. For example, "abc" runs select * from a where li = 'abc'.
                _preferiti = JsonConvert.DeserializeObject<List<String>>(Risorse.Preferiti);
                List<Sinonimo> preferitiList = new List<Sinonimo>();
                foreach (var s in _preferiti)
                {
                    List<Sinonimo> preferiti = await _connection.QueryAsync<Sinonimo>($"select * from {s[0]} where li = ?", s);
                    // Only the first matching row is kept.
                    preferitiList.Add(preferiti[0]);
                }

                foreach (var s in preferitiList)
                {
                    // Grouping uses the first character of the row's lm value, not the identifier.
                    alphaGroupPreferiti[Metodi.ConvertiLetteraAIndice(s.lm[0])].Add(s);
                }

                paroleListView.ItemsSource = alphaGroupPreferiti;
                paroleListView.IsVisible = true;
            }

            preloader.IsRunning = false;
            preloader.IsVisible = false;
        }
        async void FiltroCronologia(object sender, EventArgs e)
        {
            status = 2;

            GestisciCambioFiltri();

            // This collects the history rows in display order.
            ObservableCollection<Sinonimo> cronologiaList = new ObservableCollection<Sinonimo>();

            if (String.IsNullOrWhiteSpace(Risorse.Cronologia))
            {
                // A blank history resets _cronologia and shows the empty label instead of the
                // list.
                _cronologia = new List<string>();
                nessunCronologia.IsVisible = true;
            }
            else
            {
                _cronologia = JsonConvert.DeserializeObject<List<String>>(Risorse.Cronologia);

                foreach (var l in _cronologia)
                {
                    List<Sinonimo> cronologiaL = await _connection.QueryAsync<Sinonimo>($"select * from {l[0]} where li = ?", l);
                    // Inserting at index 0 reverses the stored order. A stored ["x","y","z"] is
                    // shown as z, y, x.
                    cronologiaList.Insert(0, cronologiaL[0]);
                }

                // History is shown as one group, titled "Cronologia" with the short name "Cron".
                var alphaGroupCronologia = new ObservableCollection<AlphabeticGroup>
                {
                    new AlphabeticGroup("Cronologia", "Cron"),
                };

                foreach (var s in cronologiaList)
                {
                    alphaGroupCronologia[0].Add(s);
                }
                paroleListView.ItemsSource = alphaGroupCronologia;
                paroleListView.IsVisible = true;
            }

            preloader.IsRunning = false;
            preloader.IsVisible = false;
        }

        private void GestisciCambioFiltri()
        {
            // A new delete button is created on each call. It is only attached in modes 1 and 2.
            ToolbarItem cancella = new ToolbarItem
            {
                Command = new Command(() => CancellaCronologiaOPreferiti(null, null)),
                Icon = "baseline_delete_black_24.png",
                Order = ToolbarItemOrder.Primary
            };

            nessunPreferito.IsVisible = false;
            nessunCronologia.IsVisible = false;
            // The list stays hidden until the chosen filter binds its data.
            paroleListView.IsVisible = false;

            // The spinner is restarted only for the full list. The other modes just stop it when
            // they finish.
            if (status == 0)
            {
                preloader.IsRunning = true;
                preloader.IsVisible = true;
            }

            // The XAML declares three toolbar items, at indexes 0 to 2. Anything at index 3 is a
            // delete button from an earlier call, and removing it keeps at most one.
            if (ToolbarItems.Count > 3)
                ToolbarItems.RemoveAt(3);

            if (status == 1 || status == 2)
                ToolbarItems.Add(cancella);
        }
        /// <summary>
        /// In modes 1 and 2, this asks for confirmation, clears the stored JSON, and reruns the
        /// matching filter, which then shows the empty label. In mode 0 it does nothing.
        /// </summary>
        private async void CancellaCronologiaOPreferiti(object sender, EventArgs e)
        {
            switch (status)
            {
                case 1:
                    if (await DisplayAlert("Conferma", "Cancella i preferiti", "Si", "No"))
                    {
                        Risorse.Preferiti = "";
                        FiltroPreferiti(null, null);
                    }
                    break;

                case 2:
                    if (await DisplayAlert("Conferma", "Cancella la cronologia", "Si", "No"))
                    {
                        Risorse.Cronologia = "";
                        FiltroCronologia(null, null);
                    }
                    break;
            }

        }
        #endregion
    }
}
