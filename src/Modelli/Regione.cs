/*
 * Holds a region's id, name and image resource name, and turns the image name it is given into a
 * full embedded-resource id.
 */
namespace SelnoTra.Modelli
{
    public class Regione
    {
        public int Id { get; set; }
        public string Name { get; set; }
        private string imgPath = "SelnoTra.Images.Regioni.";
        private string image;
        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                // "x.png" is stored as "SelnoTra.Images.Regioni.x.png"; a value that already has
                // the prefix gets it twice.
                image = imgPath + value;
            }
        }
    }
}
