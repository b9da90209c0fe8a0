/*
 * Gives typed, static access to the app's persisted settings and state, all held in
 * Application.Current.Properties under fixed string keys. Each getter checks for its key and
 * returns a default when it is missing: "" for text, 1 for the version, -1 for the word-of-the-day
 * indexes, false for the flag and a device-dependent size for the fonts. Numeric and boolean
 * values are read back by converting the stored object with ToString and then Convert, so a getter
 * works whether the dictionary holds the typed value or its text. Setters only write the in-memory
 * dictionary; nothing here saves it to storage.
 */
using System;
using Xamarin.Forms;

namespace SelnoTra.Modelli
{
    public class Risorse
    {
        /// <summary>
        /// Getter and setter share each key, so renaming one changes where values are stored and
        /// makes earlier saved values unreachable, so the getter falls back to its default.
        /// </summary>
        const string AppVersionKey = "AppVersion";
        const string CronologiaKey = "Cronologia";
        const string PreferitiKey = "Preferiti";
        const string RecentiKey = "Recenti";
        const string DettaglioSinonimoTextSizeKey = "DettaglioSinonimoTextSize";
        const string DettaglioSinonimoTitleSizeKey = "DettaglioSinonimoTitleSize";
        const string RandomizedWordOfTheDayListKey = "RandomizedWordOfTheDayList";
        const string CurrentWordOfTheDayKey = "CurrentWordOfTheDay";
        const string CurrentDayIndexKey = "CurrentDayIndex";
        const string RandomizedWordOfTheDayKey = "RandomizedWordOfTheDay";



        /// <summary>
        /// With no stored AppVersion the getter returns 1, which is below 1.02, so a first run
        /// reads as an older version.
        /// </summary>
        public const double NewVersion = 1.02;

        public static double AppVersion
        {
            get => Application.Current.Properties.ContainsKey(AppVersionKey) ?
                Convert.ToDouble(Application.Current.Properties[AppVersionKey].ToString()) :
                1;
            set => Application.Current.Properties[AppVersionKey] = value;
        }
        public static string Cronologia
        {
            // A missing key yields an empty string rather than null, so callers can split or
            // append without a null check.
            get => Application.Current.Properties.ContainsKey(CronologiaKey) ?
                Application.Current.Properties[CronologiaKey].ToString() :
                "";
            set => Application.Current.Properties[CronologiaKey] = value;
        }
        public static string Preferiti
        {
            get => Application.Current.Properties.ContainsKey(PreferitiKey) ?
                Application.Current.Properties[PreferitiKey].ToString() :
                "";
            set => Application.Current.Properties[PreferitiKey] = value;
        }  
        
        public static string Recenti
        {
            get => Application.Current.Properties.ContainsKey(RecentiKey) ?
                Application.Current.Properties[RecentiKey].ToString() :
                "";
            set => Application.Current.Properties[RecentiKey] = value;
        }
        
        public static double DettaglioSinonimoTextSize
        {
            // Default depends on the device idiom: 16 on a phone, 24 on a tablet, desktop or any
            // other idiom, the same values as Metodi.getFontSize.
            get => Application.Current.Properties.ContainsKey(DettaglioSinonimoTextSizeKey) ?
                Convert.ToDouble(Application.Current.Properties[DettaglioSinonimoTextSizeKey].ToString()) :
                Device.Idiom == TargetIdiom.Phone ? 16 : 24;
            set => Application.Current.Properties[DettaglioSinonimoTextSizeKey] = value;
        }
        public static double DettaglioSinonimoTitleSize
        {
            // Title defaults stay two points above the text defaults: 18 against 16 on a phone, 26
            // against 24 elsewhere.
            get => Application.Current.Properties.ContainsKey(DettaglioSinonimoTitleSizeKey) ?
                Convert.ToDouble(Application.Current.Properties[DettaglioSinonimoTitleSizeKey].ToString()) :
                Device.Idiom == TargetIdiom.Phone ? 18 : 26;
            set => Application.Current.Properties[DettaglioSinonimoTitleSizeKey] = value;
        }
        public static string RandomizedWordOfTheDayList
        {
            get => Application.Current.Properties.ContainsKey(RandomizedWordOfTheDayListKey) ?
                Application.Current.Properties[RandomizedWordOfTheDayListKey].ToString() :
                "";
            set => Application.Current.Properties[RandomizedWordOfTheDayListKey] = value;
        }

        public static int CurrentWordOfTheDay
        {
            // -1 means no word of the day has been chosen yet, and it falls outside any valid
            // index into the list.
            get => Application.Current.Properties.ContainsKey(CurrentWordOfTheDayKey) ?
                Convert.ToInt32(Application.Current.Properties[CurrentWordOfTheDayKey].ToString()) :
                -1;
            set => Application.Current.Properties[CurrentWordOfTheDayKey] = value;
        }

        public static int CurrentDayIndex
        {
            get => Application.Current.Properties.ContainsKey(CurrentDayIndexKey) ?
                Convert.ToInt32(Application.Current.Properties[CurrentDayIndexKey].ToString()) :
                -1;
            set => Application.Current.Properties[CurrentDayIndexKey] = value;
        }
       
        public static bool RandomizedWordOfTheDay
        {
            // The value goes through ToString, so a stored true reads back as "True", which
            // Convert.ToBoolean accepts; a missing key gives false.
            get => Application.Current.Properties.ContainsKey(RandomizedWordOfTheDayKey) ?
                Convert.ToBoolean(Application.Current.Properties[RandomizedWordOfTheDayKey].ToString()) :
                false;
            set => Application.Current.Properties[RandomizedWordOfTheDayKey] = value;
        }
    }
}
