// Stand-in for the game client Adonis.exe, which is not part of this project.
// Writes the arguments it was started with to the console and to Adonis.log beside itself.
using System;
using System.IO;

namespace Adonis
{
    class Program
    {
        static void Main(string[] args)
        {
            string line = string.Join(" ", args);
            Console.WriteLine(line);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adonis.log"), line + Environment.NewLine);
        }
    }
}
