/*
 * Covers the pride: joining the lone dragoness as a saved partner, switching leader, renaming,
 * removing and rejoining her, hunger and thirst drain, starvation, a hit leader's handover and 15
 * s revival, mating and egg hatching, and a saved cub across restarts. WalkToDragoness and
 * WalkUntil steer the leader with the stick so JoinClan is on screen before it is pressed.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class PrideTests {
	// From the start point to the lone dragoness inside Rocky Den, until JoinClan shows.
	static void WalkToDragoness(Play play) {
		play.Do("wait 1.5");
		play.Do("stick 1 0");
		play.Do("wait 3");
		// GameObject.Find returns only active objects, so the walk stops once the JoinClan button
		// is shown.
		WalkUntil(play, () => GameObject.Find("JoinClan"));
	}

	/// <summary>
	/// Holds the stick forward and polls every 0.1 s, giving up after 100 polls (10 s). It then
	/// releases the stick whether or not reached became true, and later asserts catch a miss.
	/// </summary>
	static void WalkUntil(Play play, System.Func<bool> reached) {
		play.Do("stick 0 1");
		for (int i = 0; i < 100 && !reached(); i++) {
			play.Do("wait 0.1");
		}
		play.Do("stick 0 0");
	}

	static GameObject[] Tagged(string tag) {
		return GameObject.FindGameObjectsWithTag(tag);
	}

	[Fact]
	public void JoinClanMakesASavedPartnerThatCanLeadBeRenamedRemovedAndRejoined() {
		Play play = TestGame.Start();
		WalkToDragoness(play);
		play.Do("press JoinClan");
		play.Do("wait 1");
		GameObject partner = Tagged("PlayerPartner").Single();
		Assert.Contains(partner.name, Constants.Lion_Names);
		Assert.Contains("|" + partner.name + "|F|", UserPrefs.PlayerRecord["2"].ToString());
		Assert.Equal(2, GameObject.Find("PlayerStatsArea").transform.childCount);

		// Select on the partner's stats panel makes her leader and moves the camera to her,
		// turning BlackDragon into the partner; the second Select switches back.
		play.Do("press " + partner.name + "/Select");
		Assert.Same(partner, TestGame.Leader().gameObject);
		Assert.Equal(partner.transform, Camera.main.GetComponent<SmoothFollow>().target.parent);
		Assert.Equal("BlackDragon", Tagged("PlayerPartner").Single().name);
		play.Do("press BlackDragon/Select");

		play.Do("type " + partner.name + "/NameField Ruby");
		play.Do("press Ruby/Save");
		Assert.Contains("|Ruby|F|", UserPrefs.PlayerRecord["2"].ToString());
		play.Do("press Ruby/Remove");
		play.Do("wait 1");
		Assert.Equal("PlayerPartnerUnJoined", partner.tag);
		play.Do("stick 0 -1");
		play.Do("wait 1");
		WalkUntil(play, () => GameObject.Find("JoinClan"));
		play.Do("press JoinClan");
		Assert.Equal("PlayerPartner", partner.tag);
		// Rejoining gives the partner a DataKey that begins with her name, and it adds a third
		// record rather than reusing record 2.
		Assert.StartsWith(partner.name, partner.GetComponent<Controller>().DataKey);
		Assert.Equal(3, UserPrefs.PlayerRecord.Count);
	}

	[Fact]
	public void HungerAndThirstDrainIconsPulseAndStarvingAloneOpensTheReviveVideo() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		Controller leader = TestGame.Leader();
		PlayerStatsSystem stats = leader.GetComponent<PlayerStatsSystem>();
		float hunger = stats.CurrentHunger, thirst = stats.CurrentThirst;
		// Level 1 delays: hunger 0.01 a second, thirst 0.01 each 0.8 s.
		play.Do("wait 10");
		// In 10 s hunger falls 0.01 × 10 = 0.1 and thirst falls 0.01 × 12.5 ticks = 0.125; the
		// ranges allow about a frame of slack.
		Assert.InRange(hunger - stats.CurrentHunger, 0.095f, 0.115f);
		Assert.InRange(thirst - stats.CurrentThirst, 0.115f, 0.135f);
		Assert.DoesNotContain("pulsing", play.Do("show"));
		stats.CurrentThirst = 5;
		hunger = stats.CurrentHunger;
		play.Do("wait 10");
		// With thirst at 5, hunger drops about 0.2 in 10 s, twice the earlier rate.
		Assert.InRange(hunger - stats.CurrentHunger, 0.19f, 0.23f);

		stats.CurrentHunger = 0.5f;
		play.Do("wait 0.1");
		Assert.Contains("/12 pulsing, thirst", play.Do("show"));
		stats.CurrentHunger = 0.01f;
		// At 0.01 a second hunger reaches zero within 1.1 s, and a leader with no partner dies and
		// gets the revive popup.
		play.Do("wait 1.1");
		Assert.True(leader.IsDeath);
		Assert.Equal("DeadPlayer", leader.tag);
		Assert.Contains("Popup: Revive", play.Do("show"));

		play.Do("press WatchVideo");
		play.Do("wait 0.5");
		Assert.Same(leader, TestGame.Leader());
		Assert.False(leader.IsDeath);
		Assert.Equal(stats.MaxHunger, stats.CurrentHunger, 1);
		Assert.DoesNotContain("Popup:", play.Do("show"));
	}

	[Fact]
	public void AHitLeaderHandsOverToAPartnerCountsDownAndIsBackAfterFifteenSeconds() {
		Play play = TestGame.Start();
		WalkToDragoness(play);
		play.Do("press JoinClan");
		play.Do("wait 1");
		Controller leader = TestGame.Leader();
		GameObject partner = Tagged("PlayerPartner").Single();
		play.Do("hit 30");
		Assert.Equal(70, leader.getHealth());
		play.Do("wait 1.1");
		PlayerHealthSystem entry = leader.GetComponent<PlayerStatsSystem>().PlayerStatsHandler;
		Assert.InRange(entry.CurrentHealth, 70.015f, 70.025f);
		// 80 exceeds the 70 left, so the leader dies, is tagged DeadPlayer and the partner takes
		// the lead.
		play.Do("hit 80");
		Assert.Same(partner, TestGame.Leader().gameObject);
		Assert.Equal("DeadPlayer", leader.tag);
		play.Do("wait 0.1");
		Assert.Equal("15", entry.DeathTimerText.text);
		// The dead leader, left in the unowned den, offers Pee no more once the new one walks out.
		TestGame.Walk(play, 0, 4);
		Assert.False(TestGame.Hud("Pee").activeSelf);
		play.Do("wait 8.1");
		// At 0.1 + 4.2 (Walk) + 8.1 = 12.4 s after death the 15 s timer shows 3. After 2.8 s more
		// the time passes 15, and the old leader returns as a partner at full health.
		Assert.Equal("3", entry.DeathTimerText.text);
		play.Do("wait 2.8");
		Assert.Equal("PlayerPartner", leader.tag);
		Assert.False(leader.IsDeath);
		Assert.Equal(leader.Health, leader.getHealth());

		// The last partner starving while the leader lives opens no revive popup and leaves the
		// leader's health bar full.
		play.Do("press BlackDragon/Select");
		partner.GetComponent<PlayerStatsSystem>().CurrentHunger = 0.01f;
		play.Do("wait 1.1");
		Assert.True(partner.GetComponent<Controller>().IsDeath);
		Assert.Same(leader, TestGame.Leader());
		Assert.DoesNotContain("Popup:", play.Do("show"));
		Assert.Equal(1, GameObject.Find("TopStats").GetComponent<PlayerSelectionSystem>().Health.fillAmount);
	}

	[Fact]
	public void MatingInTheOwnedDenLaysOneEggThatHatchesFromLevelThree() {
		Play play = TestGame.Start();
		WalkToDragoness(play);
		// A player holds the stick until the leader stands right beside her.
		WalkUntil(play, () => TestGame.Leader().transform.position.x >= 65.5f);
		// Pee and its 3.5 s wait come before joining. QuestIndex is set to 7 so that mating moves
		// it to 8.
		play.Do("press Pee");
		play.Do("wait 3.5");
		UserPrefs.QuestIndex = 7;
		play.Do("press JoinClan");
		play.Do("wait 0.5");
		// Mate hides the HUD, lays exactly one egg and saves hasCub. After 3 s mating ends and the
		// HUD and default camera return; a second Mate lays no further egg.
		play.Do("press Mate");
		Assert.True(TestGame.Leader().isMate);
		Assert.Contains("HUD: hidden", play.Do("show"));
		Assert.Single(Tagged("Egg"));
		Assert.Equal(1, PlayerPrefs.GetInt("hasCub"));
		Assert.Equal(8, UserPrefs.QuestIndex);
		string scene = play.Do("wait 3");
		Assert.DoesNotContain("Exception", scene);
		Assert.False(TestGame.Leader().isMate);
		string after = play.Do("show");
		Assert.DoesNotContain("HUD: hidden", after);
		Assert.Contains("Camera: view 70, distance 8, turn 0", after);
		play.Do("press Mate");
		Assert.True(TestGame.Leader().isMate);
		Assert.Single(Tagged("Egg"));

		play.Do("wait 3");
		UserPrefs.CurrentLevel = 3;
		Animator egg = Tagged("Egg")[0].GetComponent<Animator>();
		play.Do("stick 0 -1");
		play.Do("wait 5");
		// At level 3 the egg's Animator switches on during the walk. 5.8 s later the egg is gone,
		// and 0.3 s after that the hatched partner appears, with hasCub cleared and isGrownCubUp
		// saved.
		WalkUntil(play, () => egg.enabled);
		play.Do("wait 5.8");
		Assert.Empty(Tagged("Egg"));
		Assert.Single(Tagged("PlayerPartner"));
		play.Do("wait 0.3");
		Assert.Equal(2, Tagged("PlayerPartner").Length);
		Assert.False(UserPrefs.hasCub);
		Assert.Equal(1, PlayerPrefs.GetInt("isGrownCubUp"));
	}

	[Fact]
	public void ACubOnStartLiesAsEggsBelowLevelThreeJoinsFromThreeAndItsWalkerLeavesAtSeven() {
		string folder = TestGame.NewFolder();
		new Play(folder);
		// Saving hasCub before the restart makes the next start place two eggs, on Cub Area and
		// Cub Area2, and a Cub whose BehaviorTree WalkArea is its AreaList.
		UserPrefs.hasCub = true;
		UserPrefs.Save();
		Play play = new Play(folder);
		play.Do("wait 1");
		Vector3[] eggs = Tagged("Egg").Select(egg => egg.transform.position).ToArray();
		Assert.Equal(2, eggs.Length);
		Assert.Contains(GameObject.Find("Cub Area").transform.position, eggs);
		Assert.Contains(GameObject.Find("Cub Area2").transform.position, eggs);
		Assert.Empty(Tagged("PlayerPartner"));
		Cub cub = Object.FindObjectOfType<Cub>();
		Assert.Contains("\nCub: DragonCub at (-60.0, 0.0, -100.0), walk area 4\n", play.Do("show"));
		Assert.Same(cub.AreaList, cub.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().GetVariable("WalkArea"));

		UserPrefs.CurrentLevel = 3;
		UserPrefs.Save();
		// A restart at level 3 turns the cub into a male partner with a Lion_Names name. Reaching
		// level 7 removes the Cub from the scene report, and the next restart has neither eggs nor
		// partners.
		play = new Play(folder);
		play.Do("wait 1");
		Assert.Empty(Tagged("Egg"));
		Controller grown = Tagged("PlayerPartner").Single().GetComponent<Controller>();
		Assert.Contains(grown.name, Constants.Lion_Names);
		Assert.False(grown.isFemale);
		Assert.True(UserPrefs.isGrownCubUp);
		UserPrefs.CurrentLevel = 7;
		play.Do("wait 0.1");
		Assert.DoesNotContain("\nCub: ", play.Do("show"));

		new Play(folder).Do("wait 1");
		Assert.Empty(Tagged("Egg"));
		Assert.Empty(Tagged("PlayerPartner"));
	}
}
