/*
 * Builds the flight scene between EngineHost.BeginScene and EndScene: a following camera, an
 * on-screen joystick, a wide ground box, a trigger water box, and one dragon. The dragon's
 * components are all added first and only then pointed at each other. The camera's target is set
 * last, to a child raised 3 units above the dragon's origin.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

/// <summary>
/// The small scene for the force-flight dragon (DragonController): a camera following it, the
/// on-screen stick, ground tagged "groundtag" and a water patch.
/// </summary>
public static class FlightScene {

	public static void Build() {
		EngineHost.BeginScene();
		GameObject cameraObj = Make.Obj("Main Camera", null, new Vector3(0, 15, -20), "MainCamera");
		cameraObj.AddComponent<Camera>();
		SmoothFollow follow = cameraObj.AddComponent<SmoothFollow>();
		follow.distance = 20;
		follow.height = 6;
		Make.UI("MobileJoystick", null, 130, 130, 200, 200).AddComponent<Joystick>();

		GameObject ground = Make.Obj("Ground", null, new Vector3(0, -1, 0), "groundtag");
		// Ground top face sits at y 0: centre y -1, height 2.
		ground.AddComponent<BoxCollider>().size = new Vector3(2000, 2, 2000);
		GameObject water = Make.Obj("WaterPatch", null, new Vector3(0, 0, 300), "WaterPatch");
		BoxCollider lake = water.AddComponent<BoxCollider>();
		lake.size = new Vector3(100, 4, 100);
		lake.isTrigger = true;

		GameObject dragon = Make.Obj("Dragon", null, new Vector3(0, 10, 0));
		Animator animator = dragon.AddComponent<Animator>();
		Rigidbody body = dragon.AddComponent<Rigidbody>();
		body.drag = 1;
		body.angularDrag = 2;
		Make.Capsule(dragon, 1.5f, 6, false);
		// The larger trigger capsule (radius 2, height 7) becomes flyCollider; the first capsule
		// stays solid.
		CapsuleCollider reach = Make.Capsule(dragon, 2, 7, true);
		dragon.AddComponent<CharacterController>();
		DragonAnimationCotroller animation = dragon.AddComponent<DragonAnimationCotroller>();
		DragonController controller = dragon.AddComponent<DragonController>();
		// Animation and controller reference each other, so both must exist before either field is
		// set.
		animation.DragonAnimatior = animator;
		animation.dragonController = controller;
		controller.DragonModel = body;
		controller.ModelAnimationController = animation;
		controller.flyCollider = reach;
		controller.topWalkSpeed = 10;
		follow.target = Make.Child("FollowTarget", dragon, new Vector3(0, 3, 0)).transform;
		EngineHost.EndScene();
	}
}
