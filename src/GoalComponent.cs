using UnityEngine;

public class GoalComponent : MonoBehaviour
{
	// Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    
    void OnTriggerEnter2D(Collider2D coll)
	{
		CreepHelper creep = coll.GetComponent<CreepHelper>();
        // A creep entering the goal is marked for removal; GameEngine.LateUpdate charges its miss.
        if(creep != null && creep.gameObject.layer == LayerMask.NameToLayer("Creep"))
        {
        	creep.creepComp.flaggedToDestroy = true;
        }
	}
	
	void OnTriggerStay2D(Collider2D coll)
	{
		
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{
		CreepHelper creep = coll.GetComponent<CreepHelper>();
        if(creep != null && creep.gameObject.layer == LayerMask.NameToLayer("Creep"))
        {
        }
	}
}
