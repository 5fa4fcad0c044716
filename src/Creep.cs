/*
 * Moves one creep along an A* path and keeps its sprite facing the way it walks. The path from
 * AStarPathfinding is read from its end: the last entry is the segment start and the one before it
 * is the target. Move pops the last entry each time currentT, the 0 to 1 progress along that
 * segment, reaches 1. SetPath builds the pathfinder and must run before Move, Update or
 * GetNewPath, which all reuse ai. GetNewPath parks the current segment and progress in ai so
 * UpdateMoveDirection can resume from the same spot. Update, called every frame by CreepComponent,
 * counts down the speed, health and costume buffs and rescales hp.
 */
using UnityEngine;

public class Creep : Character
{	
	public AStarPathfinding ai;
	public Vector2 currentStartPos;
	public Vector2 currentTargetPos;
	public Vector2 moveDirection;
	public float currentT;
	/// <summary>
	/// Scale applied to the base hp at creation; the hp bar divides by it so that a scaled creep
	/// starts with a full bar.
	/// </summary>
	public float hpMultiplier;
	
	public Creep(GameObject go, float goHp, float walk, int creepType, tk2dSprite creepSprite, int uType, float theHpMultiplier)
	{
		theGO = go;
		type = creepType;
		unitType = uType;
		theSprite = creepSprite;
		walkSpeed = walk;
		hp = goHp;
		// The unbuffed hp, which Update multiplies by the health buff each frame.
		nonStatusAffectedHp = goHp;
		hpMultiplier = theHpMultiplier;
	}
	
	//This method will assign a reference to path a creep has to walk and some variables from creep component
	public void SetPath(CreepComponent creepComp, Vector2 startPos, Vector2 endPos)
    {
		// A new pathfinder for each call; creepComp is assigned before FindPath, and UpdatePath
		// later reads isNPC from it.
		ai = new AStarPathfinding(startPos, endPos);
		ai.creepComp = creepComp;
		ai.FindPath();
		UpdateMoveDirection(theSprite);
	}
	
	public void UpdateSprite()
	{
		UpdateSprite(theSprite);
	}

	public void GetNewPath(Vector2 startPos, Vector2 endPos, Vector2 additionVector)
    {
		// The old segment and progress are stored in ai before FindPath replaces the path, so
		// UpdateMoveDirection can keep the creep where it stands.
		ai.prevStartPos   	= currentStartPos;
		ai.prevTargetPos 	= currentTargetPos;
		ai.prevT 			= currentT;

		ai.startGrid = startPos;
		ai.endGrid = endPos;
		Debug.Log("start pos : " + startPos + ", end : " + endPos);
        ai.FindPath();
		// Appended at the end of the list, additionVector becomes the start of the first segment.
		ai.finalMovePath.Add(additionVector);
		
		UpdateMoveDirection(theSprite);
		
		// currentT becomes the distance from additionVector to the next node, replacing the value
		// UpdateMoveDirection chose; with one entry or fewer it keeps that value.
		if(ai.finalMovePath.Count > 1)
		{
			currentT = (additionVector - ai.finalMovePath[ai.finalMovePath.Count - 2]).magnitude;
		}
	}
	
	public void GetNewPath(Vector2 startPos, Vector2 endPos)
    {
		ai.prevStartPos   	= currentStartPos;
		ai.prevTargetPos 	= currentTargetPos;
		ai.prevT 			= currentT;
		
		ai.startGrid = startPos;
		ai.endGrid = endPos;
		// Drops the old attack target; UpdatePath sets a new one only if the first target cell
		// holds an object.
		ai.currentAttackTarget = null;
        ai.FindPath();
		
		UpdateMoveDirection(theSprite);
	}
	
	private void UpdatePath()
	{
		int count = ai.finalMovePath.Count;
		if(count > 1)
		{
			// Entries run goal-first, so the last two form the segment being walked.
			currentStartPos = ai.finalMovePath[count - 1];
			currentTargetPos = ai.finalMovePath[count - 2];
			moveDirection = currentTargetPos - currentStartPos;
			// Row-major index x + y * width: target (3, 2) on a grid 10 wide gives 23.
			int gridNum = (int)(currentTargetPos.x + (currentTargetPos.y * (int)GameEngine.instance.finalMaxGrids.x));
			// Only non-NPC creeps take the object in that cell as their attack target;
			// GetComponent gives null if it has no TowerComponent.
			if(GameEngine.instance.gameGrids[gridNum].theGameObject != null && !ai.creepComp.isNPC)
			{
				ai.currentAttackTarget = GameEngine.instance.gameGrids[gridNum].theGameObject.GetComponent<TowerComponent>();
			}
		}
	}
	
