using System.Collections;
using UnityEngine;

public class Hexagon : MonoBehaviour
{
	public int colorlevel = 0;//0=open //1=raised
	public HexagonType hexagonType = HexagonType.Normal;
	public int direction = 0;//30, -30, 90, -90, 145 or -145 for Force_direction
	public GameObject effects;

	// The hexagon's position in the Game's space: its local position plus its row's.
	Vector3 GamePosition()
	{
		// This equals Game space only while Stage sits at Game's origin at unit scale, as
		// MainScene builds it.
		return transform.localPosition + transform.parent.localPosition;
	}

	void OnClick()
	{
		GamePlayManager manager = GamePlayManager.GetInstance();
		// Taps after a loss or outside Playing are dropped.
		if (manager.gamestate != GameState.Playing || manager.losed)
			return;
		if (manager.revivevertical)
			manager.ReviveVertical();
		manager.Destination(GamePosition(), gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		GamePlayManager manager = GamePlayManager.GetInstance();
		if (other.gameObject != manager.Player)
			return;
		// Set before the broadcasts, whose listeners may read it.
		manager.currentobj = gameObject;
		Messenger.Broadcast<int>("CheckScore", transform.parent.GetComponent<RowSetting>().row);
		switch (hexagonType)
		{
			case HexagonType.Freeze:
				Messenger.Broadcast("Freeze");
				break;
			case HexagonType.Crawl:
				Messenger.Broadcast("Crawl");
				break;
			case HexagonType.Force_direction:
				Messenger.Broadcast<int>("Force_direction", direction);
				break;
			case HexagonType.Trap:
				Messenger.Broadcast("TrapLose");
				break;
			case HexagonType._1sectrap:
				Messenger.Broadcast<Vector3>("_1sectrap", GamePosition());
				Messenger.Broadcast<GameObject>("_1sectrapobj", gameObject);
				// Darkens toward black over the second the player has to leave.
				GetComponent<TweenColor>().from = GetComponent<UISprite>().color;
				// The same TweenColor (0.6 s from MainScene) also serves palette changes, so every
				// field is set again here and the duration becomes 1 s.
				GetComponent<TweenColor>().to = new Color(0, 0, 0, 1);
				GetComponent<TweenColor>().duration = 1f;
				GetComponent<TweenColor>().style = UITweener.Style.Once;
				GetComponent<TweenColor>().ResetToBeginning();
				GetComponent<TweenColor>().enabled = true;
				break;
			case HexagonType.Candy:
				PlayerPrefs.SetInt("Candy", PlayerPrefs.GetInt("Candy") + 1);
				manager.ShowCandyRewardText(gameObject);
				// Back to Normal so that landing here again gives no second candy.
				hexagonType = HexagonType.Normal;
				effects.GetComponent<UISprite>().enabled = false;
				break;
		}
	}

	public IEnumerator CantMove()
	{
		// Keeps the colour to restore after the 0.2 s red flash.
		Color color = GetComponent<UISprite>().color;
		GetComponent<UISprite>().color = new Color(1f, 0.3f, 0.3f);
		yield return new WaitForSeconds(0.2f);
		GetComponent<UISprite>().color = color;
	}
}
