/// <summary>
/// Enumerates three ending kinds, numbered zero to two in declared order.
/// </summary>
public enum endingType
{
	EASY,
	NIGHTMARE,
	ULTRANIGHTMARE
}
