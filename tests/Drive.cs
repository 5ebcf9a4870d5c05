// Drives the game as player/ does: its builders, its commands, the game's own state checked.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Drive
{
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Player.Run(command);
	}

	// Taps the control drawn last frame with this text or texture, then runs one frame more to draw what follows.
	public static void Tap(string content)
	{
		Rect rect = GUI.drawn.First(d => d.content == content).rect;
		Do("click " + (rect.x + 1) + " " + (rect.y + 1), "wait 0.067");
	}

	// A finger on the top-right corner, where the pause button lies, and off again.
	public static void Pause()
	{
		Do("touch 780 470", "wait 0.034", "lift", "wait 0.034");
	}

	public static string Text(string label)
	{
		return Engine.Find<GUIText>().First(t => t.gameObject.name == label).text;
	}

	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static void ToMenu(int highScore = 0, int carIndex = 0)
	{
		Player.Start();
		PlayerPrefs.SetInt("high_score", highScore);
		PlayerPrefs.SetInt("car_index", carIndex);
		Do("wait 3.1");
	}

	// The drive's first frame, its enemies moved far ahead out of the car's way.
	public static Car ToDrive(int highScore = 0, int carIndex = 0)
	{
		ToMenu(highScore, carIndex);
		Tap("Play");
		Do("wait 1.034");
		foreach (Enemy enemy in Engine.Find<Enemy>())
			enemy.transform.position = new Vector3(0.5f, 0f, 1000f + enemy.transform.position.z);
		return Engine.Find<Car>().Single();
	}

	public static Enemy Ahead(Car car, float x, float dz)
	{
		Enemy enemy = Engine.Find<Enemy>().OrderBy(e => e.transform.position.z).Last();
		enemy.transform.position = new Vector3(x, 0f, car.transform.position.z + dz);
		return enemy;
	}

	public static void GameOverWith(int score)
	{
		Car car = Engine.Find<Car>().Single();
		Ahead(car, car.transform.position.x, 0.2f);
		Do("wait 0.034");
		PlayerPrefs.SetInt("score", score);
		Do("wait 4.1");
	}
}
