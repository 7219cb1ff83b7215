/*
 * Plays the closing scene, branching on Progress's Major6Result and the current character, then
 * fades out and hands off to a credits scene. A result under 10 leads to a talk with a yes/no
 * choice. That talk adds lines when the result is exactly 1 and when the character is ParrotD. A
 * result of 10 or more plays one speech per character. Each line is a spr and say pair followed by
 * a yield, so the host shows it before the script moves on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Ending : Dialogue {
	public override IEnumerator Run() {
		bg("Home");
		// An empty line with the backdrop request gives the backdrop a step to appear before
		// anyone speaks.
		say("");
		yield return null;
		// The below-10 and 10-or-more tests split every value, so exactly one of the two blocks
		// runs. A result of 1 takes this block and also reaches the ==1 lines.
		if(Progress.Int("Major6Result")<10) {
			spr("Friend_idle");
			say("So.");
			yield return null;
			spr("Friend_idle");
			say("Now that all that is over...");
			yield return null;
			spr("Friend_idle");
			say("Are you going to keep playing PsyCard?");
			yield return null;
			// The previous line is cleared here because choose does not touch Text.
			say("");
			choose("Yes", "No");
			yield return null;
			// choice indexes Choices, so 0 is "Yes" and 1 is "No".
			if(choice==0) {
				if(Progress.Int("Major6Result")==1) {
					spr("Friend_idle");
					say("I figured, since you did pretty good and all.");
					yield return null;
				}
				spr("Friend_nonono");
				say("Well... I'm glad you're having fun.");
				yield return null;
				spr("Friend_idle");
				say("Better luck next season then.");
				yield return null;
			}
			else {
				if(Progress.Int("Major6Result")==1) {
					spr("Friend_idle");
					say("It's too bad. _You seemed pretty good at it.");
					yield return null;
				}
				spr("Friend_idle");
				say("Maybe we can find some other hobby.");
				yield return null;
				spr("Friend_idle");
				say("Something that allows cyborgs, perhaps.");
				yield return null;
			}
			// This runs after either answer, so a ParrotD player hears it whichever option was
			// picked.
			if(ParrotD) {
				spr("ParrotD_idle");
				say("Actually...");
				yield return null;
				spr("ParrotD_smile");
				say("Now that I'm a bold parrot, I think I'll move out.");
				yield return null;
				spr("ParrotD_smile");
				say("Even though I lost, GENEUS CORP offered me a job since I was one of the first to become a parrot.");
				yield return null;
				spr("ParrotD_smile");
				say("But I'll still come by, of course!");
				yield return null;
			}
		}
		if(Progress.Int("Major6Result") >= 10) {
			// These are separate ifs, but each compares the same character string to a different
			// value, so at most one block runs.
			if(Alf) {
				spr("A_idle");
				say("I've decided to be a professional PsyCard player.");
				yield return null;
				spr("A_idle");
				say("I really love PsyCard, after all.");
				yield return null;
				spr("C_woof");
				say("Gluh!");
				yield return null;
				spr("C_smile");
				say("How... Great for you...");
				yield return null;
				spr("Friend_idle");
				say("Who would have thought? Alf got a job and you guys are still freeloading bums.");
				yield return null;
				spr("B_idle");
				say("And proud of it.");
				yield return null;
				spr("D_idle");
				say("Jobs just make me so nervous... So much pressure!");
				yield return null;
				spr("A_smile");
				say("Don't worry, friends. I'll be pulling some of your dead weight, so don't feel bad.");
				yield return null;
				spr("A_smile");
				say("In return, you can do my chores.");
				yield return null;
				spr("B_idle");
				say("We already were.");
				yield return null;
				spr("Friend_idle");
				say("So you'll keep living here then?");
				yield return null;
				spr("A_shock");
				say("Of course! If I lived on my own...");
				yield return null;
				spr("B_worried");
				say("Yeah, that would be...");
				yield return null;
				spr("C_smile");
				say("Excuse me, I need to go punch through a wall.");
				yield return null;
				spr("Friend_idle");
				say("I'm glad you're staying. After all, I need you all to keep me company here.");
				yield return null;
				spr("Friend_idle");
				say("That's worth way more than money to me, you know.");
				yield return null;
				spr("A_idle");
				say("Yeah.");
				yield return null;
			}
			if(Bee) {
				spr("B_idle");
				say("Sigh.");
				yield return null;
				spr("C_idle");
				say("What?");
				yield return null;
				spr("Friend_idle");
				say("Aren't you happy being the corpocity-national PsyCard champion?");
				yield return null;
				spr("B_worried");
				say("Well... Not really.");
				yield return null;
				spr("B_worried");
				say("I think I'll stop playing now, honestly.");
				yield return null;
				spr("A_shock");
				say("^What!_ Why?!");
				yield return null;
				spr("B_idle");
				say("Since I became the champion...");
				yield return null;
				spr("B_idle");
				say("No one is distressed when I beat them.");
				yield return null;
				spr("B_idle");
				say("It's always \"Oh well, of course I'd lose to the champion, I tried my best!\"...");
				yield return null;
				spr("B_idle");
				say("And infuriating stuff like that.");
				yield return null;
				spr("A_annoyed");
				say("...");
				yield return null;
				spr("Friend_idle");
				say("That's ok, you should only keep playing as long as you enjoy it.");
				yield return null;
				spr("B_smile");
				say("Maybe I'll retire for a bit and then go around wrecking random small tournaments.");
				yield return null;
				spr("B_evil");
				say("And they'll be all \"Oh no, it's him! The legendary mysterious champion! I'm scared!\"");
				yield return null;
				spr("C_win");
				say("Sounds good to me.");
				yield return null;
			}
			if(Sea) {
				spr("A_annoyed");
				say("Z.");
				yield return null;
				spr("A_annoyed");
				say("Z!!");
				yield return null;
				spr("C_idle");
				say("Hrm?");
				yield return null;
				spr("A_annoyed");
				say("We have to go play some PsyCard.");
				yield return null;
				spr("C_idle");
				say("Nah.");
				yield return null;
				spr("A_annoyed");
				say("But you're the champion.");
				yield return null;
				spr("C_annoyed");
				say("I said \"Nah\"!");
				yield return null;
				spr("C_angry");
				say("Everyone is too weak. It's no fun anymore.");
				yield return null;
				spr("A_idle");
				say("Well...");
				yield return null;
				spr("A_idle");
				say("I guess that's an acceptable champion personality.");
				yield return null;
				spr("A_annoyed");
				say("Carry on.");
				yield return null;
			}
			// Dee and ParrotD are distinct here. After parrotification the character is ParrotD,
			// so only the last block applies.
			if(Dee) {
				spr("D_idle");
				say("Hide me.");
				yield return null;
				spr("Friend_idle");
				say("Eh?");
				yield return null;
				spr("D_nervous");
				say("I can't take any more of this attention!");
				yield return null;
				spr("D_smilefrantic");
				say("I feel nauseous! I want off this ride!");
				yield return null;
				spr("A_idle");
				say("Being the first non-psychic to win a corpocity-national leauge is kind of a big deal.");
				yield return null;
				spr("D_smilefrantic");
				say("I can't breathe!");
				yield return null;
				spr("B_idle");
				say("Come here, dear. Calm down.");
				yield return null;
				spr("D_nervous");
				say("Sniff.");
				yield return null;
				spr("Friend_idle");
				say("Don't worry. Just stay in here, we won't let anyone in.");
				yield return null;
				spr("Friend_idle");
				say("I'm sure the attention will die down eventually.");
				yield return null;
				spr("B_idle");
				say("We'll do all your shopping and stuff for you.");
				yield return null;
				spr("C_idle");
				say("Who needs the outside anyway, it sucks. It's cold and dark and there's people.");
				yield return null;
				spr("D_idle");
				say("O-_Ok.");
				yield return null;
				spr("D_smile");
				say("Thanks guys.");
				yield return null;
			}
			if(ParrotD) {
				spr("B_idle");
				say("There she is on TV again.");
				yield return null;
				spr("Friend_idle");
				say("Geneus Corp really got her working hard.");
				yield return null;
				spr("Friend_idle");
				say("And she's popular too. I see all kinds of parrot people outside now.");
				yield return null;
				spr("C_woof");
				say("Yeah! I'm scared to go outside now... I feel like I'm on some strange other planet.");
				yield return null;
				spr("A_smile");
				say("But PsyCard is more popular than ever now that everyone can play.");
				yield return null;
				spr("Friend_idle");
				say("Hrmm!");
				yield return null;
				spr("A_idle");
				say("Oh, sorry. Everyone except cyborgs.");
				yield return null;
			}
		}
		// The text is cleared and both the screen and music fades start before the last yield, so
		// the fade is shown before the scene is switched.
		say("");
		fadeout();
		fadeoutMusic();
		yield return null;
		
		// ParrotD goes to Credits2. Every other character, including one matched by no block
		// above, goes to Credits.
		if(ParrotD)
			SceneToLoad = "Credits2";
		else
			SceneToLoad = "Credits";
	}
}
