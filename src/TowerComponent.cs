/*
 * Drives one tower: Awake builds its Tower from either the inspector fields or DebugHelper's
 * per-type table, then each unpaused frame ticks the Tower and its animation countdowns.
 * StartShootAnimation(true) arms a shoot timer and a shoot-to-hit timer. When the second one ends,
 * StartHitAnimation(true) damages, slows and buffs the AI's current target and spawns a splash
 * effect that its own timer later removes. Per-level arrays are indexed by GetTowerLevel(), which
 * LevelUp raises up to maxUnitLevel before reapplying stats and the level icon. The other methods
 * serve display stats, spawned-unit settings, the hp bar and turret facing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerComponent : MonoBehaviour
{
	/// <summary>
	/// Runtime state created in Awake: current hp, weapon timer and damage, unitLevel,
	/// attackUnitType and the ai whose currentTarget every hit uses.
	/// </summary>
	public Tower theTower;

	public TOWER_TYPE towerType;
	/// <summary>
	/// Copied into theTower.attackUnitType in Awake when debug values are off;
	/// AllowToAttackThisCreep reads the Tower's copy, not this field.
	/// </summary>
	public UNIT_TYPE attackUnitType;
	public bool weaponIsPiercing;
	public bool wearCostumeOnBuff;
	public bool spawnMultipleAoeHitEffects;

	/// <summary>
	/// Full hp from the inspector and the denominator of the hp bar, so theTower.hp / hp gives 1 at
	/// full health and 0.5 at half.
	/// </summary>
	public float hp;

	// for each unit level
	public float[] weaponDamage;
	/// <summary>
	/// weaponDamage and weaponTimer hold one entry per level, indexed by GetTowerLevel(); SetStats
	/// uses 0 when an array is empty.
	/// </summary>
	public float[] weaponTimer;
	public float weaponTargetRadius;
	public float aoeRadiusFromTarget; 				// if > 0, will damage all units surround the target
	public float aoeCreepRadiusFromTower;			// if > 0, will slow all units in this radius

	public string displayName;
	public float buildingCost;
	public float upgradeCost;

	public tk2dSprite bodySprite;
	public tk2dSprite turretSprite;
	public tk2dSprite shootFxSprite;
	public tk2dSprite levelSprite;						// change sprite for each unit level

	public AITowerComponent aiComponent;
	public ProjectileComponent projectileComponent;

	public tk2dUIProgressBar hpBar;
	public tk2dTextMesh hpTextMesh;

	public bool aoeFromSelf;
	public bool destroyAoeOnHit;
	public bool aoeOnlyDamageTarget = false;
	/// <summary>
	/// Splash effects still on screen, each paired with its own countdown; Update walks the list
	/// backwards and StartHitAnimation removes finished entries.
	/// </summary>
	public List<AoeSplashHelper> aoeSplashHelperList;
	public GameObject hitSplashFxPrefab;

	public float maxShootAnimationTimer;
	public float currentShootAnimationTimer;

	public float maxHitAnimationTimer;
	public float currentHitAnimationTimer;

	// the duration between when the tower start shooting to when the arrow hits the target
	public float maxTimerBetweenShootAndHit;
	/// <summary>
	/// Armed from maxTimerBetweenShootAndHit by StartShootAnimation(true); when Update sees it
	/// finish, the hit is applied.
	/// </summary>
	public float currentTimerBetweenShootAndHit;


	/***********************************************
	 * tower upgrade bonus 
	 ***********************************************/

	public int maxUnitLevel;

	// stronger buff when the tower level up
	public float[] speedBuffValue;
	/// <summary>
	/// Buff arrays are indexed by GetTowerLevel(); when an array is empty, the getters return 1 for
	/// values and 0 for durations.
	/// </summary>
	public float[] speedBuffDuration;
	public float[] healthBuffValue;
	public float[] healthBuffDuration;

	/***********************************************
	 * spawn unit 
	 ***********************************************/

	public GameObject[] spawnUnitPrefab;

	public float[] unitHP;

	// every x secs, spawn this amount of unit (for each unit level)
	public int[] unitSpawnedPerTimer;

	// max amount of units this tower can spawn at any given level
	public int[] maxUnits;
	
	// for each unit level
	public float[] unitTimer;			// respawn unit every x secs only if number of unit spawned is < max number of units
	public float[] unitWeaponDamage;
	public float[] unitWeaponTimer;

	public float unitWeaponTargetRadius;

	public Vector2 unitWaypoint;			// store the waypoint of where the unit should walk to when the unit is out of range of it's attacking target

	public AudioClip soundShoot;


	// set this to true if this tower is going to be destroyed
	public bool flaggedToDestroy;
	public bool readyToDestroy;

	void Awake()
	{
		// Starts empty on each Awake and must exist before Update or StartHitAnimation touch it.
		aoeSplashHelperList = new List<AoeSplashHelper>();

		// Debug mode takes the starting hp from entry 0 of this type's debug table and the target
		// type from that table; SetStats then overwrites weapon timer, damage and hp for the
		// current level in either branch.
		if (GameEngine.instance.UseDebugHelperValue())
        {
            Debug.Log("222 towerType : " + towerType);
            TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
            theTower = new Tower(gameObject, debugTower.hp[0], (int)towerType, bodySprite, turretSprite, aiComponent);
            SetStats(GetTowerLevel());
            theTower.attackUnitType = (int)debugTower.attackUnitType;
        }
        else
        {
            Debug.Log("111 towerType : " + towerType);
            theTower = new Tower(gameObject, hp, (int)towerType, bodySprite, turretSprite, aiComponent);
            SetStats(GetTowerLevel());
            theTower.attackUnitType = (int)attackUnitType;
        }

        // Hides the shoot effect without arming any timer, so a new tower starts idle.
        StartShootAnimation(false);

        SetLevelSprite();
    }

    void Start()
    {
        // Sets the rally point to the tower's own local position, which also re-paths any spawned
        // units that have no creep to attack.
        SetUnitWaypoint(transform.localPosition);

        if (hpBar != null)
            hpBar.Value = theTower.hp / hp;
    }

    void Update()
    {
        // While paused, no timer advances and the Tower is not updated.
        if (GameEngine.instance.isGamePaused)
            return;


        theTower.Update();

        // When the shoot countdown finishes, the shoot effect is hidden and the shot sound plays.
        if (GameEngine.instance.UpdateTimer(ref currentShootAnimationTimer))
        {
            StartShootAnimation(false);
            GlobalHelper.instance.PlayOneShotSfx(soundShoot);
        }

        // Iterates from the end because StartHitAnimation(false, i) removes the finished entry;
        // going backwards keeps the indices of unvisited entries valid.
        for (int i = aoeSplashHelperList.Count - 1; i >= 0; i--)
        {
            AoeSplashHelper helper = aoeSplashHelperList[i];

            if (GameEngine.instance.UpdateTimer(ref helper.theTimer))
                StartHitAnimation(false, i);
        }

        if (GameEngine.instance.UpdateTimer(ref currentHitAnimationTimer))
        {}

        // between shoot and hit animation
        if (GameEngine.instance.UpdateTimer(ref currentTimerBetweenShootAndHit))
        {
            // The delayed hit lands maxTimerBetweenShootAndHit after the shot began, on whatever
            // target the AI holds at that moment.
            StartHitAnimation(true);
        }

    }

    /// <summary>
    /// With start true, arms both the shoot countdown and the shoot-to-hit countdown and shows the
    /// effect; with false it only hides the effect and leaves the timers alone.
    /// </summary>
    public void StartShootAnimation(bool start)
    {
        if (start)
        {
            currentShootAnimationTimer = maxShootAnimationTimer;
            currentTimerBetweenShootAndHit = maxTimerBetweenShootAndHit;
        }


        if (shootFxSprite != null)
            shootFxSprite.gameObject.SetActive(start);
    }

    /// <summary>
    /// With start true, applies a hit to the current target; with start false and a valid num,
    /// tears down splash entry num. The default num of -1 makes the false branch do nothing.
    /// </summary>
    public void StartHitAnimation(bool start, int num = -1)
    {
        if (start)
        {
            // With no current target the hit is dropped entirely: no damage, slow, splash or
            // buffs.
            if (theTower.ai.currentTarget != null)
            {
                float aoeRadiusFromTarget = this.aoeRadiusFromTarget;
                float weaponDamage = theTower.weaponDamage;

                // Debug values replace the splash radius for every type, and the damage for every
                // type but TT_SECURITYPOST, which keeps theTower.weaponDamage.
                if (GameEngine.instance.UseDebugHelperValue())
                {
                    TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
                    aoeRadiusFromTarget = debugTower.aoeTargetRadius[GetTowerLevel()];

                    if (towerType != TOWER_TYPE.TT_SECURITYPOST)
                        weaponDamage = DebugHelper.instance.debugTowerComp[(int)towerType].weaponDamage[GetTowerLevel()];
                }

                // Direct damage happens only when both radii are 0 or less, or when
                // aoeOnlyDamageTarget is set. Example: radii 0 and 0 hit the target directly;
                // aoeRadiusFromTarget 1.5 without that flag leaves the damage to the AOEComponent
                // below.
                if ((aoeRadiusFromTarget <= 0 && aoeCreepRadiusFromTower <= 0) || aoeOnlyDamageTarget)
				{
                    theTower.ai.currentTarget.DamageTaken(weaponDamage);
				}
                
                // The slow is applied on every hit, whether or not direct damage was dealt.
                theTower.ai.currentTarget.SetSpeedValue(GetSpeedBuffValue(), GetSpeedBuffDuration());

                if (hitSplashFxPrefab != null && theTower != null && theTower.ai != null && theTower.ai.currentTarget != null)
                {
                    // Spawned at the origin, then moved onto the target and parented to the tower,
                    // so it goes away with the tower's GameObject; its list entry gets
                    // maxHitAnimationTimer before Update removes it.
                    GameObject newSplashFx = (GameObject)Instantiate(hitSplashFxPrefab, Vector3.zero, Quaternion.identity);
                    newSplashFx.transform.position = theTower.ai.currentTarget.transform.position;
                    newSplashFx.transform.parent = transform;

                    aoeSplashHelperList.Add(new AoeSplashHelper(newSplashFx.GetComponent<tk2dSprite>(), maxHitAnimationTimer));
    
                    // Only a target-centred radius configures the AOEComponent, and the prefab may
                    // lack one.
                    if (aoeRadiusFromTarget > 0)
                    {
                        AOEComponent comp = newSplashFx.GetComponent<AOEComponent>();
                        if (comp != null)
                        {
                            comp.damageToDeal = weaponDamage;
                            comp.aoeRadius = aoeRadiusFromTarget;
                            comp.unitLevel = GetTowerLevel();

                            // aoeFromSelf centres the buff setup on the tower instead of on the
                            // target.
                            if (aoeFromSelf)
                                comp.SetupBuffValue(transform.position);
                            else
                                comp.SetupBuffValue(theTower.ai.currentTarget.transform.position);

                            // Zeroed before ApplyAoe: the target took its damage above, so the
                            // area effect only slows.
                            if (aoeOnlyDamageTarget)
                                comp.damageToDeal = 0;

                            // With destroyAoeOnHit, the area effect is applied once right away and
                            // only the component is removed; the splash GameObject stays until its
                            // own timer ends.
                            if (destroyAoeOnHit)
                            {
                                comp.ApplyAoe();
                                Destroy(comp);
                            }
                        }
                    }
                }

                // The health buff and move-direction refresh run after the damage, for every hit
                // that has a target.
                theTower.ai.currentTarget.SetHealthValue(GetHealthBuffValue(), GetHealthBuffDuration(), wearCostumeOnBuff);
                theTower.ai.currentTarget.UpdateMoveDirection();
            }
        }
        else
        {
            // Bounds and null checks turn an out-of-range index or a missing sprite into a no-op;
            // the entry is removed from the list before its GameObject is destroyed.
            if (num > -1 &&  num < aoeSplashHelperList.Count && aoeSplashHelperList[num].theSprite != null)
            {
                GameObject obj = aoeSplashHelperList[num].theSprite.gameObject;
                aoeSplashHelperList.RemoveAt(num);
                Destroy(obj);
            }
        }

    }

    /// <summary>
    /// Stores the rally point and re-paths every unit in aiComponent's spawned list that has no
    /// creep attack target; units already fighting are not re-pathed.
    /// </summary>
    public void SetUnitWaypoint(Vector2 pos)
    {
        unitWaypoint = pos;

        // need to re-direct all units to move to this waypoint
        if (aiComponent != null)
        {
            for (int i = 0; i < aiComponent.creepUnitSpawnedList.Count; i++)
            {
                CreepComponent creepComp = aiComponent.creepUnitSpawnedList[i];

                CreepComponent attackCreep = creepComp.theCreep.ai.currentAttackTargetCreep;

                if (attackCreep == null)
                    creepComp.theCreep.GetNewPath(creepComp.transform.localPosition, unitWaypoint);
            }
        }
    }

    /// <summary>
    /// Turns theTower.unitLevel into an array index by subtracting 1, so unitLevel 1 gives 0 and
    /// unitLevel 3 gives 2; returns 0 before theTower exists.
    /// </summary>
    public int GetTowerLevel()
    {
        if (theTower == null)
            return 0;

        return theTower.unitLevel - 1;
    }

    /// <summary>
    /// Returns the inspector hp cut to a whole number, so 120.7 becomes 120; the result is the same
    /// for every lvl.
    /// </summary>
    public float GetTowerHP(int lvl = -1)
    {
        return (int)hp;
    }

    /// <summary>
    /// A lvl of 0 or more overrides the current level, while the default -1 uses GetTowerLevel();
    /// there is no range check, so lvl must be below weaponDamage.Length.
    /// </summary>
    public float GetTowerDamage(int lvl = -1)
    {
        int towerLevel = GetTowerLevel();

        if (lvl > -1)
            towerLevel = lvl;

        return weaponDamage[towerLevel];
    }

    public float GetTowerAttackSpeed(int lvl = -1)
    {
        int towerLevel = GetTowerLevel();

        if (lvl > -1)
            towerLevel = lvl;

        return weaponTimer[towerLevel];
    }

    /// <summary>
    /// Range is a single value for all levels, so lvl does not change the result.
    /// </summary>
    public float GetTowerRange(int lvl = -1)
    {
        return weaponTargetRadius;
    }

    // get tower stats based on tower type and this stats type
    public float GetTowerDisplayStats(string theStatsType, TOWER_TYPE theTowerType, int lvl = -1)
	{
        // Same level choice as GetTowerDamage: a lvl of 0 or more wins over the current level.
        int towerLevel = GetTowerLevel();

        if (lvl > -1)
            towerLevel = lvl;


        // Keys are "hp", "dmg", "atkspd" and "rng". TT_SECURITYPOST reports the stats of the units
        // it spawns and the other listed types report their own; an unlisted type or an unknown
        // key yields 0. Example: "dmg" for TT_SECURITYPOST at lvl 1 returns unitWeaponDamage[1].
        switch (theStatsType)
        {
			case "hp":

				// if tower has no weapon
				switch (theTowerType)
				{
					case TOWER_TYPE.TT_BAMBOO:
						// hp ignores the level for every type except TT_SECURITYPOST.
						return hp;
					break;
					
					case TOWER_TYPE.TT_GLUEGUN:
						return hp;
					break;
					
					case TOWER_TYPE.TT_ICECUBE:
						return hp;
					break;
					
					case TOWER_TYPE.TT_PAPERPLANE:
						return hp;
					break;
					
					case TOWER_TYPE.TT_PENCILTHROWER:
						return hp;
					break;
					
					case TOWER_TYPE.TT_POPSODA:
						return hp;
					break;
					
					case TOWER_TYPE.TT_SCIENCELAB:
						return hp;
					break;
					
					case TOWER_TYPE.TT_SECURITYPOST:
						return unitHP[towerLevel];
					break;

					default:
						return 0;
					break;
				}

			break;

			case "dmg":
				switch (theTowerType)
				{
					case TOWER_TYPE.TT_BAMBOO:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_GLUEGUN:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_ICECUBE:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_PAPERPLANE:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_PENCILTHROWER:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_POPSODA:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_SCIENCELAB:
						return weaponDamage[towerLevel];
					break;
					
					case TOWER_TYPE.TT_SECURITYPOST:
						return unitWeaponDamage[towerLevel];
					break;

					default:
						return 0;
					break;
				}
			break;

			case "atkspd":
				switch (theTowerType)
				{
					case TOWER_TYPE.TT_BAMBOO:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_GLUEGUN:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_ICECUBE:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_PAPERPLANE:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_PENCILTHROWER:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_POPSODA:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_SCIENCELAB:
						return weaponTimer[towerLevel];
					break;
					
					case TOWER_TYPE.TT_SECURITYPOST:
						return unitWeaponTimer[towerLevel];
					break;

					default:
						return 0;
					break;
				}
			break;
				
			case "rng":
				switch (theTowerType)
				{
					case TOWER_TYPE.TT_BAMBOO:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_GLUEGUN:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_ICECUBE:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_PAPERPLANE:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_PENCILTHROWER:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_POPSODA:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_SCIENCELAB:
						return weaponTargetRadius;
					break;
					
					case TOWER_TYPE.TT_SECURITYPOST:
						return unitWeaponTargetRadius;
					break;

					default:
						return 0;
					break;
				}
			break;
		}
			
		return 0;
	}

    // when this tower get hit and lost some health
    public void DamageTaken(float dmg)
    {
        // Overwritten on each hit with the result of theTower.DamageTaken, after which the bar is
        // resized to theTower.hp / hp.
        flaggedToDestroy = theTower.DamageTaken(dmg);

        if (hpBar != null)
        {
            hpBar.Value = theTower.hp / hp;
        }
    }

    /// <summary>
    /// Debug mode reads the type's slowFactor table instead of speedBuffValue; in either case an
    /// empty table gives 1.0.
    /// </summary>
    public float GetSpeedBuffValue()
    {
        if (GameEngine.instance.UseDebugHelperValue())
        {
            TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
            if (debugTower.slowFactor.Length > 0)
                return debugTower.slowFactor[GetTowerLevel()];

            return 1.0f;
        }
        

        if (speedBuffValue.Length > 0)
            return speedBuffValue[GetTowerLevel()];
        
        return 1.0f;
    }

    public float GetSpeedBuffDuration()
    {
        // Debug mode reads debuffDuration, the same table GetHealthBuffDuration uses; an empty
        // table gives 0.
        if (GameEngine.instance.UseDebugHelperValue())
        {
            TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
            if (debugTower.debuffDuration.Length > 0)
                return debugTower.debuffDuration[GetTowerLevel()];

            return 0;
        }

        if (speedBuffDuration.Length > 0)
            return speedBuffDuration[GetTowerLevel()];

        return 0;
    }

    public float GetHealthBuffValue()
    {
        // Unlike the other buff getters, this one has no debug branch and always reads
        // healthBuffValue.
        if (healthBuffValue.Length > 0)
            return healthBuffValue[GetTowerLevel()];

        return 1.0f;
    }

    public float GetHealthBuffDuration()
    {
        if (GameEngine.instance.UseDebugHelperValue())
        {
            TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
            if (debugTower.debuffDuration.Length > 0)
                return debugTower.debuffDuration[GetTowerLevel()];

            return 0;
        }

        if (healthBuffDuration.Length > 0)
            return healthBuffDuration[GetTowerLevel()];

        return 0;
    }

    public float GetUnitHP()
    {
        // The unit getters share one rule: an empty array returns 0, otherwise they return the
        // entry for GetTowerLevel().
        if (unitHP.Length > 0)
            return unitHP[GetTowerLevel()];

        return 0;
    }

    public int GetNumUnitSpawned()
    {
        if (unitSpawnedPerTimer.Length > 0)
            return unitSpawnedPerTimer[GetTowerLevel()];

        return 0;
    }

    public int GetMaxUnits()
    {
        if (maxUnits.Length > 0)
            return maxUnits[GetTowerLevel()];

        return 0;
    }

    public float GetUnitTimer()
    {
        if (unitTimer.Length > 0)
            return unitTimer[GetTowerLevel()];

        return 0;
    }

    public float GetUnitWeaponDamage()
    {
        // Logs the array length, the level and the value on every call before returning.
        Debug.Log("len : " + unitWeaponDamage.Length);
        Debug.Log("GetTowerLevel : " + (GetTowerLevel()));

        if (unitWeaponDamage.Length > 0)
        {
            Debug.Log("dmg : " + (unitWeaponDamage[GetTowerLevel()]));
            return unitWeaponDamage[GetTowerLevel()];
        }

        return 0;
    }

    public float GetUnitWeaponTimer()
    {
        if (unitWeaponTimer.Length > 0)
            return unitWeaponTimer[GetTowerLevel()];

        return 0;
    }


    public bool AllowToAttackThisCreep(UNIT_TYPE uType)
    {
        // Decides from theTower.attackUnitType, which is set in Awake. UT_LAND_AND_AIR accepts
        // land or air creeps; any other pairing, including an attack type with no case, returns
        // false. Example: a UT_AIR tower given a UT_LAND creep returns false.
        switch ((UNIT_TYPE)theTower.attackUnitType)
        {
            case UNIT_TYPE.UT_LAND:
                if (uType == UNIT_TYPE.UT_LAND)
                    return true;
            break;

            case UNIT_TYPE.UT_AIR:
                if (uType == UNIT_TYPE.UT_AIR)
                    return true;
            break;

            case UNIT_TYPE.UT_LAND_AND_AIR:
                if (uType == UNIT_TYPE.UT_LAND || uType == UNIT_TYPE.UT_AIR)
                    return true;
            break;
        }

        return false;
    }

    // when tower get upgraded
    public void LevelUp()
    {
        // unitLevel stops at maxUnitLevel, but stats and the level icon are reapplied even when no
        // level was gained.
        if (theTower.unitLevel < maxUnitLevel)
        {
            theTower.unitLevel += 1;
        }

        // SetStats also resets theTower.hp: to the full inspector hp, or to the debug table's
        // value for the new level.
        SetStats(GetTowerLevel());

        SetLevelSprite();
    }

    /// <summary>
    /// Copies weapon timer, damage and hp for GetTowerLevel() into theTower; the debug tables are
    /// indexed without a length check, while the inspector arrays fall back to 0 when empty.
    /// </summary>
    public void SetStats(int level)
    {
        if (GameEngine.instance.UseDebugHelperValue())
        {
            TowerDebugComp debugTower = DebugHelper.instance.debugTowerComp[(int)towerType];
            theTower.weaponTimer = debugTower.weaponTimer[GetTowerLevel()];
            theTower.weaponDamage = debugTower.weaponDamage[GetTowerLevel()];
            theTower.hp = debugTower.hp[GetTowerLevel()];
        }
        else
        {
            theTower.weaponTimer = weaponTimer.Length > 0 ? weaponTimer[GetTowerLevel()] : 0;
            theTower.weaponDamage = weaponDamage.Length > 0 ? weaponDamage[GetTowerLevel()] : 0;
            theTower.hp = hp;
        }
    }

    /// <summary>
    /// Picks the turret and shoot-effect sprites that face the current target; without a target,
    /// targetPos stays at the world origin, so the turret faces that point.
    /// </summary>
    public void UpdateTurretSprite()
    {
        string towerName = GetTowerName((int)towerType);
        string turretStr = "Trt_";
        string shootFxStr = "Shootfx_";
        string direction = "Down";
        bool flipX = false;

        Vector3 targetPos = Vector3.zero;

        if (theTower != null && theTower.ai != null && theTower.ai.currentTarget != null)
        {
            targetPos = theTower.ai.currentTarget.transform.position;
        }

        Vector3 dir = targetPos - transform.position;


        // A dead zone of 0.1 on each axis separates straight facings from diagonal ones. Example:
        // dir (0.5, -0.05) gives Right, (-0.5, 0.5) gives Upright flipped, and both components
        // within ±0.1 fall through to Down.
        float margin = 0.1f;

        // TT_PENCILTHROWER always uses Up, wherever the target is.
        if (towerType == TOWER_TYPE.TT_PENCILTHROWER)
        {
            direction = "Up";
        }
        else if (dir.x > margin && dir.y > margin)
        {
            direction = "Upright";
        }
        else if (dir.x > margin && dir.y < -margin)
        {
            direction = "Downright";
        }
        else if (dir.x < -margin && dir.y > margin)
        {
            // Left-facing cases reuse the right-facing sprite names and mirror them with flipX.
            direction = "Upright";
            flipX = true;
        }
        else if (dir.x < -margin && dir.y < -margin)
        {
            direction = "Downright";
            flipX = true;
        }
        else if (dir.x > margin && dir.y >= -margin && dir.y <= margin)
        {
            direction = "Right";
        }
        else if (dir.x < -margin && dir.y >= -margin && dir.y <= margin)
        {
            direction = "Right";
            flipX = true;
        }
        else if (dir.x >= -margin && dir.x <= margin && dir.y > margin)
        {
            direction = "Up";

            // TT_ICECUBE shows a straight-up target with its Down sprite, mirrored.
            if (towerType == TOWER_TYPE.TT_ICECUBE)
            {
                direction = "Down";
                flipX = true;
            }
        }
        else
        {
            direction = "Down";
        }


        // Names are built as prefix + kind + direction, so "Bamboo_" + "Trt_" + "Upright" gives
        // Bamboo_Trt_Upright.
        GeneralHelper.instance.ChangeSprite(turretSprite, towerName + turretStr + direction);
        GeneralHelper.instance.ChangeSprite(shootFxSprite, towerName + shootFxStr + direction);
         
        GeneralHelper.instance.FlipSprite(turretSprite, flipX);
        GeneralHelper.instance.FlipSprite(shootFxSprite, flipX);
        
    }


    /// <summary>
    /// Maps a tower type to its sprite-name prefix. TT_ICECUBE adds the level counted from 1, so
    /// level index 1 gives Icecube_v2_. Types without a case, such as TT_PAPERPLANE and
    /// TT_SECURITYPOST, get Bamboo_.
    /// </summary>
    private string GetTowerName(int towerType)
    {
        string name = string.Empty;
        switch ((TOWER_TYPE)towerType)
        {
            case TOWER_TYPE.TT_BAMBOO:
                name = "Bamboo_";
                break;

            case TOWER_TYPE.TT_GLUEGUN:
                name = "Gluegun_";
                break;

            case TOWER_TYPE.TT_ICECUBE:
                name = "Icecube_v" + (GetTowerLevel() + 1).ToString() + "_";
                break;

            case TOWER_TYPE.TT_PENCILTHROWER:
                name = "Pencil_";
                break;

            case TOWER_TYPE.TT_POPSODA:
                name = "Popsoda_";
                break;

            case TOWER_TYPE.TT_SCIENCELAB:
                name = "Science_";
                break;


            default:
                name = "Bamboo_";
                break;
        }

        return name;
    }

    private void SetLevelSprite()
    {
        // Counts the level from 1 in the icon name, so GetTowerLevel() 0 gives Icon_Tower_Level_1.
        string levelStr = "Icon_Tower_Level_" + (GetTowerLevel() + 1).ToString();

        GeneralHelper.instance.ChangeSprite(levelSprite, levelStr);
    }
}
