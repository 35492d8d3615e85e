using System;
using System.IO;
using UnityEngine;

// Each test starts on an empty engine, with its own folder for saved data.
public abstract class HostTest : IDisposable {
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "wm-tests", Guid.NewGuid().ToString("N"));

	protected HostTest() {
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		Host.Clear();
	}

	protected static void Frames(int count, float deltaTime = 0.1f) {
		for (int i = 0; i < count; i++) {
			Host.Frame(deltaTime);
		}
	}

	public virtual void Dispose() {
		Host.Clear();
	}
}
