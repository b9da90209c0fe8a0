/*
 * One drawer entry; MainScreen binds Icon and matches Title to choose the page.
 */
namespace SelnoTra.Modelli
{
    public class DrawerMenuItem
    {
        public string Title { get; set; }
        public string Icon { get; set;}
    }
}
