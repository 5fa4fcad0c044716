/*
 * Builds the game's two scenes in code, registering one builder per scene name with Host so that
 * Host.LoadScene can run it. Every builder creates objects through Go and Add and fills in their
 * component fields. Objects meant for spawning are put together first and then passed through
 * Host.Prefab, and the scene keeps whatever Prefab returns. Gameplay ties a GameEngine to its
 * anchors, its UI and the prefab arrays that Towers, Creeps, Guard and DebugMenu return in enum
 * order. The debug flag is stored by Register before any scene is built, and only Gameplay reads
 * it.
 */
using UnityEngine;

// The two scenes, built in code the way Unity loads its scene files: the objects and prefabs are
// created and their fields set; the engine runs Awake and OnEnable once the builder returns.
// The grid starts at (0, 0) with one unit a cell, so world coordinates are grid cells: the
// walkable cells are x 1..10, y 1..6.
public static class Scenes {
	/// <summary>
	/// Set once by Register. Gameplay copies it into GameEngine.isDebugMode and uses it to decide
	/// whether the debug menu prefab is built at all.
	/// </summary>
	static bool debugMode;

	/// <summary>
	/// Program.Main calls this with whether "--debug" is among the arguments and only afterwards
	/// loads "Title", so these two names must match the strings given to Host.LoadScene and
	/// compared by Commands.Show.
	/// </summary>
	public static void Register(bool debug) {
		debugMode = debug;
		Host.Register("Title", Title);
		Host.Register("Gameplay", Gameplay);
	}

	/// <summary>
	/// Helpers come first, then a PlayerComponent with the same save file that Gameplay uses. The
	/// facebook button is an empty child of TitleHelper, and Commands.Show reports it while it is
	/// active in the hierarchy.
	/// </summary>
	static void Title() {
		Helpers();
		Add<PlayerComponent>("PlayerComponent", null).saveFile = "player.txt";
		TitleHelper title = Add<TitleHelper>("TitleHelper", null);
		title.facebookButton = Go("FacebookButton", title.transform);
	}

	// Both scenes hold a copy; the copy in a later scene destroys itself.
	static void Helpers() {
		GlobalHelper global = Add<GlobalHelper>("GlobalHelper", null);
		global.appName = "Tower Defence";
		global.maxBeforeVideoAd = 2;
		Add<GeneralHelper>("GeneralHelper", null);
	}

