using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the plug-ins hold static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as Player does, on a fresh engine: the scenes Player builds, the Title scene,
// then input lines through Player's own Commands.
static class Game {
	// A fresh save folder unless the test keeps the one of its last start.
	public static void Title(bool debug = false, bool keepSave = false) {
		Host.Reset();
		if (!keepSave)
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("td-test").FullName);
		UnityEngine.Random.InitState(7);
		Scenes.Register(debug);
		Host.LoadScene("Title");
	}

	// Title, then the play button: the Gameplay scene, started.
	public static GameEngine Play(bool debug = false, bool keepSave = false) {
		Title(debug, keepSave);
		Run("press TitleHelper PlayGame", "wait 0.1");
		return GameEngine.instance;
	}

	public static void Run(params string[] lines) {
		foreach (string line in lines)
			Commands.Run(line);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	// Runs frames until done() holds; fails after max frames.
	public static void Until(Func<bool> done, int max = 900) {
		for (int i = 0; !done(); i++) {
			Assert.True(i < max, "timed out");
			Host.Frame();
		}
	}
}
