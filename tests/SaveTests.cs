/*
 * Checks that den ownership written by DenScript.Call_At_Start survives a restart. MakeDen resets
 * the engine and loads UserPrefs from the shared folder. The second den is built unowned and
 * unnamed, and it must read back Rocky Den and ownership.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests {
	static DenScript MakeDen(string id, string name, bool own) {
		EngineHost.Reset();
		DenScript den = new GameObject("Den").AddComponent<DenScript>();
		den.DenID = id;
		den.DenName = name;
		den.OwnDen = own;
		UserPrefs.Load();
		return den;
	}

	[Fact]
	public void DenOwnershipWrittenOnNewGameIsReadBackOnNextStart() {
		string folder = Path.Combine(Path.GetTempPath(), "dragon-save-" + System.Guid.NewGuid());
		EngineHost.SaveFolder = folder;
		try {
			DenScript den = MakeDen("Den7", "Rocky Den", true);
			Assert.False(UserPrefs.FirstTimeGameRun);
			den.Call_At_Start();
			Assert.True(File.Exists(Path.Combine(folder, "PlayerPrefs.txt")));

			den = MakeDen("Den7", "Unnamed", false);
			// FirstTimeGameRun reads false on the empty folder and true once PlayerPrefs.txt
			// exists.
			Assert.True(UserPrefs.FirstTimeGameRun);
			den.Call_At_Start();
			Assert.True(den.OwnDen);
			Assert.Equal("Rocky Den", den.DenName);
		} finally {
			Directory.Delete(folder, true);
		}
	}
}
