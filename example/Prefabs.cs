/*
 * Builds each prefab as a live object and hands it to EngineHost.RegisterPrefab under the path it
 * is loaded by. FireBall is built first because every dragon's TapControl keeps a reference to
 * that same object. The helpers Dragon, Creature, PrideEntry, Popup and StoreMarker each return a
 * finished object ready to register. Creature is public and also places the overworld's wild
 * animals, so the FruitObject and Meat prefabs have the same components as a carcass in the field.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the scripts load through Resources.Load, built as the project's prefab assets hold
/// them (components, children, Inspector values) and registered under their paths. Any other path
/// gives the engine's blank placeholder.
/// </summary>
public static class Prefabs {

	/// <summary>
	/// The leader uses BlackTint and the partners Male or Female; Dragon applies it to the skin's
	/// material colour.
	/// </summary>
	public static readonly Color BlackTint = new Color(0.1f, 0.1f, 0.12f);
	public static readonly Color MaleTint = new Color(0.55f, 0.27f, 0.07f);
	public static readonly Color FemaleTint = new Color(0.7f, 0.15f, 0.2f);

	public static void Register() {
		GameObject fireBall = new GameObject("FireBall");
		fireBall.AddComponent<FireballObject>();
		SphereCollider ball = fireBall.AddComponent<SphereCollider>();
		ball.radius = 0.5f;
		ball.isTrigger = true;
		// Registered before the dragons so each of them can hold this object.
		EngineHost.RegisterPrefab("Prefabs/FireBall", fireBall);

		// Only the leader is tagged Player with leader true; both partners are tagged
		// PlayerPartner and differ only in the female flag and tint.
		EngineHost.RegisterPrefab("Prefabs/BlackDragon", Dragon("BlackDragon", "Player", true, false, BlackTint, fireBall));
		EngineHost.RegisterPrefab("WolfPrefabsRagdoll/DragonMalePartner", Dragon("DragonMalePartner", "PlayerPartner", false, false, MaleTint, fireBall));
		EngineHost.RegisterPrefab("WolfPrefabsRagdoll/DragonFemalePartner", Dragon("DragonFemalePartner", "PlayerPartner", false, true, FemaleTint, fireBall));

		GameObject egg = new GameObject("Egg");
		egg.tag = "Egg";
		// The Animator starts disabled, and the 2-unit trigger sphere is found by the Egg tag.
		egg.AddComponent<Animator>().enabled = false;
		SphereCollider shell = egg.AddComponent<SphereCollider>();
		shell.radius = 2;
		shell.isTrigger = true;
		EngineHost.RegisterPrefab("WolfPrefabsRagdoll/Egg", egg);

		// Both are Creature carcasses: tag Dead, health 1, dead true, no parent, at the origin.
		EngineHost.RegisterPrefab("FruitObject", Creature("FruitObject", null, Vector3.zero, "Dead", 1, true));
		EngineHost.RegisterPrefab("Meat/Meat", Creature("Meat", null, Vector3.zero, "Dead", 1, true));

		EngineHost.RegisterPrefab("UIPrefabs/Player1", PrideEntry());
		GameObject cub = Make.UI("Cub", null, 0, 0, 240, 40);
		Make.Label("Name", cub.transform, 0, 0, "Cub");
		EngineHost.RegisterPrefab("UIPrefabs/Cub", cub);

		// The mark carries the Target tag plus an Image and the mark script.
		GameObject mark = Make.UI("ElectricTarget", null, 0, 0, 80, 80);
		mark.tag = "Target";
		mark.AddComponent<Image>();
		mark.AddComponent<ElectricAttakMarkTarget>();
		EngineHost.RegisterPrefab("UIPrefabs/ElectricTarget", mark);

		GameObject points = Make.UI("GetPoints", null, 0, 0, 200, 40);
		Make.Label("Text", points.transform, 0, 0);
		EngineHost.RegisterPrefab("UIPrefabs/GetPoints", points);

		// Buy's main button is named Buy and calls Buy, and Revive's is named WatchVideo. Treasure
		// passes null, so it has only Close.
		EngineHost.RegisterPrefab("UI/Buy", Popup("Buy", "Buy", "Buy"));
		EngineHost.RegisterPrefab("UI/Revive", Popup("Revive", "WatchVideo", "WatchVideo"));
		EngineHost.RegisterPrefab("UI/Treasure", Popup("Treasure", null, null));

		// The flag picks fruit or meat for the marker's Storage.
		EngineHost.RegisterPrefab("Collect/StoreFruit", StoreMarker("StoreFruit", true));
		EngineHost.RegisterPrefab("Collect/StoreMeat", StoreMarker("StoreMeat", false));
	}

	// A dragon of the pride: the leader (Prefabs/BlackDragon) or a partner.
	static GameObject Dragon(string name, string tag, bool leader, bool female, Color tint, GameObject fireBall) {
		GameObject dragon = new GameObject(name);
		dragon.tag = tag;
		dragon.AddComponent<Animator>();
		dragon.AddComponent<Rigidbody>();
		// The solid capsule's centre is the one PlayerCollisionSystem gives it on entering and leaving water.
		Make.Capsule(dragon, 0.6f, 4, false).center = new Vector3(0, 0.6f, 0.6f);
		// The trigger capsule (radius 2.2, height 7) keeps the default centre 1.5 above the feet.
		Make.Capsule(dragon, 2.2f, 7, true);
		dragon.AddComponent<AudioSource>();
		dragon.AddComponent<NavMeshAgent>();
		dragon.AddComponent<NavMeshObstacle>().enabled = false;
		BehaviorTree ai = dragon.AddComponent<BehaviorTree>();
		// The behavior tree runs only on partners; isAIActive below mirrors this, and isActive
		// marks the leader.
		ai.enabled = !leader;

		GameObject skin = Make.Child("dragon", dragon, Vector3.zero);
		// The tint is applied to the skin child's material, not to the root.
		skin.AddComponent<SkinnedMeshRenderer>().material.color = tint;
		Make.Child("FollowTarget", dragon, new Vector3(0, 3, 0));
		// The foot effect and its dust child start inactive.
		GameObject foot = Make.Child("foot", dragon, Vector3.zero, false);
		foot.AddComponent<ParticleSystem>();
		Make.Child("dust", foot, Vector3.zero).AddComponent<ParticleSystem>();
		Make.Child("BloodPoint", dragon, new Vector3(0, 2, 2));
		Make.Child("MatePosition", dragon, new Vector3(2, 0, 0));
		Make.Child("PointA", dragon, new Vector3(-5, 0, 5));
		Make.Child("PointB", dragon, new Vector3(5, 0, 5));
		Make.Child("PointC", dragon, new Vector3(0, 0, -6));
		Make.Child("DragPoint", dragon, new Vector3(0, 0, 3));
		GameObject mouth = Make.Child("FirePosition", dragon, new Vector3(0, 2, 4));

		Controller controller = dragon.AddComponent<Controller>();
		// Leader and partners share these stats and differ only in the active, AI and female
		// flags.
		controller.isActive = leader;
		controller.isAIActive = !leader;
		controller.isFemale = female;
		controller.speed = 10;
		controller.damge = 5;
		controller.Health = 100;
		controller.WalkSpeed = 8;
		controller.SprintSpeed = 16;
		controller.PartnerAI = ai;
		controller.RoarSound = Resources.Load<AudioClip>("Sounds/DragonRoar");
		controller.SpeedEffect = Make.Child("SpeedEffect", dragon, Vector3.zero, false);
		controller.PeeEffect = Make.Child("PeeEffect", dragon, Vector3.zero, false);
		controller.MateEffect = Make.Child("MateEffect", dragon, Vector3.zero, false);
		controller.FlyEffect = Make.Child("FlyEffect", dragon, Vector3.zero, false);
		// Both wing-bone children start inactive, 3 units to either side and 2 up.
		controller.Dragonbones = new GameObject[] {
			Make.Child("WingBonesLeft", dragon, new Vector3(-3, 2, 0), false),
			Make.Child("WingBonesRight", dragon, new Vector3(3, 2, 0), false)
		};
		controller.AttackFireEffect = (GameObject)Resources.Load("Effects/FireBreath");
		controller.Mt = new Material[] { Resources.Load<Material>("Materials/DragonMale"), Resources.Load<Material>("Materials/DragonFemale") };

		dragon.AddComponent<PlayerStatsSystem>();
		// The ragdoll child starts inactive.
		dragon.AddComponent<PlayerCollisionSystem>().RaddollBones = Make.Child("Ragdoll", dragon, Vector3.zero, false);

		TapControl tap = dragon.AddComponent<TapControl>();
		tap.player_controller = controller;
		tap.FireBall = fireBall;
		// Fireballs spawn at the mouth child, 2 up and 4 forward.
		tap.FirePosition = mouth.transform;
		return dragon;
	}

	// A wild creature: prey, enemy, lone dragon, carcass or fruit. One trigger capsule is both its
	// body and its reach, so an overlap finds it once.
	public static GameObject Creature(string name, Transform parent, Vector3 position, string tag, float health, bool dead, bool female = false) {
		GameObject creature = Make.Obj(name, parent, position, tag);
		Animator animator = creature.AddComponent<Animator>();
		Rigidbody body = creature.AddComponent<Rigidbody>();
		// Kinematic without gravity, so the creature stays where it is placed unless its own
		// scripts move it.
		body.isKinematic = true;
		body.useGravity = false;
		Make.Capsule(creature, 3, 6, true);
		creature.AddComponent<BehaviorTree>();
		creature.AddComponent<NavMeshAgent>();
		Charactor charactor = creature.AddComponent<Charactor>();
		charactor.Health = health;
		charactor.IsDeath = dead;
		charactor.isFemale = female;

		GrabObject grab = creature.AddComponent<GrabObject>();
		// The grab target is the creature itself.
		grab.PlayerObject = creature;
		grab.ObjectAnimator = animator;
		// The pelvis and neck children start inactive. Each carries a CharacterJoint: the pelvis
		// one at 1 up, the neck one at 1 up and 2 forward.
		grab.PelvisisObject = Make.Child("Pelvis", creature, new Vector3(0, 1, 0), false);
		grab.PelvisisJoint = grab.PelvisisObject.AddComponent<CharacterJoint>();
		grab.GrabJoin = Make.Child("Neck", creature, new Vector3(0, 1, 2), false).AddComponent<CharacterJoint>();
		return creature;
	}

	// A pride member's HUD entry: name, death countdown, Select, Remove, Save and the name field.
	static GameObject PrideEntry() {
		GameObject entry = Make.UI("Player1", null, 0, 0, 240, 70);
		PlayerHealthSystem health = entry.AddComponent<PlayerHealthSystem>();
		entry.AddComponent<Image>();
		health.LionName = Make.Label("Name", entry.transform, -40, 15);
		health.DeathTimerText = Make.Label("DeathTimer", entry.transform, 90, 15);
		GameObject select = Make.UI("Select", entry.transform, -60, -15, 60, 30);
		select.AddComponent<Image>();
		select.AddComponent<Button>();
		// Select, Remove and Save each call a method on this entry's PlayerHealthSystem.
		Make.OnClick(select, health, "OnButtonPress");
		GameObject remove = Make.UI("Remove", entry.transform, 0, -15, 60, 30);
		remove.AddComponent<Image>();
		remove.AddComponent<Button>();
		Make.OnClick(remove, health, "RemoveFromClan");
		GameObject save = Make.UI("Save", entry.transform, 60, -15, 60, 30);
		save.AddComponent<Image>();
		save.AddComponent<Button>();
		Make.OnClick(save, health, "SaveData");
		GameObject field = Make.UI("NameField", entry.transform, 0, 40, 160, 30);
		field.AddComponent<InputField>();
		// The field has no Button, so the null Click hooks nothing and only EndEdit is wired.
		// HostWire passes the InputField itself when ChangeName takes one.
		Make.OnClick(field, health, null).EndEdit = "ChangeName";
		return entry;
	}

	// A popup (tag PopUp) with its main button, if any, and Close.
	static GameObject Popup(string name, string button, string method) {
		// The popup is centred on the screen. Its main button sits at x 540 and Close at x 740,
		// leaving a 40-pixel gap between their 160-pixel widths.
		GameObject popup = Make.UI(name, null, 640, 360, 500, 300);
		popup.tag = "PopUp";
		popup.AddComponent<Image>();
		PopUp script = popup.AddComponent<PopUp>();
		if (button != null) {
			GameObject main = Make.UI(button, popup.transform, 540, 280, 160, 60);
			main.AddComponent<Image>();
			main.AddComponent<Button>();
			Make.OnClick(main, script, method);
		}
		GameObject close = Make.UI("Close", popup.transform, 740, 280, 160, 60);
		close.AddComponent<Image>();
		close.AddComponent<Button>();
		Make.OnClick(close, script, "Close");
		return popup;
	}

	// The Store marker put over a carcass or fruit; its button stores it in an owned den.
	static GameObject StoreMarker(string name, bool fruit) {
		GameObject marker = Make.UI(name, null, 0, 0, 2, 1);
		// The 2 x 1 button fills the whole marker; CollectItem stores the carcass or fruit.
		Make.StorageButton("Store", marker.transform, 0, 0, 2, 1, fruit, "CollectItem");
		return marker;
	}
}
