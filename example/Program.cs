using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Game.Boot();
            Console.WriteLine(Game.Do("show"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string answer = Game.Do(line);
                if (answer != "") Console.WriteLine(answer);
            }
        }
    }
}
