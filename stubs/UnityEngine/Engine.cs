// Stands in for the Unity engine: the player loop and the services the scripts call on it.
// Engine holds the few calls by which the start (or a test) drives it: run a frame, give a click,
// register a scene, and begin a fresh run.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		// As a new run of the game: no objects, no scenes, PlayerPrefs read again from their file.
		public static void Reset()
		{
			GameObject.scene.Clear();
			scenes.Clear();
			PlayerPrefs.values = null;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// A mouse click at a screen pixel, seen by GetMouseButtonDown(0) in the next frame.
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.clicked = true;
		}

		// One frame: Start once on each active component that has not started, then Update on each.
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Input.mouseDown = Input.clicked;
			Input.clicked = false;
			var components = GameObject.scene.SelectMany(o => o.components).ToList();
			foreach (var component in components.Where(c => !c.started))
			{
				if (!component.destroyed && component.gameObject.activeInHierarchy)
				{
					component.started = true;
					component.Call("Start");
				}
			}
			foreach (var component in components.Where(c => c.started))
			{
				if (!component.destroyed && component.gameObject.activeInHierarchy)
				{
					component.Call("Update");
				}
			}
			Input.mouseDown = false;
		}
	}

	public static class Application
	{
		// Destroys the current scene's objects and builds the registered one; an unknown name is
		// logged as an error and the scene stays.
		public static void LoadLevel(string name)
		{
			if (!Engine.scenes.TryGetValue(name, out var build))
			{
				Debug.Log("Error: no scene named '" + name + "' is registered");
				return;
			}
			foreach (var gameObject in GameObject.scene.ToList())
			{
				Object.Destroy(gameObject);
			}
			build();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
	}

	public static class Input
	{
		internal static bool clicked;
		internal static bool mouseDown;
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}
	}

	public static class Debug
	{
		// True unless the start asks for a release build.
		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// Excludes max; gives min when min equals max.
		public static int Range(int min, int max)
		{
			return min >= max ? min : random.Next(min, max);
		}

		// Includes max.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (random.Next(int.MaxValue) / (float)(int.MaxValue - 1));
		}
	}

	// Kept in a file of "key value" lines: the one PLAYERPREFS_FILE names, else PlayerPrefs.txt
	// beside the game.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;

		static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = File.Exists(path)
					? File.ReadAllLines(path).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
			return values;
		}

		public static int GetInt(string key)
		{
			return Values().TryGetValue(key, out int value) ? value : 0;
		}

		// The file is written only when a value changes.
		public static void SetInt(string key, int value)
		{
			if (Values().TryGetValue(key, out int old) && old == value)
			{
				return;
			}
			values[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + " " + p.Value));
		}
	}

	// Reads the Resources folder copied beside the built game.
	public static class Resources
	{
		static string Folder(string path)
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources", path);
		}

		// A TextAsset from Resources/PATH.txt, or null.
		public static Object Load(string path)
		{
			var file = Folder(path) + ".txt";
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}

		// One Sprite per PNG image in the folder, named after the file, sized from its header.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Directory.GetFiles(Folder(path), "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(file =>
			{
				var header = new byte[24];
				using (var stream = File.OpenRead(file))
				{
					stream.ReadExactly(header);
				}
				return new Sprite
				{
					name = Path.GetFileNameWithoutExtension(file),
					rect = new Rect(0, 0, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20)))
				};
			}).OfType<T>().ToArray();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
