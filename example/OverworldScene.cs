/*
 * Builds the overworld scene in one pass between EngineHost.BeginScene and EndScene. It makes the
 * cameras, the manager objects, the ground, the trigger zones and dens, and the minimap's named
 * areas. It then makes the creatures, scenery and pickups, the save and level objects, the HUD,
 * and Loading. Build is the only public entry. Each private helper makes one part and returns what
 * a later step wires in, as Hud returns the DenStats panel LevelManager keeps. The creature,
 * forest, rock and pickup groups are deactivated right after they are filled, so they start out of
 * the live scene.
 */
using System.Reflection;
using AdvancedNightVision;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

/// <summary>
/// The overworld scene, built in code with every object the scripts find by name or tag: cameras,
/// managers, the in-game HUD (screen 1280 x 720, pixels from the bottom left), the ground, water,
/// dens, the minimap's areas, creatures, pickups and the Loading packs. Creation order is the
/// order Awake and Start run in.
/// </summary>
public static class OverworldScene {

	/// <summary>
	/// PlayerStart is placed here, and PlyerSaveData receives that transform as its start position.
	/// </summary>
	public static readonly Vector3 StartPoint = new Vector3(0, 2, 0);

	public static void Build() {
		EngineHost.BeginScene();

		GameObject cameraObj = Make.Obj("Main Camera", null, new Vector3(0, 8, -30), "MainCamera");
		cameraObj.AddComponent<Camera>().fieldOfView = 70;
		SmoothFollow follow = cameraObj.AddComponent<SmoothFollow>();
		follow.distance = 30;
		follow.height = 6;
		cameraObj.AddComponent<TouchCamera>();
		// Added disabled; the same camera object is handed to EffectReferance as NightVision
		// further down.
		cameraObj.AddComponent<DemoAdvancedNightVision>().enabled = false;
		// Both child cameras sit at the main camera's position with the same field of view of 70,
		// so all three frame the same view.
		Make.Child("skyCam", cameraObj, Vector3.zero).AddComponent<Camera>().fieldOfView = 70;
		Make.Child("GroundCam", cameraObj, Vector3.zero).AddComponent<Camera>().fieldOfView = 70;

		Make.Obj("UIReferenceManager", null, Vector3.zero).AddComponent<UIReferenceManager>();
		Make.Obj("GameManager", null, Vector3.zero).AddComponent<GameManager>();
		Make.Obj("QuestManager", null, Vector3.zero).AddComponent<QuestManager>();
		Make.Obj("SoundManager", null, Vector3.zero).AddComponent<SoundManager>();
		Make.Obj("GAManager", null, Vector3.zero).AddComponent<GAManager>();
		Make.Obj("QualitySetting", null, Vector3.zero).AddComponent<QualitySetting>();
		ControllerUi ui = Make.Obj("ControllerUi", null, Vector3.zero).AddComponent<ControllerUi>();
		GameObject effectsObj = Make.Obj("EffectReferance", null, Vector3.zero);
		EffectReferance effects = effectsObj.AddComponent<EffectReferance>();
		// Both effect children are created inactive.
		effects.Effects = new GameObject[] {
			Make.Child("DustStorm", effectsObj, Vector3.zero, false),
			Make.Child("TimeTravel", effectsObj, Vector3.zero, false)
		};
		effects.NightVision = cameraObj;

		// The object sits at (-1500, 0, -1500) and its box centre is (1500, -1, 1500) in local
		// space. So the box spans world x and z from -1500 to 1500, with its top face at y 0
		// (centre -1, height 2). This transform is also the minimap's TerrainObject.
		GameObject terrain = Make.Obj("Terrain", null, new Vector3(-1500, 0, -1500), "Ground");
		BoxCollider ground = terrain.AddComponent<BoxCollider>();
		ground.center = new Vector3(1500, -1, 1500);
		ground.size = new Vector3(3000, 2, 3000);

		// Each zone is an invisible trigger box found through its tag (Water, SneakArea,
		// Graveyard).
		Zone("Lake", "Water", new Vector3(0, 0, -60), new Vector3(40, 6, 40));
		Zone("TallGrass", "SneakArea", new Vector3(-60, 0, 0), new Vector3(30, 10, 30));
		Zone("ElephantGraveyard", "Graveyard", new Vector3(0, 0, 150), new Vector3(40, 20, 40));
		// Each den is a 30 x 12 x 30 trigger tagged DenArea, with its own DenScript ID (Den1 to
		// Den3) and display name.
		Den("DenArea1", "Den1", "Rocky Den", new Vector3(60, 0, 0));
		Den("DenArea2", "Den2", "River Den", new Vector3(-300, 0, 400));
		Den("DenArea3", "Den3", "Hill Den", new Vector3(500, 0, -300));
		Areas();

		GameObject animals = Make.Obj("AllAnimals", null, Vector3.zero);
		// Arguments after the position are tag, health and dead flag. Boar and AppleFruit start
		// dead with tag Dead, and only WildDragoness passes the female flag.
		Prefabs.Creature("Deer", animals.transform, new Vector3(20, 0, 60), "Enemy", 20, false);
		Prefabs.Creature("Deer", animals.transform, new Vector3(28, 0, 64), "Enemy", 20, false);
		Prefabs.Creature("Wolf", animals.transform, new Vector3(-20, 0, 70), "Enemy", 40, false);
		Prefabs.Creature("Boar", animals.transform, new Vector3(0, 0, 30), "Dead", 30, true);
		Prefabs.Creature("AppleFruit", animals.transform, new Vector3(-30, 0, 30), "Dead", 1, true);
		Prefabs.Creature("WildDragon", animals.transform, new Vector3(100, 0, 100), "JoinClan", 100, false);
		Prefabs.Creature("WildDragoness", animals.transform, new Vector3(70, 0, 0), "JoinClan", 100, false, true);
		Cub(animals.transform, new Vector3(-60, 0, -100));
		// The whole group is switched off once filled; PlyerSaveData gets this object as
		// AllAnimals below.
		animals.SetActive(false);

		GameObject forest = Make.Obj("Forest", null, Vector3.zero);
		Make.Obj("Tree", forest.transform, new Vector3(-40, 0, 40));
		Make.Obj("Tree", forest.transform, new Vector3(40, 0, 45));
		GameObject rocks = Make.Obj("Rocks", null, Vector3.zero);
		Make.Obj("Rock", rocks.transform, new Vector3(30, 0, -30));
		GameObject pickups = Make.Obj("Pickups", null, Vector3.zero);
		// The second argument is the tag, so ElectricOrb is tagged ElectricAttack and GoldChest is
		// tagged Gold.
		Pickup("ElectricOrb", "ElectricAttack", pickups.transform, new Vector3(-20, 1, 0));
		Pickup("GoldChest", "Gold", pickups.transform, new Vector3(0, 1, -20));
		Pickup("PowerOrb", "PowerAttack", pickups.transform, new Vector3(20, 1, 0));
		// The three groups start inactive and become Loading's PackOne, PackTwo and PackThree.
		forest.SetActive(false);
		rocks.SetActive(false);
		pickups.SetActive(false);

		Transform start = Make.Obj("PlayerStart", null, StartPoint).transform;
		Make.Obj("TutorialManager", null, Vector3.zero, "TutorialManager").AddComponent<TutorialManager>();

		// The pride is made (or restored) first, so the HUD's Start finds the leader and the loaded level.
		GameObject levelObj = Make.Obj("LevelManager", null, Vector3.zero, "LevelManager");
		// LevelManager and PlyerSaveData share this object tagged LevelManager.
		LevelManager levelManager = levelObj.AddComponent<LevelManager>();
		PlyerSaveData save = levelObj.AddComponent<PlyerSaveData>();
		save.PlayerStartPosition = start;
		save.AllAnimals = animals;
		Config config = Make.Obj("Config", null, Vector3.zero).AddComponent<Config>();
		// Hud runs after Config exists, because its Leaderboard button targets that Config
		// instance.
		levelManager.DenStats = Hud(ui, config, effects, terrain.transform);

		Loading loading = Make.Obj("Loading", null, Vector3.zero).AddComponent<Loading>();
		loading.PackOne = new GameObject[] { forest };
		loading.PackTwo = new GameObject[] { rocks };
		loading.PackThree = new GameObject[] { pickups };

		EngineHost.EndScene();
	}

