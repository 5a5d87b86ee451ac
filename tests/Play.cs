// Loads the example's Main scene and plays it the way the terminal does: taps by OnClick, time by frames.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static GamePlayManager Start()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		return Load();
	}

	// Loads Main again with the prefs kept, as ReloadScene does.
	public static GamePlayManager Load()
	{
		Messenger.Cleanup();
		Program.Load();
		return GamePlayManager.GetInstance();
	}

	public static GameObject Hexagon(this GamePlayManager game, int row, int column)
	{
		return Program.Hexagon(game, row, column);
	}

	public static void Tap(this GamePlayManager game, int row, int column)
	{
		game.Hexagon(row, column).SendMessage("OnClick");
		Host.Run(0.4f);
	}
}
