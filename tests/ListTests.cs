/*
 * Tests for the lists that ListaSinonimi shows: the whole Elenco grouped by letter, the favourites
 * under Preferiti, and the visit history under Cronologia. Favourites and history are checked
 * through the JSON id arrays kept in Risorse, through a restart with the stored data kept, and
 * through each clear button. The answer to the clear question comes from the headless alert, which
 * accepts.
 */
using System.Collections.Generic;
using System.Linq;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class ListTests
    {
        /// <summary>Starts the app once the home tab's own Elenco has finished loading, since a
        /// second Elenco shows the same groups while the first one still fills them.</summary>
        static App Start(bool freshData = true)
        {
            // freshData false is passed only after SendSleep, so the stored properties carry over
            // to the new start.
            var app = Phone.Start(freshData);
            // The Elenco tab is the third child of the tabbed page that holds HomeMain.
            var elenco = (ListaSinonimi)((TabbedPage)Phone.Shows<HomeTabs.HomeMain>().Parent).Children[2];
            Phone.Until(() => !elenco.View<ActivityIndicator>("preloader").IsRunning);
            return app;
        }

        static List<AlphabeticGroup> Groups(ListaSinonimi page)
        {
            var list = page.View<ListView>("paroleListView");
            Phone.Until(() => list.IsVisible && list.ItemsSource != null);
            return list.ItemsSource.Cast<AlphabeticGroup>().ToList();
        }

        static string[] Words(AlphabeticGroup group) => group.Select(s => s.lm).ToArray();

        static DettaglioSinonimo OpenFromElenco(string word)
        {
            var page = Phone.Shows<ListaSinonimi>();
            var entry = Groups(page).SelectMany(group => group).First(s => s.lm == word);
            page.View<ListView>("paroleListView").Pick(entry);
            return Phone.Shows<DettaglioSinonimo>();
        }

        static void Clear(ListaSinonimi page, string question)
        {
            // The fourth toolbar item clears the list. Its confirmation alert is accepted and
            // printed, so the question can be checked in the output.
            var alert = Phone.Output(() => ((IMenuItemController)page.ToolbarItems[3]).Activate());
            Assert.Contains(question, alert);
        }

        [Fact]
        public void ElencoGroupsEveryEntryUnderItsLetter()
        {
            var app = Start();
            app.Open("Elenco");
            var groups = Groups(Phone.Shows<ListaSinonimi>());
            // All 26 letters get a group even when it is empty: groups[3] (D) holds nothing, and
            // groups[19] is T.
            Assert.Equal(26, groups.Count);
            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", string.Concat(groups.Select(group => group.Lettera)));
            Assert.Equal(12, groups[0].Count);
            Assert.Equal(new[] { "bello", "bravo", "buono" }, Words(groups[1]));
            Assert.Empty(groups[3]);
            Assert.Equal(new[] { "trascurare", "triste" }, Words(groups[19]));
        }

        [Fact]
        public void TheStarAddsAndRemovesAFavouriteThatPreferitiListsUntilCleared()
        {
            var app = Start();
            app.Open("Elenco");
            foreach (var word in new[] { "casa", "abile", "triste" })
            {
                var detail = OpenFromElenco(word);
                Assert.Contains("Toast: Lemma aggiunto ai Preferiti", Phone.Output(() => detail.Click("Preferito")));
                // star_gold.png marks a favourite, and ic_star_border_black_24dp.png an entry that
                // is not one.
                Assert.Equal("star_gold.png", detail.ToolbarItems[0].Icon.File);
                Phone.Back();
            }
            // The ids are stored sorted, not in the order added: casa, abile and triste give a_,
            // c_ and then t_.
            Assert.Equal("[\"a_000002\",\"c_000001\",\"t_000002\"]", Risorse.Preferiti);
            var triste = OpenFromElenco("triste");
            Assert.Contains("Toast: Lemma rimosso dai Preferiti", Phone.Output(() => triste.Click("Preferito")));
            Assert.Equal("ic_star_border_black_24dp.png", triste.ToolbarItems[0].Icon.File);

            // triste has been removed, so after the restart only abile and casa remain, under A
            // (groups[0]) and C (groups[2]).
            app.SendSleep();
            app = Start(freshData: false);
            app.Open("Elenco");
            Assert.Equal("star_gold.png", OpenFromElenco("abile").ToolbarItems[0].Icon.File);
            app.Open("Preferiti");
            var page = Phone.Shows<ListaSinonimi>();
            var groups = Groups(page);
            Assert.Equal(new[] { "abile" }, Words(groups[0]));
            Assert.Equal(new[] { "casa" }, Words(groups[2]));
            Assert.Equal(2, groups.Sum(group => group.Count));

            Clear(page, "Cancella i preferiti");
            Phone.Until(() => page.View<Label>("nessunPreferito").IsVisible);
            Assert.False(page.View<ListView>("paroleListView").IsVisible);
            // Clearing leaves an empty string, not an empty JSON array.
            Assert.Equal("", Risorse.Preferiti);
        }

        [Fact]
        public void EachOpenedEntryIsRecordedAndCronologiaListsThemNewestFirstUntilCleared()
        {
            var app = Start();
            app.Open("Elenco");
            foreach (var word in new[] { "abile", "casa", "abile" })
            {
                OpenFromElenco(word);
                Phone.Back();
            }
            // The history keeps repeated visits and their order, so abile appears twice.
            Assert.Equal("[\"a_000002\",\"c_000001\",\"a_000002\"]", Risorse.Cronologia);

            app.Open("Cronologia");
            var page = Phone.Shows<ListaSinonimi>();
            var groups = Groups(page);
            // The history is not split by letter: it forms one group whose Lettera is
            // "Cronologia".
            Assert.Equal("Cronologia", Assert.Single(groups).Lettera);
            Assert.Equal(new[] { "abile", "casa", "abile" }, Words(groups[0]));

            Clear(page, "Cancella la cronologia");
            Phone.Until(() => page.View<Label>("nessunCronologia").IsVisible);
            Assert.Equal("", Risorse.Cronologia);
        }
    }
}
