/*
 * Shows CoolGuy's lines after the first superstar tournament is won, then adds to MinorWins and
 * calls fadeout and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Superstar1Win : Dialogue
{
    public override IEnumerator Run()
    {
        music("Strange");

        bg("Studio");

        say("");
        yield return null;

        spr("CoolGuy_idle");
        say("You guys aren't half bad!");
        yield return null;

        spr("CoolGuy_idle");
        say("I may have lost, but I looked good doing it and that's what matters.");
        yield return null;

        spr("CoolGuy_idle");
        say("Maybe we'll meet again!");
        yield return null;

        Progress.Add("MinorWins", 1);
        fadeout();
        sleep();
    }
}
