/*
 * Plays the aftermath of losing the EXOTIC tournament, chosen by the KnowSam counter. Below 1, the
 * winner and host talk and one party member answers. Above 0, a different character says goodbye
 * and EventSam is updated. Unlike Exotic2Win, MinorWins is not touched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Exotic2Lose : Dialogue {
    public override IEnumerator Run() {

        music("Morning");
        bg("Studio");

        say("");
        yield return null;
        // The tests below 1 and above 0 are exclusive and cover every value, so exactly one of the
        // two blocks plays.
        if (Progress.Int("KnowSam") < 1) {
            spr("CoolGuy_idle");
            say("I was beaten by this guy!");
            yield return null;

            spr("Nicebad_idle");
            say("Haha.");
            yield return null;
            spr("Nicebad_idle");
            say("To be honest, even with this win I probably won't have enough points to enter the King of Psycard.");
            yield return null;
            spr("Nicebad_idle");
            say("Maybe I should have let one of you people win...");
            yield return null;

            // The else-if chain plays at most one reply, from the first true flag in the order
            // Alf, Bee, Sea, Dee, ParrotD. If none is true, the host's line follows directly.
            if (Alf) {
                spr("A_idle");
                say("Don't ever say that. It's our duty to play our best!");
                yield return null;
            }
            else if (Bee) {
                spr("B_idle");
                say("Don't be silly.");
                yield return null;
            }
            else if (Sea) {
                spr("C_angry");
                say("I wouldn't want to win like that, you idiot!");
                yield return null;
            }
            else if (Dee) {
                spr("D_idle");
                say("...");
                yield return null;
            }
            else if (ParrotD) {
                spr("ParrotD_idle");
                say("I didn't medically alter my DNA to play fake matches!");
                yield return null;
            }
            
            spr("CoolGuy_idle");
            say("We're happy for you!");
            yield return null;
        }
        if (Progress.Int("KnowSam") > 0) {
            spr("Sam_idle");
            say("I'll pray to Pslurath that we'll get to play together again!");
            yield return null;
            spr("Sam_idle");
            say("Or you could just visit me at the cult. It's a good chance I'll be there.");
            yield return null;
            spr("Sam_cat");
            say("Since we need special permission to leave the temple, and all!");
            yield return null;
            // EventSam is updated only in this branch, after all three goodbye lines.
            Progress.Add("EventSam", 1);
        }

        // End

        fadeout();
        sleep();
    }
}
