/*
 * Unity component that builds the Creep model for its game object and drives it each frame. Awake
 * creates the Creep from the debug table when GameEngine asks for debug values; otherwise it uses
 * the inspector fields with enemy hp scaled. Start then lays the path, sizes the attack collider
 * and fills the hp bar. Update runs the pathfinder's UpdateAI before Creep.Update, and LateUpdate
 * runs LateUpdateAI. Damage and buff requests pass through here to the Creep, with destat immunity
 * checked first.
 */
using UnityEngine;

public class CreepComponent : MonoBehaviour
{
	public Creep theCreep;
	
	public bool isNPC = false;
	public bool isBuilder = false;
	public bool canStepOnUnit = false;
	public bool ignoreCreepNPC = false;
	public bool immuneToDestats = false;
	
	public float moneyLostPerMiss = 0f;
	
	public Vector2 startGridAi;
	public Vector2 endGridAi;
	
	public AICreepTargetComponent creepTargetComponent;
	public TowerComponent towerParent;

	public float spawnTime 				= 0f;
	public float walkSpeed 				= 0f;
	public float hp 					= 0f;
	public float weaponDamage 			= 0f;
	public float weaponTimer 			= 0f;
	public float attackRadius 			= 0f;
	public float killDropAmount			= 0f;
	public CREEP_TYPE creepType;
	public UNIT_TYPE unitType			= UNIT_TYPE.UT_LAND;
	public UNIT_TYPE attackUnitType		= UNIT_TYPE.UT_LAND;
	public tk2dSprite creepSprite;
	public tk2dUIProgressBar hpBar;
	public tk2dTextMesh hpTextMesh;

	/// <summary>
	/// Set from the damage result or on reaching the goal.
	/// </summary>
	public bool flaggedToDestroy = false;
	public bool readyToDestroy = false;

	public int maxUnitLevel = 1;
	
	//Temporaries
	public float debughp;
	public CreepComponent debugcurrentAttackTargetCreep;
    void Awake()
    {
    	if(GameEngine.instance != null && GameEngine.instance.UseDebugHelperValue())
    	{	
    		int num = GetDebugCreepNum();
			// The debug table is indexed through GetDebugCreepNum, so variant types share an
			// entry.
			CreepDebugComp debug = DebugHelper.instance.debugCreepComp[num];
    		theCreep = new Creep(this.gameObject, debug.hp, debug.walkSpeed, (int)this.creepType, creepSprite, (int)debug.unitType, 1f);
    		theCreep.weaponTimer = debug.weaponTimer;
    		theCreep.weaponDamage = debug.weaponDamage;
    		theCreep.attackUnitType = (int)debug.attackUnitType;
    		hp = debug.hp;//the hp bar's full value
    		if(!isNPC)
    		{
    			ignoreCreepNPC = !debug.attackSatpam;
			}
    	}
    	else
    	{
    		// Without a GameEngine instance the multiplier is 1.
    		float multiplier = GameEngine.instance == null ? 1f : GameEngine.instance.enemyHpMultiplier;
			//normalize npc hp
			if(isNPC || isBuilder)
			{
				multiplier = 1f;
			}
    		// The Creep gets the scaled hp while the hp field stays unscaled. The bar divides by
    		// hp * multiplier, so base 100 with multiplier 1.5 gives 150 / 150 = 1 at start.
    		theCreep = new Creep(this.gameObject, hp * multiplier, walkSpeed, (int)this.creepType, creepSprite, (int)unitType, multiplier);
    		theCreep.weaponTimer = weaponTimer;
    		theCreep.weaponDamage = weaponDamage;
    		theCreep.attackUnitType = (int)attackUnitType;
    	}
    	
    	if(GameEngine.instance != null)
    	{
        	// The path end points are copied here so that Start can pass them to SetPath.
        	startGridAi = GameEngine.instance.creepSpawnPos;
        	endGridAi = GameEngine.instance.creepTargetPos;
		}
    }

    // Use this for initialization
    void Start()
    {
   		// SetPath runs in Start, after Awake has built theCreep, and creates the ai that Update
   		// and LateUpdate need.
   		theCreep.SetPath(this, startGridAi, endGridAi);
		if(creepTargetComponent != null && creepTargetComponent.gameObject.GetComponent<CircleCollider2D>() != null)
		{
			if(GameEngine.instance.UseDebugHelperValue())
    		{	
    			int num = GetDebugCreepNum();
				CreepDebugComp debug = DebugHelper.instance.debugCreepComp[num];
   				creepTargetComponent.gameObject.GetComponent<CircleCollider2D>().radius = debug.attackRadius;
    		}
			else
			{
	   			creepTargetComponent.gameObject.GetComponent<CircleCollider2D>().radius = attackRadius;
			}
		}
   		flaggedToDestroy = false;
   		readyToDestroy = false;
   		
		if(hpBar != null)
		{
			hpBar.Value = theCreep.hp / (hp * theCreep.hpMultiplier);
		}
    }

