/*
 * Small static helpers: map a letter to an alphabet index, capitalise a word, and pick a font size
 * and block height by device idiom (phone against everything else).
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelnoTra.Modelli
{
    public class Metodi
    {
        public static int ConvertiLetteraAIndice(char lettera)
        {
            // For example 'c' becomes 'C' (67), so the result is 2; a non-letter falls outside
            // 0–25, and '1' (49) gives -16.
            return Char.ToUpper(lettera) - 65; //A -> 65 in tabella ASCII
        }
        
        public static string FirstCharToUpper(string input)
        {
                if (String.IsNullOrEmpty(input))
                    throw new ArgumentException("ARGH!");
                // Only the first character changes, so "casa" becomes "Casa" and "cASA" becomes
                // "CASA".
                return input.First().ToString().ToUpper() + input.Substring(1);
        }
        public static int getFontSize()
        {
            return Xamarin.Forms.Device.Idiom == TargetIdiom.Phone ? 16 : 24;
        }
        public static int getBlockHeight()
        {
            return Xamarin.Forms.Device.Idiom == TargetIdiom.Phone ? 120 : 240;
        }
    }
}
