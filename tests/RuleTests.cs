using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules that paths, building, fights, guards and the debug values rest on.
public class RuleTests {
	// The Gameplay scene with no wave creeps, so that only a test's own creeps walk.
	static GameEngine Play(bool debug = false) {
		GameEngine ge = Game.Play(debug);
		WaveHelper.instance.waveInfos = new[] { new WaveInfo { creepSpawnPercentage = new float[10] } };
		return ge;
	}

	// A creep made as GameEngine.Update spawns one, after its first frame (Start paths it from creepSpawnPos)
	// unless frames is 0.
	static CreepComponent Spawn(GameEngine ge, CREEP_TYPE type, int frames = 1) {
		GameObject go = UnityEngine.Object.Instantiate(ge.creepPrefabs[(int)type], Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.parent = ge.anchorCreep;
		go.transform.localPosition = ge.creepSpawnPos;
		CreepComponent cc = go.GetComponent<CreepComponent>();
		ge.creepsList.Add(cc);
		Game.Frames(frames);
		return cc;
	}

	static TowerComponent Build(GameEngine ge, TOWER_TYPE type, float x, float y) {
		ge.BuildNewTower((int)type, new Vector3(x, y, 0f));
		return ge.gameGrids[ge.GetGridNum((int)x, (int)y)].theGameObject.GetComponent<TowerComponent>();
	}

	// A*: the path goes around towers by the shortest detour, f kept in step with g.
	[Fact]
	public void PathGoesAroundTowersByTheShortestDetour() {
		GameEngine ge = Play();
		Build(ge, TOWER_TYPE.TT_BAMBOO, 2f, 3f);
		Build(ge, TOWER_TYPE.TT_BAMBOO, 6f, 3f);
		List<Vector2> path = Spawn(ge, CREEP_TYPE.CT_BROKE).theCreep.ai.finalMovePath;
		// Row 2 or 4: 11 steps, 12 cells with start and goal; a stale f gave 13 steps.
		Assert.Equal(new Vector2(10f, 3f), path[0]);
		Assert.Equal(new Vector2(1f, 3f), path[path.Count - 1]);
		Assert.Equal(12, path.Count);
		foreach (Vector2 cell in path)
			Assert.Null(ge.gameGrids[ge.GetGridNum((int)cell.x, (int)cell.y)].theGameObject);
	}

	// The slow and the health debuff land on non-immune creeps only, with and without debug values.
	[Fact]
	public void DebuffsSkipExactlyTheImmuneCreeps() {
		foreach (bool debug in new[] { false, true }) {
			GameEngine ge = Play(debug);
			// BIGBOSS is the immune prefab; the debug table swaps the two.
			CREEP_TYPE immune = debug ? CREEP_TYPE.CT_BROKE : CREEP_TYPE.CT_BIGBOSS;
			CREEP_TYPE plain = debug ? CREEP_TYPE.CT_BIGBOSS : CREEP_TYPE.CT_BROKE;
			if (debug) {
				DebugHelper.instance.debugCreepComp[(int)immune].immuneToDestats = true;
				DebugHelper.instance.debugCreepComp[(int)plain].immuneToDestats = false;
			}
			foreach (CREEP_TYPE type in new[] { immune, plain }) {
				CreepComponent cc = Spawn(ge, type);
				cc.SetSpeedValue(0.5f, 2f);
				cc.SetHealthValue(0.7f, 3f, true);
				bool lands = type == plain;
				Assert.Equal(lands ? 0.5f : 1f, cc.theCreep.speedBuffValue);
				Assert.Equal(lands ? 0.7f : 1f, cc.theCreep.healthBuffValue);
				Assert.Equal(lands, cc.theCreep.wearCustomeDuration > 0f);
			}
		}
	}

	// A slowed creep at a tower waits weaponTimer / 0.5, once, until the slow ends.
	[Fact]
	public void SlowStretchesTheAttackTimerOnce() {
		GameEngine ge = Play();
		PlayerComponent.instance.SetBuildMoney(100f);
		for (int y = 1; y <= 6; y++)
			Build(ge, TOWER_TYPE.TT_BAMBOO, 3f, y);
		CreepComponent cc = Spawn(ge, CREEP_TYPE.CT_FAT);
		cc.theCreep.nonStatusAffectedHp = 1000f;
		cc.SetSpeedValue(0.5f, 100f);
		// Slowed from the start (2 s to the first hit and the next), again every frame as AOEComponent does, then ended.
		List<int> hits = new List<int>();
		int contact = 0;
		for (int frame = 1; frame < 400 && hits.Count < 4; frame++) {
			if (hits.Count == 2)
				cc.SetSpeedValue(0.5f, 100f);
			Game.Frames(1);
			TowerComponent wall = cc.theCreep.ai.currentAttackTarget;
			if (wall == null)
				continue;
			if (contact == 0)
				contact = frame;
			if (wall.theTower.hp < wall.hp - hits.Count * cc.weaponDamage) {
				hits.Add(frame);
				if (hits.Count == 3)
					cc.SetSpeedValue(0.5f, 0.01f);
			}
		}
		Assert.Equal(new Vector2(3f, 3f), (Vector2)cc.theCreep.ai.currentAttackTarget.transform.localPosition);
		Assert.Equal(4, hits.Count);
		double[] gaps = new double[4];
		for (int i = 0; i < 4; i++)
			gaps[i] = Math.Round((hits[i] - (i == 0 ? contact : hits[i - 1])) * Host.FrameStep, 1);
		Assert.Equal(new[] { 2.0, 2.0, 2.0, 1.0 }, gaps);
	}

	// Towers target only the unit types they attack, and face a target on them down.
	[Fact]
	public void TowersTargetTheirUnitTypesAndFaceThem() {
		GameEngine ge = Play();
		TowerComponent bamboo = Build(ge, TOWER_TYPE.TT_BAMBOO, 2f, 4f);
		TowerComponent pencil = Build(ge, TOWER_TYPE.TT_PENCILTHROWER, 2f, 2f);
		CreepComponent fan = Spawn(ge, CREEP_TYPE.CT_DESKFAN);
		Game.Frames(1);
		Assert.Null(bamboo.aiComponent.currentTarget);
		Assert.Same(fan, pencil.aiComponent.currentTarget);
		CreepComponent broke = Spawn(ge, CREEP_TYPE.CT_BROKE);
		Assert.Same(broke, bamboo.aiComponent.currentTarget);
		broke.transform.localPosition = bamboo.transform.localPosition + new Vector3(0.05f, -0.05f, 0f);
		bamboo.UpdateTurretSprite();
		Assert.Equal("Bamboo_Trt_Down", bamboo.turretSprite.spriteName);
		Assert.False(bamboo.turretSprite.FlipX);
	}

	// With debug values the guard's chase follows the debug attack-guard value, not the field.
	[Fact]
	public void GuardChaseFollowsTheDebugAttackValue() {
		GameEngine ge = Play(true);
		PlayerComponent.instance.SetBuildMoney(100f);
		DebugHelper.instance.debugCreepComp[(int)CREEP_TYPE.CT_FAT].hp = 1000f;
		// The creep at (1, 3), boxed in by the post and two bamboos, stands attacking one of them.
		Build(ge, TOWER_TYPE.TT_SECURITYPOST, 1f, 2f);
		Build(ge, TOWER_TYPE.TT_BAMBOO, 1f, 4f);
		Build(ge, TOWER_TYPE.TT_BAMBOO, 2f, 3f);
		CreepComponent fat = Spawn(ge, CREEP_TYPE.CT_FAT);
		Game.Run("wait 3");
		CreepComponent guard = ge.npcsList[0];
		Assert.Same(fat, guard.theCreep.ai.currentAttackTargetCreep);
		Func<float> gap = () => (guard.transform.localPosition - fat.transform.localPosition).magnitude;
		// Within 0.5 the guard stops; with the value off it closes in.
		Assert.InRange(gap(), 0.3f, 0.5f);
		DebugHelper.instance.debugCreepComp[(int)CREEP_TYPE.ZOMBIE_SATPAM].attackSatpam = false;
		Game.Run("wait 1");
		Assert.InRange(gap(), 0f, 0.05f);
	}

	// A killed creep, under the health debuff too, pays its drop
	// (the debug table's with debug values) once removed; one that reaches the goal is charged its miss once,
	// whether its steps land on the goal (2.5 cells a second) or the goal meets it first (0.16).
	[Fact]
	public void KillDropIsPaidAndArrivalIsChargedOnce() {
		foreach (bool debug in new[] { false, true }) {
			GameEngine ge = Play(debug);
			if (debug)
				DebugHelper.instance.debugCreepComp[(int)CREEP_TYPE.CT_FAT].dropAmount = 7f;
			CreepComponent cc = Spawn(ge, CREEP_TYPE.CT_FAT);
			cc.SetHealthValue(0.7f, 3f);
			Game.Frames(1);
			float money = PlayerComponent.instance.buildMoney;
			cc.DamageTaken(cc.theCreep.hp);
			Game.Frames(2);
			Assert.True(cc == null);
			Assert.Equal(money + (debug ? 7f : 3f), PlayerComponent.instance.buildMoney);
		}
		foreach (float speed in new[] { 2.5f, 0.16f }) {
			GameEngine ge = Play();
			CreepComponent cc = Spawn(ge, CREEP_TYPE.CT_DESKFAN);
			Game.Until(() => cc.transform.localPosition.x >= 9.5f, 400);
			cc.theCreep.walkSpeed = speed;
			Game.Until(() => cc == null, 400);
			Assert.Equal(20f - cc.moneyLostPerMiss, PlayerComponent.instance.buildMoney);
		}
	}

	// Under the lab's health debuff a hit comes off the scaled hp and the next frame keeps it.
	[Fact]
	public void HealthDebuffedCreepKeepsTheHpAHitLeaves() {
		GameEngine ge = Play();
		Build(ge, TOWER_TYPE.TT_SCIENCELAB, 3f, 4f);
		CreepComponent cc = Spawn(ge, CREEP_TYPE.CT_FAT);
		cc.theCreep.walkSpeed = 0.5f;
		// 30 - 2 at full hp, then the debuff: 28 * 0.7 = 19.6; the second hit leaves 17.6 (it was 26 * 0.7).
		Game.Until(() => cc.theCreep.hp < 19f, 300);
		Game.Frames(1);
		Assert.Equal(17.6f, cc.theCreep.hp, 3);
	}

	// A creep spawned this frame, before its Start, takes a slow and is passed over by
	// a build's re-path, which charges once; its Start paths it around the new tower.
	[Fact]
	public void SlowAndBuildPassOverACreepNotStartedYet() {
		GameEngine ge = Play();
		CreepComponent cc = Spawn(ge, CREEP_TYPE.CT_BROKE, 0);
		cc.SetSpeedValue(0.5f, 2f);
		Build(ge, TOWER_TYPE.TT_BAMBOO, 5f, 3f);
		Assert.Equal(15f, PlayerComponent.instance.buildMoney);
		Game.Frames(1);
		Assert.Equal(0.5f, cc.theCreep.speedBuffValue);
		Assert.DoesNotContain(new Vector2(5f, 3f), cc.theCreep.ai.finalMovePath);
	}
}