	static void Gameplay() {
		Helpers();
		// Before GameEngine, so that its Start sets the money before GameEngine's Start shows it.
		Add<PlayerComponent>("PlayerComponent", null).saveFile = "player.txt";
		// Percentages in CREEP_TYPE order: BIGBOSS, BROKE, COURIER, FAT, MOB, MONEYLESS, RIOT, SUIT,
		// DESKFAN, FIREWORK. Entry 0 is read before the first wave (its money is paid then).
		Add<WaveHelper>("WaveHelper", null).waveInfos = new WaveInfo[] {
			Wave(5, 0f, 0, 40, 20, 0, 40, 0, 0, 0, 0, 0),
			Wave(5, 5f, 0, 40, 20, 0, 40, 0, 0, 0, 0, 0),
			Wave(8, 10f, 0, 20, 20, 10, 20, 10, 10, 0, 10, 0),
			Wave(10, 10f, 0, 10, 10, 15, 15, 10, 15, 10, 10, 5),
			Wave(12, 15f, 5, 10, 10, 10, 10, 10, 15, 10, 10, 10),
			Wave(15, 20f, 10, 5, 5, 10, 10, 10, 15, 15, 10, 10)
		};
		AdmobHelper admob = Add<AdmobHelper>("AdmobHelper", null);
		admob.admobBannerId = "admob-banner";
		admob.admobInterstitialId = "admob-interstitial";
		admob.admobNativeId = "admob-native";
		admob.admobCustomNativeId = "admob-custom-native";
		admob.admobCustomNativeTemplateId = "admob-custom-template";
		// The chained assignment gives all four ad kinds the same 30-second load limit.
		admob.maxTimeToLoadBannerAd = admob.maxTimeToLoadInterstitialAd = admob.maxTimeToLoadNativeAd = admob.maxTimeToLoadCustomNativeAd = 30f;
		FBAudienceNetwork audience = Add<FBAudienceNetwork>("FBAudienceNetwork", null);
		audience.fbBannerId = "fan-banner";
		audience.fbInterstitialId = "fan-interstitial";
		audience.fbNativeId = "fan-native";
		Add<ImageHelper>("ImageHelper", null);

		// Added after PlayerComponent and WaveHelper, and every field is filled in before the
		// builder returns. With startGridPos at zero and one unit between cells, cell (x, y) lies
		// at world (x, y).
		GameEngine ge = Add<GameEngine>("GameEngine", null);
		ge.isDebugMode = debugMode;
		ge.currentSpeed = 1f;
		ge.maxGrids = new Vector2(10f, 6f);
		ge.paddingGrids = new Vector2(2f, 2f);
		ge.startGridPos = Vector2.zero;
		ge.distanceBetweenGrid = Vector2.one;
		// Spawn (1, 3) and target (10, 3) sit at the two ends of row 3, on the first and last
		// walkable columns. The goal object built at the end of this method is placed at
		// creepTargetPos.
		ge.creepSpawnPos = new Vector2(1f, 3f);
		ge.creepTargetPos = new Vector2(10f, 3f);
		// The touchable rectangle matches the walkable cells exactly, from (1, 1) to (10, 6).
		ge.touchGridBottomLeft = new Vector2(1f, 1f);
		ge.touchGridTopRight = new Vector2(10f, 6f);
		// Scrolling moves the map left and down by up to (4, 2) from where it starts.
		ge.scrollBottomLeft = Vector2.zero;
		ge.scrollTopRight = new Vector2(-4f, -2f);
		ge.touchTimerToStartScrolling = 0.1f;
		ge.maxNextWaveDisplayTimer = 6f;
		ge.initialWaveDisplayTimer = 9f;
		ge.maxBetweenWaveTimer = 60f;
		ge.spawnTimer = 1f;

		// The map: the grid scrolls with it, so a touch finds the cell under the finger.
		ge.anchorMap = Go("Map", null).transform;
		ge.anchorGrid = Go("Grid", ge.anchorMap).transform;
		// Towers, creeps and NPCs are not children of Map, so moving the map does not carry them
		// along through the hierarchy.
		ge.anchorTower = Go("Towers", null).transform;
		ge.anchorCreep = Go("Creeps", null).transform;
		ge.anchorNPC = Go("NPCs", null).transform;

		// The UI.
		Transform ui = Go("UIRoot", null).transform;
		ge.uiCamera = Add<Camera>("UICamera", ui);
		ge.buildMoneyText = Add<UILabel>("MoneyLabel", ui);
		ge.countdownBarObject = Go("CountdownBar", ui, -700f);
		ge.countdownSprite = Add<UISprite>("CountdownLight", ge.countdownBarObject.transform);
		ge.nextWaveObject = Go("NextWave", ui, 1600f);
		ge.spriteSpeed = Add<UISprite>("SpeedButton", ui);
		// The speed sprite starts as "1xspeed" to match currentSpeed 1, and Commands.Show prints
		// this sprite name as the speed.
		ge.spriteSpeed.spriteName = "1xspeed";
		ge.goDonatePage = Go("DonatePage", ui);
		ge.goDonateButton = Go("DonateButton", ui);
		ge.endGameSpriteOverlay = Add<UISprite>("EndGameOverlay", ui);
		ge.endGameObjectMeter = Go("EndGameMeter", ui);
		// Hiding the meter also makes its labels and button colliders inactive in the hierarchy,
		// so Commands.Show lists none of them until the meter is shown.
		ge.endGameObjectMeter.SetActive(false);
		Transform meter = ge.endGameObjectMeter.transform;
		ge.endGameTextDayServiced = Add<UILabel>("DaysServiced", meter);
		ge.endGameTextBudgetSaved = Add<UILabel>("BudgetSaved", meter);
		ge.endGameTextHighscore = Add<UILabel>("Highscore", meter);
		ge.endGameLeaderboardButtonCollider = Add<BoxCollider>("LeaderboardButton", meter);
		ge.endGameShareButtonCollider = Add<BoxCollider>("ShareButton", meter);
		ge.endGameRetryButtonCollider = Add<BoxCollider>("RetryButton", meter);
		ge.endGameTitleButtonCollider = Add<BoxCollider>("TitleButton", meter);

		// Each popup is hidden by Popup. Commands.Show lists a popup with its labels only while it
		// is active.
		ge.objectPopupSellUpgrade = Popup("PopupSellUpgrade", ui);
		ge.objectPopupSellConfirm = Popup("PopupSellConfirm", ui);
		// The price label is a child of the popup, so it hides and shows together with the popup.
		ge.objectPopupSellConfirm.gameObject.AddComponent<PopupUISellHelper>().labelSellPrice = Add<UILabel>("SellPrice", ge.objectPopupSellConfirm.transform);
		ge.objectPopupUpgradeConfirm = Popup("PopupUpgradeConfirm", ui);
		// The upgrade popup gets one before label and one after label for each of hp, damage,
		// attack speed and range, eight in all.
		PopupUIUpgradeHelper upgrade = ge.objectPopupUpgradeConfirm.gameObject.AddComponent<PopupUIUpgradeHelper>();
		Transform up = upgrade.transform;
		upgrade.uiLabelBeforeHp = Add<UILabel>("HpBefore", up);
		upgrade.uiLabelAfterHp = Add<UILabel>("HpAfter", up);
		upgrade.uiLabelBeforeDamage = Add<UILabel>("DamageBefore", up);
		upgrade.uiLabelAfterDamage = Add<UILabel>("DamageAfter", up);
		upgrade.uiLabelBeforeAttackSpeed = Add<UILabel>("AttackSpeedBefore", up);
		upgrade.uiLabelAfterAttackSpeed = Add<UILabel>("AttackSpeedAfter", up);
		upgrade.uiLabelBeforeRange = Add<UILabel>("RangeBefore", up);
		upgrade.uiLabelAfterRange = Add<UILabel>("RangeAfter", up);
		ge.objectPopupNotEnoughMoney = Popup("PopupNotEnoughMoney", ui);

		// The tower buttons, each with its highlight.
		ge.uiSelectTowerPrefab = new GameObject[8];
		ge.uiSelectTransform = new Transform[8];
		ge.highlightedSelectedTower = new GameObject[8];
		// Buttons are placed 100 apart on the row at y -300, so TowerButton1 sits at (0, -300) and
		// TowerButton8 at (700, -300). Index i of the three arrays is the same button, in the same
		// order as the eight tower prefabs from Towers.
		for (int i = 0; i < 8; i++) {
			TowerHelper button = Add<TowerHelper>("TowerButton" + (i + 1), ui, i * 100f, -300f);
			button.labelName = Add<UILabel>("Name", button.transform);
			button.labelCost = Add<UILabel>("Cost", button.transform);
			ge.uiSelectTowerPrefab[i] = button.gameObject;
			ge.uiSelectTransform[i] = button.transform;
			ge.highlightedSelectedTower[i] = Go("Highlight", button.transform);
		}
		ge.touchPlaceHolderTower = Add<tk2dSprite>("TowerPlaceHolder", null).gameObject;
		ge.rootDebugMenu = Go("DebugRoot", ui).transform;
		ge.goDebugIngameBottomUi = Go("DebugBottomUi", ui);

		// Prefabs.
		GameObject cell = new GameObject("GridCell");
		// A 1 by 1 box on the "Grid" layer covers exactly one cell, because the cells are one unit
		// apart.
		cell.layer = LayerMask.NameToLayer("Grid");
		cell.AddComponent<BoxCollider2D>().size = Vector2.one;
		ge.gridColliderPrefab = Host.Prefab(cell);
		GameObject touch = new GameObject("TouchIndicator");
		touch.AddComponent<CircleCollider2D>().radius = 0.1f;
		touch.AddComponent<TouchIndicatorComponent>();
		ge.touchIndicatorPrefab = Host.Prefab(touch);
		// The sprite is added to the object that Host.Prefab returns, not to the object passed in.
		ge.towerBookedPrefab = Host.Prefab(new GameObject("TowerBooked"));
		ge.towerBookedPrefab.AddComponent<tk2dSprite>();
		ge.fxDestroyUnitPrefab = Fx("FxDestroyUnit");
		ge.fxDestroyTowerPrefab = Fx("FxDestroyTower");
		ge.creepPrefabs = Creeps();
		// Three guard prefabs are built once and shared. The security post spawns from all three,
		// and the debug menu gets the first as its satpam prefab.
		GameObject[] guards = { Guard(CREEP_TYPE.CT_SATPAM_V1), Guard(CREEP_TYPE.CT_SATPAM_V2), Guard(CREEP_TYPE.CT_SATPAM_V3) };
		ge.towerPrefabs = Towers(guards);
		// Without --debug, prefabDebugMenu is left unset.
		if (debugMode)
			ge.prefabDebugMenu = DebugMenu(guards[0]);

		// The builder, and the goal the creeps walk to.
		CreepComponent builder = Add<CreepComponent>("Builder", ge.anchorNPC, 5f, 5f);
		builder.isNPC = true;
		builder.isBuilder = true;
		builder.creepType = CREEP_TYPE.CT_AHOK;
		builder.walkSpeed = 3f;
		builder.hp = 100f;
		builder.creepSprite = builder.gameObject.AddComponent<tk2dSprite>();
		ge.ahokCreepComponent = builder;
		GameObject goal = Go("Goal", ge.anchorCreep, ge.creepTargetPos.x, ge.creepTargetPos.y);
		goal.AddComponent<GoalComponent>();
		// Small, as are the creeps' colliders, so that a creep meets it only on arriving.
		goal.AddComponent<BoxCollider2D>().size = new Vector2(0.02f, 0.02f);
	}

