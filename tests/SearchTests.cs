/*
 * Tests the search tab through the drawer entry "Cerca". Focusing the search bar on SearchPage
 * leads to SearchPageList, where typed text fills a result list and a counter label. Each test
 * starts the app with a fresh data folder, so the recent searches begin empty. The tests then
 * check which words match, what the counter shows, that a picked match opens its detail and is
 * stored in Risorse.Recenti, and that the recent list is ordered newest first and can be cleared.
 */
using System.Collections.Generic;
using System.Linq;
using SelnoTra.HomeTabs;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class SearchTests
    {
        static SearchPageList OpenSearch(App app)
        {
            app.Open("Cerca");
            return FocusSearchBar();
        }

        /// <summary>
        /// Takes the single SearchBar among the children of the SearchPage's RelativeLayout.
        /// IsFocused is first set to false and then to true, so the value really changes even if
        /// the bar already had focus. It then waits for the SearchPageList to appear.
        /// </summary>
        internal static SearchPageList FocusSearchBar()
        {
            var searchBar = ((RelativeLayout)Phone.Shows<SearchPage>().Content).Children.OfType<SearchBar>().Single();
            searchBar.SetValue(VisualElement.IsFocusedPropertyKey, false);
            searchBar.SetValue(VisualElement.IsFocusedPropertyKey, true);
            return Phone.Shows<SearchPageList>();
        }

        /// <summary>
        /// Sets the text and then waits for the matching state. Text shorter than two characters
        /// must leave ItemsSource null, and longer text must give a list; for example, "a" waits
        /// for null and "ab" waits for a list.
        /// </summary>
        static ListView Results(SearchPageList search, string text)
        {
            var list = search.View<ListView>("paroleListView");
            search.View<SearchBar>("searchBar").Text = text;
            Phone.Until(() => text.Length < 2 ? list.ItemsSource == null : list.ItemsSource != null);
            return list;
        }

        [Fact]
        public void TwoLettersListTheMatchesWithTheirCountAndOneLetterClearsThem()
        {
            var search = OpenSearch(Phone.Start());
            var list = Results(search, "ab");
            // The four matches come back in this order, and the counter reports how many there
            // are.
            Assert.Equal(new[] { "abbandonare", "abile", "abitare", "abitazione" }, list.ItemsSource.Cast<Sinonimo>().Select(s => s.lm));
            Assert.Equal("4 risultati", search.View<Label>("contatoreParoleInLista").Text);
            Assert.True(search.View<Label>("contatoreParoleInLista").IsVisible);

            // Typing one letter clears the list and hides the counter.
            Results(search, "a");
            Assert.False(search.View<Label>("contatoreParoleInLista").IsVisible);

            // Results is called with a one-letter text before each new search, so the wait sees
            // the new list and not the previous one still in place. A search with no matches still
            // gives an empty list and shows "0 risultati".
            Assert.Empty(Results(search, "zo").ItemsSource.Cast<Sinonimo>());
            Assert.Equal("0 risultati", search.View<Label>("contatoreParoleInLista").Text);

            Results(search, "a");
            Assert.Empty(Results(search, "èr").ItemsSource.Cast<Sinonimo>());
            Assert.Equal("0 risultati", search.View<Label>("contatoreParoleInLista").Text);
        }

        [Fact]
        public void PickingAMatchRecordsItAmongTheRecentSearchesAndOpensIt()
        {
            var search = OpenSearch(Phone.Start());
            var list = Results(search, "abi");
            // Picking the first match for "abi" opens its detail under the id a_000002 and stores
            // that id as a one-element JSON array. The list's selection is cleared afterwards.
            list.Pick(list.ItemsSource.Cast<Sinonimo>().First());
            Assert.Equal("a_000002", Phone.Shows<DettaglioSinonimo>().Entry().li);
            Assert.Equal("[\"a_000002\"]", Risorse.Recenti);
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public void RecentSearchesAreListedNewestFirstAndCanBeCleared()
        {
            var app = Phone.Start();
            app.Open("Cerca");
            // Each round searches, opens the first match, and then goes back twice to reach the
            // SearchPage again.
            foreach (var text in new[] { "bel", "cas" })
            {
                var list = Results(FocusSearchBar(), text);
                list.Pick(list.ItemsSource.Cast<Sinonimo>().First());
                Phone.Shows<DettaglioSinonimo>();
                Phone.Back();
                Phone.Shows<SearchPageList>();
                Phone.Back();
            }
            // Going to Home and back to Cerca rebuilds the search page, so the recent list is
            // loaded again.
            app.Open("Home");
            app.Open("Cerca");
            var page = Phone.Shows<SearchPage>();
            var recenti = page.View<ListView>("recentiListView");
            Phone.Until(() => (recenti.ItemsSource as IEnumerable<Sinonimo>)?.Count() == 2);
            // Settle gives any later background loading time to finish, so the order checked below
            // is final. "cas" was searched last, so "casa" comes first.
            Phone.Settle();
            Assert.Equal(new[] { "casa", "bello" }, recenti.ItemsSource.Cast<Sinonimo>().Select(s => s.lm));
            Assert.False(page.View<Label>("nessunRecenti").IsVisible);

            // The alert text is written to the console, which Output captures. Clearing afterwards
            // shows the empty-list label, empties the list and leaves Recenti as an empty string.
            var alert = Phone.Output(() => page.Click("Cancella Recenti"));
            Assert.Contains("Cancella le ricerche recenti", alert);
            Phone.Until(() => page.View<Label>("nessunRecenti").IsVisible);
            Assert.Empty(recenti.ItemsSource.Cast<Sinonimo>());
            Assert.Equal("", Risorse.Recenti);
        }
    }
}
