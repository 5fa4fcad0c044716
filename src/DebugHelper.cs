/*
 * Holds a single scene-wide debug panel that copies tuning values from creep and tower prefabs
 * into editable tables and lets the player pause the game to browse them. Awake keeps one
 * instance, seeds the spawn mix and fills the creep table through InitCreep; Start fills the tower
 * table, three levels per tower type. The Show, Exit and Save handlers switch which sub-panel is
 * visible and pause or resume GameEngine. Label clicks go through SetNPCActive to the SetXActive
 * methods, which store the selected creep, tower or level and recolour its label.
 */
using UnityEngine;

public class DebugHelper : MonoBehaviour
{
	/// <summary>
	/// Static handle to the surviving instance, set in Awake; GameEngine-independent callers reach
	/// the debug tables through it.
	/// </summary>
	public static DebugHelper instance;
	public bool useDebugValue = true;
	
	public GameObject ingameBottomUI;
	public GameObject debugMenu;
	public GameObject mainMenu;
	public GameObject npcMenu;
	public GameObject towerMenu;
	public GameObject gameMenu;
	
	public GameObject satpamPrefab;
	/// <summary>
	/// One share per enemy creep type, sized by GameEngine.GetTotalEnemyCreep; Awake starts it with
	/// the whole share on index 0 and every other entry at zero.
	/// </summary>
	public short[] creepSpawnPercentage;
	public int maxCreepsAllowedToSpawnedThisWave;
	
	/// <summary>
	/// Index into debugCreepComp and npcLabels, using CREEP_TYPE values; reset to 0 each time
	/// ShowDebugMenu runs.
	/// </summary>
	public int npcCurrentlySelected;
	/// <summary>
	/// Index into debugTowerComp and towerLabels, using TOWER_TYPE values.
	/// </summary>
	public int towerCurrentlySelected;
	/// <summary>
	/// Level index (TOWER_LEVEL) into the three-entry per-level arrays of the selected
	/// TowerDebugComp.
	/// </summary>
	public int towerLevelCurrentlySelected;
	
	/// <summary>
	/// Editable copy of each creep's stats, one entry per GetTotalAllCreeps, filled by InitCreep
	/// from three different sources.
	/// </summary>
	public CreepDebugComp[] debugCreepComp;
	/// <summary>
	/// Editable copy of each tower's stats; costs are one value per tower, the other stats are
	/// arrays of three levels.
	/// </summary>
	public TowerDebugComp[] debugTowerComp;
	
	/// <summary>
	/// Colour given to the single selected label in a row; every other label in that row gets
	/// inactiveColor.
	/// </summary>
	public Color activeColor;
	public Color inactiveColor;
	
	public UILabel[] npcLabels;
	public UILabel[] towerLabels;
	public UILabel[] towerLevelLabels;
	
	#region Game, Ingame Variables
	public DebugSliderHelper gameSliderTotalEnemy;
	public DebugSliderHelper gameSliderZombieFirework;
	public DebugSliderHelper gameSliderZombieDeskfan;
	public DebugSliderHelper gameSliderZombieBroke;
	public DebugSliderHelper gameSliderZombieCourier;
	public DebugSliderHelper gameSliderZombieFat;
	public DebugSliderHelper gameSliderZombieMob;
	public DebugSliderHelper gameSliderZombieMoneyless;
	public DebugSliderHelper gameSliderZombieRiot;
	public DebugSliderHelper gameSliderZombieSuit;
	public DebugSliderHelper gameSliderZombieBigboss;
	public DebugSliderHelper gameSliderMoney;
	
	public DebugSliderHelper gameSliderIngameUi1;
	public DebugSliderHelper gameSliderIngameUi2;
	public DebugSliderHelper gameSliderIngameUi3;
	public DebugSliderHelper gameSliderIngameUi4;
	public DebugSliderHelper gameSliderIngameUi5;
	public DebugSliderHelper gameSliderIngameUi6;
	#endregion
	
	#region NPC Variables
	public DebugSliderHelper npcSliderWalkSpeed;
	public DebugSliderHelper npcSliderHP;
	public DebugSliderHelper npcSliderKillDropAmount;
	public DebugSliderHelper npcSliderWeaponDamage;
	public DebugSliderHelper npcSliderWeaponTimer;
	public DebugSliderHelper npcSliderAttackRadius;
	public DebugSliderHelper npcSliderSpawnTime;
	
	public DebugToggleHelper npcButtonAttackSatpam;
	public DebugToggleHelper npcButtonImmuneToDestats;

