/// <summary>
/// Whether a unit walks or flies; as an attack type, which units it may attack (both for
/// UT_LAND_AND_AIR).
/// </summary>
public enum UNIT_TYPE
{
	UT_LAND,
	UT_AIR,
	UT_LAND_AND_AIR
}
