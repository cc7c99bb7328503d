/*
 * Holds one level's objective texts and enemy tally, pushes the killed and total counts to the
 * gameplay handler at start and after each kill, and plays the per-level intro.
 */
using UnityEngine;
using System.Collections;

public class LevelViewModel_Handler : MonoBehaviour
{
    [Header("### Primary and Secondary Objective Text ###")]
    public string objectiveText;
    public string[] secObjective;

    [Header("### Does it contain a Cut Scene? ###")]
    [Header("-- Leave it unchecked if does not contain any cut scene --")]
    public bool containsCutScene;

    public int TotalEnemies;
    public int KilledEnemies;

    public GameObject Cutscene2;
    public GameObject Cutscene3;

    void Start()
    {
        KilledEnemies = 0;
        Gameplay_Script_Handler.gsh.Update_Target(KilledEnemies, TotalEnemies);
    }

    /// <summary>
    /// Chosen by the selected level: level 1 shows secondary objective 0, and levels 2 and 3 show
    /// their cutscene for 2.3 or 7 seconds, then the primary objectives; any other level does
    /// nothing.
    /// </summary>
    public IEnumerator cutSceneInitilized()
    {
        if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 1)
        {
            Gameplay_Script_Handler.gsh.showSecondaryObjectives(0);
            yield return new WaitForSeconds(0.1f);
        } else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 2)
        {
            Cutscene2.SetActive(true);
            yield return new WaitForSeconds(2.3f);
            Cutscene2.SetActive(false);
            Gameplay_Script_Handler.gsh.showPrimaryObjectives();

        } else if (Gameplay_Script_Handler.gsh.selectedLevel_Prefs == 3)
        {
            Cutscene3.SetActive(true);
            yield return new WaitForSeconds(7);
            Cutscene3.SetActive(false);
            Gameplay_Script_Handler.gsh.showPrimaryObjectives();

        }
    }

    public void EnemiesKilled()
    {
        Debug.Log("ComeOn");
        // Each call adds one, and nothing caps the count at TotalEnemies.
        KilledEnemies++;
        Debug.Log(gameObject.name);
        Gameplay_Script_Handler.gsh.Update_Target(KilledEnemies, TotalEnemies);
    }
}