	// The in-game HUD; returns the DenStats panel (LevelManager holds it). Buttons sit outside the
	// AttackFireBallPanel rect, where taps aim the power attack.
	static GameObject Hud(ControllerUi ui, Config config, EffectReferance effects, Transform terrain) {
		// Full-screen HUD root: centre (640, 360), size 1280 x 720. Play.HudHidden walks up to
		// this tag and reads this CanvasGroup's alpha, so both must stay on this object.
		GameObject hud = Make.UI("InGameHud", null, 640, 360, 1280, 720);
		hud.tag = "InGameHud";
		hud.AddComponent<CanvasGroup>();
		Transform h = hud.transform;
		Make.UI("PlayerStatsArea", h, 130, 590, 240, 240);

		GameObject top = Make.UI("TopStats", h, 640, 690, 560, 50);
		PlayerSelectionSystem stats = top.AddComponent<PlayerSelectionSystem>();
		// The four bars sit 100 pixels apart (x 420 to 720) in the top row at y 690.
		stats.Speed = Bar("Speed", top.transform, 420);
		stats.Health = Bar("Health", top.transform, 520);
		stats.Hunger = Bar("Hunger", top.transform, 620);
		stats.Thirst = Bar("Thirst", top.transform, 720);
		// The Level label is a child of the Level element, not of TopStats directly.
		Make.Label("Text", Make.UI("Level", top.transform, 850, 690, 120, 40).transform, 850, 690);

		// Centre (640, 380) and size 760 x 440 span x 260 to 1020 and y 160 to 600. The button
		// columns at x 1120 and 1220, the row at y 60 and the Map row at y 680 all fall outside
		// it.
		Make.UI("AttackFireBallPanel", h, 640, 380, 760, 440).AddComponent<Image>();
		Make.Label("Text", Make.Panel("Quest", h, 1030, 620, 300, 40).transform, 1030, 620);
		Make.Label("Text", Make.Panel("Tutorial", h, 640, 250, 400, 60, false).transform, 640, 250, "Move the stick to fly");

		GameObject controls = Make.UI("Controlls", h, 640, 360, 1280, 720);
		Transform c = controls.transform;
		// The joystick lives under Controlls, which covers the same full-screen rect as the HUD.
		Make.UI("MobileJoystick", c, 130, 130, 200, 200).AddComponent<Joystick>();
		Make.OnClick(Make.Button("Attack", c, 1220, 160), ui, "AttackButton");
		Press(ui, "Roar", c, 1220, 250);
		// InstantLandBtn starts hidden.
		Make.OnClick(Make.Button("InstantLandBtn", c, 1220, 340, false), ui, "onInstantLandbtnClick");
		// Down and Up use pointer events, not clicks. HostWire.PointerDown and PointerUp call
		// these ControllerUi methods by name.
		Make.OnPointer(Make.Button("Down", c, 1220, 430), ui, "OnDownBtnPointerDown", "OnDownBtnPointerUp");
		Make.OnPointer(Make.Button("Up", c, 1220, 520), ui, "OnUpBtnPointerDown", "OnUpBtnPointerUp");
		Press(ui, "Sprint", c, 1120, 160);
		Press(ui, "Sneak", c, 1120, 250, false);
		Press(ui, "PowerAttack", c, 1120, 340, false);
		// The lock sits exactly over the PowerAttack button at (1120, 340), and both start hidden.
		// Its click passes "PowerAttack" as the string argument to OnLockButtonPress.
		Make.OnClick(Make.Button("PowerAttackLock", c, 1120, 340, false), ui, "OnLockButtonPress", "PowerAttack");
		// The Count label and CurrentPower go on the button itself; ElectricAttackButton is this
		// button's own Button.
		GameObject electric = Press(ui, "ElectricAttack", c, 1120, 430, false);
		Make.Label("Count", electric.transform, 1120, 430);
		CurrentPower power = electric.AddComponent<CurrentPower>();
		power.ElectricAttack = true;
		power.ElectricAttackButton = electric.GetComponent<Button>();
		Make.OnClick(Make.Button("ElectricAttackLock", c, 1120, 430, false), ui, "OnLockButtonPress", "ElectricAttack");
		Press(ui, "Grab", c, 1120, 520);

		// Eat and Drink are held buttons, not press buttons, and start hidden at y 60.
		Held("Eat", h, 400);
		Held("Drink", h, 500);
		// These four press buttons start hidden, spaced 100 pixels apart along the bottom row.
		Press(ui, "Mate", h, 600, 60, false);
		Press(ui, "Pee", h, 700, 60, false);
		Press(ui, "Sleep", h, 800, 60, false);
		Press(ui, "JoinClan", h, 900, 60, false);

		// The storage panel is the den's "Storage" part: DenScript.DisplayStats finds it (tag) only while shown.
		GameObject panel = Make.Panel("Storage", h, 130, 300, 200, 90, false);
		// The tag goes on after creation because Make.Panel sets none. The panel starts hidden, so
		// a tag search finds it only once shown.
		panel.tag = "StoragePanel";
		// The Meat and Fruit rows sit at x 90 and 170 inside the panel.
		Take("Meat", panel.transform, 90, false);
		Take("Fruit", panel.transform, 170, true);
		// Returned to Build, which stores it in LevelManager.DenStats.
		GameObject denStats = Make.Panel("DenStats", h, 130, 410, 220, 80, false);
		Make.Label("Text", denStats.transform, 130, 410);

		GameObject miniMap = MiniMap(h, terrain);
		// The target is the minimap GameObject. HostWire passes !activeSelf to a method taking one
		// bool, so each click toggles the minimap.
		Make.OnClick(Make.Button("Map", h, 1000, 680), miniMap, "SetActive");
		Make.OnClick(Make.Button("Leaderboard", h, 1100, 680), config, "ShowLeaderBoard");
		Make.OnClick(Make.Button("NightVision", h, 1200, 680), effects, "ActiveNightVision");

		// A health bar with five points (HealthSystem).
		GameObject bar = Make.UI("HealthBar", h, 640, 640, 300, 20);
		// The bar's own Image is the fill; the points are separate child Images.
		HealthSystem healthBar = bar.AddComponent<HealthSystem>();
		healthBar.HealthBarFillImage = bar.AddComponent<Image>();
		healthBar.Points = new Image[5];
		for (int i = 0; i < 5; i++) {
			// x = 520 + 60i gives 520, 580, 640, 700 and 760, centred on the bar's 640, one row
			// below it at y 620.
			healthBar.Points[i] = Make.UI("Point" + (i + 1), bar.transform, 520 + 60 * i, 620, 16, 16).AddComponent<Image>();
		}

		// The full-screen overlays start hidden and are made last, after every other HUD child.
		Make.Panel("BloodSplash", h, 640, 360, 1280, 720, false);
		for (int i = 1; i <= 3; i++) {
			Make.Panel("ClawSplash" + i, h, 640, 360, 1280, 720, false);
		}
		return denStats;
	}

