/*
 * Plays whole rounds through Play's helpers and checks outcomes that build up over many rounds or
 * come from timeouts: shape coverage, click-time logging, best-streak saving and automated
 * progression. It also checks the PlayInfo win rule on its own.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using static Play;

// The slips that gave wrong results in a played game, each kept mended by a test.
public class SlipTests
{
	[Fact]
	public void EveryShapeIsShownBothAsACorrectShapeAndAsADecoy()
	{
		Start();
		var all = Resources.LoadAll<Sprite>("Sprites/Shapes").Select(s => s.name).ToHashSet();
		var correct = new HashSet<string>();
		var decoys = new HashSet<string>();
		// Stops once both sets hold every shape sprite, or after 150 rounds.
		for (int round = 0; round < 150 && !(correct.SetEquals(all) && decoys.SetEquals(all)); round++)
		{
			var preview = Preview();
			correct.UnionWith(preview);
			// Shapes on screen that are not in the preview count as decoys.
			decoys.UnionWith(Shapes.Select(s => s.name).Except(preview));
			foreach (var name in preview)
			{
				Click(Shape(name));
			}
		}
		Assert.Equal(all.Order(), correct.Order());
		Assert.Equal(all.Order(), decoys.Order());
	}

	[Fact]
	public void GameOverClickTimesAreNumbersAfterTimeouts()
	{
		Start();
		Until(() => Generator.gameOverCanvas.activeSelf);
		var line = Log.ToString().Split('\n').Single(l => l.StartsWith("Click Times"));
		Assert.DoesNotContain("NaN", line);
	}

	[Fact]
	public void TheBestStreakIsSavedWhenATimeoutEndsIt()
	{
		Start();
		WinRound();
		WinRound();
		Preview();
		// Waiting for health to drop lets a timeout end the two-round streak before the restart
		// reloads prefs.
		Until(() => Generator.health < 3);
		Start(keepPrefs: true);
		Assert.Equal(2, Generator.streakBest);
	}

	[Fact]
	public void AutomatedProgressionDrawsEveryStepAndAddsCorrectShapesLate()
	{
		Start();
		Generator.automatedProgression = true;
		for (int i = 0; i < 200; i++)
		{
			Program.Run("pause");
			// Each pass resets to round 85 with 9 shapes, 2 of them correct, and the second pause
			// must raise the correct count to exactly 3.
			Generator.round = 85;
			Generator.shapesToShow = 9;
			Generator.correctShapesToShow = 2;
			Generator.progressionThisRound = false;
			Program.Run("pause");
			Assert.Equal(3, Generator.correctShapesToShow);
		}
		Assert.Contains("Random progression: 9", Log.ToString());
	}

	[Fact]
	public void PlayInfoIsWonOnlyWhenEveryCorrectShapeAndNoOtherWasClicked()
	{
		PlayInfo Play(params string[] clicks)
		{
			var info = new PlayInfo(new ArrayList { "circle", "star" }, 1, 1);
			foreach (var shape in clicks)
			{
				info.ClickedShape(shape, 1);
			}
			return info;
		}
		Assert.True(Play("star", "circle").IsWin());
		Assert.False(Play("star").IsWin());
		// An extra wrong click loses the round even when both correct shapes were clicked.
		Assert.False(Play("star", "square", "circle").IsWin());
	}
}
