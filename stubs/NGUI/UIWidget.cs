// Stand-in for NGUI's UIWidget: the base of labels and sprites; holds the tint and the pixel size set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width;
	public int height;

	public void SetDimensions(int w, int h) {
		width = w;
		height = h;
	}
}
