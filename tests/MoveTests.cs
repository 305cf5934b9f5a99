/*
 * Exercises the overworld leader's movement through Play commands: turning and walking, climbing
 * and diving with the held Up and Down buttons while joined partners keep its height, instant
 * landing, sneak, roar, and sprint with its wider camera and stamina cost. Shown and Sprite read
 * HUD state through TestGame.Hud, and the sprite name tells a pressed Sprint button from a
 * released one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoveTests {
	static bool Shown(string button) {
		return TestGame.Hud(button).activeSelf;
	}

	static string Sprite(string button) {
		return TestGame.Hud(button).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void StickMovesAndTurnsUpClimbsWithThePrideDownAndInstantLandLandOnGround() {
		string folder = TestGame.NewFolder();
		new Play(folder);
		// The first Play only creates the save folder, and the second Play on the same folder
		// loads the partner record written here.
		Object.FindObjectOfType<PlyerSaveData>().SaveUnit("Ash7", "Ash", "F", new Vector3(-10, 0, -10), "B22633");
		Play play = new Play(folder);
		play.Do("wait 2");
		Controller leader = TestGame.Leader();
		AudioSource animal = SingletonForScripts<SoundManager>.Instance.AnimalSource;
		Assert.True(leader.isLanding);
		Assert.False(Shown("InstantLandBtn"));

		play.Do("stick 1 0");
		play.Do("wait 3");
		// Three seconds of full right stick at 30 degrees a second give a yaw of 90, facing +x.
		Assert.Equal(90, leader.transform.eulerAngles.y, 0);
		play.Do("stick 0 1");
		play.Do("wait 2");
		// Two seconds ahead at WalkSpeed × 1.3 put x at 2.6 × WalkSpeed, taking the start x as 0.
		Assert.Equal(leader.WalkSpeed * 1.3f * 2, leader.transform.position.x, 0);
		Assert.Equal(0, leader.transform.position.y, 1);
		Assert.Equal("Run", animal.clip.name);
		play.Do("wait 4.3");
		play.Do("stick 0 0");
		play.Do("wait 0.1");
		Assert.False(animal.isPlaying);
		play.Do("press JoinClan");
		play.Do("wait 1");
		Controller[] partners = System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("PlayerPartner"), p => p.GetComponent<Controller>());
		Assert.Equal(2, partners.Length);

		play.Do("down Up");
		play.Do("wait 2");
		// Holding Up for 2 s lifts the leader to 20–25 and every partner to the same height,
		// rounded to whole units.
		Assert.InRange(leader.transform.position.y, 20, 25);
		Assert.False(leader.isLanding);
		Assert.All(partners, partner => Assert.Equal(leader.transform.position.y, partner.transform.position.y, 0));
		Assert.True(Shown("InstantLandBtn"));
		play.Do("up Up");
		play.Do("stick 0 1");
		play.Do("wait 0.1");
		Assert.Equal("Fly", animal.clip.name);
		play.Do("stick 0 0");

		play.Do("down Down");
		play.Do("wait 1");
		play.Do("up Down");
		Assert.InRange(leader.transform.position.y, 8, 15);
		// After 1 s of Down the leader is at 8–15. The instant-land button then brings leader and
		// partners to the ground within a second and hides itself again.
		play.Do("press InstantLandBtn");
		play.Do("wait 1");
		Assert.True(leader.isLanding);
		Assert.All(partners, partner => Assert.True(partner.isLanding));
		Assert.Equal(0, leader.transform.position.y, 1);
		Assert.False(Shown("InstantLandBtn"));
	}

	[Fact]
	public void SneakSlowsRoarHoldsStillSprintWidensViewDrainsStaminaAndIsForcedOffAtZero() {
		Play play = TestGame.Start();
		play.Do("wait 2");
		Controller leader = TestGame.Leader();
		PlayerCollisionSystem moves = leader.GetComponent<PlayerCollisionSystem>();
		PlayerStatsSystem stats = leader.GetComponent<PlayerStatsSystem>();
		// Left stick for 3 s turns the leader to face −x, so x falls while walking and the sneak
		// check below measures x before minus x after.
		play.Do("stick -1 0");
		play.Do("wait 3");
		play.Do("stick 0 1");
		play.Do("wait 5");

		play.Do("press Sneak");
		Assert.True(moves.isSneak);
		float x = leader.transform.position.x;
		play.Do("wait 1");
		Assert.Equal(leader.WalkSpeed / 1.6f, x - leader.transform.position.x, 0);
		play.Do("press Sneak");
		Assert.False(moves.isSneak);

		play.Do("stick 0 0");
		play.Do("press Roar");
		play.Do("stick 0 1");
		// With the stick held after Roar, the leader stands still for at least 2.5 s while
		// RoarSound plays, and moves within the next second.
		x = leader.transform.position.x;
		play.Do("wait 2.5");
		AudioSource voice = leader.GetComponent<AudioSource>();
		Assert.True(voice.isPlaying && voice.clip == leader.RoarSound);
		Assert.Equal(x, leader.transform.position.x);
		play.Do("wait 1");
		Assert.NotEqual(x, leader.transform.position.x);

		play.Do("press Sprint");
		play.Do("wait 0.5");
		Assert.Equal(leader.SprintSpeed, leader.WalkSpeed);
		Assert.Equal("sprint-p", Sprite("Sprint"));
		Assert.True(Camera.main.fieldOfView > 80);
		Assert.Equal(Camera.main.fieldOfView, GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView, 0);
		Assert.Equal(Camera.main.fieldOfView, GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView, 0);
		float stamina = stats.CurrentSpeedStamina;
		play.Do("wait 3");
		// 0.1 a delay of 0.1 s (level 1), the tick landing on the 0.02 s frame after it: 2.5 to 3 in 3 s.
		Assert.InRange(stamina - stats.CurrentSpeedStamina, 2.4f, 3.1f);

		play.Do("wait 12");
		Assert.False(moves.isSprint);
		Assert.Equal(8, leader.WalkSpeed);
		Assert.Equal("sprint-up", Sprite("Sprint"));
	}
}
