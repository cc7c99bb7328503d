/*
 * Builds both scenes from empty GameObjects and hands the two builders to Engine. Each builder
 * runs while Engine is building, so no component is woken until the builder returns, and every
 * field set after an Add is in place by Awake. Fields that need a certain parent, component or
 * name are wired explicitly. Fill then gives each remaining public GameObject, Text, Image,
 * Button, Sprite or AudioClip field an object named after the field. Under runs after Fill to move
 * Fill's objects into the screens that hold them.
 */
using System.Linq;
using Invector.CharacterController;
using Invector.ItemManager;
using TacticalAI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the game, put together in code with blank placeholders for art and sound: the menu (build index 1)
/// and the gameplay (build index 2). Objects start as in the game: dialogs and screens hidden until the code shows them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.Register(1, Menu);
		Engine.Register(2, Gameplay);
	}

	static void Menu()
	{
		// The sound manager is a root with the only AudioListener. When scene 1 is built again,
		// the kept first instance survives and this new copy destroys itself in Awake.
		var sound = Add<SoundManager_Script>("SoundManager", null);
		sound.gameObject.AddComponent<AudioListener>();
		// AudioSource fields are set by hand because Fill does not create that type; Fill then
		// gives the AudioClip fields blank clips.
		sound.musicSource = Add<AudioSource>("Music", sound.transform);
		sound.levelEndSource = Add<AudioSource>("LevelEndSound", sound.transform);
		sound.clickSource = Add<AudioSource>("Click", sound.transform);
		Fill(sound, sound.transform);

		var canvas = Obj("MenuCanvas", null).transform;
		var menu = Add<Menus_Script_Handler>("MenuHandler", canvas);
		menu.gssStore = true;
		// Five links and five sprites, matched by index.
		menu.privacyLinks = Enumerable.Range(1, 5).Select(i => "https://example.com/privacy-policy-" + i).ToArray();
		menu.privacyImages = Enumerable.Range(1, 5).Select(i => new Sprite("privacy" + i)).ToArray();
		// Made before Fill so that Fill skips this field; Under below moves it into the main menu
		// screen.
		menu.privacyButton = Add<Image>("privacyButton", canvas).gameObject;
		menu.aboutUs_text = "A third-person shooter: land, fight through ten levels and unlock new robots.";
		menu.fb_Link = "https://facebook.com/example";
		menu.youTube_Link = "https://youtube.com/example";
		menu.twitterLink = "https://twitter.com/example";
		menu.gPlus_Link = "https://plus.google.com/example";
		// Eleven rewards indexed by level number: level 0 gives 0, level 3 gives 3000 and level 10
		// gives 10000.
		menu.LevelRewards = Enumerable.Range(0, 11).Select(level => 1000 * level).ToArray();
		// Every field that is still null gets an object under the canvas; the names listed start
		// hidden and the rest start active.
		Fill(menu, canvas, "GameStoryObject", "loadingScreenObject", "level_selection", "inAppSheet", "aboutUs_Dialoug", "settings_Dialoug",
			"StoreDialouge", "ConsoliPrefab", "UnlockEverything_Dialogue", "unlockAllCharsDialogue", "robotSelection");
		// These calls must follow Fill, because these fields stay null until Fill creates them.
		Under(menu.main_menu_screen, menu.PlayButton, menu.RemoveAdsButton, menu.restore, menu.privacyButton, menu.aboutUsButton);
		Under(menu.level_selection, menu.levelParent, menu.unlockAllButton, menu.rewardedAdsButton);
		Under(menu.aboutUs_Dialoug, menu.aboutUs_Text_UI.gameObject);
		Under(menu.settings_Dialoug, menu.lowButton.gameObject, menu.mediumButton.gameObject, menu.highButton.gameObject);
		menu.aboutUsDialoug_InteractiveButtons = new[] { "Facebook", "Youtube", "Twitter", "GooglePlus" }
			.Select(name => Obj(name, menu.aboutUs_Dialoug.transform)).ToArray();
		// Ten level entries, Level1 to Level10, each with a Lock child; the menu has no Level0.
		for (int level = 1; level <= 10; level++)
		{
			Obj("Lock", Obj("Level" + level, menu.levelParent.transform).transform);
		}

		var inApps = Add<InAppsPreferencesHandler>("InAppsPreferences", null);
		// Six store buttons, in this order, placed under the store dialog.
		inApps.StoreButtons = new[] { "GodMode", "DoubleDamage", "UnlockAllLevels", "RemoveAds", "UnlockAllRobots", "UnlockEverything" }
			.Select(name => Add<Button>(name, menu.StoreDialouge.transform).gameObject).ToArray();

		var robots = Add<RobotSelectionHandler>("RobotSelectionHandler", canvas);
		// Six hidden robots, matching the six RobotPrices and robot prefs. NotEnoughCoins starts
		// hidden, while the buttons and texts that Fill makes start shown.
		robots.Robots = Enumerable.Range(0, 6).Select(i => Obj("Robot" + i, menu.robotSelection.transform, false)).ToArray();
		Fill(robots, menu.robotSelection.transform, "NotEnoughCoins");
	}

	static void Gameplay()
	{
		var canvas = Obj("GameCanvas", null).transform;
		var game = Add<Gameplay_Script_Handler>("GameplayHandler", null);
		// There are six players, each inactive. Each is tagged Player and has a collider, so the
		// trigger command can use one as the toucher; the AI and item manager components start
		// disabled.
		game.Players = new GameObject[6];
		game.ArmourList = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			var player = game.Players[i] = Obj("Player" + i, null, false);
			player.tag = "Player";
			player.AddComponent<BoxCollider>();
			player.AddComponent<vThirdPersonController>();
			player.AddComponent<TargetScript>().enabled = false;
			player.AddComponent<vItemManager>().enabled = false;
			// The weapon sits on a child object, not on the player itself.
			Add<vShooterWeapon>("equipPoint", player.transform);
			game.ArmourList[i] = Obj("ArmourJacket", player.transform, false);
		}

		// One sound source and one warning text are shared by every pickup.
		var sound = Add<AudioSource>("PickupSound", null);
		sound.clip = new AudioClip("pickup");
		var warning = Add<Text>("WarningText", canvas, false).gameObject;
		game.totalLevels_Parent = Obj("Levels", null);
		game.EnemiesLevelWise = new GameObject[11];
		// Levels 0 to 10 all start hidden. Level n's spawn point sits at x = 100n, for example
		// (300, 0, 10) for level 3.
		for (int n = 0; n <= 10; n++)
		{
			var level = Obj("Level" + n, game.totalLevels_Parent.transform, false).transform;
			Obj("SpawnPoint", level).transform.position = new Vector3(100 * n, 0, 10);
			// LevelOne is built before Enemies, so the helicopter becomes level 1's child 1, right
			// after SpawnPoint.
			if (n == 1)
			{
				LevelOne(level, canvas, sound.gameObject, warning);
			}
			game.EnemiesLevelWise[n] = Obj("Enemies", level);
			// Level 0 gets a spawn point and enemies but no level model.
			if (n == 0)
			{
				continue;
			}
			var model = level.gameObject.AddComponent<LevelViewModel_Handler>();
			model.objectiveText = "Level " + n + ": clear the area of enemies";
			// Level 1 gets two secondary objectives; every other level gets one.
			model.secObjective = n == 1
				? new[] { "Stay aboard until the helicopter lands", "Find health and energy before you move on" }
				: new[] { "Reach the marked target" };
			// Levels 1 to 3 have a cutscene, but the Cutscene2 and Cutscene3 objects exist only on
			// levels 2 and 3.
			model.containsCutScene = n <= 3;
			model.TotalEnemies = 3;
			model.Cutscene2 = n == 2 ? Obj("Cutscene2", level, false) : null;
			model.Cutscene3 = n == 3 ? Obj("Cutscene3", level, false) : null;
		}
		// Levels were added in order, so GetChild(n) is Level n. Levels 4, 5 and 10 get hidden
		// cases, and level 7 gets an active health pickup, map and case.
		var levels = game.totalLevels_Parent.transform;
		game.BombCutSceneTrigger = Item("case", levels.GetChild(4), false).gameObject;
		game.SecretDocument = Item("case", levels.GetChild(5), false).gameObject;
		game.BombCutsceneTrigger10 = Item("case", levels.GetChild(10), false).gameObject;
		Pickup("Health", levels.GetChild(7), sound.gameObject, warning).gameObject.AddComponent<bl_MiniMapItem>();
		Item("map", levels.GetChild(7), true);
		Item("case", levels.GetChild(7), true);

		// A hidden counter panel holding a Count text.
		game.EnemiesCounter = Obj("EnemiesCounter", canvas, false);
		Add<Text>("Count", Obj("Panel", game.EnemiesCounter.transform).transform);
		game.ShootButtons = Obj("ShootButtons", canvas);
		foreach (var name in new[] { "Fire", "Aim", "Reload" })
		{
			Obj(name, game.ShootButtons.transform);
		}
		game.GenericCutscene = Obj("GenericCutscene", null, false);
		var characters = Add<GenericCutsceneCharacter>("CutsceneCharacters", game.GenericCutscene.transform).transform;
		for (int i = 0; i < 6; i++)
		{
			Obj("Robot" + i, characters, false);
		}
		// The two buttons are set before Fill, so Fill leaves them in place.
		game.LevelFailInappScreen = Obj("LevelFailInappScreen", canvas, false);
		game.GodMode = Add<Button>("GodMode", game.LevelFailInappScreen.transform).gameObject;
		game.DoubleDamage = Add<Button>("DoubleDamage", game.LevelFailInappScreen.transform).gameObject;
		Fill(game, canvas, "objective_dailoug", "loadingScreenObject", "pause_dailoug", "level_fail", "level_complete", "rate_us_dialoug",
			"CF2Canvas", "ThirdPersonCamera", "AimCanvas", "CrossHAirCanvas", "ThirdPersonUI", "Map", "StoreDialog", "Tutorial",
			"TutorialJoystick", "InAppScreen", "RFPSInappScreen", "RFPSButtonInapp", "ShooterThirdPerson", "ArmourJacket", "Gun");
		// objectives and Xptext are Text fields that Fill has just made; these lines move them
		// into their dialogs.
		Under(game.objective_dailoug, game.objectives.gameObject);
		Under(game.level_complete, game.Xptext.gameObject);
	}

	// Level 1: the helicopter (child 1) lands on the landing zone, which brings the pickups in.
	static void LevelOne(Transform level, Transform canvas, GameObject sound, GameObject warning)
	{
		var heli = Obj("Helicopter", level);
		// Tagged Heli and given a collider, so the trigger command can name it as the toucher; its
		// Animator starts disabled.
		heli.tag = "Heli";
		heli.AddComponent<BoxCollider>();
		heli.AddComponent<Animator>().enabled = false;
		heli.AddComponent<CuTsceneHeli>();
		// The LandingTrigger component sits on its own child of LandingZone.
		var landing = Add<LandingTrigger>("LandingTrigger", Obj("LandingZone", level).transform);
		landing.FadeToBlack = Obj("FadeToBlack", canvas, false);
		// The pickups group starts hidden, and its three pickups share the level's sound and
		// warning text.
		landing.Pickups = Obj("Pickups", level, false);
		Pickup("Health", landing.Pickups.transform, sound, warning);
		Pickup("EnergyDrink", landing.Pickups.transform, sound, warning);
		Pickup("HealthShield", landing.Pickups.transform, sound, warning).gameObject.AddComponent<bl_MiniMapItem>();
		var parachute = Add<LandingParachuteChar>("ParachuteCharacters", level);
		parachute.ParachuteChar = Enumerable.Range(0, 6).Select(i => Obj("Robot" + i, parachute.transform, false)).ToArray();
	}

	static MannaScript Pickup(string tag, Transform parent, GameObject sound, GameObject warning)
	{
		// The pickup's name and its tag are the same string, for example Health.
		var pickup = Add<MannaScript>(tag, parent);
		pickup.gameObject.tag = tag;
		pickup.gameObject.AddComponent<MapMarker>();
		pickup.gameObject.AddComponent<BoxCollider>();
		Obj("Visual", pickup.transform);
		pickup.SoundManager = sound;
		pickup.WarningTextBox = warning;
		pickup.WarningTexts = new[] { "Your health is already full" };
		return pickup;
	}

	// A "map" or "case" item; touching a "case" completes the level.
	static MapAndBriefCaseHandler Item(string name, Transform parent, bool active)
	{
		var item = Add<MapAndBriefCaseHandler>(name, parent, active);
		item.gameObject.AddComponent<MapMarker>();
		item.gameObject.AddComponent<bl_MiniMapItem>();
		item.gameObject.AddComponent<BoxCollider>();
		item.gameObject.AddComponent<MeshRenderer>();
		// Both arrow fields hold the same child, for example caseArrow for a case.
		item.ArrowBrief = item.ArrowMap = Obj(name + "Arrow", item.transform);
		return item;
	}

	/// <summary>
	/// A new GameObject starts as a root, and SetParent(null) leaves it a root. While a scene is
	/// building, SetActive only records the flag.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The component is added even to a hidden object; it is woken when the object first becomes
	/// active in the hierarchy.
	/// </summary>
	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

	static void Under(GameObject parent, params GameObject[] children)
	{
		// While a scene is building, reparenting triggers no lifecycle calls, because Switched
		// returns early.
		foreach (var child in children)
		{
			child.transform.SetParent(parent.transform);
		}
	}

	// Gives each unset GameObject, Text, Image or Button field an object named after it (hidden when its name is
	// listed), and each unset Sprite or AudioClip field a blank placeholder of that name.
	static void Fill(object script, Transform parent, params string[] hidden)
	{
		// Only public instance fields are filled; private and static fields are left alone.
		foreach (var field in script.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
		{
			// Fields already set, either by a script's initialiser or by the code above, are kept.
			if (field.GetValue(script) != null)
			{
				continue;
			}
			var type = field.FieldType;
			string name = field.Name;
			// A field of any other type gets null, which is the value it already had. For example,
			// level_fail is in the gameplay hidden list, so it becomes a hidden object named
			// level_fail; Text, Image and Button objects always start shown.
			field.SetValue(script,
				type == typeof(GameObject) ? Obj(name, parent, !hidden.Contains(name))
				: type == typeof(Text) ? Add<Text>(name, parent)
				: type == typeof(Image) ? Add<Image>(name, parent)
				: type == typeof(Button) ? Add<Button>(name, parent)
				: type == typeof(Sprite) ? new Sprite(name)
				: type == typeof(AudioClip) ? new AudioClip(name)
				: null);
		}
	}
}
