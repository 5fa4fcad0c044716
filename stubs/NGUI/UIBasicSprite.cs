// Stand-in for NGUI's UIBasicSprite: the sprite base with its mirroring.
public class UIBasicSprite : UIWidget {
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip;
}
