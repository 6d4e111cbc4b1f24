using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: builds the game's scene ("rhythm": the rhythm recorder's) and reads commands, one
    /// a line, until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var scene = new Scene(args.Length > 0 && args[0] == "rhythm");
            string line;
            while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Console.Write(scene.Run(line));
                }
                catch (Exception exception)
                {
                    Console.WriteLine("error: " + exception);
                }
            }
        }
    }
}