	// 8 towers in TOWER_TYPE order; each kind set up to show what its code does.
	static GameObject[] Towers(GameObject[] guards) {
		// One hit effect without AOE is shared by bamboo, glue gun, pencil thrower and science
		// lab.
		GameObject hit = Splash("FxHit", false, null, null);
		// The arguments are cost, upgrade cost, hp, range, then damage and timer with one entry
		// per level; maxUnitLevel is 3. Bamboo, for example, costs 5 to build and 5 to upgrade,
		// and its damage rises 5, 8, 12 while its timer falls 1, 0.9, 0.8.
		TowerComponent bamboo = Tower(TOWER_TYPE.TT_BAMBOO, "Bamboo", 5f, 5f, 30f, 2.5f, new[] { 5f, 8f, 12f }, new[] { 1f, 0.9f, 0.8f });
		bamboo.hitSplashFxPrefab = hit;

		TowerComponent glue = Tower(TOWER_TYPE.TT_GLUEGUN, "Glue Gun", 8f, 6f, 30f, 2.5f, new[] { 2f, 3f, 4f }, new[] { 1.2f, 1.1f, 1f });
		glue.hitSplashFxPrefab = hit;
		// The slow arrays are indexed by level. Commands.Show marks a creep "slow" while its
		// speedBuffValue is below 1.
		glue.speedBuffValue = new[] { 0.5f, 0.4f, 0.3f };
		glue.speedBuffDuration = new[] { 2f, 2.5f, 3f };

		// Hits its target; the splash slows every creep around the tower while it lasts.
		TowerComponent ice = Tower(TOWER_TYPE.TT_ICECUBE, "Ice Cube", 10f, 8f, 30f, 2f, new[] { 2f, 3f, 4f }, new[] { 1.5f, 1.4f, 1.3f });
		ice.aoeRadiusFromTarget = 1.5f;
		ice.aoeFromSelf = true;
		ice.aoeOnlyDamageTarget = true;
		ice.maxHitAnimationTimer = 1f;
		// The slow values and durations are given per level. Splash passes the same duration array
		// for the enemy and the floor.
		ice.hitSplashFxPrefab = Splash("FxIce", true, new[] { 0.6f, 0.5f, 0.4f }, new[] { 1f, 1f, 1f });

		TowerComponent plane = Tower(TOWER_TYPE.TT_PAPERPLANE, "Paper Plane", 12f, 8f, 25f, 3f, new[] { 6f, 9f, 13f }, new[] { 2.5f, 2.2f, 2f });
		plane.attackUnitType = UNIT_TYPE.UT_LAND_AND_AIR;
		plane.weaponIsPiercing = true;
		// The projectile is a child of the tower, so it is part of the plane prefab. A maxAngle of
		// 4π is two full turns.
		ProjectileComponent projectile = Add<ProjectileComponent>("Plane", plane.transform);
		projectile.gameObject.AddComponent<tk2dSprite>();
		projectile.towerComp = plane;
		projectile.speed = 8f;
		projectile.maxAngle = 4f * Mathf.PI;
		projectile.spiralTightness = 4f;
		projectile.hitRadius = 0.5f;
		plane.projectileComponent = projectile;

		TowerComponent pencil = Tower(TOWER_TYPE.TT_PENCILTHROWER, "Pencil Thrower", 8f, 6f, 25f, 3f, new[] { 3f, 5f, 7f }, new[] { 0.7f, 0.6f, 0.5f });
		pencil.attackUnitType = UNIT_TYPE.UT_LAND_AND_AIR;
		pencil.hitSplashFxPrefab = hit;

		// The splash damages every creep around the target, once.
		TowerComponent soda = Tower(TOWER_TYPE.TT_POPSODA, "Pop Soda", 12f, 8f, 30f, 2.5f, new[] { 4f, 6f, 9f }, new[] { 1.5f, 1.4f, 1.3f });
		soda.aoeRadiusFromTarget = 1.2f;
		soda.destroyAoeOnHit = true;
		// An AOE with empty slow arrays, of length 0 rather than null.
		soda.hitSplashFxPrefab = Splash("FxSoda", true, new float[0], new float[0]);

		TowerComponent lab = Tower(TOWER_TYPE.TT_SCIENCELAB, "Science Lab", 10f, 8f, 25f, 2.5f, new[] { 2f, 3f, 4f }, new[] { 1.5f, 1.4f, 1.3f });
		lab.hitSplashFxPrefab = hit;
		lab.healthBuffValue = new[] { 0.7f, 0.6f, 0.5f };
		lab.healthBuffDuration = new[] { 3f, 3.5f, 4f };
		lab.wearCostumeOnBuff = true;

		// No weapon of its own (no hit after the shot): its guards fight within weaponTargetRadius.
		TowerComponent post = Tower(TOWER_TYPE.TT_SECURITYPOST, "Security Post", 15f, 10f, 40f, 2.5f, new[] { 0f, 0f, 0f }, new[] { 1f, 1f, 1f });
		post.attackUnitType = UNIT_TYPE.UT_LAND_AND_AIR;
		post.maxTimerBetweenShootAndHit = 0f;
		post.spawnUnitPrefab = guards;
		post.unitHP = new[] { 20f, 30f, 40f };
		post.unitSpawnedPerTimer = new[] { 1, 1, 1 };
		// Per level, the post holds at most 1, 2 or 3 guards, spawning one each time, with unit hp
		// of 20, 30 or 40.
		post.maxUnits = new[] { 1, 2, 3 };
		post.unitTimer = new[] { 2f, 2f, 2f };
		post.unitWeaponDamage = new[] { 3f, 4f, 5f };
		post.unitWeaponTimer = new[] { 1f, 0.9f, 0.8f };
		post.unitWeaponTargetRadius = 1f;

		// This order has to match TOWER_TYPE and the eight tower buttons, because both are looked
		// up by the same index.
		TowerComponent[] towers = { bamboo, glue, ice, plane, pencil, soda, lab, post };
		GameObject[] prefabs = new GameObject[towers.Length];
		for (int i = 0; i < towers.Length; i++)
			prefabs[i] = Host.Prefab(towers[i].gameObject);
		return prefabs;
	}

