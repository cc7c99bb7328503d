/*
 * Drives the gameplay scene through the shared harness. Each fact starts a level, or lands the
 * helicopter on level 1, with typed commands, then advances simulated time with waits and checks
 * handler fields, player stats, prefs and log lines. Timing is pinned by pairing a wait just short
 * of a threshold with one just past it, so each asserted duration sits between the two. Restart
 * reuses the running game with a new current-level pref; afterwards the handler is read again
 * through Game, because restarting can replace the instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
	/// <summary>
	/// Text of the first child of the first child of the enemy counter. It reads as kills over the
	/// level's total, such as "2 / 3", and is empty on level 1.
	/// </summary>
	static string Counter => Game.EnemiesCounter.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
	/// <summary>
	/// Child n of the levels parent is level n, so index 0 is not a level here. Its first child is
	/// the spawn point checked below.
	/// </summary>
	static Transform Level(int n) => Game.totalLevels_Parent.transform.GetChild(n);

	[Fact]
	public void StartingALevelPutsTheSavedRobotOnItsSpawnPoint()
	{
		// Robot 2 is owned and picked, so index 2 selects both the player and its armour jacket.
		// Level 4's maximum health of 300 matches the per-level table below.
		var game = StartLevel(4, robot: 2);
		Assert.Contains("Music plays gpSound", Do());
		Assert.Same(game.Players[2], game.ShooterThirdPerson);
		Assert.Same(game.ArmourList[2], game.ArmourJacket);
		Assert.True(game.ShooterThirdPerson.activeSelf);
		Assert.True(Level(4).gameObject.activeSelf);
		Assert.Equal(Level(4).GetChild(0).position, game.ShooterThirdPerson.transform.position);
		Assert.Equal(300, Player.maxHealth);
		Assert.True(game.Joystick.activeSelf);
		Assert.True(game.loadingScreenObject.activeSelf);
		// The loading screen stays up past one second with the level 4 enemies still hidden. By
		// two seconds it is gone and the objective is shown.
		Do("wait 1");
		Assert.False(game.EnemiesLevelWise[4].activeSelf);
		Do("wait 1");
		Assert.False(game.loadingScreenObject.activeSelf);
		Assert.True(game.objective_dailoug.activeSelf);
		Assert.Equal("Level 4: clear the area of enemies", game.objectives.text);
		Assert.Same(game.Players[2].transform.GetChild(0).gameObject, game.Gun);
	}

	[Fact]
	public void EachLevelSetsItsOwnHealthAndControls()
	{
		// Index 0 only pads the array so that level n reads maxHealth[n]. For example, Restart(4)
		// expects 300.
		int[] maxHealth = { 0, 100, 400, 350, 300, 380, 350, 320, 270, 340, 330 };
		StartLevel(1);
		for (int n = 1; n <= 10; n++)
		{
			Restart(n);
			// Only these five levels use the joystick, and the in-app button and target script
			// come with it. Shoot buttons show on these levels and on level 1.
			bool joystick = n == 3 || n == 4 || n == 6 || n == 8 || n == 10;
			Assert.Equal(maxHealth[n], Player.maxHealth);
			// On level 1 the player object stays off until the helicopter lands.
			Assert.Equal(n > 1, Game.ShooterThirdPerson.activeSelf);
			Assert.Equal(joystick, Game.Joystick.activeSelf);
			Assert.Equal(joystick, Game.RFPSButtonInapp.activeSelf);
			Assert.Equal(joystick, Player.GetComponent<TacticalAI.TargetScript>().enabled);
			Assert.Equal(n == 1 || joystick, Game.ShootButtons.activeSelf);
			Assert.Equal(n != 1, Game.MapZoomed.activeSelf);
		}
	}

	[Fact]
	public void LevelsOneToThreeOpenWithTheirCutsceneFlow()
	{
		var model = StartLevel(2).returnCurrentLevelViewModel();
		// Level 2's cutscene is up at two seconds and gone by 4.3, when the objective text is set.
		// Level 3's runs longer: its objective dialog is still hidden at 8.9 seconds, and the
		// cutscene is off by 9.1.
		Do("wait 2");
		Assert.True(model.Cutscene2.activeSelf);
		Assert.False(Game.objective_dailoug.activeSelf);
		Do("wait 2.3");
		Assert.False(model.Cutscene2.activeSelf);
		Assert.Equal(model.objectiveText, Game.objectives.text);
		Restart(3);
		model = Game.returnCurrentLevelViewModel();
		Do("wait 2");
		Assert.True(model.Cutscene3.activeSelf);
		Do("wait 6.9");
		Assert.False(Game.objective_dailoug.activeSelf);
		Do("wait 0.2");
		Assert.False(model.Cutscene3.activeSelf);
		Assert.Equal(model.objectiveText, Game.objectives.text);
		// Level 1 has no cutscene. After 2.1 seconds its first secondary objective is showing.
		Restart(1);
		Do("wait 2.1");
		Assert.Equal(Game.returnCurrentLevelViewModel().secObjective[0], Game.objectives.text);
	}

	[Fact]
	public void ObjectiveOkShowsTheEnemiesAndTheTutorial()
	{
		var game = StartLevel(2);
		// OK on the objective dialog reveals level 2's enemies and the tutorial, while gp_1 only
		// turns on after a further 2.1 seconds.
		Do("wait 4.4", "call Gameplay_Script_Handler Ok_dailoug_pressed");
		Assert.True(game.EnemiesLevelWise[2].activeSelf);
		Assert.False(game.objective_dailoug.activeSelf);
		Assert.True(game.Tutorial.activeSelf);
		Assert.False(game.gp_1.activeSelf);
		Do("wait 2.1");
		Assert.True(game.gp_1.activeSelf);
		Restart(3);
		// Level 3 is a joystick level, so its OK shows the joystick tutorial instead. Waiting 9.1
		// seconds clears its longer cutscene first.
		Do("wait 9.1", "call Gameplay_Script_Handler Ok_dailoug_pressed");
		Assert.True(Game.TutorialJoystick.activeSelf);
	}

	[Fact]
	public void TheHelicopterLandsThePlayerWeakAndBringsThePickups()
	{
		var game = StartLevel(1, robot: 3);
		// On level 1 the first OK enables the animator on the level's second child rather than the
		// tutorial. The tutorial only follows the second OK, after landing.
		Do("wait 2.1", "call Gameplay_Script_Handler Ok_dailoug_pressed");
		Assert.True(Level(1).GetChild(1).GetComponent<Animator>().enabled);
		Assert.False(game.Tutorial.activeSelf);
		// The landing trigger on Heli, then 1.2 seconds, puts robot 3 down at 20 health and 20
		// stamina out of 100, with stamina recovery at 0. It also removes the landing zone and the
		// fade, and moves the objective to the second secondary objective.
		Do("trigger LandingTrigger Heli", "wait 1.2");
		Assert.True(game.Players[3].activeSelf);
		Assert.Equal((20f, 20f, 100, 100f, 0f), (Player.currentHealth, Player.currentStamina, Player.maxHealth, Player.maxStamina, Player.staminaRecovery));
		Assert.NotNull(Find("Pickups"));
		Assert.Null(Find("LandingZone"));
		Assert.Null(Find("FadeToBlack"));
		Assert.Equal(game.returnCurrentLevelViewModel().secObjective[1], game.objectives.text);
		// Parachute child 3 matches the robot index 3 chosen above.
		Assert.True(Find("ParachuteCharacters").transform.GetChild(3).gameObject.activeSelf);
		Do("call Gameplay_Script_Handler Ok_dailoug_pressed");
		Assert.True(game.Tutorial.activeSelf);
	}

	[Fact]
	public void Level1PickupsHealAndCompleteTheLevelAtStamina30AndHealth40()
	{
		// Landing leaves 20 health and 20 stamina. The energy drink raises stamina to 30 without
		// touching health, then the health pickup takes health to 40. Only after that second
		// pickup does the level complete, about two seconds later.
		var game = Land();
		var energy = Find("EnergyDrink");
		var log = Do("trigger EnergyDrink Player", "wait 2.1");
		Assert.Equal((30f, 20f), (Player.currentStamina, Player.currentHealth));
		Assert.False(energy.activeSelf);
		Assert.False(energy.GetComponent<MapMarker>().isActive);
		Assert.Contains("PickupSound plays pickup", log);
		Assert.False(game.level_complete.activeSelf);
		Do("trigger Health Player", "wait 2.1");
		Assert.Equal(40f, Player.currentHealth);
		Assert.True(game.level_complete.activeSelf);
	}

	[Fact]
	public void HealthPickupWarnsWhenThereIsNoRoomAndRemovesItsMinimapItemElsewhere()
	{
		// Level 7 starts at its full 320 health, so the pickup is refused with a warning that is
		// gone within about three seconds. The pickup stays usable, as the second trigger shows.
		var game = StartLevel(7);
		var health = Find("Health");
		Do("wait 0.02", "trigger Health Player");
		Assert.Equal("Your health is already full", Find("WarningText").GetComponent<Text>().text);
		Assert.Equal(320f, Player.currentHealth);
		Do("wait 3.1");
		Assert.Null(Find("WarningText"));
		// From 300 the pickup ends at 320, the level's maximum, and the used pickup goes inactive
		// and loses its minimap item.
		Player.currentHealth = 300;
		Do("trigger Health Player");
		Assert.Equal(320f, Player.currentHealth);
		Assert.False(health.activeSelf);
		Assert.Null(health.GetComponent<bl_MiniMapItem>());
	}

	[Fact]
	public void HealthShieldPutsTheJacketOnForTenSecondsThenRestoresHealth()
	{
		// Robot 1 lands at 20 health. The shield swaps the body meshes for ArmourList[1] and drops
		// its minimap item at once.
		var game = Land(robot: 1);
		var shield = Find("HealthShield");
		Do("trigger HealthShield Player");
		Assert.True(game.ArmourList[1].activeSelf);
		Assert.False(game.ArmourBodyMeshes.activeSelf);
		Assert.Null(shield.GetComponent<bl_MiniMapItem>());
		// Health set to 5 stays put through 9.9 seconds. By 10.1 it is back to 20, the landing
		// value, the jacket is off and the pickup is gone.
		Player.currentHealth = 5;
		Do("wait 9.9");
		Assert.Equal(5f, Player.currentHealth);
		Do("wait 0.2");
		Assert.Equal(20f, Player.currentHealth);
		Assert.False(game.ArmourList[1].activeSelf);
		Assert.True(game.ArmourBodyMeshes.activeSelf);
		Assert.False(shield.activeSelf);
	}

	[Fact]
	public void KillingEveryEnemyCompletesTheLevel()
	{
		var game = StartLevel(7);
		// One frame in, the counter shows 0 of level 7's three enemies. Kill is the typed call
		// that reports one death each time.
		Do("wait 0.02");
		Assert.Equal("0 / 3", Counter);
		Do(Kill, Kill);
		Assert.Equal("2 / 3", Counter);
		// The third kill fills the counter, but completion arrives between 1.9 and 2.1 seconds
		// after it.
		Do(Kill, "wait 1.9");
		Assert.Equal("3 / 3", Counter);
		Assert.False(game.level_complete.activeSelf);
		Do("wait 0.2");
		Assert.True(game.level_complete.activeSelf);
	}

	[Fact]
	public void TheLastKillLeadsOnByLevel()
	{
		// On level 3, with robot 4, the last kill plays the generic cutscene at half speed with
		// child 4 of its first child active. Time is back to normal within 4.4 seconds.
		StartLevel(3, robot: 4);
		Do("wait 0.02", Kill, Kill, Kill, "wait 0.02");
		Assert.True(Game.GenericCutscene.activeSelf);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Game.GenericCutscene.transform.GetChild(0).GetChild(4).gameObject.activeSelf);
		Do("wait 4.4");
		Assert.Equal(1f, Time.timeScale);
		// Levels 4, 5 and 10 instead reveal an object to reach and set that objective, so killing
		// all three enemies does not complete them.
		foreach (var (n, item) in new (int, System.Func<Gameplay_Script_Handler, GameObject>)[] { (4, g => g.BombCutSceneTrigger), (5, g => g.SecretDocument), (10, g => g.BombCutsceneTrigger10) })
		{
			Restart(n);
			Do("wait 2.1", Kill, Kill, Kill, "wait 2.1");
			Assert.True(item(Game).activeInHierarchy);
			Assert.Equal("Reach the marked target", Game.objectives.text);
			Assert.False(Game.level_complete.activeSelf);
		}
		// The loop ends on level 10, where reaching the case completes the level.
		Do("trigger case Player", "wait 2.1");
		Assert.True(Game.level_complete.activeSelf);
		// Level 1 shows no counter text, and kills there do not complete it.
		Restart(1);
		Do("wait 0.02", Kill, Kill, Kill, "wait 2.1");
		Assert.Equal("", Counter);
		Assert.False(Game.level_complete.activeSelf);
	}

	[Fact]
	public void TheMapAndTheBriefcase()
	{
		var game = StartLevel(7);
		var map = Find("map");
		Do("wait 0.02", "trigger map Player", "wait 2.1");
		Assert.Null(Find("mapArrow"));
		Assert.False(map.GetComponent<MapMarker>().isActive);
		Assert.Null(map.GetComponent<bl_MiniMapItem>());
		Assert.False(map.GetComponent<BoxCollider>().enabled);
		Assert.False(map.GetComponent<MeshRenderer>().enabled);
		Assert.False(game.level_complete.activeSelf);
		Do("trigger case Player");
		Assert.Null(Find("caseArrow"));
		Do("wait 2.1");
		Assert.True(game.level_complete.activeSelf);
	}

	[Fact]
	public void CompletingTheHighestLevelUnlocksTheNextAndAddsItsReward()
	{
		// With 500 coins preset, finishing level 7 while it is the highest unlocked raises the
		// unlock pref to 8. XP rises by 7000 to 7500, shown with three leading spaces. The
		// placement 2 ad only comes 1.7 seconds later, with time stopped.
		Set(MyGameConstants.XP, 500);
		var game = StartLevel(7);
		var log = Do("wait 0.02", "trigger case Player", "wait 2.1");
		Assert.Equal(8, Get(MyGameConstants.unlockedLevelPref));
		Assert.Contains("LevelEndSound plays levelComplete", log);
		Assert.False(Level(7).gameObject.activeSelf);
		Assert.Equal((7500, "   7500"), (Get(MyGameConstants.XP), game.Xptext.text));
		Assert.DoesNotContain("Ad: placement 2", log);
		Assert.Contains("Ad: placement 2", Do("wait 1.7"));
		Assert.True(Time.timeScale < 0.001f);
		// Next returns to build index 1 at the level selection. There level[7], which is level 8
		// because the array is zero-based, has lost its lock child.
		Do("call Gameplay_Script_Handler next_button_pressed", "wait 0.2");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Menu.level_selection.activeSelf);
		Assert.False(Menu.level[7].transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void ReplayingALowerLevelUnlocksNothing()
	{
		var game = StartLevel(7);
		// The unlock pref is raised to 9 after the start, so level 7 is no longer the highest and
		// completing it leaves the pref at 9.
		Set(MyGameConstants.unlockedLevelPref, 9);
		Do("wait 0.02", "trigger case Player", "wait 2.1");
		Assert.True(game.level_complete.activeSelf);
		Assert.Equal(9, Get(MyGameConstants.unlockedLevelPref));
	}

	[Fact]
	public void NextButtonSendsThePlayerToTheRobotsWhenALockedOneIsInReach()
	{
		var game = StartLevel(2);
		// Each row sets coins and owns robots 1 to owned. In these rows, 21999 coins with none
		// owned and 74000 with all five owned leave characterSelection at 0, and every other row
		// sets it to 1.
		foreach (var (xp, owned, robotScreen) in new[] { (21999, 0, 0), (22000, 0, 1), (31000, 1, 1), (50000, 2, 1), (62000, 3, 1), (74000, 4, 1), (74000, 5, 0) })
		{
			for (int robot = 1; robot <= 5; robot++)
			{
				Set("robot" + robot, robot <= owned ? 1 : 0);
			}
			game.xp = xp;
			game.next_button_pressed();
			Assert.Equal(robotScreen, Get(MyGameConstants.characterSelection));
		}
	}

	[Fact]
	public void FailingShowsTheFailWindowThenRestartOrHome()
	{
		// Owning GodMode beforehand makes its fail-screen button non-interactable, while Double
		// Damage stays available.
		Set(MyGameConstants.GodMode, 1);
		var game = StartLevel(7);
		// The fail window appears between 2.9 and 3.1 seconds after the delayed fail call, with
		// the level hidden and the sound and vibration logged.
		Do("call Gameplay_Script_Handler LevelFailDelayed", "wait 2.9");
		Assert.False(game.level_fail.activeSelf);
		var log = Do("wait 0.2");
		Assert.True(game.level_fail.activeSelf);
		Assert.Contains("LevelEndSound plays levelFail", log);
		Assert.Contains("Vibrate", log);
		Assert.False(Level(7).gameObject.activeSelf);
		Assert.True(game.LevelFailInappScreen.activeSelf);
		Assert.Equal(new[] { false, true }, Interactable(game.GodMode, game.DoubleDamage));
		Assert.Contains("Ad: placement 2", Do("wait 1.7"));
		// Restart builds a new handler instance, so game is stale from here and Game is read
		// instead. Home then returns to build index 1.
		Do("call Gameplay_Script_Handler restart_game_play", "wait 0.04");
		Assert.NotSame(game, Game);
		Assert.True(Level(7).gameObject.activeSelf);
		Do("call Gameplay_Script_Handler home", "wait 0.02");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void PauseStopsTimeAfterAMomentAndResumeBringsItBack()
	{
		var game = StartLevel(7);
		// Escape opens pause at once, but time stops only after 1.2 seconds, together with the
		// placement 3 ad.
		Do("key Escape", "wait 0.04");
		Assert.True(game.pause_dailoug.activeSelf);
		Assert.False(game.gp_1.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Ad: placement 3", Do("wait 1.2"));
		Assert.True(Time.timeScale < 0.001f);
		Do("call Gameplay_Script_Handler resume_game_play");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(game.gp_1.activeSelf);
		Assert.False(game.pause_dailoug.activeSelf);
		// A resume within the 1.2 seconds leaves time running.
		Do("key Escape", "wait 0.5", "call Gameplay_Script_Handler resume_game_play", "wait 1.2");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void StorePurchasesAreRefusedAndAmmoPacksGiveTimeBack()
	{
		var game = StartLevel(3);
		// Refused GodMode and Double Damage presses leave time stopped. The first ammo button puts
		// time back to 1 and hides the store button.
		Do("wait 2.1", "call Gameplay_Script_Handler StoreOpened");
		Assert.True(game.StoreDialog.activeSelf);
		var log = Do("call Gameplay_Script_Handler GodModePressed", "call Gameplay_Script_Handler DoubleDamagePressed");
		Assert.True(Time.timeScale < 0.001f);
		Do("call Gameplay_Script_Handler OneFiftyButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.StoreButton.activeSelf);
		log = Do("call Gameplay_Script_Handler TwoFiftyButton", "call Gameplay_Script_Handler FiveThousandButton", "call Gameplay_Script_Handler RFPSStoreOpened",
			"call Gameplay_Script_Handler RFPSFiveFiftyButton", "call Gameplay_Script_Handler RFPSFifteenButton", "call Gameplay_Script_Handler RFPSthreeThousandButton");
		Assert.True(game.RFPSInappScreen.activeSelf);
		// Every refused item prints its cancel line, and no ammo is added.
		foreach (var item in new[] { "GodMode", "Double Damage", "150 Ammos", "250 Ammos", "5000 Ammos", "550 Ammos", "1500 Ammos", "3000 Ammos" })
		{
			Assert.Contains($"# {item} InApp Canceled #", log);
		}
		Assert.Equal(0, game.Weapon.ammo);
		Do("call Gameplay_Script_Handler StoreOpened", "call Gameplay_Script_Handler CloseStore");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.StoreDialog.activeSelf);
	}

	[Fact]
	public void EachGameplayPurchaseGrantsItsAmmoOrPowerUpOncePaid()
	{
		var game = StartLevel(2);
		// Each pair is a SKU index and the ammo it adds. timeScale is set near zero before each
		// purchase so the check proves a paid purchase restores it to 1.
		foreach (var (sku, ammo) in new[] { (2, 150), (3, 250), (4, 5000), (14, 550), (15, 1500), (16, 3000) })
		{
			int before = Weapon.ammo;
			Time.timeScale = 0.0000001f;
			game.PurchaseSuccessful(Id(sku));
			Assert.Equal((before + ammo, 1f), (Weapon.ammo, Time.timeScale));
		}
		// SKUs 5 and 6 set GodMode and Double Damage and make both buttons non-interactable.
		game.PurchaseSuccessful(Id(5));
		game.PurchaseSuccessful(Id(6));
		Assert.Equal((1, 1), (Get(MyGameConstants.GodMode), Get(MyGameConstants.DoubleDamage)));
		Assert.Equal(new[] { false, false }, Interactable(game.GodMode, game.DoubleDamage));
	}

	[Fact]
	public void RewardedVideoGivesThirtyAmmo()
	{
		var game = StartLevel(2);
		// The rewarded video adds 30 ammo to an empty weapon and resumes time. Unlike the menu's
		// rewarded ad, it leaves the unlock pref at 2.
		Do("call Gameplay_Script_Handler StoreOpened", "call Gameplay_Script_Handler RewardedVideoShow");
		Assert.Equal(30, Weapon.ammo);
		Assert.False(game.StoreButton.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, Get(MyGameConstants.unlockedLevelPref));
	}

	[Fact]
	public void MapZoomTogglesExceptOnLevelOne()
	{
		// MapZoomed starts on for level 7, so two toggles end on. On level 1 it starts off and
		// stays off.
		var game = StartLevel(7);
		Do("call Gameplay_Script_Handler MapZoomer");
		Assert.False(game.MapZoomed.activeSelf);
		Do("call Gameplay_Script_Handler MapZoomer");
		Assert.True(game.MapZoomed.activeSelf);
		Restart(1);
		Do("call Gameplay_Script_Handler MapZoomer");
		Assert.False(Game.MapZoomed.activeSelf);
	}

	[Fact]
	public void RatingOpensTheRatePageOrTheFeedbackMail()
	{
		var game = StartLevel(7);
		// Rate logs the rate URL, Dislike logs a mailto to the feedback address, and Not now
		// closes the dialog with the level complete window showing.
		var log = Do("call Gameplay_Script_Handler rateUSButton", "call Gameplay_Script_Handler DislikeButton", "call Gameplay_Script_Handler not_now_rate");
		Assert.Contains("Open URL: " + ConsoliAds.Instance.RateUsURL(), log);
		Assert.Contains("Open URL: mailto:" + ConsoliGSSUtills.feedbackEmail, log);
		Assert.False(game.rate_us_dialoug.activeSelf);
		Assert.True(game.level_complete.activeSelf);
	}

	[Fact]
	public void CashStartsAtTenThenKeepsWhatIsSetAndAddsToIt()
	{
		// On fresh prefs cash reads 10 and that value is written to the pref. SetCash replaces it
		// and AddCash adds to it, so 25 plus 40 gives 65.
		Assert.EndsWith("10\n", Do("call MyGameConstants getCash"));
		Assert.Equal(10, Get(MyGameConstants.cashPref));
		Do("call MyGameConstants SetCash 25");
		Assert.Equal(25, MyGameConstants.getCash());
		Do("call MyGameConstants AddCash 40");
		Assert.Equal(65, MyGameConstants.getCash());
	}
}