    // Update is called once per frame
    void Update()
    {
    	if(theCreep != null)
    	{
    		if(theCreep.ai != null)
    		{
    			// The AI step runs first, and Creep.Update then applies buff expiry and hp for the
    			// same frame.
    			theCreep.ai.UpdateAI();
    		}
    		theCreep.Update(this);
    	}
    }
    
    void LateUpdate()
	{
		//update ai in here
		if(theCreep != null && theCreep.ai != null)
		{
			theCreep.ai.LateUpdateAI();
			// Mirrors hp and the current attack target into public fields for inspection.
			debughp = theCreep.hp;
			debugcurrentAttackTargetCreep = theCreep.ai.currentAttackTargetCreep;
		}
	}

	public int GetDebugCreepNum()
	{
		// Most types index the table by their own value; the three satpam variants share one
		// entry, and CT_AHOK uses ZOMBIE_AHOK.
		int num = (int)creepType;
		if(creepType == CREEP_TYPE.CT_AHOK)
		{
			num = (int)CREEP_TYPE.ZOMBIE_AHOK;
		}
		else if(creepType == CREEP_TYPE.CT_SATPAM_V1 || creepType == CREEP_TYPE.CT_SATPAM_V2 || creepType == CREEP_TYPE.CT_SATPAM_V3)
		{
			num = (int)CREEP_TYPE.ZOMBIE_SATPAM;
		}
		
		return num;
	}
	
	public void DamageTaken(float dmg)
	{
		// The flag takes whatever Character.DamageTaken returns for each hit.
		flaggedToDestroy = theCreep.DamageTaken(dmg);
		if(hpBar != null)
		{
			hpBar.Value = theCreep.hp / (hp * theCreep.hpMultiplier);
		}
	}
	
	public void SetSpeedValue(float val, float dur)
	{
		// Speed changes apply only to a creep that is not immune to destats; SetHealthValue uses the same test.
		bool isImmune = immuneToDestats;
		if(GameEngine.instance.UseDebugHelperValue())
    	{	
    		int num = GetDebugCreepNum();
			CreepDebugComp debug = DebugHelper.instance.debugCreepComp[num];
    		isImmune = debug.immuneToDestats;
		}
		// A value of exactly 1 is ignored here, so a return to normal speed only happens through
		// Creep.Update when the buff runs out.
		if(!isImmune && val != 1f)
		{
			theCreep.SetSpeedValue(val, dur);
		}
	}
	
	public void SetHealthValue(float val, float dur, bool wearCustomeOnBuff=false)
	{
		bool isImmune = immuneToDestats;
		if(GameEngine.instance.UseDebugHelperValue())
    	{	
    		int num = GetDebugCreepNum();
			CreepDebugComp debug = DebugHelper.instance.debugCreepComp[num];
    		isImmune = debug.immuneToDestats;
		}
		if(!isImmune && val != 1f)
		{
			theCreep.SetHealthValue(val, dur);
			// The costume is only put on when the health change itself was applied.
			if(wearCustomeOnBuff)
			{
				theCreep.SetWearCustomeValue(dur);
			}
		}
	}

	public bool AllowToAttackThisCreep(UNIT_TYPE uType)
	{
		// Matches the creep's attackUnitType against uType; UT_LAND_AND_AIR accepts either, and
		// any other stored value returns false.
		switch((UNIT_TYPE)theCreep.attackUnitType)
        {
        case UNIT_TYPE.UT_LAND:
	        if(uType == UNIT_TYPE.UT_LAND)
			{
				return true;
			}
			break;
        case UNIT_TYPE.UT_AIR:
	        if(uType == UNIT_TYPE.UT_AIR)
			{
				return true;
			}
			break;
		case UNIT_TYPE.UT_LAND_AND_AIR:
	        if(uType == UNIT_TYPE.UT_LAND || uType == UNIT_TYPE.UT_AIR)
			{
				return true;
			}
			break;
        }
		return false;
	}
	
	public void UpdateMoveDirection()
	{
		theCreep.UpdateSprite();
	}
}
