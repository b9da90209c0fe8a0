/*
 * Starts the app and checks the drawer entries and the home tab, where the word of the day loads
 * in the background. It then opens every drawer entry in turn and checks which page each one
 * shows. "Elenco", "Preferiti" and "Cronologia" all show ListaSinonimi, told apart by its static
 * status value of 0, 1 and 2.
 */
using System.Linq;
using SelnoTra.Geosinonimi;
using SelnoTra.HomeTabs;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppShowsTheHomeTabWithTheWordOfTheDay()
        {
            var app = Phone.Start();
            var screen = Assert.IsType<MainScreen>(app.MainPage);
            // The drawer lists these seven titles in this order.
            Assert.Equal(new[] { "Home", "Cerca", "Elenco", "Preferiti", "Cronologia", "Geosinonimi", "Info" },
                screen.DrawerMenuList.Select(item => item.Title));
            var home = Phone.Shows<HomeMain>();
            // The formatted text is filled in after loading, so the test waits for it before
            // reading the page's entry.
            Phone.Until(() => home.View<Label>("textOfTheDay").FormattedText != null);
            Assert.NotNull(home.Entry().lm);
        }

        [Fact]
        public void EachDrawerEntrySwitchesTheDetailPage()
        {
            var app = Phone.Start();
            app.Open("Cerca");
            Phone.Shows<SearchPage>();
            app.Open("Elenco");
            Phone.Shows<ListaSinonimi>();
            Assert.Equal(0, ListaSinonimi.status);
            app.Open("Preferiti");
            Phone.Shows<ListaSinonimi>().View<Label>("nessunPreferito");
            Assert.Equal(1, ListaSinonimi.status);
            app.Open("Cronologia");
            Phone.Shows<ListaSinonimi>();
            Assert.Equal(2, ListaSinonimi.status);
            app.Open("Geosinonimi");
            Phone.Shows<GeosinonimiHomeTabs>();
            app.Open("Info");
            Phone.Shows<InfoPage>();
            app.Open("Home");
            Phone.Shows<HomeMain>();
        }
    }
}
