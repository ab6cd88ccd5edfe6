// The host's part, as the engine's scene and player would play it: builds the smallest level that
// reaches every job out of the scripts in src/, sets their public fields as a scene would, then
// reads the keys held from standard input and runs the engine stand-in's frames (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	static GameObject Make (string name, float x, float y, string tag = "Untagged") {
		GameObject item = new GameObject (name);
		item.tag = tag;
		item.transform.position = new Vector3 (x, y, 0);
		return item;
	}

	/// <summary>
	/// A 0.5 by 2 trigger meets the player's 1 by 1 box while their centres are less than 0.75
	/// apart in x and 1.5 in y, since two boxes overlap when twice the gap is under the sum of
	/// their sizes; the Tool at x -8 is thus met from x -8.75 to -7.25.
	/// </summary>
	static GameObject Trigger (string name, float x, float y, string tag, float width = 0.5f, float height = 2) {
		GameObject item = Make (name, x, y, tag);
		BoxCollider2D box = item.AddComponent<BoxCollider2D> ();
		box.isTrigger = true;
		box.size = new Vector2 (width, height);
		return item;
	}

	static SpriteRenderer Sprite (string name, float x, float y) {
		return Make (name, x, y).AddComponent<SpriteRenderer> ();
	}

	/// <summary>
	/// The door's box is solid, not a trigger, so the player's rigidbody cannot step into it while
	/// it is enabled and shown. RoomA's right door at x 0 stops the player at -0.60, where half
	/// widths 0.5 and 0.1 meet. The Animator takes the openDoor and closeDoor bools that the tests
	/// read.
	/// </summary>
	static SpriteRenderer Door (string name, float x, float y) {
		SpriteRenderer door = Sprite (name, x, y);
		door.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (0.2f, 4);
		door.gameObject.AddComponent<Animator> ();
		return door;
	}

	static ParticleSystem Emitter (string name) {
		return Make (name, 0, 0).AddComponent<ParticleSystem> ();
	}

	/// <summary>
	/// A room 20 wide centred on x, y, with its doors at both ends and its elevator 7 right of centre;
	/// its dark and machine objects start hidden, for Vignette.Start to show as set.
	/// </summary>
	static Vignette Room (string name, float x, float y, ManagerSpritesVignettes sprites, bool isDarkness) {
		Vignette room = Make (name, x, y).AddComponent<Vignette> ();
		room.managerSpritesVignettes = sprites;
		room.isDarkness = isDarkness;
		// Each room's trigger is 20 by 4, so a 1-wide player is in RoomA's while x is under 0.5
		// and in RoomB's while x is over 3.5, never in both; RoomC lies 5.4 lower, beyond RoomB's
		// reach of 2.5 in y.
		Trigger (name + ".instance", x, y, "InstanceVignette", 20, 4).AddComponent<InstanceVignette> ().vignette = room;
		room.layerIsVisited = Sprite (name + ".notVisited", x, y);
		// Black at alpha 200 marks a room not yet visited; the status line prints this alpha as
		// notVisited.
		room.layerIsVisited.color = new Color32 (0, 0, 0, 200);
		room.mark = Sprite (name + ".mark", x, y + 1.5f);
		// The elevator trigger sits 7 right of centre, at x 21 for RoomB, where the tests stand to
		// ride down.
		room.elevator = Trigger (name + ".elevator", x + 7, y, "Elevator");
		room.leftDoor = Door (name + ".leftDoor", x - 10, y);
		room.rightDoor = Door (name + ".rightDoor", x + 10, y);
		room.dark = Make (name + ".dark", x, y);
		room.dark.SetActive (false);
		// Four shades, one per quarter of the room; the status line prints their alphas, in this
		// order, as dark.
		room.dark01 = Sprite (name + ".dark01", x - 5, y + 1);
		room.dark02 = Sprite (name + ".dark02", x + 5, y + 1);
		room.dark03 = Sprite (name + ".dark03", x - 5, y - 1);
		room.dark04 = Sprite (name + ".dark04", x + 5, y - 1);
		room.emitterParticleLWhite = Emitter (name + ".emitterLWhite");
		room.emitterParticleLBlack = Emitter (name + ".emitterLBlack");
		room.emitterParticleMWhite = Emitter (name + ".emitterMWhite");
		room.emitterParticleMBlack = Emitter (name + ".emitterMBlack");
		room.emitterParticleRWhite = Emitter (name + ".emitterRWhite");
		room.emitterParticleRBlack = Emitter (name + ".emitterRBlack");
		room.machineGameObject = Trigger (name + ".machine", x - 7, y, "Machine");
		room.machineGameObject.SetActive (false);
		return room;
	}

	static GameObject Hidden (string name, float x, float y) {
		GameObject item = Make (name, x, y);
		item.SetActive (false);
		return item;
	}

	static AudioSource Sound (string name) {
		return Make (name, 0, 0).AddComponent<AudioSource> ();
	}

	public static void Main () {
		// Floats in the status line then print with a dot whatever the machine's culture, which is
		// how the tests parse them.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		ManagerSpritesVignettes sprites = Make ("ManagerSpritesVignettes", 0, 0).AddComponent<ManagerSpritesVignettes> ();
		sprites.backgrounds = new Sprite[0];
		// Two mark sprites; the tests accept either name on a room's mark.
		sprites.marc = new[] { new Sprite { name = "markCircle" }, new Sprite { name = "markCross" } };

		// RoomA, ground floor: a way right only. RoomB, to its right and dark: a way back left, and a
		// way down that the final door opens. RoomC, below RoomB: a way up.
		Vignette roomA = Room ("RoomA", -10, 0, sprites, false);
		roomA.canMoveRight = true;
		roomA.isMachineActive = true;
		Vignette roomB = Room ("RoomB", 14, 0, sprites, true);
		roomB.canMoveLeft = true;
		Vignette roomC = Room ("RoomC", 14, -5.4f, sprites, false);
		roomC.canMoveTop = true;

		Machine machine = roomA.machineGameObject.AddComponent<Machine> ();
		roomA.machine = machine;
		// The power objects share x -17 with the machine trigger and the markers sit above it; all
		// start hidden, for the machine to show.
		machine.power1 = Hidden ("powerBattery", -17, 0);
		machine.power2 = Hidden ("powerLight", -17, 0);
		machine.power3 = Hidden ("powerSpeed", -17, 0);
		machine.powerSelect1 = Hidden ("markerBattery", -19, 3);
		machine.powerSelect2 = Hidden ("markerLight", -17, 3);
		machine.powerSelect3 = Hidden ("markerSpeed", -15, 3);

		Trigger ("RoomA.leftDoorTrigger", -19, 0, "LeftDoor");
		Trigger ("aura", -15, 0, "aura");
		Trigger ("Battery", -13, 0, "Battery");
		GameObject tool = Trigger ("Tool", -8, 0, "Tool");
		ManagerLever lever = Trigger ("Lever", -6, 0, "Lever").AddComponent<ManagerLever> ();
		lever.currentSprite = lever.gameObject.AddComponent<SpriteRenderer> ();
		lever.leverOn = new Sprite { name = "leverOn" };
		// The key's trigger starts hidden, so the player's box cannot meet it until the lever
		// shows it: colliders on hidden objects are left out of the physics step.
		lever.mangneAndKey = Make ("MagnetAndKey", -6, 1);
		lever.mangne = Hidden ("Magnet", -6, 1);
		lever.key = Trigger ("Key", -4, 0, "Key");
		lever.key.SetActive (false);
		Trigger ("RoomA.rightDoorTrigger", -1, 0, "RightDoor");
		// Each outer door trigger sits just outside a room's inner door, at x 1 beside RoomA's
		// right door at 0 and at x 3 beside RoomB's left door at 4, and knows its room through
		// vignette.
		Trigger ("RoomA.outerRightDoor", 1, 0, "OuterRightDoor").AddComponent<OpenDoor> ().vignette = roomA;
		Trigger ("RoomB.outerLeftDoor", 3, 0, "OuterLeftDoor").AddComponent<OpenDoor> ().vignette = roomB;
		Trigger ("RoomB.leftDoorTrigger", 5, 0, "LeftDoor");
		// A trigger, not a solid, so it never stops the player; its Animator takes ButtonEPressed
		// when E opens it.
		GameObject finalDoor = Trigger ("FinalDoor", 17, 0, "FinalDoor");
		finalDoor.AddComponent<Animator> ();
		// The one object in RoomC, reached only by riding down; picking it up ends the game.
		GameObject batteryFinal = Trigger ("BatteryFinal", 18, -5.4f, "BatteryFinal");

		GameObject player = Make ("Player", -10, 0);
		player.AddComponent<Rigidbody2D> ();
		// Needed by Rigidbody2D.Step, which moves the body by its BoxCollider2D; it keeps the
		// default 1 by 1 size.
		player.AddComponent<BoxCollider2D> ();
		player.AddComponent<Animator> ();
		PlayerMovement movement = player.AddComponent<PlayerMovement> ();
		movement.tool = tool;
		movement.key = lever.key;
		movement.lever = lever;
		movement.battery = batteryFinal;
		movement.titleGame = Make ("TitleScreen", 0, 0);
		movement.finisedGame = Hidden ("EndScreen", 0, 0);

		GameObject view = Make ("Camera", 0, 0);
		// Starts 2 above the player and back at z -10; the tests expect the camera to settle at
		// the player's x and 2 above.
		view.transform.position = new Vector3 (-10, 2, -10);
		view.AddComponent<Camera> ();
		view.AddComponent<SmoothCamera2D> ().target = player.transform;
		ManagerFade fade = Make ("Overlay", 0, 0).AddComponent<ManagerFade> ();
		// The status line prints this renderer's alpha as overlay, which the tests expect to be
		// 255 minus the battery.
		fade.spriteRenderer = fade.gameObject.AddComponent<SpriteRenderer> ();

		Manager manager = Make ("Manager", 0, 0).AddComponent<Manager> ();
		manager.finalDoor = finalDoor;
		manager._managerVignettes = manager.gameObject.AddComponent<ManagerVignettes> ();
		manager._managerVignettes.vignettes = new[] { roomA, roomB, roomC };
		manager._managerEffectCamera = manager.gameObject.AddComponent<EffectCamera> ();
		manager._managerEffectCamera.itemEffec = view.transform;
		manager._countDownTimer = manager.gameObject.AddComponent<CountDownTimer> ();
		manager.keyStrike = Sound ("keyStrike");
		manager.leverUse = Sound ("leverUse");
		manager.leverBlock = Sound ("leverBlock");
		manager.aura = Sound ("aura");
		manager.tubeSuction = Sound ("tubeSuction");
		manager.idel = Sound ("idel");
		manager.puerta = Sound ("puerta");
		manager.puertaBloqueada = Sound ("puertaBloqueada");
		manager.puertaAbierta = Sound ("puertaAbierta");
		// No sound line is printed for this: Engine.Log writes only once Engine.Run has begun.
		manager.aura.Play ();

		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Text after # is dropped; what is left is keys joined by +, or - for none, then an
			// optional frame count, so D+E 30 holds D and E for 30 frames.
			string[] words = line.Split ('#')[0].Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			int frames = 1;
			string[] keys = words[0] == "-" ? new string[0] : words[0].Split ('+');
			// Three or more words, a count that is not a positive int, or a name outside KeyCode
			// rejects the line; it then prints no status line and runs no frame.
			if (words.Length > 2 || (words.Length == 2 && !(int.TryParse (words[1], out frames) && frames > 0))
				|| keys.Except (Enum.GetNames (typeof(KeyCode))).Any ()) {
				Console.WriteLine ("cannot read: " + line);
				continue;
			}
			// The line's keys replace the held set, so nothing stays held from one line to the
			// next.
			Engine.keys.Clear ();
			Engine.keys.UnionWith (keys.Select (k => (KeyCode) Enum.Parse (typeof(KeyCode), k)));
			Engine.Run (frames);

			Vignette room = DataGame.currentVignette;
			Vector3 at = player.transform.position, seen = view.transform.position;
			// This status line closes each step's output; the tests split the output after it and
			// read its fields by name. room and dark read none while no room is current.
			Console.WriteLine (Engine.time.ToString ("0.00") + " status player=(" + at.x.ToString ("0.00") + "," + at.y.ToString ("0.00")
				+ ") facing=" + (player.transform.localScale.x < 0 ? "left" : "right") + " room=" + (room == null ? "none" : room.name) + " battery=" + DataGame.batteryLife + " overlay=" + fade.spriteRenderer.color.a
				+ " tool=" + DataGame.haveTool + " key=" + DataGame.haveKey + " powerups=[" + string.Join (",", DataGame.currentPowerUp)
				+ "] started=" + DataGame.gameStart + " finished=" + DataGame.gameFinished
				+ " camera=(" + seen.x.ToString ("0.00") + "," + seen.y.ToString ("0.00") + ") dark="
				+ (room == null ? "none" : room.dark01.color.a + "/" + room.dark02.color.a + "/" + room.dark03.color.a + "/" + room.dark04.color.a
					+ " notVisited=" + room.layerIsVisited.color.a));
		}
	}
}
