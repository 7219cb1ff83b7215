/*
 * Plays the first visit to the GeekStore and marks Nicebad as known in Progress. It then starts a
 * four-entry tournament whose lineup depends on the character, with NerdshopWin and NerdshopLose
 * as the follow-up dialogues.
 */
using UnityEngine;
using System.Collections;
		
public class Nerdshop : Dialogue {
	
	public override IEnumerator Run() {
		music("Setup");
		bg("GeekStore");
		say("");
		yield return null;
		// sprchr loads the portrait named after the current character, for example
		// Portraits/A_idle for character A.
		sprchr("idle");
		say("Uh, hello? We're here for the tournament...");
		yield return null;
		spr("A_annoyed");
		say("This place looks kind of crummy.");
		yield return null;
		spr("Nicebad_smile");
		say("Whoa!");
		yield return null;
		spr("Nicebad_idle");
		say("You're here for the tournament!?");
		yield return null;
		spr("Nicebad_idle");
		say("This is such a small event, there's usually not even enough people for a proper bracket. Haha!");
		yield return null;
		spr("A_annoyed");
		say("(Crummy.)");
		yield return null;
		spr("D_idle");
		say("(Oh no... I was hoping to dissapear in the crowd... Now we're the focus of attention!)");
		yield return null;
		spr("Nicebad_idle");
		say("Actually, I was going to cancel this tournament since I was the only contender...");
		yield return null;
		spr("Nicebad_surprise");
		say("Being five of us now though... That doesn't really work.");
		yield return null;
		spr("A_annoyed");
		say("Yeah, someone will have to sit this one out. No big loss though _since it's so crummy and all.");
		yield return null;
		// This adds 1 each time the scene runs, so replaying the scene raises KnowNicebad again.
		Progress.Add("KnowNicebad", 1);
		spr("Nicebad_idle");
		say("_Haha... __Ha...");
		yield return null;
		if(Alf) {
			// Four entries give a short bracket. For "-1/0 2/1 1/-1 4/16", slot 0 gets the player
			// with b = 3, slots 2, 4 and 6 get (2,1), (1,-1) and (4,16), and the odd slots stay
			// unset. The score limit is 25, the winner gets 20 points and the runner-up 5.
			tournament("NerdshopWin", "NerdshopLose", "-1/0 2/1 1/-1 4/16", scoreLimit:25, runnerupPoints:5, winnerPoints:20);
		}
		if(Bee) {
			tournament("NerdshopWin", "NerdshopLose", "-1/0 0/1 2/-1 4/16", scoreLimit:25, runnerupPoints:5, winnerPoints:20);
		}
		if(Sea) {
			tournament("NerdshopWin", "NerdshopLose", "-1/0 0/1 1/-1 4/16", scoreLimit:25, runnerupPoints:5, winnerPoints:20);
		}
		if(Dee) {
			tournament("NerdshopWin", "NerdshopLose", "-1/0 0/1 1/-1 4/16", scoreLimit:25, runnerupPoints:5, winnerPoints:20);
		}
	}
}
