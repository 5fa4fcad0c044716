/*
 * Handles one touch on the play grid. OnTriggerEnter2D records the grid collider touched and, with
 * a build button active, shows the placeholder tower there. With no button active, no touch timer
 * running and no scroll, it opens the sell or upgrade popup, or sets the builder NPC's forced
 * position. Update destroys the indicator if no collider was recorded. Once timerToStayAlive, set
 * by other code, counts down, it queues a tower on that cell if the cell is empty and a build
 * button is still active.
 */
using UnityEngine;

public class TouchIndicatorComponent : MonoBehaviour
{
	public float timerToStayAlive;
	
	private Collider2D latestCollider;

	void Awake()
	{
		// -1 keeps the countdown off until another script sets a positive time.
		timerToStayAlive = -1f;
	}
	// Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    	if(latestCollider == null)
    	{
    		timerToStayAlive = 0f;
    		Destroy(gameObject);
    		return;
    	}
    	if(timerToStayAlive > 0f)
    	{
	    	timerToStayAlive -= Time.deltaTime;
	    	
	    	if(timerToStayAlive <= 0f)
	    	{
	    		// The row is clamped to 1 through maxGrids.y + paddingGrids.y - 2; with 10 and 2
	    		// that range is 1 to 10, so a touch on row 0 uses row 1.
	    		float newY = Mathf.Clamp((int)latestCollider.transform.localPosition.y, 1, (int)GameEngine.instance.maxGrids.y + (int)GameEngine.instance.paddingGrids.y - 2);
					
				int gridNum = GameEngine.instance.GetGridNum((int)latestCollider.transform.localPosition.x, (int)newY);
				// Only an empty cell gets a queued tower.
				if(GameEngine.instance.gameGrids[gridNum].theGameObject == null && GameEngine.instance.activeButtonUI > -1)
				{
					GameEngine.instance.AddTowerQueueToList(new Vector3(latestCollider.transform.localPosition.x, newY, latestCollider.transform.localPosition.z));
				}
				
	    		Destroy(gameObject);
	    	}
    	}
    }
    
    void LateUpdate()
    {
    	
    }
    
    void OnTriggerEnter2D(Collider2D coll)
	{
		if(GlobalHelper.instance.IsDebugMenuOpen()) return;
		if(GameEngine.instance.IsIngamePopupActive()) return;
		
        //finger now on grid
        if(coll.gameObject.layer == LayerMask.NameToLayer("Grid"))
        {
        	latestCollider = coll;
        	
			float newY = Mathf.Clamp((int)coll.transform.localPosition.y, 1, (int)GameEngine.instance.maxGrids.y + (int)GameEngine.instance.paddingGrids.y - 2);
				
			int gridNum = GameEngine.instance.GetGridNum((int)coll.transform.localPosition.x, (int)newY);
			if(GameEngine.instance.activeButtonUI > -1)
			{
				GameEngine.instance.touchPlaceHolderTower.SetActive(true);
				GameEngine.instance.touchPlaceHolderTower.transform.position = GameEngine.instance.gameGrids[gridNum].theCollider.transform.position;
			}
			else if(GameEngine.instance.activeButtonUI < 0 && GameEngine.instance.currentTouchTimer == -1f && !GameEngine.instance.isScrolling)
			{
				GameObject go = GameEngine.instance.gameGrids[gridNum].theGameObject;
				PopupUIHelper popUpSmall = GameEngine.instance.objectPopupSellUpgrade;
				TowerComponent tow = null;
	        	if(go != null)
	        	{
	        		tow = go.GetComponent<TowerComponent>();
	        	}
	        	else
	        	{
					//If risk turn out to be deallocated/destroyed, then we update force pos every time we touch an empty grid
	        		if(GameEngine.instance.towersQueueList.Count == 0)
					{
	        			GameEngine.instance.forceMoveBuilderNpcToThisPos = new Vector2(latestCollider.transform.localPosition.x, newY);
					}
	        	}
	        	// The first argument tells the popup whether the cell is occupied; tow stays null
	        	// for an empty cell.
	        	GameEngine.instance.DisplayPopUpSellUpgrade(go != null, tow);
			}
        }
	}
	
	void OnTriggerStay2D(Collider2D coll)
	{
		if(GlobalHelper.instance.IsDebugMenuOpen()) return;
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		if(GlobalHelper.instance.IsDebugMenuOpen()) return;
	}
}
