/*
 * Shows Fae's curt reply after the large tournament is won, adds to MinorWins, then calls fadeout
 * and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Large1Win : Dialogue
{
    public override IEnumerator Run()
    {
        music("Explanation");

        bg("CharityDrive");

        say("");
        yield return null;

        spr("Fae_disgust");
        say("Happy now? You got your ranking points, so get out.");
        yield return null;

        Progress.Add("MinorWins", 1);
        fadeout();
        sleep();
    }
}
