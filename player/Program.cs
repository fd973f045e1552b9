// The console player: boots the game, then reads commands from standard input, one a line, and answers each on
// standard output (the game's log goes to standard error). End of input quits as `quit` does.
using System;

PlayerSession session = new PlayerSession();
session.Boot(null);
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
