// Starts the game as the engine would, with the PlayerPrefs file given on the command line, and plays standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		GameStart.Boot(args.Length > 0 ? args[0] : null);
		GameStart.Run(System.Console.In, System.Console.Out);
	}
}
