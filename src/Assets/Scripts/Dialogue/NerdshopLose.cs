/*
 * Consoles the player after losing the first tournament, with an opening line picked by character.
 * It then fades out and ends the day through sleep, which saves progress and moves to the Almanac.
 */
using UnityEngine;
using System.Collections;

public class NerdshopLose : Dialogue {
	
	public override IEnumerator Run() {
		music("Setup");
		bg("GeekStore");
		say("");
		yield return null;
		if(Alf) {
			spr("A_annoyed");
			say("That didn't really go like I thought it would.");
			yield return null;
		}
		else if(Bee) {
			spr("B_worried");
			say("Oh, my. I lost.");
			yield return null;
		}
		else if(Sea) {
			spr("C_angry");
			say("This sucks! I hate this stupid game! It's completely ^RANDOM!");
			yield return null;
		}
		else {
			spr("D_nervous");
			say("I knew it... It's impossible for me...");
			yield return null;
		}
		spr("Nicebad_idle");
		say("Don't get so down! It's your first tournament, right?");
		yield return null;
		spr("Nicebad_smile");
		say("Everything is hard at first!");
		yield return null;
		fadeout();
		sleep();
	}
}