	/// <summary>
	/// Shared setup for every tower. TowerComponent and AITowerComponent point at each other, and
	/// each part is a child object so that it is copied with the prefab. Every tower starts
	/// land-only, and only plane, pencil thrower and security post are changed to UT_LAND_AND_AIR.
	/// </summary>
	static TowerComponent Tower(TOWER_TYPE type, string name, float cost, float upgradeCost, float hp, float range, float[] damage, float[] timer) {
		GameObject go = new GameObject(name);
		TowerComponent tc = go.AddComponent<TowerComponent>();
		AITowerComponent ai = go.AddComponent<AITowerComponent>();
		tc.aiComponent = ai;
		ai.towerComp = tc;
		tc.towerType = type;
		tc.displayName = name;
		tc.buildingCost = cost;
		tc.upgradeCost = upgradeCost;
		tc.hp = hp;
		tc.weaponTargetRadius = range;
		tc.weaponDamage = damage;
		tc.weaponTimer = timer;
		tc.attackUnitType = UNIT_TYPE.UT_LAND;
		tc.maxUnitLevel = 3;
		tc.maxShootAnimationTimer = 0.2f;
		tc.maxTimerBetweenShootAndHit = 0.15f;
		tc.maxHitAnimationTimer = 0.3f;
		tc.bodySprite = Add<tk2dSprite>("Body", go.transform);
		tc.turretSprite = Add<tk2dSprite>("Turret", go.transform);
		tc.shootFxSprite = Add<tk2dSprite>("ShootFx", go.transform);
		tc.levelSprite = Add<tk2dSprite>("Level", go.transform);
		tc.hpBar = Add<tk2dUIProgressBar>("HpBar", go.transform);
		return tc;
	}

