/*
 * Builds a plain-text snapshot of the running scene by querying live objects on every call,
 * keeping no state between calls. Show starts a StringBuilder with the game time; if a
 * DragonController exists it prints only the flight scene through Flight and returns. Otherwise it
 * prints the leader (the object tagged Player), progress kept in UserPrefs, visible HUD items and
 * texts, popups and loading, then passes the same builder to Pride, Effects, Near and Records in
 * that fixed order. Numbers go through N, so they always print with a dot and at most two
 * decimals.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Prints the screen as text (the `show` line): the leader, level and XP, charges, stores, the
/// shown HUD buttons and texts, popups, the pride, effects, the map and what is near.
/// </summary>
public static class ScreenPrinter {

	public static string Show() {
		StringBuilder s = new StringBuilder();
		s.AppendLine("--- screen at " + N(Time.time) + " s");
		// The force-flight scene ends the report early: no leader, HUD, pride, effects or records
		// are printed there.
		DragonController flyer = Object.FindObjectOfType<DragonController>();
		if (flyer != null) {
			Flight(s, flyer);
			return s.ToString();
		}
		GameObject leader = GameObject.FindWithTag("Player");
		if (leader == null) {
			// With no Player-tagged object, the first object tagged DeadPlayer, if one exists, is
			// named as the dead leader.
			s.AppendLine("Leader: none" + (GameObject.FindWithTag("DeadPlayer") ? " (" + GameObject.FindWithTag("DeadPlayer").name + " is dead)" : ""));
		} else {
			Controller c = leader.GetComponent<Controller>();
			PlayerStatsSystem st = leader.GetComponent<PlayerStatsSystem>();
			s.AppendLine("Leader: " + leader.name + " at " + leader.transform.position + " facing " + N(leader.transform.eulerAngles.y)
				+ ", " + (c.isLanding ? "landed" : "flying") + (c.IsDeath ? ", dead" : ""));
			// Health prints as the current float over the Controller.Health maximum; Pulsing adds
			// a note for each stat whose top-bar icon animates.
			s.AppendLine("  health " + N(c.getHealth()) + "/" + c.Health + ", hunger " + N(st.CurrentHunger) + "/" + N(st.MaxHunger) + Pulsing(st.pSsystem.Hunger)
				+ ", thirst " + N(st.CurrentThirst) + "/" + N(st.MaxThirst) + Pulsing(st.pSsystem.Thirst)
				+ ", stamina " + N(st.CurrentSpeedStamina) + "/" + N(st.MaxSpeedStamina) + Pulsing(st.pSsystem.Speed));
			PlayerCollisionSystem p = leader.GetComponent<PlayerCollisionSystem>();
			s.AppendLine("  walk speed " + N(c.WalkSpeed) + (p.isSprint ? ", sprinting" : "") + (p.isSneak ? ", sneaking" : "") + (p.isSwim ? ", in water" : "")
				+ (c.isGrabed ? ", carrying" : "") + (c.isResting ? ", resting" : "") + (!c.isWakeUp ? ", asleep" : "") + (c.isMate ? ", mating" : "")
				+ (c.activePowerAttack ? ", power attack on" : "") + (c.isElectricAttack ? ", electric attack" : ""));
		}
		// CurrentLevel is 0-based, so level index 0 prints as "Level: 1".
		s.AppendLine("Level: " + (UserPrefs.CurrentLevel + 1) + ", XP " + UserPrefs.CurrentLevelXP
			+ "; charges: power " + UserPrefs.PowerAttack + ", electric " + UserPrefs.ElectricAttack
			+ "; stored: fruit " + UserPrefs.fruits + ", meat " + UserPrefs.Meat);

		GameObject hud = GameObject.FindWithTag("InGameHud");
		// Only a missing HUD or a CanvasGroup alpha of exactly 0 counts as hidden; a partly faded
		// HUD still lists its items.
		if (hud == null || hud.GetComponent<CanvasGroup>().alpha == 0) {
			s.AppendLine("HUD: hidden");
		} else {
			List<string> shown = new List<string>();
			// Each HudItem prints as its name plus the sprite name in brackets, child labels in
			// parentheses only when the item has a Button, and a fill above zero in braces; an
			// item "Attack" with sprite "fire" and fill 0.5 gives "Attack[fire]{0.5}".
			foreach (HudItem item in Object.FindObjectsOfType<HudItem>()) {
				Image image = item.GetComponent<Image>();
				string extra = image != null && image.sprite != null ? "[" + image.sprite.name + "]" : "";
				for (int i = 0; i < item.transform.childCount; i++) {
					Text label = item.transform.GetChild(i).GetComponent<Text>();
					if (label != null && label.text != "" && item.GetComponent<Button>() != null) {
						extra += "(" + label.text + ")";
					}
				}
				Transform fill = item.transform.FindChild("FillAmount");
				if (fill != null && fill.GetComponent<Image>().fillAmount > 0) {
					extra += "{" + N(fill.GetComponent<Image>().fillAmount) + "}";
				}
				shown.Add(item.name + extra);
			}
			// GameObject.Find only returns active objects, so an inactive "Controlls" object
			// counts as hidden controls.
			s.AppendLine("HUD: " + string.Join(" ", shown) + (GameObject.Find("Controlls") ? "" : " (controls hidden)"));
			foreach (Text text in hud.GetComponentsInChildren<Text>()) {
				// Skips empty texts, texts inside pride entries (Pride prints those) and button
				// labels already shown in the item list; newlines become " / " so each text stays
				// on one line.
				if (text.text != "" && !InEntry(text.transform) && text.transform.parent.GetComponent<Button>() == null) {
					s.AppendLine("  " + text.transform.parent.name + ": " + text.text.Replace("\n", " / "));
				}
			}
		}
		foreach (GameObject popup in GameObject.FindGameObjectsWithTag("PopUp")) {
			PopUp p = popup.GetComponent<PopUp>();
			// "(Clone)" is removed so instantiated popups print under their prefab names.
			s.AppendLine("Popup: " + popup.name.Replace("(Clone)", "") + (p != null && p.BuyPowerAttack ? " (power attack)" : "") + (p != null && p.BuyElectricAttack ? " (electric attack)" : ""));
		}
		if (GameObject.Find("Loading(Clone)")) {
			s.AppendLine("Screen: Loading");
		}
		Pride(s);
		Loading loading = Object.FindObjectOfType<Loading>();
		if (loading != null) {
			// Each pack prints "on" only when every object in it is active.
			s.AppendLine("World packs on: " + On(loading.PackOne) + " " + On(loading.PackTwo) + " " + On(loading.PackThree));
		}
		Effects(s);
		Near(s, leader);
		Records(s);
		return s.ToString();
	}

	// The force-flight scene: the dragon, its lift and the animator states that are on.
	static void Flight(StringBuilder s, DragonController d) {
		List<string> states = new List<string>();
		// Only the bool parameters that are true are listed, in this fixed order.
		foreach (string state in new string[] { "idle", "fly", "takeoff", "landing", "glide", "walk", "landDeath", "flyingDeath", "fallToGround" }) {
			if (d.ModelAnimationController.DragonAnimatior.GetBool(state)) {
				states.Add(state);
			}
		}
		s.AppendLine("Dragon at " + d.transform.position + " facing " + N(d.transform.eulerAngles.y) + ", velocity " + d.DragonModel.velocity
			+ ", " + (d.IsFlaying ? "flying" : "") + (d.IsLanding ? "landed" : "") + (d.IsOnGround ? ", on ground" : "") + (d.isDead ? ", dead" : ""));
		s.AppendLine("  FlyForce " + N(d.FlyForce) + "; animator: " + string.Join(" ", states));
	}

	/// <summary>
	/// Each child of PlayerStatsArea is one pride entry; an entry without a PlayerHealthSystem or a
	/// StatsOf prints by name only.
	/// </summary>
	static void Pride(StringBuilder s) {
		GameObject area = GameObject.Find("PlayerStatsArea");
		if (area == null) {
			return;
		}
		for (int i = 0; i < area.transform.childCount; i++) {
			Transform entry = area.transform.GetChild(i);
			PlayerHealthSystem member = entry.GetComponent<PlayerHealthSystem>();
			if (member == null || member.StatsOf == null) {
				s.AppendLine("Pride: " + entry.name.Replace("(Clone)", ""));
				continue;
			}
			Controller c = member.StatsOf.GetComponent<Controller>();
			// The tint is the colour of the material on the "dragon" child's mesh, written as RGB
			// hex.
			string tint = member.StatsOf.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material.color.ToHexStringRGB();
			s.AppendLine("Pride: " + member.LionName.text + " (" + member.StatsOf.tag + ", " + (c.isFemale ? "F" : "M") + ", tint " + tint + ") at " + member.StatsOf.transform.position
				+ ", health " + N(member.CurrentHealth) + "/" + N(member.MaxHealth) + (member.DeathTimerText.text != "" ? ", back in " + member.DeathTimerText.text : "")
				+ (member.StatsOf.tag == "PlayerPartner" && !c.PartnerAI.enabled ? ", asleep" : ""));
		}
		Cub cub = Object.FindObjectOfType<Cub>();
		if (cub != null) {
			s.AppendLine("Cub: " + cub.name + " at " + cub.transform.position + ", walk area " + cub.AreaList.Value.Count);
		}
	}

	// The top bar icon pulses (its Animator on) while its stat is low.
	static string Pulsing(Image bar) {
		// The Animator sits on the bar's parent, so its enabled flag is what marks the pulse.
		return bar.transform.parent.GetComponent<Animator>().enabled ? " pulsing" : "";
	}

	/// <summary>
	/// Camera and active effects share one line, which is appended even when both are empty.
	/// </summary>
	static void Effects(StringBuilder s) {
		List<string> on = new List<string>();
		EffectReferance effects = Object.FindObjectOfType<EffectReferance>();
		if (effects != null) {
			foreach (GameObject effect in effects.Effects) {
				if (effect.activeSelf) {
					on.Add(effect.name);
				}
			}
			// Night vision is not among Effects, so the enabled state of its demo component is
			// checked separately.
			if (effects.NightVision.GetComponent<AdvancedNightVision.DemoAdvancedNightVision>().enabled) {
				on.Add("NightVision");
			}
		}
		Camera cam = Camera.main;
		string view = "";
		if (cam != null) {
			SmoothFollow follow = cam.GetComponent<SmoothFollow>();
			view = "Camera: view " + N(cam.fieldOfView) + ", distance " + N(follow.distance) + ", turn " + N(follow.RotationY)
				+ (follow.target != null ? ", following " + follow.target.parent.name : "");
		}
		s.AppendLine(view + (on.Count > 0 ? "; effects: " + string.Join(" ", on) : ""));
		List<string> sounds = new List<string>();
		// Lists the clip of every AudioSource that is playing, whatever its distance from the
		// leader.
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) {
			if (source.isPlaying && source.clip != null) {
				sounds.Add(source.clip.name);
			}
		}
		if (sounds.Count > 0) {
			s.AppendLine("Sounds: " + string.Join(" ", sounds));
		}
		LevelMap map = Object.FindObjectOfType<LevelMap>();
		if (map != null) {
			ScrollRect scroll = map.Map.parent.GetComponent<ScrollRect>();
			s.AppendLine("Map: player blip " + map.PlayerBlip.localPosition + " arrow " + N(map.PlayerBlip.GetChild(0).localEulerAngles.z)
				+ ", scroll " + N(scroll.horizontalNormalizedPosition) + " " + N(scroll.verticalNormalizedPosition));
		}
		foreach (FireballObject ball in Object.FindObjectsOfType<FireballObject>()) {
			s.AppendLine("Fireball at " + ball.transform.position + " flying to " + ball.TargetPosition);
		}
		// The mark's transform holds a screen position, because ElectricAttakMarkTarget moves it
		// to the target's screen point each frame.
		foreach (GameObject mark in GameObject.FindGameObjectsWithTag("Target")) {
			ElectricAttakMarkTarget target = mark.GetComponent<ElectricAttakMarkTarget>();
			s.AppendLine("Mark: " + (target != null && target.Target != null ? target.Target.name : "?") + " at screen " + mark.transform.position);
		}
	}

	// Creatures, pickups, eggs and markers within 60 units of the leader.
	static void Near(StringBuilder s, GameObject leader) {
		// Without a living leader there is no centre to measure from, so nothing is printed.
		if (leader == null) {
			return;
		}
		List<string> near = new List<string>();
		string[] tags = { "Enemy", "Dead", "JoinClan", "PlayerPartnerUnJoined", "Egg", "ElectricAttack", "Gold", "PowerAttack" };
		foreach (string tag in tags) {
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag)) {
				float d = Vector3.Distance(obj.transform.position, leader.transform.position);
				// The limit is inclusive: an object exactly 60 units away is listed.
				if (d <= 60) {
					string store = obj.transform.FindChild("StoreMeat(Clone)") || obj.transform.FindChild("StoreFruit(Clone)") ? " +Store" : "";
					// Health is added only for Enemy-tagged objects that carry a Charactor.
					string health = tag == "Enemy" && obj.GetComponent<Charactor>() ? ", health " + N(obj.GetComponent<Charactor>().getHealth()) : "";
					near.Add(obj.name + " (" + tag + store + health + ") " + N(d));
				}
			}
		}
		// Floating "GetPoints" texts are found by scanning every Transform and are listed without
		// a distance check.
		foreach (Transform obj in Object.FindObjectsOfType<Transform>()) {
			if (obj.name == "GetPoints(Clone)") {
				near.Add("\"" + obj.GetComponentInChildren<Text>().text + "\"");
			}
		}
		if (near.Count > 0) {
			s.AppendLine("Near: " + string.Join(", ", near));
		}
	}

	static void Records(StringBuilder s) {
		List<string> dens = new List<string>();
		// Every den is listed, so the line prints as "Dens: " when there are none.
		foreach (DenScript den in Object.FindObjectsOfType<DenScript>()) {
			dens.Add(den.DenName + (den.OwnDen ? " (owned)" : ""));
		}
		s.AppendLine("Dens: " + string.Join(", ", dens));
		// Pride records use the string keys "1" to "3", built here as i + "".
		for (int i = 1; i <= 3; i++) {
			if (UserPrefs.PlayerRecord != null && UserPrefs.PlayerRecord[i + ""] != null) {
				s.AppendLine("Saved " + i + ": " + UserPrefs.PlayerRecord[i + ""]);
			}
		}
	}

	/// <summary>
	/// Walks from t itself up to the root; true when any object on that path has a
	/// PlayerHealthSystem.
	/// </summary>
	static bool InEntry(Transform t) {
		for (; t != null; t = t.parent) {
			if (t.GetComponent<PlayerHealthSystem>() != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An empty pack has no inactive object, so it reports "on".
	/// </summary>
	static string On(GameObject[] pack) {
		foreach (GameObject obj in pack) {
			if (!obj.activeSelf) {
				return "off";
			}
		}
		return "on";
	}

	/// <summary>
	/// "0.##" trims trailing zeros: 3.14159 prints as "3.14" and 2.0 as "2".
	/// </summary>
	static string N(float value) {
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
