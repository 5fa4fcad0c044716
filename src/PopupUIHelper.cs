using UnityEngine;

/// <summary>
/// Placement of a popup next to a tower: the offset used above or below it, and how far one grid
/// cell is in UI units.
/// </summary>
public class PopupUIHelper : MonoBehaviour {
	public Vector2 offsetAbove;
	public Vector2 offsetBelow;
	public float distancePerGrid;
}
