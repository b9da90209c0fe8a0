/*
 * Tests for the entry page: each test reaches an entry through the Cerca search, then checks the
 * HTML that the entry renders, its cross-reference and neighbour links, its swipes, its text-size
 * buttons and its legend alert. Open switches to Cerca and focuses the search bar, Search types a
 * word and picks its result, and Shown blocks until the page on screen holds the expected entry
 * id. Tests that return to the search list after Back call Search directly, because the search bar
 * already has focus.
 */
using System.Linq;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class DetailTests
    {
        /// <summary>
        /// Search expects SearchPageList on screen, which this method reaches by opening Cerca and
        /// focusing the bar first.
        /// </summary>
        static DettaglioSinonimo Open(App app, string word)
        {
            app.Open("Cerca");
            SearchTests.FocusSearchBar();
            return Search(word);
        }

        static DettaglioSinonimo Search(string word)
        {
            var search = Phone.Shows<HomeTabs.SearchPageList>();
            var list = search.View<ListView>("paroleListView");
            search.View<SearchBar>("searchBar").Text = word;
            // Only an exact lm match counts, so a word that other results start with still picks
            // its own entry.
            Phone.Until(() => list.ItemsSource?.Cast<Sinonimo>().Any(s => s.lm == word) == true);
            list.Pick(list.ItemsSource.Cast<Sinonimo>().First(s => s.lm == word));
            return Phone.Shows<DettaglioSinonimo>();
        }

        /// <summary>
        /// A page that is not an entry counts as not shown yet. The id is returned only so that
        /// calls can read as a value.
        /// </summary>
        static string Shown(string li)
        {
            Phone.Until(() => (Phone.Current as DettaglioSinonimo)?.Entry().li == li);
            return li;
        }

        [Fact]
        public void TheEntryTextBecomesHtmlWithBoldItalicAndCrossReferenceLinksThatOpenTheirEntry()
        {
            var detail = Open(Phone.Start(), "abbandonare");
            var html = detail.Html();
            Assert.Contains("<b>abbandonare </b><i>v. tr.</i><span> 1. lasciare, mollare, piantare. 2. </span><i>fig.</i>", html);
            Assert.Contains("<a href='http://riferimento.it/?trascurare'>trascurare</a>", html);
            Assert.Contains("lemmaprecedente.it", html);
            // No raw <S markers may remain in the rendered HTML.
            Assert.DoesNotContain("<S", html);

            detail.Follow("http://riferimento.it/?trascurare");
            Shown("t_000001");
            // [^2] is the page under the top one: following a cross-reference pushes a new entry
            // above the first one instead of replacing it.
            Assert.Same(detail, Phone.Current.Navigation.NavigationStack[^2]);

            // The first Back leaves t_000001, and the second returns to the search list that
            // Search needs.
            Phone.Back();
            Phone.Back();
            Assert.Contains("↔ inabile, v. <a href='http://riferimento.it/?abile'>abile</a>", Search("bravo").Html());
        }

        [Fact]
        public void PreviousAndNextLinksAndSwipesReplaceThePageWithTheNeighbouringEntry()
        {
            var detail = Open(Phone.Start(), "antico");
            // Neighbour links and swipes replace the entry, so the stack depth stays as recorded
            // here and the first entry leaves the stack.
            var depth = detail.Navigation.NavigationStack.Count;
            detail.Follow("http://lemmasuccessivo.it/");
            Shown("a_000010");
            Phone.Current.Follow("http://lemmaprecedente.it/");
            Shown("a_000009");
            ((StackLayout)((ContentPage)Phone.Current).Content).Children[0].Swipe(-200, 0);
            Shown("a_000010");
            ((StackLayout)((ContentPage)Phone.Current).Content).Children[0].Swipe(200, 10);
            Shown("a_000009");
            Assert.Equal(depth, Phone.Current.Navigation.NavigationStack.Count);
            Assert.DoesNotContain(detail, Phone.Current.Navigation.NavigationStack);
        }

        [Fact]
        public void PreviousLinkAtTheFirstEntryAndShortSwipesKeepThePage()
        {
            // abbandonare is treated here as having no previous entry. Neither that link, the èra
            // reference, nor a 100-point swipe (half the length used above) may leave the page.
            var detail = Open(Phone.Start(), "abbandonare");
            detail.Follow("http://lemmaprecedente.it/");
            detail.Follow("http://riferimento.it/?èra");
            ((StackLayout)detail.Content).Children[0].Swipe(100, 0);
            Phone.Settle();
            Assert.Same(detail, Phone.Current);
        }

        [Fact]
        public void TextSizeGrowsAndShrinksAndIsKeptForTheNextEntry()
        {
            var app = Phone.Start();
            var detail = Open(app, "bello");
            // The numbers imply a step of 2: the text is 20 after two increases and 18 after one
            // decrease. The title label stays 2 points above it, at 22 and then 20.
            detail.Click("Ingrandisci Testo");
            detail.Click("Ingrandisci Testo");
            Assert.Contains("font-size:20px", detail.Html());
            Assert.Equal(22, detail.View<Label>("labelSinonimo").FontSize);
            Assert.Equal(20, Risorse.DettaglioSinonimoTextSize);

            // The size is kept in Risorse, so the next entry, casa, opens at 20px without any
            // click.
            Phone.Back();
            var next = Search("casa");
            Assert.Contains("font-size:20px", next.Html());
            Assert.Equal(22, next.View<Label>("labelSinonimo").FontSize);
            next.Click("Riduci Testo");
            Assert.Contains("font-size:18px", next.Html());
            Assert.Equal(20, Risorse.DettaglioSinonimoTitleSize);
        }

        [Fact]
        public void LegendIsShownInAnAlert()
        {
            var detail = Open(Phone.Start(), "casa");
            // The headless platform prints each alert as "Alert: title - message", so the legend's
            // title and first line are read from the output.
            Assert.Contains("Alert: Legenda - ◆ derivati e forme flesse", Phone.Output(() => detail.Click("Legenda")));
        }
    }
}
