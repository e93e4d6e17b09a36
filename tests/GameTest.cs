using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The engine's world and the director are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, a new save folder, a desktop platform, ads that play to the
/// end and an unpaid store; what the game prints is in output.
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
}
