using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Game over, saves, donate, ads and the debug menu, and the wave rules they rest on.
public class ServiceTests {
	// What the game prints while the lines run.
	static string Output(params string[] lines) {
		TextWriter console = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try {
			Game.Run(lines);
		} finally {
			Console.SetOut(console);
		}
		return text.ToString();
	}

	static string SaveFile() {
		return File.ReadAllText(Path.Combine(Application.persistentDataPath, "player.txt"));
	}

	// The game over screen's labels and high score, then each of its buttons.
	[Fact]
	public void GameOverScreenShowsTheScoreAndItsButtonsWork() {
		GameEngine ge = Game.Play();
		// Past the first countdown bar, on wave 3.
		Game.Run("wait 1.2");
		ge.waveNumber = 3;
		Game.Run("press GameEngine UnitButtonPressed01", "tap 5 5");
		Assert.Single(ge.towersQueueList);
		Game.Run("press GameEngine SetGameOver");
		Assert.True(ge.isGamePaused);
		Assert.Equal("3", ge.endGameTextDayServiced.text);
		Assert.Equal("15", ge.endGameTextBudgetSaved.text);
		Assert.Equal("15", ge.endGameTextHighscore.text);
		Assert.Contains("u_highscore\t15", SaveFile());
		Assert.False(ge.endGameRetryButtonCollider.enabled);
		Game.Run("wait 1.1");
		Assert.True(ge.endGameRetryButtonCollider.enabled && ge.endGameShareButtonCollider.enabled);

		string posted = Output("press GameEngine ShareToFb", "wait 0.2");
		Assert.Contains("photo posted", posted);
		Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, "screenshot.png")).Length > 0);
		Assert.Equal("100001", PlayerComponent.instance.fbid);
		Assert.Contains("u_fbid\t100001", SaveFile());
		Assert.False(ImageHelper.instance.isTakingScreenshot);
		Assert.Contains("Open URL: http://twitter.com/intent/tweet?text=Bantu", Output("press GameEngine ShareToTwitter"));
		Assert.Contains("leaderboard shown", Output("press GameEngine DisplayLoaderboards"));

		// Lost at -1: Retry shows the new money at once.
		PlayerComponent.instance.SetBuildMoney(-1f);
		Game.Run("press GameEngine RetryGame");
		Assert.Empty(ge.towersQueueList);
		Assert.Equal(0, ge.waveNumber);
		Assert.Equal("20", ge.buildMoneyText.text);
		Assert.True(ge.isGamePaused);
		Game.Run("wait 1.1");
		Assert.False(ge.isGamePaused);
		Assert.False(ge.endGameObjectMeter.activeSelf);
		// Wave 1 saves nothing: the high score is kept.
		Game.Run("press GameEngine SetGameOver");
		Assert.Equal("0", ge.endGameTextBudgetSaved.text);
		Assert.Equal("15", ge.endGameTextHighscore.text);
		Game.Run("wait 1.1", "press GameEngine BackToTitle");
		Assert.Equal("Title", Host.SceneName);
	}

	// The title's Facebook button logs in, saves the id and hides itself; high score, donated
	// flag and id saved in one run are loaded in the next, whose title logs the id back in.
	[Fact]
	public void SavedValuesAreLoadedOnTheNextRun() {
		Game.Title();
		Game.Run("press GlobalHelper LoginFb", "wait 0.1");
		Assert.False(TitleHelper.instance.facebookButton.activeSelf);
		Assert.Contains("u_fbid\t100001", SaveFile());
		Game.Run("press TitleHelper PlayGame", "wait 0.1");
		PlayerComponent player = PlayerComponent.instance;
		player.SaveHighscore(42f);
		player.isDonated = true;
		player.SaveNow(player.saveFile);

		Game.Title(keepSave: true);
		Game.Run("wait 0.1");
		Assert.False(TitleHelper.instance.facebookButton.activeSelf);
		Game.Run("press TitleHelper PlayGame", "wait 0.1");
		Assert.NotSame(player, PlayerComponent.instance);
		Assert.Equal(42f, PlayerComponent.instance.highScore);
		Assert.True(PlayerComponent.instance.isDonated);
		Assert.Equal("100001", PlayerComponent.instance.fbid);
	}

	// The donate page and the purchase: declined changes nothing; paid donates, saves and stops the ads.
	[Fact]
	public void DonatingMarksThePlayerDonatedAndRetryShowsNoAd() {
		GameEngine ge = Game.Play();
		Game.Run("press GameEngine ShowDonate");
		Assert.True(ge.goDonatePage.activeSelf);
		Game.Run("press GameEngine DoDonate");
		Assert.False(ge.goDonatePage.activeSelf);
		Assert.False(PlayerComponent.instance.isDonated);
		Assert.Contains("u_donated\tFalse", SaveFile());

		UnityPurchasing.PayNextPurchase();
		Game.Run("press GameEngine ShowDonate", "press GameEngine DoDonate");
		Assert.True(PlayerComponent.instance.isDonated);
		Assert.Contains("u_donated\tTrue", SaveFile());
		Assert.True(AdmobHelper.instance.IsInterstitialLoaded());
		Assert.DoesNotContain("shown", Output("press GameEngine RetryGame"));
		Assert.Equal(2, GlobalHelper.instance.timeToWatchVideoAd);
	}

	// Retries show interstitial, interstitial, then the rewarded video, whose end shows an interstitial.
	[Fact]
	public void RetriesRotateInterstitialsAndTheRewardedVideo() {
		GameEngine ge = Game.Play();
		Assert.True(AdmobHelper.instance.IsInterstitialLoaded());
		Assert.Contains("interstitial shown: admob-interstitial", Output("press GameEngine RetryGame"));
		Assert.Contains("interstitial shown: admob-interstitial", Output("press GameEngine RetryGame"));
		string third = Output("press GameEngine RetryGame");
		Assert.Contains("rewarded video shown", third);
		Assert.Contains("interstitial shown: admob-interstitial", third.Substring(third.IndexOf("rewarded video shown")));
		Assert.Equal(2, GlobalHelper.instance.timeToWatchVideoAd);
	}

	// New Admob ids from the server and the Audience Network's three formats each end loaded.
	[Fact]
	public void AdsFromBothNetworksLoad() {
		Game.Play();
		string admob = Output("press AdmobHelper UpdateAdmobIdFromServer b2 i2 n2 c2");
		AdmobHelper ads = AdmobHelper.instance;
		Assert.True(ads.admobBannerLoaded && ads.admobNativeLoaded && ads.admobCustomNativeLoaded);
		Assert.True(ads.IsInterstitialLoaded());
		Assert.Contains("banner shown: b2", admob);
		Assert.Contains("native ad shown: n2", admob);
		Assert.Contains("interstitial shown: i2", Output("press AdmobHelper ShowInterstitial"));

		Assert.False(FBAudienceNetwork.instance.ShowInterstitial());
		string fan = Output("press FBAudienceNetwork CreateBanner", "press FBAudienceNetwork CreateInterstitial", "press FBAudienceNetwork CreateNative");
		Assert.Contains("audience network banner shown: fan-banner", fan);
		Assert.True(FBAudienceNetwork.instance.IsInterstitialLoaded());
		Assert.True(FBAudienceNetwork.instance.IsNativeLoaded());
		Assert.Contains("audience network interstitial shown", Output("press FBAudienceNetwork ShowInterstitial"));
	}

	// The debug menu pauses, its submenus show and edit the values, exit restarts, continue resumes.
	[Fact]
	public void DebugMenuEditsTuningValuesAndRestartsOrResumes() {
		GameEngine ge = Game.Play(debug: true);
		DebugHelper dh = DebugHelper.instance;
		Game.Run("press GameEngine UnitButtonPressed01", "tap 5 5", "wait 1.2", "press DebugMenu ShowDebugMenu");
		Assert.Equal(1, ge.waveNumber);
		Assert.True(ge.isGamePaused && dh.debugMenu.activeSelf);

		Game.Run("press DebugMenu ShowNPCMenu", "press DebugMenu SetNPCActive NPCFat");
		Assert.Equal((int)CREEP_TYPE.CT_FAT, dh.npcCurrentlySelected);
		Assert.Equal("1.5", dh.npcSliderWalkSpeed.label.text);
		Game.Run("press npcSliderWalkSpeed OnValueChange 4", "press npcButtonImmuneToDestats OnToggle");
		Assert.Equal(4f, dh.debugCreepComp[(int)CREEP_TYPE.CT_FAT].walkSpeed);
		Assert.Equal("4", dh.npcSliderWalkSpeed.label.text);
		Assert.Equal("True", dh.npcButtonImmuneToDestats.label.text);
		// Another NPC's selection shows its own values.
		Game.Run("press DebugMenu SetNPCActive NPCCourier");
		Assert.Equal("3", dh.npcSliderWalkSpeed.label.text);
		Assert.Equal("False", dh.npcButtonImmuneToDestats.label.text);

		// The builder's walk speed, saved from its row.
		Game.Run("press DebugMenu SetNPCActive NPCAhok", "press npcSliderWalkSpeed OnValueChange 0.5", "press DebugMenu SaveNPCMenu");

		Game.Run("press DebugMenu ShowTowerMenu", "press DebugMenu SetNPCActive TowerIcecube");
		Assert.True(dh.towerMenu.activeSelf);
		Game.Run("press towerSliderAoeTargetRadius OnValueChange 3");
		Assert.Equal(3f, dh.debugTowerComp[(int)TOWER_TYPE.TT_ICECUBE].aoeTargetRadius[0]);
		Game.Run("press DebugMenu SetNPCActive TowerLevel2");
		Assert.Equal("1.5", dh.towerSliderAoeTargetRadius.label.text);
		Game.Run("press DebugMenu SetNPCActive TowerBamboo", "press towerSliderUpgradeCost OnValueChange 9");

		Game.Run("press DebugMenu ExitTowerMenu", "press DebugMenu ShowGameMenu");
		Assert.True(dh.gameMenu.activeSelf);
		Assert.Equal("5", dh.gameSliderTotalEnemy.label.text);
		Game.Run("press DebugMenu ExitDebugMenuAndContinue");
		Assert.False(ge.isGamePaused || dh.debugMenu.activeSelf);
		Assert.Equal(1, ge.waveNumber);
		// The upgrade takes the debug cost; the builder walks from (5, 5) at the saved speed.
		float money = PlayerComponent.instance.buildMoney;
		Game.Run("tap 5 5", "press GameEngine ShowUpgradeConfirm", "press GameEngine UpgradeConfirmYes");
		Assert.Equal(money - 9f, PlayerComponent.instance.buildMoney);
		Game.Run("tap 9 5", "wait 1");
		Assert.InRange((ge.ahokCreepComponent.transform.localPosition - new Vector3(5f, 5f, 0f)).magnitude, 0.3f, 0.7f);

		Game.Run("press DebugMenu ShowDebugMenu", "press DebugMenu ExitDebugMenu");
		Assert.False(ge.isGamePaused);
		Assert.Equal(0, ge.waveNumber);
		// The debug wave: all of the first creep type, which wave 1's table never spawns.
		Game.Run("wait 13.5");
		Assert.NotEmpty(ge.creepsList);
		Assert.All(ge.creepsList, cc => Assert.Equal(CREEP_TYPE.CT_BIGBOSS, cc.creepType));
	}

	// Rule: a wave that outlasts the between-wave timer is counted down once; its last creeps
	// leaving during the next countdown do not count down another.
	[Fact]
	public void AWaveOutlastingItsTimerIsCountedDownOnce() {
		GameEngine ge = Game.Play();
		PlayerComponent.instance.SetBuildMoney(100f);
		ge.maxBetweenWaveTimer = 4f;
		// Wave 1 starts at 11 s; its timer runs out at 15 s and the bar brings wave 2 at 16 s. Wave 1's
		// creeps are gone by 24 s, and wave 2 starts at 25 s.
		Game.Run("wait 16.5");
		Assert.Equal(2, ge.waveNumber);
		Assert.NotEmpty(ge.creepsList);
		Game.Run("wait 12");
		Assert.Equal(2, ge.waveNumber);
		Assert.True(WaveHelper.instance.totalEnemySpawnedThisWave > 0);
	}

	// Rules: the budget counts the full pass after a wrap; spawning stops at the wave's count.
	[Fact]
	public void BudgetCountsWrappedPassesAndSpawningStopsAtTheCount() {
		GameEngine ge = Game.Play();
		WaveHelper waves = WaveHelper.instance;
		// Waves 1..50 earn 5 + 10 + 10 + 15 + 46 * 20 = 960.
		for (int i = 0; i < 50; i++)
			ge.GoToNextWave();
		Assert.Equal(940, waves.GetBudgetSaved(ge.waveNumber - 1, ge.maxWaves, ge.currentMultiplierIncrement, ge.totalWavesForMultiplierIncrement));
		ge.GoToNextWave();
		ge.GoToNextWave();
		Assert.Equal(2, ge.waveNumber);
		Assert.Equal(965, waves.GetBudgetSaved(ge.waveNumber - 1, ge.maxWaves, ge.currentMultiplierIncrement, ge.totalWavesForMultiplierIncrement));

		// Wave 2 allows 8 enemies.
		waves.ResetTotalEnemySpawnedThisWave();
		for (int i = 0; i < 7; i++)
			waves.AddTotalEnemySpawnedThisWave();
		Assert.True(waves.CanSpawnMoreEnemyThisWave());
		waves.AddTotalEnemySpawnedThisWave();
		Assert.False(waves.CanSpawnMoreEnemyThisWave());
	}
}
