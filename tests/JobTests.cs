// Play-throughs of the jobs in ../shared/JOBS.md: each runs the example program in a fresh process
// (DataGame and Manager.Instance are static, as in the engine) with typed keys, and reads what it
// prints: one chunk a step, ending with that step's status line.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class JobTests {

	// Start, walk to RoomA's right door, open it and walk into RoomB.
	static readonly string[] IntoRoomB = { "E", "D 230", "E", "D 120" };
	// Start, take the tool, use the lever, take the key, then into RoomB.
	static readonly string[] IntoRoomBWithKey = { "E", "D 50", "E", "D 50", "E", "D 50", "E", "D 90", "E", "D 120" };
	// With the key: open the final door and stand in RoomB's elevator.
	static readonly string[] AtWayDown = IntoRoomBWithKey.Concat (new[] { "D 320", "E", "D 100" }).ToArray ();
	// Start, walk to RoomA's machine and stand still.
	static readonly string[] AtMachine = { "E", "A 176", "-" };

	/// <summary>
	/// Runs the built program, the assembly that holds PlayerMovement, under dotnet. All steps are
	/// written and input closed first, so its ReadLine loop ends; output is read to the end before
	/// WaitForExit, so a full pipe cannot stall either side.
	/// </summary>
	static string[] Play (params string[] steps) {
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", "\"" + typeof(PlayerMovement).Assembly.Location + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using (Process game = Process.Start (start)) {
			game.StandardInput.Write (string.Join ("\n", steps) + "\n");
			game.StandardInput.Close ();
			string output = game.StandardOutput.ReadToEnd ();
			game.WaitForExit ();
			// Splits after every newline that ends a status line, one chunk per step; Trim drops
			// the last newline so no empty chunk follows. A step the program cannot read prints no
			// status line and runs into the next chunk, shifting the indices.
			return Regex.Split (output.Trim (), @"(?<= status [^\n]*)\n");
		}
	}

	/// <summary>
	/// Plays both lists in one process and drops before's chunks, so index 0 is the first of steps;
	/// this holds only while each step of before gives one chunk.
	/// </summary>
	static string[] Play (string[] before, params string[] steps) {
		return Play (before.Concat (steps).ToArray ()).Skip (before.Length).ToArray ();
	}

	/// <summary>
	/// The lazy match takes the first field= after status, with a space before the name so it
	/// cannot match the end of a longer name; a missing field gives an empty string. For
	/// battery=254 it returns 254.
	/// </summary>
	static string Get (string chunk, string field) {
		return Regex.Match (chunk, " status.*? " + field + @"=(\S+)").Groups[1].Value;
	}

	/// <summary>
	/// Turns a pair such as (-8.00,0.00) into -8 and 0; values come from the two-decimal status
	/// line, so equal positions mean equal to 0.01.
	/// </summary>
	static float[] At (string chunk, string field) {
		return Get (chunk, field).Trim ('(', ')').Split (',').Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
	}

	[Fact]
	public void J1_TitleAndStart () {
		// D 20 before E moves nothing: the player is still at its start and the game not started.
		string[] o = Play ("D 20", "E", "- 35");
		Assert.Equal ("(-10.00,0.00)", Get (o[0], "player"));
		Assert.Equal ("False", Get (o[0], "started"));
		Assert.Contains ("TitleScreen hidden", o[1]);
		Assert.Contains ("Player animator ButtonEPressed=true", o[1]);
		Assert.Equal ("254", Get (o[2], "battery"));
	}

	[Fact]
	public void J2_BatteryTicksEvery07sAndRunsOut () {
		// E and 34 frames make 35 frames, 0.70 s, with the battery still 255; the next frame shows
		// 254. 8900 frames, 178 s, cover the 254 further ticks of 0.7 s (177.8 s), and after that
		// D 50 no longer moves the player.
		string[] o = Play ("E", "- 34", "-", "- 8900", "D 50");
		Assert.Equal ("255", Get (o[1], "battery"));
		Assert.Equal ("254", Get (o[2], "battery"));
		Assert.Contains ("EndScreen shown", o[3]);
		Assert.Equal ("True", Get (o[3], "finished"));
		Assert.Equal ("(-10.00,0.00)", Get (o[4], "player"));
	}

	[Fact]
	public void J2_TickLengthFollowsPowerUps () {
		// After AtMachine, o[3] closes the machine with battery chosen and o[4] is 900 frames, 18
		// s, later; o[9] and o[10] do the same with light and speed. About 18 points in 18 s means
		// ticks near 1 s; about 36 means near 0.5 s.
		string[] o = Play (AtMachine, "F", "- 20", "F1", "F", "- 900", "F", "- 20", "F2", "F3", "F", "- 900");
		int battery = int.Parse (Get (o[3], "battery")) - int.Parse (Get (o[4], "battery"));
		int lightAndSpeed = int.Parse (Get (o[9], "battery")) - int.Parse (Get (o[10], "battery"));
		Assert.InRange (battery, 17, 19);
		Assert.InRange (lightAndSpeed, 35, 37);
	}

	[Fact]
	public void J3_ScreenDarkensAsBatteryDrains () {
		string[] o = Play ("E", "- 500");
		int battery = int.Parse (Get (o[1], "battery"));
		Assert.True (battery < 255);
		Assert.Equal (255 - battery, int.Parse (Get (o[1], "overlay")));
	}

	[Fact]
	public void J4_Walking () {
		// D 51 takes the player 2 to the right, A 2 turns it left, and D 250 ends at -0.60, where
		// its box meets RoomA's right door at x 0.
		string[] o = Play ("E", "D 51", "- 2", "A 2", "D 250");
		Assert.Equal ("(-8.00,0.00)", Get (o[1], "player"));
		Assert.Contains ("Player animator isWalking=true", o[1]);
		Assert.Contains ("Player animator isWalking=false", o[2]);
		Assert.Equal ("left", Get (o[3], "facing"));
		Assert.Equal ("(-0.60,0.00)", Get (o[4], "player"));
	}

	[Fact]
	public void J5_CameraFollowsTwoAbove () {
		// After 50 frames the camera still trails the player; after 50 more it sits on the
		// player's x and 2 above, to the status line's two decimals.
		string[] o = Play ("E", "D 50", "- 50");
		Assert.True (At (o[1], "camera")[0] < At (o[1], "player")[0]);
		Assert.Equal (At (o[2], "player")[0], At (o[2], "camera")[0]);
		Assert.Equal (At (o[2], "player")[1] + 2, At (o[2], "camera")[1]);
	}

	[Fact]
	public void J6_EnteringADarkRoom () {
		// In IntoRoomB, o[0] is the start, which already marks both rooms and shows RoomB's dark
		// and RoomA's machine; o[3] is inside RoomB, now visited.
		string[] o = Play (IntoRoomB);
		Assert.Matches ("RoomA.mark sprite mark(Circle|Cross)", o[0]);
		Assert.Matches ("RoomB.mark sprite mark(Circle|Cross)", o[0]);
		Assert.Contains ("RoomB.dark shown", o[0]);
		Assert.Contains ("RoomA.machine shown", o[0]);
		Assert.DoesNotContain ("RoomA.dark shown", o[0]);
		Assert.DoesNotContain ("RoomB.machine shown", o[0]);
		Assert.Equal ("RoomB", Get (o[3], "room"));
		Assert.Equal ("0", Get (o[3], "notVisited"));
		Assert.Equal ("229/127/102/229", Get (o[3], "dark"));
	}

	[Fact]
	public void J6_DarkRoomWithTheLight () {
		string[] o = Play (AtMachine, "F", "- 20", "F2", "F", "- 20", "D 420", "E", "D 120");
		Assert.Equal ("RoomB", Get (o[7], "room"));
		Assert.Equal ("102/153/191/229", Get (o[7], "dark"));
	}

	[Fact]
	public void J7_LiftRides () {
		// o[0] rides down from RoomB's elevator; A during the ride leaves the player facing right;
		// o[2] is in RoomC at y -5.4 with its emitters switched; W rides back up to y 0 in RoomB.
		string[] o = Play (AtWayDown, "S", "A 64", "- 40", "W", "- 100");
		Assert.Contains ("sound tubeSuction played", o[0]);
		Assert.Contains ("Player animator isFalling=true", o[0]);
		Assert.Equal ("right", Get (o[1], "facing"));
		Assert.Equal (-5.4f, At (o[2], "player")[1]);
		Assert.Contains ("particles RoomC.emitterLWhite played", o[2]);
		Assert.Contains ("particles RoomC.emitterRBlack stopped", o[2]);
		Assert.Contains ("Player animator isJumping=true", o[3]);
		Assert.Contains ("particles RoomB.emitterMBlack played", o[4]);
		Assert.Equal (0f, At (o[4], "player")[1]);
		Assert.Equal ("RoomB", Get (o[4], "room"));
	}

	[Fact]
	public void J7_WayDownOnlyThroughTheFinalDoorWithTheKey () {
		// Without the key, S in RoomB's elevator does not ride, E at the final door plays only the
		// locked sound, and S again leaves the player at y 0.
		string[] o = Play (IntoRoomB, "D 420", "S", "A 100", "E", "D 100", "S", "- 70");
		Assert.DoesNotContain ("tubeSuction", o[1]);
		Assert.Contains ("sound puertaBloqueada played", o[3]);
		Assert.DoesNotContain ("puertaAbierta", o[3]);
		Assert.DoesNotContain ("tubeSuction", o[5]);
		Assert.Equal (0f, At (o[6], "player")[1]);
	}

	[Fact]
	public void J8_InnerDoors () {
		// E at RoomA's left door plays no door; E held 3 frames at the right door plays puerta
		// once and opens it; the player passes -0.5, the door closes, and walking back and forth
		// then stops the player at -0.60.
		string[] o = Play ("E", "A 230", "E", "D 470", "E 3", "D 15", "A 50", "D 60");
		Assert.DoesNotContain ("puerta", o[2]);
		Assert.DoesNotContain ("leftDoor", o[2]);
		Assert.Single (Regex.Matches (o[4], "sound puerta played"));
		Assert.Contains ("RoomA.rightDoor animator openDoor=true", o[4]);
		Assert.True (At (o[5], "player")[0] > -0.5f);
		Assert.Contains ("RoomA.rightDoor animator closeDoor=true", o[5]);
		Assert.Equal ("(-0.60,0.00)", Get (o[7], "player"));
	}

	[Fact]
	public void J9_OuterDoorsOpenOnContact () {
		string[] o = Play ("E", "D 230", "E", "D 120", "D 10", "E", "A 130");
		Assert.Contains ("RoomB.leftDoor animator openDoor=true", o[3]);
		Assert.Contains ("RoomA.rightDoor animator openDoor=true", o[6]);
		Assert.Equal ("RoomA", Get (o[6], "room"));
	}

	[Fact]
	public void J10_PowerUpMachine () {
		// F shows the panel; F held and 15 more frames hide nothing; A 10 leaves the player still;
		// F1 gives [1] and a second F1 no keyStrike; F2 then F3 give [2,3] and move the markers; F
		// closes it, and A 10, 0.2 s, then moves about 0.9.
		string[] o = Play (AtMachine, "F", "F 5", "- 15", "A 10", "F1", "F1", "F2", "F3", "F", "- 20", "A 10");
		Assert.Contains ("powerSpeed shown", o[0]);
		Assert.DoesNotContain ("hidden", o[1] + o[2]);
		Assert.Equal (Get (o[0], "player"), Get (o[3], "player"));
		Assert.Equal ("[1]", Get (o[4], "powerups"));
		Assert.DoesNotContain ("keyStrike", o[5]);
		Assert.Equal ("[2,3]", Get (o[7], "powerups"));
		Assert.Contains ("markerBattery hidden", o[7]);
		Assert.Contains ("markerSpeed shown", o[7]);
		Assert.Contains ("powerSpeed hidden", o[9]);
		Assert.InRange (At (o[9], "player")[0] - At (o[10], "player")[0], 0.85f, 0.95f);
	}

	[Fact]
	public void J11_ToolAndLever () {
		// E at the lever without the tool plays leverBlock and shows no key; once the tool is
		// taken, E at the lever uses it once, swaps the sprite and shows the magnet and key.
		string[] o = Play ("E", "D 100", "E", "A 50", "E", "D 50", "E 3");
		Assert.Contains ("sound leverBlock played", o[2]);
		Assert.DoesNotContain ("leverUse", o[2]);
		Assert.DoesNotContain ("Key shown", o[2]);
		Assert.Contains ("Tool hidden", o[4]);
		Assert.Equal ("True", Get (o[4], "tool"));
		Assert.Single (Regex.Matches (o[6], "sound leverUse played"));
		Assert.Contains ("Lever sprite leverOn", o[6]);
		Assert.Contains ("MagnetAndKey hidden", o[6]);
		Assert.Contains ("Magnet shown", o[6]);
		Assert.Contains ("Key shown", o[6]);
	}

	[Fact]
	public void J12_KeyAndFinalDoor () {
		// After E 3 the final door is still shown 160 frames later and hidden 10 frames after
		// that; the way down then takes the player to y -5.4.
		string[] o = Play (IntoRoomBWithKey, "D 320", "E 3", "- 160", "- 10", "D 100", "S", "- 70");
		Assert.Single (Regex.Matches (o[1], "sound puertaAbierta played"));
		Assert.Contains ("FinalDoor animator ButtonEPressed=true", o[1]);
		Assert.DoesNotContain ("FinalDoor hidden", o[2]);
		Assert.Contains ("FinalDoor hidden", o[3]);
		Assert.Equal (-5.4f, At (o[6], "player")[1]);
	}

	[Fact]
	public void J13_FinalBatteryWins () {
		string[] o = Play (AtWayDown, "S", "- 70", "A 60", "E");
		Assert.Contains ("BatteryFinal hidden", o[3]);
		Assert.Contains ("EndScreen shown", o[3]);
		Assert.Contains ("sound aura stopped", o[3]);
		Assert.Contains ("print: Fin!!!", o[3]);
		Assert.Equal ("True", Get (o[3], "finished"));
	}

	[Fact]
	public void J14_BatteryPickups () {
		// 3.22 s hold four 0.7 s ticks; the Battery trigger is entered twice.
		string[] o = Play ("E", "A 80", "D 40", "A 40");
		Assert.Equal ("253", Get (o[3], "battery"));
	}

	[Fact]
	public void J15_AuraSound () {
		// InRange from 0 to the played index needs both sounds in o[1], stopped first; the 50
		// still frames after bring no aura line.
		string[] o = Play ("E", "A 130", "- 50");
		int stopped = o[1].IndexOf ("sound aura stopped");
		Assert.InRange (stopped, 0, o[1].IndexOf ("sound aura played"));
		Assert.Contains ("print: Tengo un buen aura", o[1]);
		Assert.DoesNotContain ("aura", o[2]);
	}

	[Fact]
	public void J16_CameraShakesAfterARide () {
		// Ride down and back up, then 16 one-frame steps give a status line a frame: the camera's
		// x offset is nonzero at least once, stays within 2.5, and is gone 50 frames later.
		List<string> steps = new List<string> { "S", "- 100", "W", "- 64" };
		steps.AddRange (Enumerable.Repeat ("-", 16));
		steps.Add ("- 50");
		string[] o = Play (AtWayDown, steps.ToArray ());
		float[] shifts = o.Skip (4).Take (16).Select (c => At (c, "camera")[0] - At (c, "player")[0]).ToArray ();
		Assert.Contains (shifts, s => s != 0);
		Assert.All (shifts, s => Assert.InRange (s, -2.5f, 2.5f));
		Assert.Equal (At (o[20], "player")[0], At (o[20], "camera")[0]);
	}
}
