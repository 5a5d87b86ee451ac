using UnityEngine;

public class HexagonInfo
{
	public float distance;
	public int colorlevel;
	public GameObject gameobject;
}
