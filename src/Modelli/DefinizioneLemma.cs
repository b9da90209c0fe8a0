/*
 * A plain data holder pairing an id and a word with a synonym string.
 */
namespace SelnoTra.Modelli
{
    public class DefinizioneLemma
    {
       public string Id { get; set; }

        public string Parola { get; set; }

        public string Sinonimo { get; set; }

    }
}
