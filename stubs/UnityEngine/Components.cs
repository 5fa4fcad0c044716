// Stand-in for the Unity engine's built-in components: colliders (3D and 2D), Camera, AudioSource/AudioClip,
// the UnityEngine.UI components and the Header attribute. No rendering, no sound, no physics bodies.
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
	}

	// 2D colliders take part in Host's trigger step: overlap of boxes and circles at transform.position + offset.
	public class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
	}

	// Screen coordinates are world coordinates here.
	public class Camera : Behaviour {
		public Vector3 WorldToViewportPoint(Vector3 position) { return new Vector3(position.x, position.y, 0f); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		// There is no audio device: a one-shot plays nothing.
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour {
	}

	public class Button : MonoBehaviour {
	}
}
