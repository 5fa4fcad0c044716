using UnityEngine;

/// <summary>
/// Area effect that re-applies slow and damage every unpaused frame to each creep inside aoeRadius
/// around centerPos; while it lasts, damageToDeal is dealt per second.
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
	
		ApplyAoe(Time.deltaTime);
	}
	
	public void ApplyAoe(float damageScale = 1f)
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

				// Scaled by the frame time from Update, so the total does not depend on the frame
				// rate; an AOE applied once on hit deals damageToDeal whole.
				creepComp.DamageTaken(damageToDeal * damageScale);
			}
		}
	}

	public void SetupBuffValue(Vector3 thePos)
	{
		centerPos = thePos;
	}
}
