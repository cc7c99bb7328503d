/*
 * Shows one robot at a time and swaps the play and unlock buttons by ownership. A robot counts as
 * owned when its pref is 1, and only an owned robot is saved as the chosen character, so viewing a
 * locked one keeps the last owned choice. UnlockRobot deducts the price and sets the pref, then
 * reruns SwitchButtons, which now finds the robot owned and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotSelectionHandler : MonoBehaviour
{
	// The menu's robot screen: robot 0 is always owned, robots 1-5 are bought with coins (the saved XP).
	public static RobotSelectionHandler rsh;
	public int currentRobot;

	public GameObject[] Robots;
	public int[] RobotPrices = { 0, 22000, 31000, 50000, 62000, 74000 };
	public GameObject PlayButton;
	public GameObject UnlockButton;
	public Text PriceText;
	public Text CoinsText;
	public GameObject UnlockAllButton;
	public GameObject NotEnoughCoins;

	private readonly string[] robotPrefs = { null, MyGameConstants.robot1, MyGameConstants.robot2, MyGameConstants.robot3, MyGameConstants.robot4, MyGameConstants.robot5 };

	private void Awake()
	{
		rsh = this;
	}

	public void OntoSpecificCharacter()
	{
		SwitchButtons(PlayerPrefs.GetInt(MyGameConstants.characterPrefs, 0));
		SetTotalCoins();
	}

	public void SwitchButtons(int robot)
	{
		currentRobot = robot;
		for (int i = 0; i < Robots.Length; i++)
		{
			Robots[i].SetActive(i == robot);
		}
		bool owned = robot == 0 || PlayerPrefs.GetInt(robotPrefs[robot], 0) == 1;
		if (owned)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterPrefs, robot);
		}
		PlayButton.SetActive(owned);
		UnlockButton.SetActive(!owned);
		NotEnoughCoins.SetActive(false);
		PriceText.text = RobotPrices[robot].ToString();
	}

	public void UnlockRobot()
	{
		int coins = PlayerPrefs.GetInt(MyGameConstants.XP, 0);
		// For example, with 25000 coins, robot 1 at 22000 unlocks and leaves 3000, while robot 2
		// at 31000 only shows NotEnoughCoins.
		if (coins < RobotPrices[currentRobot])
		{
			NotEnoughCoins.SetActive(true);
			return;
		}
		PlayerPrefs.SetInt(MyGameConstants.XP, coins - RobotPrices[currentRobot]);
		PlayerPrefs.SetInt(robotPrefs[currentRobot], 1);
		SetTotalCoins();
		SwitchButtons(currentRobot);
	}

	public void SetTotalCoins()
	{
		CoinsText.text = PlayerPrefs.GetInt(MyGameConstants.XP, 0).ToString();
	}

	public void HideUnlockAllButton()
	{
		UnlockAllButton.SetActive(false);
	}
}
