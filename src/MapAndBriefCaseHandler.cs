/*
 * Reacts to the player touching an object named case or map by hiding its guide arrow, and the
 * case also starts the delayed level completion. In either case the pickup's marker, minimap item,
 * collider and mesh are turned off.
 */
using UnityEngine;

public class MapAndBriefCaseHandler : MonoBehaviour {

    public GameObject ArrowBrief;
    public GameObject ArrowMap;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {

            if (gameObject.name.Equals("case"))
            {
                ArrowBrief.SetActive(false);
                StartCoroutine(Gameplay_Script_Handler.gsh.Delayed_LevelComplete());
            }
            else if (gameObject.name.Equals("map"))
            {
                ArrowMap.SetActive(false);
            }
            GetComponent<MapMarker>().isActive = false;
            GetComponent<MapMarker>().hide();
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<MeshRenderer>().enabled = false;
        }

    }
}
