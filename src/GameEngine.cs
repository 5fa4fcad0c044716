/*
 * Runs one tower-defence match as a singleton MonoBehaviour. Awake builds the grid of cell
 * colliders, Update spawns creeps from weighted per-wave percentages, and LateUpdate removes
 * flagged creeps, towers and NPCs while settling build money. Waves advance through a chain of
 * callbacks: DisplayWaveCountdown slides a bar in, and its arrival pays wave money and calls
 * GoToNextWave. Update then counts that countdown down and hides the bar, and the bar's exit leads
 * to StartNewWave. EasyTouch events drive map scrolling, tower selection and the touch indicator,
 * and UI buttons call the public handlers for queuing, selling, upgrading, speed and end-game.
 * Many costs and timings are replaced by DebugHelper values whenever UseDebugHelperValue is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

public class GameEngine : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later GameEngine destroys its own GameObject, so other scripts
	/// reach this one component through instance.
	/// </summary>
	public static GameEngine instance = null;

	public bool isDebugMode;

	public Purchaser unityPurchaser;

	/// <summary>
	/// Indexed by tower number; the same number indexes highlightedSelectedTower,
	/// uiSelectTowerPrefab and DebugHelper.debugTowerComp, so these arrays must stay in the same
	/// order.
	/// </summary>
	public GameObject[] towerPrefabs;
	/// <summary>
	/// Indexed by the creep number from GetCreepNumberToSpawn, which runs from 0 to
	/// GetTotalEnemyCreep()-1, so it needs at least that many entries.
	/// </summary>
	public GameObject[] creepPrefabs;
	public GameObject towerBookedPrefab;
	public GameObject gridColliderPrefab;
	public GameObject touchIndicatorPrefab;
	public GameObject fxDestroyUnitPrefab;
	public GameObject fxDestroyTowerPrefab;
	public Transform anchorGrid;
	public Transform anchorTower;
	public Transform anchorCreep;
	public Transform anchorNPC;
	public Transform anchorMap;
	public UILabel buildMoneyText;
	
	/// <summary>
	/// Playable grid size in cells; paddingGrids adds extra cells on each axis, and the sum sizes
	/// gameGrids in Awake.
	/// </summary>
	public Vector2 maxGrids;
	public Vector2 paddingGrids;
	/// <summary>
	/// Local position of cell (0,0) under anchorGrid; each further column and row is offset by
	/// distanceBetweenGrid.
	/// </summary>
	public Vector2 startGridPos;
	public Vector2 distanceBetweenGrid;
	/// <summary>
	/// Holds the sentinel (1000,1000) when no forced position is set; Awake replaces any inspector
	/// value with it through ResetBuilderNpcForcedPos.
	/// </summary>
	public Vector2 forceMoveBuilderNpcToThisPos;
	
	public Vector2 creepSpawnPos;
	public Vector2 creepTargetPos;
	
	/// <summary>
	/// Rectangle in grid coordinates that GetClampedTouchPos clamps touches into; its bottom-left
	/// also shifts the sell/upgrade popup position.
	/// </summary>
	public Vector2 touchGridBottomLeft;
	public Vector2 touchGridTopRight;
	public Vector2 gameGridStartPos;
	
	/// <summary>
	/// Offsets from each anchor's starting position; GetClampedScrollPos uses scrollTopRight as the
	/// lower clamp bound and scrollBottomLeft as the upper one.
	/// </summary>
	public Vector2 scrollBottomLeft;
	public Vector2 scrollTopRight;
	
	public Vector2 finalMaxGrids;	// finalMaxgrid = maxGrids + paddingGrids
	/// <summary>
	/// Anchor positions captured in Awake before any scrolling; each anchor is later clamped
	/// relative to its own captured value.
	/// </summary>
	public Vector2 initAnchorTowerPos;
	public Vector2 initAnchorCreepPos;
	public Vector2 initAnchorMapPos;
	public Vector2 initAnchorNPCPos;
	/// <summary>
	/// World position of the previous touch event; On_TouchDown measures the drag delta from it and
	/// then overwrites it.
	/// </summary>
	public Vector3 latestTouchPos;
	
	/// <summary>
	/// Tower number of the selected build button, or -1 for none; while it is 0 or more, a touch
	/// start spawns the indicator instead of arming scroll tracking.
	/// </summary>
	public int activeButtonUI;
	/// <summary>
	/// Set when a tower button is pressed and cleared on touch up, so the touch that hits a button
	/// never scrolls the map.
	/// </summary>
	public bool isSelectingTowerUI;
	public bool isScrolling;
	/// <summary>
	/// Seconds a finger must stay down before isScrolling turns on; currentTouchTimer counts it
	/// down in Update and is -1 when idle.
	/// </summary>
	public float touchTimerToStartScrolling;
	public float currentTouchTimer;
	
	public GameObject goDonatePage;
	public GameObject goDonateButton;
	public GameObject touchIndicatorGO;
	
	public GameObject countdownBarObject;
	public GameObject nextWaveObject;
	public UISprite countdownSprite;

	public GameObject prefabDebugMenu;
	public GameObject goDebugMenu;
	public Transform rootDebugMenu;
	public GameObject goDebugIngameBottomUi;

	public UISprite spriteSpeed;
	public UISprite endGameSpriteOverlay;
	public GameObject endGameObjectMeter;
	public UILabel endGameTextDayServiced;
	public UILabel endGameTextBudgetSaved;
	public UILabel endGameTextHighscore;
	public BoxCollider endGameLeaderboardButtonCollider;
	public BoxCollider endGameShareButtonCollider;
	public BoxCollider endGameRetryButtonCollider;
	public BoxCollider endGameTitleButtonCollider;
	/// <summary>
	/// Speed factor cycled 1, 2, 4 by ChangeSpeed and copied to Time.timeScale.
	/// </summary>
	public float currentSpeed;
	
	public GameGrid[] gameGrids;
	/// <summary>
	/// Maps each in-game tower button slot to a tower number; Awake fills it with 0 to 7, one entry
	/// per UnitButtonPressed handler.
	/// </summary>
	public List<int> uiIngameButtonTowerNumber;
	public CreepComponent ahokCreepComponent;
	public List<CreepComponent> creepsList;
	public List<CreepComponent> npcsList;
	public List<TowerComponent> towersList;
	public List<TowerQueue> towersQueueList;
	/// <summary>
	/// Every effect spawned by CreateDestroyFx, kept so ResetGame can destroy whatever is still
	/// alive.
	/// </summary>
	public List<GameObject> fxDestroyList;
    
	/// <summary>
	/// True while the current wave is spawning or its creeps remain; Update spawns only while it is
	/// set, and CheckWaveOver clears it.
	/// </summary>
	public bool startWave;

	public GameObject touchPlaceHolderTower;
	
	void Awake() {
		// Singleton guard: a second engine removes itself before touching any shared state.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this;
		// Purchaser is added at run time here, so DoDonate has a component to call.
		unityPurchaser = gameObject.AddComponent<Purchaser>();

		HideDonate();

		if (isDebugMode) {
			// In debug mode a debug menu is created under rootDebugMenu and handed the in-game
			// bottom UI.
			goDebugMenu = Instantiate(prefabDebugMenu, Vector3.zero, Quaternion.identity) as GameObject;
			goDebugMenu.transform.parent = rootDebugMenu;
			goDebugMenu.transform.localScale = Vector3.one;
			goDebugMenu.transform.localPosition = new Vector3(390f, 920f, 0f);
			DebugHelper.instance.ingameBottomUI = goDebugIngameBottomUi;
		}

		// -1 means no creep chosen yet; Update picks one on its first spawn check.
		nextEnemyToSpawn = -1;

		maxWaves = 50;
		totalWavesForMultiplierIncrement = 5;
		currentMultiplierIncrement = 1;
		enemyHpMultiplier = 1f;
		
		uiIngameButtonTowerNumber = new List<int>();

		// Row-major grid including padding, e.g. maxGrids (10,6) and paddingGrids (2,2) give 12 x
		// 8 = 96 cells, and GetGridNum(x, y) = x + y * 12 reads the same layout.
		int gridArraySize = (int)((maxGrids.x + paddingGrids.x) * (maxGrids.y + paddingGrids.y));
		gameGrids = new GameGrid[gridArraySize];
		
	    finalMaxGrids = instance.maxGrids + instance.paddingGrids;
		
		int currentGridCount = 0;
		// Rows are the outer loop and columns the inner one, so currentGridCount equals
		// GetGridNum(j, i) for each cell; swapping the loops would break that match.
		for (int i=0; i<(int)maxGrids.y + (int)paddingGrids.y; i++) {
			for (int j=0; j<(int)maxGrids.x + (int)paddingGrids.x; j++) {
				gameGrids[currentGridCount] = new GameGrid(j, i, (int)maxGrids.x, (int)maxGrids.y, (int)paddingGrids.x, (int)paddingGrids.y);
				
				GameObject go = Instantiate(gridColliderPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				go.transform.parent = anchorGrid;
				
				go.transform.localPosition = new Vector3(startGridPos.x + j * distanceBetweenGrid.x, startGridPos.y + i * distanceBetweenGrid.y, 0f);
				// The post-increment moves to the next cell only after the collider is stored in
				// the current one.
				gameGrids[currentGridCount++].theCollider = go.GetComponent<BoxCollider2D>();
			}
		}
		
		creepsList = new List<CreepComponent>();
		towersList = new List<TowerComponent>();
		npcsList = new List<CreepComponent>();
		towersQueueList = new List<TowerQueue>();
		fxDestroyList = new List<GameObject>();
		
		ResetBuilderNpcForcedPos();

		// Captured before any touch can move the anchors, since the scroll limits are measured
		// from these.
		initAnchorTowerPos = anchorTower.localPosition;
		initAnchorCreepPos = anchorCreep.localPosition;
		initAnchorMapPos = anchorMap.localPosition;
		initAnchorNPCPos = anchorNPC.localPosition;

        touchPlaceHolderTower.SetActive(false);
		SetSelectedTowerOff();
		
		waveNumber = 0;
		// Identity mapping: button slot i builds tower number i.
		for (int i=0, max=8; i<max; i++) {
			uiIngameButtonTowerNumber.Add(i);
		}
	}
	
	/// <summary>
	/// Subscribes the three touch handlers; OnDisable and OnDestroy both remove them, and removing
	/// a handler that is not subscribed does nothing, so the double removal causes no error.
	/// </summary>
	void OnEnable() {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }
    
    void OnDisable() {
        UnsubscribeEvents();
    }
    
    void OnDestroy() {
        UnsubscribeEvents();
    }
    
    void UnsubscribeEvents() {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

	/// <summary>
	/// Puts the end-game overlay and meter into their hidden state with buttons disabled, starts
	/// the first countdown unless debug values are in use, and picks the first creep to spawn.
	/// </summary>
	void Start () {
		GlobalHelper.instance.currentMenu = GAME_MENU.GM_GAMEPLAY;
		
		GeneralHelper.instance.ChangeSpriteAlpha(endGameSpriteOverlay, 0f);
		// The meter is parked at y -600; SetGameOver slides it from there to 440 and RetryGame
		// slides it back.
		endGameObjectMeter.transform.localPosition = new Vector3(endGameObjectMeter.transform.localPosition.x, -600f, endGameObjectMeter.transform.localPosition.z);
		endGameObjectMeter.SetActive(false);

		endGameLeaderboardButtonCollider.enabled = false;
		endGameRetryButtonCollider.enabled = false;
		endGameShareButtonCollider.enabled = false;
		endGameTitleButtonCollider.enabled = false;

		PlayerComponent.instance.DisplayBuildMoney();
		ResetSpeed();

		if (DebugHelper.instance != null) {
			DebugHelper.instance.ExitDebugMenu();
		}

		UpdateUIIngameButtons();
		
		// With debug values in use, Start shows no countdown, so the first wave waits until the
		// countdown is shown another way, such as StartWaveButton.
		if (!UseDebugHelperValue())
			DisplayWaveCountdown(true);

		GetNextSpawnNumber();
	}
	
	void Update () {
		// While paused, nothing below runs: no spawning, no wave or countdown timers and no scroll
		// detection. LateUpdate and the touch handlers still run.
		if (isGamePaused)
			return;

		// spawn creeps
		if (startWave) {
			// Time.deltaTime is scaled by Time.timeScale, so ChangeSpeed shortens spawn gaps and
			// every timer below in real time.
			currentSpawnTime -= Time.deltaTime;
			if (currentSpawnTime <= 0f && WaveHelper.instance != null && WaveHelper.instance.CanSpawnMoreEnemyThisWave()) {
				// -1 after ResetGame; this creep still spawns in this frame, and the delay set by
				// this pick is replaced by the next pick after the spawn.
				if (nextEnemyToSpawn == -1)
					GetNextSpawnNumber();
					
				// An invalid index or an empty prefab slot spawns nothing and waits spawnTimer
				// seconds before trying the same index again.
				if (nextEnemyToSpawn > -1 && nextEnemyToSpawn < creepPrefabs.Length && creepPrefabs[nextEnemyToSpawn] != null) {
		            GameObject go = Instantiate(creepPrefabs[nextEnemyToSpawn], Vector3.zero, Quaternion.identity) as GameObject;
		            go.transform.parent = anchorCreep;
		            go.transform.localPosition = creepSpawnPos;
		            CreepComponent cc = go.GetComponent<CreepComponent>();
					creepsList.Add(cc);
					
					WaveHelper.instance.AddTotalEnemySpawnedThisWave();
					// The next pick sets its own spawnTime at once, so the gap before each creep
					// comes from that creep's prefab or debug entry.
					GetNextSpawnNumber();
				}
				else {
					currentSpawnTime = spawnTimer;
				}
			}
			
			// decrement wave timer
			if (currentBetweenWaveTimer > 0f) {
				currentBetweenWaveTimer -= Time.deltaTime;
				// Zeroing the timer keeps this branch from firing again until StartNewWave
				// restarts it; a wave that clears early skips the rest of its wait.
				if (currentBetweenWaveTimer <= 0f || (!WaveHelper.instance.CanSpawnMoreEnemyThisWave() && creepsList.Count == 0)) {
					DisplayWaveCountdown(true);
					currentBetweenWaveTimer = 0f;
				}
			}
			
			// CheckWaveOver is polled only when a between-wave time is configured.
			if (maxBetweenWaveTimer > 0f) {
				CheckWaveOver();
			}
		}
		
		// decrement countdown timer
		if (currentNextWaveDisplayTimer > 0f) {
			currentNextWaveDisplayTimer -= Time.deltaTime;
			
			// The first wave counts down from initialWaveDisplayTimer and the others from
			// maxNextWaveDisplayTimer, matching what GoToNextWave set.
			float maxWaveCountdown = maxNextWaveDisplayTimer;
			if (isInitialWave)
				maxWaveCountdown = initialWaveDisplayTimer;
			
			// Three lights by thirds, e.g. with a 9 second countdown: above 6 shows the third
			// light, above 3 up to 6 the second, and 3 or below the first.
			if (currentNextWaveDisplayTimer <= maxWaveCountdown/3f) {
				GeneralHelper.instance.ChangeSprite(countdownSprite, "Countdown_Light_1");
			}
			else if (currentNextWaveDisplayTimer <= maxWaveCountdown/3f * 2f) {
				GeneralHelper.instance.ChangeSprite(countdownSprite, "Countdown_Light_2");
			}
			else if (currentNextWaveDisplayTimer <= maxWaveCountdown) {
				GeneralHelper.instance.ChangeSprite(countdownSprite, "Countdown_Light_3");
			}
			
			
			// Checked after the thirds, so on the final frame the start sprite replaces light 1;
			// hiding the bar leads on to the wave start, and -1 stops this block until
			// GoToNextWave sets a new time.
			if (currentNextWaveDisplayTimer <= 0f) {
				GeneralHelper.instance.ChangeSprite(countdownSprite, "Countdown_Light_Start");
				DisplayWaveCountdown(false);
				currentNextWaveDisplayTimer = -1f;
			}
		}
		
		// timer to know whether user is scrolling
		if (currentTouchTimer > 0f) {
			currentTouchTimer -= Time.deltaTime;
			if (currentTouchTimer <= 0f) {
				isScrolling = true;
			}
		}
	}
	
	/// <summary>
	/// Removes units in two passes: an object flagged to destroy is marked ready and gets its
	/// destroy effect in this frame, and is removed from its list and destroyed on the next
	/// LateUpdate. Lists are walked backwards so RemoveAt does not skip the following entry.
	/// </summary>
	void LateUpdate() {
		for(int i = creepsList.Count - 1; i >= 0; i--) {
			CreepComponent cc = creepsList[i];
			if (cc.readyToDestroy) {
				float dropAmount = cc.killDropAmount;
				if (instance.UseDebugHelperValue()) {
					// The debug drop is looked up by the creep's own debug number, not by its list
					// index.
					dropAmount = DebugHelper.instance.debugCreepComp[cc.GetDebugCreepNum()].dropAmount;
				}
				// A killed creep pays its drop. One that reached the goal is charged its miss here,
				// once, and the game ends once build money drops to zero or below.
				if (cc.theCreep.hp <= 0) {
					PlayerComponent.instance.AddBuildMoney(dropAmount);
				}
				else {
					PlayerComponent.instance.AddBuildMoney(-cc.moneyLostPerMiss);
					if (PlayerComponent.instance.buildMoney <= 0f)
						SetGameOver();
					GlobalHelper.instance.PlaySoundZombieThrough();
				}
				
				creepsList.RemoveAt(i);
				Destroy(cc.gameObject);
			}
			else {
				if (cc.flaggedToDestroy) {
					cc.readyToDestroy = true;
					CreateDestroyFx(cc.transform, fxDestroyUnitPrefab);
				}
			}
		}
		
		// Towers and NPCs go through the same two-pass removal without any change to money.
		for(int i = towersList.Count - 1; i >= 0; i--) {
			TowerComponent tc = towersList[i];
			if (tc.readyToDestroy) {
				towersList.RemoveAt(i);
				Destroy(tc.gameObject);
			} else {
				if (tc.flaggedToDestroy) {
					tc.readyToDestroy = true;
					CreateDestroyFx(tc.transform, fxDestroyTowerPrefab);
				}
			}
		}
		
		for(int i = npcsList.Count - 1; i >= 0; i--) {
			CreepComponent cc = npcsList[i];
			if (cc.readyToDestroy) {
				npcsList.RemoveAt(i);
				Destroy(cc.gameObject);
			} else {
				if (cc.flaggedToDestroy) {
					cc.readyToDestroy = true;
					CreateDestroyFx(cc.transform, fxDestroyUnitPrefab);
				}
			}
		}
	}
	
	#region basic stuffs //=================================================================== NAME : BASIC STUFFS
	/// <summary>
	/// Counts timer down by the frame time and returns true only on the frame it reaches zero,
	/// clamping it to 0; a timer already at 0 or below is left alone and returns false. E.g. 0.01
	/// with a 0.016 frame becomes 0 and returns true, and later calls return false.
	/// </summary>
	public bool UpdateTimer(ref float timer) {
		if (timer > 0f) {
			timer = timer - Time.deltaTime;
			if (timer <= 0f) {
				timer = 0f;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// For each button slot i, the tower number in uiIngameButtonTowerNumber[i] picks both the
	/// button prefab's TowerHelper and the tower prefab whose name and cost fill its label; the
	/// list needs at least uiSelectTransform.Length entries.
	/// </summary>
	public void UpdateUIIngameButtons() {
        for (int i = 0; i < uiSelectTransform.Length; i++) {
			TowerHelper th = uiSelectTowerPrefab[uiIngameButtonTowerNumber[i]].GetComponent<TowerHelper>();
			if (th != null) {
				TowerComponent tc = towerPrefabs[uiIngameButtonTowerNumber[i]].GetComponent<TowerComponent>();
				if (tc != null) {
					th.UpdateLabel(tc.displayName, tc.buildingCost.ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// The effect is parented to the dying object's parent at the same local position, so it stays
	/// under the same scrolled anchor. With a tk2dSpriteAnimator, DestroyFx removes it when its
	/// clip ends; otherwise it lives until ResetGame clears fxDestroyList.
	/// </summary>
	public void CreateDestroyFx(Transform theObject, GameObject thePrefab) {
		GameObject go = (GameObject)GameObject.Instantiate(thePrefab);
		go.transform.parent = theObject.parent;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = theObject.localPosition;
		
		tk2dSpriteAnimator sprite = go.GetComponent<tk2dSpriteAnimator>();
		if (sprite != null)
			sprite.AnimationCompleted = DestroyFx;
		
		fxDestroyList.Add(go);
	}
	
	void DestroyFx(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
		Destroy(sprite.gameObject);
	}
	#endregion
	
	#region speed //=================================================================== NAME : SPEED
	/// <summary>
	/// Cycles 1 to 2 to 4 and back to 1; any other current value also falls back to 1 through
	/// ResetSpeed.
	/// </summary>
	public void ChangeSpeed() {
		GlobalHelper.instance.PlaySoundUiClick();
		
		if (currentSpeed == 1f) {
			currentSpeed = 2f;
			GeneralHelper.instance.ChangeSprite(spriteSpeed, "2xspeed");
		}
		else if (currentSpeed == 2f) {
			currentSpeed = 4f;
			GeneralHelper.instance.ChangeSprite(spriteSpeed, "4xspeed");
		}
		else {
			ResetSpeed();
		}
		
		Time.timeScale = currentSpeed;
	}

	public void ResetSpeed() {
		currentSpeed = 1f;
		GeneralHelper.instance.ChangeSprite(spriteSpeed, "1xspeed");
		Time.timeScale = currentSpeed;
	}
	#endregion
	
	#region passing game states //=================================================================== NAME : PASSING GAME STATES
	/// <summary>
	/// The enemy count is the enum's max member cast to int, so enemy creep numbers run from 0 to
	/// that value minus one.
	/// </summary>
	public int GetTotalEnemyCreep() {
		return (int)CREEP_TYPE.CT_ENEMY_MAX;
	}

	public int GetTotalBuilderCreep() {
		return 1;
	}
	
	public int GetTotalNPCCreep() {
		return 3;
	}
	
	/// <summary>
	/// Sum of the enemy types, one builder and three NPC types.
	/// </summary>
	public int GetTotalAllCreeps() {
		return (GetTotalEnemyCreep() + GetTotalBuilderCreep() + GetTotalNPCCreep());
	}

	// enemy
	public int nextEnemyToSpawn;
	public int waveNumber;
	public int maxWaves;				// 50
	public int totalWavesForMultiplierIncrement;	// 5
	public int currentMultiplierIncrement;		// 1 -> after 5 waves, increment by 1. after 10 waves, increment by 1...
	public float enemyHpMultiplier;		// = currentMultplierIncrement. 1f -> then become 2f, 3f, 4f after that...
	public float spawnTimer;
	public float currentSpawnTime;
	/// <summary>
	/// Picks the next creep and sets the delay before it spawns; SetSpawnTime reads
	/// nextEnemyToSpawn, so the pick must come first.
	/// </summary>
	private void GetNextSpawnNumber() {
		nextEnemyToSpawn = GetCreepNumberToSpawn();
		SetSpawnTime();
	}
	
	private void SetSpawnTime() {
		if (UseDebugHelperValue()) {
			// The debug spawn time is indexed by creep number, so debugCreepComp needs an entry
			// for each enemy type.
			currentSpawnTime = DebugHelper.instance.debugCreepComp[nextEnemyToSpawn].spawnTime;
		}
		else {
			// nextEnemyToSpawn must be a valid creepPrefabs index here.
			CreepComponent cc = creepPrefabs[nextEnemyToSpawn].GetComponent<CreepComponent>();
			if (cc != null) {
				currentSpawnTime = cc.spawnTime;
			}
			else {
				// A prefab without a CreepComponent falls back to the shared spawnTimer.
				currentSpawnTime = spawnTimer;
			}
		}
	}
	
	private int GetCreepNumberToSpawn() {
		// Rolls 1 to 100 inclusive, since the int overload's upper bound is exclusive, against the
		// cumulative per-wave percentages. E.g. percentages 50, 30, 20 and a roll of 65: 50 fails
		// and 80 passes, so creep 1. Each percentage is truncated to int first, and if the running
		// total never reaches the roll, creep 0 is used.
		int randomNumber = Random.Range (1, 100 + 1);
		int currentNumber = 0;
		for (int i=0; i<GetTotalEnemyCreep(); i++) {
			currentNumber += (int)WaveHelper.instance.GetCreepSpawnPercentageThisWave(waveNumber, i);
			if (randomNumber <= currentNumber)
				return i;
		}
		
		return 0;
	}
	#endregion
	
	#region grid stuffs //=================================================================== NAME : GRID STUFFS
	/// <summary>
	/// Row-major index into gameGrids, e.g. with finalMaxGrids.x 12, cell (3,2) is 3 + 2*12 = 27.
	/// Callers must pass x from 0 to width-1 and y within the height, or the index points into
	/// another row or past the array.
	/// </summary>
	public int GetGridNum(int gridX, int gridY) {
		return gridX + gridY * (int)finalMaxGrids.x;
	}
	
	/// <summary>
	/// Rounds each axis to the nearest whole cell, with halves going away from zero: 2.5 becomes 3,
	/// -2.5 becomes -3, 1.4 becomes 1 and -1.6 becomes -2, and zero is left as is. The second test
	/// on each axis sees the already rounded value, so only one branch applies.
	/// </summary>
	public Vector2 ClampGridPos(Vector2 gridPos) {
		if (gridPos.x > 0f) {
			gridPos.x = Mathf.Floor(gridPos.x + 0.5f);
		}
		if (gridPos.x < 0f) {
			gridPos.x = Mathf.Ceil(gridPos.x - 0.5f);
		}
		if (gridPos.y > 0f) {
			gridPos.y = Mathf.Floor(gridPos.y + 0.5f);
		}
		if (gridPos.y < 0f) {
			gridPos.y = Mathf.Ceil(gridPos.y - 0.5f);
		}
		
		return gridPos;
	}
	#endregion

	#region touch //=================================================================== NAME : TOUCH
	/// <summary>
	/// Pressing the selected button again clears the selection; any other press selects that tower
	/// number and lights its highlight. Either way the touch is marked as a UI touch and the
	/// sell/upgrade popup closes, which drops its active tower.
	/// </summary>
	private void SetActiveButtonUI(int buttonNum) {
		SetHighlightedTowerOff();
		if (activeButtonUI == buttonNum) {
			SetSelectedTowerOff();
		}
		else {
			activeButtonUI = buttonNum;
			highlightedSelectedTower[buttonNum].SetActive(true);
		}
		
		isSelectingTowerUI = true;
		DisplayPopUpSellUpgrade(false, null);
		Debug.Log("active button ui : " + activeButtonUI);
	}
	
	private void SetSelectedTowerOff() {
		// -1 marks no selection; On_TouchStart arms scrolling only then.
		activeButtonUI = -1;
		SetHighlightedTowerOff();
	}
	
	/// <summary>
	/// One highlight object per tower number; all are switched off before a new one is lit.
	/// </summary>
	public GameObject[] highlightedSelectedTower;
	private void SetHighlightedTowerOff() {
		for (int i=0; i<highlightedSelectedTower.Length; i++) {
			highlightedSelectedTower[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Forwards to GlobalHelper; the next three handlers do the same for their own actions.
	/// </summary>
	public void ShareToFb() {
		GlobalHelper.instance.ShareToFb();
	}
	
	public void ShareToTwitter() {
		GlobalHelper.instance.ShareToTwitter();
	}
	
	public void DisplayLoaderboards() {
		GlobalHelper.instance.DisplayLoaderboards();
	}
	
	public void BackToTitle() {
		GlobalHelper.instance.BackToTitle();
	}
	#endregion

	#region wave periods //=================================================================== NAME : WAVE PERIODS

	/// <summary>
	/// Shows the countdown bar, whose arrival pays the wave money and advances the wave, so a press
	/// during a wave still moves on to the next one.
	/// </summary>
	public void StartWaveButton() {
		DisplayWaveCountdown(true);
	}

	/// <summary>
	/// Reached from NextWaveObjectShown when the countdown ends: resets the per-wave spawn count,
	/// clears any tower selection and starts the between-wave timer that Update uses to show the
	/// next countdown.
	/// </summary>
	public void StartNewWave() {
		startWave = true;
		WaveHelper.instance.ResetTotalEnemySpawnedThisWave();
		
		SetSelectedTowerOff();
		currentBetweenWaveTimer = maxBetweenWaveTimer;
	}

	// Ends the wave once all of it has spawned and left. The next countdown is the between-wave
	// timer's, shown once a wave, by then or when its time runs out.
	public void CheckWaveOver() {
		if (startWave && !WaveHelper.instance.CanSpawnMoreEnemyThisWave() && creepsList.Count == 0) {
			// Clearing startWave stops spawning and the between-wave timer until StartNewWave sets
			// it again.
			startWave = false;
		}
	}
	
	/// <summary>
	/// isInitialWave is true only when this call moves from wave 0 to 1. Past maxWaves the number
	/// wraps to 1 (with 50, wave 51 becomes 1), but currentMultiplierIncrement keeps growing: it
	/// rises on waves 5, 10, 15 and so on, so wave 5 has an HP multiplier of 2 and wave 10 of 3,
	/// and a wrapped run continues from the last value.
	/// </summary>
	public void GoToNextWave() {
		isInitialWave = false;
		if (waveNumber == 0)
			isInitialWave = true;
		
		waveNumber++;
		if (waveNumber > maxWaves) {
			waveNumber = 1;
			
		}
		if (waveNumber % totalWavesForMultiplierIncrement == 0) {
			currentMultiplierIncrement++;
		}
		enemyHpMultiplier = 1f * currentMultiplierIncrement;
		
		// Picked after waveNumber changes, so the creep comes from the new wave's percentages.
		GetNextSpawnNumber();
		
		// Update counts this timer down to hide the bar and start the wave.
		if (isInitialWave) {
			currentNextWaveDisplayTimer = initialWaveDisplayTimer;
		}
		else {
			currentNextWaveDisplayTimer = maxNextWaveDisplayTimer;
		}
	}
    #endregion

	#region wave menu //=================================================================== NAME : WAVE MENU
	/// <summary>
	/// Showing moves the bar from x -700 to 0 over one second and calls WaveCountdownBarDisplayed
	/// on arrival; hiding slides it back and calls WaveCountdownBarHidden. These callbacks appear
	/// only as strings here, so renaming a method means updating its string too.
	/// </summary>
	public void DisplayWaveCountdown(bool enable) {
		if (enable) {
			countdownBarObject.transform.localPosition = new Vector3(-700f, 0f, 0f);
			GeneralHelper.instance.MoveToObject(countdownBarObject, 0f, 0f, true, 1f, gameObject, "WaveCountdownBarDisplayed");
			GeneralHelper.instance.ChangeSprite(countdownSprite, "Countdown_Light_3");
			AdmobHelper.instance.IsInterstitialLoaded();
		}
		else {
			GeneralHelper.instance.MoveToObject(countdownBarObject, -700f, 0f, true, 1f, gameObject, "WaveCountdownBarHidden");
		}
	}
	
	/// <summary>
	/// Pays money for the wave number as it stands before GoToNextWave increments it, so the first
	/// countdown pays for wave 0.
	/// </summary>
	private void WaveCountdownBarDisplayed() {
		PlayerComponent.instance.AddBuildMoney(WaveHelper.instance.GetWaveInfoMoneyEarned(waveNumber));
		
		GoToNextWave();
	}
	
	private IEnumerator InitialWaveCountDown() {
		float theTime = 0f;
		while (theTime < 10f) {
			yield return 0;
			
			theTime += Time.deltaTime;
		}
		GoToNextWave();
	}
	
	/// <summary>
	/// From the second wave on, the next-wave banner slides from x 0 to 1600 over two seconds
	/// before the wave starts; the first wave starts at once.
	/// </summary>
	private void WaveCountdownBarHidden() {
		if (waveNumber > 1) {
			nextWaveObject.transform.localPosition = Vector3.zero;
			GeneralHelper.instance.MoveToObject(nextWaveObject, 1600f, 0f, true, 2f, gameObject, "NextWaveObjectShown");
		}
		else {
			NextWaveObjectShown();
		}
	}
	
	private void NextWaveObjectShown() {
		StartNewWave();
		GlobalHelper.instance.PlaySoundZombiePop();
	}
	#endregion
	
	#region end game lol //=================================================================== NAME : END GAME
	/// <summary>
	/// The button colliders go off first so the buttons can't be pressed again while the overlay
	/// fades from 1 to 0 and the meter slides back to -600. OverlayEndGameAlphaHidden unpauses, so
	/// the game stays paused until the fade ends.
	/// </summary>
	public void RetryGame() {
		GlobalHelper.instance.PlaySoundUiClick();

		endGameLeaderboardButtonCollider.enabled = false;
		endGameRetryButtonCollider.enabled = false;
		endGameShareButtonCollider.enabled = false;
		endGameTitleButtonCollider.enabled = false;
		
		ResetGame();
		
		float durationToSlide = 1f;
		GeneralHelper.instance.ChangeValueUpdate(endGameSpriteOverlay.gameObject, durationToSlide, 1f, 0f, gameObject, "UpdateOverlayEndGameAlpha", gameObject, "OverlayEndGameAlphaHidden");
		GeneralHelper.instance.MoveToObject(endGameObjectMeter, endGameObjectMeter.transform.localPosition.x, -600f, true, durationToSlide, gameObject);
	}
	
	/// <summary>
	/// Closes every in-game popup and pauses Update. Days serviced shows waveNumber, while the
	/// budget is computed from waveNumber-1, and the high score is saved only when beaten. The
	/// overlay fades from 0.1 to 1 while the meter rises from -600 to 440; the buttons are enabled
	/// only in OverlayEndGameAlphaShown, after the fade.
	/// </summary>
	public void SetGameOver() {
		GlobalHelper.instance.PlaySoundUiPopUp();
		
		DisplayUpgradeConfirm(false);
		DisplayPopUpSellUpgrade(false, null);
		DisplaySellConfirm(false);
		DisplayNotEnoughMoneyMenu(false);
		
		PauseGame(true);
		
		GeneralHelper.instance.ChangeText(endGameTextDayServiced, GeneralHelper.instance.FormatDisplayValue(waveNumber));
		
		int currentBudgetSaved = WaveHelper.instance.GetBudgetSaved(waveNumber-1, maxWaves, currentMultiplierIncrement, totalWavesForMultiplierIncrement);
		GeneralHelper.instance.ChangeText(endGameTextBudgetSaved, GeneralHelper.instance.FormatDisplayValue(currentBudgetSaved));
		if (currentBudgetSaved > PlayerComponent.instance.highScore) {
			PlayerComponent.instance.SaveHighscore(currentBudgetSaved);
		}
		GeneralHelper.instance.ChangeText(endGameTextHighscore, GeneralHelper.instance.FormatDisplayValue((int)PlayerComponent.instance.highScore));
		
		float durationToSlide = 1f;
		GeneralHelper.instance.ChangeSpriteAlpha(endGameSpriteOverlay, 0.1f);
		endGameObjectMeter.SetActive(true);
		endGameObjectMeter.transform.localPosition = new Vector3(endGameObjectMeter.transform.localPosition.x, -600f, endGameObjectMeter.transform.localPosition.z);
		GeneralHelper.instance.ChangeValueUpdate(endGameSpriteOverlay.gameObject, durationToSlide, 0.1f, 1f, gameObject, "UpdateOverlayEndGameAlpha", gameObject, "OverlayEndGameAlphaShown");
		GeneralHelper.instance.MoveToObject(endGameObjectMeter, endGameObjectMeter.transform.localPosition.x, 440f, true, durationToSlide, gameObject);
	}
	
	/// <summary>
	/// Per-step callback from ChangeValueUpdate, named by string in SetGameOver and RetryGame.
	/// </summary>
	void UpdateOverlayEndGameAlpha(float val) {
		GeneralHelper.instance.ChangeSpriteAlpha(endGameSpriteOverlay, val);
	}
	
	void OverlayEndGameAlphaShown() {
		endGameLeaderboardButtonCollider.enabled = true;
		endGameRetryButtonCollider.enabled = true;
		endGameShareButtonCollider.enabled = true;
		endGameTitleButtonCollider.enabled = true;
	}
	
	void OverlayEndGameAlphaHidden() {
		PauseGame(false);
		endGameObjectMeter.SetActive(false);
	}
	
	/// <summary>
	/// Resets counters and money, destroys every creep, NPC, tower, destroy effect and queued
	/// placeholder, and clears the selection. The countdown is shown before InitMoney, but its
	/// money is paid only when the bar arrives, after the reset. nextEnemyToSpawn -1 makes Update
	/// choose a fresh creep on its first spawn check.
	/// </summary>
	public void ResetGame() {
		waveNumber = 0;
		currentMultiplierIncrement = 1;
		enemyHpMultiplier = 1f;
		
		DisplayWaveCountdown(true);
		ResetSpeed();
		
		PlayerComponent.instance.InitMoney();
		PlayerComponent.instance.DisplayBuildMoney();

		startWave = false;
		for(int i = creepsList.Count - 1; i >= 0; i--) {
			GameObject go = creepsList[i].gameObject;
			Destroy(go);
			creepsList.RemoveAt(i);
		}
		
		for(int i = npcsList.Count - 1; i >= 0; i--) {
			GameObject go = npcsList[i].gameObject;
			Destroy(go);
			npcsList.RemoveAt(i);
		}

		for(int i = towersList.Count - 1; i >= 0; i--) {
			GameObject go = towersList[i].gameObject;
			Destroy(go);
			towersList.RemoveAt(i);
		}
		
		for(int i = fxDestroyList.Count - 1; i >= 0; i--) {
			GameObject go = fxDestroyList[i];
			Destroy(go);
			fxDestroyList.RemoveAt(i);
		}
		
		ClearTowerQueueList();
		
		SetSelectedTowerOff();
		nextEnemyToSpawn = -1;
		WaveHelper.instance.ResetTotalEnemySpawnedThisWave();

		// display ad per retry
		if (!PlayerComponent.instance.isDonated) {
			// Players who donated skip the rewarded ad.
			GlobalHelper.instance.ShowRewardedAd();
		}
	}

	/// <summary>
	/// Walks from the end so each DestroyQueuedTower removal leaves the lower indexes unchanged;
	/// Clear then empties anything left.
	/// </summary>
	private void ClearTowerQueueList() {
		for (int i=towersQueueList.Count-1; i>=0; i--) {
			DestroyQueuedTower(i);
		}

		towersQueueList.Clear();
	}

	/// <summary>
	/// Only Update reads isGamePaused; LateUpdate removal and touch handling go on while paused.
	/// </summary>
	public void PauseGame(bool isPause) {
		isGamePaused = isPause;
	}

	public bool isGamePaused;
	#endregion
	
	#region tower buttons //=================================================================== NAME : TOWER BUTTONS
	/// <summary>
	/// Each button handler selects the tower number mapped to its slot; pressing the selected one
	/// again deselects it.
	/// </summary>
	public void UnitButtonPressed01() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[0]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed02() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[1]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed03() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[2]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed04() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[3]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed05() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[4]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed06() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[5]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed07() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[6]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	public void UnitButtonPressed08() {
		SetActiveButtonUI(uiIngameButtonTowerNumber[7]);
		GlobalHelper.instance.PlaySoundUiClick();
	}

	/// <summary>
	/// The cell is validated before the cost is checked and deducted: a cell that is not walkable
	/// or is already occupied builds nothing and costs nothing. When there is not enough money, the
	/// whole build queue is cleared.
	/// </summary>
	public void BuildNewTower(int unitNumber, Vector3 touchPos) {
		float xPos = touchPos.x;
		float yPos = touchPos.y;

		// Coordinates are truncated toward zero, so touchPos is expected to hold whole grid cells
		// already, as ClampGridPos gives.
		int gridNum = GetGridNum((int)xPos, (int)yPos);
		if (!gameGrids[gridNum].isWalkable || gameGrids[gridNum].theGameObject != null)
			return;

		if (UseDebugHelperValue()) {
			TowerDebugComp tdc = DebugHelper.instance.debugTowerComp[unitNumber];
			// The debug build cost is indexed by unit number; on either path a shortfall refuses
			// the build and drops every queued tower.
			if (PlayerComponent.instance.buildMoney < tdc.buildCost) {
				ClearTowerQueueList();
				DisplayNotEnoughMoneyMenu(true);
				return;
			}
			else {
				PlayerComponent.instance.AddBuildMoney(-tdc.buildCost);
			}
		}
		else {
			TowerComponent tc = towerPrefabs[unitNumber].GetComponent<TowerComponent>();
			
			if (PlayerComponent.instance.buildMoney < tc.buildingCost) {
				ClearTowerQueueList();
				DisplayNotEnoughMoneyMenu(true);
				return;
			}
			else {
				PlayerComponent.instance.AddBuildMoney(-tc.buildingCost);
			}
		}
		
        GameObject go = Instantiate(towerPrefabs[unitNumber], Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = anchorTower;
        // Local position under anchorTower equals the grid coordinates, so the tower scrolls with
        // its anchor.
        go.transform.localPosition = new Vector3(xPos, yPos, 0f);

        // Marks the cell occupied, so a second build there is refused.
        gameGrids[gridNum].theGameObject = go;
        towersList.Add(go.GetComponent<TowerComponent>());
		
		// redirect creeps to new path
		// A creep that has not started yet finds its path on the new grid in its own Start.
		for (int i=0; i<creepsList.Count; i++) {
			CreepComponent cc = creepsList[i];
			// Live creeps with AI are re-pathed from their current start cell to creepTargetPos on
			// the changed grid.
			if (cc.theCreep.ai != null)
				cc.theCreep.GetNewPath(cc.theCreep.currentStartPos, instance.creepTargetPos);
		}
	}
	
	/// <summary>
	/// Indexes at or past the end are ignored; each removal shifts later queue entries down by one.
	/// </summary>
	public void DestroyQueuedTower(int num) {
		if (num >= towersQueueList.Count)
			return;
		
		Destroy(towersQueueList[num].theGO);
		towersQueueList.RemoveAt(num);
	}
	
	/// <summary>
	/// Needs a selected tower (activeButtonUI 0 or more), which indexes towerPrefabs. Money is only
	/// checked here, not spent; the cost is charged only by BuildNewTower. The selection is cleared
	/// after either outcome, so each tap queues at most one tower.
	/// </summary>
	public void AddTowerQueueToList(Vector2 gridPos) {
		TowerComponent tc = towerPrefabs[activeButtonUI].GetComponent<TowerComponent>();
		float cost = tc.buildingCost;

		if (UseDebugHelperValue()) {
			TowerDebugComp tdc = DebugHelper.instance.debugTowerComp[activeButtonUI];
			cost = tdc.buildCost;
		}

		if (PlayerComponent.instance.buildMoney >= cost) {
			GameObject go = Instantiate(towerBookedPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = anchorTower;
			go.transform.localPosition = gridPos;
			
			towersQueueList.Add(new TowerQueue(activeButtonUI, gridPos, go));
			
			GlobalHelper.instance.PlaySoundUiClick();
		}
		else {
			DisplayNotEnoughMoneyMenu(true);
		}
		Debug.Log("active button : " + activeButtonUI);
		SetSelectedTowerOff();
	}

	#endregion

	#region tower popup //=================================================================== NAME : TOWER POPUP
	public PopupUIHelper objectPopupSellUpgrade;
	public PopupUIHelper objectPopupSellConfirm;
	public PopupUIHelper objectPopupUpgradeConfirm;
	public PopupUIHelper objectPopupNotEnoughMoney;
	/// <summary>
	/// The tower that the sell and upgrade popups act on; DisplayPopUpSellUpgrade(false, null)
	/// clears it, while the confirm dialogs pass it back in to keep it.
	/// </summary>
	public TowerComponent activePopupTowerComponent;

	/// <summary>
	/// Plays the click even when hiding. The popup sits above the tower, or below it when the
	/// tower's local y is negative, at the offset plus the grid position shifted by
	/// touchGridBottomLeft times distancePerGrid, one extra cell down on y. E.g. offset (0,50),
	/// tower (3,2), bottom-left (-5,-4), 40 per cell: x = (3-5)*40 = -80 and y = 50 + (2-4-1)*40 =
	/// -70.
	/// </summary>
	public void DisplayPopUpSellUpgrade(bool display, TowerComponent towerComp) {
		GlobalHelper.instance.PlaySoundUiClick();

		activePopupTowerComponent = towerComp;
		if (display) {
			Vector2 finalOffset = objectPopupSellUpgrade.offsetAbove;
			if (towerComp.transform.localPosition.y < 0f) {
				finalOffset = objectPopupSellUpgrade.offsetBelow;
			}
			
			objectPopupSellUpgrade.transform.localPosition = new Vector2(finalOffset.x + (towerComp.transform.localPosition.x + touchGridBottomLeft.x) * objectPopupSellUpgrade.distancePerGrid, finalOffset.y + (towerComp.transform.localPosition.y + touchGridBottomLeft.y-1) * objectPopupSellUpgrade.distancePerGrid);
		}	
		objectPopupSellUpgrade.gameObject.SetActive(display);
	}
	
	/// <summary>
	/// The refund is 10% of the build cost plus 30% of one upgrade cost per level, rounded up:
	/// build 100, level 2, upgrade 50 gives 10 + 30 = 40, and build 25 at level 0 gives 2.5,
	/// rounded to 3. No active tower gives 0, and buildingCost comes from the component, not from
	/// debug values.
	/// </summary>
	private int GetSellTowerPrice() {
		if (activePopupTowerComponent == null)
			return 0;
		
		float sellPriceMultiplier = 0.1f;
		float upgradePriceMultiplier = 0.3f;
		return (int)Mathf.Ceil(activePopupTowerComponent.buildingCost * sellPriceMultiplier + activePopupTowerComponent.GetTowerLevel() * activePopupTowerComponent.upgradeCost * upgradePriceMultiplier);
	}

	public void ShowSellConfirm() {
		GlobalHelper.instance.PlaySoundUiClick();
		DisplaySellConfirm(true);
		Debug.Log("ShowSellConfirm");
	}
	
	public void DisplaySellConfirm(bool display) {
		// Hides the sell/upgrade popup but passes the active tower back in, so the price and the
		// later sale still refer to it.
		DisplayPopUpSellUpgrade(false, activePopupTowerComponent);
		if (display) {
			PopupUISellHelper puh = objectPopupSellConfirm.GetComponent<PopupUISellHelper>();
			
			if (puh != null) {
				GeneralHelper.instance.ChangeText(puh.labelSellPrice, GetSellTowerPrice().ToString());
			}
		}
		objectPopupSellConfirm.gameObject.SetActive(display);
	}

	/// <summary>
	/// Sells first, while activePopupTowerComponent is still set, then closes the dialog.
	/// </summary>
	public void SellConfirmYes() {
		SellUnit();
		DisplaySellConfirm(false);
		GlobalHelper.instance.PlaySoundUiClick();
	}
	
	public void SellConfirmNo() {
		DisplaySellConfirm(false);
		GlobalHelper.instance.PlaySoundUiClick();
	}
	
	public void ShowUpgradeConfirm() {
		// No dialog once the level reaches maxUnitLevel-1, e.g. with maxUnitLevel 3 a tower at
		// level 2 or higher is offered no upgrade.
		if (activePopupTowerComponent.GetTowerLevel() >= activePopupTowerComponent.maxUnitLevel - 1)
			return;
		
		DisplayUpgradeConfirm(true);
		GlobalHelper.instance.PlaySoundUiPopUp();
		Debug.Log("ShowUpgradeConfirm");
	}

	public void DisplayUpgradeConfirm(bool display) {
		DisplayPopUpSellUpgrade(false, activePopupTowerComponent);
		if (display) {
			PopupUIUpgradeHelper puh = objectPopupUpgradeConfirm.GetComponent<PopupUIUpgradeHelper>();
			
			if (puh != null) {
				TOWER_TYPE towerType = activePopupTowerComponent.towerType;
				int towerLevel = activePopupTowerComponent.GetTowerLevel();
				
				// The before values pass -1 as the level and the after values pass the next level,
				// towerLevel+1.
				GeneralHelper.instance.ChangeText(puh.uiLabelBeforeHp, activePopupTowerComponent.GetTowerDisplayStats("hp", towerType, -1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelBeforeDamage, activePopupTowerComponent.GetTowerDisplayStats("dmg", towerType, -1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelBeforeAttackSpeed, activePopupTowerComponent.GetTowerDisplayStats("atkspd", towerType, -1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelBeforeRange, activePopupTowerComponent.GetTowerDisplayStats("rng", towerType, -1).ToString());
				
				GeneralHelper.instance.ChangeText(puh.uiLabelAfterHp, activePopupTowerComponent.GetTowerDisplayStats("hp", towerType, towerLevel+1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelAfterDamage, activePopupTowerComponent.GetTowerDisplayStats("dmg", towerType, towerLevel+1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelAfterAttackSpeed, activePopupTowerComponent.GetTowerDisplayStats("atkspd", towerType, towerLevel+1).ToString());
				GeneralHelper.instance.ChangeText(puh.uiLabelAfterRange, activePopupTowerComponent.GetTowerDisplayStats("rng", towerType, towerLevel+1).ToString());
			}
		}
		objectPopupUpgradeConfirm.gameObject.SetActive(display);
	}

	public void UpgradeConfirmYes() {
		UpgradeUnit();
		DisplayUpgradeConfirm(false);
		GlobalHelper.instance.PlaySoundTowerUpgraded();
	}
	
	public void UpgradeConfirmNo() {
		// Closing with null first clears the active tower, so the two calls after it keep it null.
		DisplayPopUpSellUpgrade(false, null);
		DisplaySellConfirm(false);
		DisplayUpgradeConfirm(false);
		GlobalHelper.instance.PlaySoundUiClick();
	}
	
	public void CloseIngamePopup() {
		DisplayUpgradeConfirm(false);
	}

	public void DisplayNotEnoughMoneyMenu(bool display) {
		if (display) {
			GlobalHelper.instance.PlaySoundNotEnoughMoney();
			PopupUISellHelper puh = objectPopupNotEnoughMoney.GetComponent<PopupUISellHelper>();
			
			if (puh != null) {
			}
		}
		objectPopupNotEnoughMoney.gameObject.SetActive(display);
	}
	
	public void NotEnoughMoneyOk() {
		DisplayNotEnoughMoneyMenu(false);
		GlobalHelper.instance.PlaySoundUiClick();
	}
	
	/// <summary>
	/// Removes the tower through its own damage path with 99999999 damage instead of destroying it
	/// here; the component is still referenced, so GetSellTowerPrice reads its cost and level for
	/// the refund right after.
	/// </summary>
	public void SellUnit() {
		if (activePopupTowerComponent == null) {
			return;
		}
		
		activePopupTowerComponent.DamageTaken(99999999f);
		PlayerComponent.instance.AddBuildMoney(GetSellTowerPrice());
	}
	
	/// <summary>
	/// The debug upgrade cost is indexed by towerType as an int. Money is checked and deducted
	/// before LevelUp; a shortfall shows the not-enough-money popup and leaves the tower unchanged.
	/// </summary>
	public void UpgradeUnit() {
		if (activePopupTowerComponent == null)
			return;
		
		float cost = activePopupTowerComponent.upgradeCost;
		if (UseDebugHelperValue()) {
			cost = DebugHelper.instance.debugTowerComp[(int)activePopupTowerComponent.towerType].upgradeCost;
		}

		if (PlayerComponent.instance.buildMoney >= cost) {
			PlayerComponent.instance.AddBuildMoney(-cost);
			activePopupTowerComponent.LevelUp();
		} else {
			DisplayNotEnoughMoneyMenu(true);
		}
	}

	public GameObject[] uiSelectTowerPrefab;
	public Transform[] uiSelectTransform;
	public Camera uiCamera;
	public bool isInitialWave;
	public float maxNextWaveDisplayTimer;
	public float initialWaveDisplayTimer;
	public float currentNextWaveDisplayTimer;
	public float maxBetweenWaveTimer;
	public float currentBetweenWaveTimer;
	/// <summary>
	/// Any of the four popups being open blocks scroll tracking in On_TouchStart.
	/// </summary>
	public bool IsIngamePopupActive() {
		return (objectPopupSellUpgrade.gameObject.activeSelf || objectPopupSellConfirm.gameObject.activeSelf || objectPopupUpgradeConfirm.gameObject.activeSelf || objectPopupNotEnoughMoney.gameObject.activeSelf);
	}
	
	public Vector2 ForceBuilderNpcToGoToThisPos() {
		return forceMoveBuilderNpcToThisPos;
	}
	
	/// <summary>
	/// (1000,1000) is the no-target sentinel set by ResetBuilderNpcForcedPos; any other value
	/// counts as a forced target.
	/// </summary>
	public bool ForceBuilderNpcToGoToSpecificPos() {
		return forceMoveBuilderNpcToThisPos != (Vector2.one * 1000f);
	}
	
	public void ResetBuilderNpcForcedPos() {
		forceMoveBuilderNpcToThisPos = Vector2.one*1000f;
	}
	
	/// <summary>
	/// Adds the drag delta and clamps each axis between initPos+scrollTopRight as minimum and
	/// initPos+scrollBottomLeft as maximum, e.g. init x 0 with bounds -10 and 0 keeps x from -10 to
	/// 0. z always comes back 0.
	/// </summary>
	Vector3 GetClampedScrollPos(Vector3 vectorToClamp, Vector3 touchDir, Vector2 initPos) {
		Vector3 theVect = Vector3.zero;
		
		theVect.x = Mathf.Clamp(vectorToClamp.x + touchDir.x, initPos.x + scrollTopRight.x, initPos.x + scrollBottomLeft.x);
		theVect.y = Mathf.Clamp(vectorToClamp.y + touchDir.y, initPos.y + scrollTopRight.y, initPos.y + scrollBottomLeft.y);
		
		return theVect;
	}
	
	/// <summary>
	/// Converts the touch to world space, rounds it to the nearest cell with ClampGridPos, then
	/// clamps it into the touch grid rectangle.
	/// </summary>
	public Vector3 GetClampedTouchPos(Gesture gesture) {
		Vector3 touchPos = gesture.GetTouchToWorldPoint(gesture.position);
		touchPos = ClampGridPos(touchPos);
		touchPos.x = Mathf.Clamp(touchPos.x, touchGridBottomLeft.x, touchGridTopRight.x);
		touchPos.y = Mathf.Clamp(touchPos.y, touchGridBottomLeft.y, touchGridTopRight.y);
		
		return touchPos;
	}
	
	/// <summary>
	/// Ignored while the debug menu is open. With no popup and no selected tower it arms the scroll
	/// timer and records the start point; with a tower selected it spawns the touch indicator at
	/// the touch.
	/// </summary>
	public void On_TouchStart(Gesture gesture) {
		if (GlobalHelper.instance.IsDebugMenuOpen())
			return;

		Vector3 touchPos = gesture.GetTouchToWorldPoint(gesture.position);
		Vector3 viewPortPoint = uiCamera.WorldToViewportPoint(touchPos);
		
		if (!IsIngamePopupActive() && activeButtonUI < 0) {
			latestTouchPos = touchPos;
			currentTouchTimer = touchTimerToStartScrolling;
			isScrolling = false;
		}
		
		if (activeButtonUI >= 0) {
			touchIndicatorGO = Instantiate(touchIndicatorPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			touchIndicatorGO.transform.position = touchPos;
		}
	}
	
	/// <summary>
	/// Skipped for a touch that started on a tower button. latestTouchPos is updated on every call,
	/// so once scrolling begins only the movement since the previous event is applied, and movement
	/// before the hold time passes is dropped. All four anchors get the same delta, each clamped
	/// against its own starting position.
	/// </summary>
	public void On_TouchDown(Gesture gesture) {
		if (GlobalHelper.instance.IsDebugMenuOpen())
			return;
		
		if (isSelectingTowerUI)
			return;
	
		Vector3 touchPos = gesture.GetTouchToWorldPoint(gesture.position);
		
		Vector3 touchDir = touchPos - latestTouchPos;
		if (isScrolling) {
			anchorMap.localPosition = GetClampedScrollPos(anchorMap.localPosition, touchDir, initAnchorMapPos);
			anchorCreep.localPosition = GetClampedScrollPos(anchorCreep.localPosition, touchDir, initAnchorCreepPos);
			anchorTower.localPosition = GetClampedScrollPos(anchorTower.localPosition, touchDir, initAnchorTowerPos);
			anchorNPC.localPosition = GetClampedScrollPos(anchorNPC.localPosition, touchDir, initAnchorNPCPos);
		}
		
		// move the touch indicator
		if (touchIndicatorGO != null) {
			touchIndicatorGO.transform.position = touchPos;
			
		}
		
		latestTouchPos = touchPos;
	}
	
	/// <summary>
	/// A tap that was neither a scroll nor a button press leaves an indicator with a 0.001 second
	/// life, reusing the one from touch start or creating one at the release point. All touch state
	/// is reset afterwards, so the next touch starts fresh.
	/// </summary>
	public void On_TouchUp(Gesture gesture) {
		if (GlobalHelper.instance.IsDebugMenuOpen())
			return;
		
		currentTouchTimer = -1f;
		Vector3 touchPos = gesture.GetTouchToWorldPoint(gesture.position);
		Vector3 viewPortPoint = uiCamera.WorldToViewportPoint(touchPos);
		
		// remove the touch indicator
		if (!isSelectingTowerUI && !isScrolling) {
			if (touchIndicatorGO != null) {
				TouchIndicatorComponent tic = touchIndicatorGO.GetComponent<TouchIndicatorComponent>();
				tic.timerToStayAlive = 0.001f;
			}
			else {
				touchIndicatorGO = Instantiate(touchIndicatorPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				touchIndicatorGO.transform.position = touchPos;
				
				TouchIndicatorComponent tic = touchIndicatorGO.GetComponent<TouchIndicatorComponent>();
				tic.timerToStayAlive = 0.001f;
			}
		}
		
		touchPlaceHolderTower.SetActive(false);
		
		currentTouchTimer = -1f;
		isScrolling = false;
		isSelectingTowerUI = false;
	}
	#endregion

	#region debug method //=================================================================== NAME : DEBUG METHOD
	/// <summary>
	/// Gate for every debug override in this class: true only when a DebugHelper exists and its
	/// useDebugValue is set.
	/// </summary>
	public bool UseDebugHelperValue() {
		return (DebugHelper.instance != null && DebugHelper.instance.useDebugValue);
	}
	#endregion

	#region donation section //=================================================================== NAME : DONATION SECTION
	public void DisplayDonate(bool display) {
		goDonatePage.SetActive(display);
	}
	
	public void ShowDonate() {
		DisplayDonate(true);
	}
	
	public void HideDonate() {
		DisplayDonate(false);
	}
	
	/// <summary>
	/// Hides the page first, then starts the non-consumable purchase through the Purchaser added in
	/// Awake.
	/// </summary>
	public void DoDonate() {
		HideDonate();
		unityPurchaser.BuyNonConsumable();
	}
	#endregion
}
