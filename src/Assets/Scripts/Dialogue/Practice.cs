/*
 * Sets up a practice at home, shows a title card, and starts a four-entry tournament that leads to
 * PracticeOver whichever way it ends.
 */
using System.Collections;
using UnityEngine;
		
public class Practice : Dialogue {
	
	public override IEnumerator Run() {
		music("Morning");
		bg("Home");
		say("");
		yield return null;
		spr("Friend_idle");
		say("Maybe you should try playing at home first?");
		yield return null;
		say("You know, practice a bit before the real thing.");
		yield return null;
		spr("B_worried");
		say("That's probably for the best.");
		yield return null;
		spr("A_idle");
		say("We'll play a mock tournament then.");
		yield return null;
		spr("A_idle");
		say("To get a feel for how things work... _out there.");
		yield return null;
		spr("D_idle");
		say("^O-_ok...");
		yield return null;
		spr("C_win");
		say("I'm getting fired up about this now!");
		yield return null;
		fadeout();
		god("Practice Tournament");
		yield return null;
		// The positional arguments set a score limit of 12, game mode 0, and 0 points for both
		// winner and runner-up. No entry has -1 as a, so the entry equal to the player's index
		// gets b = 3; for example, index 3 turns "3/-1" into (3,3).
		tournament("PracticeOver", "PracticeOver", "0/1 1/1 2/1 3/-1", 12, 0, 0, 0);
	}
}
