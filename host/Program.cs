/*
 * Reads commands from standard input and passes each to a GamePlayer that prints to the console,
 * stopping when the game quits or input ends.
 */
using System;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            var player = new GamePlayer(Console.WriteLine);
            string line;
            while (!player.Finished && (line = Console.ReadLine()) != null)
                if (!player.Execute(line)) break;
        }
    }
}
