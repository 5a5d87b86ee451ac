/*
 * Plays whole jobs of the game through a freshly loaded Main scene: hexagons are tapped by row and
 * column, frames are advanced with Host.Run and Host.Frame, and the tests then read the frog's
 * position, the score and colours, the board's motion, the special hexagons, death, revive and the
 * end-screen buttons. Each test starts from cleared prefs and a time scale of 1 through
 * Play.Start, and sets candy, ad or rating state by writing PlayerPrefs directly. Revive, Restart
 * and the other actions are sent by name to the manager's object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, played through the example's scene.
public class JobTests
{
	/// <summary>
	/// The tap plus three more seconds gives 3.4 seconds without input, long enough for the sliding
	/// board to carry the frog into the death line, so callers expect the end screen afterwards.
	/// </summary>
	static void Die(GamePlayManager game)
	{
		game.Tap(1, 5);
		Host.Run(3);
	}

	[Fact]
	public void HopClimbsJumpsRefusesAndLocksInput()
	{
		GamePlayManager game = Play.Start();
		// Row 2 column 6 is one hop from the start hexagon at row 0 column 5, and the frog turns
		// to -30 degrees for that heading.
		game.Tap(2, 6);
		Assert.Equal(new Vector3(217, 132, 0), game.Player.transform.localPosition);
		Assert.Equal(-30f, game.Frog.transform.eulerAngles.z);
		// Tapping the hexagon the frog already stands on is refused and tints it the red (1, 0.3,
		// 0.3).
		game.Hexagon(2, 6).SendMessage("OnClick");
		Assert.Equal(new Color(1f, 0.3f, 0.3f), game.Hexagon(2, 6).GetComponent<UISprite>().color);
		Host.Run(0.4f);
		game.Hexagon(3, 6).SendMessage("OnClick");
		Assert.Equal(new Color(1f, 0.3f, 0.3f), game.Hexagon(3, 6).GetComponent<UISprite>().color);
		Host.Run(0.4f);
		// After the refused tap on row 3 column 6, the frog has not moved.
		Assert.Equal(new Vector3(217, 132, 0), game.Player.transform.localPosition);
		// Two clicks in the same frame give only one hop, which ends at (326, 318, 0) after 0.4
		// seconds.
		game.Hexagon(3, 7).SendMessage("OnClick");
		game.Hexagon(2, 7).SendMessage("OnClick");
		Host.Run(0.4f);
		Assert.Equal(new Vector3(326, 318, 0), game.Player.transform.localPosition);
	}

	[Fact]
	public void LandingScoresTheRowAndEveryFiftyBringsANewPalette()
	{
		GamePlayManager game = Play.Start();
		game.Tap(1, 5);
		Assert.Same(game.Hexagon(1, 5), game.currentobj);
		Assert.Equal("1", game.Score_Label.text);
		// Renumbering the row that holds row 3 to 50 lets it be addressed as row 50, so landing
		// there gives a score of 50 without fifty hops.
		game.Hexagon(3, 5).transform.parent.GetComponent<RowSetting>().row = 50;
		game.Tap(2, 5);
		game.Tap(50, 5);
		Assert.Equal(50, game.score);
		// Reaching 50 picks a palette numbered 1 to 11, and the hexagon and saw tweens head for
		// that palette's light and bottom colours.
		Assert.InRange(game.GameColorNum, 1, 11);
		Assert.Equal(game.GetLightColor(), game.Hexagon(2, 5).GetComponent<TweenColor>().to);
		Assert.Equal(game.GetBottomColor(), game.Saw.GetComponent<TweenColor>().to);
	}

	[Fact]
	public void TheBoardSlidesFromTheFirstTapRecyclesRowsAndSpeedsUp()
	{
		GamePlayManager game = Play.Start();
		Host.Run(1);
		// The board stays still until the first tap.
		Assert.Equal(0f, game.Vertical.transform.localPosition.y);
		game.Tap(1, 5);
		float y = game.Vertical.transform.localPosition.y;
		Host.Frame(1f / 60f);
		// One frame of 1/60 s moves the board down 7.8 units, that is 468 units a second, checked
		// to three decimals.
		Assert.Equal(7.8f, y - game.Vertical.transform.localPosition.y, 3);
		game.Hexagon(2, 5).transform.parent.GetComponent<RowSetting>().row = 120;
		// Landing on a row numbered 120 raises the speed to 10.4 units a frame, 624 a second.
		game.Tap(120, 5);
		Host.Run(0.5f);
		y = game.Vertical.transform.localPosition.y;
		Host.Frame(1f / 60f);
		Assert.Equal(10.4f, y - game.Vertical.transform.localPosition.y, 3);
		Host.Run(0.5f);
		// Rows that slide away are reused, not added: the last even row now carries a number above
		// 10, yet there are still 8 even rows and 16 children under Stage.
		Assert.True(game.Row_Even.Last().GetComponent<RowSetting>().row > 10);
		Assert.Equal(8, game.Row_Even.Count);
		Assert.Equal(16, game.Stage.transform.childCount);
	}

	[Fact]
	public void SpecialHexagonsGiveCandyForceAHeadingAndKill()
	{
		GamePlayManager game = Play.Start();
		game.Hexagon(1, 5).GetComponent<Hexagon>().hexagonType = HexagonType.Candy;
		game.Tap(1, 5);
		Assert.Equal(1, PlayerPrefs.GetInt("Candy"));
		Assert.Equal(HexagonType.Normal, game.Hexagon(1, 5).GetComponent<Hexagon>().hexagonType);
		Assert.True(game.CandyRewardText.activeSelf);
		Hexagon force = game.Hexagon(2, 5).GetComponent<Hexagon>();
		force.hexagonType = HexagonType.Force_direction;
		force.direction = 90;
		game.Tap(2, 5);
		Assert.Equal("force_direction", game.Bubble.GetComponent<UISprite>().spriteName);
		Assert.Equal(90f, game.Bubble.GetComponent<Bubble>().arrow.transform.eulerAngles.z);
		game.Hexagon(2, 4).GetComponent<Hexagon>().hexagonType = HexagonType.Trap;
		// Row 2 column 4 lies along the 90 degree heading, so the hop is allowed, and the trap
		// kills at once.
		game.Tap(2, 4);
		Assert.False(game.Bubble.activeSelf);
		Assert.True(game.EndUI.activeSelf);
	}

	[Fact]
	public void TheSlidingBoardCarriesTheFrogIntoTheDeathLine()
	{
		GamePlayManager game = Play.Start();
		Die(game);
		Assert.True(game.losed);
		Assert.True(game.EndUI.activeSelf);
		Assert.Equal("1", game.End_Score_Label.text);
		// The first score becomes the stored best, and time stops at a scale of 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Challenge_BestScore"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void ReviveWithCandyOrAnAdLiftsTheBoardAddsGroundAndClearsTheTrap()
	{
		GamePlayManager game = Play.Start();
		GameObject trap = game.Hexagon(1, 5);
		trap.GetComponent<Hexagon>().hexagonType = HexagonType._1sectrap;
		game.Tap(1, 5);
		Host.Run(1);
		Assert.True(game.EndUI.activeSelf);
		PlayerPrefs.SetInt("Candy", 30);
		float y = game.Vertical.transform.localPosition.y;
		int lowest = game.Row_Even[0].GetComponent<RowSetting>().row;
		// Moving an odd row into the pool by hand leaves the rows uneven; Revive must put it back
		// in Row_Odd and keep every Row_Even row even.
		GameObject pooled = game.Row_Odd[0];
		game.gameObject.SendMessage("Row_Odd_Remove", pooled);
		game.gameObject.SendMessage("Row_Pool_Add", pooled);
		game.gameObject.SendMessage("Revive");
		Assert.All(game.Row_Even, row => Assert.True(row.GetComponent<RowSetting>().even));
		Assert.Contains(pooled, game.Row_Odd);
		// Revive costs 25 candy, so 30 becomes 5.
		Assert.Equal(5, PlayerPrefs.GetInt("Candy"));
		Assert.False(game.EndUI.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(y + 900, game.Vertical.transform.localPosition.y);
		// Ground is added below: the lowest even row is now numbered 4 less than before, the board
		// is 900 units higher, and the trap is cleared.
		Assert.Equal(lowest - 4, game.Row_Even[0].GetComponent<RowSetting>().row);
		Assert.Equal(HexagonType.Normal, trap.GetComponent<Hexagon>().hexagonType);
		Host.Run(0.4f);
		game.Tap(2, 5);
		// Four seconds with no further taps let the board carry the frog to the death line again.
		Host.Run(4);
		Assert.True(game.EndUI.activeSelf);
		// With 5 candy, below what Revive needs, the ad path still revives and takes no candy.
		game.gameObject.SendMessage("ShowAdPlacement");
		Assert.False(game.EndUI.activeSelf);
		Assert.Equal(5, PlayerPrefs.GetInt("Candy"));
	}

	[Fact]
	public void TheEndScreenButtonsLeaveForTheMenuOrReloadTheGame()
	{
		GamePlayManager game = Play.Start();
		Die(game);
		// ReloadScene loads Main again within 0.1 s with the prefs kept, which gives a new manager
		// instance and a second counted game.
		game.gameObject.SendMessage("ReloadScene");
		Host.Run(0.1f);
		Assert.Equal("Main", Host.Scene);
		Assert.NotSame(game, GamePlayManager.GetInstance());
		Assert.Equal(2, PlayerPrefs.GetInt("GamesPlayed"));
		game = GamePlayManager.GetInstance();
		// With NoAd set, Restart still goes to the Start scene one frame later, sets PlayAd to 1
		// and lets time run again.
		PlayerPrefs.SetInt("NoAd", 1);
		Die(game);
		game.gameObject.SendMessage("Restart");
		Host.Frame(1f / 60f);
		Assert.Equal("Start", Host.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayAd"));
		Assert.Equal(1f, Time.timeScale);
		game = Play.Load();
		// Never, from the rating prompt, also goes to Start and stores Rated as 1.
		game.gameObject.SendMessage("Never");
		Host.Frame(1f / 60f);
		Assert.Equal("Start", Host.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
	}

	[Fact]
	public void ConnectionStatusMapsReachability()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Equal(0, GamePlayManager.ConnectionStatus());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.Equal(1, GamePlayManager.ConnectionStatus());
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Assert.Equal(2, GamePlayManager.ConnectionStatus());
		// Any value outside the three named states maps to -1.
		Application.internetReachability = (NetworkReachability)7;
		Assert.Equal(-1, GamePlayManager.ConnectionStatus());
	}
}
