/*
 * Pairs a sprite with a timer value, both set once in the constructor.
 */
using UnityEngine;

public class AoeSplashHelper
{
	public tk2dSprite theSprite;
	public float theTimer;
	
	public AoeSplashHelper(tk2dSprite spr, float tmr)
	{
		theSprite 			= spr;
		theTimer 			= tmr;
	}
}
