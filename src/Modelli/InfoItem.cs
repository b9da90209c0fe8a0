/*
 * One info-page entry: an image, a display name and a page path.
 */
using System;
using Xamarin.Forms;

namespace SelnoTra.Modelli
{
    public class InfoItem
    {
        public ImageSource ImagePath { get; set; }
        public String Name { get; set; }
        public string PagePath { get; set; }


    }
}