	public DebugToggleHelper npcButtonUnitType;
	public DebugToggleHelper npcButtonUnitAttackType;
	#endregion
	
	#region Tower Variables
	public DebugSliderHelper towerSliderSlowFactor;
	public DebugSliderHelper towerSliderDebuffDuration;
	public DebugSliderHelper towerSliderBuildCost;
	public DebugSliderHelper towerSliderUpgradeCost;
	public DebugSliderHelper towerSliderHP;
	public DebugSliderHelper towerSliderWeaponDamage;
	public DebugSliderHelper towerSliderWeaponTimer;
	public DebugSliderHelper towerSliderAttackRadius;
	public DebugSliderHelper towerSliderAoeTargetRadius;
	
	public DebugToggleHelper towerButtonUnitType;
	public DebugToggleHelper towerButtonUnitAttackType;
	#endregion
	
	void Awake(){
		
		
		Debug.Log("Debug AWAKE=== : " + instance);
		//Make sure there's only 1 instance in the game
		if(instance != null && instance != this)
		{
			// A second copy removes its whole GameObject and returns before touching instance or
			// the tables, so the first instance's data is kept.
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		// Caps the creeps that may spawn in the current wave at five until something else changes
		// it.
		maxCreepsAllowedToSpawnedThisWave = 5;
	
		// GameEngine.instance must already exist when this Awake runs, and GetTotalEnemyCreep must
		// return at least 10, since the assignments below write indices 0 to 9.
		creepSpawnPercentage = new short[GameEngine.instance.GetTotalEnemyCreep()];
	
		creepSpawnPercentage[0] = 100;
		creepSpawnPercentage[1] = 0;
		creepSpawnPercentage[2] = 0;
		creepSpawnPercentage[3] = 0;
		creepSpawnPercentage[4] = 0;
		creepSpawnPercentage[5] = 0;
		creepSpawnPercentage[6] = 0;
		creepSpawnPercentage[7] = 0;
		creepSpawnPercentage[9] = 0;
		creepSpawnPercentage[8] = 0;
		
		// Run from Awake rather than Start so the creep table exists before any other object's
		// Start can read it.
		InitCreep();
	}
	
	// Use this for initialization
	void Start (){
		// One entry per tower type (8), so GameEngine.towerPrefabs needs at least 8 entries or
		// this loop throws.
		debugTowerComp = new TowerDebugComp[(int)TOWER_TYPE.TT_MAX];
		for(int i = 0; i < (int)TOWER_TYPE.TT_MAX; i++){
			debugTowerComp[i] = new TowerDebugComp();
			// Reads each tower's numbers from its prefab's TowerComponent, so towerPrefabs must be
			// ordered by TOWER_TYPE.
			TowerComponent tc = GameEngine.instance.towerPrefabs[i].GetComponent<TowerComponent>();
			
			debugTowerComp[i].buildCost = tc.buildingCost;
			debugTowerComp[i].upgradeCost = tc.upgradeCost;
			// Every tower gets exactly three level slots, whatever length its own per-level arrays
			// have.
			int len = 3;
			debugTowerComp[i].hp = new float[len];
			debugTowerComp[i].weaponDamage = new float[len];
			debugTowerComp[i].weaponTimer = new float[len];
			debugTowerComp[i].slowFactor = new float[len];
			debugTowerComp[i].debuffDuration = new float[len];
			debugTowerComp[i].attackRadius = new float[len];
			debugTowerComp[i].aoeTargetRadius = new float[len];
			
			for(int k = 0; k < len; k++){
				
				debugTowerComp[i].hp[k] = tc.hp;
				// A prefab array shorter than three leaves the missing levels at a default: for
				// example weaponDamage of length 2 gives levels {d0, d1, 0}.
				debugTowerComp[i].weaponDamage[k] = tc.weaponDamage.Length > k ? tc.weaponDamage[k] : 0;
				debugTowerComp[i].weaponTimer[k] = tc.weaponTimer.Length > k ? tc.weaponTimer[k] : 0;
				
				// The security post takes its damage and timer from the unit weapon arrays,
				// overwriting the values just read from weaponDamage/weaponTimer.
				if(i == (int)TOWER_TYPE.TT_SECURITYPOST){
					debugTowerComp[i].weaponDamage[k] = tc.unitWeaponDamage.Length > k ? tc.unitWeaponDamage[k] : 0;
					debugTowerComp[i].weaponTimer[k] = tc.unitWeaponTimer.Length > k ? tc.unitWeaponTimer[k] : 0;
					
					Debug.Log("i : " + i + ", k : " + k +", dmg : " + debugTowerComp[i].weaponDamage[k] );
				}
				
				// Missing slow and debuff entries default to 1 rather than 0, unlike damage and
				// timer.
				debugTowerComp[i].slowFactor[k] = tc.speedBuffValue.Length > k ? tc.speedBuffValue[k] : 1;
				debugTowerComp[i].debuffDuration[k] = tc.speedBuffDuration.Length > k ? tc.speedBuffDuration[k] : 1;
				// HP, attack radius and AoE radius are single prefab values repeated across all
				// three levels.
				debugTowerComp[i].attackRadius[k] = tc.weaponTargetRadius;
				debugTowerComp[i].aoeTargetRadius[k] = tc.aoeRadiusFromTarget;
			}
			
			// Towers are always recorded as land units here; only the attack type comes from the
			// prefab.
			debugTowerComp[i].unitType = UNIT_TYPE.UT_LAND;
			debugTowerComp[i].attackUnitType = tc.attackUnitType;
			
		}
	}
	
	/// <summary>
	/// Builds debugCreepComp with one entry per creep type, copying the same eleven stats for each
	/// but from a different CreepComponent depending on the index.
	/// </summary>
	void InitCreep(){
		
		debugCreepComp = new CreepDebugComp[GameEngine.instance.GetTotalAllCreeps()];
		
		for(int i = 0; i < GameEngine.instance.GetTotalAllCreeps(); i++){
			
			debugCreepComp[i] = new CreepDebugComp();
			
			// Indices below ZOMBIE_SATPAM come from creepPrefabs, so creepPrefabs must hold at
			// least that many entries in CREEP_TYPE order.
			if(i < (int)CREEP_TYPE.ZOMBIE_SATPAM){
				
				CreepComponent tempCreepComp = GameEngine.instance.creepPrefabs[i].GetComponent<CreepComponent>();
				debugCreepComp[i].spawnTime = tempCreepComp.spawnTime;
				debugCreepComp[i].walkSpeed = tempCreepComp.walkSpeed;
				debugCreepComp[i].dropAmount = tempCreepComp.killDropAmount;
				debugCreepComp[i].hp = tempCreepComp.hp;
				debugCreepComp[i].weaponDamage = tempCreepComp.weaponDamage;
				debugCreepComp[i].weaponTimer = tempCreepComp.weaponTimer;
				debugCreepComp[i].attackRadius = tempCreepComp.attackRadius;
				debugCreepComp[i].unitType = tempCreepComp.unitType;
				debugCreepComp[i].attackUnitType = tempCreepComp.attackUnitType;
				// The flag is stored inverted: a creep that ignores creep NPCs is recorded as not
				// attacking the Satpam.
				debugCreepComp[i].attackSatpam = !tempCreepComp.ignoreCreepNPC;
				debugCreepComp[i].immuneToDestats = tempCreepComp.immuneToDestats;
				
			}else if (i == (int)CREEP_TYPE.ZOMBIE_SATPAM) {//untuk Satpam
				
				// The Satpam entry comes from the satpamPrefab field instead of GameEngine's creep
				// list.
				CreepComponent tempCreepComp = satpamPrefab.GetComponent<CreepComponent>();
				debugCreepComp[i].spawnTime = tempCreepComp.spawnTime;
				debugCreepComp[i].walkSpeed = tempCreepComp.walkSpeed;
				debugCreepComp[i].dropAmount = tempCreepComp.killDropAmount;
				debugCreepComp[i].hp = tempCreepComp.hp;
				debugCreepComp[i].weaponDamage = tempCreepComp.weaponDamage;
				debugCreepComp[i].weaponTimer = tempCreepComp.weaponTimer;
				debugCreepComp[i].attackRadius = tempCreepComp.attackRadius;
				debugCreepComp[i].unitType = tempCreepComp.unitType;
				debugCreepComp[i].attackUnitType = tempCreepComp.attackUnitType;
				debugCreepComp[i].attackSatpam = !tempCreepComp.ignoreCreepNPC;
				debugCreepComp[i].immuneToDestats = tempCreepComp.immuneToDestats;
				
			}else{//untuk Ahok
				
				// Every index above ZOMBIE_SATPAM copies GameEngine's ahokCreepComponent, so if
				// several such indices exist they start out identical.
				CreepComponent tempCreepComp = GameEngine.instance.ahokCreepComponent;
				debugCreepComp[i].spawnTime = tempCreepComp.spawnTime;
				debugCreepComp[i].walkSpeed = tempCreepComp.walkSpeed;
				debugCreepComp[i].dropAmount = tempCreepComp.killDropAmount;
				debugCreepComp[i].hp = tempCreepComp.hp;
				debugCreepComp[i].weaponDamage = tempCreepComp.weaponDamage;
				debugCreepComp[i].weaponTimer = tempCreepComp.weaponTimer;
				debugCreepComp[i].attackRadius = tempCreepComp.attackRadius;
				debugCreepComp[i].unitType = tempCreepComp.unitType;
				debugCreepComp[i].attackUnitType = tempCreepComp.attackUnitType;
				debugCreepComp[i].attackSatpam = !tempCreepComp.ignoreCreepNPC;
				debugCreepComp[i].immuneToDestats = tempCreepComp.immuneToDestats;
				
			}
		}
		
		
	}
	
	void Update (){

	}
	
	//EDIT BUTTON FUNCTION
	public void DoNothing(){
		
	}
	
	/// <summary>
	/// Opens the debug panel on its main page, hides the in-game bottom bar, pauses the game and
	/// resets all three selections to the first entry.
	/// </summary>
	public void ShowDebugMenu(){
		ingameBottomUI.SetActive(false);
		
		debugMenu.SetActive(true);
		mainMenu.SetActive(true);
		npcMenu.SetActive(false);
		towerMenu.SetActive(false);
		gameMenu.SetActive(false);
		
		GameEngine.instance.PauseGame(true);
		
		npcCurrentlySelected = 0;
		towerCurrentlySelected = 0;
		towerLevelCurrentlySelected = 0;
	}
	
	/// <summary>
	/// Leaving this way unpauses and then restarts the match through BackToGame before the in-game
	/// buttons are refreshed.
	/// </summary>
	public void ExitDebugMenu(){
		debugMenu.SetActive(false);
		GameEngine.instance.PauseGame(false);
		BackToGame();
		
		GameEngine.instance.UpdateUIIngameButtons();
		
		Debug.Log("00");
	}
	
	/// <summary>
	/// Unlike ExitDebugMenu, this resumes the current match without ResetGame and sets
	/// GameEngine.nextEnemyToSpawn to -1.
	/// </summary>
	public void ExitDebugMenuAndContinue(){
		debugMenu.SetActive(false);
		GameEngine.instance.PauseGame(false);
		ingameBottomUI.SetActive(true);
		GameEngine.instance.nextEnemyToSpawn = -1;
		
		GameEngine.instance.UpdateUIIngameButtons();
	}
	
	/// <summary>
	/// Switches from the main page to the game page and calls Reset on each of its eighteen sliders
	/// every time the page opens.
	/// </summary>
	public void ShowGameMenu() {
		gameMenu.SetActive(true);
		mainMenu.SetActive(false);
		
		gameSliderTotalEnemy.Reset(); 
		gameSliderZombieFirework.Reset(); 
		gameSliderZombieDeskfan.Reset(); 
		gameSliderZombieBroke.Reset(); 
		gameSliderZombieCourier.Reset(); 
		gameSliderZombieFat.Reset(); 
		gameSliderZombieMob.Reset(); 
		gameSliderZombieMoneyless.Reset(); 
		gameSliderZombieRiot.Reset(); 
		gameSliderZombieSuit.Reset();
		gameSliderZombieBigboss.Reset();
		gameSliderMoney.Reset();
		gameSliderIngameUi1.Reset();
		gameSliderIngameUi2.Reset();
		gameSliderIngameUi3.Reset();
		gameSliderIngameUi4.Reset();
		gameSliderIngameUi5.Reset();
		gameSliderIngameUi6.Reset();
		
		Debug.Log("b");
	}
	
	public void ExitGameMenu(){
		gameMenu.SetActive(false);
		mainMenu.SetActive(true);
		
		Debug.Log("0");
	}
	
	/// <summary>
	/// Writes no slider values anywhere; it only returns to the main page.
	/// </summary>
	public void SaveGameMenu(){
		
		
		ExitGameMenu();
	}
	
	/// <summary>
	/// Resets all NPC widgets, then reselects the stored creep so its label is coloured and the
	/// widgets are reset again for it.
	/// </summary>
	public void ShowNPCMenu(){
		npcMenu.SetActive(true);
		mainMenu.SetActive(false);
		
		npcSliderWalkSpeed.Reset();
		npcSliderKillDropAmount.Reset();
		npcSliderHP.Reset();
		npcSliderWeaponDamage.Reset();
		npcSliderWeaponTimer.Reset();
		npcSliderAttackRadius.Reset();
		npcSliderSpawnTime.Reset();
		npcButtonAttackSatpam.Reset();
		npcButtonImmuneToDestats.Reset();
		npcButtonUnitType.Reset();
		npcButtonUnitAttackType.Reset();
		
		SetNPCNumActive(npcCurrentlySelected);
	}
	
	public void ExitNPCMenu(){
		npcMenu.SetActive(false);
		mainMenu.SetActive(true);
		
		Debug.Log("1");
	}
	
	/// <summary>
	/// Of all the NPC edits, only the ZOMBIE_AHOK walk speed is written back here, into the
	/// creep of ahokCreepComponent that the builder moves by.
	/// </summary>
	public void SaveNPCMenu(){
		ExitNPCMenu();
		
		// Runs after the panel has been switched back to the main page; indexes debugCreepComp by
		// ZOMBIE_AHOK, which InitCreep filled from ahokCreepComponent.
		GameEngine.instance.ahokCreepComponent.theCreep.walkSpeed = debugCreepComp[(int)CREEP_TYPE.ZOMBIE_AHOK].walkSpeed;
	}
	
	/// <summary>
	/// Opens the tower page and reapplies both the stored tower and the stored level, each of which
	/// resets the tower widgets again.
	/// </summary>
	public void ShowTowerMenu(){
		towerMenu.SetActive(true);
		mainMenu.SetActive(false);
		
		towerSliderSlowFactor.Reset();
		towerSliderDebuffDuration.Reset();
		towerSliderBuildCost.Reset();
		towerSliderUpgradeCost.Reset();
		towerSliderHP.Reset();
		towerSliderWeaponDamage.Reset();
		towerSliderWeaponTimer.Reset();
		towerSliderAttackRadius.Reset();
		towerSliderAoeTargetRadius.Reset();
		towerButtonUnitType.Reset();
		towerButtonUnitAttackType.Reset();

		SetTowerNumActive(towerCurrentlySelected);
		SetTowerLevelActive(towerLevelCurrentlySelected);
	}
	
	public void ExitTowerMenu(){
		towerMenu.SetActive(false);
		mainMenu.SetActive(true);
		
		Debug.Log("12");
	}
	
	/// <summary>
	/// Like SaveGameMenu, this only closes the page; tower edits are not written back here.
	/// </summary>
	public void SaveTowerMenu(){
		ExitTowerMenu();
	}
	
	/// <summary>
	/// Called only on ExitDebugMenu; ResetGame runs before the bottom bar is shown again.
	/// </summary>
	void BackToGame(){ 
		GameEngine.instance.ResetGame();
		
			ingameBottomUI.SetActive(true);
	}
	
	/// <summary>
	/// Maps a label name from the UI to a selection: NPC names pick a creep, Tower names pick a
	/// tower and TowerLevel names pick a level. "NPCChicken" and any unlisted name change nothing.
	/// </summary>
	public void SetNPCActive(string name){
		switch(name){
			case "NPCBigboss":
				SetNPCNumActive((int)CREEP_TYPE.CT_BIGBOSS);
			break;
			case "NPCInmate/Broke":
				SetNPCNumActive((int)CREEP_TYPE.CT_BROKE);
			break;
			case "NPCCourier":
				SetNPCNumActive((int)CREEP_TYPE.CT_COURIER);
			break;
			case "NPCFat":
				SetNPCNumActive((int)CREEP_TYPE.CT_FAT);
			break;
			case "NPCMob":
				SetNPCNumActive((int)CREEP_TYPE.CT_MOB);
			break;
			case "NPCBeggar/Moneyless":
				SetNPCNumActive((int)CREEP_TYPE.CT_MONEYLESS);
			break;
			case "NPCDropOut/Riot":
				SetNPCNumActive((int)CREEP_TYPE.CT_RIOT);
			break;
			case "NPCState/Suit":
				SetNPCNumActive((int)CREEP_TYPE.CT_SUIT);
			break;
			case "NPCDeskfan":
				SetNPCNumActive((int)CREEP_TYPE.CT_DESKFAN);
			break;
			case "NPCFirework":
				SetNPCNumActive((int)CREEP_TYPE.CT_FIREWORK);
			break;
			case "NPCAhok":
				SetNPCNumActive((int)CREEP_TYPE.ZOMBIE_AHOK);
			break;
			case "NPCSatpam":
				SetNPCNumActive((int)CREEP_TYPE.ZOMBIE_SATPAM);
			break;
			case "NPCChicken":
			break;
			
			
			case "TowerBamboo":
				SetTowerNumActive((int)TOWER_TYPE.TT_BAMBOO);
			break;
			case "TowerGluegun":
				SetTowerNumActive((int)TOWER_TYPE.TT_GLUEGUN);
			break;
			case "TowerIcecube":
				SetTowerNumActive((int)TOWER_TYPE.TT_ICECUBE);
			break;
			case "TowerPaperPlane":
				SetTowerNumActive((int)TOWER_TYPE.TT_PAPERPLANE);
			break;
			case "TowerPencilThrower":
				SetTowerNumActive((int)TOWER_TYPE.TT_PENCILTHROWER);
			break;
			case "TowerPopsoda":
				SetTowerNumActive((int)TOWER_TYPE.TT_POPSODA);
			break;
			case "TowerScienceLab":
				SetTowerNumActive((int)TOWER_TYPE.TT_SCIENCELAB);
			break;
			case "TowerSecurity":
				SetTowerNumActive((int)TOWER_TYPE.TT_SECURITYPOST);
			break;
			
			case "TowerLevel1":
				SetTowerLevelActive((int)TOWER_LEVEL.TL_1);
			break;
			case "TowerLevel2":
				SetTowerLevelActive((int)TOWER_LEVEL.TL_2);
			break;
			case "TowerLevel3":
				SetTowerLevelActive((int)TOWER_LEVEL.TL_3);
			break;
		}
	}
	
	/// <summary>
	/// Stores the creep index, colours only the label at that index active, then resets the NPC
	/// widgets. A value outside npcLabels leaves every label inactive.
	/// </summary>
	public void SetNPCNumActive(int val){
		npcCurrentlySelected = val;
		
		for(int i = 0; i < npcLabels.Length; i++){
			if(i == val){
				npcLabels[i].color = activeColor;
			}else{
				npcLabels[i].color = inactiveColor;
			}
		}
		
		npcSliderWalkSpeed.Reset();
		npcSliderKillDropAmount.Reset();
		npcSliderHP.Reset();
		npcSliderWeaponDamage.Reset();
		npcSliderWeaponTimer.Reset();
		npcSliderAttackRadius.Reset();
		npcSliderSpawnTime.Reset();
		npcButtonAttackSatpam.Reset();
		npcButtonImmuneToDestats.Reset();
		npcButtonUnitType.Reset();
		npcButtonUnitAttackType.Reset();
	}

	/// <summary>
	/// Same pattern as SetNPCNumActive, for the tower row; the level selection is kept unchanged.
	/// </summary>
	public void SetTowerNumActive(int val){
		towerCurrentlySelected = val;	
		for(int i = 0; i < towerLabels.Length; i++){
			if(i == val){
				towerLabels[i].color = activeColor;
			}else{
				towerLabels[i].color = inactiveColor;
			}
		}
		
		towerSliderSlowFactor.Reset();
		towerSliderDebuffDuration.Reset();
		towerSliderBuildCost.Reset();
		towerSliderUpgradeCost.Reset();
		towerSliderHP.Reset();
		towerSliderWeaponDamage.Reset();
		towerSliderWeaponTimer.Reset();
		towerSliderAttackRadius.Reset();
		towerSliderAoeTargetRadius.Reset();
		towerButtonUnitType.Reset();
		towerButtonUnitAttackType.Reset();
	}
	
	/// <summary>
	/// Resets only the sliders held per level. Build and upgrade cost and both unit toggles are
	/// left alone, because Start stores them once per tower, not per level.
	/// </summary>
	public void SetTowerLevelActive(int val){
		towerLevelCurrentlySelected = val;
		for(int i = 0; i < towerLevelLabels.Length; i++){
			if(i == val){
				towerLevelLabels[i].color = activeColor;
			}else{
				towerLevelLabels[i].color = inactiveColor;
			}
		}
		
		towerSliderSlowFactor.Reset();
		towerSliderDebuffDuration.Reset();
		towerSliderHP.Reset();
		towerSliderWeaponDamage.Reset();
		towerSliderWeaponTimer.Reset();
		towerSliderAttackRadius.Reset();
		towerSliderAoeTargetRadius.Reset();
	}
	
}
