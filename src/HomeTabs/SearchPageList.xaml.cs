/*
 * Searches a local SQLite synonyms database as the user types and records the words picked.
 * OnAppearing loads the recent list from Risorse.Recenti, and it must run before a selection
 * because LemmaSelected appends to that list. Each text change of two or more characters queries
 * the table named after the first character, binds the matches to the list and shows their count.
 * Picking a row saves the history as JSON and pushes the detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelnoTra.Modelli;

namespace SelnoTra.HomeTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPageList : ContentPage
    {

        List<Sinonimo> _sinonimi;
        SQLiteAsyncConnection _connection;
        List<string> _recenti;

        public SearchPageList()
        {
            InitializeComponent();
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
        }

        protected override void OnAppearing()
        {
            contatoreParoleInLista.IsVisible = false;
            searchBar.Focus();
            // An empty or blank stored history starts a new list; otherwise the JSON array written
            // by LemmaSelected is restored.
            if(string.IsNullOrWhiteSpace(Modelli.Risorse.Recenti)){
                _recenti = new List<string>();
            }else{
                _recenti = JsonConvert.DeserializeObject<List<string>>(Modelli.Risorse.Recenti);
                base.OnAppearing();
            }
            
            base.OnAppearing();
        }

        // Evento
        private async void SearchTextChanged(object sender, TextChangedEventArgs e){
            var lemma = e.NewTextValue;
            // With fewer than two characters the list and the counter are cleared, so no query
            // runs with an empty string.
            if (lemma.Length < 2)
            {
                contatoreParoleInLista.IsVisible = false;
                paroleListView.ItemsSource = null;
                return;
            }
           
            // Typing "cas" queries table c with the pattern "cas%", which matches headwords in lm
            // that begin with cas. Text whose first character is not a letter a-z names no table
            // and matches nothing; results for text that has changed meanwhile are dropped.
            var tabella = char.ToLowerInvariant(lemma[0]);
            _sinonimi = tabella >= 'a' && tabella <= 'z' ? await _connection.QueryAsync<Sinonimo>("select * from " + tabella + " where lm LIKE ?", lemma + "%") : new List<Sinonimo>();
            if (searchBar.Text != lemma)
                return;
            var sinonimiFiltrati = new List<Sinonimo>(_sinonimi);
            paroleListView.ItemsSource = sinonimiFiltrati;

            contatoreParoleInLista.IsVisible = true;
            contatoreParoleInLista.Text = sinonimiFiltrati.Count().ToString() + " risultati";
        }

        // EVENTO
        async void LemmaSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises this event again with null, and that call
            // returns here.
            if (e.SelectedItem == null)
                return;
            
            var selectedLemma = e.SelectedItem as Sinonimo;
            _recenti.Remove(selectedLemma.li);
            _recenti.Add(selectedLemma.li);
            string daSalvare = JsonConvert.SerializeObject(_recenti);
            Modelli.Risorse.Recenti = daSalvare;
            Console.WriteLine(daSalvare);
            
            await Navigation.PushAsync(new DettaglioSinonimo(selectedLemma, false));

            ((ListView)sender).SelectedItem = null;
        }

    }
}
