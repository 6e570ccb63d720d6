using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in and the game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shephy.Tests {
	static class TestSetup {
		// Saves of the tests go to a file of their own, never the player's.
		[ModuleInitializer]
		internal static void Init() {
			FreshSave();
		}

		// a new, empty save file (as on a first start); Engine.Reset() loads it
		internal static void FreshSave() {
			Environment.SetEnvironmentVariable("SHEPHY_PREFS", Path.Combine(Path.GetTempPath(), "shephy-tests-" + Guid.NewGuid().ToString("N"), "prefs.json"));
		}
	}
}