	// A top bar: the Image the selection system fills, under a parent that pulses (Animator) and
	// fades (CanvasGroup).
	static Image Bar(string name, Transform parent, float x) {
		// The holder's Animator starts disabled, so the pulse plays only once something enables
		// it.
		GameObject holder = Make.UI(name + "Bar", parent, x, 690, 90, 30);
		holder.AddComponent<Animator>().enabled = false;
		holder.AddComponent<CanvasGroup>();
		// The returned Image has the same rect as its holder and is the one the selection system
		// fills.
		return Make.UI(name, holder.transform, x, 690, 90, 30).AddComponent<Image>();
	}

	// A button whose On Click is ControllerUi.onButtonPress with the button's name.
	static GameObject Press(ControllerUi ui, string name, Transform parent, float x, float y, bool active = true) {
		// The name serves both as the object's name and as the string passed to onButtonPress.
		GameObject button = Make.Button(name, parent, x, y, active);
		Make.OnClick(button, ui, "onButtonPress", name);
		return button;
	}

	// A held button (CrossPlatformInput button handler) with the fill image eating and drinking use.
	static void Held(string name, Transform parent, float x) {
		// Setting InputButton sends pointer down and up to CrossPlatformInputManager under this
		// name; no Target is needed.
		GameObject button = Make.Button(name, parent, x, 60, false);
		button.AddComponent<HostWire>().InputButton = name;
		Image fill = Make.UI("FillAmount", button.transform, x, 60, 90, 90).AddComponent<Image>();
		// Starts empty; eating and drinking fill it.
		fill.fillAmount = 0;
	}

