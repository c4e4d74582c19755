using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The start: does Unity's part for the game scene from the console. Options: the screen size as
// WIDTHxHEIGHT (480x800 by default) and --release for a release build. Commands, one a line:
// wait SECONDS, click X Y, pause, mute, restart, scene [NAME], quit.
public static class Program
{
	public const float Step = 1 / 60f;

	static void Main(string[] args)
	{
		Screen.width = 480;
		Screen.height = 800;
		foreach (var arg in args)
		{
			if (arg == "--release")
			{
				Debug.isDebugBuild = false;
			}
			else
			{
				var size = arg.Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
		}
		Start();
		Console.Write(ScreenText());
		string line;
		while ((line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	// As a new run of the game: the game scene registered, loaded and given its first frame.
	public static void Start()
	{
		Engine.Reset();
		Engine.RegisterScene(GameScene.Name, GameScene.Build);
		Application.LoadLevel(GameScene.Name);
		Engine.RunFrame(Step);
	}

	// Carries out one command, runs the frames it takes and prints the screen; false on quit.
	public static bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words.FirstOrDefault() + "/" + words.Length)
		{
			case "wait/2":
				frames = (int)Math.Round(Number(words[1]) / Step);
				break;
			case "click/3":
				Engine.Click(Number(words[1]), Number(words[2]));
				break;
			case "pause/1":
				GameScene.generator.TogglePause();
				break;
			case "mute/1":
				GameScene.mute.ToggleMute();
				break;
			case "restart/1":
				// The button is on the game-over screen, so it can only be pressed there.
				if (!GameScene.generator.gameOverCanvas.activeInHierarchy)
				{
					Console.WriteLine("The game-over screen is not shown.");
					return true;
				}
				GameScene.generator.ResetGame();
				break;
			case "scene/1":
				GameScene.sceneButton.GoToScene();
				break;
			case "scene/2":
				GameScene.sceneButton.GoToScene(words[1]);
				break;
			case "quit/1":
				return false;
			default:
				Console.WriteLine("Unknown command: " + line);
				return true;
		}
		for (int i = 0; i < frames; i++)
		{
			Engine.RunFrame(Step);
		}
		Console.Write(ScreenText());
		return true;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Where a click hits the object.
	public static Vector3 ScreenPoint(GameObject gameObject)
	{
		return Camera.main.WorldToScreenPoint(gameObject.transform.position);
	}

	// What the screen shows.
	public static string ScreenText()
	{
		var generator = GameScene.generator;
		var text = new StringBuilder();
		void Line(string format, params object[] args) => text.AppendLine(string.Format(CultureInfo.InvariantCulture, format, args));

		Line("Canvases on: {0}", string.Join(", ", new[] { generator.gameCanvas, generator.gameOverCanvas, generator.pauseGameCanvas }.Where(c => c.activeInHierarchy).Select(c => c.name)));
		foreach (GameObject shape in generator.activeShapes)
		{
			var color = shape.GetComponent<SpriteRenderer>().color;
			if (color.a > 0)
			{
				var p = ScreenPoint(shape);
				Line("  Shape {0} at {1:0} {2:0}, colour #{3:X2}{4:X2}{5:X2}, alpha {6:0.00}, rotation {7:0}, scale {8:0.00}", shape.name, p.x, p.y,
					(int)Math.Round(color.r * 255), (int)Math.Round(color.g * 255), (int)Math.Round(color.b * 255), color.a, shape.transform.eulerAngles.z % 360, shape.transform.localScale.x);
			}
		}
		if (generator.gameCanvas.activeInHierarchy)
		{
			Line("Score {0}, high score {1}, lost lives {2}, timer bar {3:0.00}", GameScene.score.currentScoreGUI.text, GameScene.score.highScoreGUI.text,
				GameScene.lives.lostLifeIcons.Count(icon => icon.activeSelf), GameScene.timerBar.GetComponent<Image>().fillAmount);
		}
		if (generator.gameOverCanvas.activeInHierarchy)
		{
			var stats = GameScene.stats;
			for (int i = 0; i < stats.roundText.Length; i++)
			{
				Line("Game over row {0}: round {1}, correct {2}, picked {3}", i, stats.roundText[i].text, stats.correctShape[i].sprite?.name, stats.selectedShape[i].sprite?.name);
			}
		}
		if (GameScene.development.activeInHierarchy)
		{
			Line("Development: round {0}, streak {1}, minimum scale {2}", generator.roundGUI.text, generator.streakGUI.text, generator.timerDevText.text);
		}
		GameScene.mute.audioMixer.GetFloat("Volume", out float volume);
		Line("Version: {0} | {1}", GameScene.version.devText.text, GameScene.version.bundleVersionText.text);
		Line("Mute image alpha {0}, volume {1} dB, GUI scale {2:0.00}", GameScene.mute.GetComponent<Image>().color.a, volume, GameScene.guiRoot.transform.localScale.x);
		return text.ToString();
	}
}
