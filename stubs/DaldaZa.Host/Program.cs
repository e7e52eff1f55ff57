// Stand-in for the phone: the program's start, as the Android head's MainActivity.
using System;
using System.IO;

namespace DaldaZa.Host
{
    public static class Program
    {
        /// <summary>
        /// Starts the app with its database in this machine's application-data folder (or the
        /// folder given as first argument) and takes commands from standard input.
        /// </summary>
        public static void Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DaldaZa");
            Directory.CreateDirectory(folder);
            Console.WriteLine("Comandos: show, type N texto, tap N, pick N i, date N aaaa-mm-dd, back, quit");
            var phone = new Phone(Console.ReadLine, Console.Out);
            phone.Start(new Config(folder));
            phone.Run();
        }
    }
}
