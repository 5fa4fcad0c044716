using UnityEngine;

/// <summary>
/// Sits on a tower button and shows the tower's name and build cost.
/// </summary>
public class TowerHelper : MonoBehaviour {
	public UILabel labelName;
	public UILabel labelCost;

	public void UpdateLabel(string name, string cost) {
		GeneralHelper.instance.ChangeText(labelName, name);
		GeneralHelper.instance.ChangeText(labelCost, cost);
	}
}
