// The start: plays the Unity player's part for the game's scripts (scenes, frames, input) from standard input.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		if (!Player.Setup(args)) return;
		string line;
		while ((line = Console.ReadLine()) != null) Player.Command(line);
		Player.Quit();
	}
}
