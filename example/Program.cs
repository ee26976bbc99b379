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
                string answer;
                // a command typed wrong, or that can't be done here, is answered and the session goes on
                try { answer = Game.Do(line); }
                catch (Exception e) { answer = "can't do \"" + line.Trim() + "\": " + e.Message; }
                // A command that succeeds answers with an empty string, so only answers with
                // something to say are printed.
                if (answer != "") Console.WriteLine(answer);
            }
        }
    }
}
