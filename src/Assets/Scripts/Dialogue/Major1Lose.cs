/*
 * Plays the scene after losing the first major, then ends the day. fadeout and sleep run with no
 * yield between them, so the fade request, the switch to Almanac and the save all come from the
 * same final step.
 */
using UnityEngine;
using System.Collections;

public class Major1Lose : Dialogue {
	
	public override IEnumerator Run() {
		music("Strange");
		bg("GeekStore");
		say("");
		yield return null;
		spr("Blunda_idle");
		say("Z_z_z_z_z... Grmmh...");
		yield return null;
		spr("A_idle");
		say("Damn, she won after all. While sleeping!");
		yield return null;
		spr("C_idle");
		say("I'm impressed._ And angry!");
		yield return null;
		spr("B_idle");
		say("I wonder what she plays like when she's awake.");
		yield return null;
		spr("D_idle");
		say("Even asleep, she's more psychic than me...");
		yield return null;
		spr("Blunda_idle2");
		say("Grm... Hey... Where's my prize?");
		yield return null;
		spr("Nicebad_idle");
		say("Here you go. Congratulations!");
		yield return null;
		spr("Blunda_smile");
		say("Thanks. And thanks for coming, everyone. I'm sure you all put up a good fight.");
		yield return null;
		spr("A_annoyed");
		say("...");
		yield return null;
		fadeout();
		sleep();
	}
}