	// A storage row: the count (first child, read by DenScript) and the Take button.
	static void Take(string name, Transform panel, float x, bool fruit) {
		// The count label must be made before the Take button, so that it is the row's first
		// child.
		GameObject row = Make.UI(name, panel, x, 300, 60, 90);
		Make.Label("Text", row.transform, x, 320, "0");
		// DropItem takes one item of this row's kind out of the den.
		Make.StorageButton("Take" + name, row.transform, x, 280, 60, 40, fruit, "DropItem");
	}

	// The minimap panel (shown by the Map button): a scroll view over the map with one blip per
	// LevelMap blip field.
	static GameObject MiniMap(Transform hud, Transform terrain) {
		// Created active so its children build normally, then hidden at the end.
		GameObject miniMap = Make.Panel("MiniMap", hud, 640, 380, 600, 400);
		GameObject view = Make.UI("MapView", miniMap.transform, 640, 380, 600, 400);
		ScrollRect scroll = view.AddComponent<ScrollRect>();
		// Content is 600 x 600 inside a 600 x 400 view, so the map scrolls vertically.
		GameObject map = Make.UI("MapImage", view.transform, 640, 380, 600, 600);
		scroll.content = map.GetComponent<RectTransform>();
		LevelMap levelMap = miniMap.AddComponent<LevelMap>();
		levelMap.TerrainObject = terrain;
		levelMap.Map = scroll.content;
		// Every public RectTransform field of LevelMap except Map gets a 12 x 12 blip named after
		// that field, under the map image. A new blip field needs no change here.
		foreach (FieldInfo field in typeof(LevelMap).GetFields()) {
			if (field.FieldType == typeof(RectTransform) && field.Name != "Map") {
				field.SetValue(levelMap, Make.UI(field.Name, map.transform, 640, 380, 12, 12).GetComponent<RectTransform>());
			}
		}
		// Relies on the loop having filled PlayerBlip; the arrow is its child.
		Make.UI("Arrow", levelMap.PlayerBlip, 640, 380, 12, 12);
		miniMap.SetActive(false);
		return miniMap;
	}

