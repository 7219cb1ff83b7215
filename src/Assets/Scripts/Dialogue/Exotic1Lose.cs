/*
 * Shows Aya's taunts and the others' reactions after the exotic tournament is lost, then calls
 * fadeout and sleep. Unlike Exotic1Win, it adds to no Progress counter.
 */
using System.Collections;
using UnityEngine;

public class Exotic1Lose : Dialogue
{
    public override IEnumerator Run()
    {
        music("Attitude");
        bg("Studio");

        say("");
        yield return null;

        spr("Aya_win");
        say("Ahahahahaha!");
        yield return null;

        spr("Aya_surprised");
        say("That's the best you can do?! I wasn't even trying!");
        yield return null;

        spr("Aya_win");
        say("See ya in the REAL tournaments!");
        yield return null;

        spr("CoolGuy_eh");
        say("What a bad winner.");
        yield return null;

        spr("A_idle");
        say("What a cool player.");
        yield return null;

        spr("B_smileblush");
        say("What a cutie.");
        yield return null;

        spr("C_win");
        say("I want to fight her!");
        yield return null;

        spr("D_idle");
        say("Let's go home, I can already feel her show-stealing effect wearing off!");
        yield return null;

        // fadeout and sleep run once the iterator is advanced past the last line, and the iterator
        // ends right after them.
        fadeout();
        sleep();
    }
}