	/// <summary>
	/// Without aoe the effect is a sprite only. With aoe, the enemy and floor durations are the
	/// same array object, so changing an entry of one changes the other.
	/// </summary>
	static GameObject Splash(string name, bool aoe, float[] slow, float[] slowDuration) {
		GameObject go = new GameObject(name);
		go.AddComponent<tk2dSprite>();
		if (aoe) {
			AOEComponent comp = go.AddComponent<AOEComponent>();
			comp.speedBuffValue = slow;
			comp.speedBuffEnemyDuration = slowDuration;
			comp.speedBuffFloorDuration = slowDuration;
		}
		return Host.Prefab(go);
	}

	// 10 enemy creeps in CREEP_TYPE order: speed, hp, land or air, kill drop and miss cost differ.
	static GameObject[] Creeps() {
		// The arguments are walk speed, hp, damage, spawn time, kill drop and money lost per miss.
		// MONEYLESS drops 0, BIGBOSS drops 6 and costs 12 per miss, and COURIER and FIREWORK are
		// the fastest at 3.
		CreepComponent[] creeps = {
			Enemy(CREEP_TYPE.CT_BIGBOSS, 1.5f, 60f, 5f, 1.5f, 6f, 12f),
			Enemy(CREEP_TYPE.CT_BROKE, 2f, 10f, 1f, 1f, 1f, 4f),
			Enemy(CREEP_TYPE.CT_COURIER, 3f, 8f, 1f, 0.8f, 1f, 5f),
			Enemy(CREEP_TYPE.CT_FAT, 1.5f, 30f, 2f, 1.2f, 3f, 6f),
			Enemy(CREEP_TYPE.CT_MOB, 2f, 12f, 2f, 0.8f, 2f, 4f),
			Enemy(CREEP_TYPE.CT_MONEYLESS, 2f, 10f, 1f, 1f, 0f, 4f),
			Enemy(CREEP_TYPE.CT_RIOT, 2.5f, 15f, 3f, 1f, 2f, 6f),
			Enemy(CREEP_TYPE.CT_SUIT, 2f, 20f, 2f, 1.2f, 4f, 7f),
			Enemy(CREEP_TYPE.CT_DESKFAN, 2.5f, 10f, 1f, 1f, 2f, 5f),
			Enemy(CREEP_TYPE.CT_FIREWORK, 3f, 8f, 2f, 0.8f, 2f, 6f)
		};
		// Indices follow CREEP_TYPE order: 0 and 7 are BIGBOSS and SUIT, made immune, and 8 and 9
		// are DESKFAN and FIREWORK, made air units.
		creeps[0].immuneToDestats = true;
		creeps[7].immuneToDestats = true;
		creeps[8].unitType = UNIT_TYPE.UT_AIR;
		creeps[9].unitType = UNIT_TYPE.UT_AIR;
		GameObject[] prefabs = new GameObject[creeps.Length];
		for (int i = 0; i < creeps.Length; i++)
			prefabs[i] = Host.Prefab(creeps[i].gameObject);
		return prefabs;
	}

