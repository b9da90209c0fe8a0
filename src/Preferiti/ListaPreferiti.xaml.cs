/*
 * Lists the favourite entries. Each time the page appears, it reloads all rows from table a and
 * keeps those whose li value is in the id list from Risorse.Preferiti. Tapping a row pushes its
 * detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelnoTra.Modelli;
using Newtonsoft.Json;

namespace SelnoTra.Preferiti
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaPreferiti : ContentPage
    {
        SQLiteAsyncConnection _connection;
        ObservableCollection<Sinonimo> _sinonimiPreferiti;
        List<String> _pref;

        public ListaPreferiti()
        {
            InitializeComponent();
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();

        }

        protected async override void OnAppearing()
        {
            var sinonimi = await _connection.QueryAsync<Sinonimo>("select * from a");
            _pref = JsonConvert.DeserializeObject<List<String>>(Risorse.Preferiti) ?? new List<String>();
            // For example, with Risorse.Preferiti set to ["12","40"], only rows whose li is "12"
            // or "40" survive, in query order; with nothing stored, none does.
            List<Sinonimo> sinonimiFiltrati = sinonimi.Where(s => _pref.Contains(s.li)).ToList();
            _sinonimiPreferiti = new ObservableCollection<Sinonimo>(sinonimiFiltrati);
            paroleListView.ItemsSource = _sinonimiPreferiti;
            base.OnAppearing();
        }



        async void LemmaSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            Sinonimo selectedLemma = e.SelectedItem as Sinonimo;
            await Navigation.PushAsync(new DettaglioSinonimo(selectedLemma,false));

            // Clearing the selection lets the same row be tapped again. It re-raises ItemSelected
            // with null, which the guard above ignores.
            paroleListView.SelectedItem = null;



        }


    }
}
