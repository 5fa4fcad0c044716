/*
 * Finds grid paths with A* and holds one unit's combat state. FindPath grows the search from
 * startGrid by orthogonal steps through CheckSurroundings, which scores each in-bounds walkable
 * neighbour in CheckValidityAndPutInOpenList and moves the expanded node to the closed list. When
 * the goal cannot be reached, it uses the closed node nearest the goal instead. The route is
 * rebuilt by following parent positions and stored in finalMovePath from the goal back to the
 * start. UpdateAI either steers a builder NPC, attacks a unit or tower on the weapon timer, or
 * moves the unit along its path, and LateUpdateAI drops a tower target flagged for destruction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One search cell: g is the cost from the start, h the estimate to the goal and f their sum. Row
/// and column hold the grid x and y, and parentPos the cell it was reached from, which is how
/// FindPath walks the route back.
/// </summary>
public class AStarNode
{
	public AStarNode parent;
	public Vector2 parentPos;
	public int g;
	public int h;
	public int f;
	public int row;
	public int column;
	
	public AStarNode(int x, int y, int movementCost, int heuristic, Vector2 parentPosition)
	{
		row = x;
		column = y;
		
		g = movementCost;
		h = heuristic;
		// f is set here and again whenever a cheaper route changes g.
		f = g + h;
		parentPos = parentPosition;
	}
}

public class AStarPathfinding 
{
	public List<AStarNode> openList;
	public List<AStarNode> closedList;
	public List<Vector2> finalMovePath;

	public Vector2 startGrid;
	public Vector2 endGrid;

	/// <summary>
	/// Orthogonal steps cost 10 and the heuristic is the Manhattan distance times 10, so g and h
	/// use the same scale.
	/// </summary>
	public int movementCostHorizontalOrVertical = 10;
	public int movementCostDiagonal = 14;
	public int heuristicMultiplier = 10;

	public bool targetFound;

	/// <summary>
	/// Besides the search, the object carries its unit's combat state: a unit or tower target and
	/// the time left until the next hit.
	/// </summary>
	public CreepComponent creepComp;
	public CreepComponent currentAttackTargetCreep;
	public TowerComponent currentAttackTarget;
	public float timerSinceLastShot;
	public Vector2 prevStartPos;
	public Vector2 prevTargetPos;
	public float prevT;

	public AStarPathfinding(Vector2 start, Vector2 end)
	{
		startGrid = start;
		endGrid = end;

		prevT = -1;

		targetFound = false;

		openList = new List<AStarNode>();
		closedList = new List<AStarNode>();
		finalMovePath = new List<Vector2>();
	}

	public void UpdateAI()
	{
		if (GameEngine.instance.isGamePaused) return;

		// Builder NPCs do not fight or follow FindPath, which returns at once for them; they are
		// forced toward the first queued tower position, or toward a position the engine asks for.
		if (creepComp.isNPC && creepComp.isBuilder)
		{
			if (GameEngine.instance.towersQueueList.Count > 0)
			{
				GameEngine.instance.ResetBuilderNpcForcedPos();
				creepComp.theCreep.ForceMove(creepComp.transform.localPosition, GameEngine.instance.towersQueueList[0].towerPos);
			}
			else
			{
				if (GameEngine.instance.ForceBuilderNpcToGoToSpecificPos())
				{
					creepComp.theCreep.ForceMove(creepComp.transform.localPosition, GameEngine.instance.ForceBuilderNpcToGoToThisPos());
				}
			}
		}
		else
		{
			if (currentAttackTargetCreep != null)
			{
				timerSinceLastShot -= Time.deltaTime;
				if (timerSinceLastShot <= 0)
				{
					float curTimer = creepComp.theCreep.weaponTimer;
					float curDmg = creepComp.theCreep.weaponDamage;
					if (GameEngine.instance.UseDebugHelperValue())
					{
						// With debug values on, the three SATPAM variants share the ZOMBIE_SATPAM
						// row of the debug table.
						int curCreepType = (int) creepComp.creepType;
						if (curCreepType == (int) CREEP_TYPE.CT_SATPAM_V1 ||
						    curCreepType == (int) CREEP_TYPE.CT_SATPAM_V2 ||
						    curCreepType == (int) CREEP_TYPE.CT_SATPAM_V3)
						{
							curCreepType = (int) CREEP_TYPE.ZOMBIE_SATPAM;
						}

						curDmg = DebugHelper.instance.debugCreepComp[curCreepType].weaponDamage;
						curTimer = DebugHelper.instance.debugCreepComp[curCreepType].weaponTimer;
					}
						
					// speedBuffValue scales the time between attacks. For example, a 2 s timer
					// with a 0.5 slow waits 4 s.
					timerSinceLastShot = curTimer / creepComp.theCreep.speedBuffValue;
					currentAttackTargetCreep.DamageTaken(curDmg);
				}

				float dist = (creepComp.transform.localPosition - currentAttackTargetCreep.transform.localPosition).magnitude;

				bool ignoreCreep = creepComp.ignoreCreepNPC;
				if (GameEngine.instance.UseDebugHelperValue())
				{
					ignoreCreep = !DebugHelper.instance.debugCreepComp[creepComp.GetDebugCreepNum()].attackSatpam;
				}

				// A forced move toward the target is made only when the unit ignores NPCs or is
				// between 0.5 and 3 units away; otherwise no forced move is made, while hits still
				// land on the timer.
				if (ignoreCreep || (dist >= 0.5f && dist <= 3))
				{
					creepComp.theCreep.ForceMove(creepComp.transform.localPosition, currentAttackTargetCreep.transform.localPosition);
				}
			}
			else if (currentAttackTarget != null && !creepComp.isNPC)
			{
				timerSinceLastShot -= Time.deltaTime;
				if (timerSinceLastShot <= 0)
				{
					float curTimer = creepComp.theCreep.weaponTimer;
					float curDmg = creepComp.theCreep.weaponDamage;
					if (GameEngine.instance.UseDebugHelperValue())
					{
						curDmg = DebugHelper.instance.debugCreepComp[(int) creepComp.creepType].weaponDamage;
						curTimer = DebugHelper.instance.debugCreepComp[(int) creepComp.creepType].weaponTimer;
					}
					
					timerSinceLastShot = curTimer / creepComp.theCreep.speedBuffValue;
					currentAttackTarget.DamageTaken(curDmg);
				}
			}
			else
			{
				// Moving resets the shot timer every frame, so after the unit stops by a target
				// the first hit waits one full interval.
				if (currentAttackTarget == null && currentAttackTargetCreep == null && !HasReachedDestination())
				{					
					creepComp.theCreep.Move();
					
					timerSinceLastShot = creepComp.theCreep.weaponTimer / creepComp.theCreep.speedBuffValue;
				}
			}
		}
	}

	public void LateUpdateAI()
	{
		if (GameEngine.instance.isGamePaused) return;
		
		if (currentAttackTarget != null)
			if (currentAttackTarget.flaggedToDestroy)
				currentAttackTarget = null;
	}

	/// <summary>
	/// True only when the unit is within 0.1 of endGrid and has no waypoints left.
	/// </summary>
	public bool HasReachedDestination()
	{
		if (creepComp == null) return false;
		return (creepComp.transform.localPosition - (Vector3) endGrid).magnitude <= 0.1f && finalMovePath.Count == 0;
	}

	public void FindPath()
	{
		if (creepComp.isNPC && creepComp.isBuilder)
			return;

		openList.Clear();
		closedList.Clear();
		finalMovePath.Clear();

		targetFound = false;

		// Equal start and end, or a unit already there, leave finalMovePath empty.
		if ((endGrid - startGrid).magnitude == 0 || HasReachedDestination()) return;

		// The start node's parentPos of (-1, -1) matches no grid cell, and the route walk stops at
		// the start cell before it would be read.
		AStarNode startNode = new AStarNode((int) startGrid.x, (int) startGrid.y, 0, CalculateHeuristic(startGrid, endGrid), -Vector2.one);
		openList.Add(startNode);

		CheckSurroundings(startGrid, endGrid, startNode);

		int bigNumber = 1000000;
		// Each pass expands the open node with the lowest f, and the <= comparison lets a later
		// entry win a tie. The loop ends when the goal cell has been expanded or no open node is
		// left.
		while(!targetFound && openList.Count > 0)
		{	
			int lowestF = bigNumber;
			int index = -1;
			for (int i = 0; i < openList.Count; i++)
			{
				if (openList[i].f <= lowestF)
				{
					lowestF = openList[i].f;
					index = i;
				}
			}

			CheckSurroundings(new Vector2(openList[index].row, openList[index].column), endGrid, openList[index]);
		}

		// The last closed node is the goal only if the search reached it. Otherwise the fallback
		// picks the closed node with the lowest h, ties going to the lowest f (held in
		// lowestGValue), so the unit walks as near the goal as it can get.
		AStarNode tempNode = closedList[closedList.Count - 1];
		if (tempNode.row != (int) endGrid.x || tempNode.column != (int) endGrid.y)
		{
			int lowestHeuristicValue = bigNumber;
			int lowestGValue = bigNumber;
			int closestNodeToTargetIndex = -1;

			for (int i = 0; i < closedList.Count; i++)
			{
				AStarNode tempCheckNode = closedList[i];
				if (tempCheckNode.h <= lowestHeuristicValue)
				{
					if (tempCheckNode.h < lowestHeuristicValue)
					{
						lowestGValue = bigNumber;
					}

					lowestHeuristicValue = tempCheckNode.h;
					if (tempCheckNode.f <= lowestGValue)
					{
						lowestGValue = tempCheckNode.f;
						closestNodeToTargetIndex = i;
					}
				}
			}

			tempNode = closedList[closestNodeToTargetIndex];
		}

		// Parents are followed from the chosen node back to the start cell, so the list runs goal
		// first and start last, and callers read the next waypoint near its end.
		finalMovePath.Add(new Vector2(tempNode.row, tempNode.column));

		do
		{
			for (int i = 0; i < closedList.Count; i++)
			{
				AStarNode nextNode = closedList[i];
				if (nextNode.row == (int) tempNode.parentPos.x && nextNode.column == (int) tempNode.parentPos.y)
				{
					tempNode = nextNode;
					finalMovePath.Add(new Vector2(tempNode.row, tempNode.column));
					break;
				}
			}
		}
		while (tempNode.row != (int) startGrid.x || tempNode.column != (int) startGrid.y);

		// A start with a fractional part is added as the exact last point, so the route begins
		// where the unit stands; for example a start of (2.5, 3) yields the cell (2, 3) followed
		// by (2.5, 3).
		if ((startGrid.x - (int) startGrid.x) > 0 || (startGrid.y - (int) startGrid.y) > 0)
		{
			finalMovePath.Add(new Vector2(startGrid.x, startGrid.y));
		}

		openList.Clear();
		closedList.Clear();
	}

	/// <summary>
	/// Adds the four orthogonal neighbours of the cell at base cost 10 on top of the parent's g,
	/// then closes the parent. The goal counts as found only once its own node is closed here.
	/// </summary>
	public void CheckSurroundings(Vector2 start, Vector2 end, AStarNode parentNode)
	{
		// trace going straight...
		Vector2 parentPos = new Vector2((int) start.x, (int) start.y);
		
		CheckValidityAndPutInOpenList((int) (start.x + 1), (int) start.y, movementCostHorizontalOrVertical, parentNode.g, parentPos, end);
		CheckValidityAndPutInOpenList((int) (start.x - 1), (int) start.y, movementCostHorizontalOrVertical, parentNode.g, parentPos, end);
		CheckValidityAndPutInOpenList((int) start.x, (int) (start.y + 1), movementCostHorizontalOrVertical, parentNode.g, parentPos, end);
		CheckValidityAndPutInOpenList((int) start.x, (int) (start.y - 1), movementCostHorizontalOrVertical, parentNode.g, parentPos, end);
		
		openList.Remove(parentNode);
		closedList.Add(parentNode);

		if (parentNode.row == (int) end.x && parentNode.column == (int) end.y)
		{
			targetFound = true;
		}
	}
	
	int CalculateHeuristic(Vector2 start, Vector2 end)
	{
		// The sum is truncated before scaling: from (0, 0) to (3, 4) gives 7 * 10 = 70, and a sum
		// of 2.5 gives 20.
		return (int) ((Mathf.Abs(end.x - start.x) + Mathf.Abs(end.y - start.y))) * heuristicMultiplier;
	}
	
	/// <summary>
	/// True only when both cells are inside the grid, walkable and hold no object.
	/// </summary>
	bool IsAbleToMoveDiagonally(int gridX1, int gridY1, int gridX2, int gridY2)
	{
		Vector2 finalMaxVal = GameEngine.instance.finalMaxGrids;
		
		if (gridX1 < 0 || gridX1 >= finalMaxVal.x || gridY1 < 0 || gridY1 >= finalMaxVal.y ||
		    gridX2 < 0 || gridX2 >= finalMaxVal.x || gridY2 < 0 || gridY2 >= finalMaxVal.y)
		{
			return false;
		}
		
		int index1 = GameEngine.instance.GetGridNum(gridX1, gridY1);
		int index2 = GameEngine.instance.GetGridNum(gridX2, gridY2);
		
		return (GameEngine.instance.gameGrids[index1].isWalkable &&
		        GameEngine.instance.gameGrids[index2].isWalkable &&
		        GameEngine.instance.gameGrids[index1].theGameObject == null &&
		        GameEngine.instance.gameGrids[index2].theGameObject == null);
	}
	
	public void CheckValidityAndPutInOpenList(int x, int y, int g, int parentNodeG, Vector2 parentPos, Vector2 end)
	{
		Vector2 finalMaxVal = GameEngine.instance.finalMaxGrids;
		
		if (x >= 0 && x < finalMaxVal.x && y >= 0 && y < finalMaxVal.y)
		{
			int index = GameEngine.instance.GetGridNum(x, y);
			// The cell must be walkable and its stored row and column must match the requested x
			// and y, so a grid index that maps to another cell is rejected.
			if (GameEngine.instance.gameGrids[index].isWalkable &&
			    GameEngine.instance.gameGrids[index].row == x &&
			    GameEngine.instance.gameGrids[index].column == y)
			{
				int h = CalculateHeuristic(new Vector2(x, y), end);
				
				int plusG = 0;
				// For units that cannot step on units, an occupied cell stays passable, but its
				// 10000 extra cost makes the search use it only when no free route is cheaper.
				if (creepComp != null && !creepComp.canStepOnUnit)
				{
					if (GameEngine.instance.gameGrids[index].theGameObject != null)
					{
						plusG = 10000;
					}
				}

				AStarNode node = new AStarNode(x, y, g + parentNodeG + plusG, h, parentPos);
					
				bool addToOpenList = true;
				// Closed cells are final, and an open cell keeps whichever route reached it more
				// cheaply.
				for (int i = 0; addToOpenList && (i < closedList.Count); i++)
				{
					if (closedList[i].row == node.row && closedList[i].column == node.column)
					{
						addToOpenList = false;
					}
				}

				for (int i = 0; addToOpenList && (i < openList.Count); i++)
				{
					if (openList[i].row == node.row && openList[i].column == node.column)
					{
						// A cheaper route updates g, f and parentPos.
						if (openList[i].g > node.g)
						{
							openList[i].g = node.g;
							openList[i].f = node.f;
							openList[i].parentPos = parentPos;
						}
						
						addToOpenList = false;
					}
				}
				
				if (addToOpenList)
				{
					openList.Add(node);
				}
			}
		}
	}
}
