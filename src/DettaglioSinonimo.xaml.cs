/*
 * Code-behind for the entry detail page: it turns the entry's marked-up text into HTML for the
 * WebView, then handles favourites, history, text size, swipes and link taps. The constructor does
 * all setup in order: it reads favourites, converts the <S…S> and <E…E> markers to bold and
 * italic, and wraps "v." cross-references in links. It then adds an embedded script and the CSS,
 * checks the embedded regional-synonym list and logs the visit. Moving to a neighbouring entry, by
 * horizontal swipe or through the fixed previous/next URLs caught in browser_Navigating, derives a
 * new li from the current one and replaces this page with a fresh one. Text-size changes rebuild
 * the whole HTML from the stored lemmaHTML and js, and persist the sizes in Risorse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Plugin.Toast;
using SQLite;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioSinonimo : ContentPage
    {
        /// <summary>
        /// A single source object is reused: every rebuild reassigns its Html and sets it on the
        /// WebView again, so the WebView reloads.
        /// </summary>
        HtmlWebViewSource htmlSource = new HtmlWebViewSource();
        /// <summary>
        /// Key under Application.Current.Properties where favourites are kept as a JSON array of li
        /// strings.
        /// </summary>
        string PreferitiKey = "Preferiti";
        List<String> pref;
        /// <summary>
        /// Body text size in CSS pixels, seeded from the persisted Risorse value and changed in
        /// steps of 2.
        /// </summary>
        double fontSize = Risorse.DettaglioSinonimoTextSize;
        /// <summary>
        /// HTML of the entry body, built once by the constructor and reused by every rebuild, so
        /// the regex conversion never reruns.
        /// </summary>
        string lemmaHTML = "";
        /// <summary>
        /// Gesture state shared across handler calls: totalX and totalY hold the last Running
        /// offset of the two pans, and totalScale the pinch's scale so far.
        /// </summary>
        double totalX, totalY, totalScale;

        string CSS;
        string js;
        string htmlValue;

        /// <summary>
        /// Reading gives an empty string when the key is absent; writing stores the JSON string
        /// under PreferitiKey.
        /// </summary>
        public string Preferiti
        {
            get
            {
                if (Application.Current.Properties.ContainsKey(PreferitiKey))
                    return Application.Current.Properties[PreferitiKey].ToString();
                else
                    return "";
            }
            set
            {
                Application.Current.Properties[PreferitiKey] = value;
            }
        }

        public DettaglioSinonimo(Sinonimo lemma, bool modalBack = false) 
        {
            if (lemma == null)
            {
                throw new ArgumentNullException();
            }

            BindingContext = lemma;
            InitializeComponent();

            // Newtonsoft returns null for an empty string, which is what is read when no
            // favourites were saved, hence the fallback.
            pref = JsonConvert.DeserializeObject<List<String>>(Preferiti);
            if (pref == null)
                pref = new List<string>();

            if (pref.Contains(lemma.li))
            { Preferito.Icon = "star_gold.png"; }

            // modalBack marks the page as shown modally, so the close button is shown and, further
            // down, the regional-synonyms bar stays hidden.
            if (modalBack)
                buttonChiudiPopup.IsVisible = true;

            #region convertire struttura testuale lemma
            //rimuovo carattere iniziale
            string testoLemma = lemma.ld;
            // Drops the first character of ld; ld must hold at least one character or Remove
            // throws.
            testoLemma = testoLemma.Remove(0, 1);

            //raggruppo per |<S gruppi da inserire in <b> e <E gruppi da inserire in <i>, lascio tutto il resto del testo normale
            Regex regexSottolineato = new Regex(@"(.*?)(<S.*?S>|<E.*?E>)|(.*)");
            foreach (Match match in regexSottolineato.Matches(testoLemma))
            {
                if (!string.IsNullOrEmpty(match.Groups[1].Value))
                {
                    lemmaHTML = lemmaHTML + "<span>" + match.Groups[1].Value + "</span>";
                }
                if (!string.IsNullOrEmpty(match.Groups[2].Value))
                {
                    // The E form is tested first; its delimiters are stripped and the content goes
                    // in <i>, while the S form goes in <b>.
                    if (match.Groups[2].Value.Contains("<E") && match.Groups[2].Value.Contains("E>"))
                    {
                        string str = match.Groups[2].Value;
                        str = str.Replace(@"<E", "");
                        str = str.Replace(@"E>", "");
                        lemmaHTML = lemmaHTML + "<i>" + str + "</i>";
                    }
                    else if (match.Groups[2].Value.Contains("<S") && match.Groups[2].Value.Contains("S>"))
                    {
                        string str = match.Groups[2].Value;
                        str = str.Replace(@"<S", "");
                        str = str.Replace(@"S>", "");
                        lemmaHTML = lemmaHTML + "<b>" + str + "</b>";
                    }
                }
                if (!string.IsNullOrEmpty(match.Groups[3].Value))
                {
                    lemmaHTML = lemmaHTML + "<span>" + match.Groups[3].Value + "</span>";
                }
            }

            // Matches "v." followed by comma-separated words, but not the abbreviations "v. tr.",
            // "v. intr." and "v. rifl.". It runs on the finished HTML, so links are added after
            // formatting. Only the words inside each match become links, the last match first so
            // the positions of the earlier ones still hold.
            Regex regexV = new Regex(@"v\.\s?(?!tr\.)(?!intr\.)(?!rifl\.)(\w+((,\s\w+)?)+)");
            foreach (Match match in regexV.Matches(lemmaHTML).Cast<Match>().Reverse())
            {
                String[] split = match.Value.Replace(" ", "").Replace("v.", "").Split(',');
                int posizione = match.Groups[1].Index;
                foreach (String itm in split)
                {
                    posizione = lemmaHTML.IndexOf(itm, posizione, StringComparison.Ordinal);
                    string link = "<a href='http://riferimento.it/?" + itm + "'>" + itm + "</a>";
                    lemmaHTML = lemmaHTML.Remove(posizione, itm.Length).Insert(posizione, link);
                    posizione += link.Length;
                }
            }
            #endregion

            var assembly = typeof(DettaglioSinonimo).GetTypeInfo().Assembly;
            // The script is an embedded resource; if the name doesn't match, the stream is null
            // and the StreamReader constructor throws.
            using (var reader = new StreamReader(assembly.GetManifestResourceStream("SelnoTra.DettaglioSinonimoRisorse.javascript.js")))
            {
                js=reader.ReadToEnd();
            }

            CSS = ReturnCSS();
            // CSS goes in the head and the script at the end of the body, after the entry content.
            htmlValue= "<html><head>" + CSS + "</head><body id='body'>" + lemmaHTML + "<script>" + js + "</script>" + "</body></html>";
            htmlSource.Html = htmlValue;
            browser.Source = htmlSource;

            // HaGeosinonimo is evaluated whatever modalBack is, so imgPathGeosinonimo is set even
            // when the bar stays hidden.
            if (HaGeosinonimo(lemma)&& !modalBack)
            {
                vaiGeosinonimiContainer.IsVisible = true;
            }

            // The title label takes its own persisted size, separate from the body text size.
            labelSinonimo.FontSize= Risorse.DettaglioSinonimoTitleSize;

            // Every opening of this page, including those from swipes and links, appends to the
            // history.
            AggiungiAllaCronologia();
        }

        /// <summary>
        /// Image path of the first regional-synonym record for this entry, read by both handlers
        /// that open DettaglioGeosinonimo; it is set only when a record matches.
        /// </summary>
        string imgPathGeosinonimo;
        /// <summary>
        /// Reads and parses the whole embedded geoSinonimi.json on each call and keeps the records
        /// whose Id equals the entry's li.
        /// </summary>
        bool HaGeosinonimo(Sinonimo lemma)
        {
            var assembly = typeof(DettaglioSinonimo).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("SelnoTra.sqldb.geoSinonimi.json");

            string text = "";
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            var list = JsonConvert.DeserializeObject<List<Modelli.geoSinonimoJson>>(text);

            List<Modelli.geoSinonimoJson> geoSinonimi = list.Where(s => s.Id == lemma.li).ToList();
            if (geoSinonimi.Count > 0)
            {
                imgPathGeosinonimo = geoSinonimi[0].ImgPath;
                return true;
            }
            return false;
        }

        private void AggiungiAiPreferiti(object sender, EventArgs e)
        {
            var lemma = (Sinonimo)BindingContext;
            Console.WriteLine("id = " + lemma.li + " - Lemma = " + lemma.lm);
            // Toggle: the li is removed if present, otherwise added; either way the list is
            // re-sorted, saved through Preferiti, the star icon swapped and a toast shown.
            if (pref.Contains(lemma.li))
            {
                pref.Remove(lemma.li);
                pref = pref.OrderBy(p => p).ToList();
                var nuoviPreferiti = JsonConvert.SerializeObject(pref);
                Preferiti = nuoviPreferiti;
                Preferito.Icon = "ic_star_border_black_24dp.png";
                Console.WriteLine(nuoviPreferiti);
                CrossToastPopUp.Current.ShowToastMessage("Lemma rimosso dai Preferiti");
            }
            else
            {
                pref.Add(lemma.li);
                pref = pref.OrderBy(p => p).ToList();
                var nuoviPreferiti = JsonConvert.SerializeObject(pref);
                Preferiti = nuoviPreferiti;
                Preferito.Icon = "star_gold.png";
                Console.WriteLine(nuoviPreferiti);
                CrossToastPopUp.Current.ShowToastMessage("Lemma aggiunto ai Preferiti");

            }
        }

        void AggiungiAllaCronologia()
        {
            var lemma = (Sinonimo)BindingContext;

            // History is a JSON array in Risorse.Cronologia, and a blank value means no history
            // yet. Each visit is appended with no duplicate check, so a revisited entry appears
            // more than once.
            List<string> cron = string.IsNullOrWhiteSpace(Risorse.Cronologia) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(Risorse.Cronologia);
            cron.Add(lemma.li);
            var nuovaCronologia = JsonConvert.SerializeObject(cron);

            Risorse.Cronologia = nuovaCronologia;

            Console.WriteLine(nuovaCronologia);
        }

        private async void VisualizzaLegenda(object sender, EventArgs e)
        {
            await DisplayAlert("Legenda", "◆ derivati e forme flesse\n■ categorie grammaticali\n1.a. accezioni e sottoaccezioni\n●	espressioni\n▲ locuzioni preposizionali\n▼ perifrasi preposizionali\n≈ sinonimi\n↔ contrari\n↑ sinonimi o contrari più marcati\n↓ sinonimi o contrari meno marcati\n‖ sinonimi o contrari analoghi\n✻ inversi\n⇑ sinonimi o contrari generici\n⇓ sinonimi o contrari specifici\n> gradazioni\nxx sinonimo o contrario tipico\nⓉ termini tecnici\nⒼ equivalenti generici\nø reggenza diretta\n□ espressioni di maggior frequenza o coesione\n→	rinvio\n◉ osservazioni sull'uso", "Ok");
        }

        /// <summary>
        /// Raises body and title sizes by 2 each and rebuilds the HTML with the new CSS. Both sizes
        /// are persisted, so later detail pages open with them.
        /// </summary>
        private void AumentaTesto(object sender, EventArgs e)
        {
            fontSize = fontSize + 2;
            CSS = ReturnCSS();
            htmlValue = "<html><head>" + CSS + "</head><body id='body'>" + lemmaHTML + "<script>" + js + "</script>" + "</body></html>";
            htmlSource.Html = htmlValue;
            browser.Source = htmlSource;
            Risorse.DettaglioSinonimoTextSize = fontSize;

            double fontSizeTitolo = labelSinonimo.FontSize;
            fontSizeTitolo += 2;
            labelSinonimo.FontSize = fontSizeTitolo;
            Risorse.DettaglioSinonimoTitleSize = fontSizeTitolo;

        }

        /// <summary>
        /// Mirror of AumentaTesto with a step of -2.
        /// </summary>
        private void RiduciTesto(object sender, EventArgs e)
        {
            fontSize = fontSize - 2;
            CSS = ReturnCSS();
            htmlValue = "<html><head>" + CSS + "</head><body id='body'>" + lemmaHTML + "<script>" + js + "</script>" + "</body></html>";
            htmlSource.Html = htmlValue;
            browser.Source = htmlSource;
            Risorse.DettaglioSinonimoTextSize = fontSize;

            double fontSizeTitolo = labelSinonimo.FontSize;
            fontSizeTitolo -= 2;
            labelSinonimo.FontSize = fontSizeTitolo;
            Risorse.DettaglioSinonimoTitleSize = fontSizeTitolo;
        }

        /// <summary>
        /// Builds the style block from the current fontSize; for example, 16 gives font-size:16px
        /// for span, b and i. The font is loaded from the Android asset folder.
        /// </summary>
        string ReturnCSS()
        {
            return "<style>@font-face { font-family: \"BaskervilleNormal\"; src: url(\"file:///android_asset/baskvlnormal.ttf\")}span,b,i{font-family: \"BaskervilleNormal\";font-size:" + fontSize + "px;color: #7d7d7d;}a{font-family: \"BaskervilleNormal\";color:#333;text-decoration:none;</style>";
        }

        /// <summary>
        /// Horizontal swipe over the content moves to a neighbouring entry: right past 150 goes to
        /// the previous one, left past -150 to the next.
        /// </summary>
        private async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            Console.WriteLine("PanX = " + e.TotalX);

            SQLiteAsyncConnection _connection = DependencyService.Get<ISQLiteDb>().GetConnection();

            Sinonimo lemma = (Sinonimo)BindingContext;
            // li is read as a table letter, one separator character, then a numeric part;
            // Remove(0, 2) keeps the numeric part, and li[0] later names the table.
            string indice = lemma.li.Remove(0, 2);
            string newli = "";

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // The offset is stored while Running and read on Completed.
                    totalX = e.TotalX;
                    break;

                case GestureStatus.Completed:
                    if (totalX > 150)
                    {
                        int j = 0;
                        if (int.TryParse(indice, out j))
                        {
                            // The new number is zero-padded to the old width: "0042" becomes
                            // "0041", and "0010" becomes "0009".
                            j--;
                            newli = j.ToString().PadLeft(indice.Length, '0');
                        }
                    }
                    if (totalX < -150)
                    {
                        int i = 0;
                        if (int.TryParse(indice, out i))
                        {
                            i++;
                            newli = i.ToString().PadLeft(indice.Length, '0');
                        }
                    }
                    // With neither threshold passed, newli stays "" and the query looks for the
                    // letter plus "_" alone. An empty result makes sinonimi[0] throw, and the
                    // empty catch leaves the page as it is.
                    try
                    {
                        var sinonimi = await _connection.QueryAsync<Sinonimo>("select * from " + lemma.li[0] + " where li = ?", lemma.li[0] + "_" + newli);
                        await Navigation.PushAsync(new DettaglioSinonimo(sinonimi[0]));
                        // The page just below the new top, which is this page, is removed, so
                        // browsing neighbours replaces the entry instead of stacking pages.
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// A pinch resizes the text by one step per gesture: each update's Scale is relative to
        /// the one before, so their product is the scale so far, and on Completed it is compared
        /// to 1: larger enlarges, smaller reduces and exactly 1 does nothing.
        /// </summary>
        private void PinchGestureRecognizer_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            switch (e.Status)
            {
                case GestureStatus.Started:
                    totalScale = 1;
                    break;

                case GestureStatus.Running:
                    totalScale *= e.Scale;
                    // Zeroing totalX stops a pan that completes along with the pinch from also
                    // triggering neighbour navigation.
                    totalX = 0;
                    break;

                case GestureStatus.Completed:
                    if (totalScale > 1)//Aumenta
                    {
                        // Passing null sender and args is fine because AumentaTesto uses neither.
                        AumentaTesto(null, null);
                    }
                    else if (totalScale < 1)//Diminuisci
                    {
                        RiduciTesto(null, null);
                    }
                    break;
            }
        }

        private async void ChiudiPopupDaGeosinonimo(object sender, EventArgs e)
        {
            // Closes the modal this page was shown in when opened with modalBack.
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Dims the bar while the regional-synonym page is pushed and restores it once
        /// PushModalAsync completes; the page receives imgPathGeosinonimo set by HaGeosinonimo.
        /// </summary>
        private async void VaiDettaglioGeosinonimo(object sender, EventArgs e)
        {
            Sinonimo lemma = (Sinonimo)BindingContext;
            vaiGeosinonimi.Opacity = 0.5;
            linea.Opacity = 0.5;
            await Navigation.PushModalAsync(new Geosinonimi.DettaglioGeosinonimo(lemma, imgPathGeosinonimo,true));
            vaiGeosinonimi.Opacity = 1;
            linea.Opacity = 1;
        }

        /// <summary>
        /// Vertical swipe on the bar: downward (positive TotalY) pops the modal stack, upward
        /// pushes the regional-synonym page, and a zero offset does nothing.
        /// </summary>
        private async void SwipeGeosinonimo(object sender, PanUpdatedEventArgs e)
        {
            Sinonimo lemma = (Sinonimo)BindingContext;

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    totalY = e.TotalY;
                    break;

                case GestureStatus.Completed:
                    if (totalY > 0) //pulla effetto trascinamento giù = esci dalla modale
                    {
                        await Navigation.PopModalAsync();
                    }
                    if (totalY < 0) // effetto trascinamento su = vai in dettaglio geosinonimo
                    {
                        await Navigation.PushModalAsync(new Geosinonimi.DettaglioGeosinonimo(lemma, imgPathGeosinonimo,true));
                    }
                    break;
            }
        }

        private async void browser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Cancel is set before the first await, so every navigation inside the WebView is
            // blocked and handled here instead.
            e.Cancel = true;
            Console.WriteLine("Navigating");

            Sinonimo selectedLemma = (Sinonimo)BindingContext;

            string indice = selectedLemma.li.Remove(0, 2);
            string newli = "";

            SQLiteAsyncConnection _connection = DependencyService.Get<ISQLiteDb>().GetConnection();

            // The two fixed URLs step to the previous or next entry, with the same li arithmetic
            // and page replacement as the swipe handler.
            if (e.Url == "http://lemmaprecedente.it/" || e.Url == "http://lemmasuccessivo.it/")
            {
                if (e.Url == "http://lemmaprecedente.it/") //porto messo - perchè con "lemma precedente" torno indietro di un lemma
                {
                    int i = 0;
                    if (int.TryParse(indice, out i))
                    {
                        i--;
                        newli = i.ToString().PadLeft(indice.Length, '0');
                    }
                }
                else if (e.Url == "http://lemmasuccessivo.it/")
                {
                    int j = 0;
                    if (int.TryParse(indice, out j))
                    {
                        j++;
                        newli = j.ToString().PadLeft(indice.Length, '0');
                    }
                }
                //RISCAPA PAGINA DETTAGLIO
                try
                {
                    var sinonimi = await _connection.QueryAsync<Sinonimo>("select * from " + selectedLemma.li[0] + " where li = ?", selectedLemma.li[0] + "_" + newli);
                    await Navigation.PushAsync(new DettaglioSinonimo(sinonimi[0]));
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                }
                catch { }
            }

            // Cross-reference link: the word after "?" is decoded, lowercased and looked up by lm
            // in the table named by its first character. The match is pushed on top, keeping this
            // page in the stack; a word with no table or no entry leaves the page as it is.
            if (e.Url.Contains("http://riferimento.it/?"))
            {
                string lemmaDaCercare = Uri.UnescapeDataString(e.Url.Replace("http://riferimento.it/?", ""));
                lemmaDaCercare = lemmaDaCercare.ToLower();
                try
                {
                    var sinonimi = await _connection.QueryAsync<Sinonimo>("select * from " + lemmaDaCercare[0] + " where lm = ?", lemmaDaCercare);
                    await Navigation.PushAsync(new DettaglioSinonimo(sinonimi[0]));
                }
                catch { }
            }
        }


    }
}
