/*
 * Closes the practice with a short exchange and a narration line after the fade. It then calls
 * sleep, which saves progress and moves to the Almanac.
 */
using UnityEngine;
using System.Collections;

public class PracticeOver : Dialogue {
	
	public override IEnumerator Run() {
		bg("Home");
		say("");
		yield return null;
		spr("Friend_idle");
		say("That wasn't so bad, was it?");
		yield return null;
		spr("A_idle");
		say("I never said it would be.");
		yield return null;
		spr("B_idle");
		say("I feel ready now, at least.");
		yield return null;
		spr("D_idle");
		say("...");
		yield return null;
		spr("C_idle");
		say("Don't worry, I'll protect you guys out there.");
		yield return null;
		fadeout();
		god("^And so they all went to sleep on the couch, dreaming about psychic card tournaments._");
		yield return null;
		sleep();
	}
}
