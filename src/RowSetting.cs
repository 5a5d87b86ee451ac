using UnityEngine;

public class RowSetting : MonoBehaviour
{
	public int row;
	public GameObject[] hexagons;
	public bool even;
	public bool off;

	private static readonly int[] directions = { 30, -30, 90, -90, 145, -145 };

	// Gives a recycled row fresh content: mostly open hexagons, now and then a special one on an open hexagon.
	public void ResetRow()
	{
		GamePlayManager manager = GamePlayManager.GetInstance();
		for (int i = 0; i < hexagons.Length; i++)
		{
			Hexagon hexagon = hexagons[i].GetComponent<Hexagon>();
			// One hexagon in five is raised.
			hexagon.colorlevel = Random.value < 0.2f ? 1 : 0;
			hexagon.hexagonType = HexagonType.Normal;
			// Specials go only on open hexagons, 10% of them: about 8% of all hexagons.
			if (hexagon.colorlevel == 0 && Random.value < 0.1f)
			{
				// Range(1, 7) gives 1 to 6, that is Freeze to Candy, never Normal.
				hexagon.hexagonType = (HexagonType)Random.Range(1, 7);
				// Hexagon reads direction only for Force_direction.
				hexagon.direction = directions[Random.Range(0, directions.Length)];
			}
			Color color = hexagon.colorlevel == 0 ? manager.GetLightColor() : manager.GetDarkColor();
			hexagons[i].GetComponent<UISprite>().spriteName = hexagon.colorlevel.ToString();
			hexagons[i].GetComponent<UISprite>().color = color;
			// Hover and press keep the base colour, so the button never tints.
			hexagons[i].GetComponent<UIButtonColor>().defaultColor = color;
			hexagons[i].GetComponent<UIButtonColor>().hover = color;
			hexagons[i].GetComponent<UIButtonColor>().pressed = color;
			hexagon.effects.GetComponent<UISprite>().enabled = hexagon.hexagonType != HexagonType.Normal;
			// The effect sprite is named after the type, such as "Freeze".
			hexagon.effects.GetComponent<UISprite>().spriteName = hexagon.hexagonType == HexagonType.Normal ? string.Empty : hexagon.hexagonType.ToString();
		}
	}
}
