/*
 * Tests for the word of the day on the home tab. Its id comes from the JSON list in
 * Risorse.RandomizedWordOfTheDayList, and its entry and formatted text come from the database. A
 * restart on a new day moves to the next id and wraps at the end of the list. An id that is not in
 * the database is passed over, and tapping the text opens the entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SelnoTra.HomeTabs;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xunit;

namespace SelnoTra.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Both the bound entry's id and the label's text must be set, so that the entry returned
        /// and the spans read afterwards belong to the same word.
        /// </summary>
        static Sinonimo WordShown(HomeMain home, string id)
        {
            Phone.Until(() => (home.BindingContext as Sinonimo)?.li == id && home.View<Label>("textOfTheDay").FormattedText != null);
            return home.Entry();
        }

        static List<HomeMain.wordOfTheDayJson> Words() =>
            JsonConvert.DeserializeObject<List<HomeMain.wordOfTheDayJson>>(Risorse.RandomizedWordOfTheDayList);

        [Fact]
        public void WordOfTheDayIsReadFromTheDatabaseWithItsFormattedText()
        {
            Phone.Start();
            var home = Phone.Shows<HomeMain>();
            var word = WordShown(home, Words()[0].Id);
            var spans = home.View<Label>("textOfTheDay").FormattedText.Spans;
            Assert.Equal(word.lm + " ", spans.Single(span => span.FontAttributes == FontAttributes.Bold).Text);
            Assert.Contains(spans, span => span.FontAttributes == FontAttributes.Italic);
            // The spans together give ld without its first character and with the <S, S>, <E and
            // E> markers removed. The single bold span is the lemma followed by a space.
            Assert.Equal(word.ld.Substring(1).Replace("<S", "").Replace("S>", "").Replace("<E", "").Replace("E>", ""),
                string.Concat(spans.Select(span => span.Text)));
        }

        [Fact]
        public void ANewDayMovesToTheNextWordAndTheListWrapsAtItsEnd()
        {
            var app = Phone.Start();
            var home = Phone.Shows<HomeMain>();
            var words = Words();
            WordShown(home, words[0].Id);

            // Setting the stored day index to one day before today makes the next start count as a
            // new day. SendSleep saves the properties, and the start with freshData false reads
            // them back, so the same list order holds and the word moves from index 0 to index 1.
            Risorse.CurrentDayIndex = DateTime.Now.DayOfYear - 1;
            app.SendSleep();
            app = Phone.Start(freshData: false);
            home = Phone.Shows<HomeMain>();
            Assert.Equal(words.Select(w => w.Id), Words().Select(w => w.Id));
            WordShown(home, words[1].Id);

            // With the index on the last word, the button wraps around to words[0].
            Risorse.CurrentWordOfTheDay = words.Count - 1;
            ((IButtonController)home.View<Button>("provaParolaDelGiornoButton")).SendClicked();
            WordShown(home, words[0].Id);

            // words[1] becomes an id that is not in the database. On the next day the index moves
            // from 0 to 1, and words[2] is expected instead, so an unknown id is passed over.
            words[1].Id = "a_999999";
            Risorse.RandomizedWordOfTheDayList = JsonConvert.SerializeObject(words);
            Risorse.CurrentDayIndex = DateTime.Now.DayOfYear - 1;
            app.SendSleep();
            Phone.Start(freshData: false);
            WordShown(Phone.Shows<HomeMain>(), words[2].Id);
        }

        [Fact]
        public void TappingTheWordOfTheDayOpensItsEntry()
        {
            Phone.Start();
            var home = Phone.Shows<HomeMain>();
            var word = WordShown(home, Words()[0].Id);
            home.View<Label>("textOfTheDay").Tap();
            Assert.Equal(word.li, Phone.Shows<DettaglioSinonimo>().Entry().li);
        }
    }
}
