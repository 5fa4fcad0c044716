// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named clip of frameCount frames played at fps
// frames a second.
[System.Serializable]
public class tk2dSpriteAnimationClip {
	public string name;
	public float fps = 30f;
	public int frameCount;

	public float Length {
		get { return frameCount / fps; }
	}
}
