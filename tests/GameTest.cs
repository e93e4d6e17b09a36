using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine's world and the director are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, a new save folder, a desktop platform, ads that play to the
/// end and an unpaid store; what the game prints is in output. The helpers drive the game through the
/// host's scenes and commands.
/// </summary>
public abstract class GameTest : IDisposable {
	static readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		Loop.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "runner-game-tests", Guid.NewGuid().ToString("N"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		UnityPurchasing.paying = false;
		UnityPurchasing.paid.Clear();
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		Loop.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected static void run(params string[] commands) {
		foreach (string command in commands) {
			Host.Do(command);
		}
	}

	protected static GameObject find(string name) {
		return GameObject.Find(name);
	}

	protected static GameObject child(string parent, string name) {
		return find(parent).transform.FindChild(name).gameObject;
	}

	protected static string text(string name) {
		return find(name).GetComponent<Text>().text;
	}

	protected static void save(params LevelData[] levels) {
		GameData data = new GameData();
		data._levels = levels.ToList();
		data.save();
	}

	// Starts the game, opens the level of that toggle and starts the run, then jumps once a second;
	// the first jump scores nothing, as it comes before the start trigger.
	protected static void startRun(string level = "elmorro", int jumps = 0) {
		Host.Start();
		run("click " + level, "click play", "wait 3", "tap jumpButton");
		for (int i = 0; i < jumps; i++) {
			run("wait 1", "tap jumpButton");
		}
	}
}
