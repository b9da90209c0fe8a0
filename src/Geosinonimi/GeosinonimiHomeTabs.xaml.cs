/*
 * Lists the twenty regions, named as RegioneGridImages matches them. Selecting a region pushes its
 * grid of regional synonyms and then clears the selection.
 */
using System;
using System.Collections.Generic;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra.Geosinonimi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeosinonimiHomeTabs : ContentPage
    {
        /// <summary>
        /// The regions bound as the list's source, in alphabetical order with ids 1 to 20; each
        /// Name is matched by the region grid and by the tests that pick a region by name.
        /// </summary>
        List<Regione> _regioni;

        /// <summary>
        /// InitializeComponent must run before the list is built, because it creates the
        /// regioniList element that the constructor fills at the end.
        /// </summary>
        public GeosinonimiHomeTabs()
        {
            InitializeComponent();

            _regioni = new List<Regione>
            {
                new Regione { Id = 1, Name = "Abruzzo", Image = "abruzzo.png" },
                new Regione { Id = 2, Name = "Basilicata", Image = "basilicata.png" },
                new Regione { Id = 3, Name = "Calabria", Image = "calabria.png" },
                new Regione { Id = 4, Name = "Campania", Image = "campania.png" },
                new Regione { Id = 5, Name = "Emilia-Romagna", Image = "emiliaromagna.png" },
                new Regione { Id = 6, Name = "Friuli-Venezia Giulia", Image = "friuliveneziagiulia.png" },
                new Regione { Id = 7, Name = "Lazio", Image = "lazio.png" },
                new Regione { Id = 8, Name = "Liguria", Image = "liguria.png" },
                new Regione { Id = 9, Name = "Lombardia", Image = "lombardia.png" },
                new Regione { Id = 10, Name = "Marche", Image = "marche.png" },
                new Regione { Id = 11, Name = "Molise", Image = "molise.png" },
                new Regione { Id = 12, Name = "Piemonte", Image = "piemonte.png" },
                new Regione { Id = 13, Name = "Puglia", Image = "puglia.png" },
                new Regione { Id = 14, Name = "Sardegna", Image = "sardegna.png" },
                new Regione { Id = 15, Name = "Sicilia", Image = "sicilia.png" },
                new Regione { Id = 16, Name = "Toscana", Image = "toscana.png" },
                new Regione { Id = 17, Name = "Trentino-Alto Adige", Image = "trentinoaltoadige.png" },
                new Regione { Id = 18, Name = "Umbria", Image = "umbria.png" },
                new Regione { Id = 19, Name = "Valle d'Aosta", Image = "valleaosta.png" },
                new Regione { Id = 20, Name = "Veneto", Image = "veneto.png" }
            };
            // The ListView shows this same List instance, so regions added to _regioni later would
            // not appear without a new ItemsSource.
            regioniList.ItemsSource = _regioni;
        }

        /// <summary>
        /// Runs on each selection change, including the one that the last line causes itself.
        /// </summary>
        private async void RegioneSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with no item.
            if (e.SelectedItem == null)
                return;

            // The grid page gets the selected item cast to Regione, or null if the list ever held
            // another type. Awaiting the push first means the selection is cleared only once the
            // grid page is on the stack.
            await Navigation.PushAsync(new RegioneGridImages(e.SelectedItem as Regione));

            // A ListView raises no selection event for the item already selected, so without this
            // reset, going back and tapping the same region again would open nothing.
            regioniList.SelectedItem = null;
        }
    }
}
