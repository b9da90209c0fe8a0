/*
 * A console program that prints the garbage collector's highest generation, then this object's
 * generation and total managed memory, three times: before any collection, after a generation-0
 * collection and after a full generation-2 collection. It then waits for console input.
 */
using System;

namespace SelnoTra.Modelli
{
    public class MyGCCollectClass
    {
        public static void Main()
        {
            MyGCCollectClass myGCCol = new MyGCCollectClass();
            Console.WriteLine("The highest generation is {0}", GC.MaxGeneration);
            Console.WriteLine("Generation: {0}", GC.GetGeneration(myGCCol));
            Console.WriteLine("Total Memory: {0}", GC.GetTotalMemory(false));

            // An object that survives a collection is promoted, so the generation printed next can
            // be higher than the one printed before.
            GC.Collect(0);
            Console.WriteLine("Generation: {0}", GC.GetGeneration(myGCCol));
            Console.WriteLine("Total Memory: {0}", GC.GetTotalMemory(false));

            GC.Collect(2);
            Console.WriteLine("Generation: {0}", GC.GetGeneration(myGCCol));
            Console.WriteLine("Total Memory: {0}", GC.GetTotalMemory(false));

            Console.Read();
        }
    }

}
