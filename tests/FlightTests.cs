/*
 * Drives one flight-scene dragon through a single scripted run of stick, lift and wait commands.
 * After each phase it checks the DragonController forces, the transform and the Animator bools.
 * The phases run in order: hover, pitch and turn, climb, descent to a landing, walking, a second
 * takeoff into a glide, then a death fall. Each phase starts from the state the last one left, so
 * no step can be reordered or dropped.
 */
using UnityEngine;
using Xunit;

public class FlightTests {
	[Fact]
	public void LiftClimbsBelowEffectiveHeightHoldsPitchesTurnsLandsAndDiesFalling() {
		Play play = TestGame.Start(true);
		DragonController d = Object.FindObjectOfType<DragonController>();
		Animator animator = d.ModelAnimationController.DragonAnimatior;
		Transform t = d.transform;

		// With no lift it holds its height by nudging FlyForce, slow enough for the takeoff state.
		play.Do("wait 3");
		Assert.InRange(t.position.y, 9.5f, 10.5f);
		Assert.True(animator.GetBool("takeoff"));

		play.Do("stick 0 1");
		play.Do("wait 3");
		Assert.InRange(t.eulerAngles.x, 5, 25);
		Assert.True(d.DragonModel.velocity.z > 8);
		play.Do("stick 1 0");
		float yaw = t.eulerAngles.y;
		play.Do("wait 1");
		Assert.InRange(t.eulerAngles.y - yaw, 5, 90);

		play.Do("stick 0 0");
		play.Do("lift 1");
		float force = d.FlyForce;
		play.Do("wait 0.02");
		// A single 0.02 s wait is one frame, and in it lift 1 raises FlyForce by exactly 2.
		Assert.Equal(force + 2, d.FlyForce);
		Assert.True(animator.GetBool("fly"));
		play.Do("wait 10");
		Assert.InRange(d.FlyForce, d.UpperForce, d.UpperForce + 1);
		// Lift fades with height: the climb stops where it meets gravity, below EffectiveHeight.
		Assert.InRange(t.position.y, 85, d.EffectiveHeight);

		play.Do("lift -1");
		play.Do("wait 25");
		Assert.True(d.IsLanding && d.IsOnGround && !d.IsFlaying);
		play.Do("lift 0");
		play.Do("wait 1");
		Assert.True(animator.GetBool("idle"));
		play.Do("stick 0 1");
		play.Do("wait 1");
		Assert.True(animator.GetBool("walk"));

		play.Do("stick 0 0");
		play.Do("lift 1");
		play.Do("wait 1");
		play.Do("lift 0");
		play.Do("wait 0.02");
		Assert.True(animator.GetBool("glide"));
		d.Die();
		Assert.True(animator.GetBool("flyingDeath") && d.isDead);
		play.Do("wait 15");
		// Fifteen seconds after Die during the glide, the body has fallen to the ground at about y
		// 0.
		Assert.InRange(t.position.y, -0.5f, 0.5f);
		Assert.True(animator.GetBool("fallToGround"));
		Assert.False(d.IsLanding);
	}
}
