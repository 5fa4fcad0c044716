// Stand-in for EasyTouch's Gesture: one touch, its screen position, and the world point under it
// (screen coordinates are world coordinates here).
using UnityEngine;

namespace HedgehogTeam.EasyTouch {
	public class Gesture {
		public Vector2 position;

		public Gesture(Vector2 position) {
			this.position = position;
		}

		public Vector3 GetTouchToWorldPoint(Vector2 screenPos) {
			return new Vector3(screenPos.x, screenPos.y, 0f);
		}
	}
}
