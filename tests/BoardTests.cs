using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The board's play (start, waves, paths, building, fights, guards, the tower popup, speed, scrolling)
// through the scenes Player builds and its input lines.
public class BoardTests {
	// A creep spawned at creepSpawnPos the way GameEngine.Update spawns one; its Start runs next frame.
	static CreepComponent Spawn(CREEP_TYPE type) {
		GameEngine ge = GameEngine.instance;
		GameObject go = UnityEngine.Object.Instantiate(ge.creepPrefabs[(int)type], Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = ge.anchorCreep;
		go.transform.localPosition = ge.creepSpawnPos;
		CreepComponent cc = go.GetComponent<CreepComponent>();
		ge.creepsList.Add(cc);
		return cc;
	}

	// Waves with no enemies and no money, so that only the test's own creeps walk.
	static void NoWaves() {
		WaveHelper.instance.waveInfos = new[] { new WaveInfo { creepSpawnPercentage = new float[10] } };
	}

	static float Money() {
		return PlayerComponent.instance.buildMoney;
	}

	static GameGrid Cell(int x, int y) {
		return GameEngine.instance.gameGrids[GameEngine.instance.GetGridNum(x, y)];
	}

	// Title, play: Gameplay with its grid, the money label at 20, the countdown bar sliding in.
	[Fact]
	public void PlayLoadsGameplayWithGridMoneyAndCountdown() {
		Game.Title();
		Assert.Equal("Title", Host.SceneName);
		GameEngine ge = Game.Play();
		Assert.Equal("Gameplay", Host.SceneName);
		Assert.Equal(12 * 8, ge.gameGrids.Length);
		Assert.All(ge.gameGrids, g => Assert.True(g.theCollider != null));
		Assert.Equal(new Vector3(7f, 5f, 0f), ge.gameGrids[7 + 5 * 12].theCollider.transform.localPosition);
		Assert.Equal("20", ge.buildMoneyText.text);
		float x = ge.countdownBarObject.transform.localPosition.x;
		Assert.True(x > -700f && x < 0f, "bar at " + x);
		Game.Run("wait 0.5");
		Assert.True(ge.countdownBarObject.transform.localPosition.x > x);
	}

	// Bar in (money paid, wave up), lights 3-2-1-Start, bar out, wave spawns its count, next countdown.
	[Fact]
	public void WaveRunsCountdownSpawnsItsCountAndComesAgain() {
		GameEngine ge = Game.Play();
		PlayerComponent.instance.SetBuildMoney(100f);
		Game.Until(() => ge.waveNumber == 1);
		Assert.Equal(100f, Money());
		List<string> lights = new List<string> { ge.countdownSprite.spriteName };
		Game.Until(() => {
			if (lights[lights.Count - 1] != ge.countdownSprite.spriteName)
				lights.Add(ge.countdownSprite.spriteName);
			return ge.startWave;
		});
		Assert.Equal(new[] { "Countdown_Light_3", "Countdown_Light_2", "Countdown_Light_1", "Countdown_Light_Start" }, lights);
		Assert.Equal(-700f, ge.countdownBarObject.transform.localPosition.x);
		int most = 0;
		Game.Until(() => {
			most = Math.Max(most, WaveHelper.instance.totalEnemySpawnedThisWave);
			return !ge.startWave;
		});
		Assert.Equal(WaveHelper.instance.waveInfos[1].totalEnemy, most);
		float money = Money();
		Game.Until(() => ge.waveNumber == 2, 60);
		Assert.Equal(money + WaveHelper.instance.waveInfos[1].moneyEarned, Money());
		Assert.Equal("Countdown_Light_3", ge.countdownSprite.spriteName);
	}

	// The enemy HP multiplier rises every 5 waves, and after wave 50 the number wraps to 1.
	[Fact]
	public void HpMultiplierRisesEveryFifthWaveAndWaveWrapsAfterFifty() {
		GameEngine ge = Game.Play();
		NoWaves();
		ge.waveNumber = 0;
		for (int wave = 1; wave <= 50; wave++) {
			ge.GoToNextWave();
			Assert.Equal(1f + wave / 5, ge.enemyHpMultiplier);
		}
		ge.GoToNextWave();
		Assert.Equal(1, ge.waveNumber);
		Assert.Equal(11f, ge.enemyHpMultiplier);
		CreepComponent cc = Spawn(CREEP_TYPE.CT_BROKE);
		Assert.Equal(cc.hp * 11f, cc.theCreep.hp);
	}

	// A* walks around a tower from spawn to target; arriving costs moneyLostPerMiss; money <= 0 ends the game.
	[Fact]
	public void CreepPathsAroundTowerAndItsArrivalCostsMoneyUntilGameOver() {
		GameEngine ge = Game.Play();
		NoWaves();
		ge.BuildNewTower((int)TOWER_TYPE.TT_BAMBOO, new Vector3(5f, 3f, 0f));
		CreepComponent cc = Spawn(CREEP_TYPE.CT_BIGBOSS);
		Host.Frame();
		List<Vector2> path = cc.theCreep.ai.finalMovePath;
		Assert.Equal(ge.creepTargetPos, path[0]);
		Assert.Equal(ge.creepSpawnPos, path[path.Count - 1]);
		Assert.DoesNotContain(new Vector2(5f, 3f), path);
		for (int i = 1; i < path.Count; i++)
			Assert.Equal(1f, (path[i] - path[i - 1]).magnitude);
		Assert.Equal(12, path.Count);
		float money = Money();
		Game.Until(() => cc == null);
		Assert.True(cc.theCreep.hp > 0f);
		Assert.Equal(money - cc.moneyLostPerMiss, Money());
		Assert.False(ge.isGamePaused);
		cc = Spawn(CREEP_TYPE.CT_BIGBOSS);
		Game.Until(() => cc == null);
		Assert.True(Money() <= 0f);
		Assert.True(ge.isGamePaused);
		Assert.True(ge.endGameObjectMeter.activeSelf);
	}

	// Button, tap: booked marker, the builder builds, money taken, creeps re-path; too little money: popup; empty tap moves the builder.
	[Fact]
	public void TapBooksTowerThatBuilderBuilds() {
		GameEngine ge = Game.Play();
		NoWaves();
		Game.Run("tap 8 5");
		Assert.Equal(new Vector2(8f, 5f), ge.forceMoveBuilderNpcToThisPos);
		Game.Run("wait 2");
		Assert.True((ge.ahokCreepComponent.transform.localPosition - new Vector3(8f, 5f, 0f)).magnitude < 0.15f);
		CreepComponent cc = Spawn(CREEP_TYPE.CT_BIGBOSS);
		Game.Run("press GameEngine UnitButtonPressed01", "tap 5 3");
		Assert.Contains(new Vector2(5f, 3f), cc.theCreep.ai.finalMovePath);
		Assert.Single(ge.towersQueueList);
		Assert.Equal(new Vector2(5f, 3f), ge.towersQueueList[0].towerPos);
		Assert.True(ge.towersQueueList[0].theGO != null);
		Assert.True(Cell(5, 3).theGameObject == null);
		Game.Until(() => ge.towersList.Count == 1, 60);
		Assert.Empty(ge.towersQueueList);
		Assert.Equal(ge.towersList[0].gameObject, Cell(5, 3).theGameObject);
		Assert.Equal(new Vector3(5f, 3f, 0f), ge.towersList[0].transform.localPosition);
		Assert.Equal(15f, Money());
		Assert.DoesNotContain(new Vector2(5f, 3f), cc.theCreep.ai.finalMovePath);

		PlayerComponent.instance.SetBuildMoney(4f);
		Game.Run("press GameEngine UnitButtonPressed01", "tap 7 2", "wait 1");
		Assert.True(ge.objectPopupNotEnoughMoney.gameObject.activeSelf);
		Assert.Empty(ge.towersQueueList);
		Assert.Single(ge.towersList);
		Assert.Equal(4f, Money());

		// A second booking on the same cell, and one on a padding cell, build nothing and cost nothing.
		PlayerComponent.instance.SetBuildMoney(20f);
		Game.Run("press GameEngine NotEnoughMoneyOk", "press GameEngine UnitButtonPressed02", "tap 7 2", "press GameEngine UnitButtonPressed01", "tap 7 2", "press GameEngine UnitButtonPressed01", "tap 0 3");
		Assert.Equal(3, ge.towersQueueList.Count);
		Game.Until(() => ge.towersQueueList.Count == 0, 300);
		Assert.Equal(2, ge.towersList.Count);
		Assert.Equal(TOWER_TYPE.TT_GLUEGUN, ge.towersList[1].towerType);
		Assert.Equal(12f, Money());
	}

	// A tower kills a creep in range; it leaves with a destroy effect that clears itself and pays its kill drop.
	[Fact]
	public void TowerKillsCreepThatPaysItsDrop() {
		GameEngine ge = Game.Play();
		NoWaves();
		Game.Run("press GameEngine UnitButtonPressed01", "tap 5 4", "wait 1");
		Assert.Single(ge.towersList);
		CreepComponent cc = Spawn(CREEP_TYPE.CT_BROKE);
		float money = Money();
		Game.Until(() => cc.flaggedToDestroy, 300);
		Assert.True(cc.theCreep.hp <= 0f);
		Assert.True(cc.transform.localPosition.x < 9f);
		Game.Frames(2);
		Assert.True(cc == null);
		Assert.Empty(ge.creepsList);
		Assert.Equal(money + cc.killDropAmount, Money());
		GameObject fx = ge.fxDestroyList[0];
		Assert.True(fx != null);
		Game.Run("wait 1");
		Assert.True(fx == null);
	}

	// The security post spawns a guard (with its level's unit hp) that chases an enemy in its radius and damages it.
	[Fact]
	public void SecurityPostGuardChasesAndDamagesEnemy() {
		GameEngine ge = Game.Play();
		NoWaves();
		Game.Run("press GameEngine UnitButtonPressed08", "tap 5 4", "wait 1");
		TowerComponent post = ge.towersList[0];
		Assert.Equal(TOWER_TYPE.TT_SECURITYPOST, post.towerType);
		post.LevelUp();
		CreepComponent cc = Spawn(CREEP_TYPE.CT_BIGBOSS);
		Game.Until(() => ge.npcsList.Count == 1, 120);
		CreepComponent guard = ge.npcsList[0];
		Assert.Equal(post, guard.towerParent);
		Game.Until(() => cc.theCreep.hp < cc.hp, 120);
		Assert.Equal(cc, guard.theCreep.ai.currentAttackTargetCreep);
		Assert.True((guard.transform.localPosition - post.transform.localPosition).magnitude > 0.1f);
		Assert.Equal(post.unitHP[1], guard.theCreep.hp);
	}

	// Tap a tower: sell/upgrade popup; upgrade with stats, not-enough-money, no upgrade past the last level, no closes; sell pays back.
	[Fact]
	public void TowerPopupUpgradesAndSells() {
		GameEngine ge = Game.Play();
		NoWaves();
		Game.Run("press GameEngine UnitButtonPressed01", "tap 5 4", "wait 1");
		TowerComponent tc = ge.towersList[0];
		PopupUIUpgradeHelper up = ge.objectPopupUpgradeConfirm.GetComponent<PopupUIUpgradeHelper>();
		Game.Run("tap 5 4");
		Assert.True(ge.objectPopupSellUpgrade.gameObject.activeSelf);
		Assert.Equal(tc, ge.activePopupTowerComponent);
		Game.Run("press GameEngine ShowUpgradeConfirm");
		Assert.True(ge.objectPopupUpgradeConfirm.gameObject.activeSelf);
		Assert.False(ge.objectPopupSellUpgrade.gameObject.activeSelf);
		Assert.Equal("5", up.uiLabelBeforeDamage.text);
		Assert.Equal("8", up.uiLabelAfterDamage.text);
		Assert.Equal("30", up.uiLabelAfterHp.text);
		Game.Run("press GameEngine UpgradeConfirmYes");
		Assert.Equal(1, tc.GetTowerLevel());
		Assert.Equal(10f, Money());
		Assert.False(ge.objectPopupUpgradeConfirm.gameObject.activeSelf);

		PlayerComponent.instance.SetBuildMoney(2f);
		Game.Run("tap 5 4", "press GameEngine ShowUpgradeConfirm", "press GameEngine UpgradeConfirmYes");
		Assert.True(ge.objectPopupNotEnoughMoney.gameObject.activeSelf);
		Assert.Equal(1, tc.GetTowerLevel());
		Assert.Equal(2f, Money());
		PlayerComponent.instance.SetBuildMoney(20f);
		Game.Run("press GameEngine NotEnoughMoneyOk", "tap 5 4", "press GameEngine ShowUpgradeConfirm", "press GameEngine UpgradeConfirmYes");
		Assert.Equal(2, tc.GetTowerLevel());
		Assert.Equal(15f, Money());
		Game.Run("tap 5 4", "press GameEngine ShowUpgradeConfirm");
		Assert.False(ge.objectPopupUpgradeConfirm.gameObject.activeSelf);
		Assert.True(ge.objectPopupSellUpgrade.gameObject.activeSelf);
		Game.Run("press GameEngine UpgradeConfirmNo");
		Assert.False(ge.IsIngamePopupActive());

		Game.Run("tap 5 4", "press GameEngine ShowSellConfirm");
		Assert.True(ge.objectPopupSellConfirm.gameObject.activeSelf);
		// ceil(5 * 0.1 + level index 2 * 5 * 0.3)
		Assert.Equal("4", ge.objectPopupSellConfirm.GetComponent<PopupUISellHelper>().labelSellPrice.text);
		Game.Run("press GameEngine SellConfirmYes", "wait 0.1");
		Assert.Equal(19f, Money());
		Assert.Empty(ge.towersList);
		Assert.True(tc == null);
		Assert.True(Cell(5, 4).theGameObject == null);
		Assert.False(ge.IsIngamePopupActive());
	}

	// The speed button cycles 1x, 2x, 4x, 1x; back to the title at 2x, the next game runs at 1x.
	[Fact]
	public void SpeedButtonCycles() {
		GameEngine ge = Game.Play();
		foreach (float speed in new[] { 2f, 4f, 1f }) {
			Game.Run("press GameEngine ChangeSpeed");
			Assert.Equal(speed, Time.timeScale);
			Assert.Equal(speed + "xspeed", ge.spriteSpeed.spriteName);
		}
		Game.Run("press GameEngine ChangeSpeed", "press GameEngine BackToTitle", "wait 0.1", "press TitleHelper PlayGame", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("1xspeed", GameEngine.instance.spriteSpeed.spriteName);
	}

	// A drag scrolls the map, creep, tower and NPC anchors together, clamped to the scroll bounds.
	[Fact]
	public void DragScrollsAnchorsWithinBounds() {
		GameEngine ge = Game.Play();
		Game.Run("drag 6 4 5 3");
		Vector3 map = ge.anchorMap.localPosition;
		Assert.True(map.x < 0f && map.x > -1f && map.y < 0f && map.y > -1f, "map at " + map);
		Game.Run("drag 8 5 -20 -20");
		foreach (Transform t in new[] { ge.anchorMap, ge.anchorCreep, ge.anchorTower, ge.anchorNPC })
			Assert.Equal(new Vector3(-4f, -2f, 0f), t.localPosition);
		Game.Run("drag 1 1 30 30");
		Assert.Equal(Vector3.zero, ge.anchorMap.localPosition);
	}
}
