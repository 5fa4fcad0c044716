/*
 * Per-tower-type, per-level values that TowerComponent reads in place of its own fields when debug
 * helper values are on.
 */
using UnityEngine;

public class TowerDebugComp
{
	public float[] slowFactor;
	public float[] debuffDuration;

	public float buildCost;
	public float upgradeCost;

	public float[] hp;
	public float[] weaponDamage;
	public float[] weaponTimer;
	public float[] attackRadius;
	public float[] aoeTargetRadius;

	public UNIT_TYPE unitType;
	public UNIT_TYPE attackUnitType;
}
