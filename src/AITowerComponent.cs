/*
 * Runs a tower's combat and unit production each unpaused frame. Update drops a target that left
 * the attack radius (the debug table's per-level radius when UseDebugHelperValue is on) and picks
 * a new one with SetNewTarget when none is held. Otherwise it counts down the weapon timer and
 * fires through the projectile component or the shoot animation. SpawnCreep then produces units on
 * the unit timer up to GetMaxUnits, configures them from tower stats and registers them in
 * creepUnitSpawnedList and the engine's npcsList. LateUpdate retargets when the target is flagged
 * for destruction and removes destroyed units, which frees their cap and prefab slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class AITowerComponent : MonoBehaviour 
{
	public TowerComponent towerComp;
	public CreepComponent currentTarget;
	public float timerSinceLastShot;
	public float timerSinceLastSpawn;
	public List<CreepComponent> creepUnitSpawnedList;
	
	// Use this for initialization
	void Start()
	{
		// Both timers start full, so the first shot and the first spawn each wait one whole
		// period.
		timerSinceLastShot = towerComp.theTower.weaponTimer;

		timerSinceLastSpawn = towerComp.GetUnitTimer();

		// The spawn list is created only for towers that can spawn units; SpawnCreep reads it only
		// under the same condition.
		if (towerComp.GetMaxUnits() > 0)
		{
			creepUnitSpawnedList = new List<CreepComponent>();
		}
	}
	
	void Update()
	{
		if (GameEngine.instance.isGamePaused) return;

		if (currentTarget != null)
		{
			float dist = (currentTarget.transform.localPosition - towerComp.transform.localPosition).magnitude;

			float radiusVal = towerComp.weaponTargetRadius;
			if (GameEngine.instance.UseDebugHelperValue())
			{
				TowerDebugComp tDebugComp = DebugHelper.instance.debugTowerComp[(int) towerComp.towerType];
				radiusVal = tDebugComp.attackRadius[towerComp.GetTowerLevel()];
			}

			if (dist > radiusVal)
			{
				currentTarget = null;
			}
		}
		
		// A target found by SetNewTarget this frame is not shot until the next frame, since the
		// countdown runs only in the else branch.
		if (currentTarget == null)
		{
			SetNewTarget();
		}
		else
		{
			timerSinceLastShot -= Time.deltaTime;
			if (timerSinceLastShot <= 0)
			{
				float theTimer = towerComp.theTower.weaponTimer;
				if (GameEngine.instance.UseDebugHelperValue())
				{
					if (towerComp.towerType != TOWER_TYPE.TT_SECURITYPOST)
					{
						theTimer = DebugHelper.instance.debugTowerComp[(int) towerComp.towerType].weaponTimer[towerComp.GetTowerLevel()];
					}
				}
				// With debug values on, the reset uses the debug timer for every tower type except
				// the security post, which keeps its own weaponTimer.
				timerSinceLastShot = theTimer;

				if (towerComp.projectileComponent != null)
				{
					towerComp.projectileComponent.Shoot();
				}
				else
				{
					towerComp.StartShootAnimation(true);
				}
			}
			
			towerComp.UpdateTurretSprite();
		}


		// SPAWN CREEP
		SpawnCreep();
	}

	/// <summary>
	/// Returns the lowest prefab slot not yet used by a live unit. The slot is taken as creepType
	/// minus CT_SATPAM_V1. The scan restarts from the start each time a slot is found taken. If
	/// every slot is taken it falls back to slot 0.
	/// </summary>
	public int GetAvailableSpawnUnit()
	{
		int curTower = 0;

		for (int i = 0; i < creepUnitSpawnedList.Count; i++)
		{
			if ((int) creepUnitSpawnedList[i].creepType - (int) CREEP_TYPE.CT_SATPAM_V1 == curTower)
			{
				if (curTower < towerComp.spawnUnitPrefab.Length)
				{
					curTower++;
					// Slots in the list are in no order, so after finding the current slot taken
					// the scan restarts at index 0 (i++ turns -1 into 0). Example: three prefabs
					// and live units of slots 1 and 0 in that order: the first pass skips slot 1,
					// finds slot 0 and restarts; the second finds slot 1 and restarts; the third
					// finds no slot 2 and returns 2.
					i = -1;
				}
			}
		}

		if (curTower < 0 || curTower >= towerComp.spawnUnitPrefab.Length)
		{
			return 0;
		}

		return curTower;
	}

	void SpawnCreep()
	{
		if (towerComp.GetMaxUnits() > 0)
		{
			if (towerComp.GetUnitTimer() > 0)
			{
				// The countdown runs only while below the cap, so while the tower is full the
				// timer pauses and resumes where it stopped once a unit is removed.
				if (creepUnitSpawnedList.Count < towerComp.GetMaxUnits())
				{
					timerSinceLastSpawn -= Time.deltaTime;
					if (timerSinceLastSpawn <= 0 && creepUnitSpawnedList.Count < towerComp.GetMaxUnits())
					{
						timerSinceLastSpawn = towerComp.GetUnitTimer();
						
						GameObject go = (GameObject) Instantiate(towerComp.spawnUnitPrefab[GetAvailableSpawnUnit()], Vector3.zero, Quaternion.identity);
						go.transform.parent = GameEngine.instance.anchorNPC;
						go.transform.localPosition = towerComp.transform.localPosition;
						CreepComponent creepComp = go.GetComponent<CreepComponent>();
						
						creepComp.hp = towerComp.GetUnitHP();
						creepComp.weaponTimer = towerComp.GetUnitWeaponTimer();
						creepComp.weaponDamage = towerComp.GetUnitWeaponDamage();
						Debug.Log("1dmg : "+creepComp.weaponDamage);
						creepComp.startGridAi = creepComp.transform.localPosition;
						creepComp.attackRadius = towerComp.weaponTargetRadius;
						// Stats come from the tower's unit getters, and the debug table then
						// replaces radius, timer and damage when enabled. towerParent links the
						// unit back to this tower, which AICreepTargetComponent uses for its range
						// checks.
						creepComp.towerParent = towerComp;

						if (GameEngine.instance.UseDebugHelperValue())
						{
							TowerDebugComp tDebugComp = DebugHelper.instance.debugTowerComp[(int) towerComp.towerType];
							creepComp.attackRadius = tDebugComp.attackRadius[towerComp.GetTowerLevel()];
							creepComp.weaponTimer = tDebugComp.weaponTimer[towerComp.GetTowerLevel()];
							creepComp.weaponDamage = tDebugComp.weaponDamage[towerComp.GetTowerLevel()];
						}
						
						creepComp.endGridAi = towerComp.unitWaypoint;
						
						// The CreepComponent values are copied into the Character, with the full
						// health also set as the unbuffed health.
						creepComp.theCreep.hp = creepComp.hp;
						creepComp.theCreep.nonStatusAffectedHp = creepComp.hp;
						creepComp.theCreep.weaponTimer = creepComp.weaponTimer;
						creepComp.theCreep.weaponDamage = creepComp.weaponDamage;
						
						creepUnitSpawnedList.Add(creepComp);
						GameEngine.instance.npcsList.Add(creepComp);
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		if (GameEngine.instance.isGamePaused) return;

		if (currentTarget != null)
			if (currentTarget.flaggedToDestroy)
				SetNewTarget();

		// Backward iteration keeps indices valid while RemoveAt shifts entries; dropping a
		// destroyed unit frees its place under the cap and its slot for GetAvailableSpawnUnit.
		for (int i = creepUnitSpawnedList.Count - 1; i >= 0; i--)
		{
			if (creepUnitSpawnedList[i].flaggedToDestroy)
			{
				creepUnitSpawnedList.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Takes the first creep in list order that is in range and of a unit type the tower attacks, not
	/// the nearest one.
	/// </summary>
	void SetNewTarget()
	{
		currentTarget = null;

		for (int i = 0; i < GameEngine.instance.creepsList.Count; i++)
		{
			CreepComponent creepComp = GameEngine.instance.creepsList[i];
			float dist = (creepComp.transform.localPosition - towerComp.transform.localPosition).magnitude;

			float radiusVal = towerComp.weaponTargetRadius;
			if (GameEngine.instance.UseDebugHelperValue())
			{
				TowerDebugComp tDebugComp = DebugHelper.instance.debugTowerComp[(int) towerComp.towerType];
				radiusVal = tDebugComp.attackRadius[towerComp.GetTowerLevel()];
			}

			if (dist < radiusVal && towerComp.AllowToAttackThisCreep((UNIT_TYPE) creepComp.theCreep.unitType))
			{
				currentTarget = creepComp;
				break;
			}
		}
	}
}
