// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays its clip once from Start, counting the clip's
// length down in game time, then calls AnimationCompleted(animator, clip) once.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimationClip clip;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	float timeLeft;
	bool playing;

	void Start() {
		timeLeft = clip.Length;
		playing = true;
	}

	void Update() {
		if (!playing)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft > 0f)
			return;
		playing = false;
		if (AnimationCompleted != null)
			AnimationCompleted(this, clip);
	}
}
