/*
 * Plays the aftermath of losing the last-chance tournament. The Saturnus lines need both
 * KnowSaturnus and BeatSaturnus above 0, which matches the friendly branch in Large2. A player who
 * knows Saturnus but never beat them gets Nicebad's lines here, even though Large2 showed them the
 * hostile Saturnus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Large2Lose : Dialogue {
    public override IEnumerator Run() {

        music("Setup");
        bg("CharityDrive");

        say("");
        yield return null;

        if (Progress.Int("KnowSaturnus") > 0 && Progress.Int("BeatSaturnus") > 0) {
            spr("Saturnus_meh");
            say("Well, that was a bit disappointing.");
            yield return null;
            spr("Saturnus_pout");
            say("I can't stand seeing people I lost to lose.");
            yield return null;
            spr("Saturnus_meh");
            say("That makes me some kind of double loser.");
            yield return null;
        }
        else {
            spr("Nicebad_sad");
            say("Sorry, pal.");
            yield return null;
            spr("Nicebad_idle");
            say("But the Last Chance is a tough tournament.");
            yield return null;
            spr("Nicebad_idle");
            say("And Ur is just going to win King of Psycard anyway, haha.");
            yield return null;
        }
        
        fadeout();
        sleep();
    }
}
