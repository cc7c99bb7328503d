/*
 * Drives one gameplay scene from level load to the result screen. Awake reads the saved level and
 * character from PlayerPrefs, gathers the level roots under totalLevels_Parent and activates the
 * chosen one. Start places the player and sets health and controls for that level. A loading
 * screen then shows the objective dialog or the level's cutscene. Kill counts, cutscenes and store
 * purchases feed into the complete and fail dialogs, which a shared flag lets run only once.
 * Time.timeScale is pushed near zero for pauses, the store and result screens, and put back to 1
 * on resume, purchase or scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Gameplay_Script_Handler : MonoBehaviour, IGSSInAppPurchases
{
	[Header("### Objective Screen ###")]
	public GameObject objective_dailoug;
	public Text objectives;
	/// <summary>
	/// Set when the primary objective is shown, and nothing in this class clears it, so after that
	/// every OK press on the objective dialog hides the gameplay buttons for two seconds.
	/// </summary>
	public bool showingPrimaryObjectives;

	[Header("### Assign Gameplay Button ###")]
	public GameObject gp_1;
	public GameObject gp_2;
	public GameObject gp_3;
	public GameObject BombCutSceneTrigger;
	public GameObject BombCutsceneTrigger10;
		
	[Header("### Loading Screen ###")]
	public GameObject loadingScreenObject;

	[Header("### Level Paused Dialoug ###")]
	public GameObject pause_dailoug;

	[Header("### Level Failed Dialoug ###")]
	public GameObject level_fail;

	[Header("### Level Complete Dialoug ###")]
	public GameObject level_complete;
	public GameObject SecretDocument;

	[Header("### Total Levels in Scene ###")]
	[Header("-- No need to assign levels here automatically assigned on runtime --")]
	[SerializeField] private GameObject [] totalLevels;
	public GameObject totalLevels_Parent;
	/// <summary>
	/// Indexed by level number; Start hides the entry one second after load and Ok_dailoug_pressed
	/// shows it again.
	/// </summary>
	public GameObject[] EnemiesLevelWise;
	/// <summary>
	/// Cutscene whose children Delayed_LevelComplete moves to the player's pose before playing it
	/// on levels 3, 6 and 8.
	/// </summary>
	public GameObject GenericCutscene;

	[Header("### Other Gameplay Variables ###")]
	public bool level_complete_or_fail_event;
	/// <summary>
	/// Lets showAds run its interstitial at most once per scene load.
	/// </summary>
	public bool displayAdsOnce;

	/// <summary>
	/// Inspector triggers: LateUpdate clears each one and opens its dialog, which allows testing
	/// without playing the level.
	/// </summary>
	public bool level_complete_test;
	public bool level_fail_test;

	public GameObject rate_us_dialoug;

	/// <summary>
	/// The level being played and the highest unlocked level, both read from PlayerPrefs with a
	/// default of 1.
	/// </summary>
	public int selectedLevel_Prefs, unlockedLevel_Prefs;

	/// <summary>
	/// Static handle set in Awake so other scripts can reach the active handler.
	/// </summary>
	public static Gameplay_Script_Handler gsh;
	public GameObject CF2Canvas;
	public GameObject ShooterThirdPerson;
	public GameObject ThirdPersonCamera;
	public GameObject AimCanvas;
	public GameObject CrossHAirCanvas;
	public GameObject ThirdPersonUI;
	public GameObject ShootButtons;
	public GameObject ActionButtons;
	public GameObject JumpButton;
	public GameObject Joystick;
	public GameObject WalkButton;
	public GameObject SprintRFPS;
	public GameObject EnemiesCounter;
	public GameObject Map;
	public GameObject Gun;
	public GameObject StoreDialog;
	public GameObject FreezeSprintButton;
	public bool SprintLockedChecker;
	public bool IsFreezed;
	public bool IsWalk;
	public bool IsSprintRFPs;
	public vShooterWeapon Weapon;
	public GameObject Tutorial;
	public GameObject TutorialJoystick;
	public GameObject InAppScreen;
	public GameObject StoreButton;
	public GameObject ArmourBodyMeshes;
	public GameObject ArmourJacket;
	public GameObject MapZoomed;
	public bool ZoomMap;
	public bool UnZoomMap;

	/// <summary>
	/// XP total loaded by XpCalculate; next_button_pressed compares it against the robot unlock
	/// thresholds.
	/// </summary>
	public int xp;
	public Text Xptext;

	public int DummyCharNumGP;
	/// <summary>
	/// Player and armour variants, both indexed by the saved character number in Awake.
	/// </summary>
	public GameObject[] Players;
	public GameObject[] ArmourList;
	public GameObject RFPSInappScreen;
	public GameObject LevelFailInappScreen;

	public GameObject GodMode;
	public GameObject DoubleDamage;

	public GameObject RFPSButtonInapp;

	/// <summary>
	/// Runs before Start. It picks the player, fills totalLevels, reads the level prefs, activates
	/// the level root and starts the loading screen. Start and every later method read
	/// selectedLevel_Prefs and totalLevels from here.
	/// </summary>
	private void Awake ()
	{
		// The saved character number picks both the player object and its matching armour, with 0
		// when nothing is saved.
		ShooterThirdPerson = Players[PlayerPrefs.GetInt(MyGameConstants.characterPrefs)];
		ArmourJacket = ArmourList[PlayerPrefs.GetInt(MyGameConstants.characterPrefs)];
		gsh = this;

		PlayerPrefs.SetInt("Coming_From_OtherScene", 1);

		// Sized from the parent's current child count, so adding a level only needs a new child
		// under totalLevels_Parent.
		totalLevels = new GameObject [totalLevels_Parent.transform.childCount];

		for (int i = 0; i < totalLevels_Parent.transform.childCount; i++)
		{
			totalLevels [i] = totalLevels_Parent.transform.GetChild(i).gameObject;
		}

		//Attaching Audio Listener on root scene.
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
			SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = true;
		}

		//Getting current Selected Level Number.
		selectedLevel_Prefs = PlayerPrefs.GetInt (MyGameConstants.currentLevelPref, 1);

		Debug.Log ("Hide Banner and Log Screen Event Call Sent");

		ConsoliGSSUtills.hideBanner();
		CustomAnalytics.logLevelStarted("LevelsMode", "LevelNO", selectedLevel_Prefs.ToString());

		//Getting current Un-Unlocked Level Number.
		unlockedLevel_Prefs = PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1);

		// Reset so the scene never begins with the near-zero or slowed time scale that pauses and
		// cutscenes set.
		Time.timeScale = 1;

		//Enabling Chart Boast Image on LevelFail/Complete Dialoug.
		PlayerPrefs.SetInt ("ChartBoastPart", 1);

		//Loading next level from Hirarchy Base.
		if (selectedLevel_Prefs <= totalLevels.Length)
			loadNextLevel (selectedLevel_Prefs);
		// Level 1 has no zoomed map; MapZoomer and Ok_dailoug_pressed also skip it.
		if (selectedLevel_Prefs == 1)
		{
			MapZoomed.SetActive(false);
		}
		//Loading Screen Active Coroutine.
		StartCoroutine (loadScreenDisplay ());
	}

	/// <summary>
	/// Subscribes only while this component is enabled, so a rewarded video grants ammo only during
	/// gameplay, and each video shown grants it again.
	/// </summary>
	void OnEnable()
	{
		ConsoliAds.onRewardedVideoAdShownEvent += GiveReward;
	}

	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdShownEvent -= GiveReward;	
	}

	/// <summary>
	/// Hides the level's enemies one second after Start. Ok_dailoug_pressed turns them back on when
	/// the player closes the objective dialog.
	/// </summary>
	IEnumerator EnemiesOff()
	{
		yield return new WaitForSeconds(1f);
		EnemiesLevelWise[selectedLevel_Prefs].SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		// Per-level setup. Each level branch moves the player to child 0 of its level root, the
		// spawn point, and sets max health and which control groups are visible. Levels 3, 4, 6, 8
		// and 10 get the joystick, the shooting store button and the targeting and item
		// components. Levels 2, 5, 7 and 9 hide the shoot buttons and the joystick. Level 1 does
		// not call ButtonActivations, so its player and HUD keep their scene state. Above 10 only
		// EnemiesOff runs.
		if(selectedLevel_Prefs == 1)
		{
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			Joystick.SetActive(false);
			FreezeSprintButton.SetActive(false);
			WalkButton.SetActive(false);
		}
		// This is a separate if rather than an else-if of the level 1 check, but the two values
		// exclude each other, so at most one branch runs.
		if(selectedLevel_Prefs == 2)
		{
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 400;
			ButtonActivations();
			Joystick.SetActive(false);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			ShootButtons.SetActive(false);
			// Child 2 of the shoot button group is hidden on its own as well, so it stays off if
			// the group is switched on again.
			ShootButtons.transform.GetChild(2).gameObject.SetActive(false);
		}
		else if(selectedLevel_Prefs == 3)
		{
			RFPSButtonInapp.SetActive(true);
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 350;
			// The weapon is looked up after a delay, so Weapon holds its inspector value for the
			// first two seconds.
			StartCoroutine(ReferencingCurrentWeapon());
			ButtonActivations();
			Joystick.SetActive(true);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			Debug.Log("Here Too");
			ShooterThirdPerson.GetComponent<TacticalAI.TargetScript>().enabled = true;
			ShooterThirdPerson.GetComponent<Invector.ItemManager.vItemManager>().enabled = true;
		}
		else if(selectedLevel_Prefs == 4)
		{
			RFPSButtonInapp.SetActive(true);
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 300;
			StartCoroutine(ReferencingCurrentWeapon());
			ButtonActivations();
			Joystick.SetActive(true);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			Debug.Log("Here Too");
			ShooterThirdPerson.GetComponent<TacticalAI.TargetScript>().enabled = true;
			ShooterThirdPerson.GetComponent<Invector.ItemManager.vItemManager>().enabled = true;
		}
		else if(selectedLevel_Prefs == 5)
		{
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 380;
			ButtonActivations();
			Joystick.SetActive(false);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ShootButtons.SetActive(false);
			ActionButtons.SetActive(false);
			ShootButtons.transform.GetChild(2).gameObject.SetActive(false);
		}
		else if(selectedLevel_Prefs == 6)
		{
			RFPSButtonInapp.SetActive(true);
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 350;
			StartCoroutine(ReferencingCurrentWeapon());
			ButtonActivations();
			Joystick.SetActive(true);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			Debug.Log("Here Too");
			ShooterThirdPerson.GetComponent<TacticalAI.TargetScript>().enabled = true;
			ShooterThirdPerson.GetComponent<Invector.ItemManager.vItemManager>().enabled = true;
		}
		else if(selectedLevel_Prefs == 7)
		{
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 320;
			ButtonActivations();
			Joystick.SetActive(false);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ShootButtons.SetActive(false);
			ActionButtons.SetActive(false);
			ShootButtons.transform.GetChild(2).gameObject.SetActive(false);
		}
		else if(selectedLevel_Prefs == 8)
		{
			RFPSButtonInapp.SetActive(true);
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 270;
			StartCoroutine(ReferencingCurrentWeapon());
			ButtonActivations();
			Joystick.SetActive(true);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			Debug.Log("Here Too");
			ShooterThirdPerson.GetComponent<TacticalAI.TargetScript>().enabled = true;
			ShooterThirdPerson.GetComponent<Invector.ItemManager.vItemManager>().enabled = true;
		}
		else if(selectedLevel_Prefs == 9)
		{
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 340;
			ButtonActivations();
			Joystick.SetActive(false);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ShootButtons.SetActive(false);
			ActionButtons.SetActive(false);
			ShootButtons.transform.GetChild(2).gameObject.SetActive(false);
		}
		else if(selectedLevel_Prefs == 10)
		{
			RFPSButtonInapp.SetActive(true);
			ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 330;
			StartCoroutine(ReferencingCurrentWeapon());
			ButtonActivations();
			Joystick.SetActive(true);
			ShooterThirdPerson.transform.position = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.position;
			ShooterThirdPerson.transform.rotation = totalLevels_Parent.transform.GetChild(selectedLevel_Prefs).GetChild(0).transform.rotation;
			ActionButtons.SetActive(false);
			Debug.Log("Here Too");
			ShooterThirdPerson.GetComponent<TacticalAI.TargetScript>().enabled = true;
			ShooterThirdPerson.GetComponent<Invector.ItemManager.vItemManager>().enabled = true;
		}
		// Runs for every level, including ones with no branch above.
		StartCoroutine(EnemiesOff());
	}

	/// <summary>
	/// After two scaled seconds, finds the object named equipPoint and takes the first
	/// vShooterWeapon under it. It throws if nothing by that name is active then.
	/// </summary>
	IEnumerator ReferencingCurrentWeapon()
	{
		yield return new WaitForSeconds(2f);
		Gun = GameObject.Find("equipPoint");
		Weapon = Gun.GetComponentInChildren<vShooterWeapon>();
	}

	/// <summary>
	/// Toggles the enlarged map. It does nothing on level 1, which has no zoomed map.
	/// </summary>
	public void MapZoomer()
	{
		if(selectedLevel_Prefs != 1)
		{
			if(MapZoomed.activeInHierarchy == true)
			{
				MapZoomed.SetActive(false);
			}

			else if(MapZoomed.activeInHierarchy == false)
			{
				MapZoomed.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Turns on the player, camera, aim and crosshair canvases, HUD, enemy counter and map; Start
	/// calls it for levels 2 to 10.
	/// </summary>
	public void ButtonActivations()
	{
		Debug.Log("Here");
		CF2Canvas.SetActive(true);
		ShooterThirdPerson.SetActive(true);
		ThirdPersonCamera.SetActive(true);
		AimCanvas.SetActive(true);
		CrossHAirCanvas.SetActive(true);
		ThirdPersonUI.SetActive(true);
		EnemiesCounter.SetActive(true);
		Map.SetActive(true);
	}

	/// <summary>
	/// Shows one level root by index; Awake only calls it when the saved level is not above the
	/// number of level roots.
	/// </summary>
	void loadNextLevel (int levelNumber)
	{
		totalLevels [levelNumber].SetActive (true);
	}
	/// <summary>
	/// Reverses StoreOpened: the buttons come back and time runs at normal speed.
	/// </summary>
	public void CloseStore()
	{
		StoreDialog.SetActive(false);
		show_all_game_play_buttons();
		Time.timeScale = 1;
	}
	
	//Loading our levels for the first time / Loading Dailoug...
	IEnumerator loadScreenDisplay ()
	{
		loadingScreenObject.SetActive (true);
		yield return new WaitForSeconds (2f);
		loadingScreenObject.SetActive (false);

		if (!totalLevels [selectedLevel_Prefs].GetComponent<LevelViewModel_Handler> ().containsCutScene)
		{
			showPrimaryObjectives ();
		}
		else 
		{
			StartCoroutine (totalLevels [selectedLevel_Prefs].GetComponent<LevelViewModel_Handler> ().cutSceneInitilized ());
		}
	}

	/// <summary>
	/// Primary version: shows the level's objectiveText and marks that primary objectives are on
	/// screen.
	/// </summary>
	void initializeObjective_Text ()
	{		
		objectives.text = totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().objectiveText;
		objective_dailoug.SetActive (true);
		showingPrimaryObjectives = true;
	}

	void initializeObjective_Text (int index)
	{
		// index must lie inside the level's secObjective array.
		objectives.text = totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().secObjective[index];
		objective_dailoug.SetActive (true);
	}

	/// <summary>
	/// Gives other scripts the LevelViewModel_Handler of the level now being played.
	/// </summary>
	public LevelViewModel_Handler returnCurrentLevelViewModel ()
	{
		return totalLevels [selectedLevel_Prefs].GetComponent<LevelViewModel_Handler> ();
	}

	public void showPrimaryObjectives ()
	{
		initializeObjective_Text ();
	}

	public void showSecondaryObjectives (int index)
	{
		initializeObjective_Text (index);
	}

	// Update is called once per frame
	void LateUpdate () 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			pause_game_play ();
		}

		if (level_complete_test) 
		{
			level_complete_test = false;
			level_complete_dailoug ();
		} 
		if (level_fail_test)
		{
			level_fail_test = false;
			level_fail_dailoug ();
		}
	}

	/// <summary>
	/// For callers that want a three-second gap before the fail dialog; the shared flag still
	/// blocks it if the level was completed in the meantime.
	/// </summary>
	public IEnumerator LevelFailDelayed()
	{
		yield return new WaitForSeconds(3f);
		level_fail_dailoug ();
	}

	/// <summary>
	/// Opens the store rating page from ConsoliAds after a click sound and an analytics event.
	/// </summary>
	public void rateUSButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		CustomAnalytics.logDesignEvent("User Rated from Gameplay");
		Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
	}

	/// <summary>
	/// Logs the same analytics event as rateUSButton but opens a feedback email instead of the
	/// store page.
	/// </summary>
	public void DislikeButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		CustomAnalytics.logDesignEvent("User Rated from Gameplay");
		ConsoliGSSUtills.sendFeedbackEmail();
	}

	public void hide_all_game_play_buttons()
	{
		gp_1.SetActive (false);
		gp_2.SetActive (false);
		gp_3.SetActive (false);
	}

	public void show_all_game_play_buttons()
	{
		gp_1.SetActive(true);
		gp_2.SetActive(true);
		gp_3.SetActive (true);
	}

	/// <summary>
	/// Closing the objective dialog turns the level's enemies back on and hides the zoomed map on
	/// levels other than 1. It opens a tutorial on levels 1 to 3 and, after the primary objective,
	/// hides the gameplay buttons briefly.
	/// </summary>
	public void Ok_dailoug_pressed()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		
		EnemiesLevelWise[selectedLevel_Prefs].SetActive(true);

		if (selectedLevel_Prefs != 1)
		{
			MapZoomed.SetActive(false);
		}
		objective_dailoug.SetActive(false);

		// On level 1, if a cutscene exists and the player is still inactive, the helicopter
		// cutscene under child 1 of the level root is told the objective was accepted. Once the
		// player is active, the movement tutorial opens.
		if (selectedLevel_Prefs == 1)
		{
			if (totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().containsCutScene && ShooterThirdPerson.activeInHierarchy == false)
				totalLevels[selectedLevel_Prefs].GetComponent<LevelViewModel_Handler>().transform.GetChild(1).GetComponent<CuTsceneHeli>().OKObjective();
			else if(ShooterThirdPerson.activeInHierarchy == true)
				Tutorial.SetActive(true);
		}

		else if(selectedLevel_Prefs == 2)
		{
			Tutorial.SetActive(true);
		}

		else if(selectedLevel_Prefs == 3)
		{
			TutorialJoystick.SetActive(true);
		}

		if (showingPrimaryObjectives)
		{
			StartCoroutine (disable_game_play_buttons_on_start (2f));
		}
	}

	/// <summary>
	/// Uses scaled time, so a near-zero time scale set during the wait holds the buttons hidden
	/// until time runs again.
	/// </summary>
	IEnumerator disable_game_play_buttons_on_start (float disable_time)
	{
		hide_all_game_play_buttons();
		yield return new WaitForSeconds (disable_time);
		show_all_game_play_buttons ();
	}

	/// <summary>
	/// Pauses for the store: stops music, hides controls and nearly freezes time. Time near zero
	/// rather than zero keeps the scaled clock barely moving, and CloseStore or a purchase button
	/// restores it.
	/// </summary>
	public void StoreOpened()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Stop();
		}
		hide_all_game_play_buttons();
		Time.timeScale = 0.0000001f;
		StoreDialog.SetActive(true);
	}

	/// <summary>
	/// The pause dialog shown here is closed by resume_game_play, which also stops the delayed
	/// freeze and ad if they have not run yet.
	/// </summary>
	public void pause_game_play ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Stop ();
		}
		hide_all_game_play_buttons ();
		// The pause ad and the near-stop of time wait 1.2 seconds of scaled time (a resume before
		// then cancels both), while the pause dialog appears at once.
		StartCoroutine ("delayedTimeScaler_Pause");
		pause_dailoug.SetActive (true);

	}
	
	/// <summary>
	/// Called with the kill count. It writes "killed / total" into the enemy counter, for example
	/// "7 / 10", and acts when the two match. Levels 4, 5 and 10 do not finish on the last kill:
	/// they reveal a bomb trigger or secret document and show secondary objective 0. Every other
	/// level except 1 starts the delayed completion. Level 1 is skipped entirely.
	/// </summary>
	public void Update_Target(int killed, int total)
	{
		if(gsh.selectedLevel_Prefs != 1)
		{
			EnemiesCounter.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = killed + " / " + total;
			if(killed == total)
			{
				if(selectedLevel_Prefs != 4 && selectedLevel_Prefs != 5 && selectedLevel_Prefs != 10)
				{
					StartCoroutine (Delayed_LevelComplete ());
				}
				else if (selectedLevel_Prefs == 4)
				{
					BombCutSceneTrigger.SetActive(true);
					gsh.showSecondaryObjectives(0);
				}
				else if (selectedLevel_Prefs == 10)
				{
					BombCutsceneTrigger10.SetActive(true);
					gsh.showSecondaryObjectives(0);
				}
				else if (selectedLevel_Prefs == 5)
				{
					SecretDocument.SetActive(true);
					gsh.showSecondaryObjectives(0);
				}
			}
		}
	}

	/// <summary>
	/// Finishes the level through the same delayed path as clearing all enemies.
	/// </summary>
	public void PlayerNoPotion()
	{
		StartCoroutine(Delayed_LevelComplete());
	}

	/// <summary>
	/// On levels 3, 6 and 8 it first places every child of GenericCutscene at the player's position
	/// and rotation and plays it at half speed. The 2.2-second wait runs on scaled time, so it
	/// takes about 4.4 real seconds. Time is then set back to 1 and a further 2 seconds pass before
	/// the complete dialog.
	/// </summary>
	public IEnumerator Delayed_LevelComplete()
	{
		if(selectedLevel_Prefs == 3 || selectedLevel_Prefs == 8 || selectedLevel_Prefs == 6)
		{
			for(int i = 0; i < GenericCutscene.transform.childCount; i++)
			{
				GenericCutscene.transform.GetChild(i).transform.position = ShooterThirdPerson.transform.position;
				GenericCutscene.transform.GetChild(i).transform.rotation = ShooterThirdPerson.transform.rotation;
			}
			GenericCutscene.SetActive(true);
			Time.timeScale = 0.5f;
			yield return new WaitForSeconds(2.2f);
			Time.timeScale = 1.0f;
		}
		yield return new WaitForSeconds(2);
		Debug.Log("LevelComplete");
		FreezeSprintButton.SetActive(false);
		level_complete_dailoug();
	}

	/// <summary>
	/// Waits 1.2 scaled seconds so the pause dialog is visible while the game is still moving. It
	/// then nearly freezes time and requests the pause interstitial, ad slot 3.
	/// </summary>
	IEnumerator delayedTimeScaler_Pause()
	{
		yield return new WaitForSeconds (1.2f);
		Time.timeScale = 0.0000001f;
		Debug.Log ("Interstitial Call Sent Now Show Ad = Pause Interstitial");
		ConsoliGSSUtills.showAd (3);
	}

	/// <summary>
	/// Cancels the pending pause coroutine by the name it was started with, then restores buttons,
	/// music and normal time.
	/// </summary>
	public void resume_game_play ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		StopCoroutine ("delayedTimeScaler_Pause");
		show_all_game_play_buttons ();
		Time.timeScale = 1f;
		pause_dailoug.SetActive (false);
	}

	//**** Function for Video Inapp *************//
	public void DoubleDamagePressed()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[6].ID);
	}

	public void GodModePressed()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[5].ID);
	}
	///////////////////////////////////////////////
	
	public void restart_game_play ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	/// <summary>
	/// Opens the boost offer on failure and disables any boost already bought, judged by its
	/// PlayerPrefs flag being 1.
	/// </summary>
	public void LevelFailInappWindowActive()
	{
		LevelFailInappScreen.SetActive(true);
		if(PlayerPrefs.GetInt(MyGameConstants.GodMode, 0) == 1)
		{
			GodMode.GetComponent<Button>().interactable = false;
		}
		if(PlayerPrefs.GetInt(MyGameConstants.DoubleDamage, 0) == 1)
		{
			DoubleDamage.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Returns to the scene at build index 1 with time reset, without changing the saved level.
	/// </summary>
	public void home ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		Time.timeScale = 1;
		SceneManager.LoadScene (1);
	}

	/// <summary>
	/// Swaps the rate-us dialog for the level complete dialog.
	/// </summary>
	public void not_now_rate ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		rate_us_dialoug.SetActive (false);
		level_complete.SetActive (true);		
	}

	/// <summary>
	/// Runs once per scene: the shared flag also blocks a later complete dialog. It logs the
	/// failure, switches the music to the fail sound and vibrates. It shows the fail dialog, hides
	/// the level root, turns off the sound manager's AudioListener and schedules the freeze and
	/// interstitial. It finishes by opening the boost offer.
	/// </summary>
	public void level_fail_dailoug ()
	{
		//**** Log End Event ************//
		if (!level_complete_or_fail_event)
		{
			CustomAnalytics.logLevelFailed("LevelNO", selectedLevel_Prefs.ToString());
			//*******************************//

			Debug.Log("LevFailhere");

			level_complete_or_fail_event = true;

			//**** Attach Background Audio Listener... **************//
			if (SoundManager_Script._instance != null) 
			{
				SoundManager_Script._instance.gp_Sound_Stop ();
				SoundManager_Script._instance.levelFail_Or_CompleteSound (SoundManager_Script._instance.levelFail);
			}
			//********************************************************//

			hide_all_game_play_buttons ();
			Handheld.Vibrate ();	// Phone Vibrate	

			level_fail.SetActive (true);	// Set Level Fail Dailoug Active

			totalLevels[selectedLevel_Prefs].SetActive(false);//Hide current Level

			//**** Stop Audio Hit Listener *************//
			if (SoundManager_Script._instance != null) 
			{
				SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
			}

			//******* Invoking Delayed Timescaler / show ads Function. ************//		
			StartCoroutine (delayedTimeScaler_CompleteFail()); 
			LevelFailInappWindowActive();
		}	
	}

	/// <summary>
	/// The unlock step raises the unlocked level by one only when the level just played is the
	/// highest unlocked one. For example, finishing level 3 with 3 unlocked saves 4, while
	/// replaying level 2 with 4 unlocked leaves it at 4. The complete dialog, XP award, listener
	/// shutdown and delayed freeze and ad follow.
	/// </summary>
	public void level_complete_dailoug ()
	{
		if (!level_complete_or_fail_event) 
		{
			Debug.Log("LevFailhere");

			level_complete_or_fail_event = true;
			
			//****** Log End Event *************//
			CustomAnalytics.logLevelCompleted("LevelNO", selectedLevel_Prefs.ToString());
			//***********************************//

			/***** Unlock other Level ***********/
			if (PlayerPrefs.GetInt (MyGameConstants.currentLevelPref, 1) == PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1)) 
			{
				PlayerPrefs.SetInt (MyGameConstants.unlockedLevelPref, PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1) + 1);
				unlockedLevel_Prefs = PlayerPrefs.GetInt (MyGameConstants.unlockedLevelPref, 1);
			}
			//*************************************//

			Handheld.Vibrate();			// Phone Vibrate

			//**** Attach Background Audio Listener... **************//
			if (SoundManager_Script._instance != null) 
			{
				SoundManager_Script._instance.gp_Sound_Stop ();
				SoundManager_Script._instance.levelFail_Or_CompleteSound (SoundManager_Script._instance.levelComplete);
			}
			//******************************************************//

			hide_all_game_play_buttons();

			level_complete.SetActive (true);//Level Complete Dailoug display
			XpCalculate();

			//**** Stop Audio Hit Listener *************//
			if (SoundManager_Script._instance != null) 
			{
				SoundManager_Script._instance.gameObject.GetComponent<AudioListener>().enabled = false;
			}

			//Hiding Current Level...
			totalLevels[selectedLevel_Prefs].SetActive(false);

			//******* Invoking Delayed Timescaler / show ads Function. ************//
			StartCoroutine (delayedTimeScaler_CompleteFail()); 
		}		
	}

	/// <summary>
	/// Loads the saved XP and starts the delayed award; the coroutine adds this level's reward.
	/// </summary>
	public void XpCalculate()
	{
		xp = PlayerPrefs.GetInt(MyGameConstants.XP, 0);
		StartCoroutine(XpCalculateAnim());
	}

	/// <summary>
	/// The 0.05-second wait runs on scaled time but finishes before the 1.7-second freeze in
	/// delayedTimeScaler_CompleteFail. The reward comes from the menu handler's LevelRewards table,
	/// indexed by level number. For example, 1000 saved plus a 500 reward shows and saves 1500.
	/// </summary>
	IEnumerator XpCalculateAnim()
	{
		yield return new WaitForSeconds(0.05f);
		xp = xp + Menus_Script_Handler.msh.LevelRewards[selectedLevel_Prefs];
		Xptext.text = "   " + xp.ToString();
		PlayerPrefs.SetInt(MyGameConstants.XP, xp);
	}

	//******* Inital Delayed Timescaler IE
	IEnumerator delayedTimeScaler_CompleteFail()
	{
		yield return new WaitForSeconds (1.7f);
		Time.timeScale = 0.0000001f;
		showAds ();
	}

	//*********** IAP Functions *************//

	public void RewardedVideoShow()
	{
		ConsoliGSSUtills.showRewardedVideo();
    }
	
	/// <summary>
	/// Restores time and music, adds 30 ammo to the first vShooterWeapon under the player, and
	/// hides the store button and in-app screen.
	/// </summary>
	public void GiveReward()
	{
		Time.timeScale = 1;
		ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(30);
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		StoreButton.SetActive(false);
		InAppScreen.SetActive(false);
    } 

	//************ Next Level Loading ***********//
	public void next_button_pressed ()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound ();
		}		

		if(xp >= 22000 && PlayerPrefs.GetInt(MyGameConstants.robot1, 0) == 0)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		}
		else if(xp >= 31000 && PlayerPrefs.GetInt(MyGameConstants.robot2, 0) == 0)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		}
		else if(xp >= 50000 && PlayerPrefs.GetInt(MyGameConstants.robot3, 0) == 0)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		}
		else if(xp >= 62000 && PlayerPrefs.GetInt(MyGameConstants.robot4, 0) == 0)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		}
		else if(xp >= 74000 && PlayerPrefs.GetInt(MyGameConstants.robot5, 0) == 0)
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 1);
		}
		else
		{
			PlayerPrefs.SetInt(MyGameConstants.characterSelection, 0);
		}
		// These prefs tell the menu scene that it was entered from gameplay and turn off the
		// ChartBoast image flag that Awake set.
		PlayerPrefs.SetString("Coming_From_GP","Yes");
		PlayerPrefs.SetInt ("ChartBoastPart", 0);
		SceneManager.LoadScene (1);
	}

	//************** Ads Display in case level Fail/Complete *************//
	void showAds ()
	{
		if (!displayAdsOnce)
		{
			displayAdsOnce = true;
	
			//Showing CB...
			PlayerPrefs.SetInt ("ChartBoastPart", 1);
	
			Debug.Log ("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
	
			ConsoliGSSUtills.showAd (2);
		}
	}

	/// <summary>
	/// Passes this handler as the IGSSInAppPurchases callback, so the store answers through
	/// PurchaseSuccessful or PurchaseFailed.
	/// </summary>
	public void handlerIAPItem(string id)
	{
		GSSInAppPurchases.PurchaseItem(id, this);
	}

	/// <summary>
	/// On a failed or cancelled purchase, the ammo packs at SKU indexes 2, 3, 4, 14, 15 and 16 put
	/// time back to 1. The boosts at indexes 5 and 6 only log and leave the time scale as it is. An
	/// ID matching none of them does nothing.
	/// </summary>
	public void PurchaseFailed(string Id)
	{
        if (GSSInAppPurchases.instance.SKUS[2].ID.Equals(Id))
        {
			Time.timeScale = 1;
			Debug.Log("######################## 150 Ammos InApp Canceled ###########################");
		}
        else if (GSSInAppPurchases.instance.SKUS[3].ID.Equals(Id))
        {
			Time.timeScale = 1;
            Debug.Log("######################## 250 Ammos InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[4].ID.Equals(Id))
        {
			Time.timeScale = 1;
            Debug.Log("######################## 5000 Ammos InApp Canceled ###########################");
        }
		else if (GSSInAppPurchases.instance.SKUS[6].ID.Equals(Id))
        {
            Debug.Log("######################## Double Damage InApp Canceled ###########################");
        }
		else if (GSSInAppPurchases.instance.SKUS[5].ID.Equals(Id))
        {
            Debug.Log("######################## GodMode InApp Canceled ###########################");
        }
		else if (GSSInAppPurchases.instance.SKUS[14].ID.Equals(Id))
        {
			Time.timeScale = 1;
            Debug.Log("######################## 550 Ammos InApp Canceled ###########################");
        }
		else if (GSSInAppPurchases.instance.SKUS[15].ID.Equals(Id))
        {
			Time.timeScale = 1;
            Debug.Log("######################## 1500 Ammos InApp Canceled ###########################");
        }
		else if (GSSInAppPurchases.instance.SKUS[16].ID.Equals(Id))
        {	
			Time.timeScale = 1;
            Debug.Log("######################## 3000 Ammos InApp Canceled ###########################");
        }
	}

	/// <summary>
	/// Grants each pack by SKU index: 2, 3, 4, 14, 15 and 16 add 150, 250, 5000, 550, 1500 and 3000
	/// ammo to the player's weapon and resume time. Index 6 saves double damage and index 5 saves
	/// god mode, then disables their buttons so LevelFailInappWindowActive keeps them off later.
	/// </summary>
	public void PurchaseSuccessful(string Id)
	{
        if (Id.Equals(GSSInAppPurchases.instance.SKUS[2].ID))
        {
			CustomAnalytics.logDesignEvent ("150 Ammos In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(150);
			Time.timeScale = 1;
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[3].ID))
        {
			CustomAnalytics.logDesignEvent ("250 Ammos In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(250);
			Time.timeScale = 1;
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[4].ID))
        {
			CustomAnalytics.logDesignEvent ("5000 In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(5000);
			Time.timeScale = 1;
        }
		else if (Id.Equals(GSSInAppPurchases.instance.SKUS[6].ID))
        {
            CustomAnalytics.logDesignEvent("DamageDouble In Apps Purchased Successfully");
            PlayerPrefs.SetInt(MyGameConstants.DoubleDamage, 1);
            DoubleDamage.GetComponent<Button>().interactable = false;
        }
		else if (Id.Equals(GSSInAppPurchases.instance.SKUS[5].ID))
        {
            CustomAnalytics.logDesignEvent("GodMode In Apps Purchased Successfully");
            PlayerPrefs.SetInt(MyGameConstants.GodMode, 1);
            GodMode.GetComponent<Button>().interactable = false;
        }
		else if (Id.Equals(GSSInAppPurchases.instance.SKUS[14].ID))
        {
			CustomAnalytics.logDesignEvent ("550 In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(550);
			Time.timeScale = 1;
        }
		else if (Id.Equals(GSSInAppPurchases.instance.SKUS[15].ID))
        {
			CustomAnalytics.logDesignEvent ("1500 In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(1500);
			Time.timeScale = 1;
        }
		else if (Id.Equals(GSSInAppPurchases.instance.SKUS[16].ID))
        {
			CustomAnalytics.logDesignEvent ("3000 In Apps Purchased Successfully");
            ShooterThirdPerson.GetComponentInChildren<vShooterWeapon>().AddAmmo(3000);
			Time.timeScale = 1;
        }
	}

	/// <summary>
	/// Like the other two ammo buttons, it resumes music and time and hides the store button as
	/// soon as the purchase is requested, before the store reports a result.
	/// </summary>
	public void OneFiftyButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}	
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[2].ID);
		StoreButton.SetActive(false);
		Time.timeScale = 1;
	}

	public void TwoFiftyButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[3].ID);
		StoreButton.SetActive(false);
		Time.timeScale = 1;
	}

	public void FiveThousandButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[4].ID);
		StoreButton.SetActive(false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Opens the shooting-level store screen and stops the music but leaves the time scale
	/// unchanged.
	/// </summary>
	public void RFPSStoreOpened()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Stop();
		}
		RFPSInappScreen.SetActive(true);
	}

	/// <summary>
	/// Unlike the regular ammo buttons, the three shooting-store buttons leave the store button
	/// visible.
	/// </summary>
	public void RFPSFiveFiftyButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}	
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[14].ID);
		Time.timeScale = 1;
	}

	public void RFPSFifteenButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[15].ID);
		Time.timeScale = 1;
	}

	public void RFPSthreeThousandButton()
	{
		if (SoundManager_Script._instance != null) 
		{
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		handlerIAPItem (GSSInAppPurchases.instance.SKUS[16].ID);
		Time.timeScale = 1;
	}
}
