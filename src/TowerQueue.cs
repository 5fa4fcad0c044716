/*
 * Holds one pending tower build: prefab index, grid position and a game object.
 */
using UnityEngine;

public class TowerQueue
{
	public Vector2 towerPos;
	public int prefabNum;
	public GameObject theGO;
	
	public TowerQueue(int towerNum, Vector2 pos, GameObject tempGO)
	{
		prefabNum 			= towerNum;
		towerPos 			= pos;
		this.theGO 			= tempGO;
	}
}
