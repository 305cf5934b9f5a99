/*
 * Covers overworld pickups and purchases, the map, leaderboard sign-in, the graveyard dust storm,
 * night vision, the den sign and the health bar. Pickups are reached with TestGame.Walk at 30
 * degrees of turn a second. The helper then checks the charges and closes the treasure popup, so
 * the next step starts with no popup open.
 */
using AdvancedNightVision;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests {
	/// <summary>
	/// The charge count must match in UserPrefs, in PlayerPrefs and on the HUD label, with the lock
	/// hidden.
	/// </summary>
	static void ElectricChargesShownAndTreasureCloses(Play play, int charges) {
		Assert.Equal(charges, UserPrefs.ElectricAttack);
		Assert.Equal(charges, PlayerPrefs.GetInt("ElectricAttack"));
		Assert.True(TestGame.Hud("ElectricAttack").activeSelf);
		Assert.False(TestGame.Hud("ElectricAttackLock").activeSelf);
		Assert.Equal(charges + "", TestGame.Hud("ElectricAttack").GetComponentInChildren<Text>().text);
		Assert.Contains("Popup: Treasure", play.Do("show"));
		play.Do("press Close");
		play.Do("wait 0.1");
		Assert.False(GameObject.FindWithTag("PopUp"));
	}

	[Fact]
	public void GoldAndElectricPickupsAddSavedChargesAndQuestsAndUnpaidBuyGrantsNothing() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		// QuestIndex 2 makes the gold quest current; the chest gives one electric charge and the
		// orb a second one.
		UserPrefs.QuestIndex = 2;
		// Right about to the GoldChest at (0, 1, -20); then right, ahead, right, ahead to the ElectricOrb at (-20, 1, 0).
		Assert.Contains("Quest done: Find gold", TestGame.Walk(play, 6, 2));
		Assert.False(GameObject.Find("GoldChest"));
		ElectricChargesShownAndTreasureCloses(play, 1);
		// Each 3 s turn is 90 degrees, against 180 for the 6 s turn toward the chest.
		Assert.Contains("Quest done: Find an electric attack", TestGame.Walk(play, 3, 2) + TestGame.Walk(play, 3, 2));
		Assert.False(GameObject.Find("ElectricOrb"));
		ElectricChargesShownAndTreasureCloses(play, 2);

		play.Do("press PowerAttackLock");
		PopUp buy = GameObject.FindWithTag("PopUp").GetComponent<PopUp>();
		Assert.True(buy.BuyPowerAttack);
		// Without payment, Buy grants no PowerAttack, closes the popup and leaves the lock shown.
		play.Do("press Buy");
		play.Do("wait 0.1");
		Assert.Equal(0, UserPrefs.PowerAttack);
		Assert.False(GameObject.FindWithTag("PopUp"));
		Assert.True(TestGame.Hud("PowerAttackLock").activeSelf);
	}

	[Fact]
	public void SecondLockPressWaitsForTheOpenPopupAndAPaidBuyGrants() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		play.Do("press PowerAttackLock");
		// A second lock press while a popup is open opens no other popup; the electric popup
		// appears only after Close.
		play.Do("press ElectricAttackLock");
		play.Do("wait 1.5");
		Assert.Single(GameObject.FindGameObjectsWithTag("PopUp"));
		play.Do("press Close");
		play.Do("wait 1.5");
		PopUp buy = GameObject.FindWithTag("PopUp").GetComponent<PopUp>();
		Assert.True(buy.BuyElectricAttack && !buy.BuyPowerAttack);
		// The paid state is switched on only around Buy and reset in finally, so it does not reach
		// other tests.
		Monetization.Billing.SetPaidForTest(true);
		try {
			play.Do("press Buy");
		} finally {
			Monetization.Billing.SetPaidForTest(false);
		}
		play.Do("wait 0.1");
		Assert.Equal(1, UserPrefs.ElectricAttack);
		Assert.True(TestGame.Hud("ElectricAttack").activeSelf);
		Assert.Equal("1", TestGame.Hud("ElectricAttack").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void MapPlacesBlipsTurnsTheArrowAndCentresTheScrollWhenShown() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		play.Do("press Map");
		play.Do("wait 0.1");
		play.Do("press Map");
		play.Do("stick -1 0");
		play.Do("wait 1");
		play.Do("stick 0 1");
		play.Do("wait 2");
		play.Do("stick 0 0");
		play.Do("press Map");
		play.Do("wait 0.1");
		// The blip is (world + 1500) / 5 on each axis, so world x 0 maps to 300, the middle of
		// 600. The scroll's normalized position is blip / 600, and the arrow's z rotation is 360
		// minus the leader's yaw.
		LevelMap map = Object.FindObjectOfType<LevelMap>();
		Vector3 p = TestGame.Leader().transform.position;
		Vector3 blip = map.PlayerBlip.localPosition;
		Assert.Equal((p.x + 1500) / 5, blip.x, 2);
		Assert.Equal((p.z + 1500) / 5, blip.y, 2);
		Assert.Equal(360 - TestGame.Leader().transform.eulerAngles.y, map.PlayerBlip.GetChild(0).localEulerAngles.z, 1);
		Assert.True(Vector3.Distance(new Vector3(305, 312.4f, 0), map.DeerBlip.localPosition) < 0.01f);
		Assert.True(Vector3.Distance(new Vector3(240, 380, 0), map.homeBlip1.localPosition) < 0.01f);
		ScrollRect scroll = map.Map.parent.GetComponent<ScrollRect>();
		Assert.Equal(blip.x / 600, scroll.horizontalNormalizedPosition, 3);
		Assert.Equal(blip.y / 600, scroll.verticalNormalizedPosition, 3);

		play.Do("press Map");
		Assert.False(map.gameObject.activeSelf);
	}

	[Fact]
	public void SignInAtStartAndASavedGameReportsItsLevelXpToTheBoard() {
		string folder = TestGame.NewFolder();
		Play play = new Play(folder);
		Assert.Contains("Play Games: signed in", play.StartText);
		play.Do("wait 2");
		// A fresh game reports no scores. After level XP 40 is saved, the next start lists it on
		// the board.
		Assert.Contains("no scores yet", play.Do("press Leaderboard"));
		UserPrefs.CurrentLevelXP = 40;
		UserPrefs.Save();

		play = new Play(folder);
		play.Do("wait 2");
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 1. Player 40", play.Do("press Leaderboard"));
	}

	[Fact]
	public void GraveyardDustNightVisionBillboardAndHealthBar() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		UserPrefs.QuestIndex = 8;
		GameObject dust = GameObject.Find("EffectReferance").transform.FindChild("DustStorm").gameObject;
		play.Do("stick 0 1");
		// With QuestIndex 8, walking 15 s ahead reaches the graveyard and its dust storm. 5 s
		// later the quest completes and the storm is off.
		play.Do("wait 15");
		Assert.True(dust.activeSelf);
		Assert.Contains("effects: DustStorm", play.Do("show"));
		Assert.Contains("Quest done: Visit the elephant graveyard", play.Do("wait 5"));
		Assert.False(dust.activeSelf);
		play.Do("stick 0 0");
		play.Do("wait 0.5");

		DemoAdvancedNightVision vision = Camera.main.GetComponent<DemoAdvancedNightVision>();
		play.Do("press NightVision");
		Assert.True(vision.enabled);
		// Switching night vision off through EffectReferance disables the camera effect, and the
		// button turns it on again.
		SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision();
		Assert.False(vision.enabled);
		play.Do("press NightVision");
		Assert.True(vision.enabled);

		Transform sign = GameObject.Find("DenArea1").transform.FindChild("Sign");
		Assert.True(Vector3.Distance(Camera.main.transform.forward, sign.forward) < 0.001f);

		HealthSystem bar = Object.FindObjectOfType<HealthSystem>();
		bar.SetReferanceHealth(200, 50, 5, 2);
		// 50 of 200 gives a 0.25 fill, and of the five point images only the first two are opaque.
		Assert.Equal(0.25f, bar.HealthBarFillImage.fillAmount);
		Assert.Equal(new float[] { 1, 1, 0, 0, 0 }, System.Array.ConvertAll(bar.Points, point => point.color.a));
	}
}