	/// <summary>
	/// Each zone is an invisible trigger box found by its tag.
	/// </summary>
	static GameObject Zone(string name, string tag, Vector3 position, Vector3 size) {
		GameObject zone = Make.Obj(name, null, position, tag);
		BoxCollider box = zone.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return zone;
	}

	static void Den(string name, string id, string denName, Vector3 position) {
		// The den's trigger is 30 x 12 x 30; the sign floats 8 units up and turns to face the
		// camera.
		GameObject den = Zone(name, "DenArea", position, new Vector3(30, 12, 30));
		DenScript script = den.AddComponent<DenScript>();
		script.DenID = id;
		script.DenName = denName;
		Make.Child("Sign", den, new Vector3(0, 8, 0)).AddComponent<CameraFacingBillboard>();
	}

	// The areas the minimap names (tag Area), and the cubs' areas with their waypoints.
	static void Areas() {
		string[] names = { "StagArea", "EagleArea", "DeerArea", "RabbitArea", "GazelleArea", "BearArea", "wilddogArea",
			"ElephantArea", "CROCODILEArea", "FoxArea", "LeopardArea", "PolarBearArea", "SeagullArea", "GoatArea",
			"CougerArea", "DragonArea1", "DragonArea2", "DragonArea3", "Goblin Area1", "Goblin Area2", "Orc Area1", "Orc Area2" };
		GameObject areas = Make.Obj("Areas", null, Vector3.zero);
		for (int i = 0; i < names.Length; i++) {
			// The 22 names are spread evenly (about 16.4 degrees apart). The radius cycles 200,
			// 250, 300, 350, 400. For example, i = 0 (StagArea) lands at (0, 0, 200), and i = 1
			// (EagleArea) at about (70, 0, 240).
			float angle = i * 360f / names.Length * Mathf.Deg2Rad;
			float radius = 200 + 50 * (i % 5);
			Make.Obj(names[i], areas.transform, new Vector3(Mathf.Sin(angle) * radius, 0, Mathf.Cos(angle) * radius), "Area");
		}
		// Moves two areas onto their creatures: DeerArea between the two deer at (20, 0, 60) and
		// (28, 0, 64), and DragonArea1 onto WildDragon at (100, 0, 100).
		areas.transform.FindChild("DeerArea").position = new Vector3(25, 0, 62);
		areas.transform.FindChild("DragonArea1").position = new Vector3(100, 0, 100);
		// "Cub Area" matches both the cub's position and its WalkAreaName.
		CubArea("Cub Area", areas.transform, new Vector3(-60, 0, -100));
		CubArea("Cub Area2", areas.transform, new Vector3(-100, 0, -100));
	}

