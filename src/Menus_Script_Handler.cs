/*
 * Runs the main menu scene. Awake sets up the privacy link, the ad-removal button and the level
 * list. Start plays music, shows a five-second loading screen and, when the player is returning
 * from gameplay, goes straight to robot or level selection. Level locking is one unlocked-level
 * count in PlayerPrefs, which levelCheck turns into hidden lock overlays and which rewarded ads
 * and purchases raise. Store buttons send SKU IDs to GSSInAppPurchases with this object as the
 * receiver, and results come back through PurchaseFailed or PurchaseSuccessful.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menus_Script_Handler : MonoBehaviour , IGSSInAppPurchases
{	

	// This Script Handles the Visuals Button Events in Main Menu Scene with Extra InApp Methods.

	[Header("######### Main Menu Screen Stuff #########")]
	public GameObject PlayButton;
	/// <summary>
	/// Shown on the first ever play by GameStoryPlayed and hidden only by GameStoryOkButtonPressed.
	/// </summary>
	public GameObject GameStoryObject;
	/// <summary>
	/// Turned on by loadScreenDisplay for five seconds, and again by PlayLevel just before the
	/// gameplay scene loads.
	/// </summary>
	public GameObject loadingScreenObject;	
	public GameObject main_menu_screen;
	public  GameObject level_selection;
	/// <summary>
	/// Hidden once the unlocked count reaches the number of levels, so no more unlocks can be
	/// bought.
	/// </summary>
	public GameObject unlockAllButton;
	public GameObject RemoveAdsButton;
	public GameObject restore;
	/// <summary>
	/// Hidden under the same all-levels-unlocked condition as unlockAllButton.
	/// </summary>
	public GameObject rewardedAdsButton;
	/// <summary>
	/// Awake swaps this button's sprite for the image that matches the selected store flag.
	/// </summary>
	public GameObject privacyButton;
	public GameObject inAppSheet;


	[Header("######### About Us Screen Stuff #########")]
	public GameObject aboutUs_Dialoug;
	public GameObject aboutUsButton;
	/// <summary>
	/// Copied into aboutUs_Text_UI in Awake.
	/// </summary>
	public string aboutUs_text;
	public Text aboutUs_Text_UI;
	/// <summary>
	/// All of these are hidden in Awake when showSocialMediaButtons is false.
	/// </summary>
	public GameObject[] aboutUsDialoug_InteractiveButtons;

	[Header("######### Settings Screen Stuff #########")]
	public GameObject settings_Dialoug;
	/// <summary>
	/// Quality buttons: changeQuality_Settings gives one the ON sprite and the other two the OFF
	/// sprite.
	/// </summary>
	public Image lowButton;
	public Image mediumButton;
	public Image highButton;
	public Sprite lowButton_ON;
	public Sprite mediumButton_ON;
	public Sprite highButton_ON;
	public Sprite lowButton_OFF;
	public Sprite mediumButton_OFF;
	public Sprite highButton_OFF;
	public string fb_Link;
	public string youTube_Link;
	public string gPlus_Link;
	public string twitterLink;

	[Header("######### Level Selection Screen Stuff #########")]
	[Header("-- No need to assign automatically assigned from Levels Parent --")]
	[SerializeField]
	public GameObject[] level;
    /// <summary>
    /// Each child of this object becomes one level entry, in sibling order, so reordering children
    /// reorders levels.
    /// </summary>
    public GameObject levelParent;
	/// <summary>
	/// Copy of the unlocked-level count, refreshed each time levelCheck runs.
	/// </summary>
	public int playerPrefUnlockValue;

	[Header("######### Other Important Variables Stuff #########")]
	public bool inLevelSelection;

	/// <summary>
	/// Store flags are tested in this order, and the first true one picks index 0 to 4 into
	/// privacyLinks and privacyImages. If none is set, the inspector value of currentPrivacyLink is
	/// kept.
	/// </summary>
	public bool vitalStore;
	public bool gssStore;
	public bool titanStore;
	public bool whiplashStore;
	public bool tgfStore;

	public Slider volumeSilder_ref;
	public Slider musicSilder_ref;



	public bool showSocialMediaButtons;
	public string currentPrivacyLink;
	/// <summary>
	/// Parallel to privacyImages, and each needs an entry at the index of the chosen store flag.
	/// </summary>
	public string[] privacyLinks;

	public Sprite[] privacyImages;

	[Header("######### CLEAR ALL DATA (EDITOR ONLY) #########")]
	public bool clearData;


	/// <summary>
	/// Set in every Awake, so it points at the most recently woken instance.
	/// </summary>
	public static Menus_Script_Handler msh;
	public GameObject StoreDialouge;
	public GameObject ConsoliPrefab;

	public Image LoadingFiller;

	public int[] LevelRewards;

	public GameObject UnlockEverything_Dialogue;

	public GameObject unlockAllCharsDialogue;
    public GameObject robotSelection;

    private void Awake() 
	{
        // Turned on before anything else in Awake so the ad object is active while the menu
        // starts.
        ConsoliPrefab.SetActive( true );
        // Resets time scale, which may have been left at zero when leaving a paused gameplay
        // scene.
        Time.timeScale = 1;
		msh = this;

		aboutUs_Text_UI.text = aboutUs_text;

		if( vitalStore )
		{
			currentPrivacyLink = privacyLinks[0];
			privacyButton.GetComponent<Image>().sprite = privacyImages[0];
		}
		else if( gssStore )
		{
			currentPrivacyLink = privacyLinks[1];
			privacyButton.GetComponent<Image>().sprite = privacyImages[1];
		}
		else if( titanStore )
		{
			currentPrivacyLink = privacyLinks[2];
			privacyButton.GetComponent<Image>().sprite = privacyImages[2];
		}
		else if(whiplashStore )
		{
			currentPrivacyLink = privacyLinks[3];
			privacyButton.GetComponent<Image>().sprite = privacyImages[3];
		}
		else if(tgfStore)
		{
			currentPrivacyLink = privacyLinks[4];
			privacyButton.GetComponent<Image>().sprite = privacyImages[4];
		}
		
		// SetNativeSize resizes the button to match whichever sprite was just assigned.
		if( privacyButton.GetComponent<Image>() != null )
		{
			privacyButton.GetComponent<Image>().SetNativeSize();
		}

		if( !showSocialMediaButtons)
		{
			for(int i=0;i<aboutUsDialoug_InteractiveButtons.Length;i++)
			{
				aboutUsDialoug_InteractiveButtons[i].SetActive( false );

			}
		}
		
		// Shows the remove-ads button only while ads are still active.
		if( ConsoliGSSUtills.areAdsRemoved())
		{
			RemoveAdsButton.SetActive( false );
		}
		else
		{
			RemoveAdsButton.SetActive( true );
		}

        // Any level array set in the inspector is replaced here. For example, a parent with 20
        // children gives level[0] to level[19].
        level = new GameObject[ levelParent.transform.childCount ];
        for( int i = 0; i < levelParent.transform.childCount; i++)
        {
           level[ i ] = levelParent.transform.GetChild( i ).gameObject;
        }
	}

	private void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps one handler attached while
		// the object is active and none after it is disabled.
		ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
	}

	private void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
	}

	public void privacyButton_Click()
	{
		if( SoundManager_Script._instance != null )
		{
			SoundManager_Script._instance.buttonClickSound();
		}

		Application.OpenURL( currentPrivacyLink );
	}

	// Use this for initialization
	void Start () 
	{
		SoundManager_Script._instance.playMusic_Sound( SoundManager_Script._instance.mmSound );

		StartCoroutine( loadScreenDisplay() );
		// This check runs before loadScreenDisplay deletes the key five seconds later. If the
		// robot-selection flag is 1, the player goes to robot selection with the unlock dialogue
		// and the flag is cleared; otherwise the player goes straight to level selection.
		if( PlayerPrefs.GetString( "Coming_From_GP" ).Equals( "Yes" ))
		{
			if( PlayerPrefs.GetInt( MyGameConstants.characterSelection, 0 ) == 1 )
			{
				playButton_new();
				unlockAllCharsDialogue.SetActive(true);
				PlayerPrefs.SetInt( MyGameConstants.characterSelection, 0);
			}
			else
			{
				playButton();
			}
		}

	}

	public void showRewardedAd()
	{
		ConsoliGSSUtills.showRewardedVideo ( );
	}

	void rewardedAdCompleted()
	{
		// Adds one to the stored count, which counts as 1 when missing, so the first reward on a
		// fresh save stores 2.
		PlayerPrefs.SetInt ( MyGameConstants.unlockedLevelPref, PlayerPrefs.GetInt( MyGameConstants.unlockedLevelPref, 1 ) + 1 );
		CustomAnalytics.logDesignEvent ( "User Unlocked Level No " + PlayerPrefs.GetInt( MyGameConstants.unlockedLevelPref, 1 ) + " from Rewarded Ad" );
		// The key was just written, so it exists here. With 15 levels, a count of 15 or more hides
		// both unlock buttons.
		if (PlayerPrefs.GetInt ( MyGameConstants.unlockedLevelPref ) >= level.Length) {
			unlockAllButton.SetActive (false);
			rewardedAdsButton.SetActive ( false ) ;
		}	
		// Reruns levelCheck so the newly unlocked level loses its lock overlay straight away.
		levelCheck ();
	}

	public void loadStore()
	{
		MyStoreHandler.myStoreInstance.initStore();
	}

	void showMainMenuAds()
	{
		// Both prefs work as a one-step delay. Returning from gameplay sets the banner flag to 1
		// on this call, and the banner shows on the next call, for example from backButton, which
		// then resets the flag.
		if ( PlayerPrefs.GetInt ( "ChartBoastPart" ) == 1 )
		{
			ConsoliGSSUtills.showAd(ADTYPE.BANNER );
			PlayerPrefs.SetInt ( "ChartBoastPart", 0 );
		}

		if( PlayerPrefs.GetString( "Coming_From_GP" ).Equals( "Yes"))
		{
			PlayerPrefs.DeleteKey ( "Coming_From_GP" );

			PlayerPrefs.SetInt ( "ChartBoastPart", 1 );
		}
	}

	IEnumerator loadScreenDisplay()
	{
		Debug.Log ( "Banner Call Sent Now Show Ad = Banner" );
		loadingScreenObject.SetActive( true);
		// The menu stays behind the loading screen for this fixed delay, whatever the loading
		// state.
		yield return new WaitForSeconds(5);
		loadingScreenObject.SetActive( false);

		showMainMenuAds ( );
	}

	void LateUpdate()
	{
		// Escape shows the exit ad on the main menu, but returns to the main menu from level
		// selection.
		if (!inLevelSelection) 
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				Debug.Log ( "Interstitial Call Sent Now Show Ad = AppExit Interstitial" );
				ConsoliGSSUtills.showExitAd () ;
			}
		}
		else
		{
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				backButton();
			}
		}
	}

	/// <summary>
	/// The open argument activates or hides the dialogue. Every branch plays the click sound first,
	/// if a sound manager exists.
	/// </summary>
	public void aboutUsDialoug(bool open)
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		if (open == true)
		{
			aboutUs_Dialoug.SetActive (true);
		}
		else if (open == false)
		{
			aboutUs_Dialoug.SetActive (false);
		}
	}

	public void settingsDialoug(bool open)
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		if (open == true)
		{
			settings_Dialoug.SetActive (true);
		} else if (open == false)
		{
			settings_Dialoug.SetActive (false);
		}
	}

	public void StoreDialoug(bool open)
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		if (open == true)
		{
			StoreDialouge.SetActive (true);
		} else if (open == false)
		{
			StoreDialouge.SetActive (false);
		}
	}

	public void rateUSButton()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		CustomAnalytics.logDesignEvent ( "User Rated from Main Menu Button" );
		Application.OpenURL ( ConsoliAds.Instance.RateUsURL() );
	}

	public void moreAppsButton()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		CustomAnalytics.logDesignEvent ("User Rated from Main Menu Button");
		Application.OpenURL ( ConsoliAds.Instance.MoreFunURL() );
	}

	public void visitFacebook()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

		Application.OpenURL ( fb_Link );
	}

	public void visitYoutube()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

		Application.OpenURL ( youTube_Link );
	}

	public void visitTwitter()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

		Application.OpenURL ( twitterLink );
	}

	public void visitGooglePlus()
	{	
		Application.OpenURL ( gPlus_Link );
	}

	public void GameStoryOkButtonPressed()
	{
		GameStoryObject.SetActive( false );
	}


    /// <summary>
    /// Opens robot selection instead of level selection and moves the robot handler to a specific
    /// character.
    /// </summary>
    public void playButton_new()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        main_menu_screen.SetActive(  false );
        robotSelection.SetActive(true);
        RobotSelectionHandler.rsh.OntoSpecificCharacter();
    }
    /// <summary>
    /// Hides both menu panels. The coroutine then opens level selection after its delays.
    /// </summary>
    public void playButton()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

        robotSelection.SetActive( false );
        main_menu_screen.SetActive( false );
        StartCoroutine(GameStoryPlayed());
		
	}

	public IEnumerator GameStoryPlayed()
	{
        // Only on the first run: the story appears, and after one second the first-time flag is
        // saved so it never appears again. The short extra wait applies on every run.
        if (PlayerPrefs.GetInt(MyGameConstants.isFirstTime, 0) == 0)
        {
            GameStoryObject.SetActive(true);
            yield return new WaitForSeconds(1);
            PlayerPrefs.SetInt(MyGameConstants.isFirstTime, 1);
        }   
		yield return new WaitForSeconds(0.1f );
		// inLevelSelection must become true here so Escape now calls backButton instead of showing
		// the exit ad.
		level_selection.SetActive( true );
		inLevelSelection = true;
		level_selection_initaliztion ( );
	}

	public void changeQuality_Settings(int quality)
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

		// Maps button 1 to quality level 1, button 2 to level 3 and button 3 to level 5. Other
		// values change nothing, not even the sprites. The false argument asks Unity not to apply
		// expensive changes immediately.
		switch (quality)
		{
		case 1:
			QualitySettings.SetQualityLevel (1, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			lowButton.sprite = lowButton_ON;
			mediumButton.sprite = mediumButton_OFF;
			highButton.sprite = highButton_OFF;
			break;
			
		case 2:
			QualitySettings.SetQualityLevel (3, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			lowButton.sprite = lowButton_OFF;
			mediumButton.sprite = mediumButton_ON;
			highButton.sprite = highButton_OFF;
			
			break;
			
		case 3:
			QualitySettings.SetQualityLevel (5, false);
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 1;

			lowButton.sprite = lowButton_OFF;
			mediumButton.sprite = mediumButton_OFF;
			highButton.sprite = highButton_ON;
			break;
		}
	}

	public void RestoreButtonClick()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound ();
		}

		// Passes this instance as the receiver for the restore request.
		GSSInAppPurchases.restorePurchases ( this );
	}

	public void level_selection_initaliztion()
	{
		// Resets time scale again, because this also runs after purchases, possibly while
		// returning from a paused state.
		Time.timeScale = 1;
		// GetInt has no default here, so a missing key reads 0 and both unlock buttons stay
		// visible.
		if (PlayerPrefs.GetInt ( MyGameConstants.unlockedLevelPref ) >= level.Length) {
			unlockAllButton.SetActive (false);
			rewardedAdsButton.SetActive ( false ) ;
		}

		CustomAnalytics.logDesignEvent ( "Showing Level Selection Screen" );
		levelCheck ();
	}

	public void levelCheck()
	{
		// Defaults to 1, so on a fresh save the first level is open.
		playerPrefUnlockValue = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1);

		// Shows the upsell dialogue only on the level screen and only for even counts: a count of
		// 4 shows it, a count of 3 does not, and a fresh save (1) does not.
		if (level_selection.activeInHierarchy == true && playerPrefUnlockValue % 2 == 0)
		{
			UnlockEverything_Dialogue.SetActive (true);
		}

		// Child 0 of each level entry is its lock overlay. The loop hides it for the first count
		// levels, capped at the array length: a count of 3 opens level[0] to level[2].
		for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++)
		{
			level[i].transform.GetChild (0).gameObject.SetActive( false );
		}
	}

	public void CloseUnlockEverythingDialogue()
	{
		UnlockEverything_Dialogue.SetActive ( false );
	}

	public void CloseUnlockallCharsDialogue()
	{
		unlockAllCharsDialogue.SetActive(false);
	}

	public void PlayLevel(int levelNumber)
	{
		// levelNumber is 1-based, so PlayLevel(3) checks level[2]. A level whose lock overlay is
		// still active is ignored.
		if (!level[levelNumber - 1].transform.GetChild(0).gameObject.activeSelf)
        {
			if (SoundManager_Script._instance != null)
			{
				SoundManager_Script._instance.buttonClickSound();
			}
			ConsoliGSSUtills.showAd(ADTYPE.MAIN_MENU_INTER);
            loadingScreenObject.SetActive(true);
            // The gameplay scene reads the chosen level from this pref. Scene build index 2 is
            // then loaded synchronously.
            PlayerPrefs.SetInt(MyGameConstants.currentLevelPref, levelNumber);    
			SceneManager.LoadScene ( 2 ) ;
		}
	}

	IEnumerator LoadingAsyncScene( int sceneNo )
	{
		//This is my Async Loading Method.
		AsyncOperation async = SceneManager.LoadSceneAsync ( sceneNo );
		// The new scene activates as soon as loading finishes.
		async.allowSceneActivation = true;

		while (!async.isDone) 
		{
			// Lowers the fill by half a unit per second while loading runs.
			LoadingFiller.fillAmount -= Time.deltaTime * 0.5f;

			if( LoadingFiller.fillAmount < 0 )
			{	
				gameObject.SetActive( false );
			}
			yield return null;
		}

	}

	public void backButton()
	{
		if (SoundManager_Script._instance != null)
		{
			SoundManager_Script._instance.buttonClickSound();
		}
		main_menu_screen.SetActive(true);
		level_selection.SetActive(false);
		// Clears the flag so Escape on the main menu goes back to showing the exit ad.
		inLevelSelection = false;

		// This is where a banner deferred by showMainMenuAds is actually shown.
		showMainMenuAds ( );
	}



	//............... STORE INA PP METHODS..............//


	public void GodModePressed()
	{
		if(SoundManager_Script._instance !=null)
		{
			SoundManager_Script._instance.buttonClickSound() ;
		}
		// SKU index map used by this class: 0 removes ads, 1 unlocks all levels, 5 god mode, 6
		// double damage, 8 to 12 coin packs, 13 unlocks everything.
		handlerIAPItem( GSSInAppPurchases.instance.SKUS[5].ID);
	}

	public void DoubleDamagePressed()
	{
		SoundManager_Script._instance.buttonClickSound();
		handlerIAPItem( GSSInAppPurchases.instance.SKUS[6].ID);
	}
    public void TwelveThousandCoins()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[8].ID);
    }
    public void TwentyFiveThousandCoins()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[9].ID);
    }
    public void ThirtySevenThousandCoins()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[10].ID);
    }
    public void FiftyThreeThousandCoins()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[11].ID);
    }
    public void SixtyFiveThousandCoins()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[12].ID);
    }
    public void UnlockEverything()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        handlerIAPItem(GSSInAppPurchases.instance.SKUS[13].ID);
    }
    public void unlockAllButtonPressed()
	{
		if( SoundManager_Script._instance != null )
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		handlerIAPItem( GSSInAppPurchases.instance.SKUS[ 1 ].ID);

	}

	public void RemoveAdsButtonPressed()
	{
		if( SoundManager_Script._instance != null )
		{
			SoundManager_Script._instance.buttonClickSound ();
		}
		handlerIAPItem( GSSInAppPurchases.instance.SKUS[ 0 ].ID);
		
	}

	/// <summary>
	/// Sends the purchase with this object as the IGSSInAppPurchases receiver, so the result comes
	/// back through PurchaseFailed or PurchaseSuccessful.
	/// </summary>
	public void handlerIAPItem( string id )
	{
		GSSInAppPurchases.PurchaseItem ( id, this );
	}

	/// <summary>
	/// Only logs which SKU was cancelled; an ID that matches no SKU does nothing.
	/// </summary>
	public void PurchaseFailed (string Id)
	{
		if( GSSInAppPurchases.instance.SKUS[ 0 ].ID.Equals( Id ))
		{
			Debug.Log("######################## Remove Ads InApp Canceled ###########################");
		}
		else if( GSSInAppPurchases.instance.SKUS[ 1 ].ID.Equals( Id ))
		{
			Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
		}			
		else if( GSSInAppPurchases.instance.SKUS[5].ID.Equals( Id ))
		{
			Debug.Log("######################## GodMode InApp Canceled ###########################");
		}
		else if( GSSInAppPurchases.instance.SKUS[6].ID.Equals( Id ))
		{
			Debug.Log("######################## Double Damage InApp Canceled ###########################");
		}
        else if (GSSInAppPurchases.instance.SKUS[8].ID.Equals(Id))
        {
            Debug.Log("######################## Twelve Thousand InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[9].ID.Equals(Id))
        {
            Debug.Log("######################## twenty five Thousand InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[10].ID.Equals(Id))
        {
            Debug.Log("######################## Thirty Seven Thousand InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[11].ID.Equals(Id))
        {
            Debug.Log("######################## Fifty Three Thousand InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[12].ID.Equals(Id))
        {
            Debug.Log("######################## Sixty Five Thousand InApp Canceled ###########################");
        }
        else if (GSSInAppPurchases.instance.SKUS[13].ID.Equals(Id))
        {
            Debug.Log("######################## UnlockEverything InApp Canceled ###########################");
        }

    }

	public void PurchaseSuccessful(string Id)
	{	
		if( Id.Equals ( GSSInAppPurchases.instance.SKUS[0].ID ))
		{
			CustomAnalytics.logDesignEvent ( "Remove Ads In Apps Purchased Successfully" );
			ConsoliGSSUtills.removeAds();
			RemoveAdsButton.SetActive( false );
			// Every non-coin branch ends by asking the in-app preference handler to refresh the
			// store buttons.
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ( );
		}
		else if( Id.Equals ( GSSInAppPurchases.instance.SKUS[1].ID ))
		{
			CustomAnalytics.logDesignEvent ( "Unlock All(Levels) In Apps Purchased Successfully" );
			// Setting the count to level.Length makes level_selection_initaliztion hide both
			// unlock buttons and levelCheck open every level.
			PlayerPrefs.SetInt ( MyGameConstants.unlockedLevelPref, level.Length );	
			level_selection_initaliztion();
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ( );
		}
		else if( Id.Equals ( GSSInAppPurchases.instance.SKUS[5].ID ))
		{
			CustomAnalytics.logDesignEvent ( "GodMode In Apps Purchased Successfully" );
			PlayerPrefs.SetInt ( MyGameConstants.GodMode, 1 );
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ( ) ;
		}
		else if( Id.Equals ( GSSInAppPurchases.instance.SKUS[6].ID ))
		{
			CustomAnalytics.logDesignEvent ( "DamageDouble In Apps Purchased Successfully" );
			PlayerPrefs.SetInt ( MyGameConstants.DoubleDamage, 1 );
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ( );
		}
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[8].ID))
        {
            CustomAnalytics.logDesignEvent("12000 coins In Apps Purchased Successfully");
            Debug.Log("Adding Coins");
            // Each coin pack adds the same amount to XP and to totalCoinsEarned, both counted as 0
            // when missing. For example, 5000 XP becomes 17000 here, and the robot screen then
            // refreshes its coin display.
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 12000);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 12000);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[9].ID))
        {
            CustomAnalytics.logDesignEvent("25000 coins In Apps Purchased Successfully");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 25000);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 25000);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[10].ID))
        {
            CustomAnalytics.logDesignEvent("37000 coins In Apps Purchased Successfully");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 37000);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 37000);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[11].ID))
        {
            CustomAnalytics.logDesignEvent("53000 coins In Apps Purchased Successfully");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 53000);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 53000);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[12].ID))
        {
            CustomAnalytics.logDesignEvent("65000 coins In Apps Purchased Successfully");
            Debug.Log("Adding Coins");
            PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt(MyGameConstants.XP, 0) + 65000);
            PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt(MyGameConstants.totalCoinsEarned, 0) + 65000);
            RobotSelectionHandler.rsh.SetTotalCoins();
        }
        else if (Id.Equals(GSSInAppPurchases.instance.SKUS[13].ID))
        {
            CustomAnalytics.logDesignEvent("unlockeverything In Apps Purchased Successfully");
            // Unlock everything opens all levels the same way as SKU 1, then marks all five robots
            // as owned.
            PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, level.Length);
            level_selection_initaliztion();

            PlayerPrefs.SetInt(MyGameConstants.robot1, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot2, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot3, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot4, 1);
            PlayerPrefs.SetInt(MyGameConstants.robot5, 1);
            RobotSelectionHandler.rsh.HideUnlockAllButton();
            // Refreshes the robot screen buttons for the robot currently selected there.
            RobotSelectionHandler.rsh.SwitchButtons(RobotSelectionHandler.rsh.currentRobot);
            InAppsPreferencesHandler.InappsInstance.StoreButtonChecker();
        }
    }
}
