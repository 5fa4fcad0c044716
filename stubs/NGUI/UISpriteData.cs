// Stand-in for NGUI's UISpriteData: one sprite of an atlas, its name and pixel size.
[System.Serializable]
public class UISpriteData {
	public string name;
	public int width;
	public int height;
}
