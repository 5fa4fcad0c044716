using UnityEngine;

/// <summary>
/// Takes a screenshot and hands it to GlobalHelper for posting to Facebook. isTakingScreenshot
/// stays set until the post answers, so only one is taken at a time.
/// </summary>
public class ImageHelper : MonoBehaviour {
	public static ImageHelper instance;

	public bool isTakingScreenshot;

	void Awake() {
		// Same single-instance rule as AdmobHelper: a second copy destroys itself.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	public void TakeScreenshot() {
		if (isTakingScreenshot)
			return;

		isTakingScreenshot = true;
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();

		GlobalHelper.instance.PostScreenshotToFacebook("image", screenshot.EncodeToPNG(), "screenshot.png");
	}
}
