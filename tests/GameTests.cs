/*
 * Checks the game's rules by playing it: each test begins a new run, runs frames until a state is
 * reached, clicks shapes by their screen points and checks GameScene's fields, the generator's
 * state and the captured console output. The Play helpers wait for a preview to finish before any
 * click, so every pick lands during player selection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The game's jobs, played through the start's scene and player loop.
public class GameTests
{
	[Fact]
	public void ClickingThePreviewedShapeWinsTheRound()
	{
		Start();
		var preview = Preview();
		Assert.Single(preview);
		// The first round previews one shape, and the grid shows three.
		Assert.Equal(3, Shapes.Count());

		// A click runs one frame, so the score and the round have changed by the time it returns.
		Click(Shape(preview[0]));
		Assert.Equal(1, GameScene.score.score);
		Assert.Equal(2, Generator.round);
		Assert.Contains("Sound: right", Log.ToString());
		Until(() => Visible.Any() && Generator.currentState == ShapeGenerator.GameState.ShowShape);
		Assert.Single(Shapes);
		// The comma after the 1 keeps a score such as 10 from matching.
		Assert.Contains("Score 1,", Program.ScreenText());
	}

	[Fact]
	public void AWrongPickCostsALifeAndFadesTheRound()
	{
		Start();
		// Winning first puts the loss in round 2, so game-over row 0 reads "2".
		WinRound();
		var (correct, wrong) = PickWrong();
		// Alphas are sampled a frame apart: every shape must be fainter in the later frame.
		Engine.RunFrame(Program.Step);
		var alphas = Shapes.Select(Alpha).ToList();
		Engine.RunFrame(Program.Step);

		Assert.Equal(2f, Generator.health);
		Assert.True(GameScene.lives.lostLifeIcons[2].activeSelf);
		Assert.Equal("2", GameScene.stats.roundText[0].text);
		Assert.Equal(correct[0], GameScene.stats.correctShape[0].sprite.name);
		Assert.Equal(wrong.name, GameScene.stats.selectedShape[0].sprite.name);
		var red = wrong.GetComponent<SpriteRenderer>().color;
		Assert.Equal((1f, 0f, 0f), (red.r, red.g, red.b));
		Assert.All(Shapes.Select(Alpha).Zip(alphas), a => Assert.True(a.First < a.Second));
		Assert.Equal(0, Generator.streak);
		Assert.Contains("Sound: wrong", Log.ToString());
	}

	[Fact]
	public void ATimeoutCostsALifeWithABlankPick()
	{
		Start();
		var correct = Preview();
		// No click is made, so only the timer can cost the life; one more frame lets the GUI show
		// it.
		Until(() => Generator.health < 3);
		Engine.RunFrame(Program.Step);

		Assert.True(GameScene.lives.lostLifeIcons[2].activeSelf);
		Assert.True(GameScene.timerBar.GetComponent<Image>().fillAmount <= 0);
		Assert.Equal(correct[0], GameScene.stats.correctShape[0].sprite.name);
		Assert.Same(Generator.blankSprite, GameScene.stats.selectedShape[0].sprite);
	}

	[Fact]
	public void GameOverAfterThreeLossesThenRestart()
	{
		// Each wrong pick leaves the game in round 1, so all three rows and the analytics event
		// say round 1.
		Start(release: true);
		for (int i = 0; i < 3; i++)
		{
			PickWrong();
		}
		Until(() => Generator.gameOverCanvas.activeSelf);
		Assert.False(Generator.gameCanvas.activeSelf);
		Assert.Contains("Analytics: gameOver round=1", Log.ToString());
		Assert.All(GameScene.stats.roundText, t => Assert.Equal("1", t.text));

		// Goes through the command, which checks that the game-over screen is shown.
		Program.Run("restart");
		Assert.Equal(1, Generator.round);
		Assert.Equal(3f, Generator.health);
		Assert.Equal(0, GameScene.score.score);
		Assert.DoesNotContain(GameScene.lives.lostLifeIcons, icon => icon.activeSelf);
		Assert.True(Generator.gameCanvas.activeSelf);
		Assert.False(Generator.gameOverCanvas.activeSelf);
	}

	[Fact]
	public void PauseFreezesTheRoundAndResumingDuringAPreviewRestartsIt()
	{
		Start();
		var correct = Preview();
		Program.Run("pause");
		Assert.True(Generator.pauseGameCanvas.activeSelf);
		float timer = Generator.timer;
		var alphas = Shapes.Select(Alpha).ToList();
		// Sixty frames pass while paused, and the click is also ignored.
		Program.Run("wait 1");
		Click(Shape(correct[0]));
		Assert.Equal(timer, Generator.timer);
		Assert.Equal(alphas, Shapes.Select(Alpha));
		Assert.Equal(0, GameScene.score.score);

		Program.Run("pause");
		Assert.False(Generator.pauseGameCanvas.activeSelf);
		Click(Shape(correct[0]));
		Assert.Equal(1, GameScene.score.score);

		Until(() => Visible.Any() && Generator.currentState == ShapeGenerator.GameState.ShowShape);
		int play = Generator.playNumber;
		// Pausing and resuming during a preview starts the preview again, so playNumber goes up by
		// one while the round stays 2.
		Program.Run("pause");
		Program.Run("pause");
		Assert.Equal(play + 1, Generator.playNumber);
		Assert.Equal(2, Generator.round);
	}

	[Fact]
	public void AStreakOfStreakRewardGivesBackALife()
	{
		Start();
		// With a reward of 2, the two wins after the loss give the life back, and the streak label
		// reads "2 (2)".
		Generator.streakReward = 2;
		PickWrong();
		WinRound();
		WinRound();
		Engine.RunFrame(Program.Step);

		Assert.Equal(3f, Generator.health);
		Assert.False(GameScene.lives.lostLifeIcons[2].activeSelf);
		Assert.Contains("Sound: addLife", Log.ToString());
		Assert.Equal("2 (2)", Generator.streakGUI.text);
	}

	[Fact]
	public void TheHighScoreIsKeptAcrossARestart()
	{
		Start();
		WinRound();
		Assert.Equal(1, GameScene.score.highScore);

		// The prefs file is kept and Reset drops the cached values, so the new run reads the high
		// score from the file.
		Start(keepPrefs: true);
		Assert.Equal(0, GameScene.score.score);
		Assert.Contains("high score 1,", Program.ScreenText());
	}

	[Fact]
	public void RoundFiveShowsATwoByTwoGridAndAutomatedProgressionSteps()
	{
		Start();
		// Four wins reach round 5.
		for (int i = 0; i < 4; i++)
		{
			WinRound();
		}
		Preview();
		var points = Shapes.Select(Program.ScreenPoint).ToList();
		Assert.Equal(4, points.Count);
		// Two distinct x and two distinct y values among four points mean a two by two grid.
		Assert.Equal(2, points.Select(p => Math.Round(p.x)).Distinct().Count());
		Assert.Equal(2, points.Select(p => Math.Round(p.y)).Distinct().Count());

		Generator.automatedProgression = true;
		Generator.round = 9;
		float timeLimit = Generator.timeLimit;
		WinRound();
		Assert.True(Generator.progressionThisRound);
		Assert.Contains("Random progression: ", Log.ToString());
		Assert.True(Generator.timeLimit < timeLimit);
	}
}
