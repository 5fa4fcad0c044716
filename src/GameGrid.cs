using UnityEngine;

/// <summary>
/// One cell of the grid: theGameObject is the tower built on it, theCollider the cell's touch
/// collider. Cells in the padding around the playable area are not walkable.
/// </summary>
public class GameGrid
{
	public int row;
	public int column;
	public bool isWalkable;
	public GameObject theGameObject;
	public BoxCollider2D theCollider;
	
	public GameGrid(int x, int y, int maxX, int maxY, int paddingX, int paddingY)
	{
		row 			= x;
		column 			= y;
		// The padding lies evenly on both sides, e.g. one cell each side for a padding of 2.
		isWalkable 		= x >= paddingX / 2 && x < maxX + paddingX / 2 && y >= paddingY / 2 && y < maxY + paddingY / 2;
	}
}
