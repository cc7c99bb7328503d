using System;
using System.IO;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one at a time, each on a fresh start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start command does, and drives it with the same typed commands.</summary>
public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Scenes.Register();
		Engine.Reset();
		Console.SetOut(output);
		Engine.Load(1);
	}

	/// <summary>Runs typed commands and returns all that the game has printed so far.</summary>
	protected string Do(params string[] commands)
	{
		foreach (var command in commands)
		{
			Commands.Run(command);
		}
		Assert.DoesNotContain("Exception", output.ToString());
		return output.ToString();
	}

	protected const string Kill = "call LevelViewModel_Handler EnemiesKilled";
	protected static Gameplay_Script_Handler Game => Gameplay_Script_Handler.gsh;
	protected static Menus_Script_Handler Menu => Menus_Script_Handler.msh;
	protected static RobotSelectionHandler Robots => RobotSelectionHandler.rsh;
	protected static vThirdPersonController Player => Game.ShooterThirdPerson.GetComponent<vThirdPersonController>();
	protected static vShooterWeapon Weapon => Game.ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>();
	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static void Set(string key, int value) => PlayerPrefs.SetInt(key, value);
	protected static int Get(string key) => PlayerPrefs.GetInt(key);
	protected static string Id(int sku) => GSSInAppPurchases.instance.SKUS[sku].ID;
	protected static bool[] Interactable(params GameObject[] buttons) => buttons.Select(b => b.GetComponent<Button>().interactable).ToArray();

	/// <summary>Picks the robot on the robot screen and plays level n from the level selection; one frame of it has run.</summary>
	protected Gameplay_Script_Handler StartLevel(int n, int robot = 0)
	{
		Set(MyGameConstants.unlockedLevelPref, n);
		Set(MyGameConstants.isFirstTime, 1);
		Set("robot" + robot, 1);
		Do("wait 0.02", "call Menus_Script_Handler playButton_new", "call RobotSelectionHandler SwitchButtons " + robot,
			"call Menus_Script_Handler playButton", "wait 0.2", "call Menus_Script_Handler PlayLevel " + n, "wait 0.04");
		return Game;
	}

	/// <summary>Level 1 after the helicopter has landed.</summary>
	protected Gameplay_Script_Handler Land(int robot = 0)
	{
		StartLevel(1, robot);
		Do("wait 2.1", "call Gameplay_Script_Handler Ok_dailoug_pressed", "trigger LandingTrigger Heli", "wait 1.2");
		return Game;
	}

	protected void Restart(int level)
	{
		Set(MyGameConstants.currentLevelPref, level);
		Do("call Gameplay_Script_Handler restart_game_play", "wait 0.04");
	}
}
