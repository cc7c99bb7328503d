/*
 * Holds the PlayerPrefs key names shared across the game, a few static runtime flags, and helpers
 * that read, set and add to the stored cash total. getCash seeds the starting amount the first
 * time it runs.
 */
using UnityEngine;

public class MyGameConstants
{

	public static string isFirstTime = "isFirstTime";
	public static string IsfirsttimeReward = "IsfirsttimeReward";
	public static string robot1 = "robot1";
	public static string robot2 = "robot2";
	public static string robot3 = "robot3";
	public static string robot4 = "robot4";
	public static string robot5 = "robot5";

	public static string ratePref = "rateDialoug_show";
	public static string weaponsPref = "Weapons";
	public static string characterSelection = "characterSelection";
	public static string currentLevelPref = "SelectedLevelPrefs";
	public static string unlockedLevelPref = "UnlockedLevelsPrefs";
	public static string fxVolume = "savedVolume";
	public static string musicVolume = "savedMusicVolume";
	public static string healthFactor = "HealthmultiplyFactor";
	public static string gernadesQuantity = "GernadesGiven";
	public static string cashPref = "cashEarned";
	public static string defaultCash = "DefaultCash";

	public static string GodMode = "GodMode";
	public static string DoubleDamage = "DoubleDamage";

	public static string XP = "XP";

	public static string characterPrefs = "characterPrefs";
	public static string RobotSelectionFirstTime = "RobotSelectionFirstTime";
	public static string prev_robot = "robot";
    public static string totalCoinsEarned = "totalCoinsEarned";

    public static int cash;

	public static bool isWatchVideoLevel;

	public static bool PlayLevel;

	public static int currentRobot = 0;

	public static bool addCoins;



	public static int getCash( )
	{
		// The defaultCash marker tells the first call apart from later ones. The first call stores
		// 10 and sets the marker, and every later call returns the saved value.
		if( PlayerPrefs.GetInt ( defaultCash,0 ) == 1 )
		{
			cash  = PlayerPrefs.GetInt ( cashPref );
			return cash;
		}
		else
		{
			PlayerPrefs.SetInt ( defaultCash , 1 );
			cash = 10;
			PlayerPrefs.SetInt (cashPref, cash );
			return cash;
		}
	}

	/// <summary>
	/// Writes only the pref; the static cash field catches up on the next getCash.
	/// </summary>
	public static void SetCash( int cashParam)
	{
		PlayerPrefs.SetInt (cashPref, cashParam );
	}

	public static void AddCash( int  cashParam)
	{
		// A missing cash key reads 0, so adding 5 to a fresh save stores 5 without the starting
		// 10.
		PlayerPrefs.SetInt (cashPref, PlayerPrefs.GetInt (cashPref) + cashParam );
	}

}