	static void CubArea(string name, Transform parent, Vector3 position) {
		GameObject area = Make.Obj(name, parent, position, "Area");
		// A 15-unit trigger sphere whose three Waypoint children sit 10 units out.
		SphereCollider zone = area.AddComponent<SphereCollider>();
		zone.radius = 15;
		zone.isTrigger = true;
		Make.Child("Waypoint", area, new Vector3(10, 0, 0));
		Make.Child("Waypoint", area, new Vector3(0, 0, 10));
		Make.Child("Waypoint", area, new Vector3(-10, 0, 0));
	}

	// A cub walking its area (its behavior tree gets the area's waypoints).
	static void Cub(Transform parent, Vector3 position) {
		GameObject cub = Make.Obj("DragonCub", parent, position);
		cub.AddComponent<Animator>();
		Rigidbody body = cub.AddComponent<Rigidbody>();
		// Kinematic without gravity, so the cub moves only by its own script.
		body.isKinematic = true;
		body.useGravity = false;
		CapsuleCollider capsule = cub.AddComponent<CapsuleCollider>();
		capsule.radius = 1;
		capsule.height = 2;
		capsule.isTrigger = true;
		cub.AddComponent<BehaviorTree>();
		Cub walker = cub.AddComponent<Cub>();
		walker.WalkAreaName = "Cub Area";
		// Starts as an empty list.
		walker.AreaList = new SharedGameObjectList();
	}

	static void Pickup(string name, string tag, Transform parent, Vector3 position) {
		// The trigger sphere has radius 1.5, and the tag passed in tells what the pickup grants.
		SphereCollider orb = Make.Obj(name, parent, position, tag).AddComponent<SphereCollider>();
		orb.radius = 1.5f;
		orb.isTrigger = true;
	}
}
