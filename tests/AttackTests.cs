/*
 * Runs melee, power, electric and grab attacks through the scripted Play driver. Each test starts
 * a game, feeds it stick, button, wait and tap commands, and then reads the game objects directly.
 * It checks enemy health and tags, disabled AI components, HUD sprites, camera distance, saved
 * electric charges and joints.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// Jobs 5, 6, 7 and 15: melee, power attack, electric attack, grab.
public class AttackTests {

	/// <summary>
	/// Each scenario first waits two seconds and then runs the given script lines in order. The
	/// returned Play keeps driving the same game, so callers can continue with more commands.
	/// </summary>
	static Play Walk(params string[] lines) {
		Play play = TestGame.Start();
		play.Do("wait 2");
		foreach (string line in lines) {
			play.Do(line);
		}
		return play;
	}

	/// <summary>
	/// Looks up the animal only by its path under the AllAnimals group, so a creature parented
	/// elsewhere is not found.
	/// </summary>
	static Charactor Creature(string name) {
		return GameObject.Find("AllAnimals/" + name).GetComponent<Charactor>();
	}

	/// <summary>
	/// Tests read a button's mode from the name of the sprite on its Image.
	/// </summary>
	static string Sprite(string button) {
		return GameObject.Find(button).GetComponent<Image>().sprite.name;
	}

	[Fact]
	public void AttackBitesTheNearEnemyOnTheGroundAndJumpAttacksInTheAirUntilItDies() {
		Play play = Walk("stick 0.5 1", "wait 1", "stick 0 1", "wait 4.5", "stick 0 0", "wait 0.5");
		Charactor deer = Creature("Deer");
		play.Do("press Attack");
		// This expects the deer to start at 20 health and one bite to take exactly
		// PlayerMakeDamage.
		Assert.Equal(20 - Constants.PlayerMakeDamage, deer.getHealth());
		Assert.True(deer.transform.FindChild("Blood(Clone)"));

		// Holding Up for half a second lifts the leader, and Attack is pressed in the air. At 0.3
		// s the leader has not landed and the deer still lives; by 0.8 s it is dead.
		play.Do("down Up");
		play.Do("wait 0.5");
		play.Do("up Up");
		play.Do("press Attack");
		play.Do("wait 0.3");
		Assert.False(TestGame.Leader().isLanding);
		Assert.False(deer.IsDeath);
		play.Do("wait 0.5");
		Assert.True(deer.IsDeath);
		// Death is checked by all three effects together: the Dead tag, a disabled BehaviorTree
		// and a disabled NavMeshAgent.
		Assert.Equal("Dead", deer.tag);
		Assert.False(deer.GetComponent<BehaviorTree>().enabled);
		Assert.False(deer.GetComponent<NavMeshAgent>().enabled);
	}

	[Fact]
	public void PowerAttackTogglesTheModeAndATapInThePanelThrowsAFireballAtTheTappedPoint() {
		Play play = Walk("stick 1 0", "wait 3", "stick 0 1", "wait 2", "stick 0 0", "wait 1", "press PowerAttack", "wait 1");
		Controller leader = TestGame.Leader();
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		Assert.True(leader.GetComponent<TapControl>().CanPowerAttack);
		Assert.Equal("pounce-attack-p", Sprite("PowerAttack"));
		Assert.Equal(5, follow.distance);

		play.Do("down Up");
		play.Do("wait 0.5");
		play.Do("up Up");
		// With the mode on, a tap at (100, 100) must throw nothing. A tap at (640, 500) throws,
		// and with the 1280-pixel-wide screen that x is the horizontal centre.
		play.Do("tap 100 100");
		Assert.Null(Object.FindObjectOfType<FireballObject>());
		play.Do("tap 640 500");
		Assert.Equal(0, follow.RotationY);
		FireballObject ball = Object.FindObjectOfType<FireballObject>();
		// The fireball's target is checked at ground height to one decimal place and ahead of the
		// leader on x. Within one second the fireball is gone.
		Assert.Equal(0, ball.TargetPosition.y, 1);
		Assert.True(ball.TargetPosition.x > leader.transform.position.x);
		play.Do("wait 1");
		Assert.Null(Object.FindObjectOfType<FireballObject>());

		// A second press turns the mode off again. The sprite returns to pounce-attack-up and the
		// follow distance to 30.
		play.Do("press PowerAttack");
		play.Do("wait 1");
		Assert.False(leader.GetComponent<TapControl>().CanPowerAttack);
		Assert.Equal("pounce-attack-up", Sprite("PowerAttack"));
		Assert.Equal(30, follow.distance);
	}

	[Fact]
	public void ElectricAttackMarksEnemiesAndATappedMarkKillsItSpendingTheSavedCharge() {
		// Over the GoldChest at (0, 1, -20) and the ElectricOrb at (-20, 1, 0): two charges.
		Play play = Walk();
		TestGame.Walk(play, 6, 2);
		TestGame.Walk(play, 3, 2);
		TestGame.Walk(play, 3, 2);
		Assert.Equal(2, UserPrefs.ElectricAttack);
		play.Do("press ElectricAttack");
		// The first press marks three enemies and a second press clears every mark.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Target").Length);
		play.Do("press ElectricAttack");
		play.Do("wait 0.1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Target"));

		// The animals' group turned a quarter round: the strike goes for the wolf where it stands.
		GameObject.Find("AllAnimals").transform.Rotate(0, -90, 0);
		Charactor wolf = Creature("Wolf");
		Strike(play, wolf);
		// One of the two saved charges is spent by this strike.
		Assert.Equal(1, PlayerPrefs.GetInt("ElectricAttack", -1));
		Assert.Equal("Dead", wolf.tag);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Vector3.Distance(TestGame.Leader().transform.position, wolf.transform.position) < 12);

		// One press after a strike marks the enemies left; the last charge spent turns the button to its lock.
		Charactor deer = Creature("Deer");
		Strike(play, deer);
		Assert.Equal("Dead", deer.tag);
		Assert.Equal(0, PlayerPrefs.GetInt("ElectricAttack", -1));
		Assert.True(GameObject.Find("ElectricAttackLock"));
		Assert.False(GameObject.Find("ElectricAttack"));
	}

	// One press of ElectricAttack, a tap on the target's mark, then the time the strike takes.
	static void Strike(Play play, Charactor target) {
		play.Do("press ElectricAttack");
		play.Do("wait 0.1");
		// Single throws when no mark, or more than one, points at this creature, so the test fails
		// unless exactly one mark targets it.
		ElectricAttakMarkTarget mark = Object.FindObjectsOfType<ElectricAttakMarkTarget>().Single(m => m.Target == target.transform);
		// The mark's world x and y are used as the tap's screen coordinates.
		play.Do("tap " + mark.transform.position.x + " " + mark.transform.position.y);
		play.Do("wait 0.2");
		Transform leader = TestGame.Leader().transform;
		// A dot product above 0.99 means the leader faces the target within about 8 degrees (acos
		// 0.99 ≈ 8.1°).
		Assert.True(Vector3.Dot(leader.forward, (target.transform.position - leader.position).normalized) > 0.99f);
		// Each strike takes 0.1 + 0.2 + 2.8 = 3.1 seconds of game time in all.
		play.Do("wait 2.8");
	}

	[Fact]
	public void GrabJoinsTheCarcassToTheLeaderAndTheSecondPressLetsGo() {
		Play play = Walk("stick 0 1", "wait 2.6", "stick 0 0", "wait 1", "press Grab");
		Controller leader = TestGame.Leader();
		GrabObject boar = GameObject.Find("Boar").GetComponent<GrabObject>();
		Assert.Same(leader.GetComponent<Rigidbody>(), boar.GrabJoin.connectedBody);
		Assert.Same(leader.GetComponent<Rigidbody>(), boar.PelvisisJoint.connectedBody);
		// The assertion fails if any one of the boar's Animator, BehaviorTree or CapsuleCollider
		// is still enabled.
		Assert.False(boar.GetComponent<Animator>().enabled || boar.GetComponent<BehaviorTree>().enabled || boar.GetComponent<CapsuleCollider>().enabled);
		Assert.True(leader.GetComponent<PlayerCollisionSystem>().isSneak);
		// The leader walks at speed 2 while carrying, and speed 8 comes back after the release.
		Assert.Equal(2, leader.WalkSpeed);

		play.Do("press Grab");
		Assert.Null(boar.GrabJoin.connectedBody);
		Assert.False(leader.GetComponent<PlayerCollisionSystem>().isSneak);
		Assert.Equal(8, leader.WalkSpeed);
	}
}
