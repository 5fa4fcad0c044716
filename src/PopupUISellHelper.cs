using UnityEngine;

/// <summary>
/// The sell confirm popup's price label.
/// </summary>
public class PopupUISellHelper : MonoBehaviour {
	public UILabel labelSellPrice;
}
