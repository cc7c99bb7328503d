// Stand-in for the map marker and minimap packages (MapMarker, bl_MiniMapItem): only the members that src/ uses.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
	public bool isActive = true;

	// Takes the marker off the map.
	public void hide()
	{
		isActive = false;
	}
}

public class bl_MiniMapItem : MonoBehaviour
{
	// Removes this item's icon from the minimap.
	public void DestroyItem(bool immediate)
	{
		Destroy(this);
	}
}
