// Stand-in for 2D Toolkit's tk2dTextMesh: a text drawn in the world, holding its text and tint.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
	public Color color = Color.white;
}
