using System;

/// <summary>
/// Starts the game and reads one command a line from stdin until the game quits or the input ends.
/// Settings are kept in playerprefs.txt in the working folder.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Session session = new Session(Console.Out);
        Console.WriteLine(Session.Commands);
        session.Boot("playerprefs.txt");
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null)
        {
            session.Run(line);
        }
        if (session.Quit) Console.WriteLine("quit");
    }
}
