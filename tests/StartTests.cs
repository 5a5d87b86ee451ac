/*
 * Loads Main with a best score of 7 and frog 2 saved, then checks the 16 board rows, the frog on
 * row 0 column 5, the game count, the best label, the frog sprite, Climb_Atlas[1], the hexagon
 * colours and the start fade.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartBuildsTheBoardAroundTheFrog()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Challenge_BestScore", 7);
		PlayerPrefs.SetInt("Frog", 2);
		GamePlayManager game = Play.Load();

		Assert.Equal(16, game.Stage.transform.childCount);
		Assert.Equal(game.Hexagon(0, 5), game.currentobj);
		Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
		Assert.Equal("BEST: 7", game.Bestscore_Label.text);
		Assert.Equal("jump2", game.Frog.GetComponent<UISprite>().spriteName);
		Assert.Same(game.Climb_Atlas[1], game.Climb.GetComponent<UISprite>().atlas);
		Assert.Equal(179f / 255f, game.Hexagon(1, 6).GetComponent<UISprite>().color.r, 3);
		Assert.Equal(235f / 255f, game.Hexagon(1, 5).GetComponent<UIButtonColor>().defaultColor.r, 3);
		Assert.True(game.MoveToStart.GetComponent<TweenAlpha>().enabled);
	}
}
