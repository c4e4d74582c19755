/*
 * Builds every object of the game scene in creation order and keeps the components that matter in
 * static fields, so the console start and the tests can reach them without searching the scene.
 * Each new object is parented with Child, and Label adds a Text to it. Hiding a canvas with
 * SetActive(false) also hides everything parented under it. Build then hands the generator its
 * canvases, labels, sounds, blank sprite and physics material. It runs when the scene loads, after
 * the earlier objects are destroyed, so each run replaces the fields.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The game scene as Unity would load it, built in code: its objects, and the inspector fields that
// point at them. Fields not set here keep the scripts' own defaults.
public static class GameScene
{
	/// <summary>
	/// The key Program registers Build under, and the scene button's levelName.
	/// </summary>
	public const string Name = "Game";

	public static ShapeGenerator generator;
	public static Score score;
	public static Lives lives;
	public static GameOverStats stats;
	public static PixelBarGUI timerBar;
	public static MuteSound mute;
	public static GUIPosition guiRoot;
	public static GameObject development;
	public static VersionInfo version;
	public static SceneTransition sceneButton;

	public static void Build()
	{
		// At z -10 the camera's x and y are 0, so a world point at the origin lands on the
		// screen's centre, which is 240, 400 on the default 480 by 800 screen.
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		// Made first, so that each frame the game updates before the GUI that shows it.
		var game = new GameObject("Shape Generator");
		game.AddComponent<AudioSource>();
		generator = game.AddComponent<ShapeGenerator>();
		guiRoot = new GameObject("GUI").AddComponent<GUIPosition>();
		var root = guiRoot.gameObject;

		var gameCanvas = Child("Game Canvas", root);
		score = Child("Score", gameCanvas).AddComponent<Score>();
		score.currentScoreGUI = Label("Current Score", gameCanvas);
		score.highScoreGUI = Label("High Score", gameCanvas);
		lives = Child("Lives", gameCanvas).AddComponent<Lives>();
		// One icon per life; the tests see index 2 turn on at the first lost life.
		lives.lostLifeIcons = new[] { Child("Lost Life 1", gameCanvas), Child("Lost Life 2", gameCanvas), Child("Lost Life 3", gameCanvas) };
		var timer = Child("Timer", gameCanvas);
		timer.AddComponent<Image>().rectTransform.rect = new Rect(0, 0, 200, 20);
		timerBar = timer.AddComponent<PixelBarGUI>();

		var gameOverCanvas = Child("Game Over Canvas", root);
		stats = gameOverCanvas.AddComponent<GameOverStats>();
		// The three arrays are read by index together: row i pairs a round label with the correct
		// and the picked shape.
		stats.roundText = new Text[3];
		stats.correctShape = new Image[3];
		stats.selectedShape = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			stats.roundText[i] = Label("Round " + i, gameOverCanvas);
			stats.correctShape[i] = Child("Correct Shape " + i, gameOverCanvas).AddComponent<Image>();
			stats.selectedShape[i] = Child("Selected Shape " + i, gameOverCanvas).AddComponent<Image>();
		}
		// Shown only at game over; the restart command is refused while this canvas is inactive in
		// the hierarchy.
		gameOverCanvas.SetActive(false);
		var pauseCanvas = Child("Pause Canvas", root);
		pauseCanvas.SetActive(false);

		// The generator's four debug labels go under this object, and the screen text prints them
		// only while it is active.
		development = Child("Development", root);
		development.AddComponent<DebugOnlyObject>();

		generator.score = score.gameObject;
		generator.lives = lives.gameObject;
		generator.gameCanvas = gameCanvas;
		generator.gameOverCanvas = gameOverCanvas;
		generator.pauseGameCanvas = pauseCanvas;
		generator.timerGUI = timerBar;
		generator.roundGUI = Label("Round", development);
		generator.streakGUI = Label("Streak", development);
		generator.timerDevText = Label("Minimum Scale", development);
		generator.devText = Label("Selected Percent", development);
		// The names are what the stub's AudioSource prints as "Sound: right" and the like, and the
		// tests look for those lines.
		generator.rightSound = new AudioClip { name = "right" };
		generator.wrongSound = new AudioClip { name = "wrong" };
		generator.addLifeSound = new AudioClip { name = "addLife" };
		// A timeout records this same sprite object as the pick, which the tests check by
		// identity.
		generator.blankSprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
		generator.blankSprite.name = "blank";
		generator.physicsMaterial = new PhysicsMaterial2D();

		var muteButton = Child("Mute Button", root);
		muteButton.AddComponent<Image>();
		muteButton.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
		mute = muteButton.AddComponent<MuteSound>();
		// The mixer gets Volume at 0 dB first, because the stub's GetFloat gives no value for a
		// name that was never set.
		mute.audioMixer = new AudioMixer();
		mute.audioMixer.SetFloat("Volume", 0);

		version = Child("Version", root).AddComponent<VersionInfo>();
		version.devText = Label("Build Info", version.gameObject);
		version.bundleVersionText = Label("Bundle Version", version.gameObject);

		sceneButton = Child("Scene Button", root).AddComponent<SceneTransition>();
		sceneButton.levelName = Name;
	}

	/// <summary>
	/// Setting the parent is what makes hiding and destroying a parent reach this child.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static Text Label(string name, GameObject parent)
	{
		return Child(name, parent).AddComponent<Text>();
	}
}
