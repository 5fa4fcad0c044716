/// <summary>
/// Lists the eight tower kinds; TT_MAX, valued 8, counts them.
/// </summary>
public enum TOWER_TYPE
{
    TT_BAMBOO,
    TT_GLUEGUN,
    TT_ICECUBE,
    TT_PAPERPLANE,
    TT_PENCILTHROWER,
    TT_POPSODA,
    TT_SCIENCELAB,
    TT_SECURITYPOST,
    TT_MAX
}

/// <summary>
/// Same names and values as TOWER_TYPE, so a cast between them keeps each tower.
/// </summary>
internal enum TOWER_TYPES
{
	TT_BAMBOO,
	TT_GLUEGUN,
	TT_ICECUBE,
	TT_PAPERPLANE,
	TT_PENCILTHROWER,
	TT_POPSODA,
	TT_SCIENCELAB,
	TT_SECURITYPOST,
	TT_MAX,
}
