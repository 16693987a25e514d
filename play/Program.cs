// The start: boots TitleScene and reads commands from standard input, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		Host.Boot();
		string line;
		while ((line = Console.ReadLine()) != null && Host.Run(line))
		{
		}
	}
}
