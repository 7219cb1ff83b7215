/*
 * Sets up the last large tournament before the King of Psycard. With KnowSaturnus above 0,
 * Saturnus speaks: friendly if BeatSaturnus is above 0, hostile otherwise. With KnowSaturnus at 0
 * or below, Nicebad speaks instead. PlayedLarge is then updated, and one tournament call runs
 * regardless of the character flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Large2 : Dialogue {
    public override IEnumerator Run() {
        
        // Last Chance.

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        sprchr("idle");
        say("This is it. The last tournament before the King of Psycard.");
        yield return null;
        spr("A_annoyed");
        say("There's a lot of people here.");
        yield return null;

        // BeatSaturnus is read only when KnowSaturnus is above 0. If KnowSaturnus is 0 or less,
        // Saturnus does not appear at all.
        if (Progress.Int("KnowSaturnus") > 0) {
            if(Progress.Int("BeatSaturnus") > 0) {
                spr("Saturnus_idle");
                say("And everyone is desperate to get ranking points to secure a spot at the KoP.");
                yield return null;
                spr("Saturnus_muse");
                say("It'll be tough.");
                yield return null;
                spr("Saturnus_idle");
                say("But the stars will guide us, you and me. We're special!");
                yield return null;
            }
            else {
                spr("Saturnus_idle");
                say("Listen... You can't fight fate.");
                yield return null;
                spr("Saturnus_idle");
                say("I'm sure the stars have something else in mind for you, but not PsyCard.");
                yield return null;
                spr("Saturnus_muse");
                say("I will be the one to outshine Ur as the King of Psycard!");
                yield return null;
                spr("Saturnus_rawr");
                say("It's time for him to burn out and fade away!");
                yield return null;
            }
        }
        else {
            spr("Nicebad_idle");
            say("Sure is!");
            yield return null;
            spr("Nicebad_idle");
            say("I go to Last Chance every year, even though I never have any hope of entering the King of Psycard.");
            yield return null;
            spr("Nicebad_smile");
            say("I'm just here for the exciting mood! The tension!");
            yield return null;
        }

        // PlayedLarge is updated after the lines and before the tournament call, so it counts the
        // visit whatever the result.
        Progress.Add("PlayedLarge", 1);
        fadeout();
        say("");
        yield return null;
        tournament(
            "Large2Win",
            "Large2Lose",
            "-1/0 16/0 5/0 8/0 17/0 4/-1 7/0 11/0",
            25, 4, 40, 5);
    }
}
