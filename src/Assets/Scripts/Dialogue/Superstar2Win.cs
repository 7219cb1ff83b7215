/*
 * Shows CoolGuy and Phoebe after the second superstar tournament is won, sets ShowEventGeneus when
 * Dee is true, then adds to MinorWins and calls fadeout and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Superstar2Win : Dialogue
{
    public override IEnumerator Run()
    {
        music("LetsDoThis");
        bg("Studio");

        say("");
        yield return null;

        // Cool guy!
        spr("CoolGuy_idle");
        say("You really showed that bird who's boss.");
        yield return null;

        // Phoebe!
        spr("Phoebe_smile");
        say("Good job.");
        yield return null;

        if (Dee)
        {
            // This is set before the Dee line is shown, so it has already run when the iterator
            // suspends at the following yield.
            Progress.Set("ShowEventGeneus", 1);
            spr("D_idle");
            say("But that parrot really did become psychic, huh.");
            yield return null;
        }

        // MinorWins is added whatever Dee is, after the optional Dee block and before fadeout.
        Progress.Add("MinorWins", 1);
        fadeout();
        sleep();
    }
}
