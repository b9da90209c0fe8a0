/*
 * The app's start: registers the database the pages resolve through DependencyService and shows
 * MainScreen, as a platform head creates it.
 */
using Xamarin.Forms;

namespace SelnoTra
{
    public class App : Application
    {
        public App()
        {
            DependencyService.Register<ISQLiteDb, SQLiteDb>();
            MainPage = new MainScreen();
        }
    }
}
