/*
 * Shows the recently looked-up words on the search tab and sends taps on to the search and detail
 * pages. The JSON text of recent words in Modelli.Risorse.Recenti decides, in both the constructor
 * and OnAppearing, whether the empty-list label shows or GetRecenti reloads rows from SQLite into
 * the static recentiList bound to the list view. Clearing the history blanks that text and the
 * list together.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra.HomeTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        ObservableCollection<String> _recenti;
        SQLiteAsyncConnection _connection;
        /// <summary>
        /// Static, so every SearchPage shares it, and each constructor replaces it with a new empty
        /// collection.
        /// </summary>
        static ObservableCollection<Sinonimo> recentiList;

        public SearchPage()
        {
            InitializeComponent();
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
            recentiList = new ObservableCollection<Sinonimo>();

            if (string.IsNullOrWhiteSpace(Modelli.Risorse.Recenti))
            {
                _recenti = new ObservableCollection<string>();
                nessunRecenti.IsVisible = true;
            }
            else
            {
                nessunRecenti.IsVisible = false;
                GetRecenti();
            }
        }

        /// <summary>
        /// Repeats the constructor's check so that changes to the stored text since the last show
        /// are picked up.
        /// </summary>
        protected override void OnAppearing()
        {
            if (string.IsNullOrWhiteSpace(Modelli.Risorse.Recenti))
            {
                _recenti = new ObservableCollection<string>();
                nessunRecenti.IsVisible = true;
            }
            else
            {
                nessunRecenti.IsVisible = false;
                GetRecenti();
            }
            base.OnAppearing();
        }

        async void GetRecenti()
        {
            // Reloads only when the serialized list differs from the stored text. Each word is
            // looked up in the table named by its first character, so "casa" is read from table c.
            // Its first row is inserted at index 0, so a stored ["a","b"] lists b above a. Each call
            // reads into a list of its own and only then refills the shared one, so the
            // constructor's and OnAppearing's calls add no rows twice.
            if (JsonConvert.SerializeObject(recentiList) != Modelli.Risorse.Recenti)
            {
                _recenti = JsonConvert.DeserializeObject<ObservableCollection<string>>(Modelli.Risorse.Recenti);
                var lista = new ObservableCollection<Sinonimo>();
                foreach (var word in _recenti)
                {
                    var q = await _connection.QueryAsync<Sinonimo>("select * from " + word[0] + " where li = ?", word);
                    lista.Insert(0, q[0]);
                }
                recentiList.Clear();
                foreach (var sinonimo in lista)
                    recentiList.Add(sinonimo);
                recentiListView.ItemsSource = recentiList;
            }
        }

        // metodo che apre la pagina in cui effettuare la ricerca
        async void SearchBarFocusHandler(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPageList());
        }

        // metodo che cancella tutte le ricerche recenti
        async void DeleteSearchHistory(object sender, EventArgs e)
        {
            //mostro un avviso
            if (await DisplayAlert("Conferma", "Cancella le ricerche recenti", "Si", "No"))
            {
                Modelli.Risorse.Recenti = "";
                recentiList.Clear();
                nessunRecenti.IsVisible = true;
            }
        }

        async void LemmaSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // quando non viene effettuato alcun tocco sull'oggetto
            if (e.SelectedItem == null)
            {
                return;
            }

            Sinonimo lemma = e.SelectedItem as Sinonimo;
            await Navigation.PushAsync(new DettaglioSinonimo(lemma, false)); // apro la pagina di dettaglio del sinonimo
            // Clearing the selection lets the same row be tapped again, and the null event this
            // raises is stopped by the check above.
            recentiListView.SelectedItem = null;
        }
    }
}
