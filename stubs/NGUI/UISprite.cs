// Stand-in for NGUI's UISprite: shows the sprite named spriteName from its atlas.
public class UISprite : UIBasicSprite {
	public string spriteName;
	public UIAtlas atlas;

	// The atlas entry for the current sprite name (null without an atlas or such a sprite).
	public UISpriteData GetAtlasSprite() {
		return atlas != null ? atlas.GetSprite(spriteName) : null;
	}
}
