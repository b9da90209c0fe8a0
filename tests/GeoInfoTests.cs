/*
 * Tests for the Geosinonimi section and for the Info section. OpenRegion picks a region from the
 * list and returns its grid page. Tiles reads the word on each tile, and TilesOf does the same,
 * then goes back so that several regions can be read in turn. Other tests follow a tile to its
 * geosinonimo page, and from there to the entry, which opens as a modal. They also check the
 * Geosinonimi bar that an entry shows, and open each Info page.
 */
using System.Linq;
using SelnoTra.Geosinonimi;
using SelnoTra.Info;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class GeoInfoTests
    {
        static RegioneGridImages OpenRegion(string name)
        {
            var list = Phone.Shows<GeosinonimiHomeTabs>().View<ListView>("regioniList");
            // Single needs region names to be unique, which the first test checks through its
            // count of 20 distinct names.
            list.Pick(list.ItemsSource.Cast<Regione>().Single(r => r.Name == name));
            // GeosinonimiHomeTabs clears the selection after pushing, so a null selection here
            // shows that its handler ran to the end.
            Assert.Null(list.SelectedItem);
            return Phone.Shows<RegioneGridImages>();
        }

        static string[] TilesOf(string region)
        {
            var tiles = Tiles(OpenRegion(region));
            Phone.Back();
            return tiles;
        }

        /// <summary>
        /// Each grid child is an AbsoluteLayout whose second child is the word label, and the words
        /// are read in Children order.
        /// </summary>
        static string[] Tiles(RegioneGridImages grid) =>
            grid.View<Grid>("grid").Children.Cast<AbsoluteLayout>().Select(tile => ((Label)tile.Children[1]).Text).ToArray();

        [Fact]
        public void GeosinonimiListsTheTwentyRegionsAndARegionShowsOnlyItsOwnNames()
        {
            var app = Phone.Start();
            app.Open("Geosinonimi");
            var regions = Phone.Shows<GeosinonimiHomeTabs>().View<ListView>("regioniList").ItemsSource.Cast<Regione>().ToList();
            Assert.Equal(20, regions.Select(r => r.Name).Distinct().Count());
            Assert.Equal("SelnoTra.Images.Regioni.valleaosta.png", regions.Single(r => r.Name == "Valle d'Aosta").Image);

            var campania = OpenRegion("Campania");
            Assert.Equal(new[] { "mellone", "fare filone", "guaglione" }, Tiles(campania));
            // Campania's three tiles fill columns 0, 1 and 2 of a single row.
            Assert.Equal(new[] { 0, 1, 2 }, campania.View<Grid>("grid").Children.Select(Grid.GetColumn));
            Phone.Back();
            Assert.Equal(new[] { "anguria", "toso" }, TilesOf("Veneto"));
            Assert.Equal(new[] { "frut" }, TilesOf("Friuli-Venezia Giulia"));
            // A region without regional names gives an empty grid, not an error.
            Assert.Empty(TilesOf("Molise"));
        }

        [Fact]
        public void ATileOpensItsGeosinonimoWhoseWordOpensTheEntryAsAModalThatCloses()
        {
            Phone.Start().Open("Geosinonimi");
            var grid = OpenRegion("Sicilia");
            // Children[1] is Sicilia's second tile. Its first child takes the tap.
            var tile = (AbsoluteLayout)grid.View<Grid>("grid").Children[1];
            ((View)tile.Children[0]).Tap();
            var geo = Phone.Shows<DettaglioGeosinonimo>();
            Assert.Equal("ragazzo", geo.View<Label>("nomeLemma").Text);

            geo.View<StackLayout>("nomeLemmaContainer").Tap();
            // Tapping the lemma opens the entry as the only modal page. Inside that modal the
            // close button is shown and the Geosinonimi bar is hidden.
            var modal = Phone.Shows<DettaglioSinonimo>();
            Assert.Equal("r_000001", modal.Entry().li);
            Assert.Same(modal, Application.Current.MainPage.Navigation.ModalStack.Single());
            Assert.True(modal.View<Button>("buttonChiudiPopup").IsVisible);
            Assert.False(modal.View<StackLayout>("vaiGeosinonimiContainer").IsVisible);

            ((IButtonController)modal.View<Button>("buttonChiudiPopup")).SendClicked();
            Assert.Same(geo, Phone.Shows<DettaglioGeosinonimo>());
        }

        [Fact]
        public void AnEntryShowsTheGeosinonimiBarOnlyWhenItHasRegionalNames()
        {
            var app = Phone.Start();
            app.Open("Elenco");
            var list = Phone.Shows<ListaSinonimi>().View<ListView>("paroleListView");
            // The list becomes visible once Elenco has loaded its groups.
            Phone.Until(() => list.IsVisible);
            // The source holds letter groups, so it is flattened to reach the entries themselves.
            var entries = list.ItemsSource.Cast<AlphabeticGroup>().SelectMany(group => group).ToList();

            list.Pick(entries.Single(s => s.lm == "amico"));
            // amico has no regional names, so its bar stays hidden. anguria has some, so its bar
            // is shown and leads on to the geosinonimo page.
            Assert.False(Phone.Shows<DettaglioSinonimo>().View<StackLayout>("vaiGeosinonimiContainer").IsVisible);
            Phone.Back();

            list.Pick(entries.Single(s => s.lm == "anguria"));
            var bar = Phone.Shows<DettaglioSinonimo>().View<StackLayout>("vaiGeosinonimiContainer");
            Assert.True(bar.IsVisible);
            bar.Tap();
            var geo = Phone.Shows<DettaglioGeosinonimo>();
            // A geosinonimo page opened from an entry shows a close button.
            Assert.True(geo.View<Button>("buttonChiudiPopup").IsVisible);
            geo.View<StackLayout>("nomeLemmaContainer").Tap();
            Phone.Shows<DettaglioSinonimo>();
        }

        [Fact]
        public void EachInfoEntryOpensItsPage()
        {
            var app = Phone.Start();
            app.Open("Info");
            var list = Phone.Shows<InfoPage>().View<ListView>("infoList");
            var items = list.ItemsSource.Cast<InfoItem>().ToList();
            // The four Info items, in this order.
            Assert.Equal(new[] { "Presentazione", "Avvertenze", "Crediti", "Copyright" }, items.Select(item => item.Name));
            foreach (var item in items)
            {
                list.Pick(item);
                var page = Phone.Shows<InfoSingle>();
                Assert.Equal(item.Name, page.Title);
                // Each page is titled with its item's name and renders that name as an h2 heading.
                Assert.Contains("<h2>" + item.Name + "</h2>", page.Html());
                Phone.Back();
                Phone.Shows<InfoPage>();
            }
        }
    }
}
