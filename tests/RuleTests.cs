/*
 * Checks one rule at a time from a fresh game: which taps move the frog, how forced-heading,
 * crawl, freeze and one-second trap hexagons limit moves, the candy price of a revive, and when
 * the rating prompt appears. Each test sets a hexagon type or a pref by hand, taps, and then reads
 * currentobj, the bubble or the end screen.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	// From the start hexagon, row 0 column 5; row 1 column 6 is raised.
	[Theory]
	[InlineData(1, 5, true)]
	[InlineData(2, 6, true)]
	[InlineData(2, 4, false)]
	[InlineData(1, 6, false)]
	[InlineData(2, 5, false)]
	public void AHopNeedsAClearPathToAnOpenHexagon(int row, int column, bool moves)
	{
		GamePlayManager game = Play.Start();
		game.Tap(row, column);
		// A refused tap leaves currentobj on the start hexagon, so the comparison is false.
		Assert.Equal(moves, game.currentobj == game.Hexagon(row, column));
	}

	[Fact]
	public void AForcedHeadingRefusesAnyOtherMove()
	{
		GamePlayManager game = Play.Start();
		Hexagon force = game.Hexagon(1, 5).GetComponent<Hexagon>();
		force.hexagonType = HexagonType.Force_direction;
		force.direction = 90;
		game.Tap(1, 5);
		game.Tap(2, 5);
		Assert.Same(game.Hexagon(1, 5), game.currentobj);
		// A refused tap keeps LastHexagon as well; row 1 column 4 lies along the 90 degree heading
		// and is allowed.
		Assert.Same(game.Hexagon(1, 5), game.LastHexagon);
		game.Tap(1, 4);
		Assert.Same(game.Hexagon(1, 4), game.currentobj);
	}

	[Fact]
	public void CrawlAllowsOnlyAnAdjacentMove()
	{
		GamePlayManager game = Play.Start();
		game.Hexagon(1, 5).GetComponent<Hexagon>().hexagonType = HexagonType.Crawl;
		game.Hexagon(2, 4).GetComponent<Hexagon>().colorlevel = 1;
		game.Tap(1, 5);
		Assert.Equal("crawl", game.Bubble.GetComponent<UISprite>().spriteName);
		// Row 3 column 4 is two rows away and is refused while crawling, whereas row 2 column 5 is
		// adjacent and allowed.
		game.Tap(3, 4);
		Assert.Same(game.Hexagon(1, 5), game.currentobj);
		game.Tap(2, 5);
		Assert.Same(game.Hexagon(2, 5), game.currentobj);
	}

	[Fact]
	public void FreezeHoldsTheFrogForOneSecond()
	{
		GamePlayManager game = Play.Start();
		game.Hexagon(1, 5).GetComponent<Hexagon>().hexagonType = HexagonType.Freeze;
		game.Tap(1, 5);
		// This tap, 0.4 s after landing, is refused while the bubble shows; by 1.2 s after landing
		// the freeze is over.
		game.Tap(2, 5);
		Assert.Same(game.Hexagon(1, 5), game.currentobj);
		Assert.True(game.Bubble.activeSelf);
		Host.Run(0.4f);
		Assert.False(game.Bubble.activeSelf);
		game.Tap(2, 5);
		Assert.Same(game.Hexagon(2, 5), game.currentobj);
	}

	[Fact]
	public void TheOneSecondTrapKillsOnlyAFrogThatStays()
	{
		foreach (bool leave in new[] { true, false })
		{
			GamePlayManager game = Play.Start();
			game.Hexagon(1, 5).GetComponent<Hexagon>().hexagonType = HexagonType._1sectrap;
			game.Tap(1, 5);
			if (leave)
				game.Tap(2, 5);
			Host.Run(1);
			Assert.Equal(!leave, game.EndUI.activeSelf);
		}
	}

	[Fact]
	public void ReviveNeedsTwentyFiveCandy()
	{
		GamePlayManager game = Play.Start();
		game.Tap(1, 5);
		Host.Run(3);
		// With 24 candy, one short of 25, the end screen stays up, the candy is untouched and time
		// stays stopped.
		PlayerPrefs.SetInt("Candy", 24);
		game.gameObject.SendMessage("Revive");
		Assert.True(game.EndUI.activeSelf);
		Assert.Equal(24, PlayerPrefs.GetInt("Candy"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TheRatingPromptComesAfterFiveGamesUntilRated()
	{
		GamePlayManager game = Play.Start();
		// After five games, Restart shows the prompt and stays in Main; once Rated is sent,
		// Restart goes to Start.
		PlayerPrefs.SetInt("GamesPlayed", 5);
		game.gameObject.SendMessage("Restart");
		Host.Frame(1f / 60f);
		Assert.True(game.RateUsUI.activeSelf);
		Assert.Equal("Main", Host.Scene);
		game.gameObject.SendMessage("Rated");
		game.gameObject.SendMessage("Restart");
		Host.Frame(1f / 60f);
		Assert.Equal("Start", Host.Scene);
	}
}
