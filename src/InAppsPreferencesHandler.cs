/*
 * Keeps one persistent instance that greys out store buttons for purchases already recorded in
 * PlayerPrefs or reported by the ads check. Awake makes the newest instance the static one and
 * destroys any earlier instance's object, and Start runs the button check once.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppsPreferencesHandler : MonoBehaviour
{

    public GameObject[] StoreButtons;

    public static InAppsPreferencesHandler InappsInstance;

    private void Awake()
    {
        // A later copy wins: the earlier instance's whole object is destroyed and the static
        // reference moves to this one.
        if (InappsInstance == null)
        {
            InappsInstance = this;
        } else if (InappsInstance != this)
        {
            Destroy(InappsInstance.gameObject);
            InappsInstance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    private void Start()
    {
        StoreButtonChecker();
    }

    /// <summary>
    /// Each button at index 0 to 5 is greyed out when its condition holds; nothing here turns a
    /// button back on.
    /// </summary>
    public void StoreButtonChecker()
    {
        if (PlayerPrefs.GetInt(MyGameConstants.GodMode, 0) == 1)
        {
            StoreButtons[0].GetComponent<Button>().interactable = false;
        }
        if (PlayerPrefs.GetInt(MyGameConstants.DoubleDamage, 0) == 1)
        {
            StoreButtons[1].GetComponent<Button>().interactable = false;
        }
        // All levels are treated as unlocked once the saved count reaches the menu's level
        // count; with no saved value it counts as 1.
        if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) >= Menus_Script_Handler.msh.level.Length)
        {
            StoreButtons[2].GetComponent<Button>().interactable = false;
        }
        if (ConsoliGSSUtills.areAdsRemoved())
        {
            StoreButtons[3].GetComponent<Button>().interactable = false;
        }
        // Button 4 needs all five robot flags at 1; a single missing flag leaves it usable.
        if (PlayerPrefs.GetInt(MyGameConstants.robot1, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot2, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot3, 0) == 1
               && PlayerPrefs.GetInt(MyGameConstants.robot4, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot5, 0) == 1)
        {
            StoreButtons[4].GetComponent<Button>().interactable = false;
        }

        // Button 5 combines the levels and robots tests, so it is disabled only when buttons 2 and
        // 4 are too.
        if (PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) >= Menus_Script_Handler.msh.level.Length && PlayerPrefs.GetInt(MyGameConstants.robot1, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot2, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot3, 0) == 1
               && PlayerPrefs.GetInt(MyGameConstants.robot4, 0) == 1 && PlayerPrefs.GetInt(MyGameConstants.robot5, 0) == 1)
        {
            StoreButtons[5].GetComponent<Button>().interactable = false;
        }
    }
}
