/*
 * Shows a map image loaded from an embedded resource with the entry's word below it, and turns
 * taps and vertical drags into modal navigation. The constructor sets up either normal mode or
 * popup mode, chosen by modalBack. Both pan handlers store the drag distance in the shared totalY
 * while the drag runs and read it when the drag ends. A negative value means an upward drag and
 * pushes a DettaglioSinonimo; a positive value, seen only by the outer handler, pops the current
 * modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelnoTra.Geosinonimi
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioGeosinonimo : ContentPage
    {
        /// <summary>
        /// Joined in front of imgPath to form the resource name; "x.png" becomes
        /// "SelnoTra.Images.Dialetti.x.png".
        /// </summary>
        private const string imageFolderPath = "SelnoTra.Images.Dialetti.";

        /// <summary>
        /// Last TotalY from a Running update, shared by both pan handlers.
        /// </summary>
        double totalY = 0;

        bool _modale = false;

        public DettaglioGeosinonimo(Sinonimo lemma, string imgPath, bool modalBack = false)
        {
            InitializeComponent();

            // The check runs after InitializeComponent, so the XAML is already built when this
            // throws.
            if (lemma == null)
                throw new ArgumentNullException();

            if (modalBack) {
                _modale = true;
                buttonChiudiPopup.IsVisible = true;
                // Clear also removes the XAML pan recognizer, so in popup mode only the outer
                // handler, which checks _modale, reacts to drags. A tap then closes the popup
                // instead of opening another one.
                nomeLemmaContainer.GestureRecognizers.Clear();
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (s, e) => { ChiudiPopupDaGeosinonimo(null, null); };
                nomeLemmaContainer.GestureRecognizers.Add(tapGesture);
                frecciaApriModale.IsVisible = false;
            }

            BindingContext = lemma;
            imgPath = imageFolderPath + imgPath;
            dialettoImage.Source = ImageSource.FromResource(imgPath);
            nomeLemma.Text = lemma.lm;
        }

        async void LemmaSelected(object sender, EventArgs e)
        {
            var lemma = BindingContext as Sinonimo;

            // The word is dimmed during the push and restored once PushModalAsync returns.
            nomeLemma.Opacity = 0.5;
            linea.Opacity = 0.5;
            
            await Navigation.PushModalAsync(new DettaglioSinonimo(lemma, true));

            nomeLemma.Opacity = 1;
            linea.Opacity = 1;

        }

        async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var lemma = BindingContext as Sinonimo;
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    totalY = e.TotalY;
                    break;


                case GestureStatus.Completed:
                    // A positive TotalY is a downward drag.
                    if (totalY > 0)
                    {
                        await Navigation.PopModalAsync();
                    }

                    if (totalY < 0 && !_modale)
                    {
                        await Navigation.PushModalAsync(new DettaglioSinonimo(lemma, true));
                    }
                    break;
            }
        }

        async void SwipeGeosinonimo(object sender, PanUpdatedEventArgs e)
        {

            var lemma = BindingContext as Sinonimo;

            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    totalY = e.TotalY;
                    break;


                case GestureStatus.Completed:
                    // No _modale check is needed here, because popup mode removes this recognizer.
                    if (totalY < 0)
                    {
                        await Navigation.PushModalAsync(new DettaglioSinonimo(lemma, true));
                    }
                    break;
            }
        }

        async void ChiudiPopupDaGeosinonimo(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
