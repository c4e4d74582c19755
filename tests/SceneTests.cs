/*
 * Builds the scene with Play's Start, drives it with Program.Run commands, then reads back labels,
 * the audio mixer, the timer bar, the GUI scale and the log. Every test calls Start first, and its
 * release, keepPrefs and screen-size options rebuild the scene under those conditions.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The scene's other scripts at work, in the scene the start builds.
public class SceneTests
{
	/// <summary>
	/// Reads the mixer's exposed Volume parameter, which the mute tests expect to be -80 when muted
	/// and 0 when not.
	/// </summary>
	static float Volume()
	{
		GameScene.mute.audioMixer.GetFloat("Volume", out float volume);
		return volume;
	}

	[Fact]
	public void VersionLabelsShowTheBuildInDebugAndTheVersionInRelease()
	{
		Start();
		Assert.Equal("main Build: 1-2eab110 1 v1.0", GameScene.version.devText.text);
		Assert.Equal("v1.0", GameScene.version.bundleVersionText.text);
		Assert.Contains("main Build: 1-2eab110 2026-08-01", Log.ToString());
		Assert.Contains("Bundle: com.example.shapememory 1.0 1", Log.ToString());

		// In a release build the developer label shows only the version, and the bundle line is no
		// longer logged.
		Start(release: true);
		Assert.Equal("v1.0", GameScene.version.devText.text);
		Assert.DoesNotContain("Bundle:", Log.ToString());
	}

	[Fact]
	public void MuteSilencesTheMixerAndIsKeptAcrossARestart()
	{
		Start();
		var image = GameScene.mute.GetComponent<Image>();
		Program.Run("mute");
		Assert.Equal((1f, -80f), (image.color.a, Volume()));
		Program.Run("mute");
		Assert.Equal((0f, 0f), (image.color.a, Volume()));
		Assert.Contains("Sound: click", Log.ToString());

		// Sound is left muted before the restart with saved prefs, so the muted state must survive
		// it.
		Program.Run("mute");
		Start(keepPrefs: true);
		Assert.Equal((1f, -80f), (GameScene.mute.GetComponent<Image>().color.a, Volume()));
	}

	[Fact]
	public void TheTimerBarIsSquareCellsFilledByTheTimeLeft()
	{
		Start();
		var bar = GameScene.timerBar;
		Assert.Equal(10, bar.pixelBars);
		Assert.Equal((200, 20), (bar.barTexture.width, bar.barTexture.height));
		// Ten cells across a 200×20 texture give square 20-pixel cells, and the far corner pixel
		// being the bar colour shows the fill reaches the edge.
		Assert.Equal(bar.barColor, bar.barTexture.GetPixel(199, 19));

		Preview();
		Program.Run("wait 1");
		Assert.Equal(Generator.timer / Generator.timeLimit, bar.GetComponent<Image>().fillAmount, 0.01);
	}

	[Fact]
	public void TheGUIScaleFollowsTheScreen()
	{
		Start(width: 650, height: 1000);
		// At 650×1000 with height matching, the scale is 1000/325; after one frame with width
		// matching it is 650/325 = 2.
		Assert.Equal(1000 / 325f, GameScene.guiRoot.transform.localScale.x, 4);
		GameScene.guiRoot.matchHeight = false;
		Engine.RunFrame(Program.Step);
		Assert.Equal(2f, GameScene.guiRoot.transform.localScale.x);
	}

	[Fact]
	public void DebugOnlyObjectsHideInARelease()
	{
		Start();
		Assert.True(GameScene.development.activeSelf);
		Start(release: true);
		Assert.False(GameScene.development.activeSelf);
		Assert.DoesNotContain("Development:", Program.ScreenText());
	}

	[Fact]
	public void SceneChangeBuildsTheGameAnewAndAnUnknownNameIsLogged()
	{
		Start();
		WinRound();
		Program.Run("mute");
		var before = Generator;
		Program.Run("scene Nowhere");
		Assert.Contains("Error: no scene named 'Nowhere' is registered", Log.ToString());
		// An unknown name only logs an error and leaves the current generator in place.
		Assert.Same(before, Generator);

		Program.Run("scene");
		Assert.NotSame(before, Generator);
		// The old generator compares false, as a destroyed Unity object does. The new scene resets
		// the score but keeps the high score and the mute setting.
		Assert.False(before);
		Assert.Equal((0, 1), (GameScene.score.score, GameScene.score.highScore));
		Assert.Equal(1, GameScene.mute.muted);
	}

	[Fact]
	public void TheDeveloperHUDShowsRoundStreakAndMinimumScale()
	{
		Start();
		WinRound();
		Engine.RunFrame(Program.Step);
		Assert.Equal("2", Generator.roundGUI.text);
		Assert.Equal("1 (1)", Generator.streakGUI.text);
		Assert.Equal("0.25", Generator.timerDevText.text);
	}
}
