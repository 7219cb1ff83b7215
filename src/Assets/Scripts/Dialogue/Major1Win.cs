/*
 * Plays the scene after winning the first major, with one reply line chosen by character. It then
 * records the win in Progress and ends the day.
 */
using UnityEngine;
using System.Collections;

public class Major1Win : Dialogue {
	
	public override IEnumerator Run() {
		music("Strange");
		bg("GeekStore");
		say("");
		yield return null;
		spr("Nicebad_surprise");
		say("^...!");
		yield return null;
		spr("Blunda_idle");
		say("Z_z_z_z_z... Grmmh...");
		yield return null;
		spr("Blunda_idle2");
		say("Grm... Hey... Where's my prize?");
		yield return null;
		if(Alf) {
			spr("A_idle");
			say("I beat you.");
			yield return null;
		}
		else if(Bee) {
			spr("B_worried");
			say("Oh, dear... Um... You see, I won.");
			yield return null;
		}
		else if(Sea) {
			spr("C_win");
			say("You were _D_E_S_T_R_O_Y_E_D! ^By me!");
			yield return null;
		}
		else {
			// This else covers every character other than A, B and C, so D and ParrotD both get
			// this line.
			spr("D_smilefrantic");
			say("O-_oh... Er... _I _actually... _Won...");
			yield return null;
		}
		spr("Blunda_idle2");
		say("You...");
		yield return null;
		spr("Blunda_smile");
		say("Oh!");
		yield return null;
		spr("Blunda_smile");
		say("I'm still dreaming! Of course. It's getting so hard to tell these days.");
		yield return null;
		spr("Nicebad_idle");
		say("Um...");
		yield return null;
		spr("Blunda_dream");
		say("Ok, this time, I'll be a cat! You can be my nerdy lizard pal. As for you four...");
		yield return null;
		// MajorWins is incremented before sleep saves, so the saved progress includes this win.
		Progress.Add("MajorWins", 1);
		fadeout();
		sleep();
	}
}
