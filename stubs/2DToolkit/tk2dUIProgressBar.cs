// Stand-in for 2D Toolkit's tk2dUIProgressBar: a bar filled to Value (0 empty .. 1 full).
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour {
	public float Value;
}
