// The host's part: loads the Main scene, runs frames at 60 a second and lets a person play in a terminal.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Help = "commands: tap ROW COLUMN | wait SECONDS | press NAME (Revive, ShowAdPlacement, Restart, ReloadScene, Rated, Later, Never) | quit\n"
		+ "hexagons: . open, # raised, Fz freeze, Cr crawl, F<angle> forced heading, X trap, X1 1-second trap, $ candy; [ ] the frog";

	// Loads the Main scene and runs its first frame.
	public static void Load()
	{
		// Registered under the name that Host.Load and the reload use.
		Host.Scenes["Main"] = MainScene.Build;
		Host.Load("Main");
		Host.Frame(1f / 60f);
	}

	public static void Main()
	{
		Load();
		Console.WriteLine(Help);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			GamePlayManager game = GamePlayManager.GetInstance();
			// The row is its number in play, not its place on screen. The column is checked
			// against the 11 hexagons.
			if (words[0] == "tap" && words.Length == 3 && int.TryParse(words[1], out int row) && int.TryParse(words[2], out int column) && column >= 0 && column <= 10)
			{
				GameObject target = Hexagon(game, row, column);
				if (target == null)
				{
					Console.WriteLine("No row " + row + " on the board.");
					continue;
				}
				target.SendMessage("OnClick");
				// 0.4 s outlasts the 0.3 s hop tween, so the frog has landed before the board
				// prints.
				Host.Run(0.4f);
			}
			else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				Host.Run(seconds);
			else if (words[0] == "press" && words.Length == 2)
			{
				game.gameObject.SendMessage(words[1]);
				Host.Run(0.1f);
			}
			else
			{
				Console.WriteLine(Help);
				continue;
			}
			// Restart and the rating buttons can leave Main for Start, as the tests show.
			if (Host.Scene != "Main")
			{
				Console.WriteLine("Scene " + Host.Scene + " (the menu) is not part of this project: the game ends here.");
				return;
			}
			Print();
		}
	}

	// The hexagon in that column of the live row with that number, or null.
	public static GameObject Hexagon(GamePlayManager game, int row, int column)
	{
		// Even rows are searched before odd ones; the first row with that number wins.
		GameObject target = game.Row_Even.Concat(game.Row_Odd).FirstOrDefault(r => r.GetComponent<RowSetting>().row == row);
		return target == null ? null : target.GetComponent<RowSetting>().hexagons[column];
	}

	static string Cell(GameObject obj)
	{
		Hexagon hexagon = obj.GetComponent<Hexagon>();
		switch (hexagon.hexagonType)
		{
			case HexagonType.Freeze: return "Fz";
			case HexagonType.Crawl: return "Cr";
			case HexagonType.Force_direction: return "F" + hexagon.direction;
			case HexagonType.Trap: return "X";
			case HexagonType._1sectrap: return "X1";
			case HexagonType.Candy: return "$";
		}
		return hexagon.colorlevel == 0 ? "." : "#";
	}

	// The rows on screen, top to bottom; odd rows sit half a hexagon to the left of even ones.
	static void Print()
	{
		GamePlayManager game = GamePlayManager.GetInstance();
		// World y within ±1 means within 1166 root units of the centre.
		RowSetting[] rows = game.Stage.transform.Cast<Transform>().Select(t => t.GetComponent<RowSetting>())
			.Where(r => Math.Abs(r.transform.position.y) <= 1f).OrderByDescending(r => r.transform.position.y).ToArray();
		// The frog's hexagon is the one nearest the Player in Game space. First throws if no row
		// is within range.
		GameObject frog = rows.SelectMany(r => r.hexagons)
			.OrderBy(h => Vector3.Distance(h.transform.localPosition + h.transform.parent.localPosition, game.Player.transform.localPosition)).First();
		foreach (RowSetting row in rows)
		{
			// Each cell is 6 characters with its text ending at the 4th, so "[Fz]" fits.
			string cells = string.Concat(row.hexagons.Select(h => (h == frog ? "[" + Cell(h) + "]" : Cell(h)).PadLeft(4).PadRight(6)));
			// Three spaces is half a 6-character cell, which sets even rows right of odd ones.
			Console.WriteLine(row.row.ToString().PadLeft(5) + " |" + (row.row % 2 == 0 ? "   " : "") + cells);
		}
		Console.WriteLine("frog on row " + frog.transform.parent.GetComponent<RowSetting>().row + " column " + frog.name
			+ " | score " + game.Score_Label.text + " | " + game.Bestscore_Label.text + " | candy " + PlayerPrefs.GetInt("Candy"));
		string up = (game.EndUI.activeSelf ? " end screen (score " + game.End_Score_Label.text + ")" : "")
			+ (game.RateUsUI.activeSelf ? " rate prompt" : "")
			+ (game.Bubble.activeSelf ? " bubble " + game.Bubble.GetComponent<UISprite>().spriteName : "");
		Console.WriteLine("up:" + (up == "" ? " nothing" : up));
	}
}
