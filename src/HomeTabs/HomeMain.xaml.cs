/*
 * Shows the home tab's word of the day. A bundled JSON list is shuffled once and stored as a
 * string in Risorse. A saved index into that list moves forward by one whenever the day number
 * differs from the stored one. The chosen entry's Id selects a database row, whose ld text is
 * split into plain, italic and bold spans for the label, and its ImgPath selects an embedded
 * image. The row becomes the page's BindingContext, which the tap handler passes to the detail
 * page.
 */
namespace SelnoTra.HomeTabs
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Plugin.Toast;
	using Plugin.Toast.Abstractions;
	using System.Runtime.CompilerServices;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Linq;
	using System.Threading.Tasks;
	using Newtonsoft.Json;
    using SelnoTra.Modelli;

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeMain : ContentPage
	{
		// fields for saving/changing word of the day

		List<wordOfTheDayJson> _wordOfTheDayList;

		SQLite.SQLiteAsyncConnection _connection;

		// fields for setting label fonts
		const string imageFolderPath = "SelnoTra.Images.";
		const string baskvlnormal = "baskvlnormal.ttf#Baskerville";
		int _thisDay;

		public HomeMain()
		{
			this.InitializeComponent();
			this._connection = DependencyService.Get<ISQLiteDb>().GetConnection();

			// The day of the year is the key compared with Risorse.CurrentDayIndex, so the index
			// advances once for each new value.
			_thisDay = DateTime.Now.DayOfYear;

			// If generation throws, the day number is bumped by one and generation is run once
			// more; the generation is awaited so that its exceptions reach the catch.
			async void Genera()
			{
				try
				{
					await GenerateWordOfTheDay();
				}
				catch (Exception)
				{
					_thisDay++;
					await GenerateWordOfTheDay();
				}
			}
			Genera();
		}


		#region PAROLA DEL GIORNO
		async Task GenerateWordOfTheDay()
		{
			// The list is reshuffled when none has been stored yet or the stored AppVersion
			// differs from Risorse.NewVersion. Setting both markers afterwards makes later runs
			// reuse the same order.
			if (!Risorse.RandomizedWordOfTheDay || Risorse.AppVersion != Risorse.NewVersion)
			{
				var stream = typeof(HomeMain).GetTypeInfo().Assembly.GetManifestResourceStream("SelnoTra.sqldb.wordOfTheDay.json");
				string TextToRead = "";
				using (var reader = new System.IO.StreamReader(stream))
				{
					TextToRead = reader.ReadToEnd();
				}
				Risorse.RandomizedWordOfTheDayList = JsonConvert.SerializeObject(Shuffle( JsonConvert.DeserializeObject<List<wordOfTheDayJson>>(TextToRead)));
				Risorse.RandomizedWordOfTheDay = true;
				Risorse.AppVersion = Risorse.NewVersion;
			}

			_wordOfTheDayList = JsonConvert.DeserializeObject<List<wordOfTheDayJson>>(Risorse.RandomizedWordOfTheDayList);
			// Example with three entries: stored index -1 becomes 0, then 1, then 2; the next new
			// day takes it to 3, which wraps back to 0.
			if (_thisDay != Risorse.CurrentDayIndex)
			{
				Risorse.CurrentDayIndex = _thisDay;
				if (Risorse.CurrentWordOfTheDay != -1)
					Risorse.CurrentWordOfTheDay++;
				else
					Risorse.CurrentWordOfTheDay = 0;
				if (Risorse.CurrentWordOfTheDay >= _wordOfTheDayList.Count)
				{
					Risorse.CurrentWordOfTheDay = 0;
				}
			}

			var index = Risorse.CurrentWordOfTheDay;

			// The first character of Id names the table, and the whole Id is matched against li.
			// Only the first returned row is used.
			var lemma = (await _connection.QueryAsync<Sinonimo>("select * from " + _wordOfTheDayList[index].Id[0].ToString() + " where li = ?",
				_wordOfTheDayList[index].Id)).ToList()[0];

			BindingContext = lemma; 


			string completePath = imageFolderPath + _wordOfTheDayList[index].ImgPath;
			imageOfTheDay.Source = ImageSource.FromResource(completePath);

			string text = lemma.ld;
			text = text.Remove(0, 1);

			var formattedString = new FormattedString();
			// Example: "a<Sb S>c" gives group 1 "a" as plain text and group 2 "<Sb S>" as bold "b
			// ". The remainder "c" comes through group 3, followed by a final empty match that
			// adds nothing.
			Regex r = new Regex("(.*?)(<S.*?S>|<E.*?E>)|(.*)");
			var matches = r.Matches(text);

			int fontSize = Metodi.getFontSize();
			foreach (Match match in matches)
			{
				if (!string.IsNullOrEmpty(match.Groups[1].Value))
				{
					formattedString.Spans.Add(new Span { Text = match.Groups[1].Value, FontFamily = baskvlnormal, FontSize = fontSize });
				}
				if (!string.IsNullOrEmpty(match.Groups[2].Value))
				{
					// The marker pairs are removed, leaving only the enclosed text for the italic
					// or bold span.
					if (match.Groups[2].Value.Contains("<E") && match.Groups[2].Value.Contains("E>"))
					{
						var text2 = match.Groups[2].Value;
						text2 = text2.Replace("<E", "");
						text2 = text2.Replace("E>", "");
						formattedString.Spans.Add(new Span { Text = text2, FontFamily = baskvlnormal, FontAttributes = FontAttributes.Italic, FontSize = fontSize });
					}
					else if (match.Groups[2].Value.Contains("<S") && match.Groups[2].Value.Contains("S>"))
					{
						var text2 = match.Groups[2].Value;
						text2 = text2.Replace("<S", "");
						text2 = text2.Replace("S>", "");
						formattedString.Spans.Add(new Span { Text = text2, FontFamily = baskvlnormal, FontAttributes = FontAttributes.Bold, FontSize = fontSize });
					}

				}
				if (!string.IsNullOrEmpty(match.Groups[3].Value))
				{
					formattedString.Spans.Add(new Span { Text = match.Groups[3].Value, FontFamily = baskvlnormal, FontSize = fontSize });
				}
			}



			if (Device.Idiom == TargetIdiom.Tablet)
			{
				etichettaParolaDelGiorno.FontSize = 30;
				textOfTheDay.FontSize = 24;
			}

			textOfTheDay.FormattedText = formattedString;
		}

		#endregion



		async void LemmaSelected(object sender, EventArgs e)
		{
			var o = this.BindingContext as Sinonimo;

			await Navigation.PushAsync(new DettaglioSinonimo(o, false));
		}

		/// <summary>
		/// Shuffles in place by swapping each position from the end with a random earlier or equal
		/// one (Fisher–Yates), and returns the same list.
		/// </summary>
		public static List<T> Shuffle<T>(List<T> list)
		{
			Random random = new Random();
			int n = list.Count;
			while (n > 1)
			{
				n--;
				int k = random.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
			return list;
		}

	
		/// <summary>
		/// The handler for the hidden test button, which advances to the next entry by faking a new
		/// day.
		/// </summary>
		async void ProvaParoleDelGiorno(object sender, System.EventArgs e)
		{
			_thisDay++;

			await GenerateWordOfTheDay();
		}

		public class wordOfTheDayJson
		{
			public string Id { get; set;}
			public string ImgPath { get; set; }
		}
	}
}