	/// <summary>
	/// Adds to the shared Creep setup the money values and a tiny "Creep" layer collider. That
	/// collider points back to the creep through CreepHelper, so whatever it touches can find the
	/// creep.
	/// </summary>
	static CreepComponent Enemy(CREEP_TYPE type, float walkSpeed, float hp, float damage, float spawnTime, float drop, float miss) {
		CreepComponent cc = Creep(type.ToString(), type, walkSpeed, hp, damage);
		cc.spawnTime = spawnTime;
		cc.killDropAmount = drop;
		cc.moneyLostPerMiss = miss;
		cc.ignoreCreepNPC = true;
		// What the goal meets: small, see the goal.
		GameObject hit = Go("Hit", cc.transform);
		hit.layer = LayerMask.NameToLayer("Creep");
		hit.AddComponent<CreepHelper>().creepComp = cc;
		hit.AddComponent<CircleCollider2D>().radius = 0.01f;
		return cc;
	}

	// A security post's guard: spawned by the post, it chases the enemies in the post's radius.
	static GameObject Guard(CREEP_TYPE type) {
		// Every guard type gets the same base stats of speed 2, hp 20 and damage 2. Unlike
		// enemies, guards are NPCs, may step on units and may attack air as well.
		CreepComponent cc = Creep(type.ToString(), type, 2f, 20f, 2f);
		cc.isNPC = true;
		cc.canStepOnUnit = true;
		cc.attackUnitType = UNIT_TYPE.UT_LAND_AND_AIR;
		return Host.Prefab(cc.gameObject);
	}

	/// <summary>
	/// Shared by enemies and guards. Land is the default for both unit type and attack type, and
	/// the Target child carries a circle collider left at its default size.
	/// </summary>
	static CreepComponent Creep(string name, CREEP_TYPE type, float walkSpeed, float hp, float damage) {
		GameObject go = new GameObject(name);
		CreepComponent cc = go.AddComponent<CreepComponent>();
		cc.creepType = type;
		cc.walkSpeed = walkSpeed;
		cc.hp = hp;
		cc.weaponDamage = damage;
		cc.weaponTimer = 1f;
		cc.attackRadius = 1f;
		cc.unitType = UNIT_TYPE.UT_LAND;
		cc.attackUnitType = UNIT_TYPE.UT_LAND;
		cc.creepSprite = go.AddComponent<tk2dSprite>();
		cc.hpBar = Add<tk2dUIProgressBar>("HpBar", go.transform);
		cc.creepTargetComponent = Add<AICreepTargetComponent>("Target", go.transform);
		cc.creepTargetComponent.creepComp = cc;
		cc.creepTargetComponent.gameObject.AddComponent<CircleCollider2D>();
		return cc;
	}

	// A destroy effect: plays a half-second clip, then GameEngine removes it.
	static GameObject Fx(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<tk2dSprite>();
		// 15 frames at 30 fps gives the half-second clip.
		go.AddComponent<tk2dSpriteAnimator>().clip = new tk2dSpriteAnimationClip { name = name, fps = 30f, frameCount = 15 };
		return Host.Prefab(go);
	}

