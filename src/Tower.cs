using UnityEngine;

public class Tower : Character
{
    public AITowerComponent ai;
    public tk2dSprite turretSprite;

    /// <summary>
    /// Towers never move and always count as land units.
    /// </summary>
    public Tower(GameObject go, float goHp, int towerType, tk2dSprite towerSprite, tk2dSprite turret, AITowerComponent aiComponent)
    {
        walkSpeed = 0f;
        theGO = go;
        hp = goHp;
        type = towerType;
        unitType = (int)UNIT_TYPE.UT_LAND;
        theSprite = towerSprite;
        turretSprite = turret;
        ai = aiComponent;
	}
	
	public void Update()
	{
		if(speedBuffDuration > 0)
		{
			speedBuffDuration -= Time.deltaTime;
			if(speedBuffDuration <= 0f)
			{
				SetSpeedValue(1f, 0f);
			}
		}
	}
	
	public void SetSpeedValue(float val, float dur)
	{
		// The shot timer is multiplied by the old factor and divided by the new one, so the fire
		// timing keeps pace with the speed change and ending a buff undoes it.
		ai.timerSinceLastShot = ai.timerSinceLastShot * speedBuffValue / val;//manage Timer so it wont be delayed
		SetSpeedBuffValue(val, dur);
	}
}
