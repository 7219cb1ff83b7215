/*
 * Plays a short scene coroutine: a Home backdrop, then one line from the friend, "He" when Alf or
 * Bee is set and "She" otherwise, then stores 10 in Major6Result and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Major6Win : Dialogue {
    public override IEnumerator Run() {
        bg("Home");
        say("");
        yield return null;

        if (Alf || Bee) {
            spr("Friend_idle");
            say("Wow. He really did it.");
            yield return null;
        }
        else {
            spr("Friend_idle");
            say("Wow. She really did it.");
            yield return null;
        }

        Progress.Set("Major6Result", 10);
        fadeout();
        sleep();
    }
}
