/*
 * Holds one regional-synonym record as strings: an id, a name, an image path and one property for
 * each of twenty Italian regions. When Newtonsoft.Json fills it, each JSON key must match a
 * property name, though case is ignored by default. Keys without a property are dropped, and
 * properties without a key stay null.
 */
using Xamarin.Forms;

namespace SelnoTra.Modelli
{
    public class geoSinonimoJson
    {

        public string Id { get; set; }
        public string Name { get; set; }
        public string ImgPath { get; set; }
        public string Abruzzo { get; set; }
        public string Basilicata { get; set; }
        public string Calabria { get; set; }
        public string Campania { get; set; }
        public string EmiliaRomagna { get; set; }
        public string FriuliVeneziaGiulia { get; set; }
        public string Lazio { get; set; }
        public string Liguria { get; set; }
        public string Lombardia { get; set; }
        public string Marche { get; set; }
        public string Molise { get; set; }
        public string Piemonte { get; set; }
        public string Puglia { get; set; }
        public string Sardegna { get; set; }
        public string Sicilia { get; set; }
        public string Toscana { get; set; }
        public string TrentinoAltoAdige { get; set; }
        public string Umbria { get; set; }
        public string ValleAosta { get; set; }

        public string Veneto { get; set; }






    }
}