	private void UpdateMoveDirection(tk2dSprite creepSprite)
	{
		int count = ai.finalMovePath.Count;
		if(count > 1)
		{
			UpdatePath();
		}
		else
		{
			// With one entry or none left, the creep stands on endGrid with zero direction, which
			// UpdateSprite shows as the Down sprite.
			currentStartPos = ai.endGrid;
			currentTargetPos = ai.endGrid;
			moveDirection = Vector2.zero;
		}
		UpdateSprite(creepSprite);
		
		// Progress restarts at 0 for each segment, so any overshoot past 1 from Move is dropped.
		currentT = 0f;
		// A prevT of -1 marks that there is no saved progress.
		if(ai.prevT != -1f)
		{
			//If previous path is the same
			if((currentStartPos - ai.prevStartPos).magnitude == 0f && (currentTargetPos - ai.prevTargetPos).magnitude == 0f)
			{
				currentT = ai.prevT;
			}
			else
			{
				// Otherwise the old target is pushed as the new start, and the creep walks back
				// along its old segment toward the new path's first cell. If that cell is the old
				// start, a creep 30% of the way from A to B (prevT 0.3) gets currentT 0.7 from B
				// to A, which is the same spot.
				ai.finalMovePath.Add(ai.prevTargetPos);
				UpdatePath();
				
				currentT = 1f - ai.prevT;
			}
			// Reset so the saved progress is used once only.
			ai.prevT = -1f;
		}
	}
	
