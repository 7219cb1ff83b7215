/*
 * Reacts to winning the first tournament with a line per character and adds one to MinorWins in
 * Progress. It then fades out and ends the day, and the win is counted before sleep saves.
 */
using UnityEngine;
using System.Collections;

public class NerdshopWin : Dialogue {
	
	public override IEnumerator Run() {
		music("Strange");
		bg("GeekStore");
		say("");
		yield return null;
		spr("Nicebad_surprise");
		say("Wow! You're pretty good!");
		yield return null;
		if(Alf) {
			spr("A_idle");
			say("Of course I am. I know all about this stuff.");
			yield return null;
		}
		else if(Bee) {
			spr("B_smile");
			say("Oh, this is only the ^beginning.");
			yield return null;
		}
		else if(Sea) {
			spr("C_win");
			say("Yeah! ^GET_ ^PAIN_ ^WRECKED,_ ^NERD!");
			yield return null;
		}
		else {
			spr("D_smile");
			say("I did it! ^I-_I can't believe it!");
			yield return null;
		}
		spr("Nicebad_idle");
		say("I'll be looking for revenge at the ^Minor_ ^Major_ ^Tournament_ soon.");
		yield return null;
		spr("Nicebad_smile");
		say("So look out! Haha.");
		yield return null;
		Progress.Add("MinorWins", 1);
		fadeout();
		sleep();
	}
}
