/// <summary>
/// Hexagon taps act only in Playing.
/// </summary>
public enum GameState
{
	Playing,
	Paused,
	Ended
}
