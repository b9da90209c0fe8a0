/*
 * Fills the page's list view with four fixed help entries, each pairing one embedded image with a
 * name and an HTML page name. Selecting an entry pushes an InfoSingle page built from that entry
 * and then clears the selection.
 */
using System;
using System.Collections.Generic;
using SelnoTra.Info;
using SelnoTra.Modelli;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InfoPage : ContentPage
	{
        List<InfoItem> _infoList;

        public InfoPage ()
		{
			InitializeComponent ();

            _infoList = new List<InfoItem>
            {
                new InfoItem { ImagePath = ImageSource.FromResource("SelnoTra.Images.pdf-512.png"),
                    Name = "Presentazione", PagePath = "presentazione.html"},
                new InfoItem { ImagePath = ImageSource.FromResource("SelnoTra.Images.pdf-512.png"),
                    Name = "Avvertenze", PagePath = "guida.html"},
                new InfoItem { ImagePath = ImageSource.FromResource("SelnoTra.Images.pdf-512.png"),
                    Name = "Crediti", PagePath = "crediti.html"},
                new InfoItem { ImagePath = ImageSource.FromResource("SelnoTra.Images.pdf-512.png"),
                    Name = "Copyright", PagePath = "copyright.html"}
            };
            infoList.ItemsSource = _infoList;
        }

        private async void InfoSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with no item, so this return
            // stops a second page being pushed.
            if (e.SelectedItem == null)
                return;

            var itemSelected = e.SelectedItem as InfoItem;

            await Navigation.PushAsync(new InfoSingle( itemSelected));

            // Without this reset, tapping the same entry again after coming back would not fire
            // the event.
            infoList.SelectedItem = null;
        }
	}
}