	// The debug menu (--debug): DebugHelper with its menus, selection labels, sliders and toggles.
	static GameObject DebugMenu(GameObject satpam) {
		GameObject root = new GameObject("DebugMenu");
		DebugHelper dh = root.AddComponent<DebugHelper>();
		dh.satpamPrefab = satpam;
		dh.activeColor = new Color(1f, 0.8f, 0f);
		dh.inactiveColor = Color.white;
		dh.debugMenu = Go("debugMenu", root.transform);
		// The whole menu starts hidden. Below it, only mainMenu is left active, so showing
		// debugMenu shows just the main menu until another menu is switched on.
		dh.debugMenu.SetActive(false);
		Transform menu = dh.debugMenu.transform;
		dh.mainMenu = Go("mainMenu", menu);
		dh.gameMenu = Go("gameMenu", menu);
		dh.npcMenu = Go("npcMenu", menu);
		dh.towerMenu = Go("towerMenu", menu);
		Transform game = dh.gameMenu.transform, npc = dh.npcMenu.transform, tower = dh.towerMenu.transform;
		dh.gameMenu.SetActive(false);
		dh.npcMenu.SetActive(false);
		dh.towerMenu.SetActive(false);
		// Each label's text equals its object name. There are 12 NPC labels, 8 tower labels and 3
		// level labels, and Commands.Show leaves them out by reference.
		dh.npcLabels = Labels(npc, "NPCBigboss", "NPCInmate/Broke", "NPCCourier", "NPCFat", "NPCMob", "NPCBeggar/Moneyless", "NPCDropOut/Riot", "NPCState/Suit", "NPCDeskfan", "NPCFirework", "NPCSatpam", "NPCBuilder");
		dh.towerLabels = Labels(tower, "TowerBamboo", "TowerGluegun", "TowerIcecube", "TowerPaperPlane", "TowerPencilThrower", "TowerPopsoda", "TowerScienceLab", "TowerSecurity");
		dh.towerLevelLabels = Labels(tower, "TowerLevel1", "TowerLevel2", "TowerLevel3");

		// For "game" sliders, DebugSliderHelper matches valueName against fixed names.
		// creepSpawnPercentage uses the CREEP_TYPE value as its index, and the six in-game UI
		// sliders use indices 0 to 5.
		dh.gameSliderTotalEnemy = Slider(game, "gameSliderTotalEnemy", "game", "maxCreepsAllowedToSpawnedThisWave");
		dh.gameSliderZombieBigboss = Slider(game, "gameSliderZombieBigboss", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_BIGBOSS);
		dh.gameSliderZombieBroke = Slider(game, "gameSliderZombieBroke", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_BROKE);
		dh.gameSliderZombieCourier = Slider(game, "gameSliderZombieCourier", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_COURIER);
		dh.gameSliderZombieFat = Slider(game, "gameSliderZombieFat", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_FAT);
		dh.gameSliderZombieMob = Slider(game, "gameSliderZombieMob", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_MOB);
		dh.gameSliderZombieMoneyless = Slider(game, "gameSliderZombieMoneyless", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_MONEYLESS);
		dh.gameSliderZombieRiot = Slider(game, "gameSliderZombieRiot", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_RIOT);
		dh.gameSliderZombieSuit = Slider(game, "gameSliderZombieSuit", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_SUIT);
		dh.gameSliderZombieDeskfan = Slider(game, "gameSliderZombieDeskfan", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_DESKFAN);
		dh.gameSliderZombieFirework = Slider(game, "gameSliderZombieFirework", "game", "creepSpawnPercentage", (int)CREEP_TYPE.CT_FIREWORK);
		dh.gameSliderMoney = Slider(game, "gameSliderMoney", "game", "buildMoney");
		dh.gameSliderIngameUi1 = Slider(game, "gameSliderIngameUi1", "game", "uiIngameButtonTowerNumber", 0);
		dh.gameSliderIngameUi2 = Slider(game, "gameSliderIngameUi2", "game", "uiIngameButtonTowerNumber", 1);
		dh.gameSliderIngameUi3 = Slider(game, "gameSliderIngameUi3", "game", "uiIngameButtonTowerNumber", 2);
		dh.gameSliderIngameUi4 = Slider(game, "gameSliderIngameUi4", "game", "uiIngameButtonTowerNumber", 3);
		dh.gameSliderIngameUi5 = Slider(game, "gameSliderIngameUi5", "game", "uiIngameButtonTowerNumber", 4);
		dh.gameSliderIngameUi6 = Slider(game, "gameSliderIngameUi6", "game", "uiIngameButtonTowerNumber", 5);

		// NPC and tower value names are looked up by reflection as field names of the selected
		// debug component, so each must match a field name exactly.
		dh.npcSliderWalkSpeed = Slider(npc, "npcSliderWalkSpeed", "npc", "walkSpeed");
		dh.npcSliderHP = Slider(npc, "npcSliderHP", "npc", "hp");
		dh.npcSliderKillDropAmount = Slider(npc, "npcSliderKillDropAmount", "npc", "dropAmount");
		dh.npcSliderWeaponDamage = Slider(npc, "npcSliderWeaponDamage", "npc", "weaponDamage");
		dh.npcSliderWeaponTimer = Slider(npc, "npcSliderWeaponTimer", "npc", "weaponTimer");
		dh.npcSliderAttackRadius = Slider(npc, "npcSliderAttackRadius", "npc", "attackRadius");
		dh.npcSliderSpawnTime = Slider(npc, "npcSliderSpawnTime", "npc", "spawnTime");
		// Toggles take a target and a value name like sliders, but no index.
		dh.npcButtonAttackSatpam = Toggle(npc, "npcButtonAttackSatpam", "npc", "attackSatpam");
		dh.npcButtonImmuneToDestats = Toggle(npc, "npcButtonImmuneToDestats", "npc", "immuneToDestats");
		dh.npcButtonUnitType = Toggle(npc, "npcButtonUnitType", "npc", "unitType");
		dh.npcButtonUnitAttackType = Toggle(npc, "npcButtonUnitAttackType", "npc", "attackUnitType");

		dh.towerSliderSlowFactor = Slider(tower, "towerSliderSlowFactor", "tower", "slowFactor");
		dh.towerSliderDebuffDuration = Slider(tower, "towerSliderDebuffDuration", "tower", "debuffDuration");
		dh.towerSliderBuildCost = Slider(tower, "towerSliderBuildCost", "tower", "buildCost");
		dh.towerSliderUpgradeCost = Slider(tower, "towerSliderUpgradeCost", "tower", "upgradeCost");
		dh.towerSliderHP = Slider(tower, "towerSliderHP", "tower", "hp");
		dh.towerSliderWeaponDamage = Slider(tower, "towerSliderWeaponDamage", "tower", "weaponDamage");
		dh.towerSliderWeaponTimer = Slider(tower, "towerSliderWeaponTimer", "tower", "weaponTimer");
		dh.towerSliderAttackRadius = Slider(tower, "towerSliderAttackRadius", "tower", "attackRadius");
		dh.towerSliderAoeTargetRadius = Slider(tower, "towerSliderAoeTargetRadius", "tower", "aoeTargetRadius");
		dh.towerButtonUnitType = Toggle(tower, "towerButtonUnitType", "tower", "unitType");
		dh.towerButtonUnitAttackType = Toggle(tower, "towerButtonUnitAttackType", "tower", "attackUnitType");
		// The menu is returned as a prefab. Gameplay stores it only in debug mode.
		return Host.Prefab(root);
	}

