using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one player per process, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
	/// <summary>Every run points the program at this machine, and keeps its PlayerPrefs in a file of its own.</summary>
	[ModuleInitializer]
	internal static void PointAtThisMachine()
	{
		Environment.SetEnvironmentVariable("SFS_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("SITE_URL", "http://127.0.0.1:9980");
		UnityEngine.PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "rummy-tests-prefs-" + Environment.ProcessId + ".txt");
	}
}
