// Test helper: each test starts the program in a save folder of its own and plays it through
// example/'s commands; the engine is one per process, so tests run one at a time. A test fails
// when the program printed an exception (the engine logs them and goes on, as Unity does).
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Play() { Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder); }

	protected static void Start(string scene = "CharacterSelect") { Assert.Empty(EngineLoop.Exceptions); Runner.Boot(scene); }
	protected static string Do(string command) => Runner.Execute(command);
	protected static string Look() => Runner.Look();

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		Environment.SetEnvironmentVariable("ADS_FAIL", null);
		if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
		var printed = EngineLoop.Exceptions.ToArray();
		EngineLoop.Exceptions.Clear();
		Assert.Empty(printed);
	}
}
