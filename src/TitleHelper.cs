using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The title screen: its play button starts the game, and GlobalHelper hides facebookButton once
/// the player is logged in.
/// </summary>
public class TitleHelper : MonoBehaviour {
	public static TitleHelper instance;

	public GameObject facebookButton;

	void Awake() {
		// Same single-instance rule as AdmobHelper: a second copy destroys itself.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	public void PlayGame() {
		GlobalHelper.instance.PlaySoundUiClick();
		SceneManager.LoadScene("Gameplay");
	}
}
