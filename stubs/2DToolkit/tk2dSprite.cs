// Stand-in for 2D Toolkit's tk2dSprite: a sprite that shows the named sprite of its collection,
// mirrored when FlipX is set, tinted by color; hidden through Behaviour.enabled.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName;	// the sprite last set
	public bool FlipX;
	public Color color = Color.white;

	public void SetSprite(string name) {
		spriteName = name;
	}
}