	private void UpdateSprite(tk2dSprite sprite)
	{
		// Sprite names are the creep prefix plus a direction suffix; left-facing moves reuse the
		// right-facing art and flip it.
		string creepName = GetCreepName(type);
		bool isFlip = false;
        // A direction of (-1, 1) picks Upright with a flip; (0, 0) matches no test and falls
        // through to Down.
        if(moveDirection.x > 0 && moveDirection.y > 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Upright", false);
        }
		else if(moveDirection.x > 0 && moveDirection.y < 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Downright", false);
        }
        else if(moveDirection.x < 0 && moveDirection.y > 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Upright", false);
			isFlip = true;
        }
		else if(moveDirection.x < 0 && moveDirection.y < 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Downright", false);
			isFlip = true;
        }
        else if(moveDirection.x > 0 && moveDirection.y == 0)
        {
			GeneralHelper.instance.ChangeSprite(sprite, creepName + "Right", false);
        }
        else if(moveDirection.x < 0 && moveDirection.y == 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Right", false);
			isFlip = true;
        }
        else if(moveDirection.x == 0 && moveDirection.y > 0)
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Up", false);
        }
        else
        {
        	GeneralHelper.instance.ChangeSprite(sprite, creepName + "Down", false);
        }
		GeneralHelper.instance.FlipSprite(sprite, isFlip);
	}
	
	public void UpdateT()
	{
		// Progress per second is walkSpeed divided by the segment length, so speed stays in world
		// units: walkSpeed 2, length 4, buff 1 and deltaTime 0.1 add 0.05 to currentT.
		float dist = (currentTargetPos - currentStartPos).magnitude;
		currentT += ((walkSpeed/dist) * Time.deltaTime * speedBuffValue);
	}

	public void Move()
	{
		if(!ai.HasReachedDestination())
		{
			// Position uses currentT before this frame's advance.
			UpdatePos(currentStartPos, currentTargetPos, currentT);
			UpdateT();
			if(currentT >= 1f)
			{
				// The guard keeps RemoveAt off an empty list.
				if(ai.finalMovePath.Count > 0)
                	ai.finalMovePath.RemoveAt(ai.finalMovePath.Count - 1);
                UpdateMoveDirection(theSprite);
				// Reaching the goal marks the creep for removal; GameEngine.LateUpdate charges the
				// player its moneyLostPerMiss as it removes it.
				if(Vector3.Distance(theGO.transform.localPosition, GameEngine.instance.creepTargetPos) <= 0)
		        {
		        	ai.creepComp.flaggedToDestroy = true;
		        }
			}
	    }
	}
	
	public void ForceMove(Vector2 start, Vector2 end)
	{
		//If new target, then move forcefully
		if((currentTargetPos - end).magnitude > 0)
		{
			currentStartPos = start;
			currentTargetPos = end;
			currentT = (walkSpeed * speedBuffValue * Time.deltaTime);
		}
		
		// Movement stops once currentT passes 1, but direction and sprite are still refreshed on
		// every call.
		if(currentT <= 1f)
		{
			UpdatePos(currentStartPos, currentTargetPos, currentT);
			UpdateT();
		}
		moveDirection = currentTargetPos - currentStartPos;;
		UpdateSprite(theSprite);
		
		// Each call made while a builder NPC is at its target with currentT at 1 or more uses up
		// one queued tower, building it from the head of the queue.
		if(ai.creepComp.isNPC && ai.creepComp.isBuilder && currentT >= 1f)
		{
			//Construct pending new building
			if(GameEngine.instance.towersQueueList.Count > 0)
			{
				TowerQueue tq = GameEngine.instance.towersQueueList[0];
				GameEngine.instance.BuildNewTower(tq.prefabNum, tq.towerPos);
				GameEngine.instance.DestroyQueuedTower(0);
			}
			else//else return home then clear the forced position
			{
				GameEngine.instance.ResetBuilderNpcForcedPos();
			}
		}
	}
	
	public void UpdatePos(Vector3 start, Vector3 end, float t)
	{
		// Slerp interpolates the vectors' direction and length separately, so between points at
		// different angles from the origin the creep follows an arc rather than a straight line.
		theGO.transform.localPosition = Vector3.Slerp (start, end, t);
	}

	public void Update(CreepComponent theCreepComp)
	{
		// Returning while paused also freezes every buff timer.
		if(GameEngine.instance.isGamePaused) return;
		// When a timer runs out, the factor goes back to 1 through the same setter, which for
		// speed also rescales the shot timer.
		if(speedBuffDuration > 0)
		{
			speedBuffDuration -= Time.deltaTime;
			if(speedBuffDuration <= 0f)
			{
				SetSpeedValue(1f, 0f);
			}
		}
		
		if(healthBuffDuration > 0)
		{
			healthBuffDuration -= Time.deltaTime;
			if(healthBuffDuration <= 0f)
			{
				SetHealthValue(1f, 0f);
			}
		}

		if(wearCustomeDuration > 0)
		{
			wearCustomeDuration -= Time.deltaTime;
			if(wearCustomeDuration <= 0f)
			{
				// Clamped to 0 so that GetCreepName's greater-than-zero test ends the costume.
				wearCustomeDuration = 0f;
			}
		}

		// Recomputed every frame, so a health buff scales hp without changing the stored base
		// value. A killed creep keeps the hp it was killed at.
		if(hp > 0)
			hp = nonStatusAffectedHp * healthBuffValue;
		if(theCreepComp.hpBar != null)
		{
			// Bar = hp / (component base hp * health buff * hpMultiplier). With base 100,
			// multiplier 1.5 and buff 2, hp is 150 * 2 = 300 and the bar reads 300 / 300 = 1.
			theCreepComp.hpBar.Value = hp / (theCreepComp.hp * healthBuffValue * hpMultiplier);
		}
	}
	
	public void SetSpeedValue(float val, float dur)
	{
		// The timer is multiplied by the old factor and divided by the new one, so ending a buff
		// undoes the earlier division and the same buff applied again leaves it as it is.
		// A creep that has not started yet has no ai, and so no timer to manage.
		if(ai != null)
			ai.timerSinceLastShot = ai.timerSinceLastShot * speedBuffValue / val;//manage Timer so it wont be delayed
		SetSpeedBuffValue(val, dur);
	}
	
	public void SetHealthValue(float val, float dur)
	{
		SetHealthBuffValue(val, dur);
	}

	public void SetWearCustomeValue(float dur)
	{
		SetWearCustomeDurValue(dur);
	}
	
	private string GetCreepName(int creepType)
	{
		string creepName = string.Empty;
		// Gives the sprite name prefix for each creep type; a type not listed gets the same prefix
		// as the last case.
		switch((CREEP_TYPE)creepType)
        {
        case CREEP_TYPE.CT_BIGBOSS:
	        creepName = "Bigboss_";
			break;
        case CREEP_TYPE.CT_BROKE:
	        creepName = "Broke_";
			break;
		case CREEP_TYPE.CT_COURIER:
	        creepName = "Courier_";
			break;
		case CREEP_TYPE.CT_FAT:
	        creepName = "Fat_";
			break;
        case CREEP_TYPE.CT_MOB:
	        creepName = "Mob_";
			break;
		case CREEP_TYPE.CT_MONEYLESS:
	        creepName = "Moneyless_";
			break;
        case CREEP_TYPE.CT_RIOT:
	        creepName = "Riot_";
			break;
		case CREEP_TYPE.CT_SUIT:
	        creepName = "Suit_";
			break;
        case CREEP_TYPE.CT_DESKFAN:
	        creepName = "Deskfan_";
			break;
		case CREEP_TYPE.CT_FIREWORK:
	        creepName = "Firework_";
			break;
        case CREEP_TYPE.CT_SATPAM_V1:
	        creepName = "Satpamv1_";
			break;
        case CREEP_TYPE.CT_SATPAM_V2:
	        creepName = "Satpamv2_";
			break;
        case CREEP_TYPE.CT_SATPAM_V3:
	        creepName = "Satpamv3_";
			break;
		case CREEP_TYPE.CT_AHOK:
			creepName = "Ahok_";
			break;
		default:
	        creepName = "Ahok_";
	        break;
        }
		// An active costume overrides every type's prefix.
		if(wearCustomeDuration > 0)
		{
			creepName = "Chicken_";
		}
		return creepName;
	}
}
