// Stand-in for EasyTouch's EasyTouch: the static touch events the game listens to. Fire* is the
// hosting surface (not EasyTouch API): Player and tests raise a finger's touches through it.
using UnityEngine;

namespace HedgehogTeam.EasyTouch {
	public class EasyTouch {
		public delegate void TouchStartHandler(Gesture gesture);
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void TouchUpHandler(Gesture gesture);

		public static event TouchStartHandler On_TouchStart;	// a finger goes down
		public static event TouchDownHandler On_TouchDown;	// each frame a finger stays down
		public static event TouchUpHandler On_TouchUp;	// a finger lifts

		// Each raises its event with a gesture at the given screen position; the handlers are those
		// subscribed when it is raised (a delegate is a snapshot).
		public static void FireTouchStart(Vector2 position) {
			TouchStartHandler handlers = On_TouchStart;
			if (handlers != null)
				handlers(new Gesture(position));
		}

		public static void FireTouchDown(Vector2 position) {
			TouchDownHandler handlers = On_TouchDown;
			if (handlers != null)
				handlers(new Gesture(position));
		}

		public static void FireTouchUp(Vector2 position) {
			TouchUpHandler handlers = On_TouchUp;
			if (handlers != null)
				handlers(new Gesture(position));
		}
	}
}
