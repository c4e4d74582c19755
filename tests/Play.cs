using System.Globalization;
using UnityEngine;
using Xunit;

// Runs the game as the start does, on a PlayerPrefs file of the tests' own, with its output kept.
static class Play
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "shape-memory-test-prefs.txt");
	public static StringWriter Log;

	public static ShapeGenerator Generator => GameScene.generator;
	public static IEnumerable<GameObject> Shapes => Generator.activeShapes.Cast<GameObject>();
	public static IEnumerable<GameObject> Visible => Shapes.Where(s => Alpha(s) > 0);

	// A new run of the game; keepPrefs keeps what the last run saved.
	public static void Start(bool release = false, int width = 480, int height = 800, bool keepPrefs = false)
	{
		if (!keepPrefs)
		{
			File.Delete(prefs);
		}
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Debug.isDebugBuild = !release;
		Screen.width = width;
		Screen.height = height;
		Console.SetOut(Log = new StringWriter());
		Program.Start();
	}

	public static void Until(Func<bool> done)
	{
		for (int frame = 0; frame < 10000 && !done(); frame++)
		{
			Engine.RunFrame(Program.Step);
		}
		Assert.True(done());
	}

	public static float Alpha(GameObject shape)
	{
		return shape.GetComponent<SpriteRenderer>().color.a;
	}

	public static GameObject Shape(string name)
	{
		return Shapes.First(s => s.name == name);
	}

	// Waits for the next preview and returns its shapes' names once the grid is up.
	public static List<string> Preview()
	{
		Until(() => Generator.currentState == ShapeGenerator.GameState.ShowShape && Visible.Any());
		var names = Shapes.Select(s => s.name).ToList();
		Until(() => Generator.currentState == ShapeGenerator.GameState.PlayerSelect);
		return names;
	}

	public static void Click(GameObject shape)
	{
		var p = Program.ScreenPoint(shape);
		Program.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
	}

	public static void WinRound()
	{
		foreach (var name in Preview())
		{
			Click(Shape(name));
		}
	}

	// Clicks a decoy once the grid is fully shown; returns the correct names and the picked shape.
	public static (List<string>, GameObject) PickWrong()
	{
		var correct = Preview();
		Until(() => Shapes.All(s => Alpha(s) == 1));
		var wrong = Shapes.First(s => !correct.Contains(s.name));
		Click(wrong);
		return (correct, wrong);
	}
}
