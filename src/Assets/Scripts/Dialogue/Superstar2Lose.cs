/*
 * Shows the parrot and Phoebe after the second superstar tournament is lost, and sets
 * ShowEventGeneus only when Dee is true, before fadeout and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Superstar2Lose : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");
        bg("Studio");

        say("");
        yield return null;

        // Parrot!
        spr("Parrot_idle");
        say("Squawk!");
        yield return null;

        // Phoebe!
        spr("Phoebe_hrm");
        say("This is so humiliating...");
        yield return null;

        if (Dee)
        {
            // Superstar2Win sets the same flag under the same Dee test, so whether it is set
            // depends only on Dee, not on the tournament's result.
            Progress.Set("ShowEventGeneus", 1);
            spr("D_idle");
            say("Wow, that parrot really did become psychic.");
            yield return null;
        }

        fadeout();
        sleep();
    }
}
