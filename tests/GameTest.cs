// The tests' host: each test starts from a fresh world, a fresh data folder and fresh singletons, then plays
// through the game's scripts as a user would.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (Engine, Scenes, the singletons), which is why the assembly runs
/// them one at a time.
/// </summary>
public abstract class GameTest {
	protected GameTest() {
		// A new folder named by a GUID for each test, so what one test saved is never read by the
		// next.
		Scenes.Start(Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N")));
		Restart();
		// A fixed seed, so the random layouts of the levels come out the same on every run.
		UnityEngine.Random.source = new System.Random(1);
	}

	// As the next run of the game: the singletons are made anew and read what was saved.
	protected static void Restart() {
		foreach (Type type in typeof(MainController).Assembly.GetTypes()) {
			FieldInfo instance = type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
			// Clears each type's private static instance, so the next GetInstance builds a new
			// one. Open generic types are skipped because a field of such a type cannot be set.
			if (instance != null && !type.ContainsGenericParameters) instance.SetValue(null, null);
		}
	}

	protected static MainController Main { get { return MainController.GetInstance(); } }

	// Loads a scene as the game does and runs the frame that lays it out.
	protected static void Load(string scene) {
		Application.LoadLevel(scene);
		Engine.Frame(0);
	}

	protected static void Run(float seconds) { Engine.Run(seconds); }
	protected static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(1f / 30); }

	// The keys of the red, yellow and blue buttons.
	protected static readonly KeyCode[] keys = { KeyCode.Z, KeyCode.X, KeyCode.C };

	// Runs frames until the condition holds; fails after the given game time.
	protected static void RunUntil(Func<bool> condition, float seconds = 30) {
		// The limit is game time, at 1/30 s a frame. A condition that already holds runs no frame.
		for (float t = 0; !condition(); t += 1f / 30) {
			Assert.True(t < seconds, "timed out in " + Application.loadedLevelName);
			Engine.Frame(1f / 30);
		}
	}

	protected static string Shown(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().shownText; }
	protected static string SpriteName(string name) { return GameObject.Find(name).GetComponent<tk2dBaseSprite>().spriteName; }
	protected static void Press(string name) { Engine.Press(GameObject.Find(name).GetComponent<tk2dUIItem>()); }
}
