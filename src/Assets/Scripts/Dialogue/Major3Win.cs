/*
 * Shows Saturnus's reaction after the third major tournament is won, then records the win in two
 * Progress entries and ends with fadeout, god and sleep.
 */
using System;
using System.Collections;
using UnityEngine;

public class Major3Win : Dialogue
{
    public override IEnumerator Run()
    {
        music("Skulls");

        bg("Studio");

        say("");
        yield return null;

        spr("Saturnus_meh");
        say("Wow.");
        yield return null;

        spr("Saturnus_meh");
        say("That did NOT go as planned.");
        yield return null;

        spr("Saturnus_muse");
        say("The stars sacrificed me to you...");
        yield return null;

        spr("Saturnus_pout");
        say("Who are you?");
        yield return null;

        Progress.Add("MajorWins", 1);

        // BeatSaturnus goes through Set while MajorWins goes through Add; both run after the last
        // yield and before the fade.
        Progress.Set("BeatSaturnus", 1);

        fadeout();
        god("^The stars were bright that night._");
        sleep();
    }
}
