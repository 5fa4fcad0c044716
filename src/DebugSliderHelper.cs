using UnityEngine;
using System.Reflection;

/// <summary>
/// A debug menu slider for one tuning value. target is "game", "npc" or "tower"; valueName names
/// the value (for npc and tower, the CreepDebugComp or TowerDebugComp field of the selected one);
/// index picks the entry of the game arrays. Per-level tower values use the selected level.
/// </summary>
public class DebugSliderHelper : MonoBehaviour {
	public string target;
	public string valueName;
	public int index;
	public UILabel label;

	/// <summary>
	/// Shows the current value for the current selection.
	/// </summary>
	public void Reset() {
		GeneralHelper.instance.ChangeText(label, GetValue().ToString());
	}

	/// <summary>
	/// Called by the slider: writes val back where Reset reads it, then shows it.
	/// </summary>
	public void OnValueChange(float val) {
		SetValue(val);
		Reset();
	}

	private float GetValue() {
		DebugHelper dh = DebugHelper.instance;
		switch (valueName) {
			case "maxCreepsAllowedToSpawnedThisWave": return dh.maxCreepsAllowedToSpawnedThisWave;
			case "creepSpawnPercentage": return dh.creepSpawnPercentage[index];
			case "buildMoney": return PlayerComponent.instance.buildMoney;
			case "uiIngameButtonTowerNumber": return GameEngine.instance.uiIngameButtonTowerNumber[index];
		}

		object value = GetField().GetValue(GetOwner(target));
		if (value is float[])
			return ((float[])value)[dh.towerLevelCurrentlySelected];
		return (float)value;
	}

	private void SetValue(float val) {
		DebugHelper dh = DebugHelper.instance;
		switch (valueName) {
			case "maxCreepsAllowedToSpawnedThisWave": dh.maxCreepsAllowedToSpawnedThisWave = (int)val; return;
			case "creepSpawnPercentage": dh.creepSpawnPercentage[index] = (short)val; return;
			case "buildMoney": PlayerComponent.instance.SetBuildMoney(val); return;
			case "uiIngameButtonTowerNumber": GameEngine.instance.uiIngameButtonTowerNumber[index] = (int)val; return;
		}

		object owner = GetOwner(target);
		object value = GetField().GetValue(owner);
		if (value is float[])
			((float[])value)[dh.towerLevelCurrentlySelected] = val;
		else
			GetField().SetValue(owner, val);
	}

	/// <summary>
	/// The CreepDebugComp ("npc" target) or TowerDebugComp ("tower" target) selected in the menu.
	/// </summary>
	public static object GetOwner(string target) {
		DebugHelper dh = DebugHelper.instance;
		if (target == "npc")
			return dh.debugCreepComp[dh.npcCurrentlySelected];
		return dh.debugTowerComp[dh.towerCurrentlySelected];
	}

	private FieldInfo GetField() {
		return GetOwner(target).GetType().GetField(valueName);
	}
}
