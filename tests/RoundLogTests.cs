/*
 * Checks two parts of round bookkeeping directly, with no scene: the HSV-to-RGB colour conversion
 * and the PlayInfo record of one round's clicks, misses and click times.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The engine is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoundLogTests
{
	[Fact]
	public void HSVtoRGBCoversEachHueSectorAndGivesGreyOutsideThem()
	{
		// Each hue sits 30 degrees into its 60-degree sector at full saturation and value, so one
		// channel is 1, one is 0 and one is 0.5. For example, hue 30 gives red 1, green 0.5 and
		// blue 0.
		float[][] expected = { new[] { 1f, .5f, 0 }, new[] { .5f, 1f, 0 }, new[] { 0, 1f, .5f }, new[] { 0, .5f, 1f }, new[] { .5f, 0, 1f }, new[] { 1f, 0, .5f } };
		for (int sector = 0; sector < 6; sector++)
		{
			Color c = HSVColor.HSVtoRGB(sector * 60 + 30, 1, 1, .5f);
			Assert.Equal(expected[sector], new[] { c.r, c.g, c.b });
			Assert.Equal(.5f, c.a);
		}
		// Hue 400 lies outside the six sectors, and with saturation 0.5 and value 0.8 every
		// channel is expected to be 0.4.
		Color grey = HSVColor.HSVtoRGB(400, .5f, .8f, 1);
		Assert.Equal(new[] { .4f, .4f, .4f }, new[] { grey.r, grey.g, grey.b });
	}

	[Fact]
	public void PlayInfoRecordsClicksMissesAndClickTimes()
	{
		var info = new PlayInfo(new ArrayList { "circle", "star" }, 3, 7);
		info.ClickedShape("square", 2f);
		info.ClickedShape("circle", 1f);
		info.ClickedShape("circle", 3f);

		Assert.Equal(new ArrayList { "square", "circle", "circle" }, info.GetClickedShapes());
		Assert.Equal(new ArrayList { "star" }, info.GetMissedShapes());
		Assert.Equal(3, info.GetRoundNumber());
		// The wrong square's click time counts too: (2 + 1 + 3) / 3 = 2.
		Assert.Equal(2f, info.GetAvgClickTime());
		Assert.Equal(1f, info.GetMinClickTime());
		Assert.Equal(3f, info.GetMaxClickTime());
	}
}
