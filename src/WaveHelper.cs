using UnityEngine;

/// <summary>
/// Holds the wave table and counts the enemies spawned this wave. Waves past the end of the table
/// repeat its last entry.
/// </summary>
public class WaveHelper : MonoBehaviour {
	public static WaveHelper instance;

	public WaveInfo[] waveInfos;
	public int totalEnemySpawnedThisWave;

	void Awake() {
		// Same single-instance rule as AdmobHelper: a second copy destroys itself.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	private WaveInfo GetWaveInfo(int wave) {
		return waveInfos[Mathf.Clamp(wave, 0, waveInfos.Length - 1)];
	}

	public void AddTotalEnemySpawnedThisWave() {
		totalEnemySpawnedThisWave++;
	}

	public void ResetTotalEnemySpawnedThisWave() {
		totalEnemySpawnedThisWave = 0;
	}

	/// <summary>
	/// True while fewer enemies have spawned than the current wave allows. With debug values on,
	/// DebugHelper's count is the limit.
	/// </summary>
	public bool CanSpawnMoreEnemyThisWave() {
		int maxEnemy = GetWaveInfo(GameEngine.instance.waveNumber).totalEnemy;
		if (GameEngine.instance.UseDebugHelperValue())
			maxEnemy = DebugHelper.instance.maxCreepsAllowedToSpawnedThisWave;

		return totalEnemySpawnedThisWave < maxEnemy;
	}

	/// <summary>
	/// The wave's spawn percentage for a creep, or DebugHelper's with debug values on.
	/// </summary>
	public float GetCreepSpawnPercentageThisWave(int wave, int creepIndex) {
		if (GameEngine.instance.UseDebugHelperValue()) {
			return DebugHelper.instance.creepSpawnPercentage[creepIndex];
		}

		return GetWaveInfo(wave).creepSpawnPercentage[creepIndex];
	}

	public float GetWaveInfoMoneyEarned(int wave) {
		return GetWaveInfo(wave).moneyEarned;
	}

	/// <summary>
	/// The money of every completed wave, counting each full pass through maxWaves already
	/// wrapped. The passes come from the multiplier, which rises on every multiple of
	/// wavesForIncrement and is never reset: with 50 waves and a step of 5, a pass adds 10.
	/// </summary>
	public int GetBudgetSaved(int completedWaves, int maxWaves, int multiplierIncrement, int wavesForIncrement) {
		int passes = (multiplierIncrement - 1 - (completedWaves + 1) / wavesForIncrement) / (maxWaves / wavesForIncrement);

		float budget = 0f;
		for (int w = 1; w <= completedWaves; w++) {
			budget += GetWaveInfoMoneyEarned(w);
		}
		for (int w = 1; w <= maxWaves; w++) {
			budget += passes * GetWaveInfoMoneyEarned(w);
		}

		return (int)budget;
	}
}
