// Plays the host's part: sets up the headless platform, starts the app in a data folder of its own
// and prints what the main screen shows.
using System;
using System.IO;
using System.Linq;
using HeadlessForms;
using SelnoTra;
using SelnoTra.HomeTabs;
using SelnoTra.Modelli;
using Xamarin.Forms;

var dataFolder = Path.Combine(Path.GetTempPath(), "selnotra-example-" + Guid.NewGuid().ToString("N"));
Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder);
try
{
    HeadlessPlatform.Init();
    var app = new App();
    HeadlessPlatform.Start(app);

    var screen = (MainScreen)app.MainPage;
    var tabs = (HomeTab)((NavigationPage)screen.Detail).CurrentPage;
    var home = (HomeMain)tabs.Children[0];
    var text = home.FindByName<Label>("textOfTheDay");
    HeadlessPlatform.RunUntil(() => text.FormattedText != null, TimeSpan.FromSeconds(10));

    Console.WriteLine("Menu: " + string.Join(", ", screen.DrawerMenuList.Select(item => item.Title)));
    Console.WriteLine("Scheda: " + tabs.CurrentPage.Title);
    Console.WriteLine("Parola del giorno: " + (home.BindingContext as Sinonimo)?.lm);
    Console.WriteLine(text.FormattedText == null ? "(nessun testo)" : string.Concat(text.FormattedText.Spans.Select(span => span.Text)));
}
finally
{
    Directory.Delete(dataFolder, true);
}
