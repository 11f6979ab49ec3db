// Entry of the host stand-in: boots the game and reads commands, one a line, from standard input.
using System;

namespace GameHost
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var player = new Player(Console.Out);
            player.Boot();
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!player.Execute(line)) break;
            }
        }
    }
}
