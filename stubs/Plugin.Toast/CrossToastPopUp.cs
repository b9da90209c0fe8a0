/*
 * Stand-in for the Plugin.Toast package, which is not served: only the members the app calls. A
 * toast is shown by writing its message to standard output.
 */
using System;
using Plugin.Toast.Abstractions;

namespace Plugin.Toast.Abstractions
{
    public interface IToastPopUp
    {
        void ShowToastMessage(string message);
    }
}

namespace Plugin.Toast
{
    public static class CrossToastPopUp
    {
        public static IToastPopUp Current { get; } = new ConsoleToastPopUp();

        class ConsoleToastPopUp : IToastPopUp
        {
            public void ShowToastMessage(string message) => Console.WriteLine("Toast: " + message);
        }
    }
}
