using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization=true)]

/// <summary>
/// Each test builds the example's race scene and drives it with scenario lines, as the program does.
/// The countdown ends at 7.05 s; the clock then counts a second at 8.05 s, 9.05 s and so on.
/// </summary>
public class RaceTests
{
	public RaceTests()
	{
		Race.Build();
	}

	static string Run(params string[] lines)
	{
		string shown=null;
		foreach(string line in lines)
			shown=Race.Play(line) ?? shown;
		return shown;
	}

	static string Log(params string[] lines)
	{
		TextWriter console=Console.Out;
		StringWriter log=new StringWriter();
		Console.SetOut(log);
		Run(lines);
		Console.SetOut(console);
		return log.ToString();
	}

	static T Of<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static void Lap()
	{
		Run("enter Player CheckPoints/2","enter Player CheckPoints/1","enter Player CheckPoints/3");
	}

	[Fact]
	public void CountdownDrawsFourLightsHoldsTheCarsThenStartsTheClock()
	{
		Assert.Contains("| light1 |",Run("wait 2.5"));
		Assert.Contains("| light4 |",Run("wait 3"));
		int grown=Of<LapTimer>("GameManager").oneI;
		Run("wait 0.05");
		Assert.True(Of<LapTimer>("GameManager").oneI>grown);
		Assert.Equal(0,Of<AICarScript>("John").wheelRL.motorTorque);
		Run("wait 1.95");
		Assert.Equal(50,Of<AICarScript>("John").wheelRL.motorTorque);
		Assert.Contains("gameTime \"00:01\"",Run("wait 1"));
	}
}
