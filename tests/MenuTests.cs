/*
 * Exercises the main menu scene through the same harness, mostly without starting a level. Each
 * fact sets prefs, types calls on the menu and robot-screen handlers, and checks panels, button
 * interactability, prefs and logged URLs or ads. Store buttons and level locks are read as ordered
 * arrays, so each expected array lists one entry per button. Purchases are granted by calling
 * PurchaseSuccessful directly with a SKU's ID, while the typed store buttons print cancellations.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Six flags, one per store button. In these tests, index 0 follows GodMode, 1 Double Damage, 2
	/// all levels unlocked and 3 removed ads. The last two stay on until all five robots are owned.
	/// </summary>
	static bool[] StoreButtons() => Interactable(InAppsPreferencesHandler.InappsInstance.StoreButtons);
	/// <summary>
	/// True where a level button's lock child is showing. Index i is level i+1, so with 2 unlocked
	/// the first two entries are false.
	/// </summary>
	static bool[] Locks() => Menu.level.Select(l => l.transform.GetChild(0).gameObject.activeSelf).ToArray();

	[Fact]
	public void OpeningPlaysMenuMusicShowsLoadingAndTakesTheStoreFlagsPrivacy()
	{
		// At 4.9 seconds loading is still up. By then the menu has set the second privacy link and
		// its sprite, hidden the about-us buttons and shown Remove Ads. By 5.1 seconds loading is
		// gone.
		var log = Do("wait 4.9");
		Assert.Contains("Music plays mmSound", log);
		Assert.True(Menu.loadingScreenObject.activeSelf);
		Assert.Equal("https://example.com/privacy-policy-2", Menu.currentPrivacyLink);
		Assert.Equal("privacy2", Menu.privacyButton.GetComponent<Image>().sprite.name);
		Assert.DoesNotContain(Menu.aboutUsDialoug_InteractiveButtons, button => button.activeSelf);
		Assert.True(Menu.RemoveAdsButton.activeSelf);
		Do("wait 0.2");
		Assert.False(Menu.loadingScreenObject.activeSelf);
	}

	[Fact]
	public void AboutUsOpensWithItsTextAndCloses()
	{
		Do("call Menus_Script_Handler aboutUsDialoug true");
		Assert.Equal(Menu.aboutUs_text, Find("aboutUs_Text_UI").GetComponent<Text>().text);
		Do("call Menus_Script_Handler aboutUsDialoug false");
		Assert.Null(Find("aboutUs_Dialoug"));
	}

	[Fact]
	public void SettingsSetTheQualityAndSwapTheSprites()
	{
		Do("call Menus_Script_Handler settingsDialoug true");
		Assert.True(Menu.settings_Dialoug.activeSelf);
		// Choices 1, 2 and 3 map to quality levels 1, 3 and 5, and only the chosen button shows
		// its _ON sprite.
		foreach (var (choice, level, on) in new[] { (1, 1, "low"), (2, 3, "medium"), (3, 5, "high") })
		{
			Do("call Menus_Script_Handler changeQuality_Settings " + choice);
			Assert.Equal(level, QualitySettings.GetQualityLevel());
			Assert.Equal(new[] { "low", "medium", "high" }.Select(b => b + "Button" + (b == on ? "_ON" : "_OFF")),
				new[] { Menu.lowButton, Menu.mediumButton, Menu.highButton }.Select(button => button.sprite.name));
		}
		Do("call Menus_Script_Handler settingsDialoug false");
		Assert.False(Menu.settings_Dialoug.activeSelf);
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		// Each button method is paired by position with the URL expected in the log.
		var log = Do(new[] { "rateUSButton", "moreAppsButton", "visitFacebook", "visitYoutube", "visitTwitter", "visitGooglePlus", "privacyButton_Click" }
			.Select(method => "call Menus_Script_Handler " + method).ToArray());
		foreach (var url in new[] { ConsoliAds.Instance.RateUsURL(), ConsoliAds.Instance.MoreFunURL(), Menu.fb_Link, Menu.youTube_Link, Menu.twitterLink, Menu.gPlus_Link, Menu.currentPrivacyLink })
		{
			Assert.Contains("Open URL: " + url, log);
		}
	}

	[Fact]
	public void StoreOpensWithOwnedItemsNotInteractableAndInitialisesTheStore()
	{
		// With GodMode owned, its button opens non-interactable and the other five stay on.
		Set(MyGameConstants.GodMode, 1);
		var log = Do("wait 0.02", "call Menus_Script_Handler StoreDialoug true", "call Menus_Script_Handler loadStore");
		Assert.True(Menu.StoreDialouge.activeSelf);
		Assert.Equal(new[] { false, true, true, true, true, true }, StoreButtons());
		Assert.Contains("store initialised", log);
		Do("call Menus_Script_Handler StoreDialoug false");
		Assert.False(Menu.StoreDialouge.activeSelf);
	}

	[Fact]
	public void StoreButtonsLockOnlyWhatIsOwnedInFull()
	{
		// All levels plus robots 1 to 4 lock only the level button. Owning robot 5 as well locks
		// the last two buttons, and Double Damage and removed ads lock theirs, while GodMode, not
		// owned, stays on. StoreButtonChecker runs again because these prefs changed after the
		// menu had started.
		Set(MyGameConstants.unlockedLevelPref, 10);
		for (int robot = 1; robot <= 4; robot++)
		{
			Set("robot" + robot, 1);
		}
		Do("wait 0.02");
		Assert.Equal(new[] { true, true, false, true, true, true }, StoreButtons());
		Set(MyGameConstants.DoubleDamage, 1);
		Set(MyGameConstants.robot5, 1);
		ConsoliGSSUtills.removeAds();
		InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
		Assert.Equal(new[] { true, false, false, false, false, false }, StoreButtons());
	}

	[Fact]
	public void MenuPurchasesAreRefusedAndRestoreRestoresNothing()
	{
		// Every typed store button prints its cancellation, and restore finds nothing. A sum of 0
		// over the five prefs shows none of them was set.
		var log = Do(new[] { "RemoveAdsButtonPressed", "unlockAllButtonPressed", "GodModePressed", "DoubleDamagePressed", "TwelveThousandCoins", "TwentyFiveThousandCoins",
			"ThirtySevenThousandCoins", "FiftyThreeThousandCoins", "SixtyFiveThousandCoins", "UnlockEverything", "RestoreButtonClick" }
			.Select(method => "call Menus_Script_Handler " + method).Append("call Menus_Script_Handler PurchaseSuccessful " + Id(5)).ToArray());
		foreach (var item in new[] { "Remove Ads", "Unlock All(Levels)", "GodMode", "Double Damage", "Twelve Thousand", "twenty five Thousand", "Thirty Seven Thousand",
			"Fifty Three Thousand", "Sixty Five Thousand", "UnlockEverything" })
		{
			Assert.Contains($"# {item} InApp Canceled #", log);
		}
		Assert.Contains("nothing to restore", log);
		Assert.False(ConsoliGSSUtills.areAdsRemoved());
		Assert.Equal(0, Get(MyGameConstants.GodMode) + Get(MyGameConstants.DoubleDamage) + Get(MyGameConstants.XP) + Get(MyGameConstants.unlockedLevelPref) + Get(MyGameConstants.robot1));
	}

	[Fact]
	public void EachMenuPurchaseGrantsItsItemOncePaid()
	{
		// Opening the robot screen first lets its coin text be checked after the coin packs.
		Do("wait 0.02", "call Menus_Script_Handler playButton_new");
		Menu.PurchaseSuccessful(Id(0));
		Assert.True(ConsoliGSSUtills.areAdsRemoved());
		Assert.False(Menu.RemoveAdsButton.activeSelf);
		Menu.PurchaseSuccessful(Id(5));
		Menu.PurchaseSuccessful(Id(6));
		Assert.Equal((1, 1), (Get(MyGameConstants.GodMode), Get(MyGameConstants.DoubleDamage)));
		// XP starts at 0, so the packs add 12000, 25000, 37000, 53000 and 65000 for 192000. That
		// total is also the total-earned pref and the robot screen's coin text.
		foreach (var (sku, coins) in new[] { (8, 12000), (9, 25000), (10, 37000), (11, 53000), (12, 65000) })
		{
			int before = Get(MyGameConstants.XP);
			Menu.PurchaseSuccessful(Id(sku));
			Assert.Equal(before + coins, Get(MyGameConstants.XP));
		}
		Assert.Equal(192000, Get(MyGameConstants.totalCoinsEarned));
		Assert.Equal("192000", Robots.CoinsText.text);
		// SKU 1 unlocks all ten levels and leaves only the two robot buttons interactable. SKU 13
		// then owns all five robots and hides the unlock-all button.
		Menu.PurchaseSuccessful(Id(1));
		Assert.Equal(10, Get(MyGameConstants.unlockedLevelPref));
		Assert.DoesNotContain(true, Locks());
		Assert.Equal(new[] { false, false, false, false, true, true }, StoreButtons());
		Menu.PurchaseSuccessful(Id(13));
		Assert.Equal(5, new[] { MyGameConstants.robot1, MyGameConstants.robot2, MyGameConstants.robot3, MyGameConstants.robot4, MyGameConstants.robot5 }.Sum(Get));
		Assert.False(Robots.UnlockAllButton.activeSelf);
		Assert.DoesNotContain(true, StoreButtons());
	}

	[Fact]
	public void RobotScreenSwitchesUnlocksAndGoesOnToTheLevels()
	{
		// Robot 3, owned and saved as the choice, shows first. Switching to locked robot 1 shows
		// its 22000 price without changing the saved choice. Unlocking spends the price, 30000
		// minus 22000 leaving 8000, and saves robot 1 as the choice.
		Set(MyGameConstants.XP, 30000);
		Set(MyGameConstants.robot3, 1);
		Set(MyGameConstants.characterPrefs, 3);
		Do("wait 0.02", "call Menus_Script_Handler playButton_new");
		Assert.False(Menu.main_menu_screen.activeSelf);
		Assert.True(Robots.Robots[3].activeInHierarchy);
		Assert.Equal("30000", Robots.CoinsText.text);
		Do("call RobotSelectionHandler SwitchButtons 1");
		Assert.Equal(new[] { false, true, false, false, false, false }, Robots.Robots.Select(r => r.activeSelf));
		Assert.True(Robots.UnlockButton.activeSelf);
		Assert.False(Robots.PlayButton.activeSelf);
		Assert.Equal("22000", Robots.PriceText.text);
		Assert.Equal(3, Get(MyGameConstants.characterPrefs));
		Do("call RobotSelectionHandler UnlockRobot");
		Assert.Equal((8000, 1, 1), (Get(MyGameConstants.XP), Get(MyGameConstants.robot1), Get(MyGameConstants.characterPrefs)));
		Assert.Equal("8000", Robots.CoinsText.text);
		Assert.True(Robots.PlayButton.activeSelf);
		// isFirstTime is not set here, and play shows the story before the level selection. Its
		// OK, pressed after 1.2 seconds, opens the level selection.
		Do("call Menus_Script_Handler playButton", "wait 0.5");
		Assert.True(Menu.GameStoryObject.activeSelf);
		Assert.False(Menu.level_selection.activeSelf);
		Do("wait 0.7", "call Menus_Script_Handler GameStoryOkButtonPressed");
		Assert.True(Menu.level_selection.activeSelf);
		Assert.False(Menu.GameStoryObject.activeSelf);
	}

	[Fact]
	public void UnlockingARobotWithoutEnoughCoinsSpendsNothing()
	{
		// 21999 is one coin short of robot 1's 22000 price, so the unlock shows the warning and
		// changes no pref.
		Set(MyGameConstants.XP, 21999);
		Do("wait 0.02", "call Menus_Script_Handler playButton_new", "call RobotSelectionHandler SwitchButtons 1", "call RobotSelectionHandler UnlockRobot");
		Assert.True(Robots.NotEnoughCoins.activeSelf);
		Assert.Equal((21999, 0, 0), (Get(MyGameConstants.XP), Get(MyGameConstants.robot1), Get(MyGameConstants.characterPrefs)));
	}

	[Fact]
	public void LevelSelectionPlaysOnlyUnlockedLevelsAndEscapeGoesBack()
	{
		// Two levels unlocked leave levels 3 to 10 locked and open the unlock-everything offer.
		Set(MyGameConstants.unlockedLevelPref, 2);
		Set(MyGameConstants.isFirstTime, 1);
		Do("call Menus_Script_Handler playButton", "wait 0.2");
		Assert.Equal(new[] { false, false, true, true, true, true, true, true, true, true }, Locks());
		Assert.True(Menu.UnlockEverything_Dialogue.activeSelf);
		// The first Escape goes from the level selection back to the main menu without the exit
		// ad. A second Escape on the main menu logs it.
		Do("call Menus_Script_Handler CloseUnlockEverythingDialogue", "key Escape", "wait 0.02");
		Assert.False(Menu.UnlockEverything_Dialogue.activeSelf);
		Assert.True(Menu.main_menu_screen.activeSelf);
		Assert.False(Menu.level_selection.activeSelf);
		Assert.DoesNotContain("Ad: exit", Do("wait 0.02"));
		Assert.Contains("Ad: exit", Do("key Escape", "wait 0.02"));
		// Level 3 is locked, so PlayLevel 3 stays in build index 1. Level 2 logs the interstitial,
		// saves 2 as the current level and loads build index 2 a frame later.
		Do("call Menus_Script_Handler playButton", "wait 0.2", "call Menus_Script_Handler PlayLevel 3", "wait 0.02");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		var log = Do("call Menus_Script_Handler PlayLevel 2");
		Assert.EndsWith("Ad: MAIN_MENU_INTER\n", log);
		Assert.True(Menu.loadingScreenObject.activeSelf);
		Assert.Equal(2, Get(MyGameConstants.currentLevelPref));
		Do("wait 0.02");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void WinningLevelTenOpensEveryLevelAndLocksTheLevelUnlockInTheStore()
	{
		StartLevel(10);
		// Level 10's kills reveal the bomb trigger, and the case completes the level. That raises
		// the unlock pref to 11 and clears every lock, the level store button, the offer and the
		// rewarded-ads button.
		Do("wait 2.1", Kill, Kill, Kill, "wait 2.1", "trigger case Player", "wait 2.1", "call Gameplay_Script_Handler next_button_pressed", "wait 0.2");
		Assert.Equal(11, Get(MyGameConstants.unlockedLevelPref));
		Assert.True(Menu.level_selection.activeSelf);
		Assert.False(StoreButtons()[2]);
		Assert.DoesNotContain(true, Locks());
		Assert.False(Menu.UnlockEverything_Dialogue.activeSelf);
		Assert.False(Menu.rewardedAdsButton.activeSelf);
	}

	[Fact]
	public void RewardedAdUnlocksTheNextLevelAndItsButtonsGoOnceAllAre()
	{
		Set(MyGameConstants.unlockedLevelPref, 8);
		Set(MyGameConstants.isFirstTime, 1);
		// Each rewarded ad unlocks one more level. Going from 8 to 9 keeps the button; going from
		// 9 to 10 hides it and the unlock-all button.
		Do("call Menus_Script_Handler playButton", "wait 0.2", "call Menus_Script_Handler showRewardedAd");
		Assert.Equal(9, Get(MyGameConstants.unlockedLevelPref));
		Assert.False(Menu.level[8].transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Menu.rewardedAdsButton.activeSelf);
		Do("call Menus_Script_Handler showRewardedAd");
		Assert.Equal(10, Get(MyGameConstants.unlockedLevelPref));
		Assert.False(Menu.rewardedAdsButton.activeSelf);
		Assert.False(Menu.unlockAllButton.activeSelf);
	}

	[Fact]
	public void BackFromGameplayOpensTheLevelSelectionAtOnce()
	{
		// Coming_From_GP set to Yes, together with isFirstTime, skips the main menu.
		PlayerPrefs.SetString("Coming_From_GP", "Yes");
		Set(MyGameConstants.isFirstTime, 1);
		Do("wait 0.2");
		Assert.True(Menu.level_selection.activeSelf);
		Assert.False(Menu.main_menu_screen.activeSelf);
		Assert.False(Menu.robotSelection.activeSelf);
	}

	[Fact]
	public void BackFromGameplayWithARobotInReachOpensTheRobotScreen()
	{
		PlayerPrefs.SetString("Coming_From_GP", "Yes");
		// characterSelection 1 opens the robot screen with its unlock-all dialog instead, and the
		// pref is reset to 0.
		Set(MyGameConstants.characterSelection, 1);
		Do("wait 0.2");
		Assert.True(Menu.robotSelection.activeSelf);
		Assert.True(Menu.unlockAllCharsDialogue.activeSelf);
		Assert.Equal(0, Get(MyGameConstants.characterSelection));
		Do("call Menus_Script_Handler CloseUnlockallCharsDialogue");
		Assert.False(Menu.unlockAllCharsDialogue.activeSelf);
	}
}
