/*
 * Holds one creep's tuning numbers and flags: movement, drop, health, weapon, targeting and
 * immunity, with no behaviour.
 */
using UnityEngine;

public class CreepDebugComp 
{
	public float spawnTime;
	public float walkSpeed;
	public float dropAmount;
	public float hp;
	public float weaponDamage;
	public float weaponTimer;
	public float attackRadius;
	
	public UNIT_TYPE unitType;
	public UNIT_TYPE attackUnitType;
	
	public bool attackSatpam;
	public bool immuneToDestats;
}
