// Stand-in for Unity's Social API: the platform's sign-in and leaderboard UI. Authenticate signs in a local
// player and answers true on the next frame; the leaderboard UI prints a line.
using System;

namespace UnityEngine {
	public static class Social {
		public static LocalUser localUser { get; } = new LocalUser();

		public static void ShowLeaderboardUI() {
			Debug.Log(localUser.authenticated ? "leaderboard shown" : "leaderboard not shown: not signed in");
		}
	}

	public class LocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			Host.Later(() => {
				authenticated = true;
				Debug.Log("signed in: local player");
				callback(true);
			});
		}
	}
}
