using UnityEngine;

/// <summary>
/// Holds a reference to a creep component for other objects to reach.
/// </summary>
public class CreepHelper : MonoBehaviour {

	public CreepComponent creepComp;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
