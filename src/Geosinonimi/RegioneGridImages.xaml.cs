/*
 * Builds the page for one region by loading every word entry from an embedded JSON resource and
 * keeping only those that have a name for that region. It lays the kept entries out three per row
 * in the XAML grid, each as an image with its regional name over it. Regions are matched by
 * display name, so both switches in the constructor must list the same twenty names and map each
 * one to the same field. Tapping a tile looks the word up in the SQLite database by its id and
 * pushes a detail page with that word and its image path.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra.Geosinonimi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegioneGridImages : ContentPage
    {
        /// <summary>
        /// Full list parsed from the JSON resource by GenerateGrid; the constructor filters it into
        /// a separate list and leaves this one unfiltered.
        /// </summary>
        List<geoSinonimoJson> _lemmiRegionali;
        SQLiteAsyncConnection _connection;
        /// <summary>
        /// Prefix of embedded resource names; an entry with ImgPath "x.jpg" gets the resource
        /// "SelnoTra.Images.Grid.x.jpg".
        /// </summary>
        const string imageFolderPath = "SelnoTra.Images.Grid.";
        public RegioneGridImages(Regione regione)
        {
            InitializeComponent();
            // Resolved through DependencyService from the platform implementation of ISQLiteDb;
            // OnGridClicked uses this connection later for its lookup.
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();

            BindingContext = regione;
            // regione.Image is read as an embedded resource name, not as a file path.
            regioneImage.Source = ImageSource.FromResource(regione.Image);

            _lemmiRegionali = GenerateGrid();
            var listaFiltrata = new List<geoSinonimoJson>();

            //riempio il listaFiltrata con i lemmi delle regioni. Lo farò tramite uno switch di 20 case, uno per ogni regione
            //e per ogni case inserirò i lemmi di quella regione

            foreach (var item in _lemmiRegionali)
            {
                // An entry is kept only if its field for the chosen region is non-null. For
                // "Sicilia", an entry whose Sicilia field is null is skipped. A region name that
                // matches none of the cases adds nothing, so the grid stays empty.
                switch (regione.Name)
                {
                    case "Abruzzo":
                        if (item.Abruzzo is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Basilicata":
                        if (item.Basilicata is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Calabria":
                        if (item.Calabria is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Campania":
                        if (item.Campania is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Emilia-Romagna":
                        if (item.EmiliaRomagna is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Friuli-Venezia Giulia":
                        if (item.FriuliVeneziaGiulia is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Lazio":
                        if (item.Lazio is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Liguria":
                        if (item.Liguria is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Lombardia":
                        if (item.Lombardia is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Marche":
                        if (item.Marche is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Molise":
                        if (item.Molise is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Piemonte":
                        if (item.Piemonte is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Puglia":
                        if (item.Puglia is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Sardegna":
                        if (item.Sardegna is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Sicilia":
                        if (item.Sicilia is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Toscana":
                        if (item.Toscana is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Trentino-Alto Adige":
                        if (item.TrentinoAltoAdige is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Umbria":
                        if (item.Umbria is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Valle d'Aosta":
                        if (item.ValleAosta is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                    case "Veneto":
                        if (item.Veneto is null)
                            break;
                        else
                            listaFiltrata.Add(item);
                        break;
                }
            }

            //ora in base al campo regionale inserisco alla Grid con coordinate x,y l'immagine del lemma

            var i = 0; //rappresenta la colonna su cui porre l'immagine
            var j = 0;//rappresenta la riga
            // Only entries that passed the filter above reach this loop, so each one gets a tile.
            foreach (var lemma in listaFiltrata)
            {
                var regionale = "";
                // Reads the same field per region that the filter tested, so the name placed on
                // the tile is the non-null value that let this entry through.
                switch (regione.Name)
                {
                    case "Abruzzo":
                        regionale = lemma.Abruzzo;
                        break;
                    case "Basilicata":
                        regionale = lemma.Basilicata;
                        break;
                    case "Calabria":
                        regionale = lemma.Calabria;
                        break;
                    case "Campania":
                        regionale = lemma.Campania;
                        break;
                    case "Emilia-Romagna":
                        regionale = lemma.EmiliaRomagna;
                        break;
                    case "Friuli-Venezia Giulia":
                        regionale = lemma.FriuliVeneziaGiulia;
                        break;
                    case "Lazio":
                        regionale = lemma.Lazio;
                        break;
                    case "Liguria":
                        regionale = lemma.Liguria;
                        break;
                    case "Lombardia":
                        regionale = lemma.Lombardia;
                        break;
                    case "Marche":
                        regionale = lemma.Marche;
                        break;
                    case "Molise":
                        regionale = lemma.Molise;
                        break;
                    case "Piemonte":
                        regionale = lemma.Piemonte;
                        break;
                    case "Puglia":
                        regionale = lemma.Puglia;
                        break;
                    case "Sardegna":
                        regionale = lemma.Sardegna;
                        break;
                    case "Sicilia":
                        regionale = lemma.Sicilia;
                        break;
                    case "Toscana":
                        regionale = lemma.Toscana;
                        break;
                    case "Trentino-Alto Adige":
                        regionale = lemma.TrentinoAltoAdige;
                        break;
                    case "Umbria":
                        regionale = lemma.Umbria;
                        break;
                    case "Valle d'Aosta":
                        regionale = lemma.ValleAosta;
                        break;
                    case "Veneto":
                        regionale = lemma.Veneto;
                        break;
                }

                // The resource name is the folder prefix joined directly to the entry's own image
                // name, with no separator added.
                var imagePath = imageFolderPath + lemma.ImgPath; //il path dell'immagine è la costante più il path dell'immagine associata elle verbo

                //creo il widget
                var blockHeight = Metodi.getBlockHeight();
                // The height comes from Metodi.getBlockHeight, and AspectFill crops the picture to
                // fill that block rather than leaving bars around it.
                var widget = new Image
                {
                    HeightRequest = blockHeight,
                    Source = ImageSource.FromResource(imagePath),
                    Aspect = Aspect.AspectFill
                };
                // Each foreach iteration has its own lemma variable, so every tile's command
                // passes that tile's own Id and ImgPath, not the last entry's.
                widget.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => OnGridClicked(lemma.Id, lemma.ImgPath))
                });
                // An AbsoluteLayout is used so the label can sit over the image inside a single
                // grid cell.
                var layout = new AbsoluteLayout();
                // Proportional bounds (1,1,1,1) with AbsoluteLayoutFlags.All make the child span
                // the whole layout. Image and label therefore share one area, and the label, added
                // second, draws on top.
                layout.Children.Add(widget, new Rectangle(1, 1, 1, 1), AbsoluteLayoutFlags.All);
                // Text is centred horizontally and aligned to the bottom edge of the label's area,
                // with a dark, nearly opaque background.
                layout.Children.Add(new Label
                {
                    Text = regionale,
                    Margin = new Thickness(0),
                    TextColor = Color.WhiteSmoke,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.End,
                    BackgroundColor = Color.FromHex("2f2f2f"),
                    Opacity = 0.95
                }, new Rectangle(1, 1, 1, 1), AbsoluteLayoutFlags.All);
                //lo aggiungo alla Grid
                grid.Children.Add(layout, i, j);
                //mi preparo per la prossima volta
                i++; //incremento la colonna
                // After the third tile in a row, the next tile moves to column 0 of the next row.
                // Tiles 0, 1 and 2 go to (0,0), (1,0) and (2,0); the counter then reaches 3, so
                // tile 3 goes to (0,1) and tile 4 to (1,1).
                if (i is 3) //se supero la colonna col limite disponibile
                {
                    j++; //incremento la riga
                    i = 0;  //e torno alla prima colonna
                }
            }
        }

        /// <summary>
        /// The table is chosen by the id's first character, so an id beginning with "a" is looked
        /// up in table a, and the full id is bound to the ? parameter for column li. The query must
        /// return at least one row, because only the first one is taken.
        /// </summary>
        public async void OnGridClicked(string id, string imgPath)
        {
            var lemma = (await _connection.QueryAsync<Sinonimo>($"select * from {id[0]} where li = ?", id))[0];
            await Navigation.PushAsync(new DettaglioGeosinonimo(lemma, imgPath));
        }

        /// <summary>
        /// il metodo genera la list di oggetti da cui costruire la griglia
        /// </summary>
        private List<geoSinonimoJson> GenerateGrid()
        {
            //apro il flusso del json
            var assembly = typeof(RegioneGridImages).GetTypeInfo().Assembly;
            // The name must match an embedded resource; otherwise the stream is null and the
            // StreamReader constructor throws ArgumentNullException.
            Stream stream = assembly.GetManifestResourceStream("SelnoTra.sqldb.geoSinonimi.json");
            string text = "";
            using (var reader = new StreamReader(stream)) //leggo il json con uno streamreader
            {
                text = reader.ReadToEnd();
            }
            // Each element of the JSON array becomes one geoSinonimoJson, in the order of the
            // array, which is also the grid order.
            var items = JsonConvert.DeserializeObject<List<geoSinonimoJson>>(text); //carico il json nella lista
            return items;
        }
    }
}
