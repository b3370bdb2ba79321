// A stand-in for the analytics service that the game reports its events to: each event is written
// to the console as one line with its values.
using System;

public class LANRIDORFlurry
{
	public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry ();

	public void pSetEventStr (string name)
	{
		Console.WriteLine ("Analytics: " + name);
	}

	public void pSetEventKeyVal (string name, string value)
	{
		Console.WriteLine ("Analytics: " + name + ": " + value);
	}

	public void pSetEventNameKeyVal (string name, string key, string value)
	{
		Console.WriteLine ("Analytics: " + name + ": " + key + ", " + value);
	}
}
