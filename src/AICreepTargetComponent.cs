/*
 * Drives target choice for a unit tied to a tower through towerParent. Each unpaused frame it
 * drops an enemy that has left the tower's weapon radius, sends the unit back toward the tower's
 * unitWaypoint, and picks the nearest eligible enemy when it holds none. The chosen target is
 * written into theCreep.ai, which then attacks and chases it, and SetNewTarget also asks for a
 * path toward the target for NPC units. LateUpdate retargets when the target is flagged for
 * destruction and prunes destroyed entries from collidedObjectList.
 */
using UnityEngine;
using System.Collections.Generic;

public class AICreepTargetComponent : MonoBehaviour 
{
	public CreepComponent creepComp;
	public List<CreepComponent> collidedObjectList;
	
	// Use this for initialization
	void Start()
	{
	}
	
	void Update()
	{
		if (GameEngine.instance.isGamePaused) return;

		if (creepComp.theCreep.ai.currentAttackTargetCreep != null)
		{
			// Range is measured from the parent tower, not from the unit, so a unit keeps its
			// target only while that target stays inside the tower's weapon radius, however far
			// the unit itself has moved.
			float distance = (creepComp.towerParent.transform.localPosition - creepComp.theCreep.ai.currentAttackTargetCreep.transform.localPosition).magnitude;
			if (distance > creepComp.towerParent.weaponTargetRadius)
			{
				creepComp.theCreep.ai.currentAttackTargetCreep = null;

				if (creepComp.theCreep.ai.currentAttackTargetCreep == null)
				{
					if (!creepComp.isNPC)
					{
						creepComp.theCreep.ai.currentAttackTarget = null;

						// FindPath stores points from the goal down to the start, so the last
						// entries are the waypoints nearest the unit and Count - 2 is the next one
						// to walk to.
						creepComp.theCreep.currentTargetPos = creepComp.theCreep.ai.finalMovePath[creepComp.theCreep.ai.finalMovePath.Count - 2];

						if (creepComp.theCreep.ai.finalMovePath.Count > 2)
						{
							Vector3 vec2 = creepComp.theCreep.ai.finalMovePath[creepComp.theCreep.ai.finalMovePath.Count - 1];
							Vector3 vec3 = creepComp.theCreep.ai.finalMovePath[creepComp.theCreep.ai.finalMovePath.Count - 2];

							Vector3 vec21 = vec2 - creepComp.transform.localPosition;
							Vector3 vec31 = vec3 - creepComp.transform.localPosition;
							Vector3 vec23 = vec3 - vec2;

							// The angle at the unit between the last two waypoints shows whether
							// they lie in about the same direction. If they do, the nearer one is
							// dropped and the unit heads straight for the one after it instead of
							// first walking to the nearer one.
							float dot = Vector3.Dot(vec21, vec31);
							// Mathf.Acos returns radians in 0..π, so the 15 degrees are converted
							// before the test. A zero-length vector gives NaN, which fails it.
							float angle = Mathf.Acos(dot / (vec21.magnitude * vec31.magnitude));

							if (angle <= 15 * Mathf.Deg2Rad)
							{
								creepComp.theCreep.currentTargetPos = creepComp.theCreep.ai.finalMovePath[creepComp.theCreep.ai.finalMovePath.Count - 3];
								creepComp.theCreep.ai.finalMovePath.RemoveAt(creepComp.theCreep.ai.finalMovePath.Count - 1);
							}
						}
					}

					// A unit with a tower is re-pathed from where it stands to the tower's
					// unitWaypoint once its target is lost.
					if (creepComp.theCreep.ai.currentAttackTargetCreep == null && creepComp.towerParent != null)
					{
						Debug.Log("creepComp.towerParent.unitWaypoint : "+creepComp.towerParent.unitWaypoint);

						creepComp.theCreep.GetNewPath(creepComp.transform.localPosition, creepComp.towerParent.unitWaypoint);
					}
				}
			}
		}

		if (creepComp.theCreep.ai.currentAttackTargetCreep == null)
		{
			SetNewTarget();
		}
	}
	
