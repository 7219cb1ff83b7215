/*
 * Shows the reaction after the second major tournament is won: one flag-chosen line, then three
 * shared lines. It then adds to MajorWins and calls fadeout and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Major2Win : Dialogue
{
    public override IEnumerator Run()
    {
        music("Morning");

        bg("Corp");

        say("");
        yield return null;

        // One line is chosen by testing Alf, Bee and Sea in order, and the else covers the rest;
        // all paths then meet at the shared B line.
        if (Alf)
        {
            spr("A_smile");
            say("Hah! I may have a cold, but I still beat you!");
            yield return null;
        }
        else if (Bee)
        {
            spr("B_crazed");
            say("Yes! Weep and behold, the wonder of...");
            yield return null;
        }
        else if (Sea)
        {
            spr("C_win");
            say("Take that, you mitten neat-freak!");
            yield return null;
        }
        else
        {
            spr("D_smile");
            say("I won! And d-_don't worry, I washed my hands right before the match.");
            yield return null;
        }

        spr("B_idle");
        say("She already left, didn't she.");
        yield return null;

        spr("C_idle");
        say("Yeah.");
        yield return null;

        spr("Nicebad_idle");
        say("Phoebe always leaves right away after a tournament!");
        yield return null;

        // This scene adds to MajorWins rather than MinorWins, the same counter Major3Win adds to.
        Progress.Add("MajorWins", 1);
        fadeout();
        sleep();
    }
}
