/*
 * When a collider tagged Heli enters, runs a timed landing sequence: it fades out, swaps the HUD
 * to on-foot controls, sets the player's health and stamina, then shows a secondary objective and
 * switches off the trigger's parent.
 */
using UnityEngine;
using System.Collections;

public class LandingTrigger : MonoBehaviour
{
    public GameObject Pickups;
    public GameObject FadeToBlack;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Heli"))
        {
            StartCoroutine(DelayedLand());
        }
    }

    /// <summary>
    /// The steps take about 1.1 seconds in all: 0.2 before the fade, 0.7 with the fade on, and 0.2
    /// before the stats change.
    /// </summary>
    IEnumerator DelayedLand()
    {
        yield return new WaitForSeconds(0.2f);
        FadeToBlack.SetActive(true);

        yield return new WaitForSeconds(0.7f);

        Pickups.SetActive(true);
        Gameplay_Script_Handler.gsh.ButtonActivations();
        Gameplay_Script_Handler.gsh.EnemiesCounter.SetActive(false);
        Gameplay_Script_Handler.gsh.ActionButtons.SetActive(false);
        Gameplay_Script_Handler.gsh.JumpButton.SetActive(false);
        Gameplay_Script_Handler.gsh.Joystick.SetActive(true);
        FadeToBlack.SetActive(false);


        yield return new WaitForSeconds(0.2f);

        Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxHealth = 100;
        Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().maxStamina = 100;
        // Health and stamina start at 20 of 100 and stamina recovery is zero, so the player begins
        // weak and stamina does not refill on its own.
        Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().currentHealth = 20;
        Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().currentStamina = 20;
        Gameplay_Script_Handler.gsh.ShooterThirdPerson.GetComponent<Invector.CharacterController.vThirdPersonController>().staminaRecovery = 0;

        Gameplay_Script_Handler.gsh.ShootButtons.SetActive(false);
        Gameplay_Script_Handler.gsh.ShootButtons.transform.GetChild(2).gameObject.SetActive(false);
        FadeToBlack.SetActive(false);
        Gameplay_Script_Handler.gsh.showSecondaryObjectives(1);
        // Deactivating the parent also deactivates this object, so the trigger cannot fire again
        // while it stays off.
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