	static UILabel[] Labels(Transform parent, params string[] texts) {
		UILabel[] labels = new UILabel[texts.Length];
		for (int i = 0; i < texts.Length; i++) {
			labels[i] = Add<UILabel>(texts[i], parent);
			labels[i].text = texts[i];
		}
		return labels;
	}

	/// <summary>
	/// The label sits on the slider's own object. index defaults to 0 for values that are not
	/// arrays.
	/// </summary>
	static DebugSliderHelper Slider(Transform menu, string name, string target, string valueName, int index = 0) {
		DebugSliderHelper slider = Add<DebugSliderHelper>(name, menu);
		slider.target = target;
		slider.valueName = valueName;
		slider.index = index;
		slider.label = slider.gameObject.AddComponent<UILabel>();
		return slider;
	}

	static DebugToggleHelper Toggle(Transform menu, string name, string target, string valueName) {
		DebugToggleHelper toggle = Add<DebugToggleHelper>(name, menu);
		toggle.target = target;
		toggle.valueName = valueName;
		toggle.label = toggle.gameObject.AddComponent<UILabel>();
		return toggle;
	}

	// A popup, hidden until the game shows it, placed next to the tower it is about.
	static PopupUIHelper Popup(string name, Transform parent) {
		PopupUIHelper popup = Add<PopupUIHelper>(name, parent);
		popup.offsetAbove = new Vector2(0f, 120f);
		popup.offsetBelow = new Vector2(0f, -120f);
		popup.distancePerGrid = 100f;
		popup.gameObject.SetActive(false);
		return popup;
	}

	/// <summary>
	/// Every wave built in Gameplay has ten percentages that add up to 100. The third wave, for
	/// example, gives 0+20+20+10+20+10+10+0+10+0.
	/// </summary>
	static WaveInfo Wave(int totalEnemy, float money, params float[] percentages) {
		return new WaveInfo { totalEnemy = totalEnemy, moneyEarned = money, creepSpawnPercentage = percentages };
	}

	/// <summary>
	/// With a null parent the object stays at the scene root. Position is set after parenting, so x
	/// and y are relative to the parent, and z is always 0.
	/// </summary>
	static GameObject Go(string name, Transform parent, float x = 0f, float y = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// Each call makes a new object holding only the one requested component, so two components on
	/// one object need Go followed by AddComponent.
	/// </summary>
	static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component {
		return Go(name, parent, x, y).AddComponent<T>();
	}
}