	void LateUpdate()
	{
		if (GameEngine.instance.isGamePaused) return;
		
		if (creepComp.theCreep.ai.currentAttackTargetCreep != null)
			if (creepComp.theCreep.ai.currentAttackTargetCreep.flaggedToDestroy)
				SetNewTarget();

		// Walking backward keeps the indices valid while RemoveAt shifts later entries down.
		for (int i = collidedObjectList.Count - 1; i >= 0; i--)
		{
			if (collidedObjectList[i].flaggedToDestroy)
			{
				collidedObjectList.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Clears the target, then scans creepsList for units of the opposite side (one NPC, the other
	/// not) whose unit type is allowed and that lie within the tower's radius. Among those it keeps
	/// the one nearest to this unit. Example: with radius 5, enemies 4 and 6 from the tower and 3
	/// and 1 from the unit, only the first qualifies, so it is chosen though it is farther from the
	/// unit.
	/// </summary>
	public void SetNewTarget()
	{
		creepComp.theCreep.ai.currentAttackTargetCreep = null;

		if (ValidationCheckFailed()) return;

		float closestDist = Mathf.Infinity;
		int closestCreepIndex = -1;
		for (int i = 0; i < GameEngine.instance.creepsList.Count; i++)
		{
			CreepComponent curCreepComp = GameEngine.instance.creepsList[i];

			// The ignore flag depends only on this unit, so when it is set no enemy is ever
			// picked.
			bool ignoreCreep = creepComp.ignoreCreepNPC;
			if (GameEngine.instance.UseDebugHelperValue())
			{
				ignoreCreep = !DebugHelper.instance.debugCreepComp[creepComp.GetDebugCreepNum()].attackSatpam;
			}

			if (creepComp.AllowToAttackThisCreep((UNIT_TYPE) curCreepComp.theCreep.unitType))
			{
				if ((creepComp.isNPC && !curCreepComp.isNPC) || (!creepComp.isNPC && curCreepComp.isNPC))
				{
					if (!ignoreCreep)
					{
						float dist = (creepComp.towerParent.transform.localPosition - curCreepComp.transform.localPosition).magnitude;
						if (dist < creepComp.towerParent.weaponTargetRadius)
						{
							float creepDist = (creepComp.transform.localPosition - curCreepComp.transform.localPosition).magnitude;

							if (creepDist < closestDist)
							{
								closestDist = creepDist;
								closestCreepIndex = i;
							}
						}
					}
				}
			}
		}

		if (closestCreepIndex > -1 && closestCreepIndex < GameEngine.instance.creepsList.Count)
		{
			creepComp.theCreep.ai.currentAttackTargetCreep = GameEngine.instance.creepsList[closestCreepIndex];
			GetNewAiPath();
		}
	}

	/// <summary>
	/// For NPC units this requests a path from the unit's clamped grid cell to the target's clamped
	/// grid cell; for other units no path is requested here.
	/// </summary>
	public void GetNewAiPath()
	{
		if (creepComp.isNPC)
		{
			creepComp.theCreep.GetNewPath(GameEngine.instance.ClampGridPos(creepComp.transform.localPosition), GameEngine.instance.ClampGridPos(creepComp.theCreep.ai.currentAttackTargetCreep.transform.localPosition));
			
			Debug.Log("target : "+(Vector2)creepComp.theCreep.ai.currentAttackTargetCreep.transform.localPosition);
		}
		else
		{
			bool ignoreCreep = creepComp.ignoreCreepNPC;
			if (GameEngine.instance.UseDebugHelperValue())
			{
				ignoreCreep = !DebugHelper.instance.debugCreepComp[creepComp.GetDebugCreepNum()].attackSatpam;
			}
		}
	}

	/// <summary>
	/// Returns true when this unit should not look for targets at all: a non-NPC unit that ignores
	/// NPCs, or any unit whose weapon damage is zero or less.
	/// </summary>
	bool ValidationCheckFailed()
	{
		bool ignoreCreep = creepComp.ignoreCreepNPC;
		if (GameEngine.instance.UseDebugHelperValue())
		{
			ignoreCreep = !DebugHelper.instance.debugCreepComp[creepComp.GetDebugCreepNum()].attackSatpam;
		}

		if (!creepComp.isNPC && ignoreCreep) return true;

		if (creepComp.weaponDamage <= 0) return true;

		return false;
	}
}
