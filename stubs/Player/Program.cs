// Stand-in for the Unity player: `dotnet run --project stubs/Player`, then one command a line on standard input.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            Session.Start();
            Session session = new Session();
            string line;
            while ((line = Console.ReadLine()) != null && session.Execute(line)) { }
            PlayerPrefs.Save();
        }
    }
}
