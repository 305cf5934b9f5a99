/*
 * Checks a new game's leader, its first record and the HUD that appears after a delay. It then
 * starts a second time on the same folder, with the current culture set to de-DE, and checks that
 * the leader, partners, den ownership and stats are restored. The culture is restored in finally
 * so later tests run under the original one.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
	[Fact]
	public void NewGameMakesTheLeaderSavesRecordOneAndShowsTheHudAfterASecond() {
		Play play = TestGame.Start();
		Controller leader = TestGame.Leader();
		Assert.Equal(Constants.Main_Lion_Names[0], leader.Name);
		Assert.Single(UserPrefs.PlayerRecord);
		// Record 1 begins with the leader's DataKey, BlackDragon and M.
		Assert.StartsWith(leader.DataKey + "|BlackDragon|M|", UserPrefs.PlayerRecord["1"].ToString());
		string first = play.Do("show");
		Assert.Contains("HUD: hidden", first);
		Assert.Contains("World packs on: off off off", first);

		// The HUD and world packs are off at first and are all on by 2 s.
		string screen = play.Do("wait 2") + play.Do("show");
		Assert.DoesNotContain("HUD: hidden", screen);
		Assert.Equal("Lvl : 1", GameObject.Find("Level").GetComponentInChildren<Text>().text);
		Assert.True(GameObject.Find("Tutorial"));
		Assert.Contains("World packs on: on on on", screen);
		Assert.DoesNotContain("Screen: Loading", screen);
	}

	[Fact]
	public void SecondStartRestoresTheLeaderAndPartnersFromTheirRecordsAndTheDens() {
		string folder = TestGame.NewFolder();
		Play play = new Play(folder);
		play.Do("wait 2");
		TestGame.Leader().transform.position = new Vector3(40, 0.3f, 12);
		TestGame.Leader().SaveData();
		// Two partner records and an owned den are saved, so the restart has each kind of record
		// to read back.
		Object.FindObjectOfType<PlyerSaveData>().SaveUnit("Ash12", "Ash", "F", new Vector3(-20, 0, 35), "B22633");
		Object.FindObjectOfType<PlyerSaveData>().SaveUnit("Ash1", "Ash", "M", new Vector3(10, 0, 35), "8C4512");
		DenScript den = Object.FindObjectOfType<DenScript>();
		den.OwnDen = true;
		den.saveRecord();
		string key = TestGame.Leader().DataKey;

		// On a device whose culture writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			new Play(folder);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Controller leader = TestGame.Leader();
		Assert.Equal(key, leader.DataKey);
		Assert.Equal("BlackDragon", leader.name);
		Assert.Equal(40, leader.transform.position.x, 1);
		Controller partner = GameObject.FindWithTag("PlayerPartner").GetComponent<Controller>();
		Assert.Equal("Ash", partner.name);
		Assert.True(partner.isFemale);
		Assert.Equal(-20, partner.transform.position.x, 1);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("PlayerPartner").Length);
		Assert.Equal("B22633", partner.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material.color.ToHexStringRGB());
		Assert.True(GameObject.Find(den.name).GetComponent<DenScript>().OwnDen);
		PlayerStatsSystem stats = leader.GetComponent<PlayerStatsSystem>();
		// Restored hunger and thirst come back at two thirds of their maximum.
		Assert.Equal(stats.MaxHunger * 2 / 3, stats.CurrentHunger, 1);
		Assert.Equal(stats.MaxThirst * 2 / 3, stats.CurrentThirst, 1);
	}
}
