/*
 * A page that shows one information item: the item becomes the binding context for the title, and
 * its PagePath selects an embedded HTML resource. The HTML is read in full, put into an
 * HtmlWebViewSource and shown in the page's web view.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using SelnoTra.Modelli;
using Xamarin.Forms.Xaml;

namespace SelnoTra.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoSingle : ContentPage
    {
        HtmlWebViewSource htmlSource = new HtmlWebViewSource();

        public InfoSingle(InfoItem item)
        {
            InitializeComponent();

            BindingContext = item;

            
            // The resource name is "SelnoTra.Info." plus PagePath, so "about.html" gives
            // "SelnoTra.Info.about.html".
            var assembly = typeof(InfoSingle).GetTypeInfo().Assembly; //PATH TO THE HTML FILE

            //LOCAL HTML IN WEB VIEW
            Stream stream = assembly.GetManifestResourceStream("SelnoTra.Info."+item.PagePath);
            string textcontent;
            // A PagePath with no matching resource gives a null stream, and the StreamReader
            // constructor throws on it; disposing the reader also closes the stream.
            using (var reader = new System.IO.StreamReader(stream))
            {
                textcontent = reader.ReadToEnd();
            }
            System.Console.WriteLine("HTML" + textcontent);
            htmlSource.Html = textcontent;

             // Source is set only after Html holds the content, so the web view loads the full
             // page.
             browser.Source = htmlSource;
        }
        /// <summary>
        /// This handler is attached in the XAML and only logs; it does not set e.Cancel, so links
        /// in the page still navigate.
        /// </summary>
        private void browser_Navigating(object sender, WebNavigatingEventArgs e)
        {

            System.Console.WriteLine("Navigating");
        }
    }
}
