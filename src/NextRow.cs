public enum NextRow
{
	Even,
	Odd
}
