/// <summary>
/// ResetRow picks Freeze to Candy with Range(1, 7), so Normal must stay first and the order fixed.
/// </summary>
public enum HexagonType
{
	Normal,
	Freeze,
	Crawl,
	Force_direction,
	Trap,
	_1sectrap,
	Candy
}
