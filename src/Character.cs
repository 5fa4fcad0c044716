/*
 * Holds a unit's health, weapon stats and buffs; DamageTaken applies hits and reports death, and
 * the setters only store buff values and durations.
 */
using UnityEngine;

public class Character
{
	public float nonStatusAffectedHp;
	public float hp;
	public float walkSpeed;
	public float weaponDamage;
	public float weaponTimer;
	public int type;

	public GameObject theGO;
	public tk2dSprite theSprite;

	public int attackUnitType;
	public int unitLevel;
	public int unitType;
	
	public float speedBuffValue;
	public float speedBuffDuration;
	public float healthBuffValue;
	public float healthBuffDuration;
	public float wearCustomeDuration;

	public Character()
	{
		// A buff value of 1 leaves speed and health unchanged.
		speedBuffValue = 1;
		healthBuffValue = 1;
		unitLevel = 1;
	}

	public bool DamageTaken(float dmg)
	{
		hp -= dmg;
		// nonStatusAffectedHp is reduced by the damage over the health buff, so hp stays
		// nonStatusAffectedHp * healthBuffValue and a buff above 1 protects.
		nonStatusAffectedHp -= dmg / healthBuffValue;

		// Returns true when hp ends at or below zero; the destroyed sound plays on each hit that
		// leaves hp there, including hits on a unit already at zero.
		if (hp <= 0)
		{
			GlobalHelper.instance.PlaySoundBuildingDestroyed();
		}

		return hp <= 0;
	}

	public void SetSpeedBuffValue(float val, float dur)
	{
		speedBuffValue = val;
		speedBuffDuration = dur;
	}

	public void SetHealthBuffValue(float val, float dur)
	{
		healthBuffValue = val;
		healthBuffDuration = dur;
	}
	
	public void SetWearCustomeDurValue(float dur)
	{
		wearCustomeDuration = dur;
	}
}
