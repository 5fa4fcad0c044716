using UnityEngine;
using System.Reflection;

/// <summary>
/// A debug menu button for one bool or UNIT_TYPE tuning value: valueName is the CreepDebugComp
/// ("npc" target) or TowerDebugComp ("tower" target) field of the selected creep or tower.
/// </summary>
public class DebugToggleHelper : MonoBehaviour {
	public string target;
	public string valueName;
	public UILabel label;

	/// <summary>
	/// Shows the current value for the current selection.
	/// </summary>
	public void Reset() {
		GeneralHelper.instance.ChangeText(label, GetField().GetValue(DebugSliderHelper.GetOwner(target)).ToString());
	}

	/// <summary>
	/// Called by the button: flips a bool, or steps a UNIT_TYPE land, air, land and air, then
	/// land again; writes it back and shows it.
	/// </summary>
	public void OnToggle() {
		object owner = DebugSliderHelper.GetOwner(target);
		object value = GetField().GetValue(owner);
		if (value is bool)
			GetField().SetValue(owner, !(bool)value);
		else
			GetField().SetValue(owner, (UNIT_TYPE)(((int)(UNIT_TYPE)value + 1) % 3));
		Reset();
	}

	private FieldInfo GetField() {
		return DebugSliderHelper.GetOwner(target).GetType().GetField(valueName);
	}
}
