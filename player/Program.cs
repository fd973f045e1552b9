// The console player: boots the game, then reads commands from standard input, one a line, and answers each on
// standard output (the game's log goes to standard error). End of input quits as `quit` does.
using System;

PlayerSession session = new PlayerSession();
// Each start rolls its own random numbers (a seed from the clock, as Unity); GAME_SEED fixes the seed.
session.Boot(null, int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed) ? seed : (int)DateTime.Now.Ticks);
string line;
while (!session.Quitted && (line = Console.ReadLine()) != null)
{
    string answer = session.Run(line);
    if (answer != null)
    {
        Console.WriteLine(answer);
    }
}
if (!session.Quitted)
{
    session.Run("quit");
}
