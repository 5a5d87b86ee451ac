using UnityEngine;

// Shows over the frog which effect is in force.
public class Bubble : MonoBehaviour
{
	public GameObject arrow;

	public void Freeze()
	{
		Show("freeze", false);
	}

	public void Crawl()
	{
		Show("crawl", false);
	}

	public void Force_direction(int direction)
	{
		Show("force_direction", true);
		arrow.transform.eulerAngles = new Vector3(0, 0, direction);
	}

	/// <summary>
	/// Only Force_direction passes true, so the other effects hide an arrow left over from it.
	/// </summary>
	void Show(string spriteName, bool showArrow)
	{
		GetComponent<UISprite>().spriteName = spriteName;
		arrow.SetActive(showArrow);
	}
}
