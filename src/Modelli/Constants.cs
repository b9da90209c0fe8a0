/*
 * Holds the primary colour as a hex string in a static field.
 */
using Xamarin.Forms;

namespace SelnoTra.Modelli
    
{
        public class Constants
        {
        public static string primaryColor = "#ffffff";
    }
    

}
