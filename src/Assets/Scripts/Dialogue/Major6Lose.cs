/*
 * Plays a short Home scene of fixed lines, with one line that depends on ParrotD, pausing with
 * yield return null after each. It then sets Major6Result to 1 in Progress before fadeout and
 * sleep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Major6Lose : Dialogue {
    public override IEnumerator Run() {
        bg("Home");
        say("");
        yield return null;
        spr("Friend_idle");
        say("Oh, cheer up you guys.");
        yield return null;
        spr("Friend_idle");
        say("Of course you didn't win the corpocity-national tournament!");
        yield return null;
        spr("Friend_idle");
        say("It's amazing you even made it in!");
        yield return null;
        spr("C_idle");
        say("Yeah.");
        yield return null;
        if (!ParrotD) {
            spr("D_idle");
            say("I'm just relieved it's over.");
            yield return null;
        }
        else {
            spr("ParrotD_smile");
            say("At least I have this cool beak now.");
            yield return null;
        }
        spr("B_idle");
        say("I'm kind of tired of PsyCard now.");
        yield return null;
        spr("A_idle");
        say("Still... I really would have liked to win that tournament...");
        yield return null;
        spr("Friend_idle");
        say("I'll order some pizza, so let's just stay up and watch TV.");
        yield return null;
        // Set after the last pause, so it becomes 1 only if the enumerator reaches the end. Major6
        // resets it to 0 when it starts, so the value reflects the latest run.
        Progress.Set("Major6Result", 1);
        fadeout();
        say("");
        sleep();
    }
}
