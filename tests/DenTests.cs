/*
 * Drives eating, drinking, den marking, sleep and den storage through the Play script. Before
 * acting, the tests set hunger, thirst, quest index or stored meat directly. Afterwards they check
 * the stats, the saved UserPrefs values, the HUD buttons and the text of the show command.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 8-10: eat and drink, dens and sleep, den storage. The leader starts at (0, 0, 0) facing +z; the
// Boar carcass lies at (0, 0, 30), the Lake at (0, 0, -60), Rocky Den (Den1) at (60, 0, 0).
public class DenTests {
	[Fact]
	public void HoldingEatAtACarcassFillsTheButtonThenEatsItForHungerAndXp() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		TestGame.Walk(play, 0, 2.4);
		PlayerStatsSystem stats = TestGame.Leader().GetComponent<PlayerStatsSystem>();
		// Hunger is set to 1 so the effect of eating shows: after one carcass it is expected at
		// 10.
		stats.CurrentHunger = 1;
		Image fill = TestGame.Hud("Eat").transform.FindChild("FillAmount").GetComponent<Image>();
		play.Do("down Eat");
		play.Do("wait 0.5");
		Assert.True(fill.fillAmount > 0.2f);
		// Letting go before the fill completes resets it to 0 and leaves the boar in place.
		// Holding for two full seconds eats it for 25 XP and hides the Eat button.
		play.Do("up Eat");
		play.Do("wait 0.1");
		Assert.Equal(0, fill.fillAmount);
		Assert.True(GameObject.Find("Boar"));

		play.Do("down Eat");
		play.Do("wait 2");
		Assert.False(GameObject.Find("Boar"));
		Assert.Equal(10, stats.CurrentHunger, 0);
		Assert.Equal(25, UserPrefs.CurrentLevelXP);
		Assert.False(TestGame.Hud("Eat").activeSelf);
	}

	[Fact]
	public void DrinkingGivesThirstAnd25XpBelowHalfElse2AndDoesTheWaterQuest() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		TestGame.Walk(play, 6, 5);
		PlayerStatsSystem stats = TestGame.Leader().GetComponent<PlayerStatsSystem>();
		stats.CurrentThirst = 2;
		play.Do("down Drink");
		play.Do("wait 2");
		play.Do("up Drink");
		// Thirst goes from 2 to 11. The XP of 75 matches 25 for drinking below half plus 50 for
		// the water quest, which also moves QuestIndex to 1.
		Assert.Equal(11, stats.CurrentThirst, 0);
		Assert.Equal(1, UserPrefs.QuestIndex);
		Assert.Equal(25 + 50, UserPrefs.CurrentLevelXP);

		play.Do("wait 0.1");
		play.Do("down Drink");
		play.Do("wait 2");
		// The second drink starts above half, so it adds only 2 (75 + 2 = 77) and fills thirst to
		// its maximum.
		Assert.Equal(77, UserPrefs.CurrentLevelXP);
		Assert.Equal(stats.MaxThirst, stats.CurrentThirst, 1);
		play.Do("up Drink");

		// The stick moves the leader through the lake (z -80 to -40), and it walks out on the far side landed.
		TestGame.Walk(play, 0, 9);
		Assert.True(TestGame.Leader().transform.position.z < -84);
		// The show output must report the leader as landed, with walk speed back at 8 after the
		// water.
		Assert.Matches(", landed\n  .*\n  walk speed 8\n", play.Do("show"));
	}

	[Fact]
	public void PeeOwnsTheDenForXpAndTheDenQuestAndSleepHidesTheHudForXp() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		// Setting the quest index to 1 makes the den quest current, and marking the den moves it
		// to 2.
		UserPrefs.QuestIndex = 1;
		TestGame.Walk(play, 3, 6.3);
		Assert.Equal("Rocky Den\nOwned? : NO", TestGame.Hud("DenStats").GetComponentInChildren<Text>().text);
		Assert.True(TestGame.Hud("Pee").activeSelf);
		play.Do("press JoinClan");
		Controller partner = GameObject.FindWithTag("PlayerPartner").GetComponent<Controller>();

		play.Do("press Pee");
		Assert.True(TestGame.Hud("Storage").activeSelf);
		// The den record value has the form "name|owned".
		Assert.Equal("Rocky Den|True", UserPrefs.DenRecord["Den1"]);
		Assert.Equal(2, UserPrefs.QuestIndex);
		play.Do("wait 3.2");
		Assert.Equal(50 + Constants.XpMarkArea, UserPrefs.CurrentLevelXP);
		Assert.Equal("Lvl : 2", TestGame.Hud("Level").GetComponentInChildren<Text>().text);

		play.Do("press Sleep");
		play.Do("wait 3");
		string asleep = play.Do("show");
		Assert.Contains("HUD: hidden", asleep);
		// The partner, who joined through JoinClan, is listed as asleep while the HUD is hidden.
		// After the sleep the HUD, the Sleep button and the partner's AI return.
		Assert.Matches("Pride: " + partner.name + " .*, asleep\n", asleep);
		play.Do("wait 6");
		Assert.Equal(100 + Constants.XpSleep, UserPrefs.CurrentLevelXP);
		Assert.DoesNotContain("HUD: hidden", play.Do("show"));
		Assert.True(TestGame.Hud("Sleep").activeSelf);
		Assert.True(partner.PartnerAI.enabled);
	}

	[Fact]
	public void StoreKeepsTheMeatInTheOwnedDenAndTakeDropsItBesideTheLeader() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		TestGame.Walk(play, 3, 5);
		play.Do("press Pee");
		play.Do("wait 3.2");
		TestGame.Walk(play, -5, 5.4);
		Transform boar = GameObject.Find("Boar").transform;
		Assert.True(boar.FindChild("StoreMeat(Clone)"));
		// Two more were stored before, out of this den's sight: the store adds to them.
		UserPrefs.Meat = 2;
		// The reply to the press and the following show are joined so the "Stored" message is
		// found in either one.
		Assert.Contains("\"Stored\"", play.Do("press Store") + play.Do("show"));
		Assert.Equal(3, UserPrefs.Meat);
		play.Do("wait 1");
		// After one second the message is gone and the StoreMeat marker has left the boar.
		Assert.DoesNotContain("\"Stored\"", play.Do("show"));
		Assert.False(boar.FindChild("StoreMeat(Clone)"));

		TestGame.Walk(play, 5.9, 4.5);
		Assert.Contains("Meat: 3", play.Do("show"));
		play.Do("press TakeMeat");
		// Taking meat lowers the count from 3 to 2. It drops an object named Meat, tagged Dead,
		// within 2 units of the leader.
		Assert.Equal(2, UserPrefs.Meat);
		GameObject meat = System.Array.Find(GameObject.FindGameObjectsWithTag("Dead"), dead => dead.name == "Meat");
		Assert.True(Vector3.Distance(meat.transform.position, TestGame.Leader().transform.position) < 2);
	}
}
