using UnityEngine;

/// <summary>
/// Area effect that re-applies slow and damage every unpaused frame to each creep inside aoeRadius
/// around centerPos.
/// </summary>
public class AOEComponent : MonoBehaviour 
{
	public TowerComponent towerComp;
	public float damageToDeal;
	public int unitLevel;
	public float aoeRadius;
	public Vector3 centerPos;
	public float[] speedBuffValue;
	public float[] speedBuffFloorDuration;
	public float[] speedBuffEnemyDuration;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	void Update()
	{
		if (GameEngine.instance.isGamePaused) return;
	
		ApplyAoe();
	}
	
	public void ApplyAoe()
	{
		for (int i = 0; i < GameEngine.instance.creepsList.Count; i++)
		{
			CreepComponent creepComp = GameEngine.instance.creepsList[i];
			// World position is used here, unlike the local positions used elsewhere, so centerPos
			// must be given in world space.
			float dist = (centerPos - creepComp.transform.position).magnitude;

			if (dist < aoeRadius)
			{
				// The slow applies only when unitLevel is a valid index into speedBuffValue.
				// Damage applies either way. speedBuffEnemyDuration must be at least as long as
				// speedBuffValue.
				if (unitLevel > -1 && unitLevel < speedBuffValue.Length)
				{
					creepComp.SetSpeedValue(speedBuffValue[unitLevel], speedBuffEnemyDuration[unitLevel]);
				}

				// Damage is per frame, not per second, so the total depends on the frame rate.
				creepComp.DamageTaken(damageToDeal);
			}
		}
	}

	public void SetupBuffValue(Vector3 thePos)
	{
		centerPos = thePos;
	}
}
