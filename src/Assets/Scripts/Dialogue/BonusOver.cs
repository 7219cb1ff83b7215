/*
 * Ends the bonus tournaments with one line on the street, then a fade out and sleep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusOver : Dialogue {
    public override IEnumerator Run() {
        music("Strange");
        bg("Street");
        say("");
        yield return null;

        sprchr("idle");
        say("Let's just head home...");
        yield return null;
        fadeout();
        sleep();
    }
}
