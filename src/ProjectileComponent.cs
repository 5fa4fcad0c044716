/*
 * Flies a tower's projectile along an outward spiral and damages the creeps it passes. Shoot sets
 * hasStarted. Each unpaused Update shows the sprite, moves the projectile along the spiral by
 * angle, and checks every creep in GameEngine's list against hitRadius. Reset returns it to the
 * tower and clears the hit list, either at maxAngle or at the first hit when the tower's weapon
 * does not pierce; the sprite is hidden on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileComponent : MonoBehaviour
{
	public TowerComponent towerComp;
	public PROJECTILE_MOVEMENT movement = PROJECTILE_MOVEMENT.PM_SPIRAL;
	
	public float speed = 0f;
	public float angle = 0f;
	public float maxAngle = 0f;
	public float hitRadius = 0f;
	public bool hasStarted = false;
	public float spiralTightness = 1f;
	public tk2dSprite theSprite;
	public List<CreepComponent> hitCreepCompList;
	// Use this for initialization
    void Start()
    {
    	theSprite = this.GetComponent<tk2dSprite>();
    	hitCreepCompList = new List<CreepComponent>();
    }

    // Update is called once per frame
    void Update()
    {
    	if(GameEngine.instance.isGamePaused) return;
    	DisplaySprite(hasStarted);
    	if(hasStarted)
    	{
    		// The radius grows with angle (angle / spiralTightness): at angle π with tightness 1
    		// the point is (-π, 0).
    		float x = (angle / spiralTightness) * Mathf.Cos (angle);
			float y = (angle / spiralTightness) * Mathf.Sin (angle);

    		angle += (Time.deltaTime * speed);
    		transform.localPosition = new Vector3 (x, y);

    		
    		if(angle >= maxAngle)
    		{
    			Reset();
    		}
    		
	    	for(int i = 0; i < GameEngine.instance.creepsList.Count; i++)
		    {
		        CreepComponent creepComp = GameEngine.instance.creepsList[i];
		        
		        // Uses world positions, while the spiral itself is laid out in local space.
		        float dist = (theSprite.transform.position - creepComp.transform.position).magnitude;
		        if(dist <= hitRadius)
		        {
		        	bool alreadyHit = false;
		        	// The list keeps a creep from being hit twice in one flight.
		        	for(int j = 0; j < hitCreepCompList.Count; j++)
		        	{
		        		if(hitCreepCompList[j] == creepComp)
		        		{
		        			alreadyHit = true;
		        			break;
		        		}
		        	}
		        	if(!alreadyHit)
		        	{
		        		creepComp.DamageTaken(towerComp.theTower.weaponDamage);
		        		hitCreepCompList.Add(creepComp);
		        		
		        		if(!towerComp.weaponIsPiercing)
		        		{
		        			Reset();
		        			break;
		        		}
		        	}
		        }
		    }
    	}
    }
    
    private void DisplaySprite(bool show)
    {
    	theSprite.enabled = show;
    }
    
    private void Reset()
    {
    	hasStarted = false;
    	angle = 0f;
    	transform.localPosition = towerComp.transform.localPosition;
    	hitCreepCompList.Clear();
    }
    
    public void Shoot()
    {
    	hasStarted = true;
    }
}
