/*
 * Introduces the first major tournament at the GeekStore, changing the music partway through. It
 * then sets up an eight-entry tournament whose lineup depends on the character. The tournament
 * call stores Major1Win and Major1Lose as the dialogues for the two outcomes and sets SceneToLoad
 * to Tournament, so Run ends there with no further yield.
 */
using UnityEngine;
using System.Collections;
		
public class Major1 : Dialogue {
	
	public override IEnumerator Run() {
		music("Morning");
		bg("GeekStore");
		say("");
		yield return null;
		spr("Nicebad_smile");
		say("Hey! You came!");
		yield return null;
		spr("Nicebad_idle");
		say("That makes things a lot easier for us.");
		yield return null;
		spr("Nicebad_idle");
		say("Even though this event is officially recognized as a major tournament, it's pretty small.");
		yield return null;
		spr("Nicebad_idle");
		say("I was afraid we'd be demoted to a regular competition, but I think we're safe now.");
		yield return null;
		spr("Nicebad_smile");
		say("Mostly I think we got the recognition because a really good local player frequents here!");
		yield return null;
		spr("Nicebad_smile");
		say("Hold on, there she is!");
		yield return null;
		// spr(null) requests the bare "Portraits/" path, because concatenating null adds nothing
		// to the string.
		spr(null);
		say("");
		yield return null;
		music("Strange");
		spr("Blunda_idle2");
		say("Rggh... G'morning, everyone...");
		yield return null;
		spr("A_annoyed");
		say("It's the middle of the night.");
		yield return null;
		spr("Blunda_idle2");
		say("Well, it always is here, isn't it.");
		yield return null;
		spr("B_worried");
		say("Some sunlight broke through a few days ago, at least.");
		yield return null;
		spr("C_woof");
		say("That scared the hell out of me! I thought the world was ending!");
		yield return null;
		spr("D_idle");
		say("I stayed inside all day.");
		yield return null;
		spr("Blunda_idle");
		say("I must have missed that.");
		yield return null;
		spr("Blunda_idle2");
		say("I say good morning when I wake up, that's all.");
		yield return null;
		spr("Nicebad_smile");
		say("Blunda sleeps a lot! Get this._._. __She plays PsyCard in her sleep! She's famous for it.");
		yield return null;
		spr("A_idle");
		say("If I haven't heard of her, she's not famous.");
		yield return null;
		spr("Blunda_angry");
		say("Who are you?");
		yield return null;
		spr("C_idle");
		say("Ignore him.");
		yield return null;
		spr("Blunda_idle2");
		say("PsyCard on this level bores me to sleep. I just let them wake me up after I've won the... _Tournament...");
		yield return null;
		spr("Blunda_idle");
		say("Z_z_z_z_z...");
		yield return null;
		// Eight entries build a full bracket. "-1/0" puts the player in slot 0 with b forced to 3,
		// and "12/-1" appears twice, filling slots 2 and 5 with the same index. The score limit is
		// 30, the winner gets 60 points and the runner-up 30.
		if(Alf) {
			tournament("Major1Win", "Major1Lose", "-1/0 3/1 12/-1 4/1 2/-1 12/-1 1/-1 6/16", scoreLimit:30, winnerPoints:60, runnerupPoints:30);
		}
		if(Bee) {
			tournament("Major1Win", "Major1Lose", "-1/0 3/1 12/-1 4/1 2/-1 12/-1 0/-1 6/16", scoreLimit:30, winnerPoints:60, runnerupPoints:30);
		}
		if(Sea) {
			tournament("Major1Win", "Major1Lose", "-1/0 3/1 12/-1 4/1 1/-1 12/-1 0/-1 6/16", scoreLimit:30, winnerPoints:60, runnerupPoints:30);
		}
		// The four checks test one string, so at most one tournament call runs.
		if(Dee) {
			tournament("Major1Win", "Major1Lose", "-1/0 1/1 12/-1 4/1 2/-1 12/-1 0/-1 6/16", scoreLimit:30, winnerPoints:60, runnerupPoints:30);
		}
	}
}
