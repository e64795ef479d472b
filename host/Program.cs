// The start: loads the scene, runs frames and reads the player's input from standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Scene.Load();
            var input = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!input.Run(line))
                {
                    return;
                }
            }
            input.Run("quit");
        }
    }
}
