using UnityEngine;

/// <summary>
/// The upgrade confirm popup's labels: the tower's stats now and after the upgrade.
/// </summary>
public class PopupUIUpgradeHelper : MonoBehaviour {
	public UILabel uiLabelBeforeHp;
	public UILabel uiLabelBeforeDamage;
	public UILabel uiLabelBeforeAttackSpeed;
	public UILabel uiLabelBeforeRange;
	
	public UILabel uiLabelAfterHp;
	public UILabel uiLabelAfterDamage;
	public UILabel uiLabelAfterAttackSpeed;
	public UILabel uiLabelAfterRange;
}
