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
			// A module initializer runs before any test, so even the first test's static state
			// reads the temporary file.
			FreshSave();
		}

		// a scene opened as the engine would on its own (the game's gates are inside the scenes)
		internal static string Load(string scene) {
			UnityEngine.Engine.LoadScene(scene);
			return Player.Host.Command("show");
		}

		// the field set to the given sheep, taken from their piles
		internal static void SetField(params CardSheep.Group[] groups) {
			// Field cards go back to their piles first, so pile counts are full before the new
			// sheep are drawn.
			foreach (var cs in ManagerField.getCopyFieldCard()) { ManagerField.removeFieldCard(cs); ManagerSheepMountain.setSheepCard(cs); }
			foreach (var g in groups) {
				// The sheep deck is indexed by the group's int value. After removeSheepDeck the
				// same index yields the next sheep of that group, which is how seven ONEs are
				// drawn.
				var cs = ManagerSheepMountain.getSheepDeckDraw()[(int)g];
				ManagerSheepMountain.removeSheepDeck(cs);
				ManagerField.setFieldCard(cs);
			}
		}

		// a new, empty save file (as on a first start); Engine.Reset() loads it
		internal static void FreshSave() {
			// Each call makes a new directory, so every save starts empty and no two runs share a
			// file.
			Environment.SetEnvironmentVariable("SHEPHY_PREFS", Path.Combine(Path.GetTempPath(), "shephy-tests-" + Guid.NewGuid().ToString("N"), "prefs.json"));
		}
	}
}
