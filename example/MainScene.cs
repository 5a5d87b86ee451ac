// The host's part: builds the Main scene the way the editor had it filled in (the scene file is not in this project).
using System;
using UnityEngine;

public static class MainScene
{
	static GameObject Add(string name, GameObject parent, float x, float y)
	{
		GameObject obj = new GameObject(name);
		// Sets the parent before the local position, so (x, y) is always relative to the parent,
		// whatever the parent setter does with the old position.
		if (parent != null)
			obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	static T Tween<T>(GameObject obj, float duration) where T : UITweener, new()
	{
		T tween = obj.AddComponent<T>();
		tween.duration = duration;
		// Built disabled so nothing plays at build time; the game enables the tween when it needs
		// it.
		tween.enabled = false;
		return tween;
	}

	// A row prefab: 11 hexagons named "0".."10", 217 apart, open but for the raised column.
	static GameObject Row(string name, GameObject holder, bool even, int raised)
	{
		// A raised of -1 matches no column, so all 11 hexagons start open.
		GameObject row = Add(name, holder, 0, 0);
		RowSetting setting = row.AddComponent<RowSetting>();
		setting.even = even;
		setting.hexagons = new GameObject[11];
		for (int k = 0; k < 11; k++)
		{
			// Columns run from x -1085 (column 0) to 1085 (column 10), with column 5 at x 0.
			GameObject obj = Add(k.ToString(), row, (k - 5) * 217, 0);
			obj.AddComponent<UISprite>().spriteName = k == raised ? "1" : "0";
			obj.AddComponent<UIButtonColor>();
			Tween<TweenColor>(obj, 0.6f);
			Hexagon hexagon = obj.AddComponent<Hexagon>();
			hexagon.colorlevel = k == raised ? 1 : 0;
			// A 180-wide box on a 217 pitch leaves a 37-unit gap, so neighbouring colliders never
			// overlap.
			obj.AddComponent<BoxCollider>().size = new Vector3(180, 180, 1);
			hexagon.effects = Add("effects", obj, 0, 0);
			// Hidden until ResetRow gives the hexagon a special type.
			hexagon.effects.AddComponent<UISprite>().enabled = false;
			setting.hexagons[k] = obj;
		}
		return row;
	}

	static GameObject Panel(string name, GameObject parent)
	{
		GameObject obj = Add(name, parent, 0, 0);
		obj.AddComponent<UIPanel>();
		// The fade-in starts from fully transparent.
		Tween<TweenAlpha>(obj, 0.5f).from = 0f;
		return obj;
	}

	static UILabel Label(string name, GameObject parent, float y, string text)
	{
		UILabel label = Add(name, parent, 0, y).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static void Build()
	{
		GameObject root = Add("UI Root", null, 0, 0);
		// A local unit is 1/1166 of a world unit. So leftedge and rightedge at ±1166 sit at world
		// x ±1, and Print's test of |y| <= 1 spans the same 1166 units up and down.
		root.transform.localScale = Vector3.one / 1166f;
		GameObject prefabs = Add("Prefabs", root, 0, 0);
		// Keeps the row templates and atlases inactive and out of play.
		prefabs.SetActive(false);

		GamePlayManager game = Add("GamePlayManager", root, 0, 0).AddComponent<GamePlayManager>();
		game.BGM = game.gameObject.AddComponent<AudioSource>();
		game.android_zone_id = "YOUR_UNITY_ADS_GAME_ID";
		game.NormalCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		// Starts and ends at 0.5, rises to 1 at 0.25 and falls to 0 at 0.75.
		game.ShakeCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, 0f), new Keyframe(1f, 0.5f));
		for (int i = 0; i < 12; i++)
		{
			// Index 0 holds the greys that Start uses; the others are the palettes picked every 50 points.
			Color light = i == 0 ? new Color(235f / 255f, 235f / 255f, 235f / 255f) : new Color(0.6f + 0.35f * MathF.Sin(i), 0.6f + 0.35f * MathF.Sin(i + 2), 0.6f + 0.35f * MathF.Sin(i + 4));
			// For index 0, 235/255 × 179/235 gives a dark grey of 179/255.
			float dark = i == 0 ? 179f / 235f : 0.76f;
			// Each palette channel stays within 0.6 ± 0.35, that is 0.25 to 0.95. Bottom colours
			// are half the light ones.
			game.LightColor.Add(light);
			game.DarkColor.Add(new Color(light.r * dark, light.g * dark, light.b * dark));
			game.BottomColor.Add(new Color(light.r * 0.5f, light.g * 0.5f, light.b * 0.5f));
		}
		for (int i = 1; i <= 3; i++)
		{
			game.Jump_Atlas.Add(Add("Jump atlas " + i, prefabs, 0, 0).AddComponent<UIAtlas>());
			game.Climb_Atlas.Add(Add("Climb atlas " + i, prefabs, 0, 0).AddComponent<UIAtlas>());
		}

		game.Vertical = Add("Vertical", root, 0, 0);
		Tween<TweenPosition>(game.Vertical, 5.5f);
		game.Game = Add("Game", game.Vertical, 0, 0);
		Tween<TweenPosition>(game.Game, 0.3f);
		// Start and CheckScore take every child of Stage for a row, so the Player stands beside it in Game's space.
		game.Stage = game.stage = Add("Stage", game.Game, 0, 0);
		game.row0 = Row("row0", prefabs, true, -1);
		// Row 1 has column 6 raised, the hexagon the rule tests count on.
		game.row1 = Row("row1", prefabs, false, 6);

		// On row 0, column 5.
		game.Player = Add("Player", game.Game, 0, -240);
		// Against 180-wide hexagons, this box touches one only when their centres are within 110
		// in x and y.
		game.Player.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
		game.Player.AddComponent<Rigidbody>();
		TweenPosition hop = Tween<TweenPosition>(game.Player, 0.3f);
		// From and to both start at the spawn point, so the hop leaves the frog in place until a
		// target is set.
		hop.from = hop.to = game.Player.transform.localPosition;
		Tween<TweenAlpha>(game.Player, 0.3f).from = 0f;
		game.Frog = Add("Frog", game.Player, 0, 0);
		game.Frog.AddComponent<UISprite>().spriteName = "jump1";
		Tween<TweenRotation>(game.Frog, 0.1f);
		game.Jump = Add("Jump", game.Player, 0, 0);
		game.Jump.AddComponent<UISprite>();
		game.Jump.AddComponent<UISpriteAnimation>();
		Tween<TweenScale>(game.Jump, 0.35f).to = new Vector3(1.3f, 1.3f, 1f);
		game.Jump.SetActive(false);
		game.Climb = Add("Climb", game.Player, 0, 0);
		game.Climb.AddComponent<UISprite>();
		game.Climb.AddComponent<UISpriteAnimation>();
		game.Climb.SetActive(false);
		// Sits 150 above the frog and, as its child, moves with it.
		game.Bubble = Add("Bubble", game.Player, 0, 150);
		game.Bubble.AddComponent<UISprite>();
		Bubble bubble = game.Bubble.AddComponent<Bubble>();
		bubble.arrow = Add("Arrow", game.Bubble, 0, 0);
		bubble.arrow.AddComponent<UISprite>().spriteName = "arrow";
		game.Bubble.SetActive(false);

		game.CandyRewardText = Add("CandyRewardText", game.Game, 0, 0);
		game.CandyRewardText.AddComponent<UILabel>().text = "+1";
		Tween<TweenPosition>(game.CandyRewardText, 1f);
		Tween<TweenAlpha>(game.CandyRewardText, 1f).to = 0f;
		game.CandyRewardText.SetActive(false);

		game.MoveToStart = Add("MoveToStart", root, 0, -150);
		game.MoveToStart.AddComponent<UISprite>();
		Tween<TweenAlpha>(game.MoveToStart, 1f);
		game.Mask = Add("Mask", root, 0, 0);
		game.Mask.AddComponent<UISprite>();
		game.Mask.SetActive(false);
		// 583 is half of 1166, the distance from the centre to either edge.
		game.Saw = Add("Saw", root, -583, -1100);
		game.Saw2 = Add("Saw2", root, 583, -1100);
		foreach (GameObject saw in new[] { game.Saw, game.Saw2 })
		{
			saw.AddComponent<UISprite>();
			Tween<TweenColor>(saw, 0.6f);
		}
		game.leftedge = Add("leftedge", root, -1166, 0);
		game.rightedge = Add("rightedge", root, 1166, 0);
		game.Score_Label = Label("Score", root, 1000, "0");
		game.Bestscore_Label = Label("Best", root, 900, "BEST: 0");

		game.EndUI = Add("EndUI", root, 0, 0);
		game.End_Rectangle = Add("End_Rectangle", game.EndUI, 0, 0);
		game.End_Rectangle.AddComponent<UISprite>();
		Tween<TweenAlpha>(game.End_Rectangle, 0.5f).from = 0f;
		game.End_Home = Panel("End_Home", game.EndUI);
		game.End_Restart = Panel("End_Restart", game.EndUI);
		game.End_Score_Label = Label("End_Score", game.EndUI, 200, "0");
		game.CandyToContinue = Add("CandyToContinue", game.EndUI, 0, -200);
		game.VideoToContinue = Add("VideoToContinue", game.EndUI, 0, -400);
		game.ReLoad = Add("ReLoad", game.EndUI, 0, -600);
		game.ReLoad.AddComponent<BoxCollider>().size = new Vector3(300, 150, 1);
		game.EndUI.SetActive(false);
		game.RateUsUI = Add("RateUsUI", root, 0, 0);
		game.RateUsUI.SetActive(false);

		// A few rows below the player, fixed on the screen; rows are recycled below the screen.
		GameObject death = Add("DeathCollider", root, 0, -1300);
		// 2332 is twice 1166, spanning leftedge to rightedge.
		death.AddComponent<BoxCollider>().size = new Vector3(2332, 600, 1);
		death.AddComponent<DeathTrigger>();
		game.DeathCollider = death.transform;
		// Sits inside the death collider's band, which spans y -1600 to -1000.
		game.ClearOldRowCollider = Add("ClearOldRowCollider", root, 0, -1400).transform;
	}
}
