/// <summary>
/// Enumerates three shape kinds, numbered zero to two in declared order.
/// </summary>
public enum Shape
{
	CIRCLE,
	SQUARE,
	TRIANGLE
}
