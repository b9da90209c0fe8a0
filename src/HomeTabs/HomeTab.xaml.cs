/*
 * Holds the Home, Cerca and Elenco tabs and opens on the one chosen by page: 1 selects the second,
 * 2 the third, and 0 or any other value the first.
 */
namespace SelnoTra.HomeTabs
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using System.Runtime.CompilerServices;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomeTab : TabbedPage
	{
		public HomeTab(int page)
		{
			this.InitializeComponent();
			var ch = Children.GetEnumerator();

			switch (page)
			{
				case 0:
					ch.MoveNext();
					break;

				case 1:
					ch.MoveNext();
					ch.MoveNext();
					break;

				case 2:
					ch.MoveNext();
					ch.MoveNext();
					ch.MoveNext();
					break;

				default:
					ch.MoveNext();
					break;
			}
			CurrentPage = ch.Current;
		}
	}
}
