/*
 * Sets sprite names, flips, alpha, text and colors on display objects that may carry
 * UISprite/UILabel components or their tk2d counterparts, and wraps a few iTween calls. Each
 * Transform overload looks up both component kinds and hands each result to a typed overload,
 * which returns at once on null. So an object with one kind, both or neither needs no checks by
 * the caller. A single instance is kept in the static field, survives scene loads, and is reached
 * by other code through that field.
 */
using UnityEngine;

public class GeneralHelper : MonoBehaviour {

	public static GeneralHelper instance;

	// Use this for initialization
	void Awake () {
        // A second copy arriving with a later scene is destroyed, so the static field keeps
        // pointing at the first one.
        if (instance != null && instance != this)
        {
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		// Keeps the device screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeSprite(Transform obj, string spriteName, bool defaultSize = false)
	{
        if (obj == null)
        {
			return;
		}

		// Both lookups run even when the first finds a component, so an object holding both kinds
		// gets the new name on each.
		UISprite uiSprite = obj.GetComponent<UISprite>();
		this.ChangeSprite(uiSprite, spriteName, defaultSize);

		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		this.ChangeSprite(sprite, spriteName, defaultSize);
	}

	public void ChangeSprite(UISprite uiSprite, string spriteName, bool defaultSize = false)
	{
        if (uiSprite == null)
        {
			return;
		}

		uiSprite.spriteName = spriteName;

		// With defaultSize the widget takes the sprite's pixel size in the atlas: an atlas entry
		// of 64 by 32 makes the widget 64 by 32. Otherwise the current dimensions stay.
		if (defaultSize) {
			uiSprite.SetDimensions(uiSprite.GetAtlasSprite().width, uiSprite.GetAtlasSprite().height);
		}
	}

	public void ChangeSprite(tk2dSprite sprite, string spriteName, bool defaultSize = false)
	{
        if (sprite == null)
        {
			return;
		}

		sprite.SetSprite(spriteName);
	}

	public void FlipSprite(Transform obj, bool flip)
	{
		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		this.FlipSprite (sprite, flip);

		UISprite uiSprite = obj.GetComponent<UISprite>();
		this.FlipSprite (uiSprite, flip);
	}

	public void FlipSprite(tk2dSprite sprite, bool flip)
	{
		if (sprite != null) {
			sprite.FlipX = flip;
		}
	}

	public void FlipSprite(UISprite uiSprite, bool flip)
	{
		if (uiSprite != null) {
			if (flip) {
				uiSprite.flip = UIBasicSprite.Flip.Horizontally;
			} else {
				uiSprite.flip = UIBasicSprite.Flip.Nothing;
			}
		}
	}

	public void ChangeSpriteAlpha(Transform obj, float alpha)
	{
        if (obj == null)
        {
			return;
		}

		UISprite uiSprite = obj.GetComponent<UISprite>();
		this.ChangeSpriteAlpha(uiSprite, alpha);

		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		this.ChangeSpriteAlpha(sprite, alpha);
	}

	public void ChangeSpriteAlpha(UISprite uiSprite, float alpha)
	{
        if (uiSprite == null)
        {
			return;
		}

		// Color is a struct, so a fresh one is built from the current rgb with only the alpha
		// replaced, then assigned back.
		uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, alpha);
	}

	public void ChangeSpriteAlpha(tk2dSprite sprite, float alpha)
	{
        if (sprite == null)
        {
			return;
		}

		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}

	public void ChangeChildSpriteAlpha(Transform obj, string childName, float alpha)
	{
        if (obj == null)
        {
			return;
		}

		// A plain name is matched only among direct children; when no child matches, nothing
		// changes.
		Transform child = obj.FindChild(childName);
        if (child != null)
        {
            this.ChangeSpriteAlpha(child, alpha);
        }
    }

	public void ChangeText(Transform obj, string text)
	{
        if (obj == null)
        {
			return;
		}

		UILabel uiLabel = obj.GetComponent<UILabel>();
		this.ChangeText(uiLabel, text);

		tk2dTextMesh uiText = obj.GetComponent<tk2dTextMesh>();
		this.ChangeText(uiText, text);
	}

	public void ChangeText(UILabel uiLabel, string text)
	{
        if (uiLabel == null)
        {
			return;
		}

		uiLabel.text = text;
	}

	public void ChangeText(tk2dTextMesh uiText, string text)
	{
        if (uiText == null)
        {
			return;
		}

		uiText.text = text;
	}

	public void ChangeTextAlpha(Transform obj, float alpha)
	{
        if (obj == null)
        {
			return;
		}

		UILabel uiLabel = obj.GetComponent<UILabel>();
		this.ChangeTextAlpha(uiLabel, alpha);

		tk2dTextMesh uiText = obj.GetComponent<tk2dTextMesh>();
		this.ChangeTextAlpha(uiText, alpha);
	}

	public void ChangeTextAlpha(UILabel uiLabel, float alpha)
	{
        if (uiLabel == null)
        {
			return;
		}

		// Alpha changes go through ChangeTextColor with the label's current rgb, so only
		// transparency moves.
		this.ChangeTextColor(uiLabel, uiLabel.color.r, uiLabel.color.g, uiLabel.color.b, alpha);
	}

	public void ChangeTextAlpha(tk2dTextMesh uiText, float alpha)
	{
        if (uiText == null)
        {
			return;
		}

		this.ChangeTextColor(uiText, uiText.color.r, uiText.color.g, uiText.color.b, alpha);
	}

	public void ChangeTextColor(Transform obj, float r, float g, float b, float a = 1)
	{
        if (obj == null)
        {
			return;
		}

		UILabel uiLabel = obj.GetComponent<UILabel>();
		this.ChangeTextColor(uiLabel, r, g, b, a);

		tk2dTextMesh uiText = obj.GetComponent<tk2dTextMesh>();
		this.ChangeTextColor(uiText, r , g, b, a);
	}

	public void ChangeTextColor(UILabel uiLabel, float r, float g, float b, float a = 1)
	{
        if (uiLabel == null)
        {
			return;
		}

		uiLabel.color = new Color(r, g, b, a);
	}

	public void ChangeTextColor(tk2dTextMesh uiText, float r, float g, float b, float a = 1)
	{
        if (uiText == null)
        {
			return;
		}

		uiText.color = new Color(r ,g ,b ,a);
	}

	public void ChangeSpriteCollection (UISprite uiSprite, UIAtlas[] atlas, int atlasNum) {

        if (uiSprite == null)
        {
			return;
		}

		// atlasNum must be a valid index into atlas; only a null sprite is guarded against.
		uiSprite.atlas = atlas[atlasNum];
	}

	public string FormatDisplayValue(float val)
	{
        // Under this pattern a zero would format as an empty string, because '#' shows no
        // insignificant digits, hence the explicit "0". Other values are rounded to whole numbers
        // and grouped with the culture's separator, so 1234567.4 becomes "1,234,567" under an
        // English culture.
        if (val != 0)
        {
            return val.ToString("#,#,#,#");
        }
        else
        {
			return "0";
        }
	}

	public void PunchObject (GameObject obj, float x, float y, float time, iTween.LoopType loopType = iTween.LoopType.none, float delay = 0)
	{
		iTween.PunchScale (obj, iTween.Hash ("x", x, "y", y, "time", time, "delay", delay, "easetype", "linear", "looptype", loopType));
	}

	public void MoveToObject (GameObject obj, float x, float y, bool isLocal, float time, GameObject completeObj, string completeCb = null)
	{
		iTween.MoveTo (obj, iTween.Hash ("x", x, "y", y, "time", time, "islocal", isLocal , "easetype", "linear", "oncompletetarget", completeObj, "oncomplete", completeCb));
	}

	public void ChangeValueUpdate(GameObject obj, float time, float fromVal, float toVal, GameObject updateObj, string updateCb, GameObject completeObj, string completeCb)
	{
		// iTween moves a number from fromVal to toVal over time seconds. It sends each step's
		// value to updateCb on updateObj, then sends completeCb to completeObj.
		iTween.ValueTo(obj, iTween.Hash("time", time, "from", fromVal, "to", toVal, "onupdate", updateCb, "onupdatetarget", updateObj,
			"oncomplete", completeCb, "oncompletetarget", completeObj));
	}

}
