/// <summary>
/// One wave's setup: how many enemies spawn, the money paid when it comes, and the spawn
/// percentage of each enemy creep type (in CREEP_TYPE order, adding to 100).
/// </summary>
[System.Serializable]
public class WaveInfo
{
	public int totalEnemy;
	public float moneyEarned;
	public float[] creepSpawnPercentage;
}
