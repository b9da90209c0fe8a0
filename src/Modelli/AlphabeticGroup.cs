/*
 * A list of Sinonimo entries with a full and a short letter label, both set by the constructor.
 */
using System.Collections.Generic;

namespace SelnoTra.Modelli
{
    public class AlphabeticGroup : List<Sinonimo>
    {
        public string Lettera { get; set; }
        public string LetteraShort { get; set; }
        
        public AlphabeticGroup(string lettera,string letteraShort )
        {
            Lettera = lettera;
            LetteraShort = letteraShort;
        }
    }
}
