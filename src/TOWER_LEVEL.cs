/// <summary>
/// A tower's level, from 0: DebugHelper indexes its three-level tuning arrays with it.
/// </summary>
public enum TOWER_LEVEL
{
	TL_1,
	TL_2,
	TL_3
}
