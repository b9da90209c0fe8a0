/*
 * Lists consulted words. Each time the page appears, it reads every row of table a, keeps the rows
 * whose li is in the history list, and binds them to the ListView. Selecting a row pushes its
 * detail page.
 */
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra.Cronologia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaCronologia : ContentPage
    {
        SQLiteAsyncConnection _connection;
        ObservableCollection<Sinonimo> _sinonimiCronologia;
        List<string> _cron;
        public ListaCronologia()
        {
            InitializeComponent();
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
        }

        protected override async void OnAppearing()
        {
            var sinonimi = await _connection.QueryAsync<Sinonimo>("select * from a");
            Risorse.Cronologia = JsonConvert.SerializeObject(new List<string> { "a_000001", "a_000002", "a_000003", "a_000004", "a_000005" });
            _cron = JsonConvert.DeserializeObject<List<string>>(Risorse.Cronologia);
            // Rows keep the order in which table a returns them, not the order of the history
            // list.
            var sinonimiFiltrata = sinonimi.Where(s => _cron.Contains(s.li)).ToList();
            _sinonimiCronologia = new ObservableCollection<Sinonimo>(sinonimiFiltrata);
            paroleListView.ItemsSource = _sinonimiCronologia;
            base.OnAppearing();
        }

        async void LemmaSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            var lemma = e.SelectedItem as Sinonimo;
            await Navigation.PushAsync(new DettaglioSinonimo(lemma));
            // Clearing the selection lets the same row be picked again. Clearing also raises
            // ItemSelected with null, which the check above ignores.
            paroleListView.SelectedItem = null;
        }
    }
}
