/*
 * Handles pickups the player touches, with behaviour chosen by this object's tag: a health pack,
 * an energy drink or a shield jacket. Each pickup hides its map marker, plays a sound and
 * deactivates itself. For health and drink pickups on level 1 the minimap item is kept, and
 * CheckHealthAndStamina may call the gameplay handler's PlayerNoPotion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MannaScript : MonoBehaviour
{
    public GameObject PlayerShield;
    public GameObject Player;
    public float CurrentShieldHealth;
    public GameObject WarningTextBox;
    public string[] WarningTexts;
    /// <summary>
    /// Set on the first shield pickup so that later trigger entries are ignored while the coroutine
    /// runs.
    /// </summary>
    public bool Once;
    public GameObject SoundManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && gameObject.CompareTag("Health"))
        {
            // Health is added only when it is at least 20 below max; for example, 85 of 100 fails
            // because 85 > 80, so the warning shows instead and the pack is not used up.
            if (other.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth <= other.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth - 20)
            {
                gameObject.GetComponent<MapMarker>().hide();
                if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs != 1)
                {
                    gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                }
                other.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth += 20;
                SoundManager.GetComponent<AudioSource>().Play();
                if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 1)
                {
                    CheckHealthAndStamina();
                }
                gameObject.SetActive(false);

            }
            else
            {
                StartCoroutine(HealthText());
            }

        }
        else if (other.CompareTag("Player") && gameObject.CompareTag("EnergyDrink"))
        {
            gameObject.GetComponent<MapMarker>().hide();
            if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs != 1)
            {
                gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            }
            // The drink always applies, adding 10 stamina with no check against a maximum.
            other.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>().currentStamina += 10;
            SoundManager.GetComponent<AudioSource>().Play();
            if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 1)
            {
                CheckHealthAndStamina();
            }
            gameObject.SetActive(false);
        }
        else if (other.CompareTag("Player") && gameObject.CompareTag("HealthShield") && !Once)
        {
            Once = true;
            gameObject.GetComponent<MapMarker>().isActive = false;
            gameObject.GetComponent<MapMarker>().hide();
            gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            SoundManager.GetComponent<AudioSource>().Play();

            Player = other.gameObject;
            StartCoroutine(ShieldCoroutine());
        }
    }

    /// <summary>
    /// The health at pickup time is saved and written back after 10 seconds where it is higher, so
    /// any damage taken while the jacket is on is undone and any healing is kept.
    /// </summary>
    public IEnumerator ShieldCoroutine()
    {
        // The collider and first child are turned off at once, so the pickup looks taken while
        // this object stays active for the 10-second wait.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        Gameplay_Script_Handler.gsh.ArmourBodyMeshes.SetActive(false);
        Gameplay_Script_Handler.gsh.ArmourJacket.SetActive(true);
        CurrentShieldHealth = Player.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth;
        yield return new WaitForSeconds(10);
        Player.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth = Mathf.Max(CurrentShieldHealth, Player.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth);
        Gameplay_Script_Handler.gsh.ArmourBodyMeshes.SetActive(true);
        Gameplay_Script_Handler.gsh.ArmourJacket.SetActive(false);
        // The object is deactivated only after the restore, since deactivating it earlier would
        // stop this coroutine.
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Shows the first warning text for 3 seconds, and each refused pickup starts another copy.
    /// </summary>
    public IEnumerator HealthText()
    {
        WarningTextBox.GetComponent<Text>().text = WarningTexts[0];
        WarningTextBox.SetActive(true);
        yield return new WaitForSeconds(3);
        WarningTextBox.SetActive(false);
    }

    /// <summary>
    /// PlayerNoPotion is called only when stamina is at least 30 and health at least 40; for
    /// example, 30 and 40 passes, but 29 and 100 does not.
    /// </summary>
    public void CheckHealthAndStamina()
    {

        if (Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().currentStamina >= 30 &&
            Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth >= 40)
        {
            Gameplay_Script_Handler.gsh.PlayerNoPotion();

        }
    }
}
